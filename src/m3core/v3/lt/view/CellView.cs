/*
 * Draws one board cell in the level view by driving the tile sprite, an ElementView, an
 * ArrowController and a SelectController. setTileConfig should run before the element and
 * substrate setters. A HIDE tile deactivates the element view, and those setters then do nothing,
 * so hidden cells never show contents.
 */
using UnityEngine;
using UnityEngine.UI;
using m3core.v3.cmp;
using m3core.v3.game.cmp;
using m3core.v3.game.api;
using m3core.v3.type;

namespace m3core.v3.lt.view
{
    public class CellView : MonoBehaviour
    {
        public Image tileSprite;

        public ElementView elementView;

        public ArrowController arrowController;
        public SelectController selectController;


        public void reset()
        {
            tileSprite.enabled = false;
            elementView.gameObject.SetActive(false);
            arrowController.resetArrows();
            selectController.setSelectType(TypeSelect.NO_SELECT);
        }

        public void setTileConfig(TileConfig tile)
        {
            // Selection is cleared on every reconfigure, whatever the tile type.
            selectController.setSelectType(TypeSelect.NO_SELECT);
            if (tile.typeTile == TypeTile.HIDE)
            {
                tileSprite.enabled = false;
                elementView.gameObject.SetActive(false);
                arrowController.resetArrows();
                return;
            }
            tileSprite.enabled = true;
            elementView.gameObject.SetActive(true);
            arrowController.setConfig(tile);
        }

        public void setElementViewConfig(GElement element)
        {
            // The active flag set by setTileConfig is the gate, so contents sent to a hidden cell
            // are dropped.
            if (elementView.gameObject.activeSelf)
            {
                elementView.setElement(element);
            }
        }

        public void setSubstrateViewConfig(GSubstrate substrate)
        {
            if (elementView.gameObject.activeSelf)
            {
                elementView.setSbstrate(substrate);
            }
        }

        public void resetSelect()
        {
            setSelectType(TypeSelect.NO_SELECT);
        }

        public void setSelectType(TypeSelect type)
        {
            selectController.setSelectType(type);
        }
    }
}
