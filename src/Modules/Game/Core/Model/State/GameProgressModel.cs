/*
 * Holds the player's progress in the current level: move count, score, star borders with the
 * indexes of the stars reached and a success flag, and progress entries for the score, floor and
 * element targets. The model builds no lists of its own; every list and TrSetting value comes in
 * through a setter and is held by reference. Initialize, Reset and Release all end in the same
 * state, with counters at zero, the flag false and every reference null, so readers must handle
 * nulls until the values are set.
 */
using System.Collections.Generic;
using m3core.v3.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.State
{
    ///////////////////////////////////////////////////////////////////////
    public class GameProgressModel : ModelBase
    {
        #region Private Fields
        private int                  _playerMovesCount;
        private int                  _playerScoresCount;
        /// <summary>
        /// Null after Reset; this class never allocates the list.
        /// </summary>
        private List<StarBorder>       _playerScoresStars;
        /// <summary>
        /// Set separately from _playerScoresStars, so this class does not keep the two lists in
        /// step.
        /// </summary>
        private List<int>              _playerScoresStarsIndexes;
        private bool                   _playerScoresStarsSuccess;
        private TrSetting              _targetScoresProgress;
        private TrSetting              _targetFloorsProgress;
        /// <summary>
        /// One TrSetting per element target, null until it is assigned.
        /// </summary>
        private List<TrSetting>        _targetElementsProgress;
        #endregion

        #region Constructor
        public GameProgressModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public int PlayerMovesCount {
            get {
                return _playerMovesCount;
            }
            set {
                _playerMovesCount = value;
            }
        }

        public int PlayerScoresCount {
            get {
                return _playerScoresCount;
            }
            set {
                _playerScoresCount = value;
            }
        }

        public List<StarBorder> PlayerScoresStars {
            get {
                return _playerScoresStars;
            }
            set {
                _playerScoresStars = value;
            }
        }

        public List<int> PlayerScoresStarsIndexes {
            get {
                return _playerScoresStarsIndexes;
            }
            set {
                _playerScoresStarsIndexes = value;
            }
        }

        public bool PlayerScoresStarsSuccess {
            get {
                return _playerScoresStarsSuccess;
            }
            set {
                _playerScoresStarsSuccess = value;
            }
        }

        public TrSetting TargetScoresProgress {
            get {
                return _targetScoresProgress;
            }
            set {
                _targetScoresProgress = value;
            }
        }

        public TrSetting TargetFloorsProgress {
            get {
                return _targetFloorsProgress;
            }
            set {
                _targetFloorsProgress = value;
            }
        }

        public List<TrSetting> TargetElementsProgress {
            get {
                return _targetElementsProgress;
            }
            set {
                _targetElementsProgress = value;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            // Release only calls Reset, so initializing sets every list to null instead of
            // creating empty ones.
            Release();
        }

        ////////////////
        public override void Reset() {
            // References are set to null rather than cleared in place, so a list handed out
            // earlier keeps its contents after Reset.
            _playerMovesCount   = 0;
            _playerScoresCount  = 0;
            _playerScoresStars  = null;
            _playerScoresStarsIndexes = null;
            _playerScoresStarsSuccess = false;

            _targetScoresProgress  = null;
            _targetFloorsProgress  = null;
            _targetElementsProgress = null;
        }

        /////////////////
        public override void Release() {
            Reset();
        }
        #endregion
        #endregion
    }
}
