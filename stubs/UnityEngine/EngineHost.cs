// Stand-in for the Unity player loop (the only non-Unity API of the engine stand-in): EngineHost.Step runs frames,
// Reset unloads everything, RegisterScene/LoadScene build scenes in code. Also the world's bookkeeping: objects,
// behaviours, lifecycle messages, coroutines, Invoke, Destroy queue, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly List<(Object obj, float time)> s_TimedDestroys = new List<(Object, float)>();
        private static readonly List<SceneData> s_Scenes = new List<SceneData>();
        private static readonly List<AsyncOperation> s_PendingLoads = new List<AsyncOperation>();
        private static readonly List<AsyncOperation> s_PendingUnloads = new List<AsyncOperation>();
        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static SceneData s_Building, s_Waking, s_DontDestroy;

        private sealed class InvokeEntry { public MonoBehaviour owner; public string name; public float due, rate; }

        // ---------------------------------------------------------------- host API

        /// <summary>Runs <paramref name="frames"/> frames of the player loop.</summary>
        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Unloads every scene object (OnDisable/OnDestroy run), clears scenes, queues, the Resources cache and Time,
        /// so a test can boot again. Loaded assets stay valid (game statics may hold them), as in the engine.</summary>
        public static void Reset()
        {
            // Latest first, so what a later object's OnDestroy looks up (a manager made before it) is still there. Objects
            // made by OnDestroy handlers while unloading go too, as the engine's scene cleanup removes them; a few
            // passes, since their own OnDestroy may make one more.
            for (int pass = 0; pass < 4; pass++)
            {
                var objs = s_Objects.ToArray();
                for (int i = objs.Length - 1; i >= 0; i--)
                    if (!objs[i].m_Destroyed && objs[i].m_Transform.m_Parent == null && !objs[i].m_IsAsset) DestroyNow(objs[i]);
            }
            s_Objects.RemoveAll(go => go.m_Destroyed); s_Behaviours.RemoveAll(mb => mb.m_Destroyed);  // assets outlive a boot
            s_Coroutines.Clear(); s_Invokes.Clear();
            s_DestroyQueue.Clear(); s_TimedDestroys.Clear(); s_Scenes.Clear(); s_PendingLoads.Clear(); s_PendingUnloads.Clear();
            s_Building = s_Waking = s_DontDestroy = null;
            Resources.ClearCache();
            Input.s_Held.Clear();
            Time.Reset();
        }

        /// <summary>Registers the code that builds a scene; SceneManager.LoadScene(Async)(name) runs it.</summary>
        public static void RegisterScene(string name, Action build) => s_Builders[name] = build;

        /// <summary>Loads a registered scene now (single mode: other scenes are unloaded).</summary>
        public static void LoadScene(string name) => LoadSceneNow(name, LoadSceneMode.Single);

        /// <summary>Sends a message (e.g. "OnApplicationPause", true) to every active behaviour that has that method.</summary>
        public static void Broadcast(string methodName, params object[] args)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Messages.Send(mb, methodName, args);
        }

        /// <summary>Holds a key down (Input.GetKey reads true) or lets it go, as a keyboard would.</summary>
        public static void HoldKey(KeyCode key, bool held)
        {
            if (held) Input.s_Held.Add(key); else Input.s_Held.Remove(key);
        }

        /// <summary>Gives the null serialized reference fields of the object's components blank objects (or the scene's
        /// manager of that type), as Resources does for placeholder prefabs; lets a scene built in code stay short.</summary>
        public static void FillPlaceholders(GameObject go) => AssetLoader.FillBlanks(go, 0);

        // ---------------------------------------------------------------- frame

        private static void Frame()
        {
            Time.Advance();
            // A pending async load finishes whole on the first frame that finds
            // allowSceneActivation true: the builder runs and the objects wake in one go, where
            // Unity spreads loading over several frames.
            foreach (var op in s_PendingLoads.ToArray())
                if (op.allowSceneActivation) { s_PendingLoads.Remove(op); op.m_Activate(); op.Complete(); }
            foreach (var (obj, time) in s_TimedDestroys.ToArray())
                if (Time.time >= time) { s_TimedDestroys.Remove((obj, time)); QueueDestroy(obj, 0f); }

            var mbs = s_Behaviours.ToArray();
            foreach (var mb in mbs) if (Runnable(mb)) StartIfNeeded(mb);
            // FixedUpdate and the Rigidbody step run exactly once per frame here, with that
            // frame's deltaTime; Unity runs them zero or more times per frame on a fixed timestep.
            Run(mbs, "FixedUpdate");
            foreach (Rigidbody rb in SceneObjects(typeof(Rigidbody), false)) rb.Simulate(Time.deltaTime);
            Resume(y => y is WaitForFixedUpdate);
            Run(s_Behaviours.ToArray(), "Update");
            RunInvokes();
            Resume(Ready);
            Run(s_Behaviours.ToArray(), "LateUpdate");
            // There is no rendering step, so WaitForEndOfFrame resumes right after LateUpdate.
            Resume(y => y is WaitForEndOfFrame);
            while (s_DestroyQueue.Count > 0)
            {
                var q = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in q) DestroyNow(o);
            }
            foreach (var op in s_PendingUnloads) op.Complete();
            s_PendingUnloads.Clear();
        }

        private static bool Runnable(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Awoken && mb.enabled && mb.m_GameObject.activeInHierarchy;

        private static void StartIfNeeded(MonoBehaviour mb)
        {
            if (mb.m_Started) return;
            mb.m_Started = true;
            Messages.Send(mb, "Start");
        }

        private static void Run(MonoBehaviour[] mbs, string message)
        {
            foreach (var mb in mbs)
            {
                if (!Runnable(mb) || !Messages.Has(mb, message)) continue;
                StartIfNeeded(mb);
                if (Runnable(mb)) Messages.Send(mb, message);
            }
        }

        // ---------------------------------------------------------------- objects and lifecycle

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static void MoveToEnd(GameObject go) { if (s_Objects.Remove(go)) s_Objects.Add(go); }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (var o in s_Objects)
            {
                if (o == go) return i;
                if (o.m_Transform.m_Parent == null && o.m_Scene == go.m_Scene) i++;
            }
            return -1;
        }

        internal static IEnumerable<Object> SceneObjects(Type type, bool includeInactive)
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed) continue;
                var root = go.m_Transform.root.m_GameObject;
                if (root.m_IsAsset || root.m_Scene == null) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type == typeof(GameObject) || type == typeof(Object)) { yield return go; continue; }
                foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void CollectRoots(SceneData scene, List<GameObject> list)
        {
            foreach (var go in s_Objects) if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_Scene == scene && !go.m_IsAsset) list.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError($"AddComponent: '{type}' is not a concrete Component type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) ? ToRectTransform(go) : go.m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (Exception e) { Debug.LogException(e.InnerException ?? e); return null; }
            AssetLoader.FillDefaults(c, 0);
            AttachComponent(go, c, true);
            return c;
        }

        internal static void AttachComponent(GameObject go, Component c, bool wake)
        {
            c.m_GameObject = go;
            if (c is Transform t) { go.m_Transform = t; go.m_Components.Insert(0, t); return; }
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
                if (wake && go.activeInHierarchy && !Deferred(go)) WakeBehaviour(mb);
            }
        }

        /// <summary>Replaces a GameObject's Transform by a RectTransform (what AddComponent&lt;RectTransform&gt; does in the engine).</summary>
        internal static RectTransform ToRectTransform(GameObject go)
        {
            if (go.m_Transform is RectTransform r) return r;
            var old = go.m_Transform;
            var rt = new RectTransform { m_GameObject = go };
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (var ch in old.m_Children) { ch.m_Parent = rt; rt.m_Children.Add(ch); }
            old.m_Children.Clear();
            old.m_Destroyed = true;
            go.m_Components[0] = rt;
            go.m_Transform = rt;
            return rt;
        }

        private static void WakeBehaviour(MonoBehaviour mb)
        {
            if (!mb.m_Awoken) { mb.m_Awoken = true; Messages.Send(mb, "Awake"); }
            if (mb.enabled && !mb.m_EnabledCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_EnabledCalled = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        /// <summary>The GameObject became active in the hierarchy: pending Awake, then OnEnable, down the hierarchy.</summary>
        internal static void Wake(GameObject go)
        {
            if (Deferred(go)) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed && go.activeInHierarchy) WakeBehaviour(mb);
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf && go.activeInHierarchy) Wake(ch.m_GameObject);
        }

        /// <summary>While a scene is built, its objects wait: they wake in creation order when the builder returns, as in a scene load.</summary>
        private static bool Deferred(GameObject go) => s_Building != null && go.m_Transform.root.m_GameObject.m_Scene == s_Building;

        /// <summary>The GameObject became inactive in the hierarchy: OnDisable, coroutines stop.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutine(mb, null, null);
                    if (mb.m_EnabledCalled) { mb.m_EnabledCalled = false; Messages.Send(mb, "OnDisable"); }
                }
            foreach (var ch in go.m_Transform.m_Children.ToArray()) Sleep(ch.m_GameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.m_EnabledCalled) { mb.m_EnabledCalled = true; Messages.Send(mb, "OnEnable"); }
            else if (!mb.enabled && mb.m_EnabledCalled) { mb.m_EnabledCalled = false; Messages.Send(mb, "OnDisable"); }
        }

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f) s_TimedDestroys.Add((obj, Time.time + t));
            else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Sleep(go);
                    SendDestroy(go);
                    MarkDestroyed(go);
                    go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case MonoBehaviour mb:
                    if (mb.m_EnabledCalled) { mb.m_EnabledCalled = false; Messages.Send(mb, "OnDisable"); }
                    StopCoroutine(mb, null, null);
                    CancelInvoke(mb, null);
                    if (mb.m_Awoken) Messages.Send(mb, "OnDestroy");
                    mb.m_Destroyed = true;
                    s_Behaviours.Remove(mb);
                    mb.m_GameObject.m_Components.Remove(mb);
                    break;
                case Component c:
                    c.m_Destroyed = true;
                    c.m_GameObject.m_Components.Remove(c);
                    break;
                case ScriptableObject so:
                    Messages.Send(so, "OnDisable");
                    Messages.Send(so, "OnDestroy");
                    so.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void SendDestroy(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    StopCoroutine(mb, null, null);
                    CancelInvoke(mb, null);
                    if (mb.m_Awoken) Messages.Send(mb, "OnDestroy");
                }
            foreach (var ch in go.m_Transform.m_Children.ToArray()) SendDestroy(ch.m_GameObject);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var ch in go.m_Transform.m_Children.ToArray()) MarkDestroyed(ch.m_GameObject);
            foreach (var c in go.m_Components) { c.m_Destroyed = true; if (c is MonoBehaviour mb) s_Behaviours.Remove(mb); }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(c);
            Advance(c);
            // As the engine does, a routine that ended within this first step gives null (the game
            // tests its coroutine field against null to start the next one).
            return c.m_Done ? null : c;
        }

        /// <summary>Runs the coroutine up to its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                bool more;
                try { more = c.m_Routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (c.m_Done) return;
                if (!more) { Finish(c); return; }
                var y = c.m_Routine.Current;
                c.m_WaitFrame = Time.frameCount;
                if (y is IEnumerator e2)
                {
                    var nested = new Coroutine { m_Owner = c.m_Owner, m_Routine = e2, m_Nested = true };
                    s_Coroutines.Add(nested);
                    Advance(nested);
                    y = nested;
                }
                c.m_Wait = y;
                if (y is WaitForSeconds w) c.m_WaitUntil = Time.time + w.m_Seconds;
                if (y is Coroutine inner)
                {
                    if (inner.m_Done) continue;
                    inner.m_Waiters.Add(c);
                }
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
            foreach (var w in c.m_Waiters.ToArray()) if (!w.m_Done && w.m_Wait == c) Advance(w);
        }

        private static bool Ready(object y)
        {
            switch (y)
            {
                case WaitForFixedUpdate _: case WaitForEndOfFrame _: case Coroutine _: return false;
                case WaitForSeconds _: return true;  // deadline checked in Resume
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        private static void Resume(Func<object, bool> ready)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_Owner.m_Destroyed) continue;
                bool normal = ready == (Func<object, bool>)Ready;
                if (!ready(c.m_Wait)) continue;
                if (normal && (Time.frameCount <= c.m_WaitFrame || (c.m_Wait is WaitForSeconds && Time.time + 1e-4f < c.m_WaitUntil))) continue;
                Advance(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine)
        {
            foreach (var c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)owner && (coroutine == null && routine == null || c == (object)coroutine || c.m_Routine == routine))
                    for (var k = c; k != null && !k.m_Done; k = k.m_Wait is Coroutine n && n.m_Nested ? n : null)
                    {
                        k.m_Done = true;   // a yielded IEnumerator is part of the same coroutine and stops with it
                        s_Coroutines.Remove(k);
                    }
        }

        // ---------------------------------------------------------------- Invoke

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate) =>
            s_Invokes.Add(new InvokeEntry { owner = owner, name = name, due = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string name) =>
            s_Invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));

        internal static bool IsInvoking(MonoBehaviour owner, string name) =>
            s_Invokes.Exists(e => e.owner == (object)owner && (name == null || e.name == name));

        private static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (Time.time + 1e-4f < e.due || !e.owner.m_GameObject.activeInHierarchy) continue;
                if (e.rate > 0f) e.due += e.rate; else s_Invokes.Remove(e);
                Messages.Call(e.owner, e.name, out bool found);
                if (!found) Debug.LogError($"Trying to Invoke method: {e.owner.GetType().Name}.{e.name} couldn't be called.");
            }
        }

        // ---------------------------------------------------------------- scenes

        internal static List<SceneData> LoadedScenes() => s_Scenes.FindAll(s => s.isLoaded && s != s_DontDestroy);

        internal static SceneData ActiveScene(bool create)
        {
            if (s_Building != null) return s_Building;
            if (s_Waking != null) return s_Waking;   // what wakes with a loading scene is created in that scene
            foreach (var s in s_Scenes) if (s.isLoaded && s != s_DontDestroy) return s;
            if (!create) return null;
            var d = new SceneData { name = "Untitled", isLoaded = true };
            s_Scenes.Add(d);
            return d;
        }

        internal static SceneData SceneForNewObject() => ActiveScene(true);

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (s_DontDestroy == null) { s_DontDestroy = new SceneData { name = "DontDestroyOnLoad", isLoaded = true }; s_Scenes.Add(s_DontDestroy); }
            // Any object moves its whole root here, even when it is a child; Unity applies
            // DontDestroyOnLoad only to root objects and warns otherwise.
            go.m_Transform.root.m_GameObject.m_Scene = s_DontDestroy;
        }

        internal static void LoadSceneNow(string name, LoadSceneMode mode)
        {
            // Scenes come only from builders given to RegisterScene, not from build settings. An
            // unknown name logs an error and loads nothing.
            if (!s_Builders.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered (EngineHost.RegisterScene)");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var s in LoadedScenes()) { UnloadScene(s); }
            var data = new SceneData { name = name };
            s_Scenes.Add(data);
            var prev = s_Building;
            s_Building = data;
            // A builder that throws is only logged. The scene still counts as loaded, and whatever
            // the builder made before the throw is woken.
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_Building = prev; data.isLoaded = true; }
            var prevWaking = s_Waking;
            s_Waking = data;
            try
            {
                foreach (var go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_Scene == data && go.activeInHierarchy) Wake(go);
            }
            finally { s_Waking = prevWaking; }
        }

        internal static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            if (!s_Builders.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered (EngineHost.RegisterScene)");
                return null;
            }
            var op = new AsyncOperation { m_Activate = () => LoadSceneNow(name, mode) };
            s_PendingLoads.Add(op);
            return op;
        }

        internal static AsyncOperation UnloadScene(SceneData scene)
        {
            var op = new AsyncOperation();
            if (scene == null || !scene.isLoaded) { Debug.LogError("Scene to unload is invalid"); op.Complete(); return op; }
            var roots = new List<GameObject>();
            CollectRoots(scene, roots);
            scene.isLoaded = false;
            s_Scenes.Remove(scene);
            foreach (var go in roots) QueueDestroy(go, 0f);
            s_PendingUnloads.Add(op);
            return op;
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? pos, Quaternion? rot) =>
            Cloner.Instantiate(original, parent, worldPositionStays, pos, rot);
    }
}
