/*
 * Drives a seed-generation run in a Unity scene. On Start it reads a server id, a generator id and
 * a JSON config from files in the working directory. It then sets the completion callbacks on a
 * StackThread, loads the level from resources or over the network, and runs the stack. For each
 * finished thread, the seed and statistics are either written under lv{levelId} or uploaded in the
 * order seed, statistic, then state files, and the next thread starts only after that branch
 * finishes. When the whole stack ends, the server record is removed if the network is in use and a
 * server id is known, and the application quits.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using m3core.v3.game;
using m3core.v3.impl;
using m3core.v3.service;
using m3core.v3.domain.request;
using m3core.v3.domain.response;
using m3core.v3.game.cmp;
using m3core.v3.game.thread;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace m3core.v3.test {
    /// <summary>
    /// client interfece to server
    /// </summary>
    public class TestGenerator : MonoBehaviour {

        #region Config generator
        /// <summary>
        /// Stays -1 when server_id.txt is absent, and -1 makes the stack-finished callback skip the
        /// server removal request.
        /// </summary>
        private int idServer;
        /// <summary>
        /// When this is -1, uploadSeed leaves seed_generator_id unset on the request.
        /// </summary>
        private int idGenerator;
        #endregion

        #region Config SeedService
        /// <summary>
        /// A serialized value is replaced by loadConfig whenever config.txt exists and is
        /// non-empty.
        /// </summary>
        [SerializeField] private SGConfigItem     config;
        [SerializeField] private SGFileSystem     fileSystem;
        /// <summary>
        /// Chooses between uploading through network and writing results to local files, both when
        /// loading the level and when storing each finished seed.
        /// </summary>
        public bool usingApiNetwork = false;
        public NetworkService              network;
        #endregion

        public StackThread stackThread;

        #region Config TestGeneratorSeeds
        private readonly int DEF_SIZE_BLOCK    = 11;
        /// <summary>
        /// getValue accepts only lines that split on spaces into exactly this many tokens.
        /// </summary>
        private readonly int DEF_SIZE_LINE     = 3;
        /// <summary>
        /// These paths are relative, so they resolve against the process working directory.
        /// </summary>
        private readonly string pathGeneratorConfig = "seed_generator_id.txt";
        private readonly string pathServerConfig    = "server_id.txt";
        private readonly string pathConfig          = "config.txt";
        #endregion

        /// <summary>
        /// Only the first instance to start is stored here; later ones leave it unchanged.
        /// </summary>
        public static TestGenerator instance;
        static Action bve;

        void Start() {
            // WriteAllText empties the trace file at each start, and the later trace calls append
            // to it.
            File.WriteAllText("started.txt", "started\r\n");
            
            if (instance == null) instance = this;
            File.AppendAllText("started.txt", "instace +\r\n");
            loadConfig();
            File.AppendAllText("started.txt", "load config +\r\n");

            // Reached when config.txt was missing or unparseable and no serialized config was set.
            if(config == null ) {
                Application.Quit();
                return;
            }
            File.AppendAllText("started.txt", "load config ++\r\n");
            
            // Both branches end in actionNextThread. In the network branch it runs only after
            // every state file of this seed has been uploaded.
            stackThread.callbackFinThread = (int number, SeedConfig cfg, List<GStatistic> statistics) => {
                GResult gResult = new GResult(config, cfg, statistics);

                if (usingApiNetwork)
                {
                    uploadSeed(config.levelId, number, cfg, gResult, () => {
                        SeedGen.traceToFile("uploadSeed :  Complet action next thread");
                        stackThread.actionNextThread();
                    });
                } else
                {
                    // Files are named by the thread number, and the directories were created
                    // before Run.
                    File.WriteAllText($"lv{config.levelId}/seeds/{number}.txt", cfg.serializeSIDConfig());
                    File.WriteAllText($"lv{config.levelId}/statistics/{number}.txt", gResult.ToString());

                    stackThread.actionNextThread();
                }
            };

            File.AppendAllText("started.txt", "create callbackFinThread\r\n");

            stackThread.callbackFinStackThread = () => {
                if (usingApiNetwork && idServer != -1)
                {
                    SeedGen.traceToFile($"RemoveServerByID :  idServer = {idServer}");
                    // The quit happens inside the success callback. Null is passed as the second
                    // callback.
                    network.RequestRemoveServerByID(idServer, () =>
                    {
                        SeedGen.traceToFile($"RemoveServerByID :  Complete");
                        Application.Quit();
                    }, null);
                } else
                {
                    Application.Quit();
                }
            };

            File.AppendAllText("started.txt", "create callbackFinStackThread\r\n");

            // The callbacks are assigned before Run so they are in place when threads finish.
            if (usingApiNetwork)
            {
                // setConfig and Run happen inside the response callback, so the DONE trace below
                // may be written before RUN.
                loadLevelById(config.levelId, (levelConfig) => {
                    File.AppendAllText("started.txt", $"load level {config.levelId}\r\n");
                    stackThread.setConfig(config, levelConfig);

                    File.AppendAllText("started.txt", $"nset configs +\r\n");
                    stackThread.Run();
                    File.AppendAllText("started.txt", $"RUN\r\n");

                });
            } else
            {
                Directory.CreateDirectory($"lv{config.levelId}/seeds");
                Directory.CreateDirectory($"lv{config.levelId}/statistics");
                
                // Uses the synchronous overload, which reads the level from resources instead of
                // the network.
                stackThread.setConfig(config, loadLevelById(config.levelId));
                stackThread.Run();
            }
            File.AppendAllText("started.txt", $"\r\n\r\nDONE\r\n");
        }

        public void uploadSeed(int levelId, int numberSeed, SeedConfig seed, GResult result, Action callback = null) {
            RequestSeed requestSeed = new RequestSeed();
            requestSeed.level_id = levelId;
            if(idGenerator != -1) requestSeed.seed_generator_id = idGenerator;
            requestSeed.type = seed.typeSID;
            requestSeed.seed = seed.serializeSIDConfig();

            // The request takes an array, and the returned id array is read at index 0 for this
            // single seed.
            RequestSeed[] requestArray = new RequestSeed[] { requestSeed };

            SeedGen.traceToFile($"UploadSeedAdmin : Start Seed Generator id = {idGenerator}");
            network.RequestUploadSeed(requestArray, (arrayId) => {
                SeedGen.traceToFile($"UploadSeedAdmin : Complete seed id = {arrayId[0]}");

                RequestSeedStatistic reqResult = RequestSeedStatistic.convertToRequestObject(result);
                reqResult.seed_id = arrayId[0];
                
                //upload statistic
                SeedGen.traceToFile($"UploadSeedStatisticAdmin : Start seed id = {arrayId[0]}");
                // The statistic upload is not awaited. State uploading starts immediately, and the
                // callback depends only on the states chain.
                network.RequestUploadSeedStatistic(reqResult, () => {
                    SeedGen.traceToFile($"UploadSeedStatisticAdmin : Complete ");
                }, null);

                //upload states 
                uploadSeedStates(arrayId[0], numberSeed, callback);

            }, null);
        }

        private void uploadSeedStates(int seedID, int numberSeed, Action callback){
            // State files for a seed are read from states/{numberSeed}, in the order
            // Directory.GetFiles returns them.
            string path = $"states/{numberSeed}";
            string[] files = Directory.GetFiles(path);

            SeedGen.traceToFile($"uploadSeedStates : seedID = {seedID} : number states " + files.Length);
            uploadSeedStates(seedID, 0, files, callback);
        }

        /// <summary>
        /// Uploads one file per call and recurses from the success callback, so the uploads run one
        /// after another. For three files it uploads idx 0, 1 and 2, and at idx 3 it invokes
        /// callback. An empty directory invokes callback at once.
        /// </summary>
        private void uploadSeedStates(int seedId, int idx, string[] files, Action callback){
            if(idx >= files.Length ) {
                SeedGen.traceToFile("send callback : " + (callback != null ? "callback" : "null"));
                if(callback != null ) callback();
                return;
            }
            SeedGen.traceToFile($"UploadSeedState : state number = {idx}");
            network.RequestUploadSeedState(seedId, File.ReadAllText(files[idx]),
                () => {
                    SeedGen.traceToFile($"UploadSeedState : Complete = {idx}" );
                    uploadSeedStates(seedId, idx+1, files, callback);
            }, null);
        }

        public LevelConfig loadLevelById(int id) {
            // The second argument is always 0 here.
            return LoaderLevelDataFromResource.LoadLevel(id, 0);
        }

        public void loadLevelById(int id, Action<LevelConfig> callback) {
            // The callback receives responce.config, and null is passed as the second handler.
            network.RequestGetLevelConfig(id, (ResponseGetLevel responce) => {
                if(callback != null) callback(responce.config);
            }, null);
        }

        #region Config Generator Seed
        private void loadConfig() {

            idServer = -1;
            if (File.Exists(pathServerConfig))
            {
                string strId = File.ReadAllText(pathServerConfig);
                // int.Parse allows surrounding whitespace, so a file holding "12\r\n" gives 12.
                // Non-numeric text throws.
                idServer = parseToInt(strId);
            }
            File.AppendAllText("started.txt", $"server = {idServer}\r\n");

            idGenerator = -1;
            if (File.Exists(pathGeneratorConfig)) {
                string strId = File.ReadAllText(pathGeneratorConfig);
                idGenerator= parseToInt(strId);
            }
            File.AppendAllText("started.txt", $"generator = {idGenerator}\r\n");

            if (File.Exists(pathConfig)) {
                string strConfig = File.ReadAllText(pathConfig);
                // Returning here skips the final trace line and keeps any serialized config.
                if (strConfig == null || strConfig.Length == 0) return; // Ошибочный случай. 

                config = createConfigItem(strConfig);
            }

            File.AppendAllText("started.txt", $"config deserialize\r\n");

        }

        private SGConfigItem createConfigItem(string strConfig) {

            if (strConfig == null || strConfig.Length == 0) return null;

            // Missing JSON fields keep the defaults of SGConfigItem.
            return JsonConvert.DeserializeObject<SGConfigItem>(strConfig);
        }


        /// <summary>
        /// Возвращает значение строки. Строка в формате: itemp config = 100
        /// </summary>
        private string getValue(string line) {
            // For "size = 11" the split gives ["size", "=", "11"], and "11" is returned.
            string[] data = line.Split(' ');
            if (data.Length != DEF_SIZE_LINE) return null;
            return data[2];
        }

        #endregion

        #region Utilite Convert
        private int parseToInt(string value) {
            // A null value maps to 0 rather than throwing.
            if (value == null) return 0;
            return int.Parse(value);
        }

        private float parseToFloat(string value) {
            if (value == null) return 0;
            // Commas become dots before parsing, so "1,5" becomes "1.5".
            if (value.IndexOf(',') != -1) {
                value = value.Replace(',', '.');
            }
            return float.Parse(value);
        }
        #endregion
    }
}
