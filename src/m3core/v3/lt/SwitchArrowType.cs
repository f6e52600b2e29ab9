/*
 * Shows a tile link's type as an arrow sprite, using one of two sprite-array layouts.
 */
using UnityEngine;

using m3core.v3.type;

using UnityEngine.UI;

namespace m3core.v3.lt {
    public class SwitchArrowType : MonoBehaviour {
        public Image image;
        public Sprite[] array;
        
        /// <summary>
        /// Layout A: DISABLE hides the image, SIDE uses array[0], MAIN array[1] and PORTAL_IN
        /// array[2]; values without a case leave the image as it was.
        /// </summary>
        public void setState(TypeLink typeLink) {
            switch (typeLink) {
                case TypeLink.DISABLE:
                    image.enabled = false;
                    break;
                case TypeLink.MAIN:
                    image.enabled = true;
                    image.sprite = array[1];
                    break;
                case TypeLink.SIDE:
                    image.enabled = true;
                    image.sprite = array[0];
                    break;
                case TypeLink.PORTAL_IN:
                    image.enabled = true;
                    image.sprite = array[2];
                    break;
            }
        } 

        /// <summary>
        /// Layout B never hides the image and needs four sprites: DISABLE uses 0, SIDE 1, MAIN 2
        /// and PORTAL_IN 3.
        /// </summary>
        public void setStateTypeB(TypeLink typeLink) {
            switch (typeLink) {
                case TypeLink.DISABLE:
                    image.sprite = array[0];
                    break;
                case TypeLink.MAIN:
                    image.sprite = array[2];
                    break;
                case TypeLink.SIDE:
                    image.sprite = array[1];
                    break;
                case TypeLink.PORTAL_IN:
                    image.sprite = array[3];
                    break;
            }
        }
    }
}
