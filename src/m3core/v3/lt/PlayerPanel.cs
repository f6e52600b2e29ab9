/*
 * A play-mode panel that shows the score, the steps as "take : left", and one view per displayed
 * target setting. settingTarget rebuilds the views from a target's configuration after destroying
 * the old ones, and updateTargetSetting asks each view to refresh itself.
 */
using UnityEngine;
using System.Collections.Generic;

using m3core.v3.api;
using m3core.v3.type;
using m3core.v3.cmp;

using UnityEngine.UI;

namespace m3core.v3.lt {
    public class PlayerPanel : MonoBehaviour {

        public Text score;
        public Text steps;

        public GameObject prefabSetting;
        public GameObject parentPanel;
        public List<TargetSettingView> settings;

        public void setVisible(bool state) {
            gameObject.SetActive(state);
            parentPanel.SetActive(state);
        }

        public void setScore(int value) {
            score.text = (value) + string.Empty;
        }

        public void setSteps(int take, int left) {
            steps.text = take + " : " + left;
        }

        public void updateTargetSetting() {
            settings.ForEach(setting => setting.updateInfo());
        }

        public void settingTarget(ITarget target) {
            deleteAllSetting();

            target.configuration.ForEach(setting => {
                // Every required setting gets a view, but an optional one gets a view only when
                // its type is ELEMENT. So the optional purple goal set by validTrugglehumpers is
                // still shown, while optional settings of other types are skipped.
                if (!setting.optional) {
                    TargetSettingView settingView = createSettingView();
                    settingView.setSetting(setting);
                    
                    settings.Add(settingView);
                } else if (setting.type == TypeTrSetting.ELEMENT) {
                    TargetSettingView settingView = createSettingView();
                    settingView.setSetting(setting);

                    settings.Add(settingView);
                }
            });
        }

        private TargetSettingView createSettingView() {
            GameObject settingObj = Instantiate(prefabSetting, Vector3.zero, Quaternion.identity) as GameObject;
            settingObj.name = "TrSetting";
            settingObj.SetActive(true);
            settingObj.transform.SetParent(parentPanel.transform);
            // Scale is reset after SetParent so the parent's scale does not shrink or enlarge the
            // new view.
            settingObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            return settingObj.GetComponent<TargetSettingView>();
        }

        private void deleteAllSetting() {
            settings.ForEach(setting => {
                Destroy(setting.gameObject);
            });

            settings = new List<TargetSettingView>();
        }
    }
}
