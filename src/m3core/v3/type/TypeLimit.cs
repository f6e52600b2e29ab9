/*
 * Level limit kinds: STEP at zero as the default, or TIME.
 */
namespace m3core.v3.type
{
    public enum TypeLimit
    {
        STEP, TIME
    }
}
