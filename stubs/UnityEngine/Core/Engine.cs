// Stand-in for the engine: the run API for the host and the tests (settings, frames, scenes, input), the frame loop,
// the scene's root objects, object life cycle (Awake/OnEnable/Start/OnDisable/OnDestroy) and message dispatch by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        // ---- Settings (Reset puts them back to these defaults) ----
        public static string ResourcesFolder { get; set; }
        public static string SaveFolder { get; set; }
        public static RuntimePlatform Platform { get; set; }
        public static int ScreenWidth { get; set; }
        public static int ScreenHeight { get; set; }
        public static bool IsDebugBuild { get; set; }
        public static float FixedStep { get; set; }
        public static Action<string> Log { get; set; }
        public static bool QuitRequested { get; set; }
        public static Vector3 Acceleration { get; set; }
        internal static int FrameCount { get; private set; }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static string pendingScene;

        static partial void UiFrameBegin();
        static partial void UiFrameEnd();
        static partial void UiReset();

        static Engine() => SetDefaults();

        static void SetDefaults()
        {
            ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            SaveFolder = Path.Combine(AppContext.BaseDirectory, "SaveData");
            Platform = RuntimePlatform.Android;
            ScreenWidth = 1280;
            ScreenHeight = 720;
            IsDebugBuild = true;
            FixedStep = 1f / 30;
            Log = Console.WriteLine;
            QuitRequested = false;
            Acceleration = Vector3.zero;
        }

        // Destroys every object (OnDisable/OnDestroy run), clears scenes, time, input, GUI and UI state,
        // puts the settings back to their defaults and reloads PlayerPrefs.
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            FrameCount = 0;
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            PhysicsWorld.Reset();
            Resources.Reset();
            Random.Reset();
            SetDefaults();
            PlayerPrefs.Load();
            Purchasing.Store.Pays = false;
            UiReset();
        }

        public static void PressKey(KeyCode key) => Input.QueueKey(key);

        // Fingers touch the screen during the next frame: each begins a touch or, given a move, moves by it.
        public static void Touch(int fingers, Vector2? move = null)
        {
            for (int i = 0; i < fingers; i++)
                Input.QueueTouch(new Touch { phase = move.HasValue ? TouchPhase.Moved : TouchPhase.Began, deltaPosition = move ?? Vector2.zero });
        }

        // Loads Resources "Scenes/<name>" now, as a scene change does at the end of a frame.
        public static void LoadScene(string name)
        {
            pendingScene = null;
            LoadSceneNow(name);
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        public static void Seconds(float s) => Frames((int)Math.Ceiling(s / FixedStep - 1e-4));

        // Time -> Start -> physics -> Update -> Invoke and coroutines -> OnGUI -> end-of-frame coroutines
        // -> pending Destroy -> pending scene load.
        public static void Frame()
        {
            FrameCount++;
            Time.unscaledTime += FixedStep;
            // Every frame lasts exactly FixedStep of unscaled time, 1/30 s by default, unlike
            // Unity, where deltaTime comes from the measured frame time.
            Time.deltaTime = FixedStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            foreach (MonoBehaviour b in Behaviours()) if (Runs(b) && !b.started) CallStart(b);
            // PhysicsWorld.Step runs once per frame here; Unity may run its fixed-timestep physics
            // zero or several times in one frame.
            PhysicsWorld.Step();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (Runs(b) && !b.started) CallStart(b);
                // This loop sends Update but no LateUpdate, which Unity calls on every running
                // behaviour after Update and coroutines.
                if (Runs(b)) Call(b, "Update");
            }

            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.destroyed) continue;
                RunInvokes(b);
                if (b.gameObject.activeInHierarchy)
                    foreach (Coroutine co in b.coroutines.ToArray()) if (co.Ready) co.Step();
            }

            UiFrameBegin();
            // As the engine does, GUI.changed starts false in each behaviour's OnGUI.
            foreach (MonoBehaviour b in Behaviours()) if (Runs(b) && b.started) { GUI.changed = false; Call(b, "OnGUI"); }
            UiFrameEnd();

            foreach (MonoBehaviour b in Behaviours())
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    foreach (Coroutine co in b.coroutines.ToArray()) if (co.endOfFrame && !co.done) co.Step();

            ProcessDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        static bool Runs(MonoBehaviour b) =>
            !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.IsLive;

        static void CallStart(MonoBehaviour b)
        {
            b.started = true;
            Call(b, "Start");
        }

        static void RunInvokes(MonoBehaviour b)
        {
            if (b.invokes.Count == 0) return;
            foreach (var inv in b.invokes.ToArray())
            {
                if (inv.at > Time.time || b.destroyed) continue;
                b.invokes.Remove(inv);
                CallMethod(b, inv.method, null, false, out bool found);
                if (!found) Debug.LogError($"Trying to Invoke method: {b.GetType().Name}.{inv.method} couldn't be called.");
            }
        }

        // ---- Scene roots ----

        // The live root objects of the scene, in order (a copy).
        internal static GameObject[] RootObjects() => roots.FindAll(r => !r.destroyed).ToArray();

        internal static List<GameObject> AllLiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots) AddTree(root, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            if (go.destroyed) return;
            list.Add(go);
            foreach (Transform child in go.transform.children) AddTree(child.gameObject, list);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in AllLiveObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            return list;
        }

        // Puts a new root object into the scene and wakes it if active.
        internal static void AddRoot(GameObject go)
        {
            AddRootRaw(go);
            if (go.activeInHierarchy) Activate(go);
        }

        internal static void AddRootRaw(GameObject go)
        {
            go.inScene = true;
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        // ---- Life cycle ----

        // The object has become active in the hierarchy: Awake (once) and OnEnable on its subtree.
        internal static void Activate(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy || !go.IsLive) return;
            foreach (Component c in go.components.ToArray()) ActivateComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void ActivateComponent(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy || !c.gameObject.IsLive) return;
            if (c is MonoBehaviour mb)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.onEnableCalled = true;
                    Call(mb, "OnEnable");
                }
            }
            else if (c is Animator an) an.Restart();
        }

        // The subtree has become inactive (or is being destroyed): OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    DisableBehaviour(mb);
                    mb.StopAllCoroutines();
                }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void QueueDestroy(Object obj) => destroyQueue.Add(obj);

        // Objects destroyed by OnDestroy handlers go in the next round.
        static void ProcessDestroys()
        {
            for (int round = 0; round < 10 && destroyQueue.Count > 0; round++)
            {
                Object[] due = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            switch (o)
            {
                case GameObject go:
                    if (go.IsLive)
                    {
                        Deactivate(go);
                        CallOnDestroy(go);
                    }
                    if (go.destroyed) return;
                    Transform t = go.transform;
                    if (t.parentRef is null) roots.Remove(go);
                    else t.parentRef.children.Remove(t);
                    MarkDestroyed(go);
                    break;
                case Component c:
                    if (c is MonoBehaviour mb && c.gameObject.IsLive)
                    {
                        DisableBehaviour(mb);
                        if (mb.awoken) Call(mb, "OnDestroy");
                    }
                    c.gameObject.components.Remove(c);
                    Retire(c);
                    break;
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) CallOnDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.components) Retire(c);
            go.destroyed = true;
        }

        // A destroyed behaviour's coroutines and invokes stop.
        static void Retire(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.invokes.Clear();
            }
            c.destroyed = true;
        }

        // ---- Scenes ----

        internal static void QueueSceneLoad(string name) => pendingScene = name;

        // Destroys every root not kept by DontDestroyOnLoad, builds the scene's view, wakes it, raises sceneLoaded.
        static void LoadSceneNow(string name)
        {
            List<GameObject> objects = ViewReader.ReadScene("Scenes/" + name);
            foreach (GameObject root in roots.ToArray())
                if (!root.keepOnLoad) DestroyNow(root);
            SceneManager.active = new Scene { name = name };
            foreach (GameObject go in objects) AddRootRaw(go);
            foreach (GameObject go in objects) if (go.activeInHierarchy) Activate(go);
            SceneManager.RaiseSceneLoaded(SceneManager.active);
        }

        // ---- Messages by name: the most derived declaration, public or private ----

        static readonly Dictionary<(Type, string, Type, bool), MethodInfo> methodCache = new Dictionary<(Type, string, Type, bool), MethodInfo>();

        // A message: an IEnumerator result runs as a coroutine (as Start may be one).
        internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            object result = CallMethod(mb, name, arg, hasArg, out bool found);
            // Any message that returns an IEnumerator becomes a coroutine, Update and OnEnable
            // included; Unity does this only for Start and some event messages, and reports an
            // error for an Update coroutine.
            if (result is IEnumerator e && !mb.destroyed) mb.StartCoroutine(e);
            return found;
        }

        internal static object CallMethod(object target, string name, object arg, bool hasArg, out bool found)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg?.GetType(), hasArg);
            found = m != null;
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name, Type argType, bool hasArg)
        {
            var key = (type, name, argType, hasArg);
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo zero = null, one = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) zero = zero ?? m;
                    else if (hasArg && ps.Length == 1 &&
                             (argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType)))
                        one = one ?? m;
                }
                found = one ?? zero;
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static bool SendMessage(GameObject go, string name, object arg, bool hasArg)
        {
            bool found = false;
            if (!go.destroyed && go.activeInHierarchy)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) found |= Call(mb, name, arg, hasArg);
            return found;
        }

        internal static void SendMessageUpwards(GameObject go, string name, object arg)
        {
            bool found = false;
            for (Transform t = go.transform; t != null; t = t.parent)
                found |= SendMessage(t.gameObject, name, arg, arg != null);
            if (!found) Debug.LogError($"SendMessage {name} has no receiver!");
        }
    }
}
