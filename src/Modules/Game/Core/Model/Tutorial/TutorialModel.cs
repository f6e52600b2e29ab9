/*
 * Tracks the tutorial for a game: whether it is wanted, whether it has started or ended, the
 * current step and whether that step is the first or last, and the turn numbers where it began and
 * finished. IsTutorialMode is computed from three flags rather than stored. Initialize calls
 * Reset, not Release, and then stores the enabled flag. Reset clears everything except that flag,
 * and only Release clears it too.
 */
using m3core.v3.game.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Tutorial
{
    ///////////////////////////////////////////////////////////////////////
    public class TutorialModel : ModelBase
    {
        #region Private Fields
        // Preferences
        private bool _needTutorial;

        // Flags
        private bool _isTutorialStarted;
        private bool _isTutorialEnded;
        
        // Current step
        private SGTutorial _tutorialStep;

        // Utility
        private bool _isFirstTutorialStep;
        private bool _isLastTutorialStep;

        private int  _tutorialStartTurnNumber;
        private int  _tutorialEndTurnNumber;
        #endregion

        #region Constructor
        public TutorialModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public bool NeedTutorial {
            get {
                return _needTutorial;
            }
        }

        /// <summary>
        /// With NeedTutorial true, setting IsTutorialStarted makes this true and setting
        /// IsTutorialEnded makes it false again; with NeedTutorial false it stays false whatever
        /// the other flags hold.
        /// </summary>
        public bool IsTutorialMode {
            get {
                return _needTutorial && _isTutorialStarted && !_isTutorialEnded;
            }
        }

        public bool IsTutorialStarted {
            get {
                return _isTutorialStarted;
            }
            set {
                _isTutorialStarted = value;
            }
        }

        public bool IsTutorialEnded {
            get {
                return _isTutorialEnded;
            }
            set {
                _isTutorialEnded = value;
            }
        }

        public SGTutorial TutorialStep {
            get {
                return _tutorialStep;
            }
            set {
                _tutorialStep = value;
            }
        }

        public bool IsFirstTutorialStep {
            get {
                return _isFirstTutorialStep;
            }
            set {
                _isFirstTutorialStep = value;
            }
        }

        public bool IsLastTutorialStep {
            get {
                return _isLastTutorialStep;
            }
            set {
                _isLastTutorialStep = value;
            }
        }

        public int TutorialStartTurnNumber {
            get {
                return _tutorialStartTurnNumber;
            }
            set {
                _tutorialStartTurnNumber = value;
            }
        }

        public int TutorialEndTurnNumber {
            get {
                return _tutorialEndTurnNumber;
            }
            set {
                _tutorialEndTurnNumber = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Reset, not Release, runs first, which leaves the same result because _needTutorial is
        /// overwritten right after and every other field is cleared either way.
        /// </summary>
        public void Initialize(bool isTutorialEnabled) {
            Reset();

            _needTutorial = isTutorialEnabled;
        }

        #region Model Lifecyle
        ////////////////
        public override void Reset() {
            _isTutorialStarted    = false;
            _isTutorialEnded      = false;
            
            // Null means there is no current step.
            _tutorialStep         = null;

            _isFirstTutorialStep  = false;
            _isLastTutorialStep   = false;

            // Both turn numbers go to 0; they are only stored here, with no check that the end
            // comes after the start.
            _tutorialStartTurnNumber = 0;
            _tutorialEndTurnNumber   = 0;
        }

        /////////////////
        public override void Release() {
            Reset();

            // Only Release clears the enabled flag, so a Reset between rounds keeps the setting
            // that Initialize stored.
            _needTutorial         = false;
        }
        #endregion
        #endregion
    }
}
