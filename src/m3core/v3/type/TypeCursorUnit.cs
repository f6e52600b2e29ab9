/*
 * Four cursor unit kinds, with CURSOR_CREATE as the zero default value.
 */
namespace m3core.v3.type
{
    public enum TypeCursorUnit
    {
        CURSOR_CREATE, CURSOR_BOOSTER, CURSOR_PIECE_COMBOB, CURSOR_POWER_UP
    }
}
