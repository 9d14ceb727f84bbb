// Stand-in for Unity's UnityEngine.Resources: assets the game ships, read from the Resources folder beside the program, or registered by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>The folder that holds the shipped Resources (copied beside the program by the build).</summary>
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The host's stand-in for an asset in a Resources folder that is not a plain file (e.g. a ScriptableObject).</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object asset) && asset != null && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string dir = Path.GetDirectoryName(Path.Combine(folder, path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            if (file == null) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return registered.Where(p => p.Key.StartsWith(path)).Select(p => p.Value).OfType<T>().ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Host.LiveObjects().OfType<T>().ToArray(); }
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var operation = new AsyncOperation(); operation.Complete(); return operation; }
    }
}
