/*
 * Unity test harness that builds a game core, loads level 8, generates its field and logs the
 * grid. Start fills logic and loop, which input and the log helpers read, so they work only after
 * Start. input plays one move and then runs cascades of matches and refills until the field
 * settles. The private helpers read or write single-line JSON config files in the working
 * directory, and initTest is a hook for subclasses run at the end of Start.
 */
using System.Collections.Generic;
using System.IO;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.impl;
using m3core.v3.impl.booster;
using m3core.v3.json;
using m3core.v3.service;
using m3core.v3.type;
using Newtonsoft.Json;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace m3core.v3.test
{
    public class TestGameCore : MonoBehaviour
    {
        public LevelConfig levelConfig { set; get; }
        public CoreConfigurator configurator { set; get; }
        public CoreLogic logic { set; get; }
        public CoreLoop loop { set; get; }


        void Start()
        {
            configurator = new CoreConfigurator();
            configurator.loadPointerToConfig("GameData/configPath");
            var generator = configurator.createFieldGenerator();
            configurator.loadLevel(8);
            logic = configurator.core;
            loop = configurator.loop;
            // The field is generated from the loaded level config before restartGameLevel; the
            // next two logs show the starting element ids and colours.
            generator.generateSIDPrimaryField(logic.levelConfig);
            loop.restartGameLevel(true);
            debugFieldIdElement();
            
            debugField();
            initTest();
        }

        /// <summary>
        /// Sends the positions as one move, then alternates activating matches and refilling until
        /// activateMatches returns null, logging the field around each refill. The returned value
        /// is loop.input's result, not the outcome of the cascade.
        /// </summary>
        public TypeInputResult input(params PVector2[] positions)
        {
            var rt = loop.input(positions);
            var count = 0;
            debugField();
            for (List<IPackage> packages = loop.activateMatches(); packages != null; packages = loop.activateMatches())
            {
                debugField();
                loop.fillGameField();
                debugField();
                count++;
                // Caps the cascade at 100 rounds so a field that keeps matching cannot loop
                // forever; hitting the cap logs "Break".
                if (count >= 100)
                {
                    Debug.Log("Break");
                    break;
                }
            }

            return rt;
        }

        public Package fireworksStep()
        {
            return loop.fireworksStep();
        }

        /// <summary>
        /// Runs last in Start, so overrides see the generated, restarted field.
        /// </summary>
        protected virtual void initTest()
        {
            
        }

        /// <summary>
        /// Only the first line is read, so the file must hold the whole JSON on one line; an empty
        /// file passes null to the deserializer.
        /// </summary>
        private LevelConfig loadLevelConfigByPath(string path)
        {
            using (var sr = new StreamReader(path))
            {
                var strLCfg = sr.ReadLine();
                return LevelConfig.deserializeLevelConfig(strLCfg);
            }
        }

        private void loadLevelConfig()
        {
            using (var sr = new StreamReader("levelConfig.txt"))
            {
                var strLCfg = sr.ReadLine();
                levelConfig = LevelConfig.deserializeLevelConfig(strLCfg);
            }
        }

        /// <summary>
        /// Same single-line rule as the level loaders, here parsed with Json.NET into an array.
        /// </summary>
        private MShapeStep[] loadConfigMatchStep()
        {
            var strSConfig = string.Empty;

            using (var sr = new StreamReader("configMatchStep.txt"))
            {
                strSConfig = sr.ReadLine();
            }

            return JsonConvert.DeserializeObject<MShapeStep[]>(strSConfig);
        }

        private List<BoosterMask> loadConfigBoosters()
        {
            var json = new JSGenerateBoosters();
            var strSConfig = string.Empty;

            using (var sr = new StreamReader("configBooster.txt"))
            {
                strSConfig = sr.ReadLine();
            }

            return json.deserializeJsonConfigToB(strSConfig);
        }
        private List<EProperty> loadConfigElements()
        {
            var json = new JSGenerateEProperties();
            var strSConfig = string.Empty;

            using (var sr = new StreamReader("configElement.txt"))
            {
                strSConfig = sr.ReadLine();
            }

            return json.deserializeJsonConfig(strSConfig);
        }

        private ServiceConnectorDesigns loadConfigConnector()
        {
            var strSConfig = string.Empty;

            using (var sr = new StreamReader("configConnector.txt"))
            {
                strSConfig = sr.ReadLine();
            }

            return ServiceConnectorDesigns.deserializeService(strSConfig);
        }

        private void generateTutorialConfigForLevel1()
        {
            
        }

        /// <summary>
        /// The generators each write their output as a single line, which matches the loaders
        /// reading only the first line.
        /// </summary>
        private void generateConfigMatchShape()
        {
            var generator = new JSGeneratorMaskMatch();

            var strSConfig = JsonConvert.SerializeObject(generator.generateMaskMatch());
            using (var sw = new StreamWriter("configMatchShape.txt"))
            {
                sw.WriteLine(strSConfig);
            }
        }

        private void generateConfigMatchStep()
        {
            var generator = new JSGeneratorShapeStep();
            var strSConfig = generator.generateArrayMasksJsonConfig();
            using (var sw = new StreamWriter("configMatchStep.txt"))
            {
                sw.WriteLine(strSConfig);
            }
        }

        private void generateConfigBoosters()
        {
            var generator = new JSGenerateBoosters();
            var strConfig = generator.generateBoosterJsonConfig();
            using (var sw = new StreamWriter("configBooster.txt"))
            {
                sw.WriteLine(strConfig);
            }
        }

        private void generateConfigElements()
        {
            var generator = new JSGenerateEProperties();
            var strConfig = generator.generateEPropertiesJsonConfig();
            using (var sw = new StreamWriter("configElement.txt"))
            {
                sw.WriteLine(strConfig);
            }
        }

        private void generateConfigConnector()
        {
            var generator = new JSGConnectorDesigns();
            var strConfig = generator.generateConfig().serializerService();
            using (var sw = new StreamWriter("configConnector.txt"))
            {
                sw.WriteLine(strConfig);
            }
        }

        private void generateConfigPath()
        {
            var jsp = new JSPathGenerator();
            using (var sw = new StreamWriter("configPath.txt"))
            {
                var configPath = jsp.generateJSPathJSON();
                sw.WriteLine(configPath);
            }
        }

        /// <summary>
        /// Logs the grid row by row with each element's colour and "[ ]" for an empty cell. An
        /// element of colour 0 gets its own line with its type and its parent's position.
        /// </summary>
        private void debugField()
        {
            var field = logic.field;
            var dLog = "Field [" + field.size.i + ", " + field.size.j + "] \n";
            for (var i = 0; i < field.size.i; i++)
            {
                for (var j = 0; j < field.size.j; j++)
                {
                   
                    var elm = field.boxes[i, j].element;
                    if (elm != null)
                    {
                        dLog += "[" + elm.color + "] ";
                        if (elm.color == 0)
                        {
                            Debug.Log(elm.property.typeElement + " " + elm.parent.position);
                        }
                    }
                    else
                        dLog += "[ ] ";
                }

                dLog += "\n";
            }

            Debug.Log(dLog);
        }
        
        /// <summary>
        /// Same layout as debugField, showing element ids and "[-]" for an empty cell.
        /// </summary>
        private void debugFieldIdElement()
        {
            var field = logic.field;
            var dLog = "Field [" + field.size.i + ", " + field.size.j + "] \n";
            for (var i = 0; i < field.size.i; i++)
            {
                for (var j = 0; j < field.size.j; j++)
                {
                    var elm = field.boxes[i, j].element;
                    if (elm != null)
                    {
                        dLog += "[" + elm.id + "] ";
                    }
                    else
                        dLog += "[-] ";
                }

                dLog += "\n";
            }

            Debug.Log(dLog);
        }
    }
}
