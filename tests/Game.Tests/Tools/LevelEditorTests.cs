using System;
using System.IO;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using Host;
using m3core.v3.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Const.Assets;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Setup;
using m3core.v3.impl;
using m3core.v3.lt;
using m3core.v3.type;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Tools
{
    // The level editor from its scene's start, driven through its controls as the designer uses them.
    public class LevelEditorTests : IDisposable
    {
        readonly string _dir = Directory.CreateTempSubdirectory("editor").FullName;

        public void Dispose()
        {
            Engine.ThrowOnException = false;
            Backend.BackendServer.Stop();
            Directory.Delete(_dir, true);
        }

        static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

        static void Type(InputField field, string text)
        {
            field.text = text;
            field.onEndEdit.Invoke(text);
        }

        // The rules engine runs on worker threads: each frame leaves them a moment of real time.
        static bool Run(Func<bool> condition, int frames = 3000)
        {
            for (int i = 0; i < frames && !condition(); i++)
            {
                Engine.Tick();
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        static bool PlayerTurn(GameContext game) => game.ModelScope.GameStateModel.State == GameStateType.Started
            && game.ModelScope.GameStateModel.Control == GameControlType.Player && game.ModelScope.TaskRegistryModel.RegisteredTasks.size == 1;

        static void Swipe(GameContext game, PVector2 from, PVector2 to)
        {
            var camera = Find<Camera>();
            Vector2 Screen(PVector2 c) => camera.WorldToScreenPoint(game.ModelScope.FieldModel.Stage.TransformPoint(game.ServiceScope.GridService.GetPosition(c)));
            EasyTouch.FeedTouchStart(Screen(from));
            Run(() => false, 1);
            EasyTouch.FeedTouchMove(Screen(to));
            Engine.Tick();
            EasyTouch.FeedTouchUp(Screen(to));
            Engine.Tick();
        }

        static Toggle Tab(string name) => Find<LevelConstructor>().transform.Find("Tabs/" + name).GetComponent<Toggle>();

        static LevelConstructor Start()
        {
            Engine.ThrowOnException = true;
            Boot.Start("LevelEditor");
            Engine.RunFrames(2);
            return Find<LevelConstructor>();
        }

        // A 5 x 6 level: a hidden corner tile, a bomb on a cell, a floor of two layers, 15 moves,
        // one balance step.
        static LevelConfig MakeLevel(LevelConstructor editor)
        {
            editor.width.value = 5;
            editor.height.value = 6;
            editor.createLevel();

            // The corner tile hidden; with Ctrl held, the entry tiles picked together and made
            // inputs; with Space held, the bottom row clicked in as spawn points.
            var mask = Find<LevelMaskMovement>();
            var tiles = Find<TileConstructor>();
            mask.tiles[0].editTile();
            tiles.toggleHideTile.isOn = true;
            tiles.multiSelection = true;
            foreach (int t in new[] { 1, 2, 3, 4, 5, 6 })
                mask.tiles[t].editTile();
            tiles.toggleInputTile.isOn = true;
            tiles.multiSelection = false;
            mask.isActiveSelectPointSloughing = true;
            for (int t = 24; t < 30; t++)
                mask.actionSelectPointSloughing(mask.tiles[t]);
            mask.isActiveSelectPointSloughing = false;

            Tab("DesignTab").isOn = true;
            var design = Find<DesignConstructor>();
            var cell = design.grid[7];
            GameObject.Find("JEWEL 2").GetComponent<Toggle>().isOn = true;
            Find<ElementConstructor>().boosterBomb.isOn = true;
            design.setElementSlot(cell);

            Tab("FloorTab").isOn = true;
            var floors = Find<SubstrateField>();
            floors.configurationSubstrate(floors.list[7]);
            var floor = Find<SubstrateConstructor>();
            floor.numeric.incValue();
            floor.numeric.incValue();
            Type(floor.numeric.textValue, floor.numeric.textValue.text);

            Tab("TargetTab").isOn = true;
            var target = Find<TargetConstructor>();
            target.toggleHS.isOn = true;
            Type(target.inputHightScore, "1000");
            Type(target.numberSteps, "15");
            Type(target.scoreStar1, "500");

            var balance = Find<BalanceController>();
            balance.actionCreateConfig();
            balance.actionAddedConfig();
            return editor.levelCreator.levelConfig;
        }

        [Fact]
        public void DesignerMakesSavesReopensTestPlaysAndSeedsALevel()
        {
            var editor = Start();
            var level = MakeLevel(editor);
            Assert.Equal(5, level.sizeField.i);
            Assert.Equal(6, level.sizeField.j);
            Assert.Equal(TypeTile.HIDE, level.maskMoveField[0].typeTile);
            Assert.Equal(TypeTile.INPUT, level.maskMoveField[6].typeTile);
            Assert.Equal(6, level.pointSoughing.Count);
            Assert.Contains(level.levelDesign, e => e.position.i == 1 && e.position.j == 1 && e.power == TypePower.BOOSTER_BOMB_3x3);
            Assert.Contains(level.substrateDesign, s => s.position.i == 1 && s.position.j == 1 && s.number == 2);
            Assert.Equal(15, level.levelTarget.limitation.baseValue);
            Assert.Equal(TypeTarget.HIGHT_SCORE, level.levelTarget.type);
            Assert.Equal(1000, level.levelTarget.findSetting(TypeTrSetting.SCORE).needToCollected);
            Assert.Equal(500, level.levelTarget.stars[0].numberPoints);

            // Saved as the LevelConfig JSON the game loads, and opened again.
            editor.pathLevelConfig.text = Path.Combine(_dir, "config.txt");
            editor.saveLevel();
            string saved = File.ReadAllText(editor.pathLevelConfig.text);
            Assert.Single(LevelConfig.deserializeLevelConfig(saved).seedConfig.balancing);
            editor.createLevel();
            editor.loadLevel();
            Assert.Equal(saved.Trim(), editor.levelCreator.serializeLevelConfig());
            Assert.Equal(30, Find<LevelMaskMovement>().tiles.Count);

            // Test-played through the game engine: the player panel counts the moves.
            editor.levelCreator.testConfig();
            Assert.True(Engine.RunUntil(() => editor.levelCreator.poolManager.IsPreloaded, 600));
            // The two-layer floor breaks at one layer left and then at none: both effects are pooled.
            var pools = editor.levelCreator.poolManager;
            pools.Despawn(Assert.IsType<Transform>(pools.Spawn(PrefabLibrary.Base1Crash, null, true)));
            editor.levelCreator.restartTest();
            var game = (GameContext)typeof(GameBootstrap).GetField("_gameContext", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor.levelCreator.gameBootstrap);
            Assert.True(Run(() => PlayerTurn(game)));
            Assert.True(editor.levelCreator.playerPanel.gameObject.activeSelf);
            Assert.Equal("0 : 15", editor.levelCreator.playerPanel.steps.text);
            // One swap, swiped on the board as the player does.
            var step = game.ModelScope.HandlingModel.HandlingPossibleMatches.First();
            var from = step.actionElements.parent.position;
            Swipe(game, from, game.ServiceScope.CoreProviderService.GetElement(from, step.actionDirection).position);
            Assert.True(Run(() => PlayerTurn(game)));
            Assert.Equal("1 : 14", editor.levelCreator.playerPanel.steps.text);
            Assert.Single(editor.levelCreator.playerPanel.settings);
            editor.levelCreator.endTest();
            Engine.RunFrames(2);
            Assert.True(editor.levelCreator.mainPanel.activeSelf);

            // Five seeds: a start field of the level's 29 shown tiles each.
            editor.pathForSID.text = Path.Combine(_dir, "seeds");
            editor.generateSID();
            var seeds = Directory.GetFiles(editor.pathForSID.text).Select(f => SeedConfig.deserializeSIDConfig(File.ReadAllText(f))).ToList();
            Assert.Equal(5, seeds.Count);
            Assert.All(seeds, s => Assert.Equal(29, s.primaryField.Count));
        }

        // A goal count field the designer clears counts as 0: a recipe item's, a grab item's and
        // the floor's.
        [Fact]
        public void TargetCounts_AClearedFieldCountsAsZero()
        {
            Start().createLevel();
            Tab("TargetTab").isOn = true;
            var target = Find<TargetConstructor>();
            target.toggleRecipe.isOn = true;
            var item = target.components.Single();
            item.changeNeedToCollect("5");
            item.changeNeedToCollect("");
            Assert.Equal(0, item.setting.needToCollected);
            target.toggleRS.isOn = true;
            var grab = target.grabComponents.Single();
            grab.changeNeedToCollect("5");
            grab.changeNeedToCollect("");
            Assert.Equal(0, grab.setting.needToCollected);
            target.toggleCF.isOn = true;
            Type(target.numberFloor, "4");
            Type(target.numberFloor, "");
            Assert.Equal(0, target.target.findSetting(TypeTrSetting.FLOOR).needToCollected);
        }

        // The editor's server buttons against the admin server stand-in, which holds the shipped
        // levels 1 to 15 as the host puts them there.
        [Fact]
        public void ServerButtons_LevelUpLoadAndUpdate_SeedUpGetAndTest_SeedsOfServerLevels()
        {
            Boot.StartBackend();
            var editor = Start();
            MakeLevel(editor);
            editor.fieldLevelID.text = "40";
            editor.uploadLevelConfigToServer();
            Assert.True(Run(() => editor.statusLabel.text == "status : Success\nID Level = 16"));

            // Loaded back with its record id, changed and updated, loaded again with the change.
            editor.createLevel();
            editor.loadLevelConfigFromServer();
            Assert.True(Run(() => editor.statusLabel.text == "status : Success!"));
            Assert.Equal("16", editor.fieldID.text);
            Assert.Equal(TypeTile.HIDE, editor.levelCreator.levelConfig.maskMoveField[0].typeTile);
            Type(Find<TargetConstructor>().numberSteps, "20");
            editor.updateLevelConfigServer();
            Assert.True(Run(() => editor.statusLabel.text == "status : Success!"));
            editor.createLevel();
            editor.loadLevelConfigFromServer();
            Assert.True(Run(() => editor.statusLabel.text == "status : Success!"));
            Assert.Equal(20, editor.levelCreator.levelConfig.levelTarget.limitation.baseValue);

            // The seed of a test play uploaded, got back by its id and test-played again.
            editor.levelCreator.testConfig();
            Assert.True(Engine.RunUntil(() => editor.levelCreator.poolManager.IsPreloaded, 600));
            editor.levelCreator.restartTest();
            Assert.True(Run(() => editor.levelCreator.playerPanel.steps.text == "0 : 20"));
            editor.levelCreator.endTest();
            string field = Newtonsoft.Json.JsonConvert.SerializeObject(editor.levelCreator.runtimeConfig.seedConfig.primaryField);
            editor.uploadSeedConfigToServer();
            Assert.True(Run(() => editor.statusLabel.text == "status : Success\nSeed Level = 1"));
            editor.seedIdOnServer.text = "1";
            editor.levelCreator.runtimeConfig = null;
            editor.testSeedFromServer();
            Assert.True(Run(() => editor.statusGetSeed.text == "get seed 1\n complete"));
            Assert.Equal(field, Newtonsoft.Json.JsonConvert.SerializeObject(editor.levelCreator.runtimeConfig.seedConfig.primaryField));
            Assert.True(editor.levelCreator.playerPanel.gameObject.activeSelf);
            editor.levelCreator.endTest();

            // The seeds of server levels 1 and 2 saved to a folder as <level id>.txt.
            editor.levelIdForSeed.text = "1,2";
            editor.pathForSeedDResults.text = _dir;
            editor.saveSeedConfigToFolder();
            Assert.True(Run(() => File.Exists(Path.Combine(_dir, "2.txt"))));
            Assert.Equal(m3core.v3.game.LoaderLevelDataFromResource.LoadLevel(1, 0).seedConfig.serializeSIDConfig(), File.ReadAllText(Path.Combine(_dir, "1.txt")).Trim());

            // Seeds generated for server levels 1 to 30: the server holds 1 to 15.
            editor.uploadLevelsFromServer();
            Assert.True(Run(() => editor.statusLabel.text == "status : Success!", 20000));
            for (int level = 1; level <= 30; level++)
                Assert.Equal(level <= 15 ? 1 : 0, Backend.BackendServer.FindAdminSeeds(level).Count);
            var seed = SeedConfig.deserializeSIDConfig(Backend.BackendServer.FindAdminSeeds(3)[0].Seed);
            Assert.Equal(m3core.v3.game.LoaderLevelDataFromResource.LoadLevel(3, 0).sizeField.i * m3core.v3.game.LoaderLevelDataFromResource.LoadLevel(3, 0).sizeField.j, seed.primaryField.Count);
        }

        // A project saved as the game's level folder (config and target) opens again with its
        // balance steps in the panel, saves the same again, and the game's core plays it.
        [Fact]
        public void ProjectFolderOpensAgainUnchangedAndPlaysInTheCore()
        {
            var editor = Start();
            MakeLevel(editor);
            var balance = Find<BalanceController>();
            balance.actionCreateConfig();
            Type(balance.inptNumberStep, "5");
            balance.actionAddedConfig();

            // A folder given without a final separator.
            editor.pathLevelProject.text = Path.Combine(_dir, "lv77");
            string folder = editor.pathLevelProject.text + "/";
            editor.saveProject();
            string config = File.ReadAllText(folder + "config.txt");

            editor.createLevel();
            editor.loadProject();
            Engine.RunFrames(1);
            Assert.Equal(2, balance.balanceItems.Count);
            editor.saveProject();
            Assert.Equal(config, File.ReadAllText(folder + "config.txt"));
            // The opened project's level file is the one Save level writes, with an edit of the
            // balance step the panel shows.
            Type(balance.inptNumberMatches, "7");
            editor.saveLevel();
            Assert.Equal(7, LevelConfig.deserializeLevelConfig(File.ReadAllText(folder + "config.txt")).seedConfig.balancing[0].numberMatches);

            LevelConfig level = LevelConfig.deserializeLevelConfig(config);
            Assert.Equal(new[] { 0, 5 }, level.seedConfig.balancing.Select(b => b.numberStep));
            Assert.Equal(Newtonsoft.Json.JsonConvert.SerializeObject(level.levelTarget), File.ReadAllText(folder + "target.txt").Trim());
            var core = new m3core.v3.game.CoreConfigurator();
            core.loadPointerToConfig("GameData/configPath");
            core.loadLevelConfig(level, false);
            core.loop.restartGameLevel(true);
            Assert.Null(core.core.field.boxes[0, 0]?.element);
            Assert.Equal(TypePower.BOOSTER_BOMB_3x3, core.core.field.boxes[1, 1].element.power);
            Assert.Equal(2, core.core.field.boxes[1, 1].substrate.numberLayer);
        }
    }
}
