/*
 * Shows a substrate cell whose sprite is sprites[numberLayer]; in updateView, a layer outside 0 to
 * sprites.Length - 1 throws.
 */
using UnityEngine;

using m3core.v3.cmp;

using UnityEngine.UI;

namespace m3core.v3.lt {
    public class SubstrateView : MonoBehaviour {
        public Image image;
        public Sprite[] sprites;

        public int numberLayer;

        public PVector2 position;

        public void updateView(int numberLayer) {
            this.numberLayer = numberLayer;
            image.sprite = sprites[numberLayer];
        }
    }
}
