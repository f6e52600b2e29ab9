/*
 * Tile kinds: NO_TYPE at zero, then input, special input, output, normal and HIDE.
 */
namespace m3core.v3.type
{
    public enum TypeTile
    {
        NO_TYPE, INPUT, INPUT_SPECIAL,OUTPUT, NORMAL, HIDE
    }
}
