// Stand-in for Unity's UnityEngine.ScriptableObject: a data object outside the scene, made with CreateInstance.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var type in assembly.GetTypes())
                    if (type.Name == className && typeof(ScriptableObject).IsAssignableFrom(type)) return CreateInstance(type);
            return null;
        }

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
