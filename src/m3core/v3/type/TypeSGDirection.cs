/*
 * TOP and DOWN directions with forced variants, NONE being the zero default.
 */
namespace m3core.v3.type
{
    public enum TypeSGDirection
    {
        NONE, 
        TOP,
        DOWN,
        FORCED_TOP,
        FORCED_DOWN
    }
}
