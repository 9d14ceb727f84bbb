// Stand-in for Unity's PlayerPrefs: kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static readonly object sync = new object();
        private static Dictionary<string, object> cache;
        private static string cachePath;

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static void DeleteKey(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (sync)
            {
                if (Load().Remove(key)) Write();
            }
        }

        /// <summary>Forgets the in-memory copy, so the next call reads the file again (the host calls it between runs).</summary>
        internal static void Reset()
        {
            lock (sync)
            {
                cache = null;
                cachePath = null;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (sync)
            {
                object value;
                return Load().TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
            }
        }

        private static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (sync)
            {
                Load()[key] = value;
                // Every change is written to the file at once. Unity keeps changes in memory until
                // Save or a normal quit.
                Write();
            }
        }

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        private static Dictionary<string, object> Load()
        {
            string path = FilePath;
            if (cache != null && cachePath == path) return cache;
            cache = new Dictionary<string, object>();
            cachePath = path;
            if (!File.Exists(path)) return cache;
            try
            {
                Read(path);
            }
            catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is FormatException)
            {
                Debug.LogWarning("PlayerPrefs: " + path + " is not readable, starting empty: " + e.Message);
                cache.Clear();
            }
            return cache;
        }

        private static void Read(string path)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty entry in doc.RootElement.EnumerateObject())
                {
                    string type = entry.Value.GetProperty("type").GetString();
                    JsonElement value = entry.Value.GetProperty("value");
                    switch (type)
                    {
                        case "int": cache[entry.Name] = value.GetInt32(); break;
                        case "float": cache[entry.Name] = float.Parse(value.GetString(), CultureInfo.InvariantCulture); break;
                        default: cache[entry.Name] = value.GetString(); break;
                    }
                }
            }
        }

        private static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in cache)
                    {
                        writer.WriteStartObject(pair.Key);
                        if (pair.Value is int)
                        {
                            writer.WriteString("type", "int");
                            writer.WriteNumber("value", (int)pair.Value);
                        }
                        else if (pair.Value is float)
                        {
                            writer.WriteString("type", "float");
                            writer.WriteString("value", ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            writer.WriteString("type", "string");
                            writer.WriteString("value", (string)pair.Value);
                        }
                        writer.WriteEndObject();
                    }
                    writer.WriteEndObject();
                }
                File.WriteAllBytes(cachePath, stream.ToArray());
            }
        }
    }
}
