/*
 * Static methods that hand each message, warning, error or debug line straight to Unity's Debug
 * with the same arguments; only the params overload changes its input, joining the parts first.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace SolvoTix
{
    /// <summary>
    /// Obal nad Debug, aby slo logovani hry na jednom miste menit.
    /// </summary>
    public static class CDebug
    {
        public static void Log(object pMessage)
        {
            Debug.Log(pMessage);
        }

        /// <summary>
        /// Spoji vsechny casti do jedne zpravy.
        /// </summary>
        public static void Log(params object[] pParts)
        {
            // string.Concat writes null parts as empty text and calls ToString on the rest, so
            // Log("day ", 3) logs "day 3".
            Debug.Log(string.Concat(pParts));
        }

        public static void LogWarning(object pMessage)
        {
            Debug.LogWarning(pMessage);
        }

        /// <summary>
        /// pContext is the object the console links to this warning.
        /// </summary>
        public static void LogWarning(string pMessage, Object pContext)
        {
            Debug.LogWarning(pMessage, pContext);
        }

        public static void LogError(object pMessage)
        {
            Debug.LogError(pMessage);
        }

        public static void LogError(string pMessage, Object pContext)
        {
            Debug.LogError(pMessage, pContext);
        }

        /// <summary>
        /// Unity draws the line in the Scene view only, for a single frame.
        /// </summary>
        public static void DrawLine(Vector3 pStart, Vector3 pEnd)
        {
            Debug.DrawLine(pStart, pEnd);
        }
    }
}
