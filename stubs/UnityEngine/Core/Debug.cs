// Stand-in for Unity's UnityEngine.Debug and StackTraceUtility: everything logged is printed to the console (standard error).
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {

        /// <summary>
        /// The context argument is not used. In Unity it only links the log entry to that object in
        /// the Editor.
        /// </summary>
        private static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type + ": ";
            Console.Error.WriteLine(prefix + text);
            Application.RaiseLog(text, type == LogType.Log ? "" : StackTraceUtility.ExtractStackTrace(), type);
        }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, null); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception, context); }

        /// <summary>
        /// Draws nothing. Unity draws the line only in the Editor's views, so a built player
        /// behaves like this.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() { return new StackTrace(1, true).ToString(); }
    }
}
