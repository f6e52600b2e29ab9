namespace m3core.v3.type
{
    public enum TypeElement
    {
            /// <summary>
            /// Order matters if values are stored as integers; new kinds should be appended.
            /// </summary>
            NO_TYPE
            , JEWEL // обычный 
            , GAG // пустое место
            , STONE // камень не шевелится
            , COLOR_STONE // специальный тип камень, который ссоставляет на себя тип цвета на котором лежит
            , LOCKED  // типа камень, но исчезает когда под ним матчером develop remove
            , FREEZE  // шевелится, но не попадает в матч
            , COLOR_BOMB // исчезает после завершения матча, нужно для сохранения матча в одном ходу
            , PLAGUE // обитает
            , PLAGUE_BASE // на них распространяется чума develop remove                                                                                                           
            , GRAB // завертывается перед выходом их игрового поля
            , STOPPER // застоппренный камень
            , SUBSTRATE // подсплитка под другим камнем не является его типом, но определяет привязку к partition
            , TROGGLEHUMPERS // new grab
            // new разновитности грабов
            , GRAB_1 
            , GRAB_2 
            , GRAB_3
            // names of an older version, still used by some callers
            , NONE = NO_TYPE, NONE_ELEMENT = NO_TYPE
    }
}
