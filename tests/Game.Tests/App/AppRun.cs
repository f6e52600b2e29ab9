using System;
using System.IO;
using System.Linq;
using Common.Tools.Singleton;
using Modules.App.Domain;
using Modules.App.Services.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests.App
{
    // Starts the game as the host does (its Preloader scene), with its own data folder, and steps frames.
    static class AppRun
    {
        public static Modules.App.Context.AppContext Context => MonoSingleton<Modules.App.Context.AppContext>.Instance;
        public static UIManager UI => Context.UIManager;
        public static Player Player => Context.PlayerModel.CurrentPlayer;

        public static string NewDataFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-app-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Boots the game and runs it until the menu shows.
        public static void Start(string dataFolder = null)
        {
            Application.persistentDataPath = dataFolder ?? NewDataFolder();
            Host.Boot.Start("Game");
            Until(() => Context != null && Context.AppRoot != null && Context.UIManager != null && UI.CurrentWindow == UI.MenuWindow);
        }

        // Menu → Play → the map.
        public static void ToMap()
        {
            UI.MenuWindow.OnButtonPlayClick();
            Until(() => UI.CurrentWindow == UI.MapWindow && UI.MapWindow.gameObject.activeSelf);
        }

        // Menu → map → level 1 (or the given level, unlocked first) → Play: the round, up to the player's first turn.
        public static Game.Tests.InGame.InGameHarness ToRound(int level = 1)
        {
            Start();
            Player.LastUnlockLevel = level;
            ToMap();
            UI.MapWindow.MapLevelNodesPath.GetLevelOfNumber(level).OnClick();
            UI.LevelTargetNormalPopup.OnButtonPlayClick();
            Until(() => UI.CurrentWindow == UI.InGameWindow && Context.GameController.GameProxy != null);
            var bootstrap = Context.GameController.GetComponentInChildren<Modules.Game.Core.Setup.GameBootstrap>(true);
            var round = new Game.Tests.InGame.InGameHarness
            {
                Context = (Modules.Game.Core.Context.GameContext)typeof(Modules.Game.Core.Setup.GameBootstrap)
                    .GetField("_gameContext", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bootstrap),
                Camera = Context.StateManager.InGameState.GetComponentInChildren<Camera>(true)
            };
            Until(() => round.IsPlayerTurn);
            return round;
        }

        public static m3core.v3.api.ITarget Target => Context.GameController.CoreConfigurator.core.target;

        // The start board's own matches may already score (even past the goal): a lose test needs a goal out of reach.
        public static void GoalOutOfReach()
        {
            var score = Target.findSetting(m3core.v3.type.TypeTrSetting.SCORE);
            score.needToCollected = int.MaxValue / 2;
            score.collected = score.collected;
            Target.complete = false;
        }

        // Plays one possible swap; a swap the board has just made stale is undone, so it tries again.
        public static void PlayAMove(Game.Tests.InGame.InGameHarness round)
        {
            var limitation = Target.limitation;
            for (int attempt = 0; attempt < 3; attempt++)
            {
                Until(() => round.IsPlayerTurn);
                Seconds(0.2f);
                int before = limitation.currentValue;
                var (from, to) = round.PossibleSwap();
                round.Swipe(from, to);
                if (Engine.RunUntil(() => limitation.currentValue != before, 120))
                    return;
            }
            Assert.Fail("no move was played");
        }

        public static void Until(Func<bool> condition, int frames = 1800)
        {
            bool reached = false;
            for (int i = 0; i < frames && !(reached = condition()); i++)
            {
                Engine.Tick();
                // The rules engine runs on worker threads: each frame leaves them a moment.
                System.Threading.Thread.Sleep(1);
            }
            Assert.True(reached, "condition not reached in " + frames + " frames; window " + (Context?.AppRoot != null && UI != null ? UI.CurrentWindow?.name : "-") + "; log:\n" + string.Join("\n", Debug.Lines.TakeLast(15)) + string.Join("\n", Engine.Exceptions));
            Assert.Empty(Engine.Exceptions);
        }

        public static void Seconds(float seconds)
        {
            float end = Time.time + seconds;
            Until(() => Time.time >= end, (int)(seconds / Engine.FrameStep) + 10);
        }

        // Lets the rounds' worker threads finish and their results come back before the next test boots.
        public static void Drain()
        {
            for (int i = 0; i < 30; i++)
            {
                System.Threading.Thread.Sleep(5);
                Engine.Tick();
            }
        }

        public static bool Shows(Modules.UI.Base.UIScreenView view) => view.gameObject.activeSelf;
    }
}
