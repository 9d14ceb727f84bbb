// Stand-in for the Unity editor's UnityEditor.Events.UnityEventTools: wires persistent listeners into an event, as a scene asset holds them.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    /// <summary>
    /// Unlike Unity's editor-only class, these calls also work outside the editor here.
    /// </summary>
    public static class UnityEventTools
    {
        /// <summary>A listener called with the event's own arguments (none for a UnityEvent).</summary>
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            Add(unityEvent, call, unityEvent is UnityEvent ? PersistentListenerMode.EventDefined : PersistentListenerMode.Void);
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            Add(unityEvent, call, PersistentListenerMode.EventDefined);
        }

        public static void AddPersistentListener<T0, T1>(UnityEvent<T0, T1> unityEvent, UnityAction<T0, T1> call)
        {
            Add(unityEvent, call, PersistentListenerMode.EventDefined);
        }

        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            Add(unityEvent, call, PersistentListenerMode.Void);
        }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            Add(unityEvent, call, PersistentListenerMode.Int).intArgument = argument;
        }

        public static void AddFloatPersistentListener(UnityEventBase unityEvent, UnityAction<float> call, float argument)
        {
            Add(unityEvent, call, PersistentListenerMode.Float).floatArgument = argument;
        }

        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument)
        {
            Add(unityEvent, call, PersistentListenerMode.String).stringArgument = argument;
        }

        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument)
        {
            Add(unityEvent, call, PersistentListenerMode.Bool).boolArgument = argument;
        }

        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : UnityEngine.Object
        {
            Add(unityEvent, call, PersistentListenerMode.Object).objectArgument = argument;
        }

        public static void RemovePersistentListener(UnityEventBase unityEvent, int index)
        {
            if (unityEvent == null) throw new ArgumentNullException(nameof(unityEvent));
            unityEvent.RemovePersistentCall(index);
        }

        private static PersistentCall Add(UnityEventBase unityEvent, Delegate call, PersistentListenerMode mode)
        {
            if (unityEvent == null) throw new ArgumentNullException(nameof(unityEvent));
            if (call == null) throw new ArgumentNullException(nameof(call));
            var target = call.Target as UnityEngine.Object;
            if (target == null || call.Method.IsStatic)
                throw new ArgumentException("Could not register callback " + call.Method.Name + " on " + call.Target + ". The class " + (call.Target == null ? "null" : call.Target.GetType().ToString()) + " does not derive from UnityEngine.Object");
            var persistent = new PersistentCall { target = target, methodName = call.Method.Name, mode = mode };
            unityEvent.AddPersistentCall(persistent);
            return persistent;
        }
    }
}
