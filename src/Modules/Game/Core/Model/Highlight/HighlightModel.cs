/*
 * Stores the current HighlightType and a flag for highlighting the selection, both set by other
 * code through plain setters. Initialize, Reset and Release all end in the same state,
 * HighlightType.None and false, since Initialize calls Release and Release calls Reset.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Highlight;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Highlight
{
    ///////////////////////////////////////////////////////////////////////
    /// HighlightModel holds how tiles are highlighted and whether a selection is highlighted
    public class HighlightModel : ModelBase
    {
        #region Private Fields
        /// <summary>
        /// On a new model this holds the enum's zero value; it is set to HighlightType.None by name
        /// only once Initialize, Reset or Release has run.
        /// </summary>
        private HighlightType _highlightType;
        private bool          _highlightSelection;
        #endregion

        #region Constructor
        public HighlightModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public HighlightType HighlightType {
            get {
                return _highlightType;
            }
            set {
                _highlightType = value;
            }
        }

        public bool HighlightSelection {
            get {
                return _highlightSelection;
            }
            set {
                _highlightSelection = value;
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
            _highlightType      = HighlightType.None;
            _highlightSelection = false;
        }

        /////////////////
        public override void Release() {
            Reset();
        }
        #endregion
        #endregion
    }
}
