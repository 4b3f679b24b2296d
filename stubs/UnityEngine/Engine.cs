// Stand-in for the Unity engine's player loop (not Unity's code): scenes built by the host,
// object lifecycle (Awake, OnEnable, Start, Update), Invoke, coroutines and simulated game time.
// The host drives it: RegisterScene, Boot, Step/Run. Everything a stand-in shows a player goes through Report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Log = new List<string>();
        public static bool Verbose;
        public static bool QuitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        public static IReadOnlyList<GameObject> AllObjects => objects;
        internal static readonly List<string> sceneNames = new List<string>();
        static readonly List<Action> sceneBuilders = new List<Action>();
        internal static readonly List<Scene> loadedScenes = new List<Scene>();
        internal static readonly List<KeyValuePair<Scene, LoadSceneMode>> pendingLoads = new List<KeyValuePair<Scene, LoadSceneMode>>();
        internal static Scene buildingScene;
        internal static bool building;

        class Invocation { public MonoBehaviour owner; public string method; public float due; public float repeat; }
        static readonly List<Invocation> invokes = new List<Invocation>();

        class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public float resumeAt; public int resumeFrame; public bool endOfFrame; }
        static readonly List<Routine> routines = new List<Routine>();

        public static void Report(string line)
        {
            Log.Add(line);
            Output?.Invoke(line);
        }

        public static void RegisterScene(string name, Action build)
        {
            sceneNames.Add(name);
            sceneBuilders.Add(build);
        }

        /// Forgets every scene, object, tween, timer and input state; PlayerPrefs are read again from their file.
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear(); sceneNames.Clear(); sceneBuilders.Clear(); loadedScenes.Clear(); pendingLoads.Clear();
            invokes.Clear(); routines.Clear(); Log.Clear();
            QuitRequested = false;
            DG.Tweening.DOTween.KillAll();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Application.targetFrameRate = -1;
            SceneManager.sceneLoaded = null;
            Social.Active = GooglePlayGames.PlayGamesPlatform.instance = null;
            PlayerPrefs.Load();
        }

        /// Loads scene 0, as the phone does at launch.
        public static void Boot()
        {
            SceneManager.LoadScene(0);
            LoadPendingScenes();
        }

        /// <summary>
        /// A fixed step of 1/60 s, or 1/targetFrameRate when one is set; in Unity the frame time
        /// follows the real time each frame took.
        /// </summary>
        public static float FrameTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            do Step(); while (Time.time < end && !QuitRequested);
        }

        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();

            // Start and Update are the only per-frame messages Step sends; Unity also calls
            // FixedUpdate and LateUpdate.
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");

            RunInvokes();
            RunRoutines(false);
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            RunRoutines(true);
            LoadPendingScenes();
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb) all.Add(mb);
            return all;
        }

        /// Loads what was asked for this frame, and what those scenes ask for as they load.
        internal static void LoadPendingScenes()
        {
            while (pendingLoads.Count > 0)
            {
                var load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                if (load.Value == LoadSceneMode.Single)
                {
                    // Objects of the old scene are only flagged destroyed and get no OnDisable or
                    // OnDestroy; Unity sends both and keeps objects marked DontDestroyOnLoad.
                    foreach (GameObject go in objects.ToArray()) go.MarkDestroyed();
                    objects.Clear();
                    loadedScenes.Clear();
                    Time.timeSinceLevelLoad = 0f;
                }
                Scene scene = load.Key;
                loadedScenes.Add(scene);
                int first = objects.Count;
                building = true; buildingScene = scene;
                try { sceneBuilders[scene.buildIndex](); }
                finally { building = false; }
                List<GameObject> made = objects.GetRange(first, objects.Count - first);
                foreach (GameObject go in made)
                    if (go.transform.parent == null && go.activeInHierarchy) go.Wake();
                SceneManager.sceneLoaded?.Invoke(scene, load.Value);
            }
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
            methodCache[(t, name)] = m;
            return m;
        }

        internal static bool Call(object target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            object[] args = new object[m.GetParameters().Length];
            if (args.Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                if (arg is string s && p != typeof(string))
                    args[0] = p.IsEnum ? Enum.Parse(p, s) : Convert.ChangeType(s, p, System.Globalization.CultureInfo.InvariantCulture);
                else
                    args[0] = arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null);
            }
            object result = Guard(() => m.Invoke(target, args));
            if (result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            return true;
        }

        /// Runs game code as Unity does: an exception is written to the console and the frame goes on.
        public static object Guard(Func<object> f)
        {
            try { return f(); }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                Report("Exception: " + ex.GetType().Name + ": " + ex.Message);
                if (Verbose) Output?.Invoke(ex.StackTrace);
                return null;
            }
        }

        public static void Guard(Action a) => Guard(() => { a(); return null; });

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.due > Time.time + 1e-5f) continue;
                if (inv.owner.gameObject.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                Call(inv.owner, inv.method);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(e);
            routines.Add(r);
            Advance(r);
            // The returned handle is not tied to the routine. A routine ends early only when
            // StopRoutines removes all of its owner's routines, or when its object is destroyed or
            // inactive. Unity can stop a single coroutine through its handle.
            return new Coroutine();
        }

        internal static void StopRoutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == (object)owner);

        static void Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more = false;
                object res = Guard(() => (object)top.MoveNext());
                more = res is bool b && b;
                if (!more) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.endOfFrame = y is WaitForEndOfFrame;
                r.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
                r.resumeFrame = Time.frameCount + 1;
                return;
            }
            routines.Remove(r);
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (r.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && (Time.frameCount < r.resumeFrame || Time.time + 1e-5f < r.resumeAt)) continue;
                Advance(r);
            }
        }
    }
}
