// Stand-in for the Unity engine's player loop (stand-in-only API, not Unity's): object registry, life-cycle messages by name, coroutines, Invoke, Destroy and the frame loop the host drives.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Settings the host and tests may change.
        public static float FrameStep = 1f / 60f;
        // When set, an exception thrown by a message, coroutine or Invoke is rethrown after it is logged (Unity only logs it).
        public static bool ThrowOnException;
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Component> _behaviours = new List<Component>();
        static readonly List<Component> _startQueue = new List<Component>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<(double time, Object obj)> _delayedDestroys = new List<(double, Object)>();
        static readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();
        static readonly List<GameObject> _pendingActivation = new List<GameObject>();
        static int _buildDepth;

        sealed class InvokeEntry { public MonoBehaviour Owner; public string Name; public double Time; public bool Cancelled; }
        enum Phase { Fixed, Update, EndOfFrame }

        // ---- frame loop ----
        public static void Tick()
        {
            // Each frame advances time by the fixed FrameStep, so deltaTime never follows
            // wall-clock time as it does in Unity.
            Time.Advance(FrameStep);
            SceneManagement.SceneManager.ProcessPending();
            // FixedUpdate and the fixed-phase coroutines run exactly once per Tick, whereas Unity
            // runs the fixed step zero or more times a frame depending on elapsed time.
            ForEachBehaviour("FixedUpdate");
            StepCoroutines(Phase.Fixed);
            RunStarts();
            ForEachBehaviour("Update");
            while (_posted.TryDequeue(out var a)) Guard(a);
            RunInvokes();
            StepCoroutines(Phase.Update);
            RunStarts();
            ForEachBehaviour("LateUpdate");
            // OnGUI is sent once per frame here, while Unity may send it several times a frame,
            // once per GUI event such as layout and repaint.
            ForEachBehaviour("OnGUI");
            FlushDestroys();
            StepCoroutines(Phase.EndOfFrame);
            FlushDestroys();
        }
        public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Tick(); }
        // Ticks until the condition holds (checked before each frame); false if maxFrames passed or Quit was called first.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; if (QuitRequested) return false; Tick(); }
            return condition();
        }
        // Runs an action on the frame loop (thread-safe), during the next Update.
        public static void Post(Action action) => _posted.Enqueue(action);

        // Drops every object, coroutine and scene: for a fresh start in the same process (tests).
        public static void Reset()
        {
            foreach (var go in _objects.Where(g => g.IsAlive && g._transform._parent == null).ToList()) DestroyNow(go);
            _objects.Clear(); _behaviours.Clear(); _startQueue.Clear(); _coroutines.Clear(); _invokes.Clear();
            _destroyQueue.Clear(); _delayedDestroys.Clear(); _pendingActivation.Clear(); _buildDepth = 0;
            while (_posted.TryDequeue(out _)) { }
            Exceptions.Clear(); QuitRequested = false;
            Time.Reset(); Input.Reset();
            SceneManagement.SceneManager.Reset();
        }

        // Objects created between BeginBuild and EndBuild get Awake/OnEnable only at EndBuild, as a loaded scene or an instantiated prefab does.
        internal static void BeginBuild() => _buildDepth++;
        internal static void EndBuild()
        {
            if (--_buildDepth > 0) return;
            _buildDepth = 0;
            while (_pendingActivation.Count > 0)
            {
                var list = _pendingActivation.ToList(); _pendingActivation.Clear();
                foreach (var go in list) if (go.IsAlive) RefreshTree(go);
            }
        }

        // ---- registry ----
        internal static void Register(GameObject go) => _objects.Add(go);
        internal static IEnumerable<GameObject> AllGameObjects() => _objects.Where(g => g.IsAlive).ToList();
        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in _objects.ToList())
            {
                if (!go.IsAlive || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go._components.ToList()) if (c.IsAlive && type.IsInstanceOfType(c)) yield return c;
            }
        }
        internal static IEnumerable<Component> InTree(GameObject go, Type type, bool includeInactive)
        {
            if (!go.IsAlive || (!includeInactive && !go.activeInHierarchy)) yield break;
            foreach (var c in go._components.ToList()) if (c.IsAlive && type.IsInstanceOfType(c)) yield return c;
            foreach (var t in go._transform._children.ToList()) foreach (var c in InTree(t._gameObject, type, includeInactive)) yield return c;
        }

        internal static bool NeedsRectTransform(Type t) => typeof(IRequiresRectTransform).IsAssignableFrom(t);
        internal static RectTransform SwapToRect(GameObject go)
        {
            var old = go._transform;
            var rt = new RectTransform { _gameObject = go, _localPosition = old._localPosition, _localRotation = old._localRotation, _localScale = old._localScale, _parent = old._parent };
            rt._children.AddRange(old._children);
            foreach (var c in rt._children) c._parent = rt;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
            go._components[go._components.IndexOf(old)] = rt;
            go._transform = rt;
            old._destroyed = true;
            return rt;
        }

        // ---- life cycle ----
        internal static void ComponentAdded(Component c)
        {
            if (HasAnyMessage(c.GetType())) _behaviours.Add(c);
            Refresh(c);
        }
        static bool HasAnyMessage(Type t) => new[] { "Update", "LateUpdate", "FixedUpdate", "OnGUI" }.Any(n => FindMethod(t, n, 0) != null);

        internal static void ActivationChanged(GameObject go, bool was, bool now)
        {
            if (was == now) return;
            if (_buildDepth > 0) { _pendingActivation.Add(go); return; }
            RefreshTree(go);
        }
        static void RefreshTree(GameObject go)
        {
            foreach (var c in go._components.ToList()) Refresh(c);
            foreach (var t in go._transform._children.ToList()) RefreshTree(t._gameObject);
        }
        // Brings a component's Awake/OnEnable/OnDisable state in line with its object's active flag and its enabled flag.
        internal static void Refresh(Component c)
        {
            if (!c.IsAlive) return;
            if (_buildDepth > 0) { _pendingActivation.Add(c._gameObject); return; }
            bool active = c._gameObject.activeInHierarchy;
            if (active && !c._awoken) { c._awoken = true; Message(c, "Awake"); if (!c.IsAlive) return; active = c._gameObject.activeInHierarchy; }
            bool want = active && (!(c is Behaviour b) || b.enabled);
            if (want && !c._onEnabled)
            {
                c._onEnabled = true;
                Message(c, "OnEnable");
                if (!c._started) _startQueue.Add(c);
            }
            else if (!want && c._onEnabled) { c._onEnabled = false; Message(c, "OnDisable"); }
            if (!active && c is MonoBehaviour mb) StopCoroutines(mb, co => true);
        }

        static void RunStarts()
        {
            while (_startQueue.Count > 0)
            {
                var list = _startQueue.ToList(); _startQueue.Clear();
                foreach (var c in list)
                {
                    if (c._started || !c.IsAlive || !c._onEnabled) continue;
                    c._started = true;
                    if (Message(c, "Start") is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, "Start");
                }
            }
        }

        static void ForEachBehaviour(string message)
        {
            foreach (var c in _behaviours.ToList())
                if (c.IsAlive && c._started && c._onEnabled && FindMethod(c.GetType(), message, 0) != null) Message(c, message);
            _behaviours.RemoveAll(c => !c.IsAlive);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (_methods.TryGetValue((type, name, argCount), out var m)) return m;
            for (var t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
            return _methods[(type, name, argCount)] = m;
        }
        // Calls a message method by name, as Unity does (private ones too); an exception is logged, not thrown.
        internal static object Message(object target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            if (m == null) return null;
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
        }
        static void Guard(Action a) { try { a(); } catch (Exception e) { Report(e); } }
        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
            if (ThrowOnException) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0) { _delayedDestroys.Add((Time.time + t, obj)); return; }
            if (obj._destroyQueued) return;
            obj._destroyQueued = true;
            _destroyQueue.Add(obj);
        }
        static void FlushDestroys()
        {
            foreach (var d in _delayedDestroys.Where(d => d.time <= Time.time).ToList()) { _delayedDestroys.Remove(d); QueueDestroy(d.obj, 0); }
            while (_destroyQueue.Count > 0)
            {
                var list = _destroyQueue.ToList(); _destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            _objects.RemoveAll(g => !g.IsAlive);
            _coroutines.RemoveAll(c => c._done);
        }
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || !obj.IsAlive) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>(); Collect(go, all);
                foreach (var g in all) foreach (var c in g._components.ToList()) Disable(c);
                foreach (var g in all) foreach (var c in g._components.ToList()) if (c._awoken) { c._awoken = false; Message(c, "OnDestroy"); }
                go._transform._parent?._children.Remove(go._transform);
                go._transform._parent = null;
                foreach (var g in all) { foreach (var c in g._components) c._destroyed = true; g._destroyed = true; }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component comp)
            {
                Disable(comp);
                if (comp._awoken) Message(comp, "OnDestroy");
                comp._gameObject?._components.Remove(comp);
                comp._destroyed = true;
            }
            else { if (obj is ScriptableObject) Message(obj, "OnDestroy"); obj._destroyed = true; }
        }
        static void Collect(GameObject go, List<GameObject> all) { all.Add(go); foreach (var t in go._transform._children) Collect(t._gameObject, all); }
        static void Disable(Component c)
        {
            if (c._onEnabled) { c._onEnabled = false; Message(c, "OnDisable"); }
            if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvokes(mb, null); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.IsAlive || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { _owner = owner, _root = routine, _methodName = methodName };
            co._stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in _coroutines) if (co._owner == (object)owner && !co._done && which(co)) co._done = true;
        }
        static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                if (co._stack.Count == 0) { co._done = true; return; }
                var top = co._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { co._done = true; Report(e); return; }
                if (co._done) return;
                if (!more) { co._stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co._stack.Push(nested); continue; }
                co._wait = cur;
                co._waitFrame = Time.frameCount;
                if (cur is WaitForSeconds w) co._waitUntil = Time.time + w._seconds;
                return;
            }
        }
        static void StepCoroutines(Phase phase)
        {
            foreach (var co in _coroutines.ToList())
                if (!co._done && co._owner.IsAlive && co._owner._gameObject.activeInHierarchy && Ready(co, phase)) Advance(co);
            _coroutines.RemoveAll(c => c._done);
        }
        static bool Ready(Coroutine co, Phase phase)
        {
            switch (co._wait)
            {
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.Fixed && Time.frameCount > co._waitFrame;
            }
            if (phase != Phase.Update || Time.frameCount <= co._waitFrame) return false;
            switch (co._wait)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= co._waitUntil;
                case Coroutine other: return other._done;
                case AsyncOperation op: return op.isDone;
                // Unity waits a single frame for a yielded object of a type it doesn't know, but
                // here Poll can keep the coroutine waiting on that object's isDone or keepWaiting
                // member.
                default: return Poll(co._wait);
            }
        }
        // Any other yielded object: a bool isDone (done when true) or keepWaiting (done when false) is polled each frame; else it waits one frame.
        static readonly Dictionary<Type, (MemberInfo member, bool negate)> _pollers = new Dictionary<Type, (MemberInfo, bool)>();
        static bool Poll(object o)
        {
            var t = o.GetType();
            if (!_pollers.TryGetValue(t, out var p))
            {
                const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                MemberInfo m = (MemberInfo)t.GetProperty("isDone", f) ?? t.GetField("isDone", f);
                bool negate = false;
                if (m == null) { m = (MemberInfo)t.GetProperty("keepWaiting", f) ?? t.GetField("keepWaiting", f); negate = true; }
                _pollers[t] = p = (m, negate);
            }
            if (p.member == null) return true;
            object v = p.member is PropertyInfo pi ? pi.GetValue(o) : ((FieldInfo)p.member).GetValue(o);
            return v is bool b && (p.negate ? !b : b);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
            => _invokes.Add(new InvokeEntry { Owner = owner, Name = name, Time = Time.time + delay });
        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (var i in _invokes) if (i.Owner == (object)owner && (name == null || i.Name == name)) i.Cancelled = true;
            _invokes.RemoveAll(i => i.Cancelled);
        }
        internal static bool IsInvoking(MonoBehaviour owner, string name) => _invokes.Any(i => !i.Cancelled && i.Owner == (object)owner && (name == null || i.Name == name));
        static void RunInvokes()
        {
            foreach (var i in _invokes.ToList())
            {
                if (i.Cancelled || !i.Owner.IsAlive || Time.time < i.Time) continue;
                i.Cancelled = true;
                var m = FindMethod(i.Owner.GetType(), i.Name, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Name + " couldn't be called."); continue; }
                Message(i.Owner, i.Name);
            }
            _invokes.RemoveAll(i => i.Cancelled || !i.Owner.IsAlive);
        }
    }

    // Marks the engine's UI components that live on a RectTransform.
    internal interface IRequiresRectTransform { }
}
