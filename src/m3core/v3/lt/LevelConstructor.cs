/*
 * Runs the level editor's file and server actions from UI fields: creating, loading and saving
 * level configs and projects on disk, uploading and downloading level configs and seeds through
 * NetworkService, batch seed jobs, and tutorial configs. Paths come from input fields. Files are
 * read whole into a string, null when the file is missing, and written with a trailing newline.
 * Server calls take success and failure callbacks. Batch jobs send one request at a time, either
 * by recursing from those callbacks or from a coroutine that polls a flag each frame. LevelCreator
 * holds the current config and does the building, serialising and seed generation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;

namespace m3core.v3.lt
{

    using m3core.v3.domain.request;
    using m3core.v3.type;
    using m3core.v3.impl;
    using m3core.v3.game.cmp;
    using System.IO;
    using Random = System.Random;


    public class LevelConstructor : MonoBehaviour
    {

        public UINumeric width, height;
        public Text statusLabel;
        public Text statusSeedUpload;
        public Text statusGetSeed;
        public InputField fieldID;
        public InputField fieldLevelID;
        public InputField pathLevelConfig;
        public InputField pathLevelProject;
        public InputField pathSeedConfig;
        public InputField pathForSID;
        public InputField pathTutorial;
        public InputField pathTutorialFotTest;
        public InputField levelIdForSeed;
        public InputField pathForSeedDResults;
        public InputField seedIdOnServer;
        public LevelCreator levelCreator;

        public Toggle toggleField;

        public m3core.v3.service.NetworkService network;

        public TutorialConstructor tutorial;
        

        /// <summary>
        /// Turns toggleField on before building, as the two load methods also do.
        /// </summary>
        public void createLevel()
        {

            if (!toggleField.isOn) toggleField.isOn = true;

            levelCreator.createLevelConfig(0, width.value, height.value);
        }

        public void loadLevel()
        {
            if (!toggleField.isOn) toggleField.isOn = true;

            levelCreator.desirializeLevelConfig(loadFile(pathLevelConfig.text));
        }

        public void loadProject()
        {
            if (!toggleField.isOn) toggleField.isOn = true;

            string path = pathLevelProject.text;

            // Adds the platform's separator if the path ends in none, so the file names below join
            // to the folder. An empty path throws here.
            validPath(ref path);

            // Writes the resolved config path back into the config field, so a later saveLevel
            // writes to the same file.
            pathLevelConfig.text = path + "config.txt";

            path += "config.txt";

            levelCreator.desirializeLevelConfig(loadFile(path));
        }

        public void saveProject()
        {
            string path = pathLevelProject.text;

            validPath(ref path);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }


            // Runs before serialising, so both files are written after the balance controller has
            // applied its values.
            levelCreator.balancController.applyBalanceConfig();

            // save target
            saveFile(path + "target.txt", JsonConvert.SerializeObject(levelCreator.levelConfig.levelTarget));

            saveFile(path + "config.txt", levelCreator.serializeLevelConfig());

        }

        public void saveLevel()
        {
            levelCreator.balancController.applyBalanceConfig();

            saveFile(pathLevelConfig.text, levelCreator.serializeLevelConfig());
        }

        /// <summary>
        /// Reads comma-separated level ids and saves each level's seed config from the server as a
        /// file. For example, "4,9" produces 4.txt and 9.txt. Returns silently if either field is
        /// empty or the folder is missing. One trailing backslash is removed before the existence
        /// check, and Path.Combine adds a separator back later.
        /// </summary>
        public void saveSeedConfigToFolder()
        {
            string strs = levelIdForSeed.text.Trim(' ');
            string path = pathForSeedDResults.text;

            if (strs.Length == 0 || path.Length == 0) return;

            if (path[path.Length - 1] == '\\') path = path.Substring(0, path.Length - 1);

            if (!Directory.Exists(path)) return;

            
            string[] arr = strs.Split(',');

            int[] ids = new int[arr.Length];

            for (int i = 0; i < ids.Length; i++)
            {

                if (arr[i].Length == 0) ids[i] = -1;

                // An empty piece, as in "4,,9", becomes 0 through parseInt; non-numeric text
                // throws.
                ids[i] = parseInt(arr[i]);
            }



            // Each answer starts the next request, so only one request is in flight at a time.
            loadAndSaveSeed(0, ids, path);


        }


        /// <summary>
        /// A path ending in '/' or '\\' is left as it is; anything else gets the platform's separator
        /// added. An empty string throws on the index.
        /// </summary>
        private void validPath(ref string path)
        {
            if (path[path.Length - 1] != '\\' && path[path.Length - 1] != '/') path += Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// The recursion ends once idx passes the last id; each step waits for its success or
        /// failure callback.
        /// </summary>
        private void loadAndSaveSeed (int idx, int[] arr, string path)
        {
            if (idx >= arr.Length) return;

            // A level the server lacks is skipped.
            network.RequestGetLevelConfig(arr[idx], (response) =>
            {
                saveFile(Path.Combine(path, arr[idx] + ".txt"), response.config.seedConfig.serializeSIDConfig());
                loadAndSaveSeed(idx + 1, arr, path);
            }, () => loadAndSaveSeed(idx + 1, arr, path));
        }


        /// <summary>
        /// Uploads every seed found in the folder, paired with its statistics file, under the
        /// single level id typed in levelIdForSeed.
        /// </summary>
        public void loadLevelSIDResult()
        {
            int id = parseInt(levelIdForSeed.text.Trim(' '));
            string path = pathForSeedDResults.text;

            if (path.Length == 0) return;

            if (path[path.Length - 1] == '\\') path = path.Substring(0, path.Length - 1);

            // Expects the folders seeds and statistics holding 1.txt, 2.txt and so on in
            // matching pairs. Reading stops at the first number that is missing from either
            // folder.
            string pathSeed = Path.Combine(path, "seeds") + Path.DirectorySeparatorChar;
            string pathStatistic = Path.Combine(path, "statistics") + Path.DirectorySeparatorChar;


            if (! Directory.Exists(pathSeed) || !Directory.Exists(pathStatistic)) return;

            // {0} is filled with the running file number by string.Format.
            pathSeed += "{0}.txt";
            pathStatistic += "{0}.txt";

            List<string> results = new List<string>();


            List<SeedConfig> seeds = new List<SeedConfig>();
            int number = 1;
            while (File.Exists(string.Format(pathSeed,number)) && File.Exists(string.Format(pathStatistic,number)))
            {
                results.Add(loadFile(string.Format(pathStatistic, number)));

                seeds.Add(SeedConfig.deserializeSIDConfig(loadFile(string.Format(pathSeed, number))));

                number++;
            }


            // Shows progress: -1 displays COMPLETE, and any other value displays "upload complete"
            // with that number. The coroutine passes the index on success and its negative on
            // failure.
            System.Action<int> handler = (int numberComple) =>
            {

                if (numberComple == -1)
                {
                    statusSeedUpload.text = "COMPLETE";
                } else
                {
                    statusSeedUpload.text = "upload complete " + numberComple;
                }

               

            };


            StartCoroutine(uplodaSeedConfigToService(id, seeds, results, handler));



        }

        public void generateSID ()
        {

            levelCreator.generateSID(pathForSID.text);
        }

        public void uploadLevelsFromServer()
        {
            // Fixed inclusive range: levels 1 through 30.
            int start = 1, end = 30;

            loadlevelConfigAndGenerateSeed(start, end);
        }


        /// <summary>
        /// Handles one level per call. Success, a failed load and a failed upload all move on to
        /// beginId + 1. For example, (1, 30) makes 30 attempts, then shows success.
        /// </summary>
        private void loadlevelConfigAndGenerateSeed (int beginId, int endId)
        {
            if (beginId > endId)
            {
                statusLabel.text = "status : Success!";
                return;
            }

            statusLabel.text = "status : Try Load Level ID " + beginId;

            // A level the server lacks goes on to the next.
            System.Action next = () => loadlevelConfigAndGenerateSeed(beginId + 1, endId);

            network.RequestGetLevelConfig(beginId, (response) =>
            {
                // Seed generation runs on the object returned by clone(), not on response.config.
                LevelConfig tempConfig = response.config.clone();
                levelCreator.sGeneratorField.generateSIDPrimaryField(tempConfig);

                RequestSeed seed = new RequestSeed();
                seed.type = TypeSid.A;
                seed.level_id = beginId;
                seed.seed = tempConfig.seedConfig.serializeSIDConfig();

                // One-element request; array[0] is the id the server returns for it.
                network.RequestUploadSeed(new RequestSeed[] { seed }, (array) => {

                    statusLabel.text = "status : Success\nSeed Level " + beginId + " = " + array[0];
                    next();

                }, next);
            }, next);
        }


        /// <summary>
        /// Re-saves target.txt for levels 1–75 and a fixed list of further ids, loading each level
        /// from resources.
        /// </summary>
        public void testCreateTarget()
        {
            for (int i = 1;i <= 75;i++)
            {
                testResaveLevel(i);
            }

            testResaveLevel(101);

            testResaveLevel(102);

            testResaveLevel(103);

            testResaveLevel(808);

            testResaveLevel(909);

            testResaveLevel(1000);

            testResaveLevel(2000);

        }

        private void testResaveLevel(int numberLevel)
        {

            string path = "D:\\Workspace\\Work\\Projects\\lorvoza_client\\Assets\\Resources\\GameData\\lv{0}";



            LevelConfig config = m3core.v3.game.LoaderLevelDataFromResource.LoadLevel(numberLevel, 0);

            Target target = config.levelTarget;


            saveFile(string.Format(path, numberLevel) + "\\target.txt", JsonConvert.SerializeObject(target));
        }


        /// <summary>
        /// A missing file yields null, which is passed on as a null tutorial list or seed config.
        /// </summary>
        public void testLevelSeed ()
        {
            string str_config = loadFile(pathTutorialFotTest.text) ;

            List<SGTutorialConfig> tutorialConfigs = null; 

            if (str_config != null)
            {
                tutorialConfigs = JsonConvert.DeserializeObject<List<SGTutorialConfig>>(str_config);

            }

            SeedConfig seedConfig = null;

            string str_seed = loadFile(pathSeedConfig.text);

            if (str_seed != null)
            {
                seedConfig = SeedConfig.deserializeSIDConfig(str_seed);
            }

            levelCreator.testLevelConfig(seedConfig, tutorialConfigs);
           

        }

        public void testSeedFromServer ()
        {
            string str_config = loadFile(pathTutorialFotTest.text);

            List<SGTutorialConfig> configs = null;

            if (str_config != null)
            {
                configs = JsonConvert.DeserializeObject<List<SGTutorialConfig>>(str_config);

            }

            int id = parseInt(seedIdOnServer.text);

            network.RequestGetSeed(id, (seedConfig) =>
            {

                statusGetSeed.text = "get seed " + id + "\n complete";
                levelCreator.testLevelConfig(seedConfig, configs);

            }, () => {

                statusGetSeed.text = "fail";
            });

        }


        /// <summary>
        /// The statistics upload starts only after the seed upload succeeds, because it needs the
        /// returned seed id. Results are only logged.
        /// </summary>
        private void uploadSeedConfigToServer (int levelId, SeedConfig seed, string statistic)
        {
            RequestSeed request = new RequestSeed();

            request.level_id = levelId;
            request.type = seed.typeSID;
            request.seed = seed.serializeSIDConfig();

            RequestSeedStatistic statisticRequest = RequestSeedStatistic.convertToRequestObject(statistic);

            Debug.Log("Status : Try Upload Seed");

            network.RequestUploadSeed(new RequestSeed[] { request }, (arrayID) =>
            {

                Debug.Log("Success : Upload Seed");
                Debug.Log("Status : Upload Statistics");

                statisticRequest.seed_id = arrayID[0];

                network.RequestUploadSeedStatistic(statisticRequest, () =>
                {

                    Debug.Log("Success : Send statistics");

                }, () =>
                {

                    Debug.Log("Fail : Send Statistics");

                });

            }, () =>
            {

                Debug.Log("Fail : Upload Seed");

            });
        }


        /// <summary>
        /// The send flag allows one seed upload in flight. Whichever callback finishes sets it to
        /// true and advances idx, and the loop checks it once per frame, ending when idx passes the
        /// last seed. A seed's statistics go up after its seed id returns. callback receives idx on
        /// success and -idx on any failure.
        /// </summary>
        public IEnumerator uplodaSeedConfigToService(int levelId, List<SeedConfig> seeds, List<string> results, System.Action<int> callback = null)
        {

            bool send = true;

            int idx = 0;

            while (true)
            {
                if (send)
                {
                    send = false;

                    // The loop ends here, on the first frame after the last seed's callbacks have
                    // finished.
                    if (idx > seeds.Count - 1) break;

                    SeedConfig seed = seeds[idx];

                    RequestSeed request = new RequestSeed();

                    request.level_id = levelId;
                    request.type = seed.typeSID;
                    request.seed = seed.serializeSIDConfig();

                    System.Action<int[]> s = (arrayID) =>
                    {

                        // results[idx] pairs with seeds[idx], since both lists were filled in the
                        // same loop.
                        RequestSeedStatistic newRequest = RequestSeedStatistic.convertToRequestObject(results[idx]);
                        newRequest.seed_id = arrayID[0];

                        System.Action a = () =>
                        {

                            if (callback != null) callback(idx);

                            idx++;

                            send = true;
                        };

                        network.RequestUploadSeedStatistic(newRequest, a, () =>
                        {

                            Debug.Log("Fail");

                            if (callback != null) callback(-idx);

                            idx++;

                            send = true;
                        });

                    };

                    System.Action f = () =>
                    {

                        Debug.Log("Fail");

                        if (callback != null) callback(-idx);

                        send = true;
                        idx++;
                    };


                    network.RequestUploadSeed(new RequestSeed[] { request }, s, f) ;


                }

                yield return null;
            }
        }


        /// <summary>
        /// Sends one statistic per seed id, pairing arrayID[i] with results[i]. The next send waits
        /// for the previous success callback to set send. index advances right after each request,
        /// so the first success reports 1.
        /// </summary>
        private IEnumerator uploadStatisticsForSeeds (int[] arrayID, List<string> results, System.Action<int> callback)
        {

            if (arrayID == null || arrayID.Length == 0) yield break;

            bool send = true;

            int index = 0;

            System.Action a = () =>
            {

                send = true;

                if (callback != null) callback(index);

            };

            while (index < arrayID.Length)
            {

                if (send)
                {
                    send = false;

                    if (index <= arrayID.Length - 1)
                    {

                        var id = arrayID[index];
                        RequestSeedStatistic requestStatistic = RequestSeedStatistic.convertToRequestObject(results[index]);
                        requestStatistic.seed_id = id;

                        uploadStatisticForSeed(requestStatistic, a);


                        index++;
                    }
                    else
                    {
                        break;
                    }
                }

                yield return null;
            }

        }


        private void uploadStatisticForSeed (RequestSeedStatistic request, System.Action callback = null)
        {

            // Passes null as the failure callback; only success calls callback.
            network.RequestUploadSeedStatistic(request, () =>
            {

                if (callback != null) callback();

            }, null);
        }

        /// <summary>
        /// The status shows array[0], the first value of the array the server returns.
        /// </summary>
        public void uploadLevelConfigToServer()
        {

            RequestLevel level = new RequestLevel();
            level.level_id = parseInt(fieldLevelID.text);
            level.config = levelCreator.levelConfig.serializeLevelConfig();

            statusLabel.text = "status : Try Upload Level";

            network.RequestUploadLevelConfig(new RequestLevel[] { level }, (array) => {

                print(array);
                statusLabel.text = "status : Success\nID Level = " + array[0];

            }, null);

        }

        /// <summary>
        /// Uses the seed from runtimeConfig rather than levelConfig, always with type A.
        /// </summary>
        public void uploadSeedConfigToServer()
        {
            RequestSeed seed = new RequestSeed();

            seed.type = TypeSid.A;
            seed.level_id = parseInt(fieldLevelID.text);
            seed.seed = levelCreator.runtimeConfig.seedConfig.serializeSIDConfig();


            statusLabel.text = "status : Try Upload Seed";

            network.RequestUploadSeed(new RequestSeed[] { seed }, (array) => {

                statusLabel.text = "status : Success\nSeed Level = " + array[0];

            }, null);


        }

        public void loadLevelConfigFromServer()
        {
            int id = parseInt(fieldLevelID.text);

            statusLabel.text = "status : Try Load Level ID " + id;

            network.RequestGetLevelConfig(id, (request) => {

                statusLabel.text = "status : Success!";

                // Copies the server record id into the config and into fieldID, which
                // updateLevelConfigServer reads as request.id.
                request.config.id = request.id;

                fieldID.text = request.id + string.Empty;



                levelCreator.setLevelConfig(request.config);


            }, null); ;
        }

        public void updateLevelConfigServer()
        {

            RequestUpdateLevel request = new RequestUpdateLevel();



            request.id = parseInt(fieldID.text);

            request.level_id = parseInt(fieldLevelID.text);

            request.config = levelCreator.levelConfig.serializeLevelConfig();

            // Sends the config both as serialized text and as a cloned object.
            request.SetLevelConfig(levelCreator.levelConfig.clone());

            statusLabel.text = "status : Try Update Level ID " + request.level_id + "\n ID config " + request.id;

            network.RequestUpdateLevelConfig(request, () => {

                statusLabel.text = "status : Success!";

            }, null);
        }



        public void actionLoadTutorial()
        {
            string path = pathTutorial.text;

            string data = loadFile(path);

            List<SGTutorialConfig> configs = JsonConvert.DeserializeObject<List<SGTutorialConfig>>(data);

            tutorial.loadConfig(configs);
        }

        public void actionSaveTutorial()
        {
            string path = pathTutorial.text;
                        
            saveFile(path, JsonConvert.SerializeObject(tutorial.getConfig()));

        }



        private string loadFile(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        /// <summary>
        /// Overwrites any existing file; WriteLine adds a newline after the content.
        /// </summary>
        private void saveFile(string path, string config)
        {
            using (StreamWriter file = new StreamWriter(path))
            {
                file.WriteLine(config);
            }
        }

        /// <summary>
        /// null or empty text gives 0; any other text goes to int.Parse, which throws on
        /// non-numeric input.
        /// </summary>
        private int parseInt(string value)
        {
            return value == null || value.Length == 0 ? 0 : int.Parse(value);
        }
    }
}
