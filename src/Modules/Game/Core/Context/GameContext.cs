/*
 * Creates one of each scope (models, event and action signals, commands, services, mediators) for
 * a game and runs their lifetime in two phases. Initialize first builds every scope and then sets
 * up the two mediators and the heartbeat registry, so those three can reach any scope. Release
 * tears those three down while the scopes still exist, then releases and clears each scope.
 */
using Modules.Game.Core.Context.Scope;

namespace Modules.Game.Core.Context
{
    public class GameContext
    {
        public ModelScope ModelScope;
        public Scope.Signals.ActionSignalScope ActionSignalScope;
        public Scope.Signals.EventSignalScope EventSignalScope;
        public CommandScope CommandScope;
        public ServiceScope ServiceScope;
        public MediatorScope MediatorScope;
        
        public GameContext()
        {
        }
        
        /// <summary>
        /// Call once on a new context; a second call without Release replaces every scope with
        /// fresh instances.
        /// </summary>
        public void Initialize()
        {
            InitializeScopes();
            InitializeRequired();
        }

        /// <summary>
        /// Expects a completed Initialize: ReleaseRequired reads MediatorScope and ModelScope
        /// without null checks, so a second Release, or one before Initialize, throws
        /// NullReferenceException.
        /// </summary>
        public void Release()
        {
            ReleaseRequired();
            ReleaseScopes();
        }
        
        /// <summary>
        /// Models are built first, so while ModelScope builds on a fresh context, the command,
        /// service and mediator fields are still null; the two signal scopes get no context
        /// reference.
        /// </summary>
        private void InitializeScopes()
        {
            ModelScope = new ModelScope();
            ModelScope.Initialize(this);
            
            EventSignalScope = new Scope.Signals.EventSignalScope();
            EventSignalScope.Initialize();
            
            ActionSignalScope = new Scope.Signals.ActionSignalScope();
            ActionSignalScope.Initialize();
            
            CommandScope = new CommandScope();
            CommandScope.Initialize(this);
            
            ServiceScope = new ServiceScope();
            ServiceScope.Initialize(this);
            
            MediatorScope = new MediatorScope();
            MediatorScope.Initialize(this);
        }
        
        /// <summary>
        /// Runs only after every scope exists, which is what lets these three Initialize calls
        /// reach any scope through the context.
        /// </summary>
        private void InitializeRequired()
        {
            var gameEventMediator = MediatorScope.GameEventMediator;
            gameEventMediator.Initialize();
            
            var gameActionMediator = MediatorScope.GameActionMediator;
            gameActionMediator.Initialize();
            
            var heartbeatRegistryModel = ModelScope.HeartbeatRegistryModel;
            heartbeatRegistryModel.Initialize();
        }

        /// <summary>
        /// The null checks skip any scope that was never created; each scope is released in
        /// creation order and then dropped.
        /// </summary>
        private void ReleaseScopes()
        {
            if (ModelScope != null)
            {
                ModelScope.Release();
            }

            ModelScope = null;
            
            if (EventSignalScope != null)
            {
                EventSignalScope.Release();
            }

            EventSignalScope = null;
            
            if (ActionSignalScope != null)
            {
                ActionSignalScope.Release();
            }

            ActionSignalScope = null;
            
            if (CommandScope != null)
            {
                CommandScope.Release();
            }

            CommandScope = null;
            
            if (ServiceScope != null)
            {
                ServiceScope.Release();
            }

            ServiceScope = null;
            
            if (MediatorScope != null)
            {
                MediatorScope.Release();
            }

            MediatorScope = null;
        }
        
        /// <summary>
        /// Must run before ReleaseScopes, which nulls the two scopes dereferenced here.
        /// </summary>
        private void ReleaseRequired()
        {
            var gameEventMediator = MediatorScope.GameEventMediator;
            gameEventMediator.Release();
            
            var gameActionMediator = MediatorScope.GameActionMediator;
            gameActionMediator.Release();
            
            var heartbeatRegistryModel = ModelScope.HeartbeatRegistryModel;
            heartbeatRegistryModel.Release();
        }
    }
}
