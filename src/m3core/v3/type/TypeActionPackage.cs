namespace m3core.v3.type
{
    public enum TypeActionPackage
    {
          /// <summary>
          /// Kinds of action that produce a package.
          /// </summary>
          NO_ACTION
        , PRE_MODIFIER  // do nothing
        , MATCH // Subtelemetry.update логика построения пакетов для таких событий 
        , BOOSTER // не нужно отдельного пакета для такого действия
        , BOOSTER_COMBO // не нужно отдельного пакета для такого действия
        , POWER_UP // активация power up-а
        , STANDOFF  // clear
        , FIREWORKS // финальные фейерверки
        , PLAGUE_GROW // разрастание чумы
        , GRAB_BOOTS // завертывание элементов, когда не осталось movable
    }
}
