// Host (engine's part): fills a code-built scene's serialized references the way a saved scene holds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host.Scenes
{
    // Walks every component under the roots and fills each null serialized field (public, or
    // [SerializeField]): a GameObject or engine component gets a new placeholder child; a project
    // MonoBehaviour gets an instance of that type from the field owner's own children, else the
    // scene's one instance, else a new child; a [Serializable] class or a string gets a new value
    // (Unity never leaves them null); a null array or list of objects gets ArraySize elements (a
    // view array that follows screen orientation gets one element per orientation). Art
    // (sprites, clips, materials, meshes, textures) stays null: a blank placeholder.
    public static class SceneWiring
    {
        public const int ArraySize = 3;

        // Sizes of particular arrays, by "Type.field".
        public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>();

        static readonly Type[] Art = { typeof(Sprite), typeof(AudioClip), typeof(Material), typeof(Mesh), typeof(Texture), typeof(TextAsset) };

        // Components the scene's builder placed itself (Child): the candidates for "the scene's one instance".
        static readonly HashSet<Component> _placed = new HashSet<Component>();
        // Components already given to a field, so a second field of the same type gets another one.
        static readonly HashSet<Object> _claimed = new HashSet<Object>();

        public static void Wire(params GameObject[] roots)
        {
            var done = new HashSet<Component>();
            var queue = new Queue<Component>();
            foreach (var root in roots)
                foreach (var c in root.GetComponentsInChildren<Component>(true)) queue.Enqueue(c);
            while (queue.Count > 0)
            {
                var c = queue.Dequeue();
                if (c == null || !done.Add(c) || c is Transform) continue;
                foreach (var f in SerializedFields(c.GetType())) WireField(c, c, f, roots, queue, 0);
            }
        }

        // Sets a private field by name, searching base classes.
        public static void Set(object owner, string field, object value)
        {
            for (var t = owner.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(owner, value); return; }
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        public static object Get(object owner, string field)
        {
            for (var t = owner.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        // A new child of parent carrying T.
        public static T Child<T>(Component parent, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            var c = typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
            _placed.Add(c);
            return c;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.FieldType.IsSubclassOf(typeof(Delegate))) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !t.IsAbstract
            && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t)
            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        static void WireField(object owner, Component host, FieldInfo f, GameObject[] roots, Queue<Component> queue, int depth)
        {
            if (f.GetValue(owner) != null || depth > 4) return;
            var t = f.FieldType;
            if (t == typeof(string)) { f.SetValue(owner, string.Empty); return; }
            if (typeof(Object).IsAssignableFrom(t)) { f.SetValue(owner, Make(t, host, f.Name, roots, queue)); return; }
            if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()))
            {
                var items = MakeMany(t.GetElementType(), host, f, roots, queue);
                var array = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                f.SetValue(owner, array);
                return;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in MakeMany(t.GetGenericArguments()[0], host, f, roots, queue)) list.Add(item);
                f.SetValue(owner, list);
                return;
            }
            if (IsSerializableClass(t))
            {
                var value = Activator.CreateInstance(t, true);
                f.SetValue(owner, value);
                foreach (var inner in SerializedFields(t)) WireField(value, host, inner, roots, queue, depth + 1);
            }
        }

        static List<object> MakeMany(Type element, Component host, FieldInfo f, GameObject[] roots, Queue<Component> queue)
        {
            var items = new List<object>();
            if (Art.Any(a => a.IsAssignableFrom(element)) || element.IsAbstract) return items;
            var orientationField = element.GetField("_orientationType", BindingFlags.Instance | BindingFlags.NonPublic);
            if (orientationField != null)
            {
                foreach (var type in new[] { 1, 2, 3 })
                {
                    var item = Create(element, host, f.Name + type, queue);
                    orientationField.SetValue(item, Enum.ToObject(orientationField.FieldType, type));
                    items.Add(item);
                }
                return items;
            }
            if (!Sizes.TryGetValue(f.DeclaringType.Name + "." + f.Name, out int size)) size = ArraySize;
            for (int i = 0; i < size; i++) items.Add(Create(element, host, f.Name + i, queue));
            return items;
        }

        static Object Make(Type t, Component host, string name, GameObject[] roots, Queue<Component> queue)
        {
            if (Art.Any(a => a.IsAssignableFrom(t)) || t.IsAbstract) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(t)) return ScriptableObject.CreateInstance(t);
            bool project = typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(MonoBehaviour).Assembly;
            if (project)
            {
                // A view's own part sits under it; a manager or service is the scene's one instance.
                var own = host.GetComponentsInChildren(t, true).FirstOrDefault(c => c != host && !_claimed.Contains(c));
                if (own != null) { _claimed.Add(own); return own; }
                var placed = roots.SelectMany(r => r.GetComponentsInChildren(t, true)).Where(c => _placed.Contains(c)).ToList();
                if (placed.Count == 1 && placed[0] != host) return placed[0];
            }
            return Create(t, host, name, queue);
        }

        static Object Create(Type t, Component host, string name, Queue<Component> queue)
        {
            var go = new GameObject(name.TrimStart('_'));
            go.transform.SetParent(host.transform, false);
            if (t == typeof(GameObject)) return go;
            var c = typeof(Transform).IsAssignableFrom(t) ? (t == typeof(RectTransform) ? go.AddComponent<RectTransform>() : go.transform) : go.AddComponent(t);
            _claimed.Add(c);
            queue.Enqueue(c);
            return c;
        }
    }
}
