/*
 * Editor panel for one substrate cell that shows the cell's position, layer number and sprite, and
 * writes numeric edits back to the cell's SubstrateConfig.
 */
using UnityEngine;

using m3core.v3.type;
using m3core.v3.cmp;
using m3core.v3.impl;

using UnityEngine.UI;

namespace m3core.v3.lt {
    public class SubstrateConstructor : MonoBehaviour {

        public Text position;

        public Image image;
        public UINumeric numeric;

        private SubstrateView subView;
        private SubstrateConfig subConf;
        public LevelCreator levelCreator;

        public void setSubstrate(SubstrateView subView, SubstrateConfig subConfig) {
            this.subView = subView;

            subConf = subConfig;

            // A cell with no stored config gets a new one at its position, added to
            // levelConfig.substrateDesign, so later updateValue calls edit the saved level.
            if (subConfig == null) {
                subConf = new SubstrateConfig();
                subConf.position = new PVector2(subView.position);

                levelCreator.levelConfig.substrateDesign.Add(subConf);
            }

            numeric.value = subConf.number;
            subView.updateView(subConf.number);
            image.sprite = subView.image.sprite;

            position.text = string.Format("[{0}, {1}]", subView.position.i, subView.position.j);

            gameObject.SetActive(true);
        }

        public void updateValue() {
            subConf.number = numeric.value;

            subView.updateView(subConf.number);
            image.sprite = subView.image.sprite;
        }
    }
}
