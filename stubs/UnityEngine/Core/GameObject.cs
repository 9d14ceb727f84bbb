// Stand-in for Unity's UnityEngine.GameObject: components, activation and the scene it lives in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool dontDestroyOnLoad;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal Transform transformComponent;
        /// <summary>
        /// Any string is kept. Unity's tag setter throws a UnityException when the tag is not
        /// defined in the Tag Manager.
        /// </summary>
        [NonSerialized] public string tag = "Untagged";
        /// <summary>
        /// Any int is kept. Unity accepts only layers 0 to 31 and logs an error for other values.
        /// </summary>
        [NonSerialized] public int layer;
        [NonSerialized] public bool isStatic;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (Type type in components)
                if (type != typeof(Transform) && type != typeof(RectTransform)) AddComponent(type);
        }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            Host.Register(this);
            transformComponent = rectTransform ? new RectTransform() : new Transform();
            Attach(transformComponent);
        }

        /// <summary>
        /// A prefab asset: it lives outside the scene, never becomes active in the hierarchy and so gets no
        /// messages; Instantiate makes live copies of it. (The scene builder's stand-in for a prefab file.)
        /// </summary>
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            var go = new GameObject(name, components.Contains(typeof(RectTransform))) { isAsset = true };
            foreach (Type type in components)
                if (type != typeof(Transform) && type != typeof(RectTransform)) go.AddComponent(type);
            return go;
        }

        public Transform transform { get { return transformComponent; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active) return false;
                Transform parent = transformComponent.parent;
                return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive) Host.OnActivated(this);
            else if (wasActive && !isActive) Host.OnDeactivated(this);
        }

        #region Components
        internal void Attach(Component component)
        {
            component.gameObjectRef = this;
            components.Add(component);
            Host.Register(component);
        }

        internal void ReplaceTransform(Transform replacement)
        {
            Transform old = transformComponent;
            replacement.CopyFrom(old);
            components[components.IndexOf(old)] = replacement;
            replacement.gameObjectRef = this;
            transformComponent = replacement;
            old.destroyed = true;
            Host.Register(replacement);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(transformComponent is RectTransform))
                    ReplaceTransform(new RectTransform());
                return transformComponent;
            }
            foreach (var required in componentType.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>())
                foreach (Type t in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            Host.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(c => !(c as Object).destroyed); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transformComponent.children.ToArray())
                foreach (GameObject go in child.gameObject.SelfAndDescendants())
                    yield return go;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndDescendants().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            for (Transform t = transformComponent; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) result.AddRange(t.gameObject.GetComponents<T>());
            return result.ToArray();
        }

        #endregion
        #region Messages
        #endregion
        #region Find
        #endregion
    }
}
