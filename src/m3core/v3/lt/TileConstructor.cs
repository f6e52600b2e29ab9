/*
 * Edits one board tile in the level editor: the panel shows the tile position, its tile type and
 * the type of one selected link, and writes toggle changes back into TileConfig, then asks
 * TileController to redraw. setTileConfig is the entry point when a tile is picked. In
 * multi-selection mode, picked tiles are also collected so type edits apply to all of them. Two
 * flags stop handlers from writing back while the panel sets its own toggles, and selectPortalLink
 * turns the next pick into choosing a portal exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using m3core.v3.cmp;
using m3core.v3.type;
using m3core.v3.impl;

namespace m3core.v3.lt {
    public class TileConstructor : MonoBehaviour {

        private TileConfig tileConfig;
        private TileController tileController;

        [SerializeField]
        public Text labelPosition;

        [SerializeField]
        public ToggleGroup toggleGroupTile;

        [SerializeField]
        public Toggle toggleHideTile;

        [SerializeField]
        public Toggle toggleNormalTile;

        [SerializeField]
        public Toggle toggleInputTile;

        [SerializeField]
        public Toggle toggleInputSpecialTile;

        [SerializeField]
        public Toggle toggleOutputTile;

         [SerializeField]
        public ToggleGroup toggleGroupLink;

        [SerializeField]
        public Toggle toggleDisableLink;

        [SerializeField]
        public Toggle toggleMainLink;

        [SerializeField]
        public Toggle toggleSideLink;

        [SerializeField]

        public Toggle togglePortalLink;

        [SerializeField]
        public Toggle togglePortalVisible;

        [SerializeField]
        public Text lebelPositionPortalOut;

        [SerializeField]
        public GameObject groupPortalInfo;

        [SerializeField]
        public SwitchArrowType []arrows;

        /// <summary>
        /// Index into linksConfig of the link being edited; link handlers and the portal pick all
        /// use it.
        /// </summary>
        private int lastLinkIdx;

        /// <summary>
        /// Both start false, so nothing is written before the first setTileConfig; they are cleared
        /// again whenever the panel sets its own toggles.
        /// </summary>
        private bool markChangeStateLinks = false;
        private bool markChangeStateTile = false;

        /// <summary>
        /// Set by selectPortal; the next setTileConfig call stores that tile's position as the
        /// portal exit instead of showing the tile.
        /// </summary>
        private bool selectPortalLink = false;

        // conf 
        public List<TileConfig> selectConfig;
        /// <summary>
        /// Parallel to selectConfig: entry i is the controller drawing selectConfig[i].
        /// </summary>
        public List<TileController> selectController;
        public bool multiSelection = false;


        public void setTileConfig(TileConfig tileConfig, TileController tileController) {
            // actions
            if(!multiSelection) {
                // In single-selection mode, tiles highlighted earlier are recolored by their tile
                // type and the selection lists are emptied.
                if (selectConfig != null) {
                    for(int i = 0; i < selectConfig.Count; i ++) {
                        selectController[i].changeColor(selectConfig[i].typeTile);
                    }
                }
                selectConfig = new List<TileConfig>();
                selectController = new List<TileController>();
            }
            else if (multiSelection && selectConfig == null) { 
                selectConfig = new List<TileConfig>();
                selectController = new List<TileController>();
            }
 
            // In multi mode the picked tile is highlighted and appended; picking the same tile
            // twice adds it twice.
            if(multiSelection) {
                tileController.changeColorSelectTile();
                selectConfig.Add(tileConfig);
                selectController.Add(tileController);
            }

            // Portal-exit mode: the picked tile becomes the exit of the edited link on the tile
            // already shown, which stays in the panel. The selection lists above have already been
            // updated for this pick.
            if(this.selectPortalLink) {
                this.selectPortalLink = false;
                this.tileConfig.linksConfig[this.lastLinkIdx].posPortalOut = new PVector2 (tileConfig.position);
                updateLinkConfig(this.lastLinkIdx);
                return;
           }

           // Handlers stay off until the toggles reflect the new tile, then are switched on at the
           // end.
           markChangeStateTile = false;
           markChangeStateLinks = false;

           this.tileConfig = tileConfig;
           this.tileController = tileController;

           updateLabelPosition();
           updateSettingTile();
           updateSettingArrows();
           // Opens on link 0.
           lastLinkIdx = 0;
           updateLinkConfig(tileConfig.linksConfig[0]);

           markChangeStateLinks = true;
           markChangeStateTile = true;
        }


        // state tile 
        public void changeStateTile() {
            // The type comes from whichever tile toggle is on, or NORMAL if none is. It is written
            // to the shown tile, or in multi mode to each selected tile, before redrawing body and
            // arrows.
            if(this.markChangeStateTile) {
                TypeTile typeTile = this.getTypeTileByToggle();
                if(!multiSelection) {
                   this.tileConfig.typeTile = typeTile; 
               
                    this.tileController.updateTileBody();
                    this.tileController.updateArrows();
                }
                else {
                    for(int i = 0; i < selectConfig.Count; i ++) {
                        TileConfig config = selectConfig[i];
                        TileController controller = selectController[i];

                        config.typeTile = typeTile;


                        controller.updateTileBody();
                        controller.updateArrows();

                    }
                }

            }
        }

        // state link 
        public void changeStateLink() {
            if(this.markChangeStateLinks) {
                TypeLink typeLink = getTypeLinkByToggle();
                if(!multiSelection) {
                    this.tileConfig.linksConfig[lastLinkIdx].type = typeLink;
                    // DISABLE clears enable and any other link type sets it, so the two fields
                    // always agree.
                    if(typeLink ==  TypeLink.DISABLE) {
                        this.tileConfig.linksConfig[lastLinkIdx].enable = false;
                    }
                    else { 
                        this.tileConfig.linksConfig[lastLinkIdx].enable = true;
                    }

                    // arrows is indexed by the link direction cast to int, so it needs one
                    // SwitchArrowType per direction value.
                    SwitchArrowType arrow = arrows[(int)this.tileConfig.linksConfig[lastLinkIdx].direction];
                    arrow.setStateTypeB(this.tileConfig.linksConfig[lastLinkIdx].type);

                    tileController.updateArrows();

                    // Re-reads the link into the toggles with handlers paused, which shows or
                    // hides the portal group after a change to or from PORTAL_IN.
                    updateLinkConfig(lastLinkIdx);
                }
                else if(multiSelection && selectConfig != null) {
                    // The same link index is changed on each selected tile, and tiles whose link
                    // at that index is null are skipped. The shared arrow widgets are set once per
                    // tile, so they end up showing the last tile's state.
                    for(int i = 0; i < selectConfig.Count; i ++) {
                        TileConfig conf = selectConfig[i];
                        TileController controll = selectController[i];

                        if (conf.linksConfig[lastLinkIdx] == null) {
                           continue;
                        }

                        conf.linksConfig[lastLinkIdx].type = typeLink;
                        if(typeLink ==  TypeLink.DISABLE) {
                            conf.linksConfig[lastLinkIdx].enable = false;
                        }
                        else { 
                             conf.linksConfig[lastLinkIdx].enable = true;
                        }

                        SwitchArrowType arrow = arrows[(int)conf.linksConfig[lastLinkIdx].direction];
                        arrow.setStateTypeB(conf.linksConfig[lastLinkIdx].type);

                        controll.updateArrows();

                        updateLinkConfig(lastLinkIdx);
                    }
                }
            }
        }


        /// <summary>
        /// Switches the edited link to idx and shows it with link handlers paused.
        /// </summary>
        public void updateLinkConfig(int idx) {
            markChangeStateLinks = false;
            lastLinkIdx = idx;
            updateLinkConfig(tileConfig.linksConfig[idx]);
            markChangeStateLinks = true;

        }


        /// <summary>
        /// Hides the panel and arms portal-exit mode; the next setTileConfig completes it.
        /// </summary>
        public void selectPortal() {
            this.selectPortalLink = true;
            this.gameObject.SetActive(false);

        }


        public void setVisiblePortal(bool state) {
            // Writes only while link handlers are live, so setting togglePortalVisible during
            // updateLinkConfig does not change the config.
            if(markChangeStateLinks && tileConfig.linksConfig[lastLinkIdx] != null) {
                tileConfig.linksConfig[lastLinkIdx].visible = state;
            }
        }

        private void updateLabelPosition() {
            labelPosition.text = "[" + tileConfig.position.i + ", " + tileConfig.position.j + "]";
        }
        private void updateSettingTile() {
            toggleGroupTile.SetAllTogglesOff();

            switch (tileConfig.typeTile) {
                case TypeTile.HIDE:
                    toggleHideTile.isOn = true;
                    break;

                case TypeTile.NORMAL:
                    toggleNormalTile.isOn = true;
                    break;

                case TypeTile.INPUT:
                    toggleInputTile.isOn = true;
                    break;

                case TypeTile.INPUT_SPECIAL:
                    toggleInputSpecialTile.isOn = true;
                    break;

                case TypeTile.OUTPUT:
                    toggleOutputTile.isOn = true;
                    break;
            }
        }

        /// <summary>
        /// The first toggle found on wins, in this order; with none on, NORMAL is returned.
        /// </summary>
        private TypeTile getTypeTileByToggle() {
            if (toggleHideTile.isOn) {
                return TypeTile.HIDE;
            }else if (toggleNormalTile.isOn) {
                return TypeTile.NORMAL;
            }
            else if (toggleInputTile.isOn) {
                return TypeTile.INPUT;
            }
            else if (toggleInputSpecialTile.isOn) {
                return TypeTile.INPUT_SPECIAL;
            }
            else if (toggleOutputTile.isOn) {   
                return TypeTile.OUTPUT;
            }


            return TypeTile.NORMAL;
        }

        /// <summary>
        /// Sets each arrow widget from the link with that direction; if two links share a
        /// direction, the later one's state remains.
        /// </summary>
        private void updateSettingArrows() {
            foreach(TileLinkConfig config in tileConfig.linksConfig) {
                SwitchArrowType arrow = arrows[(int)config.direction];
                arrow.setStateTypeB(config.type);
            }
        }

        private void updateLinkConfig(TileLinkConfig link) {
            // Resets the link toggles and hides the portal info, so only PORTAL_IN shows it; an
            // exit not chosen yet reads "[-, -]".
            toggleGroupLink.SetAllTogglesOff();
            groupPortalInfo.SetActive(false);
            lebelPositionPortalOut.text = "[-, -]";

            switch (link.type) {
                case TypeLink.DISABLE:
                    toggleDisableLink.isOn = true;
                    break;

                case TypeLink.MAIN:
                    toggleMainLink.isOn = true;
                    break;

                case TypeLink.PORTAL_IN:
                    // Callers keep link handlers paused here, so this toggle change does not make
                    // setVisiblePortal write.
                    togglePortalVisible.isOn = link.visible;
                    togglePortalLink.isOn = true;
                    groupPortalInfo.SetActive(true);
                    if(link.posPortalOut != null) { 
                        lebelPositionPortalOut.text = "[" + link.posPortalOut.i + ", " + link.posPortalOut.j + "]";
                    }

                    break;

                case TypeLink.SIDE:
                    toggleSideLink.isOn = true;
                    break;
            }
        }

        /// <summary>
        /// The first toggle found on wins; with none on, DISABLE is returned.
        /// </summary>
        private TypeLink getTypeLinkByToggle() {
            if (toggleDisableLink.isOn) {
                return TypeLink.DISABLE;
            }else if (toggleMainLink.isOn) {
                return TypeLink.MAIN;
            }
            else if (toggleSideLink.isOn) {
                return TypeLink.SIDE;
            }
            else if(togglePortalLink.isOn) { 
                return TypeLink.PORTAL_IN;
            }


            return TypeLink.DISABLE;
        }
    }
}
