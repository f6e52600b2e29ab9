/*
 * Match shapes that allow removal; the names repeat TypeMatchMask members but the numbers differ,
 * so convert by name, not by cast.
 */
namespace m3core.v3.type
{
    /**
     * Виды матчей в которых возможно удаление.
     */
    public enum TypeMatchShape
    {
          /// <summary>
          /// Zero default, meaning no removable shape.
          /// </summary>
          NONE
        , MASK_MATCH3
        , MASK_MATCH4_HOR
        , MASK_MATCH4_VER
        , MASK_MATCH5_HOR
        , MASK_MATCH5_VER
        , MASK_T
        , MASK_L
        ,MASK_MATCH_RECT
    }
}
