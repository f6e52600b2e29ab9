using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Host;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.game.cmp;
using m3core.v3.game.thread;
using m3core.v3.impl;
using m3core.v3.lt.view;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tools
{
    // The seed generator's scenes, run as the designer runs them: config.txt in the working folder,
    // seeds, statistics, traces and state packs written beside it.
    public class SeedGeneratorTests : IDisposable
    {
        /// <summary>
        /// Every resource key and output path below is built from this id.
        /// </summary>
        const int Level = 901;
        readonly string _dir = Directory.CreateTempSubdirectory("seeds").FullName;
        readonly string _cwd = Directory.GetCurrentDirectory();

        public SeedGeneratorTests()
        {
            // Level 1 with two moves, so that every branch the bot plays out is short.
            LevelConfig level = LoaderLevelDataFromResource.LoadLevel(1, 0);
            level.levelTarget.limitation.baseValue = 2;
            // Registered before any scene starts, because WriteConfig names this id and
            // LoadLevel(Level, 0) reads the same resource back.
            Resources.Register($"GameData/lv{Level}/config", new TextAsset(level.serializeLevelConfig()));
            // The working directory is process-wide state; every relative path in these tests
            // resolves into _dir.
            Directory.SetCurrentDirectory(_dir);
        }

        public void Dispose()
        {
            Engine.ThrowOnException = false;
            Backend.BackendServer.Stop();
            Directory.SetCurrentDirectory(_cwd);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The wait alone proves nothing; each test asserts on the results afterwards.
        /// </summary>
        static void RunUntil(Func<bool> condition) => App.AppRun.Until(condition, 60000);

        /// <summary>
        /// numberSeeds 2 is why the tests expect seeds 1.txt and 2.txt and treat statistics/2.txt
        /// as the last file written.
        /// </summary>
        static void WriteConfig() => File.WriteAllText("config.txt", JsonConvert.SerializeObject(new SGConfigItem { levelId = Level, numberSeeds = 2, limitation = 1, balance = new System.Collections.Generic.List<TuningStep> { Balance() }, strategyOfBot = new[] { "COMBO", "MATCH" } }));

        /// <summary>
        /// Seven colour weights with the last two at zero; used throughout, so each stored seed
        /// carries exactly one balance step.
        /// </summary>
        static TuningStep Balance() => new TuningStep { colourBalance = new[] { 10, 10, 10, 10, 10, 0, 0 } };

        [Theory]
        [InlineData("TestGenerator")]
        [InlineData("TestGeneratoNT")]
        public void GeneratorExploresALevelAndWritesItsSeeds(string scene)
        {
            WriteConfig();

            Engine.ThrowOnException = true;
            Boot.Start(scene);
            var clock = Stopwatch.StartNew();
            // Seed 2 is the last of numberSeeds, so its statistics file marks the end of the run.
            string last = $"lv{Level}/statistics/2.txt";
            // The loop ends when the scene quits, the last file appears or 60 s pass; the asserts
            // below then show which outputs are missing.
            while (!Engine.QuitRequested && !File.Exists(last) && clock.Elapsed < TimeSpan.FromSeconds(60))
            {
                Engine.Tick();
                // Each tick yields 1 ms of real time so work off the frame loop can progress
                // between frames.
                System.Threading.Thread.Sleep(1);
            }
            // Two more frames let the scene act on the finished files, such as the quit request
            // checked at the end.
            Engine.RunFrames(2);

            for (int n = 1; n <= 2; n++)
            {
                SeedConfig seed = SeedConfig.deserializeSIDConfig(File.ReadAllText($"lv{Level}/seeds/{n}.txt"));
                // 49 start cells per seed, matching the 7-wide field the state packs report below.
                Assert.Equal(49, seed.primaryField.Count);
                Assert.Single(seed.balancing);
                string statistics = File.ReadAllText($"lv{Level}/statistics/{n}.txt");
                // Takes the text after '=' on the line starting "Number Runs"; int.Parse accepts
                // surrounding whitespace, including a trailing '\r', but First throws if the line
                // is absent.
                int runs = int.Parse(statistics.Split('\n').First(l => l.StartsWith("Number Runs")).Split('=')[1]);
                Assert.True(runs > 0);
                // One state pack per explored branch, opening on the board the search started from.
                var packs = Directory.GetFiles($"states/{n}");
                Assert.Equal(runs, packs.Length);
                LTMementoPack pack = JsonConvert.DeserializeObject<LTMementoPack>(File.ReadAllText(packs[0]));
                Assert.Equal(7, pack.list[0].sizeField.i);
                Assert.True(File.Exists($"trace_log_{n}[1].txt"));
            }
            // Both scenes quit once their last seed is written.
            Assert.True(Engine.QuitRequested);
        }

        // With the backend stand-in, the generator takes the level from the admin server and sends each
        // seed there with its statistics and its state packs, then removes its server entry and quits.
        [Fact]
        public void NetworkMode_TakesTheLevelFromTheServer_SendsSeedsStatisticsAndStates_RemovesItsServer()
        {
            Boot.StartBackend();
            Backend.BackendServer.AddAdminLevel(Level, ((TextAsset)Resources.Load($"GameData/lv{Level}/config", typeof(TextAsset))).text);
            WriteConfig();
            // The id written here is the one expected later in RemovedServers.
            File.WriteAllText("server_id.txt", "7");

            Engine.ThrowOnException = true;
            Boot.Start("TestGenerator");
            // Only quit is awaited; the uploads and the server removal must be done by then.
            RunUntil(() => Engine.QuitRequested);

            var seeds = Backend.BackendServer.FindAdminSeeds(Level);
            Assert.Equal(2, seeds.Count);
            foreach (var seed in seeds)
            {
                Assert.Equal(49, SeedConfig.deserializeSIDConfig(seed.Seed).primaryField.Count);
                var statistic = JsonConvert.DeserializeObject<m3core.v3.domain.request.RequestSeedStatistic>(seed.Statistic);
                Assert.Equal(seed.Id, statistic.seed_id);
                // The statistic's run count must equal the number of state packs stored with its
                // seed.
                Assert.Equal(statistic.run_count, seed.States.Count);
                Assert.Equal(7, JsonConvert.DeserializeObject<LTMementoPack>(seed.States[0]).list[0].sizeField.i);
            }
            Assert.Equal(new[] { 7 }, Backend.BackendServer.RemovedServers);
            // In network mode the local lv901 output folder does not remain after the run.
            Assert.False(Directory.Exists($"lv{Level}"));
        }

        // The folder a generator run writes (lv<id>/ with seeds/ and statistics/) is uploaded from the
        // editor: each seed, then its statistics under the seed's new id.
        [Fact]
        public void EditorUploadsTheSeedsAndStatisticsOfAGeneratorRunsFolder()
        {
            WriteConfig();
            Engine.ThrowOnException = true;
            Boot.Start("TestGeneratoNT");
            // The generator runs offline first to produce the folder the editor uploads.
            RunUntil(() => File.Exists($"lv{Level}/statistics/2.txt"));

            Boot.StartBackend();
            Boot.Start("LevelEditor");
            Engine.RunFrames(2);
            var editor = UnityEngine.Object.FindObjectOfType<m3core.v3.lt.LevelConstructor>();
            editor.levelIdForSeed.text = Level.ToString();
            editor.pathForSeedDResults.text = Path.Combine(_dir, $"lv{Level}");
            editor.loadLevelSIDResult();
            RunUntil(() => editor.statusSeedUpload.text == "upload complete 1");

            var seeds = Backend.BackendServer.FindAdminSeeds(Level);
            Assert.Equal(2, seeds.Count);
            for (int n = 1; n <= 2; n++)
            {
                // Seeds are matched by position, so the server must list them in upload order,
                // seed 1 first.
                Assert.Equal(File.ReadAllText($"lv{Level}/seeds/{n}.txt"), seeds[n - 1].Seed);
                string runs = File.ReadAllText($"lv{Level}/statistics/{n}.txt").Split('\n').First(l => l.StartsWith("Number Runs")).Split('=')[1];
                var statistic = JsonConvert.DeserializeObject<m3core.v3.domain.request.RequestSeedStatistic>(seeds[n - 1].Statistic);
                Assert.Equal(int.Parse(runs), statistic.run_count);
                Assert.Equal(seeds[n - 1].Id, statistic.seed_id);
            }
        }

        // A branch's state pack, written by the generator, opens in the editor's state viewer and
        // steps through the branch.
        [Fact]
        public void StatePackReplaysInTheEditorsStateViewer()
        {
            var job = new SeedGeneratorJob();
            // The job is run directly on the test thread, with no scene; the reads below depend on
            // ThreadFunction having finished its search.
            job.setConfig(new SGConfigItem { levelId = Level, limitation = 1, balance = new System.Collections.Generic.List<TuningStep> { Balance() }, strategyOfBot = new[] { "MATCH" } }, LoaderLevelDataFromResource.LoadLevel(Level, 0));
            job.ThreadFunction();
            // The seed folder name is read back from disk rather than assumed.
            string seed = Path.GetFileName(Directory.GetDirectories("states")[0]);
            int count = JsonConvert.DeserializeObject<LTMementoPack>(File.ReadAllText($"states/{seed}/1.txt")).list.Count;

            Engine.ThrowOnException = true;
            Boot.Start("LevelEditor");
            Engine.RunFrames(2);
            var viewer = UnityEngine.Object.FindObjectOfType<LTMementoController>();
            viewer.inptPathToConfigs.text = Path.Combine(_dir, "states");
            viewer.inptNumberSeed.text = seed;
            viewer.inptNumberBranch.text = "1";
            viewer.actionLoadConfig();
            // The count label shows the highest index, count - 1; a pack of 5 states shows 4.
            Assert.Equal((count - 1).ToString(), viewer.txtNumberMemento.text);
            Assert.Equal(49, UnityEngine.Object.FindObjectOfType<LTMementoView>().gridLayout.GetComponentsInChildren<CellView>().Length);
            // Stepping count + 1 times goes past the end, so the index must stop at the last
            // state.
            for (int i = 0; i < count + 1; i++)
                viewer.actionNextMemento();
            Assert.Equal((count - 1).ToString(), viewer.txtIndexMemento.text);
        }

        // The editor runs the generator's bot on the level it edits: each branch is a state pack that
        // the state viewer opens; stopped, the run ends before it writes its seed.
        [Fact]
        public void EditorsGeneratorTest_WritesStatePacksTheViewerOpens_StopEndsTheRun()
        {
            Engine.ThrowOnException = true;
            Boot.Start("LevelEditor");
            Engine.RunFrames(2);
            var creator = UnityEngine.Object.FindObjectOfType<m3core.v3.lt.LevelCreator>();
            creator.setLevelConfig(LoaderLevelDataFromResource.LoadLevel(Level, 0));
            creator.balancController.actionCreateConfig();
            creator.balancController.actionAddedConfig();

            creator.startTestConfigInGenerator();
            // At least two packs must exist so the stop lands partway through the run.
            RunUntil(() => Directory.Exists("states") && Directory.GetFiles(Directory.GetDirectories("states")[0]).Length >= 2);
            creator.stopTestInGenerator();
            string[] packs = Directory.GetFiles(Directory.GetDirectories("states")[0]);
            // 300 frames after the stop must add no further pack and write no seed.
            Engine.RunFrames(300);
            Assert.Equal(packs.Length, Directory.GetFiles(Directory.GetDirectories("states")[0]).Length);
            Assert.False(File.Exists("lv0/seeds/1.txt"));

            UnityEngine.Object.FindObjectOfType<LoadLevelStates>().actionLoadLevelStates(File.ReadAllText(packs[0]));
            Assert.Equal(49, UnityEngine.Object.FindObjectOfType<LTMementoView>().gridLayout.GetComponentsInChildren<CellView>().Length);
        }

        static string Board(CoreConfigurator configurator)
        {
            var field = configurator.core.field;
            // Row-major, i outer and j inner, the same order Stored sorts into; a box without an
            // element would throw here.
            return string.Join(",", Enumerable.Range(0, field.size.i).SelectMany(i => Enumerable.Range(0, field.size.j).Select(j => field.boxes[i, j].element.color)));
        }

        static string Load(LevelConfig level)
        {
            var configurator = new CoreConfigurator();
            configurator.loadPointerToConfig("GameData/configPath");
            // Cloning gives each load an unchanged config, so the same level can be loaded again
            // and again.
            configurator.loadLevelConfig(level.clone(), false);
            configurator.loop.restartGameLevel(true);
            return Board(configurator);
        }

        /// <summary>
        /// Sorted by i, then j, so the stored field lines up with Board's order.
        /// </summary>
        static string Stored(SeedConfig seed) => string.Join(",", seed.primaryField.OrderBy(e => e.position.i).ThenBy(e => e.position.j).Select(e => e.color));

        // A seed with balance steps is played as stored, the same board on every load; one without
        // them is generated afresh when the level loads.
        [Fact]
        public void SeedWithBalanceIsKeptAsStored_WithoutBalanceIsGeneratedAgain()
        {
            LevelConfig level = LoaderLevelDataFromResource.LoadLevel(1, 0);
            var generator = new CoreConfigurator();
            generator.loadPointerToConfig("GameData/configPath");
            level.seedConfig.balancing.Add(Balance());
            // Fills level.seedConfig.primaryField, which Stored then reads.
            generator.createFieldGenerator().generateSIDPrimaryField(level);
            string stored = Stored(level.seedConfig);

            Assert.Equal(stored, Load(level));
            // A second load must give the identical board.
            Assert.Equal(stored, Load(level));

            level.seedConfig.balancing.Clear();
            // Without balance steps a new board is generated; the check assumes a fresh board does
            // not match the stored one by chance.
            Assert.NotEqual(stored, Load(level));
        }
    }
}
