/*
 * Edits the goal of the level held by levelCreator.levelConfig: the base and extra step limits,
 * three star thresholds, the color palette flag, and the goal type with its list of TrSetting
 * entries. updateViewInfo fills every field and toggle from the config, and the change and action
 * handlers write user edits back into that same Target object. Switching goal type stores the
 * current settings list per type in backupTargetConfig, so switching back restores it, and it
 * rebuilds the recipe panels from prefabs. While the code sets toggles and fields itself,
 * isCanChangeTargetType is cleared so handlers raised by those changes return without touching the
 * config.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using m3core.v3.cmp;
using m3core.v3.impl;
using m3core.v3.type;
using m3core.v3.lt;

namespace m3core.v3.lt {
    public class TargetConstructor : MonoBehaviour {

        [SerializeField]
        public BalanceController balanceController;

        [SerializeField]
        public InputField numberSteps;

        [SerializeField]
        public InputField numberExtraSteps;

        [SerializeField]
        public InputField scoreStar1;

        [SerializeField]
        public InputField scoreStar2;

        [SerializeField]
        public InputField scoreStar3;

        [SerializeField]
        public InputField numberFloor;

        [SerializeField]
        public Toggle toggleChangeColorPalette;  

        [SerializeField]
        public ToggleGroup toggleGroup;
        
        [SerializeField]
        public Toggle toggleHS;

        [SerializeField]
        public Toggle toggleRecipe;

        [SerializeField]
        public Toggle toggleRS;

        [SerializeField]
        public Toggle toggleCF;

        [SerializeField]
        public Toggle toggleSTD;

        [SerializeField]
        public InputField inputHightScore;

        [SerializeField]
        public List<ComponentConstructor> components;

        [SerializeField]
        public List<GrabPanelController> grabComponents;

        [SerializeField]
        public List<StepConstructor> inputStepList;

        [SerializeField]
        public LevelCreator levelCreator;

        [SerializeField]
        public RectTransform parentForComponent;

        [SerializeField]
        public GameObject prefabComponentConstructor;

        [SerializeField]
        public RectTransform paremtForGrabComp;

        [SerializeField]
        public GameObject prefabGrabComponent;

        [SerializeField]
        public InputField numberBoots;

        [SerializeField]
        public RectTransform parentForSteps;

        [SerializeField]
        public GameObject prefabStepsInput;

        /// <summary>
        /// Settings list saved per goal type when the user switches away from that type. It is
        /// created in settingStars, so updateViewInfo must run before changeTypeTarget reads it.
        /// </summary>
        private Dictionary<TypeTarget, List<TrSetting>> backupTargetConfig;
        // The level target the backups were made for.
        private Target backupTarget;

        /// <summary>
        /// Gate for the UI handlers. It starts false, so those handlers do nothing until
        /// settingToggleGroups sets it true at the end of updateViewInfo.
        /// </summary>
        private bool isCanChangeTargetType;


        /// <summary>
        /// Read through levelCreator on every access, so once another level config is loaded every
        /// method works on the new target.
        /// </summary>
        public Target target {
            get {
                return levelCreator.levelConfig.levelTarget;
            }
        }

        // === ACTION === //

        public void updateViewInfo() {
            balanceController.actionUpdateByLevelConfig();

            // update steps 
            numberSteps.text = target.limitation.baseValue+"";

            //update extra steps 
            target.limitation.extraValue = 5;
            // The extra-step value is set to 5 in the target just above before it is shown, so
            // this field always reads 5 after a refresh.
            numberExtraSteps.text = target.limitation.extraValue + "";
            

            // update color palette 
            bool value = isCanChangeTargetType;
            // Setting the palette toggle raises its value-changed event. With the flag cleared,
            // actionChangeColorPalette returns without writing back, and the saved value is
            // restored afterwards.
            isCanChangeTargetType = false;
            updateChangeColorPalette();
            isCanChangeTargetType = value;

            // components
            deleteAllCC();

            // grab component
            deletAllIS();
           

            // stars 
            settingStars();

            // type target
            settingToggleGroups();
        }

        /// <summary>
        /// Empty text gives 0 through parseInt. Non-numeric text makes int.Parse throw before the
        /// assignment, so the base value stays as it was.
        /// </summary>
        public void changeNumberSteps(string numberSteps) { 
            int steps = parseInt(numberSteps);
            levelCreator.levelConfig.levelTarget.limitation.baseValue = steps;
        }

        /// <summary>
        /// The typed value is not used: the config is reset to 5 and the field text is forced back
        /// to "5".
        /// </summary>
        public void changeNumberExtraStep(string numberExtraValue)
        {
            levelCreator.levelConfig.levelTarget.limitation.extraValue = 5;
            this.numberExtraSteps.text = "5";
        }

        /// <summary>
        /// settingStars adds three thresholds when the list is empty, so indexes 0 to 2 exist for a
        /// level that had none.
        /// </summary>
        public void changeScoreStar1(string scoreStart) { 
            int score = parseInt(scoreStart);
            levelCreator.levelConfig.levelTarget.stars[0].numberPoints = score;
        }

        public void changeScoreStar2(string scoreStart) { 
            int score = parseInt(scoreStart);
            levelCreator.levelConfig.levelTarget.stars[1].numberPoints = score;
        }

        /// <summary>
        /// Index 2 is the third threshold; with fewer than three stars the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void changeScoreStar3(string scoreStart) { 
            int score = parseInt(scoreStart);
            levelCreator.levelConfig.levelTarget.stars[2].numberPoints = score;
        }

        /// <summary>
        /// Writes the goal into the SCORE entry of the current settings list, with no
        /// isCanChangeTargetType check, unlike the floor and boots handlers.
        /// </summary>
        public void changeValueHightScore(string score) { 
            target.findSetting(TypeTrSetting.SCORE).needToCollected = parseInt(score);
        }


        ///
        ///         ACTION COLOR_PALETTE
        /// 
        
        public void actionChangeColorPalette(bool value) {
            // Skipped while the panel refreshes itself, so the toggle's own update does not
            // overwrite colorChange.
            if (!isCanChangeTargetType) {
                return;
            }

            levelCreator.levelConfig.colorChange = value;
        }


        ///
        ///         ACTION FOR TYPE TARGET
        ///

        public void changeTypeTarget() {
            // settingToggleGroups turns type toggles on with the flag cleared, so those
            // programmatic changes stop here instead of rebuilding the settings.
            if (!isCanChangeTargetType) {
                return;
            }

            // actions 
            updateChangeColorPalette();
            // Panels of the old type are destroyed before panels for the new type are built.
            deleteAllCC();
            deletAllIS();


           // Backup for type target 
            if (!backupTargetConfig.ContainsKey(target.type)) {
                // target.type has not been changed yet, so the key is the type being left; a later
                // switch away from the same type overwrites its earlier backup.
                backupTargetConfig.Add(target.type, target.configuration);
            }
            else {
                backupTargetConfig[target.type]= target.configuration;
            }
            // A fresh list replaces the one just stored, so building the new type never alters the
            // backup.
            target.configuration = new List<TrSetting>();

            // add user score 
            TrSetting uScore = new TrSetting();
            // When a backup exists for the chosen type, the create method replaces this whole
            // list, USER_SCORE entry included.
            uScore.type = TypeTrSetting.USER_SCORE;
            uScore.optional = true;
            target.configuration.Add(uScore);

            // The first toggle found on picks the type, in this order; if none is on, the list
            // holds only the user-score entry and target.type keeps the old type.
            if (toggleHS.isOn) {
                createSettingScore();
            }
            else if(toggleRecipe.isOn) {
                createSettingRecipe();
            }
            else if (toggleRS.isOn) {
                createSettingRecipeSpecial();
            }
            else if (toggleCF.isOn) {
                createSettingClearFloor();
            }
            else if (toggleSTD.isOn) {
                createSettingStandoffUnion();
            }
        }


        // clear floor /// 
        public void changeNumberFloor(string value) { 
            // Skipped during self-updates.
            if(isCanChangeTargetType) target.findSetting(TypeTrSetting.FLOOR).needToCollected = parseInt(value);
        }



        // recipe 

        public void addRecipeComponent() { 
            // Appends a JEWEL ELEMENT entry with colorCmp 1 and a panel bound to that same object,
            // so removeRecipeComponent can later drop the panel and the entry together.
            TrSetting tr = new TrSetting();
            tr.type = TypeTrSetting.ELEMENT;
            tr.component = new TrComponent();
            tr.component.colorCmp = 1;
            tr.component.typeElement = TypeElement.JEWEL;
            target.configuration.Add(tr);


            ComponentConstructor cc = createComponentConstructor();
            cc.setSetting(tr);
            components.Add(cc);
        }

        // recipe special
        public void addRecipeSpecialComponent() { 
            // Same as addRecipeComponent, but for a GRAB element with colorCmp 0, shown as a grab
            // panel under paremtForGrabComp.
            TrSetting tr = new TrSetting();
            tr.type = TypeTrSetting.ELEMENT;
            tr.component = new TrComponent();
            tr.component.colorCmp = 0;
            tr.component.typeElement = TypeElement.GRAB;
            target.configuration.Add(tr);


            GrabPanelController cc = createGrabComponentConstructor();
            cc.setSetting(tr);
            grabComponents.Add(cc);
        }

        public void removeRecipeSpecialComponent(GrabPanelController component) { 
             // List.Remove drops the first entry matching the panel's setting and does nothing if
             // none matches; the panel object is destroyed either way.
             target.configuration.Remove(component.setting);
            grabComponents.Remove(component);
            Destroy(component.gameObject);
        }

        public void removeRecipeComponent(ComponentConstructor component) { 
            target.configuration.Remove(component.setting);
            components.Remove(component);
            Destroy(component.gameObject);
        }


        public void changeStepInjection(int idx, string value) {
            // Only the first ELEMENT entry is edited, even when several exist; idx must lie within
            // stepsEjection or the indexer throws.
            target.findSetting(TypeTrSetting.ELEMENT).component.stepsEjection[idx] = parseInt(value);
        }




        

        

            
            /// <summary>
            /// Mirrors the config flag into the toggle. If the gate is open, the resulting event
            /// only writes the same value back.
            /// </summary>
            private void updateChangeColorPalette() {
                toggleChangeColorPalette.isOn = levelCreator.levelConfig.colorChange;
            }

            /// <summary>
            /// Clamps to the range 0 to 1: -0.2 gives 0, 1.5 gives 1, and 0.4 is kept.
            /// </summary>
            private float getValidPrecent(float precent) {
                if (precent < 0) return 0;
                if (precent > 1) return 1;
                return precent;
            }

            /// <summary>
            /// A negative value becomes 0, and the result is 0 whenever there is no target or no
            /// limitation; with a limitation, -3 gives 0 and 7 gives 7.
            /// </summary>
            private int getValidSteps(int step) { 
                if (step < 0) step = 0;
                if (target == null || target.limitation == null ) return 0;
                return step;

            }



        //
        //      SETTING 
        //
          

            private void settingStars() {
                // A level with no stars gets three zero thresholds. Loading another level also
                // clears the backups, so a new level does not inherit settings of earlier goal
                // types.
                if (target.stars.Count == 0) {
                    target.stars.Add(new StarBorder(0));
                    target.stars.Add(new StarBorder(0));
                    target.stars.Add(new StarBorder(0));

                    backupTargetConfig = new Dictionary<TypeTarget, List<TrSetting>>();
                }
                else {
                 // For a level that already has stars, the backups are kept only when the same
                 // Target object is shown again; a different target or a first call gets an empty
                 // dictionary.
                 if(backupTargetConfig == null || backupTarget != target) backupTargetConfig = new Dictionary<TypeTarget, List<TrSetting>>();
               }
                // Records which target the backups belong to, for the comparison above on the next
                // refresh.
                backupTarget = target;
            

                // A level with one or two stars throws here, because only an empty list is padded
                // to three.
                scoreStar1.text = levelCreator.levelConfig.levelTarget.stars[0].numberPoints + "";
                scoreStar2.text = levelCreator.levelConfig.levelTarget.stars[1].numberPoints + "";
                scoreStar3.text = levelCreator.levelConfig.levelTarget.stars[2].numberPoints + "";
            }


            /// <summary>
            /// Restores the saved list for the high-score type if one exists; otherwise adds a
            /// SCORE entry to the fresh list.
            /// </summary>
            private void createSettingScore() { 
                 target.type = TypeTarget.HIGHT_SCORE;
                if (backupTargetConfig.ContainsKey(target.type)) {
                    target.configuration = backupTargetConfig[target.type];
                }
                else {
                    TrSetting score = new TrSetting();
                    score.type = TypeTrSetting.SCORE;
                    target.configuration.Add(score);

                    // The entry was just created, so this shows TrSetting's default
                    // needToCollected.
                    inputHightScore.text = target.findSetting(TypeTrSetting.SCORE).needToCollected + "";
                }
            }

            /// <summary>
            /// A restored list gets one panel per ELEMENT entry through settingRecipeView; a new
            /// list gets a single JEWEL entry with its panel, built the same way as in
            /// addRecipeComponent.
            /// </summary>
            private void createSettingRecipe() { 
                 target.type = TypeTarget.RECIPE;
                if (backupTargetConfig.ContainsKey(target.type)) {
                    target.configuration = backupTargetConfig[target.type];

                    settingRecipeView();
                 }
                else {
                    // The panel list is replaced, not cleared; changeTypeTarget has already
                    // destroyed the old panels.
                    components = new List<ComponentConstructor>();

                    TrSetting tr = new TrSetting();
                    tr.type = TypeTrSetting.ELEMENT;
                    tr.component = new TrComponent();
                    tr.component.colorCmp = 1;
                    tr.component.typeElement = TypeElement.JEWEL;
                    target.configuration.Add(tr);


                    ComponentConstructor cc = createComponentConstructor();
                    cc.setSetting(tr);
                    components.Add(cc);
                }
            }

            /// <summary>
            /// Grab-element variant of createSettingRecipe: it restores the list and its panels, or
            /// creates one GRAB entry with its panel.
            /// </summary>
            private void createSettingRecipeSpecial() {
                target.type = TypeTarget.RECIPE_SPECIAL;
                if (backupTargetConfig.ContainsKey(target.type)) {
                    target.configuration = backupTargetConfig[target.type];

                    settingRecipieSpecialView();
                }
                else {
                    grabComponents = new List<GrabPanelController>();

                    TrSetting tr = new TrSetting();
                    tr.type = TypeTrSetting.ELEMENT;
                    tr.component = new TrComponent();
                    tr.component.colorCmp = 0;
                    tr.component.typeElement = TypeElement.GRAB;
                    target.configuration.Add(tr);


                    GrabPanelController cc = createGrabComponentConstructor();
                    cc.setSetting(tr);
                    grabComponents.Add(cc);
                }
            }

            /// <summary>
            /// Writing numberFloor.text raises the field's change event; with the gate closed,
            /// changeNumberFloor skips writing back. The gate reopens at the end.
            /// </summary>
            private void createSettingClearFloor() {
                isCanChangeTargetType = false;

                target.type = TypeTarget.CLEAR_FLOOR;
                if (backupTargetConfig.ContainsKey(target.type)) {
                    target.configuration = backupTargetConfig[target.type];

                    // Reads the FLOOR entry of the restored list to fill the field.
                    numberFloor.text = target.findSetting(TypeTrSetting.FLOOR).needToCollected + "";
                }
                else {
                    TrSetting tr = new TrSetting();
                    tr.type = TypeTrSetting.FLOOR;
                    numberFloor.text = tr.needToCollected + "";
                    target.configuration.Add(tr);
                }


                isCanChangeTargetType = true;
            }

            /// <summary>
            /// With no backup, STANDOFF starts with one UNION entry whose goal is 1; no field or
            /// panel is filled for this type.
            /// </summary>
            private void createSettingStandoffUnion() {
                isCanChangeTargetType = false;

                target.type = TypeTarget.STANDOFF;
                if (backupTargetConfig.ContainsKey(target.type)) {
                    target.configuration = backupTargetConfig[target.type];
                }
                else {
                    TrSetting union = new TrSetting();
                    union.type = TypeTrSetting.UNION;
                    union.needToCollected = 1;
                    target.configuration.Add(union);
                }

                
                isCanChangeTargetType = true;
            }


            // === OTHER FUNCTION ==== //
            private void settingToggleGroups() {
                // With the gate closed, changeTypeTarget calls raised by these toggle changes
                // return at once.
                isCanChangeTargetType = false;


                // All type toggles are cleared first. The switch turns on only the toggle for the
                // current type, so a type without a case, such as STANDOFF, leaves them all off.
                toggleGroup.SetAllTogglesOff();

                switch (target.type) {
                    case TypeTarget.HIGHT_SCORE:
                        toggleHS.isOn = true;
                        inputHightScore.text = target.findSetting(TypeTrSetting.SCORE).needToCollected + "";
                        break;

                    case TypeTarget.RECIPE:
                        toggleRecipe.isOn = true;
                        settingRecipeView();
                        break;

                    case TypeTarget.RECIPE_SPECIAL:
                        toggleRS.isOn = true;
                        settingRecipieSpecialView();
                        break;

                    case TypeTarget.CLEAR_FLOOR:
                        toggleCF.isOn = true;
                        numberFloor.text = target.findSetting(TypeTrSetting.FLOOR).needToCollected + "";
                        break;
                }

                // Handlers become live once the view matches the config.
                isCanChangeTargetType = true;
            }

        // === CREATE COMPONENT ===== // 

            private ComponentConstructor createComponentConstructor() {
                // The scale is reset after SetParent, which by default keeps the world transform
                // and can leave a local scale other than 1 under a scaled canvas.
                GameObject constructor = Instantiate(prefabComponentConstructor, Vector3.zero, Quaternion.identity) as GameObject;
                constructor.SetActive(true);

                constructor.transform.SetParent(parentForComponent);
                constructor.transform.localScale = new Vector3(1, 1, 1);

                return constructor.GetComponent<ComponentConstructor>();
            }

            private GrabPanelController createGrabComponentConstructor() {
                GameObject constructor = Instantiate(prefabGrabComponent, Vector3.zero, Quaternion.identity) as GameObject;
                constructor.SetActive(true);

                constructor.transform.SetParent(paremtForGrabComp);
                constructor.transform.localScale = new Vector3(1, 1, 1);

                return constructor.GetComponent<GrabPanelController>();
            }

             private StepConstructor createStepConstrunctor() {
                // Same pattern, for a step-input panel under parentForSteps; GetComponent returns
                // null if the prefab has no StepConstructor.
                GameObject constructor = Instantiate(prefabStepsInput, Vector3.zero, Quaternion.identity) as GameObject;
                constructor.SetActive(true);

                constructor.transform.SetParent(parentForSteps);
                constructor.transform.localScale = new Vector3(1, 1, 1);

                return constructor.GetComponent<StepConstructor>();
            }


            /// <summary>
            /// Builds one panel per ELEMENT entry in list order, each bound to its entry. The old
            /// list is replaced without destroying panels, so callers run deleteAllCC first.
            /// </summary>
            private void settingRecipeView() {
                components = new List<ComponentConstructor>();

                foreach(TrSetting tr in target.configuration) {
                    if (tr.type == TypeTrSetting.ELEMENT) {
                        ComponentConstructor cc = createComponentConstructor();
                        cc.setSetting(tr);
                        components.Add(cc);
                    }
                }
            }

            /// <summary>
            /// Sets the goal of the first ELEMENT entry only; it does nothing while the panel
            /// refreshes itself or when findSetting finds no ELEMENT entry.
            /// </summary>
            public void changeNumberBoots(string value) { 
                if(isCanChangeTargetType) {
                    TrSetting tr = target.findSetting(TypeTrSetting.ELEMENT);
                    if (tr != null) {
                       tr.needToCollected = parseInt(value);
                    }
                }
            }


            /// <summary>
            /// Grab-panel counterpart of settingRecipeView, with the same rule that callers destroy
            /// old panels first.
            /// </summary>
            public void settingRecipieSpecialView() {
                grabComponents = new List<GrabPanelController>();

                foreach (TrSetting tr in target.configuration) {
                    if (tr.type == TypeTrSetting.ELEMENT) {
                        GrabPanelController cc = createGrabComponentConstructor();
                        cc.setSetting(tr);
                        grabComponents.Add(cc);
                    }
                }
            }

            /// <summary>
            /// Null or empty text counts as 0. Other non-integer text such as "12a" or "3.5" makes
            /// int.Parse throw FormatException, and values beyond int range throw
            /// OverflowException.
            /// </summary>
            private int parseInt(string value) {
                if (value == null || value.Length == 0) {
                    value = "0";
                }

                return int.Parse(value);
            }

            /// <summary>
            /// Same empty-text rule as parseInt; float.Parse uses the current culture, so the
            /// decimal separator it accepts depends on the system locale.
            /// </summary>
            private float parseFloat(string value) {
                if(value == null || value.Length == 0) {
                    value = "0.0";
                }

                return float.Parse(value);
            }

            /// <summary>
            /// Destroys every recipe panel and starts an empty list; the TrSetting entries the
            /// panels were bound to stay in the config.
            /// </summary>
            private void deleteAllCC() { 
                foreach(ComponentConstructor cc in components) {
                    Destroy(cc.gameObject);
                }
                components = new List<ComponentConstructor>();
            }

            /// <summary>
            /// Grab-panel counterpart of deleteAllCC; the entries also stay in the config.
            /// </summary>
            private void deletAllIS() { 
                foreach(GrabPanelController cc in grabComponents) {
                    Destroy(cc.gameObject);
                }
                grabComponents = new List<GrabPanelController>();
            }
    }
}
