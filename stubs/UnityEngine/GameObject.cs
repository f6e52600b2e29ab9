// Stand-in for UnityEngine (Unity engine): the GameObject/Component/Transform object tree with active flags and real transform maths, run headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal Transform _transform;
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal int _scene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _scene = SceneManager.SceneForNewObject();
            bool rect = components.Any(t => t == typeof(RectTransform) || Engine.NeedsRectTransform(t));
            _transform = rect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public Scene scene => SceneManager.GetSceneByHandle(_scene);
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag isn't defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted here, while Unity only allows layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => IsAlive && _activeSelf && (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value || !IsAlive) return;
            bool parentActive = _transform._parent == null || _transform._parent._gameObject.activeInHierarchy;
            _activeSelf = value;
            Engine.ActivationChanged(this, parentActive && !value, parentActive && value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(RectTransform) == type) return _transform as RectTransform ?? Engine.SwapToRect(this);
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            if (Engine.NeedsRectTransform(type) && !(_transform is RectTransform)) Engine.SwapToRect(this);
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type) => _components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.IsAlive);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component[] GetComponents(Type type) => _components.Where(c => type.IsInstanceOfType(c) && c.IsAlive).ToArray();
        public T[] GetComponents<T>() => _components.Where(c => c is T && c.IsAlive).Cast<T>().ToArray();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => Engine.InTree(this, type, includeInactive).FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Engine.InTree(this, type, includeInactive).ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Engine.InTree(this, typeof(T), includeInactive).Cast<T>().ToArray();
        public T GetComponentInParent<T>() { for (var t = _transform; t != null; t = t._parent) if (t._gameObject.activeInHierarchy) { var c = t._gameObject.GetComponent(typeof(T)); if (c != null) return (T)(object)c; } return default; }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in Engine.AllGameObjects().Where(g => g._transform._parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) return root;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;
        [NonSerialized] internal bool _awoken, _onEnabled, _started;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?._transform;
        public override string name { get => _gameObject?.name; set { if (_gameObject != null) _gameObject.name = value; } }
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component[] GetComponents(Type type) => _gameObject.GetComponents(type);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => _gameObject.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => _gameObject.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (IsAlive && _gameObject != null) Engine.Refresh(this); }
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        [NonSerialized] internal Vector3 _localPosition;
        [NonSerialized] internal Quaternion _localRotation = Quaternion.identity;
        [NonSerialized] internal Vector3 _localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || (p != null && p.IsChildOf(this))) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool wasActive = _gameObject.activeInHierarchy;
            _parent?._children.Remove(this);
            _parent = p;
            if (p != null) { p._children.Add(this); _gameObject._scene = p._gameObject._scene; }
            if (worldPositionStays)
            {
                rotation = wr; position = wp;
                var ps = p != null ? p.lossyScale : Vector3.one;
                _localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool nowActive = _gameObject.activeInHierarchy;
            if (wasActive != nowActive) Engine.ActivationChanged(_gameObject, wasActive, nowActive);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._parent) if (t == p) return true; return false; }
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                cur = part == ".." ? cur._parent : cur._children.FirstOrDefault(c => c.name == part);
                if (cur == null) return null;
            }
            return cur;
        }
        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);
        public Vector3 right { get => rotation * Vector3.right; set => rotation = FromTo(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = FromTo(Vector3.up, value); }
        /// <summary>
        /// Setting forward here applies the shortest rotation from world forward, which can add
        /// roll, while Unity sets the rotation to Quaternion.LookRotation(value) and keeps the up
        /// vector toward world up.
        /// </summary>
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = FromTo(Vector3.forward, value); }
        static Quaternion FromTo(Vector3 a, Vector3 b)
        {
            a = a.normalized; b = b.normalized;
            var axis = Vector3.Cross(a, b);
            if (axis.sqrMagnitude < 1e-10f) return Vector3.Dot(a, b) > 0 ? Quaternion.identity : Quaternion.AngleAxis(180, Math.Abs(a.x) < 0.9f ? Vector3.Cross(a, Vector3.right) : Vector3.Cross(a, Vector3.up));
            return Quaternion.AngleAxis(Vector3.Angle(a, b), axis);
        }

        public Matrix4x4 localToWorldMatrix => _parent == null ? Matrix4x4.TRS(_localPosition, _localRotation, _localScale) : _parent.localToWorldMatrix * Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
        public Vector3 TransformPoint(Vector3 p)
        {
            var v = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
            return _parent == null ? v : _parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = _parent == null ? p : _parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(_localRotation) * (v - _localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 t) => Translate(t, Space.Self);
        public void Translate(Vector3 t, Space relativeTo) => position += relativeTo == Space.World ? t : TransformDirection(t);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) _localRotation = _localRotation * q; else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
    }
}

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        // Anchors are taken as the parent's pivot: the anchored position is the local position.
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// The rect here comes from sizeDelta and pivot alone, while in Unity its size also grows
        /// by the anchor spread times the parent's size, so the two agree only when anchorMin
        /// equals anchorMax.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
