/*
 * Two vertical orders, BOTTOM_TOP as the zero default, then TOP_BOTTOM.
 */
namespace m3core.v3.type
{
    public enum TypeBotDirection
    {
        BOTTOM_TOP, 
        TOP_BOTTOM
    }
}
