/*
 * Shows a level's goal from an ITarget. A high-score target fills the scores panel with the
 * required score. Recipe, special-recipe and clear-floor targets fill the elements panel with one
 * item per required element or per floor. Setup clears the elements panel first and then, for the
 * listed target types, shows one panel and hides the other through SetPanelsVisible. Required
 * counts are read from the needToCollected field of the matching TrSetting entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using m3core.v3.cmp;
using Modules.UI.Base;
using Modules.UI.Controls.Common.Panels.Goal;
using Modules.UI.Controls.Common.Popups;

using Object = System.Object;
using TargetTypeR = m3core.v3.type.TypeTarget;
using TrSettingTypeR = m3core.v3.type.TypeTrSetting;
using Items = Modules.UI.Controls.Common.Panels.Goal.Items;

namespace Modules.UI.Popups.Reinforcement
{
    public class PopupGoalReinforcement : UIPopupView
    {
        [SerializeField]
        private PanelGoalReScores _panelGoalReScores;

        [SerializeField]
        private PanelGoalElements _panelGoalElements;

        [SerializeField]
        private Text _textDescription;

        [SerializeField]
        private Text _textTitle;

        public void Setup(m3core.v3.api.ITarget target)
        {
            TargetTypeR targetType=target.type;
            List<TrSetting> targetSettings=target.configuration;

            // The elements panel is cleared for every target type, before the switch runs. This
            // stops items from an earlier Setup call from staying next to the new ones.
            _panelGoalElements.Clear();

            // A target type not listed in this switch leaves panel visibility as it was, with the
            // elements panel already emptied.
            switch (targetType)
            {
                case TargetTypeR.HIGHT_SCORE:
                    int targetScores=GetTargetProgressCount(targetSettings,TrSettingTypeR.SCORE);
                    _panelGoalReScores.Setup(targetScores);

                    SetPanelsVisible(true,false);
                break;
                case TargetTypeR.RECIPE:
                case TargetTypeR.RECIPE_SPECIAL:
                case TargetTypeR.CLEAR_FLOOR:

                     // Clear-floor adds a single Floor item built from the first FLOOR setting.
                     // The two recipe types instead add one item for each required element.
                     if(targetType==TargetTypeR.CLEAR_FLOOR)
                     {
                        TrSetting targetFloor=targetSettings.Find(settings=> { return settings.type==TrSettingTypeR.FLOOR; } );
                        int targetFloorCount=GetTargetProgressCount(targetSettings,TrSettingTypeR.FLOOR);
                        _panelGoalElements.AddItem(Items.GoalElementType.Floor,targetFloorCount,targetFloor.complete);
                     }
                     else
                     {
                        // Only mandatory elements are listed; entries with optional set are
                        // skipped. For example, three ELEMENT settings with one marked optional
                        // give two items.
                        List<TrSetting> targetSettingsTargetSettingsList = targetSettings.FindAll(settings=> { return settings.type==TrSettingTypeR.ELEMENT && settings.optional==false; });
                        for(int i=0,n=targetSettingsTargetSettingsList.Count;i<n;i++)
                        {
                            TrSetting targetSettingElement=targetSettingsTargetSettingsList[i];
                            int targetSettingElementCount=GetTargetProgressCount(targetSettingElement);
                            // The element's component is mapped to a GoalElementType so the panel
                            // can pick how the item looks.
                            Items.GoalElementType goalElementType=PanelGoalElements.GetGoalElementType(targetSettingElement.component);
                            _panelGoalElements.AddItem(goalElementType,targetSettingElementCount,targetSettingElement.complete);
                        }
                     }

                     SetPanelsVisible(false,true);
                break;
            }

        }

        private void SetPanelsVisible(bool isScoresVisible,bool isElementsVisible)
        {
            _panelGoalReScores.gameObject.SetActive(isScoresVisible);
            _panelGoalElements.gameObject.SetActive(isElementsVisible);
        }

        /// <summary>
        /// This returns the amount required, needToCollected, not the progress so far. Completion
        /// is passed to AddItem separately, through the complete field.
        /// </summary>
        private int GetTargetProgressCount(TrSetting targetProgress) { return targetProgress.needToCollected; }

        private int GetTargetProgressCount(List<TrSetting> targetSettings,TrSettingTypeR targetSettingsType)
        {
            // The first setting of the requested type is used, and any later settings of the same
            // type are ignored.
            TrSetting targetProgress=targetSettings.Find(settings=> { return settings.type==targetSettingsType; });
            return GetTargetProgressCount(targetProgress);
        }
        
        public void SetDescription(string description) { _textDescription.text = description; }

        public void SetPopupTitle(string title) { _textTitle.text = title; }
    }
}
