using Modules.Game.Core.Data.Objects.Grid.Base;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Grid.Rect
{
    public partial class RectGrid
    {
        #region Calculations

        /// <summary>
        /// The inverse of CalculatePosition: a position on a tile or on the gap before it gives
        /// that tile's coords; a position outside the grid gives GridCoord.None.
        /// </summary>
        GridCoord CalculateCoords(Vector2 position)
        {
            // Back from the grid-centred space to the top-left corner, with y growing downward.
            float x = position.x + _totalHalfSize.x;
            float y = _totalHalfSize.y - position.y;

            int col = Mathf.FloorToInt(x / (_tileSize.x + _tileSpacing.x));
            int row = Mathf.FloorToInt(y / (_tileSize.y + _tileSpacing.y));

            if (!IsCoordsInBounds(row, col))
                return GridCoord.None;

            return new GridCoord(row, col);
        }

        #endregion Calculations
    }
}
