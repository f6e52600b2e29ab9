/*
 * Four board corners, top-left to bottom-right, valued 0 to 3.
 */
namespace m3core.v3.type
{
    public enum ShufflePlaceType
    {
        PLACE_LEFT_TOP,
        PLACE_RIGHT_TOP,
        PLACE_LEFT_BOTTOM,
        PLACE_RIGHT_BOTTOM
    }
}
