/*
 * Shows one goal entry as an icon and a counter. setSetting keeps the entry and picks a sprite by
 * entry type, and for JEWEL and TROGGLEHUMPERS elements by element color. It then calls
 * updateInfo, which can be called again later to refresh the counter from the same entry.
 */
using UnityEngine;
using UnityEngine.UI;

using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.lt {
    public class TargetSettingView : MonoBehaviour {

        [SerializeField]
        public Text text;
        [SerializeField]
        public Image image;
        [SerializeField]
        public Sprite []sprites;

        private TrSetting setting;


        public void setSetting (TrSetting setting) {
            this.setting = setting;
            // Types without a case here keep the previous sprite, but their text is still
            // refreshed.
            switch (setting.type) {
                case TypeTrSetting.FLOOR:
                    image.sprite = sprites[9];
                    break;

                case TypeTrSetting.SCORE:
                    image.sprite = sprites[7];
                    break;

                case TypeTrSetting.ELEMENT:
                    if (setting.component.typeElement == TypeElement.JEWEL) {
                        // Colors are counted from 1, so color 1 uses sprites[0]; a color of 0, or
                        // one above the array length, throws IndexOutOfRangeException.
                        image.sprite = sprites[setting.component.color - 1];
                    }
                    else if (setting.component.typeElement == TypeElement.TROGGLEHUMPERS) {
                        image.sprite = sprites[setting.component.color - 1];
                    }
                    else {
                    switch (setting.component.typeElement) {
                        case TypeElement.GRAB:
                             image.sprite = sprites[8];
                            break;
                        case TypeElement.GRAB_1:
                             image.sprite = sprites[10];
                            break;
                        case TypeElement.GRAB_2:
                             image.sprite = sprites[11];
                            break;
                        case TypeElement.GRAB_3:
                             image.sprite = sprites[12];
                            break;
                    }


                    }
                    break;
            }

            updateInfo();
        }

        public void updateInfo() {
            // SCORE shows only the goal, for example "[ 500 ]"; other types show progress, for
            // example 3 of 10 as "[ 3 / 10 ]".
            if(setting.type == TypeTrSetting.SCORE) {
                text.text = "[ " + setting.needToCollected + " ]";
            } 
            else {
                text.text = "[ " + setting.collected + " / " + setting.needToCollected + " ]";
            }
        }
    }
}
