/*
 * Lays out one substrate cell per level tile and keeps the cells in sync with the level's
 * substrate configs. recreateField rebuilds the grid from levelCreator.levelConfig and then
 * applies the stored layer numbers. Clicking a cell passes it, with its stored config or null, to
 * the constructor panel. Hidden tiles use a separate prefab, and configs that land on cells
 * without an image are dropped from the level.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

using m3core.v3.cmp;
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.lt {
    public class SubstrateField : MonoBehaviour {
        
	public GridLayoutGroup gridLayout;

        public List<SubstrateView> list {get; set; }
        public LevelCreator levelCreator;

        public PVector2 sizeField;

        public GameObject cellDefault;
        public GameObject cellHide;

        public SubstrateConstructor constructor;

        void Awake () {
            list = new List<SubstrateView>();
        }

        public void configurationSubstrate(SubstrateView subView) {
            constructor.setSubstrate(subView, findSubstrateConfig(subView.position));
        }

        public void recreateField(bool recreate) {
            if (recreate) {
                LevelConfig levelConfig = levelCreator.levelConfig;
                createGrid(levelConfig.sizeField, levelConfig.maskMoveField);
                updateElements(levelConfig.substrateDesign);
            }
        }

        /// <summary>
        /// Reads maskField row by row, the order in which LevelCreator writes it: entry i *
        /// sizeField.j + j belongs to cell (i, j).
        /// </summary>
        public void createGrid(PVector2 size, TileConfig[] maskField) {
            destroyAll();

            sizeField = new PVector2(size);

            gridLayout.constraintCount = sizeField.j;

            int count = 0;
            for (int i = 0; i < sizeField.i; i++) {
                for (int j = 0; j < sizeField.j; j++) {
                    SubstrateView subView = createSubstrateView(maskField[count]);
                    subView.position = new PVector2(i, j);

                    list.Add(subView);
                    count++;
                }
            }
        }

        /// <summary>
        /// Each config updates the first view at its position, and configs with no view at all are
        /// kept. Removals are collected and done after the loops, because listSub can be that same
        /// list (as it is in recreateField), and removing from it during foreach would throw an
        /// InvalidOperationException.
        /// </summary>
        public void updateElements(List<SubstrateConfig> listSub) {
            List<SubstrateConfig> toDelete = new List<SubstrateConfig>();

            foreach(SubstrateConfig subConfig in listSub) {
                foreach(SubstrateView subView in list) {
                    if (subConfig.position.Equals(subView.position)) {
                        if (subView.image == null) {
                            toDelete.Add(subConfig);
                        } else {
                            subView.updateView(subConfig.number);
                        }
                        break;
                    }
                }
            }

            if (toDelete.Count > 0) {
                foreach(SubstrateConfig subConfig in toDelete) {
                    levelCreator.levelConfig.substrateDesign.Remove(subConfig);
                }
            }
        }

        private SubstrateView createSubstrateView(TileConfig tile) {
            GameObject subObj = null;

            if (tile.typeTile == TypeTile.HIDE) {
                subObj = Instantiate(cellHide, Vector3.zero, Quaternion.identity) as GameObject;
            } else {
                subObj = Instantiate(cellDefault, Vector3.zero, Quaternion.identity) as GameObject;
            }

            subObj.SetActive(true);
            subObj.transform.SetParent(gridLayout.transform);
            subObj.name = "Substrate [" + tile.position.i + ", " + tile.position.j + "]";
            subObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            return subObj.GetComponent<SubstrateView>();
        }

        /// <summary>
        /// Returns the first config at that position, or null, which tells SubstrateConstructor to
        /// create one.
        /// </summary>
        private SubstrateConfig findSubstrateConfig(PVector2 position) {
            List<SubstrateConfig> subConfigs = levelCreator.levelConfig.substrateDesign;
    
            foreach(SubstrateConfig config in subConfigs) {
                if (config.position.Equals(position)) {
                    return config;
                }
            }

            return null;
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, but the list is replaced at once, so new
        /// views never mix with old ones.
        /// </summary>
        private void destroyAll() {
            foreach(SubstrateView subView in list) {
                GameObject.Destroy(subView.gameObject);
            }

            list = new List<SubstrateView>();
        }
    }
}
