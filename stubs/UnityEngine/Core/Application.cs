// Stand-in for Unity's UnityEngine.Application: the data folders lie under one folder that the host sets.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { Czech = 7, English = 10, German = 15, Slovak = 35, Unknown = 42 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }

        private static string Folder(string name)
        {
            string path = Path.Combine(Host.DataFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static string persistentDataPath { get { return Folder("persistent"); } }

        public static string identifier { get; set; } = "com.example.game";
        public static string version { get; set; } = "1.0";
        /// <summary>
        /// Always English in this stub; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>
        /// Only logs here; Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }
}
