/*
 * Holds the game's two mediators. They are created last in GameContext's setup, and GameContext
 * calls their Initialize and Release; this Release only drops them.
 */
using Modules.Game.Core.Mediator.Game;

namespace Modules.Game.Core.Context.Scope
{
    public class MediatorScope
    {
        public GameEventMediator GameEventMediator;
        public GameActionMediator GameActionMediator;

        public void Initialize(GameContext context)
        {
            GameEventMediator = new GameEventMediator(context);
            GameActionMediator = new GameActionMediator(context);
        }

        public void Release()
        {
            GameEventMediator = null;
            GameActionMediator = null;
        }
    }
}
