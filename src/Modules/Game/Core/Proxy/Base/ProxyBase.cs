/*
 * Abstract base for proxies; its constructor only passes the GameContext on to ContextInjectBase.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Context.Base;

namespace Modules.Game.Core.Proxy.Base
{
    ///////////////////////////////////////////////////////////////////////
    public abstract class ProxyBase : ContextInjectBase
    {
        #region Constructor
        protected ProxyBase(GameContext gameContext) : base(gameContext) {
        }
        #endregion
    }
}
