/*
 * Picks the sprite for a cell's element and passes layered state to UpperLevel and the substrate
 * layer count to SubstrateView. setElement chooses the sprite from the property type, and
 * jewel-like types use their power and colour index. A null element shows the empty sprite, resets
 * the upper level and sets the substrate to zero layers.
 */
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.game.cmp;
using m3core.v3.type;
using UnityEngine;
using UnityEngine.UI;

namespace m3core.v3.lt.view
{
    public class ElementView : MonoBehaviour
    {
        public Image spriteRenderer;
        public UpperLevel upperLevel;
        public SubstrateView substrateView;

        public Sprite empty;
        public Sprite superBooster;
        public Sprite clusterBooster;
        public Sprite elementRock;
        public Sprite elementStopper;
        public Sprite elementPlague;
        public Sprite elementBoots;
        public Sprite[] jewel;
        public Sprite[] jewelBoosterHor;
        public Sprite[] jewelBoosterVer;
        public Sprite[] jewelBoosterBoomb;

        public void setElement(GElement element)
        {
            if (element == null)
            {
                spriteRenderer.sprite = empty;
                upperLevel.reset();
                substrateView.setSubstrateLevel(0);
                return;
            }

            // The upper level is updated first. When it reports true, the sprite comes from the
            // element's first property instead of its current one.
            bool changeProperty = upperLevel.setUpperLevel(element.currentProperty);
            GEProperty property = element.currentProperty;
            if (changeProperty)
            {
                property = element.properties[0];
            }

            switch (property.type)
            {
                case TypeElement.STONE:
                    spriteRenderer.sprite = elementRock;
                    break;
                // STONE and STOPPER share the elementRock sprite.
                case TypeElement.STOPPER:
                    spriteRenderer.sprite = elementRock;
                    break;
                case TypeElement.PLAGUE:
                    spriteRenderer.sprite = elementPlague;
                    break;
                case TypeElement.GRAB:
                case TypeElement.GRAB_1:
                case TypeElement.GRAB_2:
                case TypeElement.GRAB_3:
                    spriteRenderer.sprite = elementBoots;
                    break;
                case TypeElement.JEWEL:
                    setJewelView(element);
                    break;
                // TROGGLEHUMPERS is drawn through the same jewel path as JEWEL.
                case TypeElement.TROGGLEHUMPERS:
                    setJewelView(element);
                    break;
                default:
                    spriteRenderer.sprite = empty;
                    break;
            }
        }

        public void setSbstrate(GSubstrate substrate)
        {
            if (substrate == null)
            {
                // A missing substrate is drawn as zero layers.
                substrateView.setSubstrateLevel(0);
            }
            else
            {
                substrateView.setSubstrateLevel(substrate.numberLayer);
            }
        }

        private void setJewelView(GElement element)
        {
            // element.color indexes each per-colour array, so every array needs an entry for each
            // colour in use. Powers not listed leave the previous sprite in place.
            switch (element.power)
            {
                case TypePower.BOOSTER_SUPER:
                    spriteRenderer.sprite = superBooster;
                    break;
                case TypePower.BOOSTER_CLUSTER_BOMB:
                    spriteRenderer.sprite = clusterBooster;
                    break;
                case TypePower.NO_POWER:
                    spriteRenderer.sprite = jewel[element.color];
                    break;
                case TypePower.BOOSTER_LINE_HOR:
                    spriteRenderer.sprite = jewelBoosterHor[element.color];
                    break;
                case TypePower.BOOSTER_LINE_VER:
                    spriteRenderer.sprite = jewelBoosterVer[element.color];
                    break;
                case TypePower.BOOSTER_BOMB_3x3:
                    spriteRenderer.sprite = jewelBoosterBoomb[element.color];
                    break;
            }
        }
    }
}
