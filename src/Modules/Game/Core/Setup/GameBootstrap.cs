/*
 * Unity entry point for the game core. Initialize runs Setup, which builds and initializes a
 * GameContext, wraps it in a GameProxy and keeps the context's HeartbeatService. Update,
 * LateUpdate and FixedUpdate forward to that service on each frame. Release calls Clear, which
 * drops these references and releases the context, so the frame callbacks do nothing before Setup
 * and after Clear.
 */
using System;
using Common.Tools.Behaviour;
using Modules.Game.Core.Context;
using Modules.Game.Core.Proxy;
using Modules.Game.Core.Service.Heartbeat;

namespace Modules.Game.Core.Setup
{
    public class GameBootstrap : CachedBehaviour
    {
        #region Properties

        public GameProxy GameProxy
        {
            get
            {
                return _gameProxy;
            }
        }



        #endregion

        #region Variables

        private GameContext _gameContext;
        private GameProxy _gameProxy;
        private HeartbeatService _heartbeatService;

        private Boolean _isInitialized;
        private Boolean _isReleased;


        #endregion


        #region Methods
        #region Inherited methods

        protected override void Initialize()
        {
            base.Initialize();

            this.Setup();
        }

        protected override void Release()
        {
            Clear();

            base.Release();
        }

        #endregion

        #region Setup methods

        /// <summary>
        /// _isInitialized makes repeat calls keep the first context. The context must be
        /// initialized before the proxy is built and the heartbeat service is read from its service
        /// scope.
        /// </summary>
        public void Setup()
        {
            if ( _isInitialized == true )
            {
                return;
            }

            _gameContext = new GameContext();

            _gameContext.Initialize();

            _gameProxy = new GameProxy( _gameContext );

            _heartbeatService = _gameContext.ServiceScope.HeartbeatService;

            _isInitialized = true;
            _isReleased = false;
        }

        /// <summary>
        /// The heartbeat reference is nulled first so frame callbacks stop forwarding. _isReleased
        /// makes a second call a no-op.
        /// </summary>
        public void Clear()
        {
            if ( _isReleased == true )
            {
                return;
            }

            _heartbeatService = null;

            _gameProxy = null;

            if ( _gameContext != null )
            {
                _gameContext.Release();
            }

            _gameContext = null;

            _isReleased = true;
        }

        #endregion

        #region Unity methods

        /// <summary>
        /// The null check covers both the time before Setup and the time after Clear; LateUpdate
        /// and FixedUpdate use the same guard.
        /// </summary>
        private void Update()
        {
            if ( _heartbeatService == null )
            {
                return;
            }

            _heartbeatService.Update();
        }

        private void LateUpdate()
        {
            if ( _heartbeatService == null )
            {
                return;
            }

            _heartbeatService.LateUpdate();
        }

        private void FixedUpdate()
        {
            if ( _heartbeatService == null )
            {
                return;
            }

            _heartbeatService.FixedUpdate();
        }

        #endregion

        #endregion
    }
}
