// Stand-in for the Unity player's loop: the start (player/) and the tests drive the engine through this class.
// It keeps every live object, sends Unity's messages in Unity's order and advances simulated time a fixed step a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Cached message delegates of one component.</summary>
        internal sealed class Messages
        {
            internal Action Update, LateUpdate, FixedUpdate;
        }

        private static readonly List<Object> objects = new List<Object>();
        private static readonly List<Component> scripts = new List<Component>();
        private static readonly List<Component> pendingAwake = new List<Component>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static readonly HashSet<Type> scriptTypes = new HashSet<Type>();
        private static readonly HashSet<Type> plainTypes = new HashSet<Type>();
        private static int deferDepth;
        private static string dataFolder;

        /// <summary>Simulated seconds a frame (before Time.timeScale).</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Exceptions thrown by the game's messages and coroutines: Unity logs them and goes on, so do we, and keep them here.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Called once every fixed step, after the scripts' FixedUpdate (the physics stand-in hooks in here).</summary>
        internal static event Action FixedStep;

        /// <summary>The one folder under which persistentDataPath, streamingAssetsPath and dataPath lie.</summary>
        public static string DataFolder
        {
            get
            {
                if (dataFolder == null) DataFolder = Path.Combine(Path.GetTempPath(), "unity-stand-in-" + Environment.ProcessId);
                return dataFolder;
            }
            set
            {
                dataFolder = Path.GetFullPath(value);
                Directory.CreateDirectory(dataFolder);
            }
        }

        #region Registry
        internal static void Register(Object o)
        {
            objects.Add(o);
        }

        internal static IEnumerable<Object> LiveObjects() { return objects.Where(o => !o.destroyed).ToArray(); }

        internal static IEnumerable<GameObject> Roots()
        {
            return objects.OfType<GameObject>().Where(g => !g.destroyed && g.transform.parent == null).ToArray();
        }

        internal static bool IsFindable(Object o, bool includeInactive)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go == null) return !(o is Component);
            if (go.transform.root.gameObject.isAsset) return false;
            return includeInactive || go.activeInHierarchy;
        }
        #endregion

        #region Messages
        /// <summary>Unity calls the most derived declaration of a message, whatever its access.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + parameters;
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a message if the object has it; an exception is logged, as Unity does, and the caller goes on.</summary>
        internal static bool Invoke(Object target, string name, object argument)
        {
            MethodInfo method = argument == null ? FindMethod(target.GetType(), name, 0) : null;
            object[] args = null;
            if (method == null)
            {
                method = FindMethod(target.GetType(), name, 1);
                if (method == null) return false;
                args = new[] { argument };
            }
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour behaviour && behaviour.gameObject.activeInHierarchy)
                    Coroutines.Start(behaviour, routine, name);
            }
            catch (TargetInvocationException e) { ReportException(e.InnerException, target); }
            return true;
        }

        internal static void ReportException(Exception e, Object context)
        {
            Exceptions.Add(e);
            Debug.LogException(e, context);
        }

        private static Action Bind(Component c, string name)
        {
            MethodInfo method = FindMethod(c.GetType(), name, 0);
            if (method == null || method.ReturnType != typeof(void)) return null;
            var call = (Action)method.CreateDelegate(typeof(Action), c);
            return () =>
            {
                try { call(); }
                catch (Exception e) { ReportException(e, c); }
            };
        }

        private static bool IsScript(Type type)
        {
            if (scriptTypes.Contains(type)) return true;
            if (plainTypes.Contains(type)) return false;
            bool script = new[] { "Awake", "Start", "Update", "LateUpdate", "FixedUpdate", "OnEnable", "OnDisable", "OnDestroy", "OnApplicationPause", "OnApplicationQuit", "OnApplicationFocus" }
                .Any(n => FindMethod(type, n, 0) != null || FindMethod(type, n, 1) != null);
            (script ? scriptTypes : plainTypes).Add(type);
            return script;
        }

        private static bool IsEnabled(Component c) { return !(c is Behaviour b) || b.enabled; }

        internal static void OnComponentAdded(Component c)
        {
            if (!IsScript(c.GetType())) { c.awoken = true; return; }
            scripts.Add(c);
            if (deferDepth > 0) pendingAwake.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        private static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Invoke(c, "Awake", null);
            if (!c.destroyed && IsEnabled(c) && c.gameObject.activeInHierarchy) EnableMessage(c);
        }

        private static void EnableMessage(Component c)
        {
            if (c.enabledCalled || c.destroyed) return;
            c.enabledCalled = true;
            Invoke(c, "OnEnable", null);
        }

        private static void DisableMessage(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Invoke(c, "OnDisable", null);
        }

        internal static void OnActivated(GameObject go)
        {
            foreach (GameObject g in go.SelfAndDescendants().ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (!IsScript(c.GetType())) continue;
                    if (!c.awoken) { if (deferDepth == 0) Wake(c); else pendingAwake.Add(c); }
                    else if (IsEnabled(c) && g.activeInHierarchy) EnableMessage(c);
                }
            }
        }

        internal static void OnDeactivated(GameObject go)
        {
            foreach (GameObject g in go.SelfAndDescendants().ToArray())
            {
                foreach (Component c in g.components.ToArray()) DisableMessage(c);
                Coroutines.StopAllOn(g);
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (!b.enabled) DisableMessage(b);
            else if (!b.awoken) { if (deferDepth == 0) Wake(b); else pendingAwake.Add(b); }
            else EnableMessage(b);
        }

        private sealed class Deferral : IDisposable
        {
            private bool disposed;
            public void Dispose()
            {
                if (disposed) return;
                disposed = true;
                if (--deferDepth > 0) return;
                Component[] pending = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (Component c in pending)
                    if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        /// <summary>
        /// Holds back Awake and OnEnable until the returned object is disposed, as Unity does while it loads a scene or
        /// instantiates a prefab: every object and reference is in place before the first message.
        /// </summary>
        public static IDisposable DeferMessages()
        {
            deferDepth++;
            return new Deferral();
        }
        #endregion

        #region Destroy
        internal static void QueueDestroy(Object o) { destroyQueue.Add(o); }
        internal static void DestroyLater(Object o, float at) { delayedDestroys.Add(new KeyValuePair<Object, float>(o, at)); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) OnDeactivated(go);
                GameObject[] tree = go.SelfAndDescendants().ToArray();
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awoken && IsScript(c.GetType())) Invoke(c, "OnDestroy", null);
                        c.destroyed = true;
                    }
                foreach (GameObject g in tree) { g.destroyed = true; Coroutines.StopAllOn(g); }
                Transform parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                return;
            }
            if (o is Component component)
            {
                DisableMessage(component);
                if (component is MonoBehaviour mb) Coroutines.StopAllOf(mb);
                if (component.awoken && IsScript(component.GetType())) Invoke(component, "OnDestroy", null);
                component.destroyed = true;
                component.gameObject?.components.Remove(component);
                return;
            }
            if (o is ScriptableObject)
            {
                Invoke(o, "OnDisable", null);
                Invoke(o, "OnDestroy", null);
            }
            o.destroyed = true;
        }

        private static void FlushDestroys()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                if (delayedDestroys[i].Value <= Time.time)
                {
                    Object o = delayedDestroys[i].Key;
                    delayedDestroys.RemoveAt(i);
                    if (o) destroyQueue.Add(o);
                }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
            scripts.RemoveAll(c => c.destroyed);
        }
        #endregion

        #region Frames
        private static void ForEachScript(Func<Messages, Action> pick)
        {
            // Scripts get their messages in the order they were added to the list. The
            // DefaultExecutionOrder attribute and the Script Execution Order settings, which Unity
            // uses to order these calls, are not read here.
            foreach (Component c in scripts.ToArray())
            {
                if (c.destroyed || !c.started || !c.enabledCalled) continue;
                if (c.messages == null) c.messages = new Messages { Update = Bind(c, "Update"), LateUpdate = Bind(c, "LateUpdate"), FixedUpdate = Bind(c, "FixedUpdate") };
                pick(c.messages)?.Invoke();
            }
        }

        private static void RunStarts()
        {
            foreach (Component c in scripts.ToArray())
            {
                if (c.started || c.destroyed || !c.awoken || !c.enabledCalled) continue;
                c.started = true;
                Invoke(c, "Start", null);
            }
        }

        /// <summary>Runs one frame: scene change, time, input, Start, fixed steps, Update, coroutines, LateUpdate, end of frame, destruction.</summary>
        public static void Frame()
        {
            if (UnityEngine.SceneManagement.SceneManager.pending != null)
            {
                string scene = UnityEngine.SceneManagement.SceneManager.pending;
                UnityEngine.SceneManagement.SceneManager.pending = null;
                UnityEngine.SceneManagement.SceneManager.Switch(scene);
            }
            Time.frameCount++;
            Time.frameTime = FrameTime;
            // Each frame adds exactly FrameTime, however much wall-clock time passed. Unity
            // measures the real time between frames unless Time.captureDeltaTime or
            // captureFramerate is set.
            Time.unscaledTime += FrameTime;
            Time.scaledDelta = Math.Min(FrameTime, Time.maximumDeltaTime) * Time.timeScale;
            Time.time += Time.scaledDelta;
            Input.NextFrame();
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f && Time.timeScale > 0f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    ForEachScript(m => m.FixedUpdate);
                    FixedStep?.Invoke();
                    Coroutines.Resume(typeof(WaitForFixedUpdate));
                }
                finally { Time.inFixed = false; }
            }
            ForEachScript(m => m.Update);
            Coroutines.Resume(null);
            ForEachScript(m => m.LateUpdate);
            // No rendering or OnGUI pass comes between LateUpdate and this step. In Unity,
            // WaitForEndOfFrame resumes only after the cameras and the GUI have rendered.
            Coroutines.Resume(typeof(WaitForEndOfFrame));
            FlushDestroys();
        }

        /// <summary>Runs frames until the count is reached or the game quits.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds or the limit is reached; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Registers a scene by name as code that builds it (the stand-in for a scene asset).</summary>
        public static void RegisterScene(string name, Action build)
        {
            UnityEngine.SceneManagement.SceneManager.registered.RemoveAll(p => p.Key == name);
            UnityEngine.SceneManagement.SceneManager.registered.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Loads a scene at once, as the player does at its start.</summary>
        public static void LoadScene(string name) { UnityEngine.SceneManagement.SceneManager.Switch(name); }

        /// <summary>The app goes to the background or comes back: OnApplicationPause, then OnApplicationFocus.</summary>
        public static void Pause(bool paused)
        {
            foreach (Component c in scripts.ToArray()) if (!c.destroyed && c.gameObject.activeInHierarchy) Invoke(c, "OnApplicationPause", paused);
            foreach (Component c in scripts.ToArray()) if (!c.destroyed && c.gameObject.activeInHierarchy) Invoke(c, "OnApplicationFocus", !paused);
        }

        /// <summary>The app is closed: OnApplicationQuit to every script, then every object is destroyed.</summary>
        public static void Quit()
        {
            foreach (Component c in scripts.ToArray()) if (!c.destroyed) Invoke(c, "OnApplicationQuit", null);
            DestroyAll();
            QuitRequested = true;
        }

        private static void DestroyAll()
        {
            foreach (GameObject root in Roots()) DestroyNow(root);
            foreach (Object o in objects.ToArray()) DestroyNow(o);
            objects.Clear();
            scripts.Clear();
        }

        /// <summary>Forgets every object, scene, time, input and setting, and puts the data folder where asked (a fresh temporary one if null).</summary>
        public static void Reset(string folder = null)
        {
            DestroyAll();
            pendingAwake.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            deferDepth = 0;
            Coroutines.Reset();
            UnityEngine.SceneManagement.SceneManager.Reset();
            Time.time = Time.unscaledTime = Time.fixedTime = Time.levelLoadTime = 0f;
            Time.scaledDelta = Time.frameTime = 0f;
            Time.frameCount = 0;
            UnbiasedTime.start = DateTime.Now;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            FrameTime = 1f / 30f;
            QuitRequested = false;
            Exceptions.Clear();
            Resources.registered.Clear();
            Random.Reset();
            InputDevice.ResetAll();
            PlayerPrefs.Reset();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            WWW.Reset();
            LeanTween.Reset();
            DataFolder = folder ?? Path.Combine(Path.GetTempPath(), "unity-stand-in-" + Guid.NewGuid().ToString("N"));
        }
        #endregion
    }
}
