// Stand-in for Unity's AndroidJavaClass: there is no Android Java runtime here, so making one fails as it does off a device,
// except for the Java classes that stubs/ stands in for (com.aldagames.c.d: AndroidRootCheck), whose static methods CallStatic calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        private static readonly Dictionary<string, Type> standIns = new Dictionary<string, Type> { { AndroidRootCheck.JavaClass, typeof(AndroidRootCheck) } };
        private readonly string className;
        private readonly Type standIn;

        public AndroidJavaClass(string className)
        {
            if (!standIns.TryGetValue(className, out standIn)) throw new Exception(NotAvailable);
            this.className = className;
        }

        public override ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            MethodInfo method = standIn.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            if (method == null) throw new Exception("java.lang.NoSuchMethodError: no static method with name='" + methodName + "' in class " + className);
            return (ReturnType)method.Invoke(null, args);
        }
    }
}
