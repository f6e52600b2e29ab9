/*
 * Drives the level editor by building or loading a LevelConfig, showing it as an editable grid
 * through LevelMaskMovement, and keeping BalanceController in step with it. Start must run first,
 * because it creates the CoreConfigurator whose loop, element service and field generator the
 * other methods use. A test run clones the edited level, seeds it with a given or generated seed,
 * patches the purple element target, loads the result into the configurator, switches panels and
 * starts the game. From then on Update polls the core loop each frame to refresh the player panel,
 * until endTest stops it. generateSID writes generated seeds to disk, and
 * startTestConfigInGenerator hands a clone to a separate test generator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

using m3core.v3.cmp;
using m3core.v3.api;
using m3core.v3.type;
using m3core.v3.json;
using m3core.v3.impl;
using m3core.v3.impl.booster;
using m3core.v3.game;
using m3core.v3.game.cmp;
using m3core.v3.service;

using Modules.App.Services.Game;
using Common.Managers.Pool.Impl;
using Common.Managers.Input;
using Modules.Game.Core.Setup;

using Newtonsoft.Json;

using System.IO;

namespace m3core.v3.lt {
    public class LevelCreator : MonoBehaviour {

	public Toggle isCreatemementoPack;

        /// <summary>
        /// The level being edited; every editor action, save and test reads or replaces this
        /// object.
        /// </summary>
        public LevelConfig levelConfig;
        /// <summary>
        /// Second clone of the tested level, holding its seed; the purple-target patch for a test
        /// is applied to this copy, not to levelConfig.
        /// </summary>
        public LevelConfig runtimeConfig;
        
        public ServiceCreateFieldElements sCreateElements;
        public ServiceGeneratePrimaryField sGeneratorField;

        public CoreConfigurator configuratorTools;

        public LevelMaskMovement levelMaskMovement;

        public GameObject sidePanel1;
        public GameObject sidePanel2;
        public GameObject mainPanel;

        /// <summary>
        /// Set by testLevelConfig and cleared by endTest; while true, Update reads the core loop's
        /// target every frame.
        /// </summary>
        private bool readTarget = false;

        /// <summary>
        /// Taken from the configurator in Start; Update and every power-up method read its level
        /// state.
        /// </summary>
        private CoreLoop coreLoop;
        public PlayerPanel playerPanel;

        public BalanceController balancController;

        public GameController gContextController;
        public PoolManager poolManager;
        public EasyTouchInputManager inputManager;
        public GameBootstrap gameBootstrap;

        /// <summary>
        /// Index 0 is the fail indicator that Update toggles, and indexes 1 and 2 are the power-up
        /// controls toggled as a pair, so at least three entries are needed.
        /// </summary>
        public GameObject[] buttons;

        public m3core.v3.test.TestGeneratoNT testGenerator;

        /// <summary>
        /// Order matters: the configurator must load its config before its loop, core services and
        /// field generator are read, and gContextController must be set up with it before any test
        /// starts.
        /// </summary>
        void Start() {
            configuratorTools = new CoreConfigurator();
            configuratorTools.loadPointerToConfig("GameData/configPath");

            coreLoop   = configuratorTools.loop;
            gContextController.Setup(configuratorTools);

            sCreateElements = configuratorTools.core.sCreateElements;
            sGeneratorField = configuratorTools.createFieldGenerator();
        }

        void Update() {
            if (readTarget) {
                // The cast assumes the loop's target is a concrete Target; userScore.collected is
                // the score shown.
                playerPanel.setScore(((Target)coreLoop.target).userScore.collected);
                playerPanel.setSteps(coreLoop.target.limitation.howMuchTake, coreLoop.target.limitation.howMuchLeft );
                playerPanel.updateTargetSetting();


                // Checked every frame, so the first button follows the level state: it is on only
                // while the state is FAIL and is hidden again after a restart.
                if (coreLoop.isLevelComplete == LevelState.FAIL) {
                    buttons[0].SetActive(true);
                } else {
                    buttons[0].SetActive(false);
                }
            }
        }

        /// <summary>
        /// The five activatePowerUp methods differ only in the TypePower they pass. Each ignores
        /// the request unless the level is still being played, deactivates any active power-up
        /// first so only the requested one remains, then shows the power-up input buttons.
        /// </summary>
        public void activatePowerUpNet() {
            if (coreLoop.isLevelComplete != LevelState.STILL_PLAYING) {
                return;
            }

            gContextController.DeactivatePowerUp();
            gContextController.ActivatePowerUp(TypePower.POWER_UP_NET);

            activatePowerUpInput(true);
        }

        public void activatePowerUpTrumpet() {
            if (coreLoop.isLevelComplete != LevelState.STILL_PLAYING) {
                return;
            }
            gContextController.DeactivatePowerUp();
            gContextController.ActivatePowerUp(TypePower.POWER_UP_TRUMPET);
            
            activatePowerUpInput(true);
        }

        public void activatePowerUpSnozzcumber() {
            if (coreLoop.isLevelComplete != LevelState.STILL_PLAYING) {
                return;
            }
            gContextController.DeactivatePowerUp();
            gContextController.ActivatePowerUp(TypePower.POWER_UP_SNOZZCUMBER);
            
            activatePowerUpInput(true);
        }
        
        public void activatePowerUpFrobscottle() {
            if (coreLoop.isLevelComplete != LevelState.STILL_PLAYING) {
                return;
            }
            gContextController.DeactivatePowerUp();
            gContextController.ActivatePowerUp(TypePower.POWER_UP_FROBSCOTTLE);
            
            activatePowerUpInput(true);
        }

        public void activatePowerUpCase() {
            if (coreLoop.isLevelComplete != LevelState.STILL_PLAYING) {
                return;
            }
            gContextController.DeactivatePowerUp();
            gContextController.ActivatePowerUp(TypePower.POWER_UP_CASE);
            
            activatePowerUpInput(true);
        }

        public void activatePowerUpInput(bool state) {
            buttons[1].SetActive(state);
            buttons[2].SetActive(state);
        }
        
        /**
        * Создание входящего уровня
        * -> создает шаблоны
        * -> создает Grid
        **/
        public void createLevelConfig(int numberLevel, int sizeI, int sizeJ) {
            // sizeI becomes sizeField.i (rows) and sizeJ becomes sizeField.j (columns), the order
            // in which createTemplate and the grid loops read them.
            levelConfig = new LevelConfig(numberLevel, new PVector2(sizeI, sizeJ));
            levelConfig.seedConfig = new SeedConfig();

            // Templates must be filled before createGrid, which reads every maskMoveField entry to
            // set each tile view's state.
            createTemplate();

            levelMaskMovement.createGrid(levelConfig);

            balancController.updateMarksColorPalette();
        }

        /**
        * Сохраняет уровень в строковом формате
        * @return строковый json объекта уровня       
        **/    
        public string serializeLevelConfig() {

            // Patches levelConfig itself rather than a copy, so saving also changes the level
            // being edited.
            validTrugglehumpers(levelConfig);

            return levelConfig.serializeLevelConfig();
        }

        /**
        * Десериализует строковый json объект уровня
        * -> Создает Grid для уровня
        * -> Синхронизация баланс контроллера для работы с компонентами уровня
        **/ 
        public void desirializeLevelConfig(string config) {
            // The previous level is replaced outright; createGrid destroys its tile views before
            // building new ones.
            levelConfig = LevelConfig.deserializeLevelConfig(config);
            
            levelMaskMovement.createGrid(levelConfig);

            balancController.actionResetController();
            balancController.actionUpdateByLevelConfig();

            balancController.updateMarksColorPalette();
        }

        /**
        * Устанавливает готовый объект уровня
        * -> Создает Grid для уровня
        * -> Синхронизация баланс контроллера для работы с компонентами уровня
        **/ 
        public void setLevelConfig(LevelConfig levelConfig) {
            // The object is kept by reference, so later edits in the editor change the caller's
            // LevelConfig too.
            this.levelConfig = levelConfig;
            
            levelMaskMovement.createGrid(levelConfig);

            balancController.actionResetController();
            balancController.actionUpdateByLevelConfig();
            
            balancController.updateMarksColorPalette();
        }

        /**
        * Тестирование созданного уровня
        * -> генерация SId
        * -> создание ядра на основе сиды
        * -> запуск игровой версии ядра
        **/ 
        public void testConfig() {
            // Passing a null seed makes testLevelConfig generate a new one.
            testLevelConfig(null, null);
        }

        /// <summary>
        /// Runs the seed generator's bot on a copy of the edited level, its balance applied; with
        /// isCreatemementoPack on, each branch is written as a state pack for the state viewer.
        /// </summary>
        public void startTestConfigInGenerator() {
            balancController.applyBalanceConfig();
            testGenerator.startTestLevelConfig(levelConfig.clone(), isCreatemementoPack.isOn);
        }

        public void stopTestInGenerator() {
            testGenerator.stopTestLevelConfig();
        }

        /**
        * Тестирование созданного уровня
        * -> генерация SId
        * -> создание ядра на основе сиды
        * -> запуск игровой версии ядра
        **/ 
        public void testLevelConfig(SeedConfig seedConfig, List<SGTutorialConfig> tutorialConfig) {
            // Stops any coroutine started under the name LoadTestGameScene before a new test
            // begins.
            StopCoroutine("LoadTestGameScene");

            if (levelConfig == null) {
                return;
            }

            // applyBalanceConfig runs before the clone, so anything it writes into levelConfig is
            // in the tested copy.
            balancController.applyBalanceConfig();
        
            LevelConfig tempConfig =  levelConfig.clone();

            // A given seed is used as it is; null means a fresh seed is generated into tempConfig,
            // leaving levelConfig unseeded.
            if (seedConfig != null) {
                tempConfig.seedConfig = seedConfig;
            } else {
                sGeneratorField.generateSIDPrimaryField(tempConfig);
            }

            // The clone is taken after seeding, and only this copy is patched and loaded into the
            // core.
            runtimeConfig = tempConfig.clone();

            validTrugglehumpers(runtimeConfig);

            configuratorTools.loadLevelConfig(runtimeConfig, true);

            // Switches from the editor panels to the play layout; endTest reverses each of these
            // four calls.
            sidePanel1.SetActive(false);
            sidePanel2.SetActive(true);
            mainPanel.SetActive(false);
            playerPanel.setVisible(true);

            gContextController.InitializeGame();

            // Set last, so per-frame polling begins only after the game has been initialized.
            readTarget = true;
        }

        /// <summary>
        /// Finds the first ELEMENT target setting whose component colour is PURPLE and turns it
        /// into an optional TROGGLEHUMPERS goal that starts incomplete and needs nothing collected.
        /// Because of the break, any later purple settings are left untouched, and if nothing
        /// matches the config is unchanged. It edits the config passed in: levelConfig when saving
        /// and runtimeConfig when testing.
        /// </summary>
        public void validTrugglehumpers(LevelConfig config) {
            Target target = config.levelTarget;
            TrSetting setting;
            for (int i = 0; i < target.configuration.Count; i++) {
                setting = target.configuration[i];
                if (setting.type == TypeTrSetting.ELEMENT && setting.component.color == COLOR.PURPLE) {
                    setting.component.colorCmp = COLOR.PURPLE;
                    setting.complete = false;
                    setting.component.typeElement = TypeElement.TROGGLEHUMPERS;
                    setting.optional = true;
                    setting.needToCollected = 0;
                    break;
                }
            }
        }

        public void restartTest() {
            // Restarts the loaded game, then rebuilds the target views, since settingTarget
            // destroys the old views and creates new ones for the current target.
            gContextController.StartGame();
            playerPanel.settingTarget(coreLoop.target);
        }
 
        public void endTest() {
            // Releases the game, restores the editor panels and stops per-frame polling;
            // runtimeConfig is left as it was.
            gContextController.ReleaseGame();
            sidePanel1.SetActive(true);
            sidePanel2.SetActive(false);
            mainPanel.SetActive(true);
            playerPanel.setVisible(false);

            readTarget = false;
        }

        /// <summary>
        /// Writes five seed files named 1.txt to 5.txt, each from a freshly generated seed on its
        /// own clone of the level; existing files with those names are overwritten.
        /// </summary>
        public void generateSID(string folder) {
            if (!Directory.Exists(folder)) {
                Directory.CreateDirectory(folder);
            }

            // Each pass clones the level again, so the five seeds are generated separately from
            // each other and from levelConfig. For example, pass i = 0 writes 1.txt and pass 4
            // writes 5.txt.
            for (int i = 0; i < 5; i++) {
                LevelConfig tempConfig =  levelConfig.clone();
                sGeneratorField.generateSIDPrimaryField(tempConfig);
            
                string result = tempConfig.seedConfig.serializeSIDConfig();
                File.WriteAllText(Path.Combine(folder, (i + 1) + ".txt"), result);
            }
        }

        /// <summary>
        /// Logs once and ends after yielding a single frame; testLevelConfig stops it by name.
        /// </summary>
        IEnumerator LoadTestGameScene() {
            Debug.Log("LoadTestGameScene");
            yield return null;
        }
        
        private List<EProperty> loadConfigElements(string path) {
            string jsonData = loadFromResource(path);
            JSGenerateEProperties serviceEProperty = new JSGenerateEProperties();
            List<EProperty> list = serviceEProperty.deserializeJsonConfig(jsonData);
            return list;
        }

        private MShapeStep[] loadConfigMatchStep(string path) {
            string jsonData = loadFromResource(path);
            MShapeStep[] mShapeSteps = JsonConvert.DeserializeObject<MShapeStep[]>(jsonData);
            return mShapeSteps;
        }

        private MShape[] loadConfigMatchShape(string path) {
            JSGeneratorMaskMatch gm = new JSGeneratorMaskMatch();
            return gm.generateMaskMatch();
        }

        private List<BoosterMask> loadConfigMaskBoosters(string path) {
            string jsonData = loadFromResource(path);
            JSGenerateBoosters gm = new JSGenerateBoosters();
            return gm.deserializeJsonConfigToB(jsonData);
        }

        private ServiceConnectorDesigns loadConfigConnector(string path) {
            string jsonData = loadFromResource(path);
            return ServiceConnectorDesigns.deserializeService(jsonData);
        }
        
        /// <summary>
        /// Resources.Load returns null when no TextAsset exists at the path, so reading .text then
        /// throws a NullReferenceException. The path is relative to a Resources folder and has no
        /// file extension.
        /// </summary>
        private string loadFromResource(string path) {
            TextAsset text  = (TextAsset)Resources.Load(path, typeof(TextAsset));
            return text.text;
        }

        /// <summary>
        /// Fills maskMoveField row by row, so each entry's index is i * sizeField.j + j; with 4
        /// columns, tile (2, 1) lands at index 9. LevelMaskMovement and SubstrateField read the
        /// array in the same order, and it must hold at least sizeField.i * sizeField.j entries.
        /// </summary>
        private void createTemplate() {
            int count = 0;
            for (int i = 0; i < levelConfig.sizeField.i; i++) {
                for (int j = 0; j < levelConfig.sizeField.j; j++) {
                    levelConfig.maskMoveField[count] = createTileConfigTemplate(i,j);
                    count++;
                }
            }
        }
        
        /// <summary>
        /// Every template tile is NORMAL and gets eight links added in direction order, so a link's
        /// list index equals its direction number. DIR_3 is the only MAIN link and is enabled with
        /// both affect and move. DIR_6 and DIR_7 are enabled SIDE links with neither affect nor
        /// move. DIR_0 to DIR_2 are disabled but keep affect and move set, and DIR_4 and DIR_5 are
        /// disabled with both off.
        /// </summary>
        private TileConfig createTileConfigTemplate(int i, int j) {
            TileConfig tile = new TileConfig();
            tile.typeTile = TypeTile.NORMAL;
            tile.position = new PVector2(i,j);

            TileLinkConfig linkConfig;
            linkConfig = new TileLinkConfig();
            linkConfig.enable = false;
            linkConfig.affect = true;
            linkConfig.move = true;
            linkConfig.direction = Direction.DIR_0;
            
            TileLinkConfig linkConfig1 = new TileLinkConfig();
            linkConfig1.enable = false;
            linkConfig1.affect = true;
            linkConfig1.move = true;
            linkConfig1.direction = Direction.DIR_1;
            
            TileLinkConfig linkConfig2 = new TileLinkConfig();
            linkConfig2.enable = false;
            linkConfig2.affect = true;
            linkConfig2.move = true;
            linkConfig2.direction = Direction.DIR_2;

            TileLinkConfig linkConfig3 = new TileLinkConfig();
            linkConfig3.enable = true;
            linkConfig3.affect = true;
            linkConfig3.move = true;
            linkConfig3.type = TypeLink.MAIN;
            linkConfig3.direction = Direction.DIR_3;

            TileLinkConfig linkConfig4 = new TileLinkConfig();
            linkConfig4.enable = false;
            linkConfig4.affect = false;
            linkConfig4.move = false;
            linkConfig4.direction = Direction.DIR_4;

            TileLinkConfig linkConfig5 = new TileLinkConfig();
            linkConfig5.enable = false;
            linkConfig5.affect = false;
            linkConfig5.move = false;
            linkConfig5.direction = Direction.DIR_5;

            TileLinkConfig linkConfig6 = new TileLinkConfig();
            linkConfig6.enable = true;
            linkConfig6.affect = false;
            linkConfig6.move = false;
            linkConfig6.type = TypeLink.SIDE;
            linkConfig6.direction = Direction.DIR_6;

            TileLinkConfig linkConfig7 = new TileLinkConfig();
            linkConfig7.enable = true;
            linkConfig7.affect = false;
            linkConfig7.move = false;
            linkConfig7.type = TypeLink.SIDE;
            linkConfig7.direction = Direction.DIR_7;

            tile.linksConfig.Add(linkConfig);
            tile.linksConfig.Add(linkConfig1);
            tile.linksConfig.Add(linkConfig2);
            tile.linksConfig.Add(linkConfig3);
            tile.linksConfig.Add(linkConfig4);
            tile.linksConfig.Add(linkConfig5);
            tile.linksConfig.Add(linkConfig6);
            tile.linksConfig.Add(linkConfig7);
            
            return tile;
        }
    }
}
