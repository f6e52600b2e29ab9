namespace m3core.v3.cmp
{
    using m3core.v3.type;

    /// <summary>
    /// Amount still to collect counts down from baseValue and never goes below 0.
    /// </summary>
    public class TrLimitation
    {
        // Тип лимита
        public TypeLimit type { get; set; }

        // является ли лимит опциональным
        public bool optional { get; set; }

        // Часть лимита у которого выпали новые фишки. Будет посчитано после сборки Компонента лимита
        public int extraValue { get; set; }

        // Изначально задонное значение лимита к сбору. 
        public int baseValue { get; set; }

        // Сколько лимита осталось собрать.
        private int _currentValue;
        public int currentValue {
            get {
                return _currentValue;
            }
            set {
                // Negative values are clamped to 0, so overshooting decrements cannot go below
                // zero.
                if (value < 0) {
                    _currentValue = 0;
                } else {
                    _currentValue = value;
                }
            }
        }

        /// <summary>
        /// Сколько лимита осталось собрать.
        /// </summary>
        public int howMuchLeft {
            get {
                return _currentValue;
            }
        }

        /// <summary>
        /// Сколько лимита собрано.
        /// </summary>
        public int howMuchTake {
            get {
                // This can go negative if addedExtraValue has pushed currentValue above baseValue.
                return baseValue - currentValue;
            }
        }

        /// <summary>
        /// Сколько лимита собрано.
        /// </summary>
        public int getHowMuchTake()
        {
            return baseValue - currentValue;
        }

        /// <summary>
        /// Сбрасывает значение лимита к базовому. 
        /// </summary>
        public void reset()
        {
            this.currentValue = baseValue;
        }

        /// <summary>
        /// Декрементирует значение лимита к сбору
        /// </summary>
        /// <returns>
        /// false - когда значение на 0.
        /// </returns>
        public bool decValue()
        {
            if (currentValue == 0)
            {
                return false;
            }
            currentValue--;
            return true;
        }

        /// <summary>
        /// Добавляет к значению лимита дополнительное.
        /// Используется когда Компонент лимита получил новые фишки 
        /// </summary>
        public void addedExtraValue()
        {
            // Raises the amount remaining, possibly above baseValue.
            currentValue += extraValue;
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
            // Gives procent times the collected share (baseValue - currentValue) / baseValue;
            // baseValue 0 divides by zero and gives NaN.
            double dc = procent / baseValue;
            return dc * baseValue - dc * currentValue;
        }

        // Клонирует объект лимита целиком
        public TrLimitation Clone()
        {
            TrLimitation tl = new TrLimitation();
            tl.type = this.type;
            tl.optional = optional;
            tl.extraValue = extraValue;
            tl.baseValue = baseValue;
            // The backing field is copied directly to skip the clamping setter.
            tl._currentValue = this._currentValue;
            return tl;
        }
    }
}
