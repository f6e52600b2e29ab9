// Stand-in for UnityEngine (Unity engine): the old WWW download class, Caching and AssetBundle. Requests go out with System.Net.Http only when GAME_BACKEND_URL is set (to that address); otherwise they fail at once as with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient Http = new HttpClient();
        volatile bool _done;
        byte[] _bytes = new byte[0];
        string _error;

        public WWW(string url) : this(url, null) { }
        WWW(string url, Action onSuccess)
        {
            this.url = url;
            if (url.StartsWith("jar:file://") || url.StartsWith("file://")) { ReadLocal(url); return; }
            var target = Rewrite(url);
            if (target == null) { Finish(null, "Cannot resolve destination host"); return; }
            Task.Run(async () =>
            {
                try
                {
                    using var resp = await Http.GetAsync(target);
                    var body = await resp.Content.ReadAsByteArrayAsync();
                    if (resp.IsSuccessStatusCode) { onSuccess?.Invoke(); Finish(body, null); }
                    else Finish(body, (int)resp.StatusCode + " " + resp.ReasonPhrase);
                }
                catch (Exception e) { Finish(null, e.Message); }
            });
        }

        // The code's fixed hosts (under .example) are pointed at GAME_BACKEND_URL; with no setting there is no network.
        internal static Uri Rewrite(string url)
        {
            var backend = Environment.GetEnvironmentVariable("GAME_BACKEND_URL");
            if (string.IsNullOrEmpty(backend) || !Uri.TryCreate(url, UriKind.Absolute, out var u)) return null;
            if (!u.Host.EndsWith(".example")) return null;
            var b = new Uri(backend.TrimEnd('/') + "/");
            return new Uri(b, u.PathAndQuery.TrimStart('/'));
        }

        void ReadLocal(string url)
        {
            string path = url.StartsWith("jar:file://") ? url.Substring("jar:file://".Length) : url.Substring("file://".Length);
            int bang = path.IndexOf("!/assets/", StringComparison.Ordinal);
            // An Android package's assets folder is the streaming assets folder.
            if (bang >= 0) path = Path.Combine(Application.streamingAssetsPath, path.Substring(bang + "!/assets/".Length));
            if (File.Exists(path)) Finish(File.ReadAllBytes(path), null);
            else Finish(new byte[0], "Couldn't open file " + path);
        }

        void Finish(byte[] bytes, string error) { _bytes = bytes ?? new byte[0]; _error = error; _done = true; }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            if (Caching.Has(url, version) && Caching.Get(url, version) is byte[] cached) { var w = new WWW("file://") { url = url }; w.Finish(cached, null); return w; }
            WWW www = null;
            www = new WWW(url, () => Caching.Put(url, version, www));
            return www;
        }

        public string url { get; private set; }
        public bool isDone => _done;
        public override bool keepWaiting => !_done;
        /// <summary>
        /// Progress stays 0 until the request ends and then becomes 1. Unity's WWW reports the
        /// fraction downloaded so far.
        /// </summary>
        public float progress => _done ? 1f : 0f;
        public string error => _done ? _error : null;
        public byte[] bytes => _done ? _bytes : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public AssetBundle assetBundle => _done && _error == null && _bytes.Length > 0 ? new AssetBundle(_bytes) { name = Path.GetFileName(url) } : null;
        /// <summary>
        /// Dispose does nothing here, while Unity's WWW aborts a request still running and frees
        /// its data.
        /// </summary>
        public void Dispose() { }
    }

    public static class Caching
    {
        /// <summary>
        /// The cache is an in-memory dictionary keyed by url and version, so nothing in it outlives
        /// the process. Unity keeps its cache on disk.
        /// </summary>
        static readonly Dictionary<(string, int), WWW> _cache = new Dictionary<(string, int), WWW>();
        internal static bool Has(string url, int version) => _cache.ContainsKey((url, version));
        internal static byte[] Get(string url, int version) => _cache[(url, version)].bytes;
        internal static void Put(string url, int version, WWW www) { lock (_cache) _cache[(url, version)] = www; }
        public static bool IsVersionCached(string url, int version) => Has(url, version);
        public static bool CleanCache() { lock (_cache) _cache.Clear(); return true; }
    }

    // A downloaded bundle keeps its bytes; its assets are those added to it (Unity's packed format is not read).
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        public byte[] Bytes { get; }
        internal AssetBundle(byte[] bytes) { Bytes = bytes; }
        public void Add(string assetName, Object asset) => _assets[assetName] = asset;
        public bool Contains(string assetName) => _assets.ContainsKey(assetName);
        public T LoadAsset<T>(string assetName) where T : Object => _assets.TryGetValue(assetName, out var a) ? a as T : null;
        public T[] LoadAllAssets<T>() where T : Object { var r = new List<T>(); foreach (var a in _assets.Values) if (a is T t) r.Add(t); return r.ToArray(); }
        public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects) foreach (var a in _assets.Values) Destroy(a); _assets.Clear(); }
    }
}
