namespace m3core.v3.type
{
    public enum TypePower
    {
          /// <summary>
          /// Plain boosters come first, then combos formed from two powers, then power-ups.
          /// </summary>
          NO_POWER
        , BOOSTER_LINE_VER
        , BOOSTER_LINE_HOR
        , BOOSTER_BOMB_3x3
        , BOOSTER_SUPER
        , BOOSTER_CLUSTER_BOMB
        , COMBO_CROSS_LINE //  курезность такого бульдозера в том, что сначала надо просчитать одно затем второй дааа!
        , COMBO_LINE_3_HOR // аккуратно есть потерянный индекс будет
        , COMBO_LINE_3_VER
        , COMBO_BIG_BOMB
        , COMBO_BOMB_6x5
        , COMBO_BOMB_5x6
        , COMBO_CLUSTER_LINE_HOR
        , COMBO_CLUSTER_LINE_VER
        , COMBO_CLUSTER_BOMB
        , COMBO_DOUBLE_CLUSTER
        , COMBO_SUPER_LINES
        , COMBO_SUPER_BOMB
        , COMBO_SUPER_DUPER
        , COMBO_SUPER_CLUSTER
        , POWER_UP_NET
        , POWER_UP_TRUMPET
        , POWER_UP_TRUMPET_HOR
        , POWER_UP_TRUMPET_VER
        , POWER_UP_FROBSCOTTLE
        , POWER_UP_SNOZZCUMBER
        , POWER_UP_CASE
        // names of an older version, still used by some callers
        , NONE = NO_POWER, DEF = NO_POWER
        // no active power-up: the player swaps
        , POWER_UP_SWAP = NO_POWER
        , BOOSTER_LINE_VERTICAL = BOOSTER_LINE_VER, BOOSTER_LINE_HORIZONTAL = BOOSTER_LINE_HOR
        , ADD1 = BOOSTER_LINE_VER, ADD2 = BOOSTER_LINE_HOR
    }
}
