/*
 * Level kinds, with HIGHT_SCORE at zero as the default value.
 */
namespace m3core.v3.type
{
    public enum TypeLevel
    {
          HIGHT_SCORE
        , CLEAR_FLOOR
        , RECIPE
        , RECIPE_STAR
        , STANDOFF
    }
}
