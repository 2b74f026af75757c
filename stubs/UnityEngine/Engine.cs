// Stand-in for the Unity engine's player loop (the engine itself is not rebuilt): the live objects, Start/FixedUpdate/Update/LateUpdate,
// Invoke, coroutines, end-of-frame destruction and scene loading. host/ and the tests drive it with Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public string method; public float at, repeat; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> tracked = new HashSet<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> laterDestroy = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static string sceneToLoad;
        static float fixedBacklog;

        /// <summary>Runs at the start of each frame (input, network events).</summary>
        public static event Action FrameStart;

        // While a scene or prefab is built, new objects wait: a scene's wake together when it is complete, a prefab's never.
        static List<GameObject> building;
        internal static void Created(GameObject go)
        {
            if (building != null) building.Add(go); else Register(go);
        }
        static List<GameObject> Build(Action build)
        {
            var outer = building;
            building = new List<GameObject>();
            try { build(); return building; }
            finally { building = outer; }
        }
        /// <summary>host/: builds a prefab, a template that never runs itself, and registers it for Resources.Load.</summary>
        public static GameObject Prefab(string path, Action<GameObject> build)
        {
            GameObject root = null;
            Build(() => { root = new GameObject(path); build(root); });
            Resources.Register(path, root);
            return root;
        }
        /// <summary>Builds objects as a scene does: they get Awake and OnEnable once all are there.</summary>
        public static void BuildScene(Action build)
        {
            List<GameObject> created = Build(build);
            foreach (GameObject g in created) Register(g);
            foreach (GameObject g in created.Where(g => g.transform.parent == null)) g.ActivateTree();
        }

        internal static void Register(GameObject go)
        {
            go.live = true;
            foreach (Transform c in go.transform.children) Register(c.gameObject);
            if (!objects.Contains(go)) objects.Add(go);
        }
        internal static IEnumerable<GameObject> AllGameObjects() { return objects.Where(g => !g.destroyed).ToList(); }
        /// <summary>host/: every live object, inactive ones too.</summary>
        public static IEnumerable<GameObject> Objects { get { return AllGameObjects(); } }
        internal static void Track(MonoBehaviour b) { tracked.Add(b); }

        // Scenes: host/ registers a builder per name; its index is the order of registration.
        public static void RegisterScene(string name, Action build) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = build; }
        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            sceneToLoad = name;
        }
        public static void LoadSceneNow(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) DestroyNow(g);
            AddScene(name);
            foreach (GameObject g in AllGameObjects().Where(g => g.keptOnLoad))
                foreach (GameObject a in g.ActiveTree()) a.SendMessage("OnLevelWasLoaded", sceneOrder.IndexOf(name));
        }
        internal static void AddScene(string name)
        {
            BuildScene(scenes[name]);
        }

        // Messages by name, private ones too; with an argument the one-parameter form is preferred, else the parameterless one.
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        public static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
            return methodCache[(type, name)] = list.ToArray();
        }
        internal static object Call(Component target, string name, object arg, bool rethrow = false)
        {
            MethodInfo[] ms = Methods(target.GetType(), name);
            int wanted = arg == null ? 0 : 1;
            MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == wanted) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 1 - wanted);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { if (rethrow) throw e.InnerException; Debug.LogException(e.InnerException); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            owner.coroutines.Add(c);
            Track(owner);
            c.Advance();
            return c;
        }

        internal static void DestroyLater(Object obj, float t) { laterDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            // A Transform falls through to the GameObject branch below and takes its whole object
            // with it, whereas Unity refuses to destroy a Transform and logs an error.
            if (obj is Component comp && !(obj is Transform))
            {
                if (comp is Behaviour b) b.Deactivated();
                if (comp is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            if (!(obj is GameObject) && !(obj is Component)) { obj.destroyed = true; return; }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            foreach (GameObject g in go.ActiveTree()) foreach (Component c in g.components.ToList()) if (c is Behaviour b) b.Deactivated();
            DestroyTree(go);
            go.transform.SetParent(null, false);
        }
        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour b && b.enabledSelf && !b.destroyed) list.Add(b);
            return list;
        }
        static void Send(string message)
        {
            foreach (MonoBehaviour b in Running())
                if (!b.destroyed && b.isActiveAndEnabled && b.started) Call(b, message, null);
        }

        /// <summary>The player quits: OnApplicationQuit to every behaviour, and PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Running()) Call(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>One frame of the player loop; deltaTime is the unscaled time it covers.</summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            FrameStart?.Invoke();
            foreach (MonoBehaviour b in Running())
                if (!b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", null); }

            fixedBacklog += deltaTime * Time.timeScale;
            // There is no cap like Unity's Time.maximumDeltaTime: a long frame runs every fixed
            // step it owes, so Step(1) at the default 0.02 runs about fifty FixedUpdates.
            while (fixedBacklog >= Time.fixedDeltaTime && Time.timeScale > 0)
            {
                fixedBacklog -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                // Time.time keeps the last frame's value during FixedUpdate, whereas Unity returns
                // fixedTime there.
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics.Simulate();
                Resume(y => y is WaitForFixedUpdate);
            }

            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Send("Update");
            RunInvokes();
            Resume(y => y == null || (y is WaitForSeconds w && Time.time >= w.until) || (y is WWW www && www.isDone) || (y is Coroutine c && c.done));
            Send("LateUpdate");
            Resume(y => y is WaitForEndOfFrame, true);

            foreach (var d in laterDestroy.Where(d => Time.time >= d.Key).ToList()) { laterDestroy.Remove(d); pendingDestroy.Add(d.Value); }
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            tracked.RemoveWhere(b => b.destroyed);
            if (sceneToLoad != null) { string s = sceneToLoad; sceneToLoad = null; LoadSceneNow(s); }
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour b in tracked.ToList())
                foreach (Invocation i in b.invokes.ToList())
                {
                    if (b.destroyed || Time.time < i.at || !b.invokes.Contains(i)) continue;
                    if (i.repeat > 0) i.at += i.repeat; else b.invokes.Remove(i);
                    MethodInfo m = Methods(b.GetType(), i.method).FirstOrDefault(x => x.GetParameters().Length == 0);
                    if (m == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + i.method + " couldn't be called."); continue; }
                    try { m.Invoke(b, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
        }

        // A routine resumes at a later frame than the one it yielded in, but for the end of that frame.
        static void Resume(Func<object, bool> ready, bool sameFrame = false)
        {
            foreach (MonoBehaviour b in tracked.ToList())
                foreach (Coroutine c in b.coroutines.ToList())
                    if (!c.done && !b.destroyed && (sameFrame || c.frame < Time.frameCount) && ready(c.waitingFor)) c.Advance();
        }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float until;
        /// <summary>
        /// The deadline is fixed when the object is made, so a cached instance yielded again does
        /// not wait, whereas Unity times each yield of it from that yield.
        /// </summary>
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal object waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            stack.Push(routine);
        }
        internal void Stop() { done = true; owner.coroutines.Remove(this); }

        // Runs the routine up to its next yield; a yielded IEnumerator runs nested.
        internal int frame;
        internal void Advance()
        {
            waitingFor = null;
            frame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingFor = top.Current;
                return;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// realtimeSinceStartup counts from when Time is first set up, which can be later than the
        /// player start Unity counts from.
        /// </summary>
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }
}
