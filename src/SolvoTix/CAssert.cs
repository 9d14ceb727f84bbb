using UnityEngine;
using Object = UnityEngine.Object;

namespace SolvoTix
{
    public class CAssert
    {
        #region isNotAssigned
        public static void IsAssigned(Object _obj)
        {
            IsAssigned(_obj, null);
        }

        public static void IsAssigned(Object _obj, Transform _transform)
        {
            // Only logs the stack trace; it never throws, so execution continues past a missing
            // reference.
            if (_obj == null)
            {
                string stackTrace = StackTrace();
                Debug.LogError(stackTrace, _transform);
            }
        }

        public static void IsAssigned(Object[] _obj)
        {
            if(_obj == null)
            {
                string stackTrace = StackTrace();
                Debug.LogError(stackTrace);
            }
        }
        #endregion

        /// <summary>
        /// Has an empty body, so a call checks nothing.
        /// </summary>
        public static void AutoCheck<T>(T pClass, EObjectsToCheck pControlSettings = EObjectsToCheck.All, EPublicFieldsSettings pPublicFieldsSettings = EPublicFieldsSettings.All) where T : Component
        {
        }

        /// <summary>
        /// Also true for a destroyed Unity object, whose overloaded == reports null even though the
        /// C# reference still exists.
        /// </summary>
        public static bool IsNull(object pObject)
        {
            if (pObject == null)
            {
                return true;
            }

            if (pObject is Object && (pObject as Object) == null)
            {
                return true;
            }

            return false;
        }

        static string StackTrace()
        {
            string stackTrace = "Null reference in " + UnityEngine.StackTraceUtility.ExtractStackTrace();
            return stackTrace;
        }
    }
}
