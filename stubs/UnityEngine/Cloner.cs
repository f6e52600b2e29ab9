// Stand-in for UnityEngine (Unity engine): Object.Instantiate's copy of an object tree and its serialized field values, references inside the tree remapped to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? pose)
        {
            if ((object)original == null || !original.IsAlive) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)New(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.BeginBuild();
            try
            {
                var root = CloneTree(srcGo, map);
                root.name = srcGo.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c)
                    {
                        CopyFields(c, pair.Value, map, 0);
                        if (c is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
                    }
                if (parent != null) root._transform.SetParent(parent, worldSpace);
                if (pose.HasValue) { root._transform.position = pose.Value.pos; root._transform.rotation = pose.Value.rot; }
                return original is GameObject ? root : (Object)map[original];
            }
            finally { Engine.EndBuild(); }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = src._transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go._activeSelf = src._activeSelf;
            go.tag = src.tag; go.layer = src.layer;
            var t = go._transform; var st = src._transform;
            t._localPosition = st._localPosition; t._localRotation = st._localRotation; t._localScale = st._localScale;
            map[src] = go; map[st] = t;
            foreach (var c in src._components)
                if (!(c is Transform) && c.IsAlive) map[c] = go.AddComponent(c.GetType());
            foreach (var child in st._children)
            {
                var cc = CloneTree(child._gameObject, map);
                cc._transform._parent = t; t._children.Add(cc._transform);
            }
            return go;
        }

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static readonly Assembly Engine_ = typeof(Object).Assembly;

        // Unity copies the serialized fields: public or [SerializeField], not [NonSerialized], not readonly; the stand-in's own components keep all their state.
        static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsStatic || f.IsLiteral) return false;
            if (f.DeclaringType.Assembly == Engine_) return true;
            return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && TryCopy(f.GetValue(src), f.FieldType, map, depth, out var v)) f.SetValue(dst, v);
        }

        static bool TryCopy(object v, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = null;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (v == null) return true;
            var vt = v.GetType();
            if (v is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            // Every struct value is copied here, while Unity copies a custom struct field only
            // when that struct is marked [Serializable].
            if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) { result = v; return true; }
            if (depth > 10) return false;
            // The copied UnityEvent starts with no listeners, while Unity's copy keeps the
            // persistent listeners set in the Inspector.
            if (v is UnityEventBase) { result = New(vt); return true; }
            if (v is Array a)
            {
                var et = vt.GetElementType(); var copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), et, map, depth + 1, out var e)) copy.SetValue(e, i);
                result = copy; return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = vt.GetGenericArguments()[0]; var copy = (IList)Activator.CreateInstance(vt);
                foreach (var x in (IList)v) copy.Add(TryCopy(x, et, map, depth + 1, out var e) ? e : null);
                result = copy; return true;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable))
            {
                var copy = New(vt); CopyFields(v, copy, map, depth + 1);
                result = copy; return true;
            }
            return false;
        }
    }
}
