/*
 * Builds the level's grid as a RectGrid from the given rows and columns and the tile size and
 * spacing in FieldSettings, and keeps the stage Transform from the same settings. Grid and Stage
 * are null before Initialize and after Release; Reset is not overridden, so both survive it.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Grid.Base;
using Modules.Game.Core.Data.Objects.Grid.Rect;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Model.Base;
using UnityEngine;

namespace Modules.Game.Core.Model.Field
{
    ///////////////////////////////////////////////////////////////////////
    /// FieldModel holds the grid of the level's field and the stage it is shown on
    public class FieldModel : ModelBase
    {
        #region Private Fields
        private GridBase  _grid;
        private Transform _stage;
        #endregion

        #region Constructor
        public FieldModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public GridBase Grid {
            get {
                return _grid;
            }
        }

        public Transform Stage {
            get {
                return _stage;
            }
        }
        #endregion

        #region Public Methods
        public void Initialize(int rowsCount, int colsCount, FieldSettings fieldSettings) {
            Release();

            // Rows and columns come from the caller, not from fieldSettings, so the same settings
            // serve fields of any size; the grid is exposed only as GridBase.
            _grid  = new RectGrid(rowsCount, colsCount, fieldSettings.TileSize, fieldSettings.TileSpacing);
            _stage = fieldSettings.Stage;
        }

        #region Model Lifecyle
        /////////////////
        public override void Release() {
            _grid  = null;
            _stage = null;
        }
        #endregion
        #endregion
    }
}
