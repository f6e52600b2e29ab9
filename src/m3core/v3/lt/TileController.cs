/*
 * Shows one editor grid tile as a UI cell. The body colour comes from the tile type, a "[i, j]"
 * label shows the position, an optional badge shows the order, and arrow markers cover input,
 * special input, output and each link direction. updateTileState is the entry point: it redraws
 * the label, body and arrows from the given TileConfig and then stores it, so the parameterless
 * updateTileBody and updateArrows redraw from the last stored config. editTile opens the
 * TileConstructor panel with that config and this controller. changeColorSelectTile overrides the
 * body colour until the next body redraw.
 */
using m3core.v3;
using m3core.v3.cmp;
using m3core.v3.type;
using UnityEngine;
using UnityEngine.UI;

namespace m3core.v3.lt
{
    public class TileController : MonoBehaviour
    {
        public Color cDefaultTile;
        public Color cSelectTile;
        public Color cHideTile;

        public Image body;
        public Text labelViewOrder;
        public GameObject panelViewOrder;
        public Text labelPosition;
        public GameObject inputArrow1;
        public GameObject inputArrow2;
        public GameObject outputArrow;

        /// <summary>
        /// Indexed by casting a link's direction to int, so the element order must follow the
        /// direction enum's values.
        /// </summary>
        public SwitchArrowType[] arrows;

        public TileConfig tileConfig;
        /// <summary>
        /// Held as this controller's own PVector2, so later updates write into it rather than
        /// sharing the config's vector.
        /// </summary>
        public PVector2 position { get; private set; }


        public TileConstructor tileConstructor;


        public void editTile()
        {
            tileConstructor.gameObject.SetActive(true);
            tileConstructor.setTileConfig(tileConfig, this);
        }


        public void updateTileState(TileConfig tileConfig)
        {
            updateLabelPosition(tileConfig.position);
            updateTileBody(tileConfig.typeTile);
            updateArrows(tileConfig);
            // Stored after the redraw, because the private helpers work from the parameter, not
            // from this field.
            this.tileConfig = tileConfig;
        }

        public void setIndexOrder(int idx)
        {
            // -1 means "no order": the badge panel hides, but its label still receives the text
            // "-1".
            panelViewOrder.SetActive(idx != -1);
            labelViewOrder.text = idx + string.Empty;
        }

        private void updateLabelPosition(PVector2 position)
        {
            // The first call allocates a copy, and later calls overwrite that same instance
            // through setValue, so anything holding the position sees the change.
            if (this.position == null)
            {
                this.position = new PVector2(position);
            }
            else
            {
                this.position.setValue(position);
            }
            labelPosition.text = "[" + position.i + ", " + position.j + "]";
        }

        public void updateTileBody()
        {
            updateTileBody(tileConfig.typeTile);
        }

        private void updateTileBody(m3core.v3.type.TypeTile typeTile)
        {
            // INPUT_SPECIAL and any other unlisted type leave the colour as it was. For example, a
            // selected INPUT_SPECIAL tile keeps cSelectTile.
            switch (typeTile)
            {
                case TypeTile.HIDE:
                    body.color = cHideTile;
                    break;
                case TypeTile.INPUT:
                case TypeTile.OUTPUT:
                case TypeTile.NORMAL:
                    body.color = cDefaultTile;
                    break;
            }
        }

        public void updateArrows()
        {
            updateArrows(tileConfig);
        }

        public void changeColorSelectTile()
        {
            body.color = cSelectTile;
        }

        public void changeColor(m3core.v3.type.TypeTile type = TypeTile.NORMAL)
        {
            updateTileBody(type);
        }

        private void updateArrows(TileConfig tileConfig)
        {
            // Everything is cleared first so arrows from an earlier type or removed links do not
            // linger, and a HIDE tile ends with none shown.
            hideAllArrows();
            if (tileConfig.typeTile == TypeTile.HIDE)
            {
                return;
            }

            inputArrow1.SetActive(tileConfig.typeTile == TypeTile.INPUT);
            inputArrow2.SetActive(tileConfig.typeTile == TypeTile.INPUT_SPECIAL);
            outputArrow.SetActive(tileConfig.typeTile == TypeTile.OUTPUT);

            foreach (TileLinkConfig link in tileConfig.linksConfig)
            {
                // For example, a link whose direction has the value 2 sets arrows[2] to that
                // link's type.
                SwitchArrowType arrow = arrows[(int)link.direction];
                arrow.setState(link.type);
            }
        }

        private void hideAllArrows()
        {
            inputArrow1.SetActive(false);
            inputArrow2.SetActive(false);
            outputArrow.SetActive(false);

            foreach (var stateArrow in arrows)
            {
                stateArrow.setState(m3core.v3.type.TypeLink.DISABLE);
            }
        }
    }
}
