namespace m3core.v3.type
{
    public enum TypeMatchMask
    {
          /// <summary>
          /// Shapes are grouped by size from eight in a line down to three; the rotated T and L
          /// variants sit before the line masks.
          /// </summary>
          NO_MASK

        , MASK_T // или символ ' h '
        , MASK_T1 // может 270 градусов относительного текущего 
        , MASK_T2 // для матчей J образных или обычных t
        , MASK_T3
        , MASK_T4

        , MASK_L // или символ ' J ' (в обе стороны)
        , MASK_L1 // для матчей L образных и сложных фигур
        , MASK_L2
        , MASK_L3
        , MASK_L4

        , MASK_MATCH8
        , MASK_MATCH8_VER
        , MASK_MATCH8_HOR

        , MASK_MATCH7
        , MASK_MATCH7_VER
        , MASK_MATCH7_HOR

        , MASK_MATCH6
        , MASK_MATCH6_VER
        , MASK_MATCH6_HOR

        , MASK_MATCH5
        , MASK_MATCH5_VER
        , MASK_MATCH5_HOR

        , MASK_MATCH4
        , MASK_MATCH4_VER
        , MASK_MATCH4_HOR

        , MASK_MATCH3
        , MASK_MATCH3_VER
        , MASK_MATCH3_HOR
  
        ,MASK_MATCH_RECT
    }
}
