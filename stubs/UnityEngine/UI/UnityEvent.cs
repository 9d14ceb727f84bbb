// Stand-in for Unity's Events.UnityEvent with no, one and two arguments.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            InvokePersistentCalls(new object[0]);
            foreach (Delegate call in RuntimeCalls()) ((UnityAction)call)();
        }

        protected override Type[] EventArgumentTypes { get { return Type.EmptyTypes; } }
    }

    /// <summary>
    /// Unlike Unity, this event has no AddListener or RemoveListener, so only persistent listeners
    /// reach a one-argument event.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {

        public void Invoke(T0 arg0)
        {
            InvokePersistentCalls(new object[] { arg0 });
            foreach (Delegate call in RuntimeCalls()) ((UnityAction<T0>)call)(arg0);
        }

        protected override Type[] EventArgumentTypes { get { return new[] { typeof(T0) }; } }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {

        protected override Type[] EventArgumentTypes { get { return new[] { typeof(T0), typeof(T1) }; } }
    }
}
