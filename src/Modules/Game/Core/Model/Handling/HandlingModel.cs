/*
 * Counts the progress of two running jobs, filling elements and handling packages, each as a done
 * count against a needed count with a bool that reports completion, and keeps the packages and
 * possible step matches of the current turn. Other code sets every value through the setters; this
 * model only stores them and derives the two completion flags. Reset zeroes the counts and drops
 * the list references and the match.
 */
using System.Collections.Generic;
using Modules.Game.Core.Context;
using Modules.Game.Core.Model.Base;
using m3core.v3.api;
using m3core.v3.cmp;

namespace Modules.Game.Core.Model.Handling
{
    ///////////////////////////////////////////////////////////////////////
    /// HandlingModel counts what the running fill and package handling have done
    public class HandlingModel : ModelBase
    {
        #region Private Fields
        // Fill
        private int _filledElementsCount;
        private int _needFillElementsCount;

        // Packages
        private int            _handledPackagedCount;
        private int            _needHandlePackagesCount;
        /// <summary>
        /// Held by reference: the setter stores the list as given, so changes made to that list
        /// elsewhere show here too.
        /// </summary>
        private List<IPackage> _handlingPackages;

        // Possible matches of the current turn and the one shown as a hint
        private StepMatch       _handlingPossibleMatch;
        /// <summary>
        /// May be null, as after Reset; nothing here ties HandlingPossibleMatch to an entry of this
        /// list.
        /// </summary>
        private List<StepMatch> _handlingPossibleMatches;
        #endregion

        #region Constructor
        public HandlingModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public int FilledElementsCount {
            get {
                return _filledElementsCount;
            }
            set {
                _filledElementsCount = value;
            }
        }

        public int NeedFillElementsCount {
            get {
                return _needFillElementsCount;
            }
            set {
                _needFillElementsCount = value;
            }
        }

        public bool FillingElementsComplete {
            get {
                // Uses >= so overshoot still counts as done: 3 filled of 5 gives false, 5 or 6 of
                // 5 give true, and right after Reset 0 of 0 gives true.
                return _filledElementsCount >= _needFillElementsCount;
            }
        }

        public int HandledPackagedCount {
            get {
                return _handledPackagedCount;
            }
            set {
                _handledPackagedCount = value;
            }
        }

        public int NeedHandlePackagesCount {
            get {
                return _needHandlePackagesCount;
            }
            set {
                _needHandlePackagesCount = value;
            }
        }

        public bool HandlingPackagesComplete {
            get {
                // Same rule as the fill flag: 2 handled of 4 is false, 4 of 4 is true, and 0 of 0
                // right after Reset is already true.
                return _handledPackagedCount >= _needHandlePackagesCount;
            }
        }

        public List<IPackage> HandlingPackages {
            get {
                return _handlingPackages;
            }
            set {
                _handlingPackages = value;
            }
        }

        public StepMatch HandlingPossibleMatch {
            get {
                return _handlingPossibleMatch;
            }
            set {
                _handlingPossibleMatch = value;
            }
        }

        public List<StepMatch> HandlingPossibleMatches {
            get {
                return _handlingPossibleMatches;
            }
            set {
                _handlingPossibleMatches = value;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        ////////////////
        public override void Reset() {
            // Only Reset is called on this model: it holds no lists of its own, so it works
            // straight after construction.
            _filledElementsCount     = 0;
            _needFillElementsCount   = 0;

            _handledPackagedCount    = 0;
            _needHandlePackagesCount = 0;
            _handlingPackages        = null;

            _handlingPossibleMatch   = null;
            _handlingPossibleMatches = null;
        }

        /////////////////
        public override void Release() {
            // There are no collections of its own to free, so Release just resets the same values.
            Reset();
        }
        #endregion
        #endregion
    }
}
