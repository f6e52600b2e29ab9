/*
 * Integer view property ids: tile views use 1 to 5 and element views 11 to 15.
 * ViewInitialPropsCount is 5, the same as the number of tile ids. Because they are static readonly
 * rather than const, they cannot be used as switch case labels.
 */
namespace Modules.Game.Core.Data.Types.Const.Actor.View
{
    public class ViewProperties
    {
        #region Fields

        public static readonly int ViewInitialPropsCount = 5;

        public static readonly int TileViewCell = 1;
        public static readonly int TileViewBase = 2;
        public static readonly int TileViewBottomArrow = 3;
        public static readonly int TileViewPortal = 4;
        public static readonly int TileViewHighlight = 5;

        public static readonly int ElementViewGem = 11;
        public static readonly int ElementViewBottomRow = 12;
        public static readonly int ElementViewHindranceBlocker = 13;
        public static readonly int ElementViewHindranceFreeze = 14;
        public static readonly int ElementViewHindranceLock = 15;

        #endregion Fields
    }
}
