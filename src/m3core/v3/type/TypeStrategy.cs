/*
 * Strategy kinds: target, booster or simple match, with TARGET at zero.
 */
namespace m3core.v3.type
{
    public enum TypeStrategy
    {
        TARGET, BOOSTER, SIMPLE_MATCH
    }
}
