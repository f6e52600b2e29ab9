/*
 * Builds the editor's tile grid from a LevelConfig's move mask and lets the user pick sloughing
 * points on it. createGrid must run first: it stores the config and fills tiles in row-major
 * order, which actionSelectPointSloughing relies on to find a position's view. Update watches the
 * keyboard, where holding Control turns on multi-selection in tileConstructor and holding Space
 * enables point selection. Each tile's order label is its index in levelConfig.pointSoughing, or
 * -1 when it is not a point.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

using m3core.v3.impl;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.lt {
    public class LevelMaskMovement : MonoBehaviour {
        public GameObject prefabTileView;
        public GridLayoutGroup gridLayout;
        public List<TileController> tiles {get; set;}

        private PVector2 sizeField;
        /// <summary>
        /// This is the same object passed to createGrid, so point edits change that LevelConfig
        /// directly.
        /// </summary>
        private LevelConfig levelConfig;
        public TileConstructor tileConstructor;

        public bool isActiveSelectPointSloughing;

        void Awake () {
            tiles = new List<TileController>();
        }

        void Update () {
            if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl)) { 
                tileConstructor.multiSelection = true;   
            }
            if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl)) { 
                tileConstructor.multiSelection = false;   
            }
            if (Input.GetKeyUp(KeyCode.Space)) { 
                isActiveSelectPointSloughing = false;   
            }

            if (Input.GetKeyDown(KeyCode.Space)) { 
                isActiveSelectPointSloughing = true;
            }
        }

        public void createGrid(LevelConfig levelConfig) {
            destroyAll();

            sizeField = new PVector2(levelConfig.sizeField);
            this.levelConfig = levelConfig;

            // Setting constraintCount to sizeField.j makes the layout wrap after one row of tiles.
            gridLayout.constraintCount = sizeField.j;

            int count = 0;
            for (int i = 0; i < sizeField.i; i++) {
                for (int j = 0; j < sizeField.j; j++) {
                    TileController tile = createTileView(i, j);
                    tile.updateTileState(levelConfig.maskMoveField[count]);
                    tile.setIndexOrder(findPosition(i,j));
                    
                    tiles.Add(tile);
                    count++;
                }
            }
        }

        private TileController createTileView(int i, int j) {
            GameObject tileObj = Instantiate(prefabTileView, Vector3.zero, Quaternion.identity) as GameObject;
            tileObj.SetActive(true);
            tileObj.transform.SetParent(gridLayout.transform);
            tileObj.name = "TileController [" + i + ", " + j + "]";
            // SetParent keeps the world transform by default, which can change local scale under a
            // scaled parent, so the scale is reset to one.
            tileObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            return tileObj.GetComponent<TileController>();
        }

        public void actionSelectPointSloughing(TileController tile) {
            if (!isActiveSelectPointSloughing) {
                return;
            }

            // A tile already in the list is removed and its label set to -1; otherwise a copy of
            // its position is appended. All remaining points are then renumbered, so removing the
            // second of three points makes the third index 1. A point's view is at pVector.i *
            // sizeField.j + pVector.j; with 6 columns, point (1, 2) maps to tiles[8].
            if (findPosition(tile.position.i, tile.position.j) != -1) {
                levelConfig.pointSoughing.Remove(tile.position);

                tile.setIndexOrder(-1);
            } else {
                levelConfig.pointSoughing.Add(new PVector2(tile.position));
            }

            for (int i = 0; i < levelConfig.pointSoughing.Count; i++) {
                PVector2 pVector = levelConfig.pointSoughing[i];
                int j = pVector.i * sizeField.j + pVector.j;
                tiles[j].setIndexOrder(i);
            }
        }

        private void destroyAll() {
            foreach(TileController tile in tiles) {
                GameObject.Destroy(tile.gameObject);
            }

            tiles = new List<TileController>();
        }

        private int findPosition(int pi, int pj) {
            for (int j = 0; j < levelConfig.pointSoughing.Count; j++ ) {
                if (levelConfig.pointSoughing[j].equalsPosition(pi, pj)) {
                    return j;
                }
            }

            return -1;
        }
    }
     
}
