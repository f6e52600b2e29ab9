// Stand-in for UnityEngine (Unity engine): the Object base (fake-null after Destroy, Instantiate, Find), ScriptableObject and the serialization attributes, run headless.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int _nextId;
        [NonSerialized] int _id = ++_nextId;
        [NonSerialized] string _name = "";
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] internal bool _destroyQueued;

        public virtual string name { get => _name; set => _name = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => _id;
        internal bool IsAlive => !_destroyed;

        public override string ToString() => (IsAlive ? name : "null") + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive;
        public override int GetHashCode() => _id;

        static bool Same(Object a, Object b)
        {
            bool an = (object)a == null || !a.IsAlive, bn = (object)b == null || !b.IsAlive;
            if ((object)a == null || (object)b == null) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => (object)o != null && o.IsAlive;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || !obj.IsAlive) return;
            Engine.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// allowDestroyingAssets is ignored and the object is destroyed either way. Unity refuses
        /// to destroy an asset through DestroyImmediate unless that argument is true, and logs an
        /// error instead.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Whatever is passed, the root of its hierarchy is moved, along with everything under
            // it. Unity accepts only root GameObjects, or components on them, and for a child it
            // only logs a warning.
            if (go != null) SceneManagement.SceneManager.MoveToDontDestroy(go.transform.root.gameObject);
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, (position, rotation));
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, true, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        // Active objects only, in creation order (components on inactive GameObjects are skipped).
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type, false).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T), false).Cast<T>().ToArray();
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { var so = (ScriptableObject)Activator.CreateInstance(type, true); so.name = ""; Engine.Message(so, "Awake"); Engine.Message(so, "OnEnable"); return so; }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
}
