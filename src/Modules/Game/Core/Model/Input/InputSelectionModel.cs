/*
 * Keeps a list of grid coordinates picked by input and a flag marking whether that selection was
 * validated. Initialize releases any old list and creates a new empty one, so it must run before
 * Selection is used. Reset empties the list in place and clears the flag, and Release also frees
 * the list and sets it to null.
 */
using Common.Tools.Collections.List;
using m3core.v3.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Input
{
    ///////////////////////////////////////////////////////////////////////
    public class InputSelectionModel : ModelBase
    {
        #region Private Fields
        private BetterList<PVector2> _selection;

        private bool _isValidated;
        #endregion

        #region Constructor
        public InputSelectionModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public BetterList<PVector2> Selection {
            get {
                return _selection;
            }
            set {
                _selection = value;
            }
        }

        public bool IsValidated {
            get {
                return _isValidated;
            }
            set {
                _isValidated = value;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            // Release comes first so that a previous list is freed instead of being left behind
            // when a fresh one is made.
            Release();

            _selection = new BetterList<PVector2>();
        }

        ////////////////
        public override void Reset() {
            // The null check lets Reset run before Initialize or after Release.
            if(_selection != null) { _selection.Clear(); }

            _isValidated = false;
        }

        /////////////////
        public override void Release() {
            Reset();

            if(_selection != null) { _selection.Release(); }
            _selection = null;
        }
        #endregion
        #endregion
    }
}
