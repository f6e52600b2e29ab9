/*
 * Tracks two kinds of hint, match hints and tutorial hints, each with a start time, an end time, a
 * count and a flag saying one is needed. Other code reads and writes them through plain setters
 * with no checks; this model only stores the values. Initialize is not overridden, so a new model
 * starts from the field defaults, which equal what Reset sets: zero times, zero counts and false
 * flags.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Hint
{
    ///////////////////////////////////////////////////////////////////////
    /// HintModel holds when the match and tutorial hints were last shown and how often
    public class HintModel : ModelBase
    {
        #region Private Fields
        // Match hints
        private float _lastMatchHintsStartTime;
        /// <summary>
        /// Stored separately from the start time; this model never compares the two.
        /// </summary>
        private float _lastMatchHintsEndTime;
        private int   _matchHintsCount;
        private bool  _needMatchHints;

        // Tutorial hints
        private float _lastTutorialHintsStartTime;
        private float _lastTutorialHintsEndTime;
        private int   _tutorialHintsCount;
        /// <summary>
        /// The two flags are independent, so a match hint and a tutorial hint can both be marked as
        /// needed at once.
        /// </summary>
        private bool  _needTutorialHints;
        #endregion

        #region Constructor
        public HintModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public float LastMatchHintsStartTime {
            get {
                return _lastMatchHintsStartTime;
            }
            set {
                _lastMatchHintsStartTime = value;
            }
        }

        public float LastMatchHintsEndTime {
            get {
                return _lastMatchHintsEndTime;
            }
            set {
                _lastMatchHintsEndTime = value;
            }
        }

        public int MatchHintsCount {
            get {
                return _matchHintsCount;
            }
            set {
                _matchHintsCount = value;
            }
        }

        public bool NeedMatchHints {
            get {
                return _needMatchHints;
            }
            set {
                _needMatchHints = value;
            }
        }

        public float LastTutorialHintsStartTime {
            get {
                return _lastTutorialHintsStartTime;
            }
            set {
                _lastTutorialHintsStartTime = value;
            }
        }

        public float LastTutorialHintsEndTime {
            get {
                return _lastTutorialHintsEndTime;
            }
            set {
                _lastTutorialHintsEndTime = value;
            }
        }

        public int TutorialHintsCount {
            get {
                return _tutorialHintsCount;
            }
            set {
                _tutorialHintsCount = value;
            }
        }

        public bool NeedTutorialHints {
            get {
                return _needTutorialHints;
            }
            set {
                _needTutorialHints = value;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        ////////////////
        public override void Reset() {
            // Both hint kinds are cleared together; resetting only one kind means setting its four
            // properties one by one.
            _lastMatchHintsStartTime    = 0.0f;
            _lastMatchHintsEndTime      = 0.0f;
            _matchHintsCount            = 0;
            _needMatchHints             = false;

            _lastTutorialHintsStartTime = 0.0f;
            _lastTutorialHintsEndTime   = 0.0f;
            _tutorialHintsCount         = 0;
            _needTutorialHints          = false;
        }

        /////////////////
        public override void Release() {
            // Release has nothing to free beyond these values, so it does the same as Reset.
            Reset();
        }
        #endregion
        #endregion
    }
}
