using System;
using System.Globalization;

namespace Host
{
    // The start: registers the scenes, loads the first one and runs the frame loop.
    // Usage: Host <mode> [--frames N] [--cheats] [--backend]   (modes: see Modes.cs; one file per mode under Scenes/)
    public static class Program
    {
        public static int Main(string[] args)
        {
            string mode = null;
            int? frames = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--frames" && i + 1 < args.Length) frames = int.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (args[i] == "--cheats") Scenes.AppScenes.IsCheatsEnabled = true;
                else if (args[i] == "--backend") Console.WriteLine("backend stand-in at " + Boot.StartBackend());
                else if (mode == null) mode = args[i];
                else { Console.Error.WriteLine("unknown argument: " + args[i]); return 2; }
            }
            mode ??= Modes.Default;
            if (mode == null || !Modes.All.ContainsKey(mode))
            {
                Console.Error.WriteLine("usage: Host <mode> [--frames N] [--cheats] [--backend]; modes: " + string.Join(", ", Modes.All.Keys));
                return 2;
            }
            Boot.Start(mode);
            Boot.Run(frames);
            return 0;
        }
    }
}
