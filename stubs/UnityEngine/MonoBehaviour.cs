// Stand-in for the Unity engine (not the engine itself): behaviours, coroutines, Invoke and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<IEnumerator> coroutines = new List<IEnumerator>();

        internal void ResetState() { awoken = started = false; coroutines = new List<IEnumerator>(); }

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(i => i.mb == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts even on an inactive object. Unity refuses to start a coroutine on
            // an inactive object and logs an error.
            coroutines.Add(routine);
            Engine.Step(this, routine);
            return new Coroutine();
        }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.Method(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine { }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType;
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad) { this.loadType = loadType; }
    }

    /// <summary>
    /// The host's handle on the stand-in engine: it boots, runs frames and loads scenes as the
    /// engine would. One frame is 0.02 s of game time.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly Dictionary<IEnumerator, Func<bool>> waits = new Dictionary<IEnumerator, Func<bool>>();
        internal static readonly List<(string name, SceneManagement.LoadSceneMode mode, AsyncOperation op)> loads = new List<(string, SceneManagement.LoadSceneMode, AsyncOperation)>();
        internal static readonly List<string> unloads = new List<string>();
        internal static string loadingScene;
        internal static string activeScene = "";
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool QuitRequested { get; internal set; }

        /// <summary>Every live object, root objects first in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects => objects.Where(g => !g.Dead).ToList();

        /// <summary>Runs the [RuntimeInitializeOnLoadMethod] methods of an assembly: BeforeSceneLoad ones now, the rest after the first scene.</summary>
        public static void RunInitializeMethods(Assembly assembly, RuntimeInitializeLoadType when)
        {
            foreach (var t in assembly.GetTypes())
                foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is RuntimeInitializeOnLoadMethodAttribute a && a.loadType == when)
                        Guard(() => m.Invoke(null, null));
        }

        /// <summary>Loads a scene at once (the first scene of the game).</summary>
        public static void LoadSceneNow(string name) => Load(name, SceneManagement.LoadSceneMode.Single);

        /// <summary>Makes an object an asset (a prefab): it leaves the scene and is only ever cloned.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            foreach (var g in prefab.Subtree()) objects.Remove(g);
            Resources.prefabs[path] = prefab;
        }

        public static void RunFrames(float seconds)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i < n && !QuitRequested; i++) Frame();
        }

        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>One frame, paced to real time as the player runs (so worker threads keep up).</summary>
        public static void Frame()
        {
            var due = clock.Elapsed + TimeSpan.FromSeconds(FrameTime);
            foreach (var mb in Live()) if (!mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in Live()) if (mb.started) Call(mb, "FixedUpdate");
            foreach (var mb in Live()) if (mb.started) Call(mb, "Update");
            // Only enabled behaviours reach this loop, so a disabled behaviour's coroutines pause
            // here. In Unity they keep running until the object is deactivated or destroyed.
            foreach (var mb in Live())
                foreach (var co in mb.coroutines.ToList())
                    if (!waits.TryGetValue(co, out var ready) || ready()) Step(mb, co);
            foreach (var mb in Live()) if (mb.started) Call(mb, "LateUpdate");
            foreach (var mb in Live()) if (mb.started) Call(mb, "OnGUI");
            Time.time += FrameTime;
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(inv);
                if (inv.mb) Call(inv.mb, inv.method);
            }
            Input.EndFrame();
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            foreach (var s in unloads.ToList())
                foreach (var g in objects.Where(g => g.scene == s && g.transform.parent == null).ToList()) DestroyNow(g);
            unloads.Clear();
            foreach (var l in loads.ToList())
            {
                if (l.op == null) { loads.Remove(l); Load(l.name, l.mode); continue; }
                // Progress rises by a fixed 0.3 per frame (0.3, 0.6, then 0.9 on the third frame),
                // and the scene loads that frame if activation is allowed. Unity's progress
                // follows the real loading work.
                l.op.progress = Math.Min(0.9f, l.op.progress + 0.3f);
                if (l.op.progress >= 0.9f && l.op.allowSceneActivation)
                {
                    loads.Remove(l);
                    Load(l.name, l.mode);
                    l.op.progress = 1f;
                    l.op.isDone = true;
                }
            }
            var left = due - clock.Elapsed;
            if (left > TimeSpan.Zero) System.Threading.Thread.Sleep(left);
        }

        static List<MonoBehaviour> Live() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.enabled && mb.awoken).ToList();

        static void Load(string name, SceneManagement.LoadSceneMode mode)
        {
            if (mode == SceneManagement.LoadSceneMode.Single)
            {
                foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
                activeScene = name;
            }
            loadingScene = name;
            try { SceneManagement.SceneManager.RaiseLoaded(name, mode); }
            finally { loadingScene = null; }
            foreach (var mb in pendingAwake.ToList()) if (mb.gameObject.activeInHierarchy && !mb.awoken) Wake(mb);
        }

        internal static void Added(MonoBehaviour mb)
        {
            if (loadingScene == null && mb.gameObject.activeInHierarchy) Wake(mb);
            else pendingAwake.Add(mb);
        }

        internal static void Activate(IEnumerable<GameObject> gos)
        {
            if (loadingScene != null) return;
            foreach (var g in gos.ToList())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.awoken) Wake(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
        }

        static void Wake(MonoBehaviour mb)
        {
            pendingAwake.Remove(mb);
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Deactivate(IEnumerable<GameObject> gos)
        {
            foreach (var g in gos)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    mb.coroutines.Clear();
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                }
        }

        /// <summary>
        /// Destroyed behaviours get OnDisable here but never OnDestroy. Unity also sends OnDestroy
        /// to behaviours that had been awoken.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.Dead) return;
            if (o is GameObject go)
            {
                var tree = go.Subtree().ToList();
                Deactivate(tree.Where(g => g.activeInHierarchy));
                foreach (var g in tree) { g.destroyed = true; objects.Remove(g); foreach (var c in g.components) c.destroyed = true; }
                go.transform.SetParentRaw(null);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static void Step(MonoBehaviour mb, IEnumerator co)
        {
            waits.Remove(co);
            bool more = false;
            Guard(() => more = co.MoveNext());
            if (!more) { mb.coroutines.Remove(co); return; }
            float start = Time.time;
            // Any other yielded value, including a Coroutine from StartCoroutine, resumes on the
            // next frame here. Unity waits for a yielded Coroutine to finish.
            switch (co.Current)
            {
                case WaitForSeconds w: waits[co] = () => Time.time - start >= w.seconds - 1e-4f; break;
                case AsyncOperation op: waits[co] = () => op.isDone; break;
            }
        }

        internal static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m))
            {
                for (var x = t; x != null && m == null; x = x.BaseType)
                    m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(mi => mi.Name == name);
                methods[(t, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message or handler by name, as the engine does; exceptions are caught and logged.</summary>
        public static bool Call(MonoBehaviour mb, string name, object[] args = null)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return false;
            if (args != null && m.GetParameters().Length == 0) args = null;
            Guard(() => m.Invoke(mb, args));
            return true;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
