/*
 * Player input kinds, NONE first, then tap, swap and two selection modes.
 */
namespace m3core.v3.type
{
    public enum TypeInput
    {
        NONE,
        TAP,
        SWAP,
        SELECT_ITEM_3,
        SELECT_CURVE
    }
}
