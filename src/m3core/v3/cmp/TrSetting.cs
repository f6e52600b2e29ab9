namespace m3core.v3.cmp
{
    using m3core.v3.type;

    public class TrSetting
    {
        // Завершена ли настройка
        public bool complete { get; set; }

        // Является ли настройка опциональной
        public bool optional { get; set; }

        // Тип настройки что пошло за такой триггер
        public TypeTrSetting type { get; set; }

        // Компонент избирательности элементов
        public TrComponent component { get; set; }

        // Количество необходимое для сбора
        public int needToCollected { get; set; }

        // Количество атом что уже собрано
        private int _collected;
        public int collected {
            get {
                return _collected;
            }
            set {
                // Clamped to 0 and, unless optional, to needToCollected; complete is recalculated
                // on every set only for non-optional settings.
                _collected = value;
                if (_collected < 0) {
                    _collected = 0;
                }
                if (!optional) {
                    if (_collected > needToCollected) {
                        _collected = needToCollected;
                    }
                    this.complete = _collected == needToCollected;
                }
            }
        }

        /// <summary>
        /// Количество атом что осталось собрать
        /// </summary>
        public int leftOfCollected {
            get {
                // Never negative for non-optional settings, because collected is capped.
                return needToCollected - collected;
            }
        }

        // Сбрасывает триггеры компонента и количество собранных
        public void reset()
        {
            if (component != null)
            {
                component.reset();
            }
            // This goes through the setter, so complete becomes false unless needToCollected is 0.
            collected = 0;
        }

        /// <summary>
        /// Прверка элемента, Возвращает true - если цвет и тип совпадают
        /// </summary>
        public bool isValidElement(int color, TypeElement typeElement)
        {
            return component != null && component.isValidElement(color, typeElement);
        }

        /// <summary>
        /// Рассчитывает прогресс опции
        /// </summary>
        /// <param name="procent">
        /// Процент в рассчитвемой плашке
        /// </param>
        /// <returns>
        /// Смещение плашки.
        /// </returns>
        public double calculateProgress(double procent)
        {
            if (optional)
            {
                return 0;
            }
            // Proportional offset; for example procent 100, need 20 and collected 5 give 25. A
            // need of 0 divides by zero.
            double prog = procent / needToCollected;
            prog *= collected;
            return prog;
        }

        // Клонирует объект настройки лимита целиком
        public TrSetting Clone()
        {
            TrSetting ts = new TrSetting();
            ts.complete = complete;
            ts.optional = optional;
            ts.type = type;
            // Copied after complete and into the backing field, so the setter does not recompute
            // complete.
            ts._collected = _collected;
            if (component != null)
            {
                ts.component = component.Clone();
            }
            ts.needToCollected = needToCollected;
            return ts;
        }
    }
}
