/*
 * Edits the colour-balance tuning steps stored in the seed config of the LevelCreator's level.
 * Each TuningStep has a count per colour, a step number and a match count, and these are shown in
 * numeric and input fields. The UI handlers write into one current step (_currConfig). List
 * entries under the scroll panel hold clones of steps and make their clone current when selected.
 * The applyChange flag is cleared while code fills the fields, so the change handlers ignore those
 * writes. applyBalanceConfig and actionSaveToFile rebuild the seed's balancing list from the
 * active panel children.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using m3core.v3.api;
using System.Collections.Generic;
using m3core.v3.type;
using m3core.v3.impl;
using m3core.v3.cmp;
using Newtonsoft.Json;
using System.IO;

namespace m3core.v3.lt
{
    public class BalanceController : MonoBehaviour
    {
        // ------------------------------- Variable ------------------------------ //
        private bool applyChange = false;
        /// <summary>
        /// Default count per colour set by actionCreateConfig; it is also the baseline for the
        /// "Left Elements" figure.
        /// </summary>
        private int _avarange;
        /// <summary>
        /// Step that the input handlers edit; after an entry is selected this is that entry's own
        /// clone, so edits show through the entry.
        /// </summary>
        private TuningStep _currConfig;

        // ------------------------------- Inspector ------------------------------ //
        public LevelCreator levelCreator;

        public Text leftElements;

        public Text lbType;

        public InputField inptNumberStep;

        public InputField inptProgress;

        public InputField inptNumberMatches;

        /// <summary>
        /// Indexed by colour 0..MAX_COLORS-1, like activeColors; both arrays need at least
        /// PaletteConfig.MAX_COLORS elements.
        /// </summary>
        public UINumeric[] colors;

        public Toggle[] activeColors;

        public GameObject prefabSelectItem;

        public Transform scorllPanel;

        /// <summary>
        /// Entries currently shown in the scroll panel, in creation order.
        /// </summary>
        public List<BalancSelectItem> balanceItems;

        // ------------------------------- Properties ------------------------------ //
        private LevelConfig levelConfig
        {
            get
            {
                return this.levelCreator.levelConfig;
            }
        }

        private SeedConfig seedConfig
        {
            get
            {
                return this.levelCreator.levelConfig.seedConfig;
            }
        }

        // ------------------------------- Function ------------------------------ //
        private void Start()
        {
            this.balanceItems = new List<BalancSelectItem>();
        }

        public void setConfig(TuningStep step)
        {
            this._currConfig = step;
        }

        /// <summary>
        /// Creates the palette config on first use, then copies each colour's active flag into its
        /// toggle and shows or hides that colour's numeric field.
        /// </summary>
        public void updateMarksColorPalette()
        {
            this.applyChange = false;
            if (this.levelConfig.paletteConfig == null)
            {
                this.levelConfig.createPaletteConfig();
            }

            for (int i = 0; i < PaletteConfig.MAX_COLORS; ++i)
            {
                this.activeColors[i].isOn = this.levelConfig.paletteConfig.activeColors[i];
                this.colors[i].gameObject.SetActive(this.levelConfig.paletteConfig.activeColors[i]);
            }

            this.applyChange = true;
        }

        public void actionCheckColor(int index)
        {
            // Skips writes while updateMarksColorPalette is setting the toggles.
            if (!this.applyChange) return;

            this.levelConfig.paletteConfig.activeColors[index] = this.activeColors[index].isOn;
            this.colors[index].gameObject.SetActive(activeColors[index].isOn);
        }
        
        public void actionUpdateByLevelConfig()
        {
            // A level without a seed config gets an empty one, so the code below can read
            // balancing.
            if (null == this.seedConfig) this.levelConfig.seedConfig = new SeedConfig();
            // Clears old entries and starts a fresh default step before the stored steps are
            // loaded.
            this.actionResetController();

            if (null != this.seedConfig.balancing && this.seedConfig.balancing.Count > 0)
            {
                for (int i = 0; i < this.seedConfig.balancing.Count; ++i)
                {
                    BalancSelectItem item = this.actionCreateItem(this.seedConfig.balancing[i]);
                    this.balanceItems.Add(item);
                }

                // The first entry's clone becomes current and fills the fields, so edits go to
                // that entry.
                this.setConfig(this.balanceItems[0].item);
                this.actionViewConfig();
            }
        }

        public void actionResetController()
        {
            // Entries in the list are destroyed first; the loop below then removes any other
            // active panel children, while inactive children stay.
            if (null != this.balanceItems && this.balanceItems.Count > 0)
            {
                for (int i = 0; i < this.balanceItems.Count; ++i)
                {
                    Destroy(this.balanceItems[i].gameObject);
                }
                this.balanceItems = new List<BalancSelectItem>();
                foreach (Transform child in this.scorllPanel.transform)
                {
                    if (child.gameObject.activeSelf)
                    {
                        Destroy(child.gameObject);
                    }
                }
            }
            // Runs even when there was nothing to clear, so a default current step always exists
            // afterwards.
            this.actionCreateConfig();
        }

        public void actionCreateConfig()
        {
            this.applyChange = false;

            _currConfig = new TuningStep();
            _currConfig.colourBalance = new int[PaletteConfig.MAX_COLORS];

            // With 40 non-hidden tiles and 3 active colours, the average is 40 / 3 + 1 = 13 + 1 =
            // 14 (integer division).
            int numActionTile = this.countNumberActionTiles();
            _avarange = numActionTile / this.levelConfig.paletteConfig.calcNumberActiveColors() + 1;
            for (int i = 0; i < PaletteConfig.MAX_COLORS; ++i)
            {
                // Every colour, active or not, gets the same maximum and starting value.
                colors[i].maxValue = numActionTile;
                colors[i].value = this._avarange;
                _currConfig.colourBalance[i] = _avarange;
            }

            this.updateInfo();

            this.applyChange = true;
        }

        public void actionAddedConfig()
        {
            // The entry gets a clone of the current step, and the seed list receives that same
            // clone. Later edits through the entry therefore reach the seed, while the current
            // step stays the uncloned original.
            if (null == this._currConfig) return;

            BalancSelectItem item = this.actionCreateItem(this._currConfig);
            this.balanceItems.Add(item);
            if (null == this.seedConfig.balancing)
            {
                this.seedConfig.balancing = new List<TuningStep>();
            }

            this.seedConfig.balancing.Add(item.item);
        }

        public void actionSaveToFile()
        {
            this.applyBalanceConfig();

            // The list is rebuilt first, so the file holds the panel's steps in panel order; it is
            // written as JSON to balancConfig.txt relative to the working directory.
            string serializerObject = JsonConvert.SerializeObject(this.seedConfig.balancing);
            if (File.Exists("balancConfig.txt"))
            {
                File.Delete("balancConfig.txt");
            }
            File.WriteAllText("balancConfig.txt", serializerObject);
        }

        public void applyBalanceConfig()
        {
            List<TuningStep> balancings = new List<TuningStep>();

            // Only active children count. Each step is cloned, so afterwards the seed list no
            // longer shares objects with the entries.
            foreach (Transform child in this.scorllPanel.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    balancings.Add(child.GetComponent<BalancSelectItem>().item.Clone());
                }
            }

            this.seedConfig.balancing = balancings;
        }

        /// <summary>
        /// Needs a non-null current step; actionCreateConfig or setConfig provides it.
        /// </summary>
        public void actionViewConfig()
        {
            this.applyChange = false;
            for (int i = 0; i < PaletteConfig.MAX_COLORS; ++i)
            {
                this.colors[i].value = _currConfig.colourBalance[i];
            }

            this.updateInfo();

            this.applyChange = true;
        }

        /// <summary>
        /// Matches by step number, not by object. Every seed step and every entry with that number
        /// is removed, so entries sharing a number disappear together. Destroyed entries are first
        /// set to null in the list and then filtered out below.
        /// </summary>
        public void actionRemoveBalanceItem(BalancSelectItem item)
        {
            List<TuningStep> balancings = new List<TuningStep>();
            int numberstep = item.item.numberStep;
            int i, j;

            for (i = 0; i < this.seedConfig.balancing.Count; ++i)
            {
                if (this.seedConfig.balancing[i].numberStep == numberstep)
                {
                    for (j = 0; j < this.balanceItems.Count; ++j)
                    {
                        if (this.balanceItems[j] != null && this.balanceItems[j].item.numberStep == numberstep)
                        {
                            GameObject.Destroy(this.balanceItems[j].gameObject);
                            this.balanceItems[j] = null;
                        }
                    }
                }
                else
                {
                    balancings.Add(this.seedConfig.balancing[i]);
                }
            }

            List<BalancSelectItem> balanceItems = new List<BalancSelectItem>();
            for (i = 0; i < this.balanceItems.Count; ++i)
            {
                if (this.balanceItems[i] != null)
                {
                    balanceItems.Add(this.balanceItems[i]);
                }
            }

            // Destroys the clicked entry even when no seed step had its number.
            Destroy(item.gameObject);

            this.seedConfig.balancing = balancings;
            this.balanceItems = balanceItems;
        }

        public void actionChangeType()
        {
            if (null == this._currConfig) return;

            // Flips only between CHANGE_BALANCE and CHECK_POINT; other types stay as they are.
            this.changeTuningStepType();
            this.lbType.text = this._currConfig.type + string.Empty;
        }

        public void actionChangeColorBalance(int idx)
        {
            if (null == this._currConfig || !this.applyChange) return;

            this._currConfig.colourBalance[idx] = this.colors[idx].value;
            // Refreshes the remaining-elements figure after each count change.
            this.updateBalanceInfo();
        }

        public void actionChangeNumberStep(string value)
        {
            if (null == this._currConfig || !this.applyChange) return;

            // Empty input gives 0; other non-numeric text makes int.Parse throw.
            this._currConfig.numberStep = this.parseInt(value);
            for (int i = 0; i < this.balanceItems.Count; ++i)
            {
                // Uses reference equality, so a label updates only when the current step is an
                // entry's own clone.
                if (this.balanceItems[i].item == this._currConfig)
                {
                    this.balanceItems[i].label.text = this._currConfig.numberStep + string.Empty;
                    break;
                }
            }
        }

        public void actionChangeNumberMatches(string value)
        {
            if (null == this._currConfig || !this.applyChange) return;

            this._currConfig.numberMatches = this.parseInt(value);
        }

        // ------------------------------- Private Methods ------------------------------ //
        private BalancSelectItem actionCreateItem(TuningStep step)
        {
            // The entry gets its own copy, so it never shares an object with the caller's step.
            TuningStep clone = step.Clone();
            BalancSelectItem item = createSelectItem();
            item.setTuningStep(this, clone);

            return item;
        }

        private BalancSelectItem createSelectItem()
        {
            GameObject go = Instantiate(prefabSelectItem, Vector3.zero, Quaternion.identity) as GameObject;
            go.SetActive(true);

            // The local scale is reset after parenting, so the entry keeps unit scale under the
            // panel.
            go.transform.SetParent(this.scorllPanel);
            go.transform.localScale = new Vector3(1, 1, 1);
            return go.GetComponent<BalancSelectItem>();
        }

        private void updateInfo()
        {
            this.inptNumberStep.text = this._currConfig.numberStep + string.Empty;
            this.inptNumberMatches.text = this._currConfig.numberMatches + string.Empty;
            this.updateBalanceInfo();
        }

        private void updateBalanceInfo()
        {
            int total = 0;
            for (int i = 0; i < PaletteConfig.MAX_COLORS; ++i)
            {
                total += this._currConfig.colourBalance[i];
            }
            // Shows _avarange × MAX_COLORS minus the sum of all counts. For example, if MAX_COLORS
            // were 6, a default of 14 per colour and counts summing to 80 give 84 − 80 = 4.
            this.leftElements.text = String.Format("Left Elements : {0}", this._avarange * PaletteConfig.MAX_COLORS - total);
        }
        
        private int countNumberActionTiles()
        {
            int number = 0;
            // Counts every mask tile whose type is not HIDE.
            for (int i = 0; i < this.levelConfig.maskMoveField.Length; ++i)
            {
                if (this.levelConfig.maskMoveField[i].typeTile != TypeTile.HIDE)
                {
                    ++number;
                }
            }

            return number;
        }

        private void changeTuningStepType()
        {
            switch (this._currConfig.type)
            {
                case TuningStepType.CHANGE_BALANCE:
                    this._currConfig.type = TuningStepType.CHECK_POINT;
                    break;
                case TuningStepType.CHECK_POINT:
                    this._currConfig.type = TuningStepType.CHANGE_BALANCE;
                    break;
                default:
                    break;
            }
        }
        
        private int parseInt(string value)
        {
            // Null or empty input gives 0; other text goes to int.Parse, which throws on
            // non-numeric input.
            if (null == value || value.Length == 0) return 0;
            return int.Parse(value);
        }

        private float parseFloat(string value)
        {
            if (null == value || value.Length == 0) return 0;
            return float.Parse(value);
        }
    }
}
