/*
 * Shows the direction arrows for one board cell in the level view. setConfig hides every arrow,
 * then, by tile type, lights input, special-input or output arrows from the tile's link list,
 * taking each link's list index as its direction. Other tile types leave all arrows hidden.
 */
using m3core.v3.cmp;
using m3core.v3.type;
using UnityEngine;

namespace m3core.v3.lt.view
{
    public class ArrowController : MonoBehaviour
    {
        public GameObject[] inputDefault;
        public GameObject[] inputSpecial;
        public GameObject[] outputDefault;

        public void setConfig(TileConfig config)
        {
            resetArrows();
            switch (config.typeTile)
            {
                case TypeTile.INPUT:
                    actionInputDefault(config);
                    break;
                case TypeTile.INPUT_SPECIAL:
                    actionInputSpecial(config);
                    break;
                case TypeTile.OUTPUT:
                    actionOutputDefault(config);
                    break;
            }
        }

        public void resetArrows()
        {
            // All three arrays are walked using inputDefault's length, so the other two must be at
            // least as long.
            for (int i = 0; i < inputDefault.Length; i++)
            {
                inputDefault[i].SetActive(false);
                inputSpecial[i].SetActive(false);
                outputDefault[i].SetActive(false);
            }
        }

        private void actionInputDefault(TileConfig config)
        {
            for (int i = 0; i < config.linksConfig.Count; i++)
            {
                if (config.linksConfig[i].type == TypeLink.MAIN || config.linksConfig[i].type == TypeLink.PORTAL_IN)
                {
                    // Input arrows are drawn on the opposite side. For example, a MAIN link at
                    // index 0 lights inputDefault[2], and indexes past 3 have no opposite and are
                    // skipped.
                    int idx = revertDir(i);
                    if (idx != -1)
                    {
                        inputDefault[idx].SetActive(true);
                    }
                }
            }
        }

        private void actionInputSpecial(TileConfig config)
        {
            for (int i = 0; i < config.linksConfig.Count; i++)
            {
                if (config.linksConfig[i].type == TypeLink.MAIN || config.linksConfig[i].type == TypeLink.PORTAL_IN)
                {
                    int idx = revertDir(i);
                    if (idx != -1)
                    {
                        inputSpecial[idx].SetActive(true);
                    }
                    // Only the first MAIN or PORTAL_IN link counts, and the loop stops even when
                    // that link's index is past 3.
                    break;
                }
            }
        }

        private void actionOutputDefault(TileConfig config)
        {
            for (int i = 0; i < config.linksConfig.Count; i++)
            {
                // The first MAIN link at index 0–3 lights the arrow at the same index, without
                // mirroring. PORTAL_IN links are ignored here.
                if (config.linksConfig[i].type == TypeLink.MAIN && i < 4)
                {
                    outputDefault[i].SetActive(true);
                    break;
                }
            }
        }

        private int revertDir(int idx)
        {
            switch (idx)
            {
                case 0: return 2;
                case 1: return 3;
                case 2: return 0;
                case 3: return 1;
                default: return -1;
            }

        }
    }
}
