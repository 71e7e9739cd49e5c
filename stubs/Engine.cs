// Stand-in for the Unity engine: the scene's object tree, components, Instantiate/Destroy, the
// script lifecycle, coroutines and the frame loop. Not Unity; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName;
        public virtual string name { get => IsDead ? throw Missing() : objName; set => objName = value; }
        internal Exception Missing() => new Exception("MissingReferenceException: the object has been destroyed but you are still trying to access it");

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.IsDead;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        internal virtual bool IsDead => destroyed;
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = true) where T : Object
        {
            GameObject go = original as GameObject ?? ((Component)(object)original).gameObject;
            var clone = Engine.Clone(go, parent);
            // worldPositionStays is ignored. The clone always keeps the original's local position,
            // scale and angles under parent, which matches Unity only when that flag is false.
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone.GetComponent(original.GetType());
        }
        public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }
        /// <summary>
        /// Does nothing here; Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }
    }

    /// <summary>Lifecycle and frame loop of the stand-in; the host calls LoadScene and Frame.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Roots = new List<GameObject>();
        public static bool Loaded;
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(float at, Action act)> timers = new List<(float, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        /// <summary>Work the host runs at the start of the next frame (a click, a pointer event).</summary>
        public static readonly Queue<Action> NextFrame = new Queue<Action>();

        /// <summary>Empties the scene and the stand-ins' state, for a new start in the same process.</summary>
        public static void Reset()
        {
            Roots.Clear(); behaviours.Clear(); coroutines.Clear(); timers.Clear(); pendingDestroy.Clear(); NextFrame.Clear();
            Loaded = false;
            Time.time = 0;
            Time.frameCount = 0;
            Input.PointerTarget = null;
            Input.DownFrame = -1;
            EasyTouch.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
        }

        /// <summary>Starts the scene: Awake and OnEnable on every active object.</summary>
        public static void LoadScene()
        {
            Loaded = true;
            foreach (var root in Roots.ToList()) Activate(root);
        }

        /// <summary>Runs an action after some seconds of game time (used by stand-ins).</summary>
        public static void After(float seconds, Action act) => timers.Add((Time.time + seconds, act));

        /// <summary>
        /// Each frame runs, in order, queued host actions, Start for scripts not yet started,
        /// Update, coroutines, due timers and deferred destroys. Unlike Unity, FixedUpdate and
        /// LateUpdate are never sent.
        /// </summary>
        public static void Frame()
        {
            while (NextFrame.Count > 0) Guard(NextFrame.Dequeue());
            var snapshot = behaviours.ToList();
            foreach (var b in snapshot)
                if (b && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            foreach (var b in snapshot)
                if (b && b.started && b.isActiveAndEnabled) Call(b, "Update");
            foreach (var c in coroutines.ToList()) c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var t in timers.Where(t => t.at <= Time.time).ToList()) { timers.Remove(t); Guard(t.act); }
            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            Time.time += Time.deltaTime;
            Time.frameCount++;
        }

        /// <summary>Sends a message to every script of the active objects (OnApplicationFocus).</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var b in behaviours.ToList()) if (b && b.isActiveAndEnabled) Call(b, method, args);
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name + argc), out var found)) return found;
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                if (found != null) break;
            }
            return methods[(type, name + argc)] = found;
        }

        internal static bool Call(Component c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(c, args); }
            catch (Exception e) { LogException(e); }
            return true;
        }

        internal static void Register(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
        }

        internal static void Awaken(Component c)
        {
            if (!Loaded || !(c is Behaviour b) || !c.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabledSelf && !b.live && b.gameObject.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
        }

        internal static void Sleep(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Call(b, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            if (!Loaded || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) Awaken(c);
            foreach (var child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (var c in go.components.OfType<Behaviour>().ToList()) Sleep(c);
            StopCoroutines(go);
            foreach (var child in go.transform.children.ToList()) Deactivate(child.gameObject);
        }

        internal static void StopCoroutines(GameObject go)
        {
            foreach (var c in coroutines) if (c.owner.gameObject == (object)go) c.done = true;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, startFrame = Time.frameCount };
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                // Destroying sends OnDisable to the active scripts but never OnDestroy, which
                // Unity calls on each destroyed script.
                if (go.activeInHierarchy) { foreach (var b in go.GetComponentsInChildren<Behaviour>()) Sleep(b); }
                foreach (var t in go.GetComponentsInChildren<Transform>(true)) KillObject(t.gameObject);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                Roots.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b) Sleep(b);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                behaviours.Remove(c as Behaviour);
            }
            else o.destroyed = true;
        }

        static void KillObject(GameObject go)
        {
            StopCoroutines(go);
            go.destroyed = true;
            foreach (var c in go.components) { c.destroyed = true; if (c is Behaviour b) behaviours.Remove(b); }
        }

        /// <summary>Takes an object out of the scene so it serves as a prefab: no lifecycle, not found.</summary>
        public static GameObject MakePrefab(GameObject go) { Roots.Remove(go); return go; }

        /// <summary>Copies a whole tree: new objects, components copied field by field, references
        /// inside the tree pointed at the copies, events fresh.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(original, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            clone.name = original.name + "(Clone)";
            Roots.Remove(clone);
            if (parent != null) clone.transform.SetParent(parent, false);
            else Roots.Add(clone);
            Activate(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType()) { tag = src.tag };
            go.activeSelfFlag = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1)) map[c] = go.Attach(c.GetType());
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                Roots.Remove(cc);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabledSelf = sb.enabledSelf;
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, which copies only public or [SerializeField] fields, this
                    // copies every field not marked NonSerialized or readonly, private ones
                    // included. Fields holding other plain class instances, dictionaries among
                    // them, keep what the new component's constructor gave them.
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    var v = f.GetValue(src);
                    var ft = f.FieldType;
                    if (v == null || ft.IsValueType || v is string) f.SetValue(dst, v);
                    else if (v is Object o) f.SetValue(dst, map.TryGetValue(o, out var m) ? m : o);
                    else if (v is Events.UnityEventBase) f.SetValue(dst, Activator.CreateInstance(v.GetType()));
                    else if (v is Array arr)
                    {
                        var na = Array.CreateInstance(ft.GetElementType(), arr.Length);
                        for (int i = 0; i < arr.Length; i++) na.SetValue(MapValue(arr.GetValue(i), map), i);
                        f.SetValue(dst, na);
                    }
                    else if (v is IList list && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var nl = (IList)Activator.CreateInstance(ft);
                        foreach (var e in list) nl.Add(MapValue(e, map));
                        f.SetValue(dst, nl);
                    }
                }
        }

        static object MapValue(object v, Dictionary<object, object> map) =>
            v is Object o && map.TryGetValue(o, out var m) ? m : v;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int startFrame;
        float resumeAt;

        internal void Step()
        {
            if (done || startFrame == Time.frameCount || Time.time < resumeAt) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            Advance();
        }

        internal void Advance()
        {
            try
            {
                if (done || !routine.MoveNext()) { done = true; return; }
                // Only WaitForSeconds delays. Any other yield, a nested Coroutine included,
                // resumes next frame, whereas Unity waits for the nested one to finish. Waiting
                // 0.1 s from time 1.0 at 1/30 s per frame resumes when time reaches about 1.1, the
                // margin absorbing float rounding.
                if (routine.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds - 0.0001f;
            }
            catch (Exception e) { done = true; Engine.LogException(e); }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true;
        [NonSerialized] string goName;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            goName = name;
            var tr = (Transform)Activator.CreateInstance(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), true);
            tr.gameObject = this;
            components.Add(tr);
            Engine.Roots.Add(this);
            foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public override string name { get => destroyed ? throw Missing() : goName; set => goName = value; }
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag &&
            (transform.parentT == null ? Engine.Roots.Contains(this) : transform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            if (value) { activeSelfFlag = true; Engine.Activate(this); }
            else { bool was = activeInHierarchy; if (was) Engine.Deactivate(this); activeSelfFlag = false; }
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            var c = Attach(type);
            Engine.Awaken(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => transform.GetComponent<T>();
        public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);

        /// <summary>An active object by name, or by path from a root.</summary>
        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots.ToList())
            {
                if (!root.activeInHierarchy) continue;
                var path = name.TrimStart('/');
                if (path.Contains('/'))
                {
                    var first = path.Substring(0, path.IndexOf('/'));
                    var t = root.name == first ? root.transform.Find(path.Substring(first.Length + 1)) : null;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    var hit = root.transform.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name);
                    if (hit != null) return hit.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRef;
        public GameObject gameObject { get => gameObjectRef; internal set => gameObjectRef = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool IsDead => destroyed || gameObject == null || gameObject.destroyed;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            foreach (var c in gameObject.components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type t) => gameObject.GetComponent(t);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeSelf) return;
            list.AddRange(t.gameObject.components.OfType<T>());
            foreach (var c in t.children) Collect(c, list, includeInactive);
        }

        public void SendMessage(string method, object value = null) => Send(gameObject, method, value);

        public void SendMessageUpwards(string method, object value = null)
        {
            for (var t = transform; t != null; t = t.parent) Send(t.gameObject, method, value);
        }

        static void Send(GameObject go, string method, object value)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                if (!Engine.Call(c, method, value)) Engine.Call(c, method);
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledSelf = true, awoken, live, started;
        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (!Engine.Loaded) return;
                if (value) Engine.Awaken(this);
                else Engine.Sleep(this);
            }
        }
        public bool isActiveAndEnabled => enabledSelf && gameObject.activeInHierarchy && !IsDead;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : Engine.Roots.IndexOf(gameObject);

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            if (parentT != null) parentT.children.Remove(this); else Engine.Roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this); else Engine.Roots.Add(gameObject);
            if (worldPositionStays) position = world;
        }

        /// <summary>World position: translation only (the scene has no rotated or scaled parents of moved objects).</summary>
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        /// <summary>
        /// Adds the angles component by component. Unity composes the rotation, which agrees with
        /// this only while every turn is about one and the same axis.
        /// </summary>
        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            // Read straight from localPosition, unlike Unity, where it is measured from the
            // anchors.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        /// <summary>
        /// sizeDelta is taken as the full size, which in Unity holds only when the anchors
        /// coincide. Pivot (0.5, 0.5) with 100 × 100 gives (−50, −50, 100, 100).
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed step, unlike Unity's measured frame time. Time.time grows only in Engine.Frame, so
        /// game time does not depend on wall-clock time.
        /// </summary>
        public static float deltaTime = 1f / 30f;
        public static float time;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
