// Stand-in for Unity's UnityEngine.SceneManagement: scenes are registered by the host as code that builds them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string sceneName;
        internal int index;

        public string name { get { return sceneName; } }
        /// <summary>
        /// Scenes compare by name here, so two scenes with the same name are equal; Unity compares
        /// the scene handle instead.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) { return a.sceneName == b.sceneName; }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Scene s && s == this; }
        public override int GetHashCode() { return sceneName == null ? 0 : sceneName.GetHashCode(); }
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
        internal static Scene active = new Scene { sceneName = "", index = -1 };
        internal static string pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return active; }
        internal static AsyncOperation pendingOperation;

        /// <summary>As in Unity, the scene changes at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) { pending = sceneName; }

        /// <summary>Unloads the current scene's objects (not those kept with DontDestroyOnLoad) and builds the named one; an unknown name leaves it empty.</summary>
        internal static void Switch(string sceneName)
        {
            Scene old = active;
            // The current roots are destroyed before the name is looked up, so an unknown name
            // leaves an empty scene; Unity logs the error and keeps the current scene.
            foreach (GameObject root in Host.Roots().Where(g => !g.dontDestroyOnLoad).ToArray()) Host.DestroyNow(root);
            if (old.sceneName != "") sceneUnloaded?.Invoke(old);
            int index = registered.FindIndex(p => p.Key == sceneName);
            active = new Scene { sceneName = sceneName, index = index };
            Time.levelLoadTime = Time.time;
            if (index >= 0)
            {
                using (Host.DeferMessages()) registered[index].Value();
            }
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            AsyncOperation operation = pendingOperation;
            pendingOperation = null;
            operation?.Complete();
        }

        internal static void Reset()
        {
            registered.Clear();
            active = new Scene { sceneName = "", index = -1 };
            pending = null;
            pendingOperation = null;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
