// Stand-in for Unity's UnityEngine.ScriptableObject: a data object outside the scene, made with CreateInstance.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            Host.Register(instance);
            Host.Invoke(instance, "Awake", null);
            Host.Invoke(instance, "OnEnable", null);
            return instance;
        }
    }
}
