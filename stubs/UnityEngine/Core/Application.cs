// Stand-in for Unity's UnityEngine.Application: the data folders lie under one folder that the host sets.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { Czech = 7, English = 10, German = 15, Slovak = 35, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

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
        public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }
        public static string dataPath { get { return Folder("Data"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }

        public static string identifier { get; set; } = "com.example.game";
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static string unityVersion { get { return "stand-in"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit() { Host.QuitRequested = true; }
        public static void Quit(int exitCode) { Host.QuitRequested = true; }
    }
}
