/*
 * Short-backed grid directions: the straight ones run clockwise from Left as 1–4, then the
 * diagonals clockwise as 5–8.
 */
namespace Modules.Game.Core.Data.Objects.Grid.Types
{
    public enum GridDirection : short
    {
        None = 0,

        Left = 1,
        Up = 2,
        Right = 3,
        Down = 4,

        UpLeft = 5,
        UpRight = 6,
        DownRight = 7,
        DownLeft = 8
    }
}
