// Stand-in for Unity's UnityEngine.Transform: the parent and children, and position, rotation and scale, local and world.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] private Vector3 m_LocalPosition = Vector3.zero;
        [NonSerialized] private Quaternion m_LocalRotation = Quaternion.identity;
        [NonSerialized] private Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] public bool hasChanged;

        internal Transform() { }

        internal virtual void CopyValues(Transform source)
        {
            m_LocalPosition = source.m_LocalPosition;
            m_LocalRotation = source.m_LocalRotation;
            m_LocalScale = source.m_LocalScale;
        }

        internal void CopyFrom(Transform source)
        {
            CopyValues(source);
            parentTransform = source.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(source)] = this;
            children.AddRange(source.children);
            foreach (Transform child in children) child.parentTransform = this;
        }

        #region Hierarchy
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            for (Transform t = newParent; t != null; t = t.parentTransform)
                if (t == this) { Debug.LogError("Cannot make a transform its own ancestor."); return; }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive) Host.OnActivated(gameObject);
            else if (wasActive && !isActive) Host.OnDeactivated(gameObject);
            hasChanged = true;
        }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTransform) if (t == p) return true; return false; }
        #endregion

        #region Local values
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value.normalized; hasChanged = true; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        #endregion

        #region World values
        public Vector3 position
        {
            get { return parentTransform == null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        #endregion

        #region Conversions
        private static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        /// <summary>
        /// Applies lossyScale, then the world rotation, then the offset. This matches Unity except
        /// where a rotated child sits under a non-uniformly scaled parent: Unity then uses the full
        /// matrix, skew included, and gives a different point.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        /// <summary>
        /// As with TransformPoint, this and InverseTransformVector undo the rotation and lossyScale
        /// one after the other rather than inverting Unity's full matrix, so results differ from
        /// Unity under skew.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 local = Quaternion.Inverse(rotation) * v;
            Vector3 s = lossyScale;
            return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
        }

        #endregion
        #region Movement

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction, worldUp);
        }
        #endregion
    }

    public class RectTransform : Transform
    {
        [NonSerialized] public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        [NonSerialized] public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        [NonSerialized] public Vector2 pivot = new Vector2(0.5f, 0.5f);
        [NonSerialized] public Vector2 sizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        internal override void CopyValues(Transform source)
        {
            base.CopyValues(source);
            var rect = source as RectTransform;
            if (rect == null) return;
            anchorMin = rect.anchorMin; anchorMax = rect.anchorMax; pivot = rect.pivot; sizeDelta = rect.sizeDelta;
        }

        /// <summary>Measured from the anchors, here taken to meet at the parent's pivot: the local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        private Vector2 ParentSize
        {
            get { var p = parent as RectTransform; return p == null ? Vector2.zero : p.rect.size; }
        }

        public Rect rect
        {
            get
            {
                Vector2 parentSize = ParentSize;
                Vector2 size = new Vector2(parentSize.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, parentSize.y * (anchorMax.y - anchorMin.y) + sizeDelta.y);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }
    }
}
