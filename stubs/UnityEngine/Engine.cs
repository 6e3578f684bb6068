// The engine stand-in's player loop. Not part of Unity's API: the start (example/) and the tests
// drive the game with Engine.Step / Run / RunUntil. Each frame, with a fixed time step:
// Start (for scripts not yet started), Update, coroutines, LateUpdate,
// end-of-frame coroutines, then the objects destroyed during the frame go.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene's roots, awake scripts, running coroutines and pending destroys in static
    /// lists, and Step walks them once per frame, copying each list first so scripts may add or
    /// remove entries during a pass. Message methods are found by reflection and cached per type,
    /// name and argument count. Exceptions from scripts are caught, kept in errors and logged, so
    /// one failing script does not stop the frame. Unlike Unity's loop, it has no FixedUpdate,
    /// physics or rendering.
    /// </summary>
    public static class Engine
    {
        /// <summary>The fixed time step, in seconds.</summary>
        public static float deltaTime = 1f / 30f;

        /// <summary>Exceptions thrown by the game's scripts, logged as Unity logs them.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly object mainThreadLock = new object();
        static readonly Queue<Action> mainThreadActions = new Queue<Action>();

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            RunMainThreadActions();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e);
                }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb) && mb.started) Call(mb, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !c.endOfFrame && Ready(c)) c.Step();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb) && mb.started) Call(mb, "LateUpdate");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.endOfFrame) c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= Time.time + 1e-4f)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
            // The clock moves only after the whole frame, by the fixed step, so every call within
            // one frame sees the same Time.time. Unity instead times each frame by the real time
            // it took.
            Time.time += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Runs frames until the condition holds (checked before each frame); false if it never did.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 20000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        /// <summary>Runs frames for the given number of seconds of game time.</summary>
        public static void RunSeconds(float seconds) { Run((int)Math.Ceiling(seconds / deltaTime)); }

        /// <summary>Queues an action to run on the frame loop's thread at the start of the next frame.</summary>
        public static void Post(Action action)
        {
            lock (mainThreadLock) mainThreadActions.Enqueue(action);
        }

        static void RunMainThreadActions()
        {
            while (true)
            {
                Action action;
                lock (mainThreadLock)
                {
                    if (mainThreadActions.Count == 0) return;
                    action = mainThreadActions.Dequeue();
                }
                try { action(); } catch (Exception e) { Report(e); }
            }
        }

        /// <summary>Destroys every scene object and clears the clock, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            errors.Clear();
            lock (mainThreadLock) mainThreadActions.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
            Resources.ClearCache();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static bool Ready(Coroutine c)
        {
            if (c.ready != null)
            {
                try { return c.ready(); } catch (Exception e) { Report(e); c.done = true; return false; }
            }
            return Time.time + 1e-4f >= c.resumeAt;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new Stack<GameObject>(roots.ToArray().Reverse());
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (go.destroyed) continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        // ---- lifecycle ----

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken) return;
            mb.awoken = true;
            if (!behaviours.Contains(mb)) behaviours.Add(mb);
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!mb.awoken) Awaken(mb);
                else if (mb.enabled) Call(mb, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    StopCoroutines(mb, x => true);
                    if (mb.enabled) Call(mb, "OnDisable");
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here takes its whole GameObject with it, whereas Unity
                // refuses to destroy a Transform and logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                StopCoroutines(mb, x => true);
                if (active && mb.enabled) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == owner && !c.done && which(c)) c.done = true;
        }

        // ---- messages by reflection ----

        /// <summary>Calls a message method (Awake, Update, ...) if the script has one; exceptions are logged.</summary>
        internal static object Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMessage(mb.GetType(), message, null);
            if (m == null || m.GetParameters().Length != 0) return null;
            return Invoke(mb, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Debug.LogException(e);
        }

        internal static MethodInfo FindMessage(Type type, string name, object arg)
        {
            int wanted = arg == null ? 0 : 1;
            lock (methods)
            {
                if (methods.TryGetValue((type, name + wanted), out MethodInfo cached)) return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                        {
                            if (found == null || m.GetParameters().Length == wanted) found = m;
                        }
                methods[(type, name + wanted)] = found;
                return found;
            }
        }
    }
}
