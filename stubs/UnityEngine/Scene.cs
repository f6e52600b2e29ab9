// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are built by code the host registers under the scene's name (stand-in-only RegisterBuilder), loaded and unloaded by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal int handle;
        internal Scene(int h) { handle = h; }
        SceneManager.SceneData Data => SceneManager.Data(handle);
        public string name => Data?.Name;
        public GameObject[] GetRootGameObjects() { int h = handle; return Engine.AllGameObjects().Where(g => g._scene == h && g._transform._parent == null).ToArray(); }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public bool Equals(Scene o) => handle == o.handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal sealed class SceneData { public int Handle; public string Name; }

        static readonly Dictionary<string, Action<Scene>> _builders = new Dictionary<string, Action<Scene>>();
        static readonly List<SceneData> _scenes = new List<SceneData>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> _pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static readonly List<AsyncOperation> _pendingUnloads = new List<AsyncOperation>();
        static int _nextHandle = 1, _active, _building;
        const int DontDestroyHandle = -1;

        // Stand-in-only: the code that builds a scene's objects, run when the scene of that name is loaded.
        // Objects it creates get Awake/OnEnable after it returns, as a loaded scene's objects do.
        public static void RegisterBuilder(string name, Action<Scene> build)
        {
            _builders[name] = build;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// Builds the scene at once, before this returns, where Unity loads it on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Load(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        // Completes on the next frame.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!_builders.ContainsKey(sceneName)) { NotInBuild(sceneName); return null; }
            var op = new AsyncOperation();
            _pending.Add((sceneName, mode, op));
            return op;
        }
        // The old synchronous unload: the scene's objects are gone when it returns.
        public static bool UnloadScene(string sceneName) => Unload(_scenes.LastOrDefault(s => s.Name == sceneName));
        public static bool UnloadScene(Scene scene) => Unload(Data(scene.handle));
        /// <summary>
        /// The objects are destroyed at once and only the operation waits a frame; unlike Unity,
        /// the last loaded scene may be unloaded too.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadAsync(UnloadScene(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadAsync(UnloadScene(scene));
        static AsyncOperation UnloadAsync(bool ok) { if (!ok) return null; var op = new AsyncOperation(); _pendingUnloads.Add(op); return op; }

        internal static SceneData Data(int handle) => handle == DontDestroyHandle ? new SceneData { Handle = handle, Name = "DontDestroyOnLoad" } : _scenes.FirstOrDefault(s => s.Handle == handle);
        internal static Scene GetSceneByHandle(int handle) => new Scene(handle);
        static int ActiveHandle()
        {
            if (_active == 0 || Data(_active) == null)
            {
                if (_scenes.Count == 0) _scenes.Add(new SceneData { Handle = _nextHandle++, Name = "Untitled" });
                _active = _scenes[0].Handle;
            }
            return _active;
        }
        internal static int SceneForNewObject() => _building != 0 ? _building : ActiveHandle();
        internal static void MoveToDontDestroy(GameObject root)
        {
            root._scene = DontDestroyHandle;
            foreach (var c in root.GetComponentsInChildren<Transform>(true)) c._gameObject._scene = DontDestroyHandle;
        }

        static void NotInBuild(string name) => Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");

        static bool Load(string name, LoadSceneMode mode)
        {
            if (!_builders.TryGetValue(name, out var build)) { NotInBuild(name); return false; }
            if (mode == LoadSceneMode.Single) foreach (var s in _scenes.ToList()) Unload(s);
            var data = new SceneData { Handle = _nextHandle++, Name = name };
            _scenes.Add(data);
            if (mode == LoadSceneMode.Single) _active = data.Handle;
            int prev = _building;
            Engine.BeginBuild();
            try
            {
                _building = data.Handle;
                build(new Scene(data.Handle));
            }
            catch (Exception e) { Engine.Report(e); }
            finally { _building = prev; Engine.EndBuild(); }
            return true;
        }

        static bool Unload(SceneData data)
        {
            if (data == null) return false;
            foreach (var root in new Scene(data.Handle).GetRootGameObjects()) Engine.DestroyNow(root);
            _scenes.Remove(data);
            if (_active == data.Handle) _active = _scenes.Count > 0 ? _scenes[0].Handle : 0;
            return true;
        }

        internal static void ProcessPending()
        {
            foreach (var op in _pendingUnloads.ToList()) { _pendingUnloads.Remove(op); op.Complete(); }
            foreach (var p in _pending.ToList())
            {
                if (!p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
                _pending.Remove(p);
                Load(p.name, p.mode);
                p.op.Complete();
            }
        }

        internal static void Reset()
        {
            _scenes.Clear(); _pending.Clear(); _pendingUnloads.Clear();
            _active = 0; _building = 0;
        }
    }
}
