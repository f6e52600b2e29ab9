/*
 * Base for mediators: it passes the game context to ContextInjectBase and offers empty virtual
 * Initialize and Release hooks for subclasses to override.
 */
namespace Modules.Game.Core.Mediator.Base
{
    using UnityEngine;

    using Modules.Game.Core.Context;
    using Modules.Game.Core.Context.Base;

    public class MediatorBase : ContextInjectBase
    {
        public MediatorBase(GameContext gameContext) : base(gameContext)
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
