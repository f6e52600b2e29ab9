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
        const int Level = 901;
        readonly string _dir = Directory.CreateTempSubdirectory("seeds").FullName;
        readonly string _cwd = Directory.GetCurrentDirectory();

        public SeedGeneratorTests()
        {
            // Level 1 with two moves, so that every branch the bot plays out is short.
            LevelConfig level = LoaderLevelDataFromResource.LoadLevel(1, 0);
            level.levelTarget.limitation.baseValue = 2;
            Resources.Register($"GameData/lv{Level}/config", new TextAsset(level.serializeLevelConfig()));
            Directory.SetCurrentDirectory(_dir);
        }

        public void Dispose()
        {
            Engine.ThrowOnException = false;
            Directory.SetCurrentDirectory(_cwd);
            Directory.Delete(_dir, true);
        }

        static TuningStep Balance() => new TuningStep { colourBalance = new[] { 10, 10, 10, 10, 10, 0, 0 } };

        [Theory]
        [InlineData("TestGenerator")]
        [InlineData("TestGeneratoNT")]
        public void GeneratorExploresALevelAndWritesItsSeeds(string scene)
        {
            var config = new SGConfigItem { levelId = Level, numberSeeds = 2, limitation = 1, balance = new System.Collections.Generic.List<TuningStep> { Balance() }, strategyOfBot = new[] { "COMBO", "MATCH" } };
            File.WriteAllText("config.txt", JsonConvert.SerializeObject(config));

            Engine.ThrowOnException = true;
            Boot.Start(scene);
            var clock = Stopwatch.StartNew();
            string last = $"lv{Level}/statistics/2.txt";
            while (!Engine.QuitRequested && !File.Exists(last) && clock.Elapsed < TimeSpan.FromSeconds(60))
            {
                Engine.Tick();
                System.Threading.Thread.Sleep(1);
            }
            Engine.RunFrames(2);

            for (int n = 1; n <= 2; n++)
            {
                SeedConfig seed = SeedConfig.deserializeSIDConfig(File.ReadAllText($"lv{Level}/seeds/{n}.txt"));
                Assert.Equal(49, seed.primaryField.Count);
                Assert.Single(seed.balancing);
                string statistics = File.ReadAllText($"lv{Level}/statistics/{n}.txt");
                int runs = int.Parse(statistics.Split('\n').First(l => l.StartsWith("Number Runs")).Split('=')[1]);
                Assert.True(runs > 0);
                // One state pack per explored branch, opening on the board the search started from.
                var packs = Directory.GetFiles($"states/{n}");
                Assert.Equal(runs, packs.Length);
                LTMementoPack pack = JsonConvert.DeserializeObject<LTMementoPack>(File.ReadAllText(packs[0]));
                Assert.Equal(7, pack.list[0].sizeField.i);
                Assert.True(File.Exists($"trace_log_{n}[1].txt"));
            }
            // The thread scene quits once its last seed is written.
            Assert.Equal(scene == "TestGenerator", Engine.QuitRequested);
        }

        // A branch's state pack, written by the generator, opens in the editor's state viewer and
        // steps through the branch.
        [Fact]
        public void StatePackReplaysInTheEditorsStateViewer()
        {
            var job = new SeedGeneratorJob();
            job.setConfig(new SGConfigItem { levelId = Level, limitation = 1, balance = new System.Collections.Generic.List<TuningStep> { Balance() }, strategyOfBot = new[] { "MATCH" } }, LoaderLevelDataFromResource.LoadLevel(Level, 0));
            job.ThreadFunction();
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
            Assert.Equal((count - 1).ToString(), viewer.txtNumberMemento.text);
            Assert.Equal(49, UnityEngine.Object.FindObjectOfType<LTMementoView>().gridLayout.GetComponentsInChildren<CellView>().Length);
            for (int i = 0; i < count + 1; i++)
                viewer.actionNextMemento();
            Assert.Equal((count - 1).ToString(), viewer.txtIndexMemento.text);
        }

        static string Board(CoreConfigurator configurator)
        {
            var field = configurator.core.field;
            return string.Join(",", Enumerable.Range(0, field.size.i).SelectMany(i => Enumerable.Range(0, field.size.j).Select(j => field.boxes[i, j].element.color)));
        }

        static string Load(LevelConfig level)
        {
            var configurator = new CoreConfigurator();
            configurator.loadPointerToConfig("GameData/configPath");
            configurator.loadLevelConfig(level.clone(), false);
            configurator.loop.restartGameLevel(true);
            return Board(configurator);
        }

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
            generator.createFieldGenerator().generateSIDPrimaryField(level);
            string stored = Stored(level.seedConfig);

            Assert.Equal(stored, Load(level));
            Assert.Equal(stored, Load(level));

            level.seedConfig.balancing.Clear();
            Assert.NotEqual(stored, Load(level));
        }
    }
}
