// The engine stand-in's player loop: 1/60 s frames, the lifecycle in Unity's order, deferred
// destruction, scene loading, and the task scheduler that brings continuations back on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Player")]

namespace Engine
{
    internal sealed class SceneData
    {
        public string Name;
        public bool IsLoaded;
        public readonly List<GameObject> Roots = new List<GameObject>();

        public SceneData(string name, bool loaded)
        {
            Name = name;
            IsLoaded = loaded;
        }
    }

    public static class Runtime
    {
        private static string _resourcesDir;
        private static List<Component> _components;
        private static List<KeyValuePair<UnityEngine.Object, float>> _destroyQueue;
        private static string _pendingScene;
        private static bool _running;
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly FrameScheduler _scheduler = new FrameScheduler();
        private static readonly FrameContext _context = new FrameContext();

        // Runs tasks on the frame loop.
        internal static TaskScheduler Scheduler { get { return _scheduler; } }

        internal static SceneData ActiveScene;
        internal static SceneData DontDestroyScene;
        // True while a frame runs, until its end-of-frame step.
        internal static bool BeforeEndOfFrame;

        static Runtime() { ResetState(); }

        // Where Resources.Load looks: set here, else $GAME_RESOURCES_DIR, else <app>/Resources (or
        // <app>/src/Resources, where a build copies src/Resources keeping its path).
        public static string ResourcesDir
        {
            get
            {
                string copied = Path.Combine(AppContext.BaseDirectory, "Resources");
                string kept = Path.Combine(AppContext.BaseDirectory, "src", "Resources");
                return _resourcesDir ?? Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR") ?? (Directory.Exists(copied) || !Directory.Exists(kept) ? copied : kept);
            }
            set { _resourcesDir = value; }
        }

        // Application.persistentDataPath: set here, else $GAME_DATA_DIR, else ~/.local/share/game.
        public static string DataDir { get; set; }

        // Where logs, opened URLs and the like are printed.
        public static TextWriter Out { get; set; } = Console.Out;

        // The scene names of Resources/Scenes/index.json, in build index order.
        public static IList<string> BuildScenes
        {
            get
            {
                string file = Path.Combine(ResourcesDir, "Scenes", "index.json");
                return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)).ToObject<List<string>>() : new List<string>();
            }
        }

        public static bool QuitRequested { get { return Application.QuitRequested; } }
        public static string ActiveSceneName { get { return ActiveScene.Name; } }

        // Drops every object, scene, queued call, cached asset and log, and sets the clocks to zero.
        public static void Reset()
        {
            foreach (GameObject go in AllLiveObjects())
            {
                go._destroyed = true;
                foreach (Component c in go.ComponentList)
                {
                    c._destroyed = true;
                }
            }
            ResetState();
            Time.Reset();
            Coroutines.Clear();
            Invokes.Clear();
            MainThread.Clear();
            SceneManager.ClearHandlers();
            Resources.ClearCache();
            Debug.Clear();
            Analytics.Events.Clear();
            Input.Clear();
            PlayerPrefs.Reload();
            Application.QuitRequested = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        private static void ResetState()
        {
            _components = new List<Component>();
            _destroyQueue = new List<KeyValuePair<UnityEngine.Object, float>>();
            _pendingScene = null;
            ActiveScene = new SceneData("Untitled", true);
            DontDestroyScene = new SceneData("DontDestroyOnLoad", true);
        }

        // Runs the action on the frame loop's thread state: continuations it schedules (ContinueWith,
        // await) come back on the frame loop. Exceptions reach the caller.
        public static void Run(Action action)
        {
            if (_running)
            {
                action();
                return;
            }
            MainThread.ThreadId = Thread.CurrentThread.ManagedThreadId;
            Task task = new Task(() =>
            {
                SynchronizationContext old = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(_context);
                try
                {
                    action();
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(old);
                }
            });
            _running = true;
            try
            {
                task.RunSynchronously(_scheduler);
            }
            finally
            {
                _running = false;
            }
            if (task.IsFaulted)
            {
                ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                Frame();
            }
        }

        // One frame: Start, Update, Invoke, coroutines, queued calls, MainThread.Update, LateUpdate,
        // end-of-frame coroutines, destruction, then a requested scene load.
        public static void Frame()
        {
            Run(() =>
            {
                BeforeEndOfFrame = true;
                Time.Tick();
                Input.BeginFrame();
                Coroutines.Resume(Phase.Fixed);
                foreach (Component c in _components.ToArray())
                {
                    if (!c._started && Eligible(c))
                    {
                        c._started = true;
                        object r = Call(c, FindMethod(c.GetType(), "Start", 0), null);
                        if (r is IEnumerator && c is MonoBehaviour)
                        {
                            ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
                        }
                    }
                }
                // Only Start, Update and LateUpdate are called on components in a frame.
                // FixedUpdate is never called here, unlike Unity, which calls it on its fixed
                // timestep. Game code placed in FixedUpdate does not run under this stub, and a
                // component with only FixedUpdate never enters the frame list.
                Tick("Update");
                Invokes.Run();
                Coroutines.Resume(Phase.Update);
                MainThread.RunQueued();
                MainThread.RaiseUpdate();
                Tick("LateUpdate");
                BeforeEndOfFrame = false;
                Coroutines.Resume(Phase.EndOfFrame);
                RunDestroys();
                Input.EndFrame();
                _components.RemoveAll(c => c._destroyed);
                if (_pendingScene != null)
                {
                    string name = _pendingScene;
                    _pendingScene = null;
                    LoadSceneNow(name);
                }
            });
        }

        private static void Tick(string method)
        {
            foreach (Component c in _components.ToArray())
            {
                if (c._started && Eligible(c))
                {
                    Call(c, FindMethod(c.GetType(), method, 0), null);
                }
            }
        }

        private static bool Eligible(Component c)
        {
            Behaviour b = c as Behaviour;
            return !c._destroyed && !c._pendingDestroy && !c._gameObject._pendingDestroy && c._gameObject.IsActiveLive && (b == null || b.enabled);
        }

        // Loads a scene now (between frames): ends the current scene's objects but those kept with
        // DontDestroyOnLoad, builds the scene's view, runs Awake/OnEnable with scene.isLoaded false,
        // then raises sceneLoaded. Start follows on the next frame.
        public static void LoadScene(string name) { Run(() => LoadSceneNow(name)); }

        internal static void RequestScene(string name) { _pendingScene = name; }

        private static void LoadSceneNow(string name)
        {
            string file = Path.Combine(ResourcesDir, "Scenes", name + ".json");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no " + file);
                return;
            }
            foreach (GameObject root in ActiveScene.Roots.ToArray())
            {
                DestroyNow(root);
            }
            SceneData scene = new SceneData(name, false);
            ActiveScene = scene;
            List<GameObject> roots = Views.BuildScene(JToken.Parse(File.ReadAllText(file)), scene);
            foreach (GameObject root in roots)
            {
                if (root.IsActiveLive)
                {
                    Activate(root);
                }
            }
            scene.IsLoaded = true;
            SceneManager.RaiseSceneLoaded(new Scene(scene));
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        // Every object of the active scene and the DontDestroyOnLoad scene, parents before children.
        internal static List<GameObject> AllLiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (SceneData scene in new[] { ActiveScene, DontDestroyScene })
            {
                foreach (GameObject root in scene.Roots.ToArray())
                {
                    AddTree(root, list);
                }
            }
            return list;
        }

        private static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.Children)
            {
                AddTree(child.gameObject, list);
            }
        }

        // ---- lifecycle ----

        // The object just became active in a scene: Awake (first time) and OnEnable, then its children.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (!go.IsActiveLive)
                {
                    return;
                }
                ActivateComponent(c);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.IsActiveLive)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void ActivateComponent(Component c)
        {
            if (c._destroyed)
            {
                return;
            }
            if (!c._awoken)
            {
                c._awoken = true;
                Type t = c.GetType();
                if (FindMethod(t, "Start", 0) != null || FindMethod(t, "Update", 0) != null || FindMethod(t, "LateUpdate", 0) != null)
                {
                    _components.Add(c);
                }
                Call(c, FindMethod(t, "Awake", 0), null);
            }
            Behaviour b = c as Behaviour;
            if (!c._destroyed && !c._onEnabled && c._gameObject.IsActiveLive && (b == null || b.enabled))
            {
                c._onEnabled = true;
                Call(c, FindMethod(c.GetType(), "OnEnable", 0), null);
            }
        }

        // The object stopped being active: OnDisable for it and its children, coroutines stopped.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.ComponentList.ToArray())
            {
                DisableComponent(c);
                if (c is MonoBehaviour)
                {
                    Coroutines.StopAll((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void EnableComponent(Component c)
        {
            if (!c._onEnabled)
            {
                c._onEnabled = true;
                Call(c, FindMethod(c.GetType(), "OnEnable", 0), null);
            }
        }

        internal static void DisableComponent(Component c)
        {
            if (c._onEnabled)
            {
                c._onEnabled = false;
                Call(c, FindMethod(c.GetType(), "OnDisable", 0), null);
            }
        }

        // ---- destruction ----

        internal static void Destroy(UnityEngine.Object obj, float delay)
        {
            if (UnityEngine.Object.IsNull(obj))
            {
                return;
            }
            if (delay <= 0)
            {
                obj._pendingDestroy = true;
            }
            _destroyQueue.Add(new KeyValuePair<UnityEngine.Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            while (true)
            {
                int i = _destroyQueue.FindIndex(e => e.Value <= Time.time || UnityEngine.Object.IsNull(e.Key));
                if (i < 0)
                {
                    return;
                }
                UnityEngine.Object obj = _destroyQueue[i].Key;
                _destroyQueue.RemoveAt(i);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(UnityEngine.Object obj)
        {
            if (UnityEngine.Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                if (go.IsActiveLive)
                {
                    Deactivate(go);
                }
                EndTree(go);
                go.transform.Detach();
                go.MoveToScene(null);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            }
            else if (c != null)
            {
                DisableComponent(c);
                if (c is MonoBehaviour)
                {
                    Coroutines.StopAll((MonoBehaviour)c);
                }
                if (c._awoken)
                {
                    Call(c, FindMethod(c.GetType(), "OnDestroy", 0), null);
                }
                c._gameObject.RemoveComponent(c);
                c._destroyed = true;
            }
            else
            {
                // Any other object, such as a ScriptableObject, is only marked destroyed here,
                // with no OnDisable or OnDestroy call. Unity sends both when it destroys a
                // ScriptableObject.
                obj._destroyed = true;
            }
        }

        private static void EndTree(GameObject go)
        {
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (c._awoken && !c._destroyed)
                {
                    Call(c, FindMethod(c.GetType(), "OnDestroy", 0), null);
                }
                c._destroyed = true;
            }
            go._destroyed = true;
            foreach (Transform child in go.transform.Children.ToArray())
            {
                EndTree(child.gameObject);
            }
        }

        // ---- calling game code ----

        // A method by name and parameter count on the type or its bases (private ones included),
        // below the engine's own base classes.
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            (Type, string, int) key = (type, name, parameters);
            MethodInfo found;
            lock (_methods)
            {
                if (_methods.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            for (Type t = type; t != null && !IsEngineBase(t) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            lock (_methods)
            {
                _methods[key] = found;
            }
            return found;
        }

        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(UnityEngine.Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(object);
        }

        // Calls the method, logging an exception it throws instead of passing it on.
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Calls the named method (no parameter, or one taking the value) on each component of the
        // object that has it; false when none has it.
        internal static bool SendMessage(GameObject go, string name, object value)
        {
            bool found = false;
            foreach (Component c in go.ComponentList.ToArray())
            {
                MethodInfo m = FindMethod(c.GetType(), name, 1);
                if (m != null)
                {
                    object arg = value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value) ? value : Serialization.Default(m.GetParameters()[0].ParameterType);
                    Call(c, m, new[] { arg });
                    found = true;
                }
                else if ((m = FindMethod(c.GetType(), name, 0)) != null)
                {
                    Call(c, m, null);
                    found = true;
                }
            }
            return found;
        }

        private sealed class FrameScheduler : TaskScheduler
        {
            protected override void QueueTask(Task task) { MainThread.Post(() => TryExecuteTask(task)); }
            protected override bool TryExecuteTaskInline(Task task, bool previouslyQueued) { return MainThread.IsCurrent && TryExecuteTask(task); }
            protected override IEnumerable<Task> GetScheduledTasks() { return null; }
        }

        private sealed class FrameContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { MainThread.Post(() => d(state)); }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (MainThread.IsCurrent)
                {
                    d(state);
                }
                else
                {
                    MainThread.Post(() => d(state));
                }
            }

            public override SynchronizationContext CreateCopy() { return this; }
        }
    }
}
