/*
 * Common base for game services: it forwards the game context to ContextInjectBase and offers
 * empty Initialize and Release hooks that subclasses may override.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Context.Base;

namespace Modules.Game.Core.Service.Base
{
    /// <summary>
    /// Базовый сервис
    /// </summary>
    public abstract class ServiceBase : ContextInjectBase
    {
        protected ServiceBase(GameContext gameContext)
            : base(gameContext)
        {
        }

        public virtual void Initialize()
        {
        }

        public virtual void Release()
        {
        }
    }
}
