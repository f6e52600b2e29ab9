// The level designer's editor (src/m3core/v3/lt/, LevelCreator its hub), built in code as its Unity
// scene held it: the editor's panels and controls with the control events the scene wired to them,
// the tile, slot and list-item prefabs the panels instantiate, and the in-game engine under
// GameController that the editor test-plays through. The state viewer (LTMementoController, fed by
// LoadLevelStates) sits beside it, and the seed generator's bot the editor runs a level on. No art:
// sprites are blank placeholders.
using System;
using System.Linq;
using Common.Managers.Input;
using Common.Managers.Pool.Impl;
using m3core.v3.game.thread;
using m3core.v3.lt;
using m3core.v3.lt.view;
using m3core.v3.test;
using m3core.v3.type;
using Modules.App.Services.Game;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Setup;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the editor scene in code when SceneManager loads it by Name: panels under one root,
    /// hand-made controls and templates, the game engine, one wiring pass over the root, then
    /// settings, events and the palette.
    /// </summary>
    public static class LevelEditorScene
    {
        /// <summary>
        /// Used both as the registered scene name and as the name of the root object that Build
        /// creates.
        /// </summary>
        public const string Name = "LevelEditor";

        /// <summary>
        /// Loading the scene by Name runs Build only after this mapping exists.
        /// </summary>
        public static void Register() => SceneManager.RegisterBuilder(Name, Build);

        // Host mode: the editor waits on its controls (the tests press them).
        [Mode(Name)]
        public static void Start()
        {
            // Must come before LoadScene, or the builder would not be registered when the scene
            // loads.
            Register();
            SceneManager.LoadScene(Name);
        }

        /// <summary>
        /// With a null name the object takes the component type's name, so
        /// Add&lt;LevelCreator&gt;(root) creates "LevelCreator". SetParent with false keeps local
        /// position, rotation and scale.
        /// </summary>
        static T Add<T>(Transform parent, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Creates n children named name plus index: Many&lt;UINumeric&gt;(t, "color", 7) gives
        /// color0 to color6. An n of zero gives an empty array.
        /// </summary>
        static T[] Many<T>(Transform parent, string name, int n) where T : Component
            => Enumerable.Range(0, n).Select(i => Add<T>(parent, name + i)).ToArray();

        // An inactive template the panels instantiate (its serialized fields filled as the prefab holds them).
        static GameObject Prefab<T>(Transform holder, string name = null) where T : Component
        {
            var c = Add<T>(holder, name);
            // Unity copies an inactive object as inactive, so every Instantiate of these templates
            // starts hidden; the palette below activates each of its items itself.
            c.gameObject.SetActive(false);
            // Tile templates get eight child arrows and slot templates two child properties before
            // they are filled, matching the eight and two set in Sizes. Other component types
            // match neither pattern and get nothing here.
            if (c is TileController tile) tile.arrows = Many<SwitchArrowType>(tile.transform, "arrow", 8);
            if (c is ElementSlot slot) slot.properties = Many<ESProperty>(slot.transform, "property", 2);
            SceneWiring.Fill(c.gameObject);
            return c.gameObject;
        }

        /// <summary>
        /// Hands SceneWiring an array length per type and field name. Build calls it first, before
        /// any template or the root is filled.
        /// </summary>
        static void Sizes()
        {
            // One arrow per link direction, seven palette colours, sprites per state.
            SceneWiring.SetArraySize(typeof(TileController), "arrows", 8);
            SceneWiring.SetArraySize(typeof(TileConstructor), "arrows", 8);
            SceneWiring.SetArraySize(typeof(SwitchArrowType), "array", 4);
            SceneWiring.SetArraySize(typeof(BalanceController), "colors", 7);
            SceneWiring.SetArraySize(typeof(BalanceController), "activeColors", 7);
            SceneWiring.SetArraySize(typeof(LevelCreator), "buttons", 3);
            SceneWiring.SetArraySize(typeof(ElementSlot), "properties", 2);
            SceneWiring.SetArraySize(typeof(DesignConstructor), "spritesheet", 8);
            SceneWiring.SetArraySize(typeof(SpritePackage), "sprites", 24);
            // Both namespaces are imported and each has a SubstrateView, so the name must be fully
            // qualified to compile.
            SceneWiring.SetArraySize(typeof(m3core.v3.lt.SubstrateView), "sprites", 8);
            SceneWiring.SetArraySize(typeof(m3core.v3.lt.view.SubstrateView), "sprites", 8);
            SceneWiring.SetArraySize(typeof(TargetSettingView), "sprites", 16);
            SceneWiring.SetArraySize(typeof(ComponentConstructor), "sprites", 7);
            SceneWiring.SetArraySize(typeof(GrabPanelController), "sprites", 16);
            SceneWiring.SetArraySize(typeof(ElementView), "jewel", 8);
            SceneWiring.SetArraySize(typeof(ElementView), "jewelBoosterHor", 8);
            SceneWiring.SetArraySize(typeof(ElementView), "jewelBoosterVer", 8);
            SceneWiring.SetArraySize(typeof(ElementView), "jewelBoosterBoomb", 8);
            SceneWiring.SetArraySize(typeof(UpperLevel), "sand", 8);
            SceneWiring.SetArraySize(typeof(TrSettingView), "jewels", 8);
            SceneWiring.SetArraySize(typeof(ArrowController), "inputDefault", 8);
            SceneWiring.SetArraySize(typeof(ArrowController), "inputSpecial", 8);
            SceneWiring.SetArraySize(typeof(ArrowController), "outputDefault", 8);
        }

        static void Build(Scene scene)
        {
            Sizes();
            // The root and the Prefabs holder under it hold everything the single root Fill
            // covers, templates included.
            var root = new GameObject(Name).transform;
            var prefabs = new GameObject("Prefabs").transform;
            prefabs.SetParent(root, false);

            var creator = Add<LevelCreator>(root);
            var constructor = Add<LevelConstructor>(root);
            // Each grid panel (field, design, substrates, tutorial, states view) gets a
            // GridLayoutGroup on its own object, assigned directly to its gridLayout field.
            var mask = Add<LevelMaskMovement>(root, "Field");
            mask.gridLayout = mask.gameObject.AddComponent<GridLayoutGroup>();
            var tileConstructor = Add<TileConstructor>(root);
            var design = Add<DesignConstructor>(root, "Design");
            design.gridLayout = design.gameObject.AddComponent<GridLayoutGroup>();
            var elementConstructor = Add<ElementConstructor>(root);
            var substrates = Add<SubstrateField>(root, "Substrates");
            substrates.gridLayout = substrates.gameObject.AddComponent<GridLayoutGroup>();
            var substrateConstructor = Add<SubstrateConstructor>(root);
            var balance = Add<BalanceController>(root, "Balance");
            var target = Add<TargetConstructor>(root, "Target");
            var tutorial = Add<TutorialConstructor>(root, "Tutorial");
            tutorial.gridLayout = tutorial.gameObject.AddComponent<GridLayoutGroup>();
            var player = Add<PlayerPanel>(root, "PlayerPanel");
            var states = Add<LTMementoController>(root, "States");
            var statesView = Add<LTMementoView>(root, "StatesView");
            statesView.gridLayout = statesView.gameObject.AddComponent<GridLayoutGroup>();
            // The state loader is pointed at the viewer controller created just above, so the
            // viewer must be added first.
            Add<LoadLevelStates>(root).controller = states;
            var sides = Add<SidePanelManager>(root);
            // The seed generator's bot that the editor runs the level on, as the generator scene holds it, not started by itself.
            var generator = Add<TestGeneratoNT>(root);
            // Its coroutine queue sits on the same object, as in the generator's coroutine scene;
            // unlike that scene, beginTest is left unticked here.
            generator.stackCoroutine = generator.gameObject.AddComponent<StackCoroutine>();

            // Controls of one type that a panel holds several of (the wiring below would hand each
            // field the scene's one instance).
            constructor.width = Add<UINumeric>(constructor.transform, "width");
            constructor.height = Add<UINumeric>(constructor.transform, "height");
            elementConstructor.numberLayer_1 = Add<UINumeric>(elementConstructor.transform, "numberLayer_1");
            elementConstructor.numberLayer_2 = Add<UINumeric>(elementConstructor.transform, "numberLayer_2");
            substrateConstructor.numeric = Add<UINumeric>(substrateConstructor.transform, "numeric");
            // Seven colour steppers. Controls walks balance.colors and indexes activeColors with
            // the same index, so activeColors, sized seven in Sizes, must be at least as long.
            balance.colors = Many<UINumeric>(balance.transform, "color", 7);
            elementConstructor.elementSlot = Add<ElementSlot>(elementConstructor.transform, "elementSlot");
            // The two properties match the size set for ElementSlot; the slot is created here
            // before the root Fill runs.
            elementConstructor.elementSlot.properties = Many<ESProperty>(elementConstructor.elementSlot.transform, "property", 2);
            tileConstructor.arrows = Many<SwitchArrowType>(tileConstructor.transform, "arrow", 8);

            // The prefabs: a hidden cell is a slot without an image.
            mask.prefabTileView = Prefab<TileController>(prefabs, "TileView");
            design.cellDefault = Prefab<ElementSlot>(prefabs, "ElementCell");
            design.cellHide = Prefab<ElementSlot>(prefabs, "ElementCellHide");
            // Runs after Prefab has filled the template, so both properties of the hide template,
            // and every copy made from it, end up without an image.
            foreach (var p in design.cellHide.GetComponent<ElementSlot>().properties) p.image = null;
            substrates.cellDefault = Prefab<m3core.v3.lt.SubstrateView>(prefabs, "SubstrateCell");
            substrates.cellHide = Prefab<m3core.v3.lt.SubstrateView>(prefabs, "SubstrateCellHide");
            // The substrate hide template gets the same treatment, with its single image cleared
            // after filling.
            substrates.cellHide.GetComponent<m3core.v3.lt.SubstrateView>().image = null;
            balance.prefabSelectItem = Prefab<BalancSelectItem>(prefabs, "BalanceItem");
            target.prefabComponentConstructor = Prefab<ComponentConstructor>(prefabs, "ComponentConstructor");
            target.prefabGrabComponent = Prefab<GrabPanelController>(prefabs, "GrabComponent");
            target.prefabStepsInput = Prefab<StepConstructor>(prefabs, "StepInput");
            tutorial.prefabConfig = Prefab<TutorialConfig>(prefabs, "TutorialConfig");
            tutorial.prefabBtnView = Prefab<TutorialBtnSelect>(prefabs, "TutorialButton");
            tutorial.prefabBtnHide = Prefab<TutorialBtnSelect>(prefabs, "TutorialButtonHide");
            player.prefabSetting = Prefab<TargetSettingView>(prefabs, "TargetSetting");
            statesView.prefabCellView = Prefab<CellView>(prefabs, "CellView");
            statesView.prefabTrSettingView = Prefab<TrSettingView>(prefabs, "TrSettingView");

            // The in-game engine the editor test-plays through, as the App scene holds it.
            var camera = Add<Camera>(root, "GameCamera");
            camera.orthographic = true;
            camera.orthographicSize = 10f;
            camera.transform.position = new Vector3(0f, 0f, -10f);
            // The creator's pool, input and engine references are assigned directly, and the
            // bootstrap is placed under the engine's object.
            creator.poolManager = Add<PoolManager>(root);
            creator.inputManager = Add<EasyTouchInputManager>(root);
            creator.gContextController = Add<GameController>(root);
            creator.gameBootstrap = Add<GameBootstrap>(creator.gContextController.transform);
            var stage = Add<Transform>(creator.gContextController.transform, "Stage");
            // The configuration field is private, so it is set through reflection. If the field is
            // renamed, GetField returns null and the SetValue call throws a
            // NullReferenceException. The values match those of the game test scene: 1×1 tiles,
            // 0.05 spacing, and hint delays of 5 and 3 seconds.
            typeof(GameController).GetField("_gameConfiguration", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(creator.gContextController, new GameConfiguration
            {
                DebugSettings = new DebugSettings { LogEnabled = true },
                FieldSettings = new FieldSettings { Stage = stage, TileSize = new Vector2(1f, 1f), TileSpacing = new Vector2(0.05f, 0.05f), BackdropFaceColor = Color.white, BackdropOutlineColor = Color.white, BackdropDimColor = Color.white },
                PoolSettings = new PoolSettings { PoolManager = creator.poolManager },
                InputSettings = new InputSettings { InputCamera = camera, InputManager = creator.inputManager },
                AssetLibrarySettings = GameAssets.Build(Add<Transform>(creator.gContextController.transform, "Prefabs")),
                HintsSettings = new HintsSettings { IsEnabled = true, LastActivityDelay = 5f, IntervalTime = 5f },
                TutorialHintsSettings = new HintsSettings { IsEnabled = true, LastActivityDelay = 3f, IntervalTime = 3f }
            });

            // Runs once the whole hierarchy, templates included, exists, and after the hand-made
            // controls above were assigned.
            SceneWiring.Fill(root.gameObject);
            // The field size steppers start at their minimum (UINumeric.Start).
            constructor.width.minValue = constructor.height.minValue = 3;
            // Width and height each range from 3 to 10.
            constructor.width.maxValue = constructor.height.maxValue = 10;
            // Floors and element layers take up to three layers.
            foreach (var n in new[] { substrateConstructor.numeric, elementConstructor.numberLayer_1, elementConstructor.numberLayer_2 })
                n.maxValue = 3;
            // The player panel exists and is filled but starts hidden.
            player.gameObject.SetActive(false);
            // State packs are on, so the state viewer opens the generator's branches.
            creator.isCreatemementoPack.isOn = true;
            // These five panel objects go to the side panel manager, and its panels list must
            // already exist for AddRange to work.
            sides.panels.AddRange(new[] { mask.gameObject, design.gameObject, substrates.gameObject, target.gameObject, tutorial.gameObject });
            // Controls runs after Fill because it reads toggles, input fields and steppers that
            // Build never creates itself. It also adds the Toggle that the palette loop below
            // looks up on the design cell template.
            Controls(constructor, mask, tileConstructor, design, elementConstructor, substrates, substrateConstructor, balance, target);

            // The element palette: a slot per element type, and the jewel in each colour, each a
            // toggle that picks it into the element panel.
            var palette = new GameObject("Palette").transform;
            // The palette is created after the root Fill, so its items are not part of that
            // wiring. It is placed beside the design panel under the root.
            palette.SetParent(design.transform.parent, false);
            foreach (TypeElement type in Enum.GetValues(typeof(TypeElement)))
                for (int color = 0; color <= (type == TypeElement.JEWEL ? 6 : 0); color++)
                {
                    var item = UnityEngine.Object.Instantiate(design.cellDefault, palette).GetComponent<ElementSlot>();
                    // Colour 0 keeps the bare type name, and jewel colour 3 becomes "JEWEL 3".
                    item.name = type + (color > 0 ? " " + color : "");
                    item.gameObject.SetActive(true);
                    item.color = color;
                    item.properties[0].type = type;
                    // NO_TYPE is given zero layers and every other type one.
                    item.properties[0].numberLayer = type == TypeElement.NO_TYPE ? 0 : 1;
                    var go = item.gameObject;
                    // Each item's go is declared inside the loop body, so every listener captures
                    // its own slot. The Toggle exists only because Controls added it to the
                    // template beforehand.
                    go.GetComponent<Toggle>().onValueChanged.AddListener(_ => design.selectElementSlot(go));
                }
        }

        // The control events as the scene wired them.
        static void Controls(LevelConstructor constructor, LevelMaskMovement mask, TileConstructor tiles, DesignConstructor design, ElementConstructor element,
            SubstrateField substrates, SubstrateConstructor substrate, BalanceController balance, TargetConstructor target)
        {
            // The instantiated views (tiles, cells) call the panels from their own buttons and
            // toggles, which the prefabs carry; the tests press them by calling those methods.
            mask.prefabTileView.AddComponent<Button>();
            // Copies made from this template keep this reference, so every tile can reach the tile
            // constructor.
            mask.prefabTileView.GetComponent<TileController>().tileConstructor = tiles;
            foreach (var t in new[] { tiles.toggleHideTile, tiles.toggleNormalTile, tiles.toggleInputTile, tiles.toggleInputSpecialTile, tiles.toggleOutputTile })
            {
                // A ToggleGroup keeps at most one of these on. The listener ignores the value, so
                // switching from one toggle to another calls changeStateTile for the toggle going
                // off as well as the one coming on.
                t.group = tiles.toggleGroupTile;
                t.onValueChanged.AddListener(_ => tiles.changeStateTile());
            }
            foreach (var t in new[] { tiles.toggleDisableLink, tiles.toggleMainLink, tiles.toggleSideLink, tiles.togglePortalLink })
            {
                // The link toggles form a second group, independent of the tile-state one, and
                // follow the same double-call pattern with changeStateLink.
                t.group = tiles.toggleGroupLink;
                t.onValueChanged.AddListener(_ => tiles.changeStateLink());
            }

            foreach (var cell in new[] { design.cellDefault, design.cellHide })
            {
                // Gives both design cell templates the Toggle and Button that their copies carry.
                cell.AddComponent<Toggle>();
                cell.AddComponent<Button>();
            }
            // The method groups here and below receive the control's new value directly, so their
            // parameter types must match the event's argument.
            element.presetElement.onValueChanged.AddListener(element.presetChange);
            foreach (var t in new[] { element.normal, element.boosterBomb, element.boosterHor, element.boosterVer })
            {
                // changePower receives the new value of each power toggle, including the false
                // value of the toggle being switched off.
                t.group = element.toggleGroup;
                t.onValueChanged.AddListener(element.changePower);
            }
            element.addLocked.onValueChanged.AddListener(element.actionAddLocked);
            element.addFreeze.onValueChanged.AddListener(element.actionAddFreeze);
            // onEndEdit fires when editing ends, not on every keystroke, so layer changes arrive
            // once per edit.
            element.numberLayer_1.textValue.onEndEdit.AddListener(element.changeLayer1);
            element.numberLayer_2.textValue.onEndEdit.AddListener(element.changeLayer2);

            // Only the default substrate template gets a Button; the hide template gets none.
            substrates.cellDefault.AddComponent<Button>();
            substrate.numeric.textValue.onEndEdit.AddListener(_ => substrate.updateValue());

            // The panel tabs: the field tab shows the tile grid; the element and floor tabs rebuild
            // their grids from the level when switched on.
            constructor.toggleField.onValueChanged.AddListener(mask.gameObject.SetActive);
            // The tabs are created after the root Fill and sit under the level constructor.
            var tabs = new GameObject("Tabs").transform;
            tabs.SetParent(constructor.transform, false);
            var designTab = Add<Toggle>(tabs, "DesignTab");
            designTab.onValueChanged.AddListener(design.recreateField);
            var floorTab = Add<Toggle>(tabs, "FloorTab");
            floorTab.onValueChanged.AddListener(substrates.recreateField);
            var targetTab = Add<Toggle>(tabs, "TargetTab");
            // Only switching the target tab on refreshes the view; switching it off does nothing.
            targetTab.onValueChanged.AddListener(on => { if (on) target.updateViewInfo(); });

            // Balance: the colour steppers and toggles, the step fields.
            for (int i = 0; i < balance.colors.Length; i++)
            {
                // A for loop's i is one variable shared by every closure, so without this copy all
                // seven listeners would read i's final value, 7, and index past the end.
                int idx = i;
                // The colour steppers react on every text change, not only when an edit ends.
                balance.colors[i].textValue.onValueChanged.AddListener(_ => balance.actionChangeColorBalance(idx));
                balance.activeColors[i].onValueChanged.AddListener(_ => balance.actionCheckColor(idx));
            }
            // The step and match counts, like the target fields below, are applied when editing
            // ends.
            balance.inptNumberStep.onEndEdit.AddListener(balance.actionChangeNumberStep);
            balance.inptNumberMatches.onEndEdit.AddListener(balance.actionChangeNumberMatches);

            // Target: moves, extra moves, stars, floors, goal type.
            target.numberSteps.onEndEdit.AddListener(target.changeNumberSteps);
            target.numberExtraSteps.onEndEdit.AddListener(target.changeNumberExtraStep);
            target.scoreStar1.onEndEdit.AddListener(target.changeScoreStar1);
            target.scoreStar2.onEndEdit.AddListener(target.changeScoreStar2);
            target.scoreStar3.onEndEdit.AddListener(target.changeScoreStar3);
            target.inputHightScore.onEndEdit.AddListener(target.changeValueHightScore);
            target.numberFloor.onEndEdit.AddListener(target.changeNumberFloor);
            target.numberBoots.onEndEdit.AddListener(target.changeNumberBoots);
            // The palette toggle passes its new on or off value to the target constructor.
            target.toggleChangeColorPalette.onValueChanged.AddListener(target.actionChangeColorPalette);
            foreach (var t in new[] { target.toggleHS, target.toggleRecipe, target.toggleRS, target.toggleCF, target.toggleSTD })
            {
                // The five goal-type toggles share one group, so only one goal type is on at a
                // time; changeTypeTarget ignores the value and runs for both toggles in a switch.
                t.group = target.toggleGroup;
                t.onValueChanged.AddListener(_ => target.changeTypeTarget());
            }
        }
    }
}
