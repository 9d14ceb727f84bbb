// Stand-in for Unity's UnityEngine.Object: names, ids, null once destroyed, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        private static int nextInstanceId = 1;

        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool destroyQueued;
        [NonSerialized] private int instanceId = nextInstanceId++;
        [NonSerialized] private string objectName = "";
        [NonSerialized] public HideFlags hideFlags;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>A copy of every field, as a new object (Instantiate of an object that is not in a GameObject).</summary>
        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = nextInstanceId++;
            copy.destroyed = copy.destroyQueued = false;
            return copy;
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && o == null) return false;
            return this == o;
        }

        public override int GetHashCode() { return instanceId; }

        private static bool IsNullOrDestroyed(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNullOrDestroyed(x), yNull = IsNullOrDestroyed(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNullOrDestroyed(exists); }

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }

        private static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                Object copy = Cloner.CloneLoose(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            using (Host.DeferMessages())
            {
                root = Cloner.CloneTree(sourceRoot, map);
                root.name = sourceRoot.name + "(Clone)";
                Transform t = root.transform;
                if (parent != null) t.SetParent(parent, worldSpace);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            return original is GameObject ? root : map[original];
        }
        #endregion

        #region Destroy
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null || obj.destroyQueued) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (t > 0f) { Host.DestroyLater(obj, Time.time + t); return; }
            obj.destroyQueued = true;
            Host.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // Here the topmost root of the hierarchy is marked even when target sits under a
            // parent, whereas Unity applies DontDestroyOnLoad only to root GameObjects and logs a
            // warning for others.
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }
        #endregion

        #region Find
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();
        }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            return Host.LiveObjects().Where(o => type.IsInstanceOfType(o) && Host.IsFindable(o, includeInactive)).ToArray();
        }
        #endregion
    }
}
