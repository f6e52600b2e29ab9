/*
 * Tutorial step kinds: NO_TYPE at zero, then match, power-up, hint and backlight steps.
 */
namespace m3core.v3.type
{
    public enum TypeTutorial
    {
          NO_TYPE
        , MATCH_SET
        , POWER_UP_BUY
        , POWER_UP_ENABLE
        , POWER_UP_SET
        , POWER_UP_ACTION
        , HINT
        , BACKLIGHT
    }
}
