namespace m3core.v3.cmp
{
    using System;
    using System.Collections.Generic;
    using m3core.v3.type;

    /// <summary>
    /// Класс для описания компонента лимита.
    /// Собираемый лимит можно назвать компонентом. Это набор триггерных параметров.
    /// Например: {color = 1, type = 2} или {color = 3}
    /// </summary>
    public class TrComponent
    {
        /// <summary>
        /// Цвет
        /// </summary>
        public int colorCmp;

        public int color {
            get {
                // Callers read the converted palette color, while matching in isValidElement uses
                // the raw colorCmp.
                return PaletteConfig.convertColorWithIndent(colorCmp);
            }
        }

        /// <summary>
        /// Тип элемента фишка/наполнитель/препятствие и тд
        /// </summary>
        public TypeElement typeElement;

        // Индекс сбора shuffle для новых фишек
        private int indexEjection;

        // Список шагов на которых будет производиться сбор новых фишек
        public List<int> stepsEjection;

        /// <summary>
        /// Сброс триггерных параметров
        /// </summary>
        public void reset()
        {
            indexEjection = 0;
        }

        /// <summary>
        /// Проверяет разобранный элемент. 
        /// </summary>
        /// <returns>
        /// true - если элемент подпадает под триггерные параметры цвета и типа
        /// </returns>
        public bool isValidElement(int color, TypeElement typeElement)
        {
            // Compares against the raw colorCmp, not the converted color.
            return colorCmp == color && this.typeElement == typeElement;
        }

        /// <summary>
        /// Описывает каждый шаг добавление новой фишки в поле. 
        /// </summary>
        public void enjection()
        {
            indexEjection++;
        }

        /// <summary>
        /// Возвращает шаг, после которого надо добавить новую фишку, или -1
        /// </summary>
        public int getStepsEnjection()
        {
            // -1 means no further ejection step: either none are set, or all have been used.
            if (stepsEjection == null || stepsEjection.Count == 0)
            {
                return -1;
            }
            if (indexEjection >= stepsEjection.Count)
            {
                return -1;
            }
            return stepsEjection[indexEjection];
        }

        // Клонирует компонент
        public TrComponent Clone()
        {
            TrComponent c = new TrComponent();
            c.colorCmp = colorCmp;
            c.typeElement = typeElement;
            // The progress index is copied as well, so the clone continues where the original left
            // off.
            c.indexEjection = indexEjection;
            if (stepsEjection != null)
            {
                c.stepsEjection = new List<int>();
                foreach (int i in stepsEjection)
                {
                    c.stepsEjection.Add(i);
                }
            }
            return c;
        }
    }
}
