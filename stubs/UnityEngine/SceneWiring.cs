// Stand-in for what a saved Unity scene holds (stand-in-only API, not Unity's): fills a component's serialized references the way the scene file would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class SceneWiring
    {
        static readonly Dictionary<(Type, string), int> _sizes = new Dictionary<(Type, string), int>();
        static readonly Assembly Engine_ = typeof(Object).Assembly;
        const int MaxDepth = 8;

        // The length a serialized array or list of that component type gets when filled (default: left as it is, or empty).
        public static void SetArraySize(Type type, string field, int size) => _sizes[(type, field)] = size;

        // Fills every project component on the object and, if recursive, below it.
        public static void Fill(GameObject go, bool recursive = true)
        {
            Engine.BeginBuild();
            try
            {
                var comps = recursive ? go.GetComponentsInChildren<Component>(true) : go.GetComponents<Component>();
                foreach (var c in comps) Fill(c, 0);
            }
            finally { Engine.EndBuild(); }
        }

        // A null serialized field of an Object type gets: for a GameObject or an engine component, a new child object
        // (named after the field) carrying it; for a project MonoBehaviour, that scene's instance of it if one exists,
        // else a new child with it (itself filled); for a ScriptableObject, a new instance; for art, a blank placeholder.
        // Null strings become "", null arrays and lists empty (or the size set above), null serializable classes new.
        public static void Fill(Component c)
        {
            Engine.BeginBuild();
            try { Fill(c, 0); }
            finally { Engine.EndBuild(); }
        }

        static void Fill(Component c, int depth)
        {
            if (c == null || c.GetType().Assembly == Engine_ || depth > MaxDepth) return;
            FillObject(c, c, depth);
        }

        static void FillObject(object target, Component owner, int depth)
        {
            for (var t = target.GetType(); t != null && t.Assembly != Engine_ && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    var v = f.GetValue(target);
                    var nv = FillValue(v, f.FieldType, owner, f.Name, (target.GetType(), f.Name), depth);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsDefined(typeof(HideInInspector), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        static object FillValue(object v, Type type, Component owner, string name, (Type, string) key, int depth)
        {
            if (type == typeof(string)) return v ?? "";
            if (typeof(Object).IsAssignableFrom(type)) return (v is Object o && o) ? v : Make(type, owner, name, depth);
            if (type.IsArray)
            {
                var et = type.GetElementType();
                var a = (Array)v;
                if (Size(key, out int n) && (a == null || a.Length < n))
                {
                    var na = Array.CreateInstance(et, n);
                    if (a != null) Array.Copy(a, na, a.Length);
                    a = na;
                }
                a ??= Array.CreateInstance(et, 0);
                for (int i = 0; i < a.Length; i++) a.SetValue(FillValue(a.GetValue(i), et, owner, name + "[" + i + "]", default, depth), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.GetGenericArguments()[0];
                var list = (IList)(v ?? Activator.CreateInstance(type));
                if (Size(key, out int n)) while (list.Count < n) list.Add(et.IsValueType ? Activator.CreateInstance(et) : null);
                for (int i = 0; i < list.Count; i++) list[i] = FillValue(list[i], et, owner, name + "[" + i + "]", default, depth);
                return list;
            }
            if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(type) && depth < MaxDepth)
            {
                if (v == null)
                {
                    if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
                    v = Activator.CreateInstance(type, true);
                }
                if (type.Assembly != Engine_) FillObject(v, owner, depth + 1);
                return v;
            }
            return v;
        }

        public static bool Size((Type type, string name) key, out int n)
        {
            n = 0;
            if (key.type == null) return false;
            foreach (var s in _sizes) if (s.Key.Item2 == key.name && s.Key.Item1.IsAssignableFrom(key.type)) { n = s.Value; return true; }
            return false;
        }

        static Object Make(Type type, Component owner, string name, int depth)
        {
            if (type == typeof(Object) || type == typeof(TextAsset) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            if (type == typeof(Mesh)) return new Mesh { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Shader)) return new Shader { name = name };
            var concrete = Concrete(type);
            if (concrete == null) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(concrete))
            {
                var so = ScriptableObject.CreateInstance(concrete);
                so.name = name;
                FillObject(so, owner, depth + 1);
                return so;
            }
            if (!typeof(Component).IsAssignableFrom(concrete) && concrete != typeof(GameObject)) return null;
            if (concrete.Assembly != Engine_)
            {
                var scene = owner.gameObject._scene;
                var existing = Engine.AllGameObjects().Where(g => g._scene == scene).SelectMany(g => g._components).FirstOrDefault(x => x.IsAlive && type.IsInstanceOfType(x));
                if (existing != null) return existing;
            }
            var child = concrete == typeof(RectTransform) || Engine.NeedsRectTransform(concrete) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            if (concrete == typeof(GameObject)) return child;
            if (typeof(Transform).IsAssignableFrom(concrete)) return child.transform;
            var comp = child.AddComponent(concrete);
            Fill(comp, depth + 1);
            return comp;
        }

        // An abstract field type gets the first concrete type of its own assembly that fits.
        static Type Concrete(Type type)
        {
            if (!type.IsAbstract && !type.IsInterface) return type;
            return type.Assembly.GetTypes().FirstOrDefault(t => type.IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface);
        }
    }
}
