// Stand-in for Unity's UnityEngine.Component: a part of a GameObject, with the lookups it forwards there.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRef;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool enabledCalled;
        [NonSerialized] internal Host.Messages messages;

        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef == null ? null : gameObjectRef.transform; } }
        public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }

        public override string name
        {
            get { return gameObjectRef == null ? base.name : gameObjectRef.name; }
            set { if (gameObjectRef == null) base.name = value; else gameObjectRef.name = value; }
        }

        public bool CompareTag(string tagName) { return gameObjectRef.CompareTag(tagName); }

        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
        public Component GetComponent(string type) { return gameObjectRef.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return gameObjectRef.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { gameObjectRef.GetComponents(results); }
        public Component[] GetComponents(Type type) { return gameObjectRef.GetComponents(type); }
        public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return gameObjectRef.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { gameObjectRef.GetComponentsInChildren(includeInactive, results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObjectRef.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObjectRef.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { gameObjectRef.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObjectRef.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Host.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObjectRef != null && gameObjectRef.activeInHierarchy && enabledCalled; } }
    }
}
