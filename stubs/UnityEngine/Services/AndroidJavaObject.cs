// Stand-in for Unity's AndroidJavaObject: there is no Android Java runtime here, so making one fails as it does off a device
// (AndroidJavaClass makes the Java classes that stubs/ stands in for).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal const string NotAvailable = "Android Java classes are available only on an Android device";

        public AndroidJavaObject(string className, params object[] args)
        {
            throw new Exception(NotAvailable);
        }

        internal AndroidJavaObject() { }

        public virtual ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { throw new Exception(NotAvailable); }

        public void Dispose() { }
    }
}
