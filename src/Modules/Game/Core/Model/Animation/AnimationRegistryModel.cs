/*
 * Keeps the bookkeeping for playing animations: the registered list, two pending lists for
 * animations to add and to remove, and the last animation id. Only storage lives here; the
 * properties hand out the live lists and other code moves entries between them. Every list is null
 * until Initialize runs.
 */
using Common.Tools.Collections.List;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Animation
{
    ///////////////////////////////////////////////////////////////////////
    /// AnimationRegistryModel handles all the playing animations in the game
    public class AnimationRegistryModel : ModelBase
    {
        #region Private Fields
        private BetterList<AnimationBase> _registeredAnimations;
        private BetterList<AnimationBase> _pendingAddAnimations;
        private BetterList<AnimationBase> _pendingRemoveAnimations;

        /// <summary>
        /// Unlike the actor counter, Reset sets this back to 0, so the id restarts after a Reset,
        /// an Initialize or a Release.
        /// </summary>
        private int                       _lastAnimationId;
        #endregion

        #region Constructor
        public AnimationRegistryModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public BetterList<AnimationBase> RegisteredAnimations {
            get {
                return _registeredAnimations;
            }
        }

        public BetterList<AnimationBase> PendingAddAnimations {
            get {
                return _pendingAddAnimations;
            }
        }

        public BetterList<AnimationBase> PendingRemoveAnimations {
            get {
                return _pendingRemoveAnimations;
            }
        }

        public int LastAnimationId {
            get {
                return _lastAnimationId;
            }
            set {
                _lastAnimationId = value;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            // Release clears and releases any old lists, then fresh empty ones are made, so
            // Initialize can be called again to start over; the null checks in Reset and Release
            // let it run on a fresh model too.
            Release();

            _registeredAnimations    = new BetterList<AnimationBase>();
            _pendingAddAnimations    = new BetterList<AnimationBase>();
            _pendingRemoveAnimations = new BetterList<AnimationBase>();
        }

        ////////////////
        public override void Reset() {
            if(_registeredAnimations != null) { _registeredAnimations.Clear(); }
            if(_pendingAddAnimations != null) { _pendingAddAnimations.Clear(); }
            if(_pendingRemoveAnimations != null) { _pendingRemoveAnimations.Clear(); }
            // Also reached through Release, so after Release the counter reads 0 while all three
            // lists are null.
            _lastAnimationId = 0;
        }

        /////////////////
        public override void Release() {
            Reset();

            // Each list has been cleared by the Reset above before its own Release is called, and
            // the field is then nulled, so the properties return null until the next Initialize.
            if(_registeredAnimations != null) { _registeredAnimations.Release(); }
            _registeredAnimations = null;

            if(_pendingAddAnimations != null) { _pendingAddAnimations.Release(); }
            _pendingAddAnimations = null;

            if(_pendingRemoveAnimations != null) { _pendingRemoveAnimations.Release(); }
            _pendingRemoveAnimations = null;
        }
        #endregion
        #endregion
    }
}
