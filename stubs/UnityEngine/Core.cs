// Stand-in for UnityEngine (Unity engine): Time, Debug (to standard output), Application, Screen, Input, Random, Resources, TextAsset and PlayerPrefs, run headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unity smooths this over recent frames; here it is simply the last deltaTime.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale; unscaledDeltaTime = step;
            // realtimeSinceStartup counts the same fixed steps as the game clock, not wall time as
            // in Unity: ten Advance(0.02f) calls give 0.2 however long they really took.
            time += deltaTime; unscaledTime += step; realtimeSinceStartup += step;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        // Every line logged, for tests to read; also written to standard output.
        public static readonly List<string> Lines = new List<string>();
        static void Write(LogType type, string text)
        {
            string line = type == LogType.Log ? text : type + ": " + text;
            lock (Lines) Lines.Add(line);
            Console.WriteLine(line);
        }
        static string Str(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Write(LogType.Log, Str(message));
        public static void LogWarning(object message) => Write(LogType.Warning, Str(message));
        public static void LogError(object message) => Write(LogType.Error, Str(message));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString());
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Str(message)); }
        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18 }

    public static class Application
    {
        static string _persistent;
        // A writable folder of the stand-in's own (host and tests may point it elsewhere).
        public static string persistentDataPath
        {
            get { if (_persistent == null) { _persistent = Path.Combine(Path.GetTempPath(), "game-persistent"); } Directory.CreateDirectory(_persistent); return _persistent; }
            set => _persistent = value;
        }
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        // The backend setting: without GAME_BACKEND_URL the game sees no network.
        public static NetworkReachability internetReachability =>
            string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_BACKEND_URL")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0";
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("Application.OpenURL: " + url); }
        /// <summary>
        /// Unity closes the player here; this only logs and sets Engine.QuitRequested.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        // Portrait phone by default; the host may set another size.
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B = 98, C = 99, D = 100, E = 101, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, Mouse0 = 323 }

    public static class Input
    {
        // Keys the host or a test presses: down for one frame (the frame after Press), up on the frame after Release.
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> _down = new Dictionary<KeyCode, int>(), _up = new Dictionary<KeyCode, int>();
        public static void PressKey(KeyCode k) { _held.Add(k); _down[k] = Time.frameCount + 1; }
        public static void ReleaseKey(KeyCode k) { _held.Remove(k); _up[k] = Time.frameCount + 1; }
        public static bool GetKeyDown(KeyCode k) => _down.TryGetValue(k, out int f) && f == Time.frameCount;
        public static bool GetKeyUp(KeyCode k) => _up.TryGetValue(k, out int f) && f == Time.frameCount;
        internal static void Reset() { _held.Clear(); _down.Clear(); _up.Clear(); }
        public static Vector3 acceleration { get; set; }
    }

    public static class Random
    {
        static System.Random _rng = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : _rng.Next(min, max);
        /// <summary>
        /// Unity's float Range can return max itself; this one stays just below it, since
        /// NextDouble is always under 1.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_rng.NextDouble() * (max - min);
        public static Vector3 onUnitSphere
        {
            get
            {
                // Marsaglia's method: uniform on the sphere.
                double x1, x2, s;
                do { x1 = _rng.NextDouble() * 2 - 1; x2 = _rng.NextDouble() * 2 - 1; s = x1 * x1 + x2 * x2; } while (s >= 1 || s == 0);
                double k = 2 * Math.Sqrt(1 - s);
                return new Vector3((float)(x1 * k), (float)(x2 * k), (float)(1 - 2 * s));
            }
        }
    }

    public class TextAsset : Object
    {
        readonly string _text;
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _text = text; _bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; _text = System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        public string text => _text;
        public byte[] bytes => _bytes;
        public override string ToString() => _text;
    }

    public static class Resources
    {
        // The folder Unity's Resources paths map to: <output>/Resources (the game copies src/Resources there).
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> _registered = new Dictionary<string, Object>();
        // Stand-in-only: an asset (e.g. a code-built prefab) the host makes loadable under a path.
        public static void Register(string path, Object asset) => _registered[path] = asset;

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (_registered.TryGetValue(path, out var reg) && type.IsInstanceOfType(reg)) return reg;
            string file = FindFile(path);
            if (type == typeof(TextAsset))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (file == null) return null;
            // Art and sounds are blank placeholders.
            if (type == typeof(Sprite)) return new Sprite { name = Path.GetFileNameWithoutExtension(file) };
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
            if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            // Any other type, such as a GameObject prefab or a Material, gives null unless
            // registered, where Unity would load the asset.
            return null;
        }
        static string FindFile(string path)
        {
            string full = Path.Combine(Root, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            // For Sprite, Texture and AudioClip any file with the stem will do, the first by name
            // when several match, so a text file gives a blank sprite; Unity gives null when the
            // asset at the path is of another type.
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
        }
        /// <summary>
        /// Already done when returned; Unity's unload runs asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this process's memory and are lost when it ends; Unity writes them
        /// to storage and keeps them between runs.
        /// </summary>
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => _values[key] = value;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => _values[key] = value;
        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteKey(string key) => _values.Remove(key);
    }
}
