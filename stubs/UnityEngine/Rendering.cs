// Stand-in for UnityEngine (Unity engine): Camera (screen/viewport/world mapping), renderers, materials, meshes, particles, animators and gizmos; they hold their values, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // Stand-in choice: cameras are orthographic unless told otherwise (the game is 2D).
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        float? _aspect;
        Matrix4x4? _projection;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect { get => _aspect ?? (float)pixelWidth / pixelHeight; set => _aspect = value; }
        public void ResetAspect() => _aspect = null;
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (_projection.HasValue) return _projection.Value;
                if (orthographic) return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                var m = Matrix4x4.zero; float f = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
                m[0, 0] = f / aspect; m[1, 1] = f; m[2, 2] = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
                m[2, 3] = -2 * farClipPlane * nearClipPlane / (farClipPlane - nearClipPlane); m[3, 2] = -1;
                return m;
            }
            set => _projection = value;
        }
        public void ResetProjectionMatrix() => _projection = null;

        public static Camera main => Engine.FindAll(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.gameObject.tag == "MainCamera" ? 0 : 1).FirstOrDefault();

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            var local = new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3(local.x / (2 * h * aspect) + 0.5f, local.y / (2 * h) + 0.5f, local.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Ray ScreenPointToRay(Vector3 s)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
            var near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        readonly HashSet<string> _keywords = new HashSet<string>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source._props) _props[p.Key] = p.Value; _keywords.UnionWith(source._keywords); }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public bool HasProperty(string name) => _props.ContainsKey(name) || name == "_Color" || name == "_MainTex";
        public void SetColor(string name, Color value) => _props[name] = value;
        public Color GetColor(string name) => _props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public void SetVector(string name, Vector4 value) => _props[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => _props[name + "_ST_offset"] = value;
        public void SetTextureScale(string name, Vector2 value) => _props[name + "_ST_scale"] = value;
        public void EnableKeyword(string keyword) => _keywords.Add(keyword);
        public void DisableKeyword(string keyword) => _keywords.Remove(keyword);
    }

    public class Renderer : Component
    {
        Material _material, _shared;
        public bool enabled { get; set; } = true;
        // Reading .material gives this renderer its own copy, as Unity does.
        public Material material
        {
            get { if (_material == null) _material = _shared != null ? new Material(_shared) { name = _shared.name + " (Instance)" } : new Material((Shader)null); return _material; }
            set { _material = value; _shared = value; }
        }
        public Material sharedMaterial { get => _material ?? _shared; set { _shared = value; _material = null; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        Mesh _mesh;
        public Mesh sharedMesh { get => _mesh; set => _mesh = value; }
        public Mesh mesh { get => _mesh ??= new Mesh(); set => _mesh = value; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public void SetTriangles(int[] tris, int submesh) => triangles = tris;
        // Merges the meshes into this one, each moved by its transform.
        public void CombineMeshes(CombineInstance[] combine)
        {
            var v = new List<Vector3>(); var t = new List<int>();
            foreach (var ci in combine)
            {
                if (ci.mesh == null) continue;
                int b = v.Count;
                v.AddRange(ci.mesh.vertices.Select(p => ci.transform.MultiplyPoint3x4(p)));
                t.AddRange(ci.mesh.triangles.Select(i => i + b));
            }
            vertices = v.ToArray(); triangles = t.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class LightmapData { }
    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Color32 startColor { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
            public float lifetime { get => remainingLifetime; set => remainingLifetime = value; }
        }
        readonly List<Particle> _particles = new List<Particle>();
        public Color startColor { get; set; } = Color.white;
        public float startLifetime { get; set; } = 5f;
        public int maxParticles { get; set; } = 1000;
        public bool isPlaying { get; private set; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { isPlaying = true; if (withChildren) foreach (var p in Children()) p.isPlaying = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { isPlaying = false; if (withChildren) foreach (var p in Children()) p.isPlaying = false; }
        IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
        // Emitted particles start at the system's position with its start colour and lifetime.
        public void Emit(int count)
        {
            for (int i = 0; i < count && _particles.Count < maxParticles; i++)
                _particles.Add(new Particle { position = transform.position, startColor = startColor, startLifetime = startLifetime, remainingLifetime = startLifetime });
        }
        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, _particles.Count);
            for (int i = 0; i < n; i++) particles[i] = _particles[i];
            return n;
        }
        public void SetParticles(Particle[] particles, int size)
        {
            _particles.Clear();
            for (int i = 0; i < size && i < particles.Length; i++) if (particles[i].remainingLifetime > 0) _particles.Add(particles[i]);
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, object> _params = new Dictionary<int, object>();
        public static int StringToHash(string name) { unchecked { int h = 0; foreach (char c in name) h = h * 31 + c; return h; } }
        public int StateHash { get; private set; }
        public void Play(int stateNameHash) => StateHash = stateNameHash;
        public void SetInteger(int id, int value) => _params[id] = value;
        public void SetTrigger(int id) => _params[id] = true;
    }

    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public void Stop() => isPlaying = false;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public sealed class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        // Linear between keys (tangents are not kept); clamped outside them.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time) { float k = (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time); return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * k; }
            return keys[keys.Length - 1].value;
        }
    }
}

namespace UnityEngine
{
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1);
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1);
    }
}
