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

        public static void Until(Func<bool> condition, int frames = 1800)
        {
            bool reached = Engine.RunUntil(condition, frames);
            Assert.True(reached, "condition not reached in " + frames + " frames; log:\n" + string.Join("\n", Debug.Lines.TakeLast(15)) + string.Join("\n", Engine.Exceptions));
            Assert.Empty(Engine.Exceptions);
        }

        public static void Seconds(float seconds)
        {
            Engine.RunFrames((int)(seconds / Engine.FrameStep) + 1);
            Assert.Empty(Engine.Exceptions);
        }

        public static bool Shows(Modules.UI.Base.UIScreenView view) => view.gameObject.activeSelf;
    }
}
