/*
 * Holds the game's current state and control type along with two flags, continue and fireworks.
 * Values are only stored and read here. The None members of both enums mark the empty state, which
 * Reset, Initialize and Release all restore.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.State
{
    ///////////////////////////////////////////////////////////////////////
    public class GameStateModel : ModelBase
    {
        #region Private Fields
        // States & Controls
        private GameStateType      _state;
        /// <summary>
        /// GameProxy.GetGameControl returns this value.
        /// </summary>
        private GameControlType    _control;

        // Logic Flags
        private bool                 _isContinue;
        private bool                 _needFireworks;
        #endregion

        #region Constructor
        public GameStateModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public GameStateType State {
            get {
                return _state;
            }
            set {
                _state = value;
            }
        }

        public GameControlType Control {
            get {
                return _control;
            }
            set {
                _control = value;
            }
        }

        public bool IsContinue {
            get {
                return _isContinue;
            }
            set {
                _isContinue = value;
            }
        }

        public bool NeedFireworks {
            get {
                return _needFireworks;
            }
            set {
                _needFireworks = value;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            Release();
        }

        ////////////////
        public override void Reset() {
            // None for both enums marks a game that is not set up; Initialize gets this state
            // through Release, which calls Reset.
            _state   = GameStateType.None;
            _control = GameControlType.None;

            // Both flags start false, so a fresh game is not treated as continued and has no
            // fireworks pending.
            _isContinue   = false;
            _needFireworks = false;
        }

        /////////////////
        public override void Release() {
            Reset();
        }
        #endregion
        #endregion
    }
}
