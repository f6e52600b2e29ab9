using m3core.v3.impl;
using m3core.v3.impl.booster;
using m3core.v3.service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using m3core.v3.cmp;
using m3core.v3.game.cmp;
using m3core.v3.json;

namespace m3core.v3.game {

/// <summary>
/// Середоточие всех конфигураций и менеджер по загрузки конфигураций.
/// Конфигурации читаются из ресурсов (Resource).
/// </summary>
public class CoreConfigurator {

        public CoreConfigurator() {
            this.core = new CoreLogic();
            this.loop = new CoreLoop(this.core);
        }

        public CoreLogic core { get; private set; }
        public CoreLoop loop { get; private set; }

        /// <summary>
        /// Есть или нет для текущего уровня обучающий конфиг?
        /// Используется для переключения между режимами игра и обучение
        /// </summary>
        public bool isHaveTutorialConfigCurrentLevel {
            get { return this.loop.isHaveTutorialConfig; }
        }

        /// <summary>
        /// Each call builds a new generator wired to the current core services, so core must be
        /// constructed first, as the constructor does.
        /// </summary>
        public ServiceGeneratePrimaryField createFieldGenerator() {
            ServiceGeneratePrimaryField _serviceGeneratePrimaryField = new ServiceGeneratePrimaryField();
            _serviceGeneratePrimaryField.creator = core.sCreateElements;
            _serviceGeneratePrimaryField.searchMatch = core.sSearchMatch;
            _serviceGeneratePrimaryField.searchMatchSteps = core.sSearchSteps;
            _serviceGeneratePrimaryField.serviceSloughing = core.sSloughingField;
            return _serviceGeneratePrimaryField;
        }

        public GameHistory getGameLevelHistory() {
            return null;
        }

        /// <summary>
        /// Load musthave config for a game
        /// This confing must exist!
        /// </summary>
        /// <param name="path"></param>
        public void loadPointerToConfig(string path) {
            // Every path in the pointer config must lead to an existing resource; a missing one
            // reaches the deserializers as null text.
            string jsonConfig = loadFromResource(path);
            JSPath _jSPath = JSPath.deserializeObject (jsonConfig);

            // Match shapes and steps are set before boosters, elements and connectors, in the same
            // order as the pointer config keys are read.
            core.setMaskMatchShapes(loadConfigMatchShape(_jSPath.getPath ("configMatchShape")));
            core.setMaskMatchSteps(loadConfigMatchStep(_jSPath.getPath("configMatchStep")));
            core.setMaskBoosters(loadConfigMaskBoosters(_jSPath.getPath("configBooster")));
            core.setElemenetsProperty(loadConfigElements(_jSPath.getPath("configElement")));
            core.setConnector(loadConfigConnector(_jSPath.getPath("configConnector")));
        }
        

        /// <summary>
        /// Обычный запуск
        /// </summary>
        /// <param name="numberLevel"></param>
        /// <returns></returns>
        public bool loadLevel(Int32 numberLevel) {
            //-- Сначало загрузим файл конфига и файл с сидом
            string jsonConfig = loadFromResource(string.Format("GameData/lv{0}/config", numberLevel));
            // Only seed file "1" is read. A missing resource gives null, which selects generation
            // below instead of failing the load.
            string jsonSeedConfig = loadFromResource(string.Format("GameData/lv{0}/seeds/1", numberLevel));

            //-- Сначало десириализуем что лежит в конфиге
            LevelConfig _LevelConfig = LevelConfig.deserializeLevelConfig(jsonConfig);
            // A null here also covers a missing config file, since loadFromResource returns null;
            // the caller gets false and nothing in core changes.
            if (_LevelConfig == null) {
                return false;
            }
            // Set before generation and loading, because the tutorial lookup in loadLevelConfig
            // uses numberLevel to build its resource path.
            _LevelConfig.numberLevel = numberLevel;

            //-- Проверим, есть ли в этом конфиге сид. 
            if (jsonSeedConfig != null) {
                _LevelConfig.seedConfig = SeedConfig.deserializeSIDConfig(jsonSeedConfig);
            } else {
                // This path generates the seed, and loadLevelConfig may generate it again if the
                // result fails its own seed checks.
                ServiceGeneratePrimaryField _instrument = createFieldGenerator();
                _instrument.generateSIDPrimaryField(_LevelConfig); /// Или сгенерируем
            }

            // Теперь в любом случае у нас есть сид. Можно заливать игровое поле
            loadLevelConfig(_LevelConfig);
            return true;
        }

        /// <summary>
        /// Сервисный метод, читает прямо из исходном json файле. 
        /// Используется для отладки
        /// </summary>
        /// <param name="path"></param>
        [Obsolete("This method for debug")]
        public void loadLevelConfig(string path) {
          string jsonConfig = loadFromResource(path);
          LevelConfig _LevelConfig = LevelConfig.deserializeLevelConfig(jsonConfig);
          // Unlike loadLevel, this passes the parsed config straight to core with no palette
          // adaptation, seed generation or tutorial loading.
          core.loadLevelConfig(_LevelConfig);
      }

            

        /// <summary>
        /// Is it about tutorial config?
        /// </summary>
        /// <param name="leveConfig"></param>
        /// <returns></returns>
        public bool isHaveTutorialConfig(LevelConfig leveConfig) {
            return isHaveTutorialConfig(leveConfig.numberLevel);
        }

       /// <summary>
       /// Это означает, что у игрока есть пояснения с текстом и 
       /// другая логика прохожедения. 
       /// Работает в формате "обучающего раунда".
       /// </summary>
        public bool isHaveTutorialConfig(Int32 numberLevel) {
            // The tutorial file is only checked for existence, not parsed, so an invalid file
            // still counts as present.
            string jsonConfig = loadFromResource(string.Format("GameData/tutorial/{0}",numberLevel));
            return !(jsonConfig == null);
        }

        public void setTutorialMode(bool state) {
            loop.isCanUseTutorialMode = state;
        }


        /// <summary>
        /// JSON config loader
        /// </summary>
        /// <param name="levelConfig"></param>
        /// <param name="isLoadTutorial"></param>
        public void loadLevelConfig(LevelConfig levelConfig, bool isLoadTutorial = true) {
            // paletteConfig must be non-null; it is adapted before anything reads it, including
            // the field generator below.
            levelConfig.paletteConfig.adaptationData();

            // A null seed is allowed here, so adaptation is skipped and the generator below
            // creates one.
            if (levelConfig.seedConfig != null) {
                levelConfig.seedConfig.adaptaionBalanc();
            }

            // Generation runs when there is no seed, when the seed does not ask to be kept as
            // stored, or when its balancing list is empty; otherwise the stored seed is used
            // unchanged. This is checked after adaptaionBalanc so the adapted balancing is what
            // gets counted.
            if (levelConfig.seedConfig == null || !levelConfig.seedConfig.isGenerateSeed() || levelConfig.seedConfig.balancing.Count == 0) {
                ServiceGeneratePrimaryField _instrument = createFieldGenerator();
                _instrument.generateSIDPrimaryField(levelConfig);
            }

            core.loadLevelConfig(levelConfig);
            if (isLoadTutorial) {
                // Null is passed when the level has no tutorial file.
                core.loadTutorialConfig(findTutorialForLevel(levelConfig.numberLevel));
            }

        }

        /// <summary>
        /// *-tutorial config-*
        /// 
        /// Мы ищем JSON для указанного уровня, если JSON есть, то
        /// дальнейшая его логика отличается от конфига лежащего в комплекте игры.
        /// Подробный список команд в SGTutorialConfig
        /// </summary>
        /// <param name="numberLevel"></param>
        /// <returns></returns>
        private List<SGTutorialConfig> findTutorialForLevel(Int32 numberLevel) {
            string jsonStr = loadFromResource(string.Format("GameData/tutorial/{0}", numberLevel));
            if (jsonStr == null) {
                // A missing file gives null, not an empty list, so core sees "no tutorial" as
                // null.
                return null;
            }
            return JsonConvert.DeserializeObject<List<SGTutorialConfig>>(jsonStr);
        }

        #region JSON Manager Loader Config

        private MShape[] loadConfigMatchShape(string path) {
            string jsonStr = loadFromResource(path);
            return JsonConvert.DeserializeObject<MShape[]>(jsonStr);
        }

        private MShapeStep[] loadConfigMatchStep(string path) {
            string jsonStr = loadFromResource(path);
            return JsonConvert.DeserializeObject<MShapeStep[]>(jsonStr);
        }

        private List<BoosterMask> loadConfigMaskBoosters(string path) {
            string jsonStr = loadFromResource(path);
            JSGenerateBoosters _JSGenBoosters = new JSGenerateBoosters();
            return _JSGenBoosters.deserializeJsonConfigToB(jsonStr);
        }

        private List<EProperty> loadConfigElements(string path) {
            string jsonStr = loadFromResource(path);
            JSGenerateEProperties _gener = new JSGenerateEProperties();
            return _gener.deserializeJsonConfig(jsonStr);
        }

        private ServiceConnectorDesigns loadConfigConnector(string path) {
            string jsonStr = loadFromResource(path);
            return ServiceConnectorDesigns.deserializeService(jsonStr);
        }

        /// <summary>
        /// Returns null when the resource is missing or is not a TextAsset; callers treat null as
        /// "file not present".
        /// </summary>
        private string loadFromResource(string path) {
            TextAsset filePath = (TextAsset)Resources.Load(path, typeof(TextAsset));
            if (filePath == null) {
                return null;
            }
            return filePath.text;
        }


        #endregion

        /// <summary>
        /// Возвращает конфиг уровня (для редактора)
        /// </summary>
        public LevelConfig getLevelConfig(Int32 numberLevel)
        {
            // Unlike loadLevel, this does no seed or palette handling, so the editor gets the
            // config as stored, with numberLevel not set from the argument.
            string jsonConfig = loadFromResource(string.Format("GameData/lv{0}/config", numberLevel));
            LevelConfig _LevelConfig = LevelConfig.deserializeLevelConfig(jsonConfig);
            return _LevelConfig;
        }

}
}
