using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.api
{
    /**
     * Интерфейс которому должны соответствовать все цели.
     */
    public interface ITarget
    {
        /// <summary>
        /// Set by checkTarget once the goal is met; callers read it instead of recomputing
        /// progress.
        /// </summary>
        bool complete { get; set;}

        TypeTarget type { get; set; }

        TrLimitation limitation { get; set; }

        /// <summary>
        /// Star thresholds; getStarsCount counts how many of these borders are reached.
        /// </summary>
        List<StarBorder> stars { get; set; }

        /// <summary>
        /// Per-goal counters; findSetting and findSettingByArgs search this list.
        /// </summary>
        List<TrSetting> configuration { get; set; }

        /// <summary>
        /// Сбрасывает значения prediction к значению value, перед тем как соответствующий обьект будет рассчитан
        /// </summary>
        void resetProgress();

        /// <summary>
        /// Проверяет была ли цель выполнена и обновляет её статус complete
        /// </summary>
        void checkTarget();

        /// <summary>
        /// Вычисляет прогресс достажэения опредеенных границ
        /// </summary>
        void checkStars();

        /// <summary>
        /// Расчитывает прогресс достижения цели. от 0.0 до 1.0
        /// </summary>
        double calculateProgress();

        /// <summary>
        /// Вычисляет текущее значение целей в виде одного числ
        /// </summary>
        int calculationProgressValue();

        /// <summary>
        /// Добавляет опыт игрока
        /// </summary>
        void addExtraValue();

        /// <summary>
        /// Изминяет лимит на одну серию ходов и возращает результат
        /// </summary>
        bool decLimitation();

        /// <summary>
        /// Увеличивает лимит серии ходов
        /// </summary>
        void incLimitation(int value);

        #region
        /// <summary>
        /// Изминяет внутренний счетчик цели для этого типа
        /// </summary>
        bool incValue(TypeTrSetting type, int value);

        /// <summary>
        /// Overloads differ only in how the setting is located: by setting type, by element, or by
        /// color and element kind.
        /// </summary>
        bool incValue(IElement element);

        bool incValue(int color, TypeElement typeElement);

        /// <summary>
        /// The value overload adds an arbitrary amount; the shorter form takes no amount.
        /// </summary>
        bool incValue(int color, TypeElement typeElement, int value);
        #endregion

        #region
        /// <summary>
        /// Mirrors incValue; the bool result reports the same kind of outcome for the decrement.
        /// </summary>
        bool decValue(TypeTrSetting type, int value);

        bool decValue(IElement element);

        bool decValue(int color, TypeElement typeElement);

        bool decValue(int color, TypeElement typeElement, int value);
        #endregion
       
        /// <summary>
        /// Tells whether a color and element kind pair counts toward this recipe goal.
        /// </summary>
        bool isRecipeColor(int color, TypeElement typeElement);

        TrSetting findSetting(TypeTrSetting type);

        TrSetting findSettingByArgs(int color, TypeElement type);

        /// <summary>
        /// Clone returns the interface while CloneTarget returns the concrete Target, so callers
        /// needing the class avoid a cast.
        /// </summary>
        ITarget Clone();

        Target CloneTarget();

        int getStarsCount();

        /// <summary>
        /// The score overload lets callers ask how many stars a given score would earn without
        /// changing state.
        /// </summary>
        int getStarsCount(int score);

    }
}
