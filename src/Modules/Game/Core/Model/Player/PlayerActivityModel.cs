/*
 * Stores the player's turn number, the time of the last recorded activity and a flag for whether
 * inactivity has occurred. The model holds no references, so Initialize, Reset and Release all end
 * in the same zeroed state.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Player
{
    ///////////////////////////////////////////////////////////////////////
    public class PlayerActivityModel : ModelBase
    {
        #region Private Fields
        private int   _turnNumber;

        /// <summary>
        /// A float time value that goes back to 0 on Reset; this class does not read a clock
        /// itself.
        /// </summary>
        private float _lastActivityTime;

        private bool  _isInactivityOccurred;
        #endregion

        #region Constructor
        public PlayerActivityModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public int TurnNumber {
            get {
                return _turnNumber;
            }
            set {
                _turnNumber = value;
            }
        }

        public float LastActivityTime {
            get {
                return _lastActivityTime;
            }
            set {
                _lastActivityTime = value;
            }
        }

        public bool IsInactivityOccurred {
            get {
                return _isInactivityOccurred;
            }
            set {
                _isInactivityOccurred = value;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            // Release calls Reset, so initializing sets the turn count, the activity time and the
            // flag back to zero.
            Release();
        }

        ////////////////
        public override void Reset() {
            _turnNumber         = 0;
            _lastActivityTime   = 0.0f;
            _isInactivityOccurred = false;
        }

        /////////////////
        public override void Release() {
            Reset();
        }
        #endregion
        #endregion
    }
}
