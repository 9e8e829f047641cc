// Host API (not in Unity): the frame loop and lifecycle that the Unity player runs. Keeps the live objects and
// components, calls Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnDisable/OnDestroy by name (reflection,
// cached per type, private methods too), runs coroutines (yielding null, WaitForSeconds or an IEnumerator),
// processes Destroy at the end of the frame, scene loads at the start of the next one. Exceptions from scripts
// are logged with Debug.LogError and the loop goes on.
// Does not do: script execution order, WaitForEndOfFrame, multiple scenes as objects, threading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<Component> s_startPending = new List<Component>();
        static readonly List<Component> s_deferred = new List<Component>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<GameObject> s_destroyQueue = new List<GameObject>();
        static readonly List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();
        static int s_buildDepth;
        static double s_fixedAccum;

        public static event Action OnReset;
        public static event Action OnFixedStep;
        public static event Action OnBeforeUpdate;
        public static event Action OnAfterUpdate;

        /// <summary>Live scene objects (incl. DontDestroyOnLoad), not prefabs.</summary>
        public static IEnumerable<GameObject> AllObjects =>
            s_objects.Where(go => !go.m_destroyed && !IsAsset(go)).ToArray();

        // ---------------- host API ----------------
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && s_objects.Count > 0; pass++)
                foreach (GameObject go in s_objects.ToArray())
                    if (!go.m_destroyed && go.transform.m_parent is null) DestroyNow(go);
            foreach (GameObject go in s_objects) go.m_destroyed = true;
            foreach (Component c in s_components) c.m_destroyed = true;
            s_objects.Clear();
            s_components.Clear();
            s_startPending.Clear();
            s_deferred.Clear();
            s_coroutines.Clear();
            s_destroyQueue.Clear();
            s_pendingOps.Clear();
            s_buildDepth = 0;
            s_fixedAccum = 0;
            Time.Reset();
            SceneManager.ResetState();
            Input.ResetState();
            Random.ResetState();
            PlayerPrefs.ResetState();
            Application.ResetState();
            SafeInvoke(OnReset);
        }

        public static void Frame(float dt = 1f / 30f)
        {
            Time.s_deltaTime = dt * Time.s_timeScale;
            Time.s_time += Time.s_deltaTime;
            Time.s_unscaledTime += dt;
            Time.s_frameCount++;
            Input.BeginFrame();

            CompletePendingOps();
            SceneManager.ProcessPending();
            RunStarts();

            // fixed steps in scaled time
            s_fixedAccum += Time.s_deltaTime;
            float frameDelta = Time.s_deltaTime;
            // Nothing caps how many fixed steps one frame runs here; Unity limits the catch-up
            // with Time.maximumDeltaTime.
            while (s_fixedAccum + 1e-6 >= Time.s_fixedDeltaTime)
            {
                s_fixedAccum -= Time.s_fixedDeltaTime;
                Time.s_deltaTime = Time.s_fixedDeltaTime;
                RunMethod(m => m.FixedUpdate);
                SafeInvoke(OnFixedStep);
            }
            Time.s_deltaTime = frameDelta;

            SafeInvoke(OnBeforeUpdate);
            RunStarts();
            RunMethod(m => m.Update);
            TickCoroutines();
            SafeInvoke(OnAfterUpdate);
            RunMethod(m => m.LateUpdate);
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        public static void Step(float seconds, float dt = 1f / 30f)
        {
            double elapsed = 0;
            do
            {
                Frame(dt);
                elapsed += dt;
            } while (elapsed + 1e-6 < seconds);
        }

        public static void Build(Action build)
        {
            s_buildDepth++;
            try { build(); }
            finally
            {
                s_buildDepth--;
                if (s_buildDepth == 0) FlushDeferred();
            }
        }

        public static void MakePrefab(GameObject go)
        {
            go.m_asset = true;
            RefreshTree(go);
        }

        // ---------------- registry ----------------
        internal static void RegisterObject(GameObject go) => s_objects.Add(go);
        internal static void RegisterComponent(Component c) => s_components.Add(c);

        internal static bool IsAsset(GameObject go)
        {
            for (Transform t = go.m_transform; !(t is null); t = t.m_parent)
                if (t.m_gameObject.m_asset) return true;
            return false;
        }

        // Components on active scene objects (FindObjectsOfType).
        internal static IEnumerable<Component> SceneComponents(bool includeInactive)
        {
            foreach (Component c in s_components.ToArray())
                if (!c.m_destroyed && !IsAsset(c.m_gameObject) && (includeInactive || c.m_gameObject.activeInHierarchy))
                    yield return c;
        }

        // ---------------- lifecycle ----------------
        internal static void RefreshTree(GameObject go)
        {
            if (go is null || go.m_destroyed) return;
            foreach (Component c in go.m_components.ToArray()) RefreshComponent(c);
            foreach (Transform ch in go.m_transform.m_children.ToArray()) RefreshTree(ch.m_gameObject);
        }

        internal static void RefreshComponent(Component c)
        {
            if (c.m_destroyed || c.m_destroying || c is Transform || c.m_awakeRunning) return;
            GameObject go = c.m_gameObject;
            bool active = go.activeInHierarchy && !IsAsset(go);
            if (!active && c is MonoBehaviour mb) StopCoroutines(mb);
            if (active && !c.m_awoken)
            {
                if (s_buildDepth > 0) { s_deferred.Add(c); return; }
                c.m_awoken = true;
                c.m_awakeRunning = true;
                try { Call(c, Methods(c.GetType()).Awake); }
                finally { c.m_awakeRunning = false; }
                if (c.m_destroyed || c.m_destroying) return;
                active = go.activeInHierarchy && !IsAsset(go);
            }
            bool live = active && c.m_awoken && (!(c is Behaviour b) || b.m_enabled);
            if (live && !c.m_enabledState)
            {
                if (s_buildDepth > 0) { s_deferred.Add(c); return; }
                c.m_enabledState = true;
                if (!c.m_started) s_startPending.Add(c);
                Call(c, Methods(c.GetType()).OnEnable);
            }
            else if (!live && c.m_enabledState)
            {
                c.m_enabledState = false;
                Call(c, Methods(c.GetType()).OnDisable);
            }
        }

        static void FlushDeferred()
        {
            while (s_deferred.Count > 0)
            {
                Component[] list = s_deferred.ToArray();
                s_deferred.Clear();
                foreach (Component c in list) RefreshComponent(c);
            }
        }

        static void RunStarts()
        {
            while (s_startPending.Count > 0)
            {
                Component[] list = s_startPending.ToArray();
                s_startPending.Clear();
                foreach (Component c in list)
                {
                    if (c.m_destroyed || c.m_started || !c.m_enabledState) continue;
                    c.m_started = true;
                    object r = Call(c, Methods(c.GetType()).Start);
                    if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                }
            }
        }

        static void RunMethod(Func<LifeMethods, MethodInfo> pick)
        {
            foreach (Component c in s_components.ToArray())
            {
                if (c.m_destroyed || !c.m_enabledState || !c.m_started) continue;
                MethodInfo m = pick(Methods(c.GetType()));
                if (m != null) Call(c, m);
            }
        }

        // ---------------- destroy ----------------
        internal static void QueueDestroy(GameObject go) => s_destroyQueue.Add(go);

        static void ProcessDestroyQueue()
        {
            if (s_destroyQueue.Count == 0) return;
            GameObject[] list = s_destroyQueue.ToArray();
            s_destroyQueue.Clear();
            foreach (GameObject go in list) DestroyNow(go);
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go is null || go.m_destroyed || go.m_destroying) return;
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            foreach (GameObject g in all)
            {
                g.m_destroying = true;
                foreach (Component c in g.m_components) c.m_destroying = true;
            }
            foreach (GameObject g in all)
                foreach (Component c in g.m_components.ToArray()) DisableForDestroy(c);
            foreach (GameObject g in all)
                foreach (Component c in g.m_components.ToArray())
                    if (c.m_awoken) Call(c, Methods(c.GetType()).OnDestroy);
            Transform p = go.m_transform.m_parent;
            if (!(p is null)) p.m_children.Remove(go.m_transform);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components) MarkDestroyed(c);
                g.m_destroyed = true;
                s_objects.Remove(g);
            }
        }

        static void DisableForDestroy(Component c)
        {
            if (c is MonoBehaviour mb) StopCoroutines(mb);
            if (!c.m_enabledState) return;
            c.m_enabledState = false;
            Call(c, Methods(c.GetType()).OnDisable);
        }

        static void MarkDestroyed(Component c)
        {
            c.m_destroyed = true;
            s_components.Remove(c);
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }

        static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform ch in go.m_transform.m_children.ToArray()) CollectTree(ch.m_gameObject, all);
        }

        // Scene load: destroy every scene root that is neither DontDestroyOnLoad nor a prefab.
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent is null && !go.m_asset && !go.m_dontDestroy)
                    DestroyNow(go);
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_coroutines)
                if (ReferenceEquals(co.m_owner, owner)) co.m_done = true;
        }

        static void Advance(Coroutine co)
        {
            co.m_lastFrame = Time.s_frameCount;
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    co.m_done = true;
                    return;
                }
                if (co.m_done) return; // stopped from inside
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { co.m_done = true; return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                // Any other yielded value, including a Coroutine, an AsyncOperation or
                // WaitForEndOfFrame, resumes on the next frame here; Unity waits for that
                // coroutine or operation to finish, or for the end of the frame.
                co.m_resumeAt = cur is WaitForSeconds w ? Time.s_time + w.m_Seconds : 0;
                return;
            }
        }

        static void TickCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done || co.m_lastFrame == Time.s_frameCount) continue;
                MonoBehaviour owner = co.m_owner;
                if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy) { co.m_done = true; continue; }
                if (Time.s_time + 1e-6 >= co.m_resumeAt) Advance(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // ---------------- async operations ----------------
        // Completes op at the start of the next frame.
        internal static void CompleteNextFrame(AsyncOperation op) => s_pendingOps.Add(op);

        static void CompletePendingOps()
        {
            AsyncOperation[] list = s_pendingOps.ToArray();
            s_pendingOps.Clear();
            foreach (AsyncOperation op in list) op.Complete();
        }

        // ---------------- reflection ----------------
        internal sealed class LifeMethods
        {
            /// <summary>
            /// The loop calls only these eight messages; Unity also sends physics, OnGUI,
            /// OnValidate and application messages such as OnApplicationQuit, which never arrive
            /// here.
            /// </summary>
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
        }

        static readonly Dictionary<Type, LifeMethods> s_life = new Dictionary<Type, LifeMethods>();
        static readonly Dictionary<(Type, string), MethodInfo> s_noArg = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_messages = new Dictionary<(Type, string, Type), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static LifeMethods Methods(Type t)
        {
            if (!s_life.TryGetValue(t, out LifeMethods m))
            {
                m = new LifeMethods
                {
                    Awake = FindNoArg(t, "Awake"),
                    OnEnable = FindNoArg(t, "OnEnable"),
                    Start = FindNoArg(t, "Start"),
                    FixedUpdate = FindNoArg(t, "FixedUpdate"),
                    Update = FindNoArg(t, "Update"),
                    LateUpdate = FindNoArg(t, "LateUpdate"),
                    OnDisable = FindNoArg(t, "OnDisable"),
                    OnDestroy = FindNoArg(t, "OnDestroy"),
                };
                s_life[t] = m;
            }
            return m;
        }

        static MethodInfo FindNoArg(Type type, string name)
        {
            if (s_noArg.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            s_noArg[(type, name)] = found;
            return found;
        }

        // Method `name` taking one parameter that accepts `value` (or none).
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            Type vt = value?.GetType();
            if (s_messages.TryGetValue((type, name, vt), out MethodInfo found)) return found;
            MethodInfo noArg = null;
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (vt == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(vt))) { found = m; break; }
                    if (ps.Length == 0 && noArg == null) noArg = m;
                }
            found = found ?? noArg;
            s_messages[(type, name, vt)] = found;
            return found;
        }

        internal static void CallByName(object target, string name)
        {
            MethodInfo m = FindNoArg(target.GetType(), name);
            if (m != null) Invoke(target, m, null);
        }

        static object Call(Component c, MethodInfo m) => m == null ? null : Invoke(c, m, null);

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static void LogException(Exception e)
        {
            // Only the first stack frame outside System.Reflection is kept; Unity's console shows
            // the full trace.
            string top = e.StackTrace == null ? "" : string.Join("\n", e.StackTrace.Split('\n').Where(s => !s.Contains(" System.Reflection.")).Take(1).Select(s => s.TrimEnd()));
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + top);
        }

        /// <summary>Runs each handler, logging one that throws and going on (as the EventSystem does).</summary>
        public static void SafeInvoke(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
            {
                try { d(); }
                catch (Exception e) { LogException(e); }
            }
        }

        internal static void SafeInvoke<T>(Action<T> a, T arg)
        {
            if (a == null) return;
            foreach (Action<T> d in a.GetInvocationList())
            {
                try { d(arg); }
                catch (Exception e) { LogException(e); }
            }
        }
    }
}
