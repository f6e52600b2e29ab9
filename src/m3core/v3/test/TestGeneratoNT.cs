/*
 * Unity component that runs seed generation on a StackCoroutine. Each seed and its statistics are
 * written under lv{levelId}/seeds and lv{levelId}/statistics. Start (when beginTest is set,
 * reading config.txt and quitting when done) or startTestLevelConfig (one seed from a given level,
 * id 0) configures and starts the stack. settingSeedGenerator chains the runs: each finished
 * coroutine writes its files and starts the next.
 */
using System;
using System.IO;
using m3core.v3.game;
using m3core.v3.game.cmp;
using m3core.v3.game.thread;
using m3core.v3.impl;
using m3core.v3.service;
using m3core.v3.type;
using Newtonsoft.Json;
using UnityEngine;

namespace m3core.v3.test
{
    public class TestGeneratoNT : MonoBehaviour
    {
        private readonly int DEF_SIZE_LINE = 3;
        private readonly string pathConfig = "config.txt";
        private SGConfigItem config;
        private SGFileSystem fileSystem;
        public StackCoroutine stackCoroutine;
        public bool beginTest = false;

        void Start()
        {
            if (beginTest)
            {
                loadConfig();
                if (config == null)
                {
                    Application.Quit();
                    return;
                }

                settingSeedGenerator(() => { Application.Quit(); });
                
                // The folders must exist before the callbacks write into them; CreateDirectory
                // does nothing when they already exist.
                Directory.CreateDirectory(string.Format("lv{0}/seeds", config.levelId));
                Directory.CreateDirectory(string.Format("lv{0}/statistics", config.levelId));
                
                stackCoroutine.setConfig(config, loadLevelById(config.levelId), true);
                stackCoroutine.Run();
            }
        }

        /// <summary>
        /// The config is built in code, so output goes to the lv0 folders and overwrites files of
        /// earlier runs with the same numbers. No quit action is passed, so the application keeps
        /// running after the batch.
        /// </summary>
        public void startTestLevelConfig(LevelConfig levelConfig, bool isCreateMemento)
        {
            config = new SGConfigItem();
            config.hasExtraStep = false;
            config.levelId = 0;
            config.numberSeeds = 1;
            config.balance = levelConfig.seedConfig.balancing;
            // No preference rule: the bot plays the moves nearest the entry tiles.
            config.strategyOfBot = new string[0];
            
            settingSeedGenerator();

            Directory.CreateDirectory(string.Format("lv{0}/seeds", config.levelId));
            Directory.CreateDirectory(string.Format("lv{0}/statistics", config.levelId));

            stackCoroutine.setConfig(config, levelConfig, isCreateMemento);
            stackCoroutine.Run();
        }

        public void stopTestLevelConfig()
        {
            // The run is a coroutine of the stack, so the stack stops it.
            stackCoroutine.StopCoroutine(stackCoroutine.currentCoroutine);
        }

        public LevelConfig loadLevelById(int id)
        {
            return LoaderLevelDataFromResource.LoadLevel(id, 0);
        }

        public void loadLevelById(int id, Action<LevelConfig> callback)
        {
        }

        public void uploadSeed(int levelId, SeedConfig seed, SGResult result, Action callback = null)
        {
        }

        /// <summary>
        /// File.ReadAllText throws when config.txt is missing; an empty file leaves config null,
        /// which makes Start quit.
        /// </summary>
        private void loadConfig()
        {
            string sid;
            if (File.Exists("server_id.txt"))
            {
                sid = File.ReadAllText("server_id.txt");
            }
            
            var configText = File.ReadAllText(pathConfig);
            if (configText == null || configText.Length == 0)
            {
                return;
            }

            config = createConfigItem(configText);
        }

        private void settingSeedGenerator(Action action = null)
        {
            // The callback reads the config field when it runs, not when it is set, so the levelId
            // current at that moment picks the folder. Calling tryRunNextCoroutine last is what
            // advances the stack; without it only the first run would finish.
            stackCoroutine.callbackFinCoroutine = (number, cfg, statistics) =>
            {
                var res = new GResult(config, cfg, statistics);

                File.WriteAllText(string.Format("lv{0}/seeds/{1}.txt", config.levelId, number), cfg.serializeSIDConfig());
                File.WriteAllText(string.Format("lv{0}/statistics/{1}.txt", config.levelId, number), res.ToString());
                stackCoroutine.tryRunNextCoroutine();
            };
            stackCoroutine.callbackFinStackCoroutine = () =>
            {
                Debug.Log("FIN");
                if (action != null) action();
            };
        }

        private SGConfigItem createConfigItem(string strConfig)
        {
            if (strConfig == null || strConfig.Length == 0) return null;
            return JsonConvert.DeserializeObject<SGConfigItem>(strConfig);
        }

        /// <summary>
        /// Returns the third space-separated token only when the line has exactly DEF_SIZE_LINE
        /// tokens, otherwise null.
        /// </summary>
        private string getValue(string line)
        {
            var data = line.Split(' ');
            if (data.Length != DEF_SIZE_LINE) return null;
            return data[2];
        }

        private int parseToInt(string value)
        {
            // A null value gives 0; other text that is not a number makes int.Parse throw.
            if (value == null) return 0;
            return int.Parse(value);
        }

        private float parseToFloat(string value)
        {
            if (value == null) return 0;
            // Commas become dots before parsing, so "1,5" and "1.5" reach float.Parse in the same
            // form.
            if (value.IndexOf(',') != -1) value = value.Replace(',', '.');
            return float.Parse(value);
        }
    }
}
