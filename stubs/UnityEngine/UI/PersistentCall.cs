// Stand-in for Unity's Events.PersistentCall: a listener that a scene asset wires to an event (target object, method name, argument).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;
        public Object objectArgument;
    }
}
