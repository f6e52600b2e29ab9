/*
 * Rectangular grid layout, centred on the origin with row 0 at the top. It turns cell coordinates
 * into positions and classifies movement vectors into the eight grid directions. Under straight
 * constraints it resolves them to one of four axis directions. It can also invert a direction or
 * shift coordinates a number of cells along one before converting.
 */
using Modules.Game.Core.Data.Objects.Grid.Base;
using Modules.Game.Core.Data.Objects.Grid.Types;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Grid.Rect
{
    public partial class RectGrid : GridBase
    {
        #region Constructors

        public RectGrid(int rowsCount, int colsCount, Vector2 tileSize, Vector2 tileSpacing) : base(rowsCount, colsCount, tileSize, tileSpacing)
        {
            // Spacing appears once more than tiles because it sits on both outer edges. For 3
            // columns of width 1 with spacing 0.1 the width is 3 + 0.4 = 3.4.
            _totalSize = new Vector2(_tileSize.x * colsCount + tileSpacing.x * (colsCount + 1), _tileSize.y * rowsCount + tileSpacing.y * (rowsCount + 1));
            _totalHalfSize = _totalSize * 0.5f;
        }

        #endregion Constructors

        #region Methods

        public override Vector2 GetPositionByCoords(int row, int col)
        {
            return CalculatePosition(row, col);
        }

        public override Vector2 GetPositionByCoords(int row, int col, int offset, GridDirection direction)
        {
            return CalculatePosition(row, col, offset, direction);
        }

        public override GridCoord GetCoordsByPosition(Vector2 position)
        {
            return CalculateCoords(position);
        }

        public override GridDirection GetDirectionByPosition(Vector2 fromPosition, Vector2 toPosition, bool straightConstraints)
        {
            Vector2 direction = toPosition - fromPosition;
            return GetDirection(direction, straightConstraints);
        }

        /// <summary>
        /// A zero-length vector normalizes to zero, matches no branch and returns None.
        /// </summary>
        public override GridDirection GetDirection(Vector2 direction, bool straightConstraints)
        {
            GridDirection resultDirection = GridDirection.None;
            Vector2 normalDirection = direction.normalized;

            float angle = 0f;

            if (straightConstraints)
            {
                // Atan2 takes x first, so the angle is measured clockwise from up. Up is 0, right
                // 90, down 180 and left 270, and the result is shifted into 0 to 360. The angle is
                // only computed when straight constraints are on.
                angle = Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
                if (angle < 0) angle += 360;
            }

            // A unit vector whose cross component is strictly between -0.5 and 0.5 lies within 30
            // degrees of an axis and counts as straight. Anything else, including an exact 0.5,
            // falls through to the diagonal branches.
            if (normalDirection.y > 0 && (normalDirection.x > -0.5f && normalDirection.x < 0.5f))
                resultDirection = GridDirection.Up;
            else if (normalDirection.y < 0 && (normalDirection.x > -0.5f && normalDirection.x < 0.5f))
                resultDirection = GridDirection.Down;
            else if (normalDirection.x < 0 && (normalDirection.y > -0.5f && normalDirection.y < 0.5f))
                resultDirection = GridDirection.Left;
            else if (normalDirection.x > 0 && (normalDirection.y > -0.5f && normalDirection.y < 0.5f))
                resultDirection = GridDirection.Right;
            else if (normalDirection.y > 0 && normalDirection.x < 0)
            {
                // This up-left quadrant spans 270 to 360 degrees and is split at 315. For (-1, 1)
                // the angle is 315, which gives Left, so an exact diagonal resolves to the
                // horizontal direction.
                if (straightConstraints)
                    resultDirection = angle <= 315 ? GridDirection.Left : GridDirection.Up;
                else
                    resultDirection = GridDirection.UpLeft;
            }
            else if (normalDirection.y > 0 && normalDirection.x > 0)
            {
                // Up-right spans 0 to 90 and is split at 45. For (1, 1) the angle is exactly 45,
                // which gives Right.
                if (straightConstraints)
                    resultDirection = angle >= 45 ? GridDirection.Right : GridDirection.Up;
                else
                    resultDirection = GridDirection.UpRight;
            }
            else if (normalDirection.y < 0 && normalDirection.x < 0)
            {
                // Down-left spans 180 to 270, split at 225; an exact diagonal gives Left.
                if (straightConstraints)
                    resultDirection = angle >= 225 ? GridDirection.Left : GridDirection.Down;
                else
                    resultDirection = GridDirection.DownLeft;
            }
            else if (normalDirection.y < 0 && normalDirection.x > 0)
            {
                // Down-right spans 90 to 180, split at 135; an exact diagonal gives Right.
                if (straightConstraints)
                    resultDirection = angle <= 135 ? GridDirection.Right : GridDirection.Down;
                else
                    resultDirection = GridDirection.DownRight;
            }

            return resultDirection;
        }

        public override GridDirection GetInvertedDirection(GridDirection direction)
        {
            // None and any value not listed below stay None.
            GridDirection result = GridDirection.None;

            switch (direction)
            {
                case GridDirection.Left:
                    result = GridDirection.Right;
                    break;
                case GridDirection.Up:
                    result = GridDirection.Down;
                    break;
                case GridDirection.Right:
                    result = GridDirection.Left;
                    break;
                case GridDirection.Down:
                    result = GridDirection.Up;
                    break;
                case GridDirection.UpLeft:
                    result = GridDirection.DownRight;
                    break;
                case GridDirection.UpRight:
                    result = GridDirection.DownLeft;
                    break;
                case GridDirection.DownRight:
                    result = GridDirection.UpLeft;
                    break;
                case GridDirection.DownLeft:
                    result = GridDirection.UpRight;
                    break;
            }

            return result;
        }

        #endregion Methods

        #region Calculations

        Vector2 CalculatePosition(int row, int col)
        {
            // Offset of the tile's corner from the grid's corner: each preceding tile plus the
            // spacing before it. For column 1 with tile 1 and spacing 0.1 this is 1 + 0.2 = 1.2.
            Vector2 position = new Vector2(_tileSize.x * col + _tileSpacing.x * (col + 1), _tileSize.y * row + _tileSpacing.y * (row + 1));
            position.x = position.x * 1f;
            // Y is negated so that higher row numbers go downward.
            position.y = position.y * (-1f);
            position += new Vector2(_tileHalfSize.x, -_tileHalfSize.y);
            // The grid is shifted to centre on the origin. With 3 columns of width 1 and spacing
            // 0.1, column 1 gives 1.2 + 0.5 - 1.7 = 0, and column 0 gives -1.1.
            position += new Vector2(-_totalHalfSize.x, _totalHalfSize.y);
            return position;
        }

        Vector2 CalculatePosition(int row, int col, int offset, GridDirection direction)
        {
            // Up subtracts from row because row 0 is the top row. Diagonals move both axes by
            // offset. Row 2, column 2 with offset 1 and UpLeft becomes (1, 1). None leaves the
            // cell unchanged.
            switch (direction)
            {
                case GridDirection.Left:
                    col -= offset;
                    break;
                case GridDirection.Up:
                    row -= offset;
                    break;
                case GridDirection.Right:
                    col += offset;
                    break;
                case GridDirection.Down:
                    row += offset;
                    break;
                case GridDirection.UpLeft:
                    row -= offset;
                    col -= offset;
                    break;
                case GridDirection.UpRight:
                    row -= offset;
                    col += offset;
                    break;
                case GridDirection.DownRight:
                    row += offset;
                    col += offset;
                    break;
                case GridDirection.DownLeft:
                    row += offset;
                    col -= offset;
                    break;
            }

            // The shifted cell is not range checked, so this can return positions outside the
            // grid.
            return CalculatePosition(row, col);
        }

        #endregion Calculations
    }
}
