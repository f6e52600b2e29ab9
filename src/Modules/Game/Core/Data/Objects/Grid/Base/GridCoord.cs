/*
 * Row and column pair identifying a grid cell. It is a mutable struct, so changing Row or Col on a
 * copy leaves the original untouched. None uses int.MinValue for both parts as an out-of-grid
 * marker; default(GridCoord) equals Zero, not None.
 */
namespace Modules.Game.Core.Data.Objects.Grid.Base
{
    public struct GridCoord
    {
        #region Fields

        private int _row;
        private int _col;

        public static readonly GridCoord None = new GridCoord(int.MinValue, int.MinValue);
        public static readonly GridCoord Zero = new GridCoord(0, 0);
        public static readonly GridCoord One = new GridCoord(1, 1);

        #endregion Fields

        #region Properties

        public int Row
        {
            get => _row;
            set => _row = value;
        }
        public int Col
        {
            get => _col;
            set => _col = value;
        }

        #endregion Properties

        #region Constructors

        public GridCoord(int row, int col)
        {
            _row = row;
            _col = col;
        }

        #endregion Constructors
    }
}
