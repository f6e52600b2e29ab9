/*
 * Holds the test scene's UI references and turns game core data into on-screen state. The
 * visibility setters switch each button's GameObject on or off, and the text setters write Russian
 * labels into Text fields. SetTargetText and SetTargetProgressText both go through
 * GetTargetString, which builds the same multi-section description of an ITarget: the first reads
 * goal values and the second reads current values. The panel getters hand two RectTransforms to
 * callers.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.Game.Test.Game.View
{
    public class GameTestView : MonoBehaviour
    {
        [SerializeField]
        private Button _initializeGameButton;
        [SerializeField]
        private Button _startGameButton;
        [SerializeField]
        private Button _restartGameButton;
        [SerializeField]
        private Button _continueGameButton;
        [SerializeField]
        private Button _stopGameButton;
        [SerializeField]
        private Button _releaseGameButton;
        [SerializeField]
        private Button _snozzcumberPowerUpButton;
        [SerializeField]
        private Button _netPowerUpButton;
        [SerializeField]
        private Button _frobscottlePowerUpButton;
        [SerializeField]
        private Button _dreamTrumpetPowerUpButton;
        [SerializeField]
        private Button _casePowerUpButton;
        [SerializeField]
        private Button _approveInputButton;
        [SerializeField]
        private Button _cancelInputButton;
        [SerializeField]
        private Text _targetText;
        [SerializeField]
        private Text _targetProgressText;
        [SerializeField]
        private Text _targetResultText;
        [SerializeField]
        private Text _gameResultText;
        [SerializeField]
        private RectTransform _rectPanel1;
        [SerializeField]
        private RectTransform _rectPanel2;

        /// <summary>
        /// Visibility is controlled by activating or deactivating the button's whole GameObject, so
        /// a hidden button also stops receiving clicks.
        /// </summary>
        public void SetInitializeGameButtonVisible(bool isVisible)
        {
            _initializeGameButton.gameObject.SetActive(isVisible);
        } 

        public void SetStartGameButtonVisible(bool isVisible)
        {
            _startGameButton.gameObject.SetActive(isVisible);
        }

        public void SetRestartGameButtonVisible(bool isVisible)
        {
            _restartGameButton.gameObject.SetActive(isVisible);
        }

        public void SetContinueGameButtonVisible(bool isVisible)
        {
            _continueGameButton.gameObject.SetActive(isVisible);
        }

        public void SetStopGameButtonVisible(bool isVisible)
        {
            _stopGameButton.gameObject.SetActive(isVisible);
        }

        public void SetReleaseGameButtonVisible(bool isVisible)
        {
            _releaseGameButton.gameObject.SetActive(isVisible);
        }

        public void SetSnozzcumberPowerUpButtonVisible(bool isVisible)
        {
            _snozzcumberPowerUpButton.gameObject.SetActive(isVisible);
        }

        public void SetNetPowerUpButtonVisible(bool isVisible)
        {
            _netPowerUpButton.gameObject.SetActive(isVisible);
        }

        public void SetFrobscottlePowerUpButtonVisible(bool isVisible)
        {
            _frobscottlePowerUpButton.gameObject.SetActive(isVisible);
        }

        public void SetDreamTrumpetPowerUpButtonVisible(bool isVisible)
        {
            _dreamTrumpetPowerUpButton.gameObject.SetActive(isVisible);
        }

        public void SetCasePowerUpButtonVisible(bool isVisible)
        {
            _casePowerUpButton.gameObject.SetActive(isVisible);
        }

        public void SetApproveInputButtonVisible(bool isVisible)
        {
            _approveInputButton.gameObject.SetActive(isVisible);
        }

        public void SetCancelInputButtonVisible(bool isVisible)
        {
            _cancelInputButton.gameObject.SetActive(isVisible);
        }

        public void SetTargetText(ITarget target)
        {
            // A null target leaves the previous text in place rather than clearing it.
            if (target == null)
            {
                return;
            }
            
            // Passing false selects goal values: the move limit's baseValue and each setting's
            // needToCollected.
            string targetString = GetTargetString(target, false);
            string targetText = $"Цель уровня: {targetString}";
            _targetText.text = targetText;
        }

        public void SetTargetProgressText(ITarget targetProgress)
        {
            if (targetProgress == null)
            {
                return;
            }

            // Passing true selects current values: the limit's currentValue and each setting's
            // collected count.
            string targetString = GetTargetString(targetProgress, true);
            string targetProgressText = $"Прогресс цели: {targetString}";
            _targetProgressText.text = targetProgressText;
        }

        public void SetTargetResultText(bool isComplete)
        {
            // There are only two outcomes here: the achieved label for true and the failed label
            // for false.
            _targetResultText.text = $"Цель: {(isComplete ? "Достигнута" : "Провалена")}";
        }

        public void SetGameResultText(bool isFinished)
        {
            _gameResultText.text = $"Игра: {(isFinished ? "Завершена" : "В процессе")}";
        }

        public void ClearTargetResultText()
        {
            _targetResultText.text = string.Empty;
        }

        public void ClearGameResultText()
        {
            _gameResultText.text = string.Empty;
        }

        /// <summary>
        /// Produces the text for both the goal display and the progress display from the same
        /// target; isTargetProgress only switches which numbers are read. List.Find returns null
        /// when no setting of a type exists, and each section checks for that before reading the
        /// setting.
        /// </summary>
        private string GetTargetString(ITarget target, bool isTargetProgress)
        {
            if (target == null)
            {
                return string.Empty;
            }

            List<TrSetting> configuration = target.configuration;
            // Ограничение на игру - количество доступных под игру ходов.
            TrLimitation limitation = target.limitation;
            // Пользовательский счёт.
            TrSetting userScoreSettings = configuration.Find(settings => settings.type == TypeTrSetting.USER_SCORE);
            // Набор очков.
            TrSetting scoreSettings = configuration.Find(settings => settings.type == TypeTrSetting.SCORE);
            // Разрушение подложек.
            TrSetting floorSettings = configuration.Find(settings => settings.type == TypeTrSetting.FLOOR);
            // Сбор элементов.
            List<TrSetting> elementSettings = configuration.FindAll(settings => settings.type == TypeTrSetting.ELEMENT);
            
            string limitationString = string.Empty;
            if (limitation != null)
            {
                // For example, with baseValue 20 and currentValue 14, the goal text shows 20 moves
                // and the progress text shows 14.
                int value = isTargetProgress == false ? limitation.baseValue : limitation.currentValue;
                limitationString = $"Количество ходов: {value}";
            }

            string scoreSettingsString = string.Empty;
            if (scoreSettings != null)
            {
                // In progress mode the number comes from the USER_SCORE setting's collected count,
                // not from the SCORE setting. The yes/no label only says whether the target type
                // is HIGHT_SCORE.
                int value  = isTargetProgress == false ? scoreSettings.needToCollected : userScoreSettings.collected;
                string baseString = $"Набрать очки: {(target.type == TypeTarget.HIGHT_SCORE ? "Да" : "Нет")}";
                scoreSettingsString = $"{baseString}\n{value}";
            }

            string floorSettingsString = string.Empty;
            if (floorSettings != null)
            {
                int value = isTargetProgress == false ? floorSettings.needToCollected : floorSettings.collected;
                bool isClearFloor = target.type == TypeTarget.CLEAR_FLOOR;
                string baseString = $"Очистить подложки: {(isClearFloor ? "Да" : "Нет")}";
                string count = string.Empty;
                // The floor count appears only when clearing floors is the actual target type;
                // otherwise only the yes/no line is shown.
                if (isClearFloor)
                {
                    count = $"\n{value}";
                }
                floorSettingsString = $"{baseString}{count}";
            }

            // Собрать элементы: да/нет
            string recipeSettingsString = string.Empty;
            // FindAll returns an empty list rather than null, so checking Count is enough to skip
            // this section.
            if (elementSettings.Count > 0)
            {
                bool isRecipe = target.type == TypeTarget.RECIPE || target.type == TypeTarget.RECIPE_SPECIAL;
                string baseString = $"Собрать элементы: {(isRecipe ? "Да" : "Нет")}";
                
                string recipeString = string.Empty;
                recipeString = $"\n";
                for (int i = 0, count = elementSettings.Count; i < count; i++)
                {
                    TrSetting element = elementSettings[i];
                    TrComponent component = element.component;
                    int elementColor = component.color;
                    string elementColorString;
                    // Color codes 1 to 6 map to named colors; any other code, including 0, gets
                    // the fallback label.
                    switch (elementColor)
                    {
                        case 1:
                        {
                            elementColorString = "синий";
                            break;
                        }
                        case 2:
                        {
                            elementColorString = "зелёный";
                            break;
                        }
                        case 3:
                        {
                            elementColorString = "оранжевый";
                            break;
                        }
                        case 4:
                        {
                            elementColorString = "красный";
                            break;
                        }
                        case 5:
                        {
                            elementColorString = "фиолетовый";
                            break;
                        }
                        case 6:
                        {
                            elementColorString = "жёлтый";
                            break;
                        }
                        default:
                        {
                            elementColorString = "нет";
                            break;
                        }
                    }

                    string elementTypeString = string.Empty;
                    // Element types other than the three listed here leave the type label empty.
                    switch (component.typeElement)
                    {
                        case TypeElement.JEWEL:
                        {
                            elementTypeString = "кристалл";
                            break;
                        }
                        case TypeElement.STONE:
                        {
                            elementTypeString = "камень";
                            break;
                        }
                        case TypeElement.GRAB:
                        {
                            elementTypeString = "нижний ряд";
                            break;
                        }
                    }
                    int elementValue = isTargetProgress == false ? element.needToCollected : element.collected;
                    recipeString += $"{i + 1}) ";
                    recipeString += $"Цвет: {elementColorString}, Кол-во: {elementValue}, Тип: {elementTypeString}";
                    
                    if (i < count - 1)
                    {
                        recipeString += $"\n";
                    }
                }

                recipeSettingsString = $"{baseString}{recipeString}";
            }

            string targetTypeString = string.Empty;
            // Target types outside these four leave the heading empty.
            switch (target.type)
            {
                case TypeTarget.HIGHT_SCORE:
                {
                    targetTypeString = "Набрать очки";
                    break;
                }
                case TypeTarget.CLEAR_FLOOR:
                {
                    targetTypeString = "Очистить подложки";
                    break;
                }
                case TypeTarget.RECIPE:
                {
                    targetTypeString = "Собрать элементы";
                    break;
                }
                case TypeTarget.RECIPE_SPECIAL:
                {
                    targetTypeString = "Нижний ряд";
                    break;
                }
            }

            // The five sections are joined unconditionally, so an empty section still adds its
            // newline and the result can contain blank lines.
            string baseFinalString = $"{targetTypeString}\n{limitationString}\n{scoreSettingsString}\n{floorSettingsString}\n{recipeSettingsString}";
            return baseFinalString;
        }

        /// <summary>
        /// The serialized references themselves are returned, so callers work on the live panels.
        /// </summary>
        public RectTransform GetRectPanel1()
        {
            return _rectPanel1;
        }

        public RectTransform GetRectPanel2()
        {
            return _rectPanel2;
        }
    }
}
