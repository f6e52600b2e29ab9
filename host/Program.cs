using System.Diagnostics;
using System.Threading;
using Host.Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    // The start: registers the scenes, loads the first one and runs the frame loop.
    //   dotnet run --project host                    the game, from its Preloader scene
    //   dotnet run --project host -- <Scene>         another registered scene (GameTest)
    //   ... --frames N                               stop after N frames
    //   ... --cheats                                 the app settings enable cheats
    public static class Program
    {
        public static int Main(string[] args)
        {
            string first = Modules.App.Models.Types.Const.AppScenes.Preloader;
            int frames = int.MaxValue;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--frames" && i + 1 < args.Length) frames = int.Parse(args[++i]);
                else if (args[i] == "--cheats") AppScenes.IsCheatsEnabled = true;
                else first = args[i];
            }

            Register();
            SceneManager.LoadScene(first);

            // Frames follow the clock, as on a device.
            var clock = Stopwatch.StartNew();
            for (int frame = 0; frame < frames && !Engine.QuitRequested; frame++)
            {
                Engine.Tick();
                int ahead = (int)(frame * Engine.FrameStep * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
            return 0;
        }

        public static void Register()
        {
            AppScenes.Register();
            GameTestScene.Register();
        }
    }
}
