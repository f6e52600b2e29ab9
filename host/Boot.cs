using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
    // Boot and frame stepping, shared by the program and the tests.
    public static class Boot
    {
        // Starts a mode: clears the engine stand-in, then runs the mode's start (it registers its scenes and loads the first).
        public static void Start(string mode)
        {
            if (!Modes.All.TryGetValue(mode, out var start)) throw new ArgumentException("unknown mode: " + mode);
            Engine.Reset();
            start();
        }

        // Starts the backend stand-in on this machine (GAME_BACKEND_URL then points the game at it) and puts
        // the shipped levels (GameData/lv<N>/config) in its admin store, as the studio's server holds them.
        public static string StartBackend()
        {
            string url = Backend.BackendServer.Start();
            for (int n = 1; Resources.Load("GameData/lv" + n + "/config", typeof(TextAsset)) is TextAsset level; n++)
                Backend.BackendServer.AddAdminLevel(n, level.text);
            return url;
        }

        // Runs the frame loop until Application.Quit, or for the given number of frames (as fast as it can).
        // With no frame count the frames are paced to the engine's frame step in real time.
        public static void Run(int? frames = null)
        {
            var clock = Stopwatch.StartNew();
            for (long n = 0; !Engine.QuitRequested && (frames == null || n < frames); n++)
            {
                Engine.Tick();
                if (frames == null)
                {
                    var ahead = TimeSpan.FromSeconds((n + 1) * Engine.FrameStep) - clock.Elapsed;
                    if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
                }
            }
        }
    }
}
