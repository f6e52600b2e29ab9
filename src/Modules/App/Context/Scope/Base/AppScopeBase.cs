/*
 * Base for the app scopes: a subclass sets _isInitialized and calls OnInitialized when its setup
 * ends, which raises Initialized for subscribers; Initialize and Release do nothing unless
 * overridden.
 */
using System;

namespace Modules.App.Context.Scope.Base
{
    public abstract class AppScopeBase
    {
        public event Action Initialized;

        protected bool _isInitialized;

        public bool IsInitialized { get { return _isInitialized;} }

        protected AppScopeBase ()
        {
        }

        public virtual void Initialize (AppContext appContext)
        {
        }

        public virtual void Release ()
        {
        }

        protected virtual void OnInitialized ()
        {
            if (Initialized != null)
            {
                Initialized();
            }
        }
    }
}
