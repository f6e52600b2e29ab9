/*
 * Shared geometry for a tile grid. The constructor fixes the row and column counts, tile size and
 * spacing, and derives the half sizes and total tile count. Total size depends on layout, so a
 * derived grid sets it. The abstract methods map between grid coordinates, world positions and
 * directions, and IsCoordsInBounds gives derived classes a range check.
 */
using Modules.Game.Core.Data.Objects.Grid.Types;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Grid.Base
{
    public abstract class GridBase
    {
        #region Fields

        protected int _rowsCount;
        protected int _colsCount;
        /// <summary>
        /// rowsCount times colsCount; for example a 9 by 8 grid holds 72.
        /// </summary>
        protected int _totalCount;
        protected Vector2 _tileSize;
        protected Vector2 _tileHalfSize;
        protected Vector2 _tileSpacing;
        protected Vector2 _tileHalfSpacing;
        /// <summary>
        /// The base constructor leaves both total size fields at zero. The derived constructor
        /// fills them in after the base constructor returns, as RectGrid does.
        /// </summary>
        protected Vector2 _totalSize;
        protected Vector2 _totalHalfSize;

        #endregion Fields

        #region Properties

        public int RowsCount => _rowsCount;
        public int ColsCount => _colsCount;
        public int TotalCount => _totalCount;
        public Vector2 TileSize => _tileSize;
        public Vector2 TileHalfSize => _tileHalfSize;
        public Vector2 TileSpacing => _tileSpacing;
        public Vector2 TileHalfSpacing => _tileHalfSpacing;
        public Vector2 TotalSize => _totalSize;
        public Vector2 TotalHalfSize => _totalHalfSize;

        #endregion Properties

        #region Constructors

        protected GridBase(int rowsCount, int colsCount, Vector2 tileSize, Vector2 tileSpacing)
        {
            _rowsCount = rowsCount;
            _colsCount = colsCount;
            _totalCount = rowsCount * colsCount;
            _tileSize = tileSize;
            // Half sizes are computed once here so position maths can add them without dividing
            // each time.
            _tileHalfSize = _tileSize * 0.5f;
            _tileSpacing = tileSpacing;
            _tileHalfSpacing = _tileSpacing * 0.5f;
        }

        #endregion Constructors

        #region Methods

        public abstract Vector2 GetPositionByCoords(int row, int col);
        public abstract Vector2 GetPositionByCoords(int row, int col, int offset, GridDirection direction);
        public abstract GridCoord GetCoordsByPosition(Vector2 position);
        public abstract GridDirection GetDirectionByPosition(Vector2 fromPosition, Vector2 toPosition, bool straightConstraints);
        public abstract GridDirection GetDirection(Vector2 direction, bool straightConstraints);
        public abstract GridDirection GetInvertedDirection(GridDirection direction);

        /// <summary>
        /// Rows are valid from 0 to rowsCount minus 1 and columns likewise, so in a 9-row grid row
        /// 9 and row -1 both fail.
        /// </summary>
        protected bool IsCoordsInBounds(int row, int col)
        {
            return row >= 0 && row < _rowsCount && col >= 0 && col < _colsCount;
        }

        #endregion Methods
    }
}
