// Stand-in for Unity's Events.UnityEventBase: persistent listeners (kept with the scene, copied by Instantiate) and runtime ones.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    /// <summary>
    /// Unlike Unity, which caches resolved calls and honours each persistent call's call state
    /// (off, editor and runtime, runtime only), this stub has no call state and looks each
    /// persistent method up again by reflection on every Invoke.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> runtimeCalls = new List<Delegate>();

        public override string ToString() { return base.ToString() + " " + GetType().FullName; }

        /// <summary>The types of the event's own arguments.</summary>
        protected abstract Type[] EventArgumentTypes { get; }

        protected void AddCall(Delegate call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            Runtime().Add(call);
        }

        /// <summary>Calls the persistent listeners (Invoke calls them before the runtime ones).</summary>
        protected void InvokePersistentCalls(object[] eventArgs)
        {
            foreach (PersistentCall call in Persistent().ToArray()) InvokePersistent(call, eventArgs);
        }

        /// <summary>A snapshot of the runtime listeners, so that a listener may add or remove listeners.</summary>
        protected Delegate[] RuntimeCalls() { return Runtime().ToArray(); }

        internal void AddPersistentCall(PersistentCall call) { Persistent().Add(call); }

        internal void RemovePersistentCall(int index) { Persistent().RemoveAt(index); }

        private List<PersistentCall> Persistent() { return m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>()); }

        private List<Delegate> Runtime() { return runtimeCalls ?? (runtimeCalls = new List<Delegate>()); }

        private void InvokePersistent(PersistentCall call, object[] eventArgs)
        {
            if (call == null || call.target == null || string.IsNullOrEmpty(call.methodName)) return;
            Type[] types;
            object[] args;
            switch (call.mode)
            {
                case PersistentListenerMode.EventDefined: types = EventArgumentTypes; args = eventArgs; break;
                case PersistentListenerMode.Void: types = Type.EmptyTypes; args = new object[0]; break;
                case PersistentListenerMode.Object:
                    types = new Type[] { call.objectArgument != null ? call.objectArgument.GetType() : null };
                    args = new object[] { call.objectArgument != null ? call.objectArgument : null };
                    break;
                case PersistentListenerMode.Int: types = new[] { typeof(int) }; args = new object[] { call.intArgument }; break;
                case PersistentListenerMode.Float: types = new[] { typeof(float) }; args = new object[] { call.floatArgument }; break;
                case PersistentListenerMode.String: types = new[] { typeof(string) }; args = new object[] { call.stringArgument }; break;
                default: types = new[] { typeof(bool) }; args = new object[] { call.boolArgument }; break;
            }
            MethodInfo method = FindMethod(call.target.GetType(), call.methodName, types);
            if (method == null)
            {
                Debug.LogError("Invalid persistent listener: " + call.target.GetType().Name + "." + call.methodName + " not found for " + call.mode + ".");
                return;
            }
            try
            {
                method.Invoke(call.target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>An instance method of the type or its bases, public or not, whose parameters take the given types
        /// (a null type: any UnityEngine.Object parameter).</summary>
        private static MethodInfo FindMethod(Type type, string name, Type[] argTypes)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.ReturnType != typeof(void)) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != argTypes.Length) continue;
                    bool fits = true;
                    for (int i = 0; i < ps.Length && fits; i++) fits = argTypes[i] == null
                        ? typeof(Object).IsAssignableFrom(ps[i].ParameterType)
                        : ps[i].ParameterType.IsAssignableFrom(argTypes[i]);
                    if (fits) return m;
                }
            }
            return null;
        }
    }
}
