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

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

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
    }
}
