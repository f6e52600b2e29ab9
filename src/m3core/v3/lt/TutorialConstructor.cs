/*
 * Manages the list of tutorial step panels and a grid picker for choosing board cells. Each panel
 * is instantiated from prefabConfig under parentPanel and linked back to this constructor.
 * loadConfig rebuilds the panels from saved records, and getConfig gathers their records in panel
 * order. When a panel asks for cells, the picker is rebuilt from the level's tile mask and bound
 * to that panel's position list. Clicks then edit that list directly, and the number on each
 * button shows the cell's index in it.
 */
using m3core.v3;
using m3core.v3.cmp;
using m3core.v3.game.cmp;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace m3core.v3.lt
{
    public class TutorialConstructor : MonoBehaviour
    {
        public LevelCreator levelCreator;

        public GameObject prefabConfig;
        public GameObject prefabBtnView;
        public GameObject prefabBtnHide;

        public Transform parentPanel;
        public Transform fieldPanel;
        public GridLayoutGroup gridLayout;

        /// <summary>
        /// While this is null, actionCreateConfig does nothing. actionResetConfigs is what creates
        /// the list.
        /// </summary>
        public List<TutorialConfig> configs;

        private List<TutorialBtnSelect> items;

        /// <summary>
        /// This is the selecting panel's own inputPosition list, not a copy.
        /// </summary>
        private List<PVector2> currList;

        public void actionCreateConfig()
        {
            if (configs == null)
            {
                return;
            }

            GameObject go = Instantiate(prefabConfig, Vector3.zero, Quaternion.identity) as GameObject;
            go.SetActive(true);
            go.name = "PanelConfig";
            go.transform.SetParent(parentPanel);
            // Scale is reset to 1 after reparenting so the panel matches its parent's scale.
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            TutorialConfig con = go.GetComponent<TutorialConfig>();
            con.createConfig();
            con.constructor = this;

            configs.Add(con);
        }

        public void loadConfig(List<SGTutorialConfig> configs)
        {
            // Old panels go first. Each actionCreateConfig then appends a fresh panel at index
            // Count - 1, and its new record is replaced by the saved one.
            actionResetConfigs();

            for (int i = 0; i < configs.Count; i++)
            {
                actionCreateConfig();
                TutorialConfig config = this.configs[this.configs.Count - 1];
                config.loadTutorialConfig(configs[i]);
            }
        }

        public List<SGTutorialConfig> getConfig()
        {
            List<SGTutorialConfig> listConfig = new List<SGTutorialConfig>();

            for (int i = 0; i < configs.Count; i++)
            {
                TutorialConfig current = this.configs[i];
                listConfig.Add(current.getTutorialConfig());
            }

            return listConfig;
        }

        public void actionRemoveConfig(TutorialConfig config)
        {
            if (configs != null)
            {
                configs.Remove(config);
            }
            // The panel's object is destroyed even when it was not in the list.
            GameObject.Destroy(config.gameObject);
        }

        public void actionCreateConfigs()
        {
            actionResetConfigs();
            actionCreateConfig();
        }

        public void actionResetConfigs()
        {
            if (configs != null)
            {
                for (int i = 0; i < configs.Count; i++)
                {
                    TutorialConfig tmp = configs[i];
                    configs[i] = null;
                    GameObject.Destroy(tmp.gameObject);
                    tmp = null;
                }
            }
            // A new list replaces the old one, so the nulled slots are discarded along with the
            // destroyed panels.
            configs = new List<TutorialConfig>();
        }

        public void actionSelectItems(List<PVector2> position)
        {
            // Later clicks mutate this list, which is the panel's config.inputPosition.
            currList = position;
            createElementsField();
            gridLayout.transform.parent.gameObject.SetActive(true);
        }

        public void actionOnClickItem(TutorialBtnSelect item)
        {
            // The button is toggled first so that select already holds the new state when it is
            // tested below.
            item.activateSelect(!item.select);
            if (item.select)
            {
                // A copy is appended, so a new selection gets the highest index, e.g. the third
                // pick shows 2.
                currList.Add(new PVector2(item.pos));
            }
            else
            {
                // List.Remove finds the entry through PVector2.Equals, the same comparison used to
                // number the buttons.
                currList.Remove(item.pos);
            }
            updateElementsField();
        }

        private void updateElementsField()
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Every button is cleared and then given the index of its match. If a position
                // appears twice, the later index wins.
                items[i].setIdx(-1);
                for (int j = 0; j < currList.Count; j++)
                {
                    if (items[i].pos.Equals(currList[j]))
                    {
                        items[i].setIdx(j);
                    }
                }
            }
        }

        private void createElementsField()
        {
            resetElementsField();
            if (levelCreator.levelConfig != null)
            {
                PVector2 size = levelCreator.levelConfig.sizeField;
                // maskMoveField is read as size.i * size.j entries in order, one button each. For
                // example, a 9×7 field gives 63 buttons and a constraint count of 7.
                gridLayout.constraintCount = size.j;
                for (int i = 0; (i < size.i * size.j); i++)
                {
                    TileConfig tile = levelCreator.levelConfig.maskMoveField[i];
                    TutorialBtnSelect btn = createItem(tile);
                    btn.setIdx(-1);

                    for (int j = 0; j < currList.Count; j++)
                    {
                        if (btn.pos.Equals(currList[j]))
                        {
                            btn.setIdx(j);
                            btn.activateSelect(true);
                        }
                    }

                    items.Add(btn);
                }
            }
        }

        private TutorialBtnSelect createItem(TileConfig tile)
        {
            // Hidden tiles get their own prefab but are still added to the picker.
            GameObject tmp = tile.typeTile == m3core.v3.type.TypeTile.HIDE ? prefabBtnHide : prefabBtnView;
            GameObject go = Instantiate(tmp, Vector3.zero, Quaternion.identity) as GameObject;
            go.SetActive(true);
            go.transform.SetParent(fieldPanel);
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            TutorialBtnSelect con = go.GetComponent<TutorialBtnSelect>();
            con.setPos(tile.position.i, tile.position.j);
            return con;
        }

        private void resetElementsField()
        {
            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    Destroy(items[i].gameObject);
                }
            }
            items = new List<TutorialBtnSelect>();
        }
    }
}
