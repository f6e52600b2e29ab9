using Modules.Game.Core.Context;
using Modules.Game.Core.Context.Base;

namespace Modules.Game.Core.Model.Base
{
    /// <summary>
    /// Base for the game models: the context comes through ContextInjectBase, and the three
    /// lifecycle hooks are empty until a model overrides them.
    /// </summary>
    public abstract class ModelBase : ContextInjectBase
    {
        protected ModelBase(GameContext gameContext) : base(gameContext)
        {
        }

        public virtual void Initialize()
        {
        }

        public virtual void Reset()
        {
        }

        public virtual void Release()
        {
        }
    }
}
