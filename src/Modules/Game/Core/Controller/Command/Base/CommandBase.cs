/*
 * Common base for game commands, passing the game context on to the base constructor it inherits.
 */
namespace Modules.Game.Core.Controller.Command.Base {
    using Context.Base;
    using Context;

    public abstract class CommandBase : ContextInjectBase {
        protected CommandBase(GameContext gameContext)
            : base(gameContext) {
        }
    }
}
