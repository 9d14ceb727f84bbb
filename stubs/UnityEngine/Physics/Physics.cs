// Stand-in for Unity's physics queries (UnityEngine.Physics, RaycastHit): rays and overlaps tested against the colliders' shapes; no physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>
    /// Unity's RaycastHit also carries the triangle index and barycentric and texture coordinates,
    /// which this stub does not provide.
    /// </summary>
    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
        /// <summary>
        /// Unity returns the attached Rigidbody's transform when there is one, and the collider's
        /// transform only otherwise. Here it is always the collider's transform, which differs when
        /// the collider sits on a child of the body.
        /// </summary>
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
        public Rigidbody rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        internal static readonly List<Collider> colliders = new List<Collider>();

        /// <summary>The layer collision matrix of the project's physics settings: a bit set for each pair of layers that do not collide.</summary>
        private static readonly int[] ignoredLayers = new int[32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1] = ignore ? ignoredLayers[layer1] | 1 << layer2 : ignoredLayers[layer1] & ~(1 << layer2);
            ignoredLayers[layer2] = ignore ? ignoredLayers[layer2] | 1 << layer1 : ignoredLayers[layer2] & ~(1 << layer1);
        }

        internal static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction triggers)
        {
            bool hitTriggers = triggers == QueryTriggerInteraction.Collide || (triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in colliders)
                if (c != null && c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (hitTriggers || !c.isTrigger))
                    yield return c;
        }

        #region Raycast
        public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(origin, direction, out _, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask, queryTriggerInteraction);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>The nearest hit along the ray; a collider that contains the origin is not hit, as in Unity.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            if (direction.sqrMagnitude == 0f) return false;
            var ray = new Ray(origin, direction);
            bool found = false;
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                if (c.Raycast(ray, out RaycastHit hit, found ? hitInfo.distance : maxDistance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
                if (c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
            return hits.ToArray();
        }
        #endregion

        #region Overlap
        /// <summary>
        /// The orientation is ignored here, so the box stays axis-aligned, whereas Unity rotates
        /// the box by it. CheckBox below ignores its orientation in the same way.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var box = new Bounds(center, halfExtents * 2f);
            return Candidates(layerMask, queryTriggerInteraction).Where(c => c.Overlaps(box)).ToArray();
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default(Quaternion), int layermask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var box = new Bounds(center, halfExtents * 2f);
            return Candidates(layermask, queryTriggerInteraction).Any(c => c.Overlaps(box));
        }

        /// <summary>Whether a box overlaps a solid collider, other than those of the given object, that its layer collides with.</summary>
        internal static bool Blocked(Bounds box, GameObject self)
        {
            foreach (Collider c in Candidates(~ignoredLayers[self.layer], QueryTriggerInteraction.Ignore))
                if (c.gameObject != self && !c.transform.IsChildOf(self.transform) && c.Overlaps(box)) return true;
            return false;
        }

        /// <summary>
        /// Moves a box through the solid colliders one axis after another (up or down first), stopping each axis at the
        /// first contact; returns the box's offset and which sides met something. Used by CharacterController and Rigidbody.
        /// </summary>
        internal static Vector3 SlideBox(Bounds box, Vector3 motion, GameObject self, out CollisionFlags flags, out Vector3 blockedAxes)
        {
            flags = CollisionFlags.None;
            blockedAxes = Vector3.zero;
            Vector3 start = box.center;
            float step = Mathf.Max(0.05f, Mathf.Min(box.extents.x, Mathf.Min(box.extents.y, box.extents.z)));
            foreach (int axis in new[] { 1, 0, 2 })
            {
                float remaining = motion[axis];
                while (Mathf.Abs(remaining) > 0f)
                {
                    float delta = Mathf.Clamp(remaining, -step, step);
                    remaining -= delta;
                    Vector3 shift = Vector3.zero;
                    shift[axis] = delta;
                    if (!Blocked(new Bounds(box.center + shift, box.size), self)) { box.center += shift; continue; }
                    float lo = 0f, hi = 1f;
                    for (int i = 0; i < 10; i++)
                    {
                        float mid = (lo + hi) * 0.5f;
                        if (Blocked(new Bounds(box.center + shift * mid, box.size), self)) hi = mid; else lo = mid;
                    }
                    box.center += shift * lo;
                    Vector3 blocked = blockedAxes;
                    blocked[axis] = 1f;
                    blockedAxes = blocked;
                    flags |= axis != 1 ? CollisionFlags.Sides : delta < 0f ? CollisionFlags.Below : CollisionFlags.Above;
                    break;
                }
            }
            return box.center - start;
        }
        #endregion

        #region Geometry
        internal static bool RayTriangle(Vector3 origin, Vector3 dir, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0f;
            Vector3 e1 = b - a, e2 = c - a;
            Vector3 p = Vector3.Cross(dir, e2);
            float det = Vector3.Dot(e1, p);
            if (Mathf.Abs(det) < 1e-8f) return false;
            float inv = 1f / det;
            Vector3 s = origin - a;
            float u = Vector3.Dot(s, p) * inv;
            if (u < 0f || u > 1f) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(dir, q) * inv;
            if (v < 0f || u + v > 1f) return false;
            t = Vector3.Dot(e2, q) * inv;
            return t >= 0f;
        }

        /// <summary>Separating-axis test of a triangle against an axis-aligned box.</summary>
        internal static bool TriangleBox(Vector3 a, Vector3 b, Vector3 c, Vector3 center, Vector3 half)
        {
            const float eps = 1e-5f;
            Vector3 v0 = a - center, v1 = b - center, v2 = c - center;
            for (int i = 0; i < 3; i++)
                if (Mathf.Min(v0[i], Mathf.Min(v1[i], v2[i])) >= half[i] - eps || Mathf.Max(v0[i], Mathf.Max(v1[i], v2[i])) <= -half[i] + eps) return false;
            Vector3 e0 = v1 - v0, e1 = v2 - v1, e2 = v0 - v2;
            Vector3 n = Vector3.Cross(e0, e1);
            if (!Overlap(n, v0, v1, v2, half, eps)) return false;
            foreach (Vector3 edge in new[] { e0, e1, e2 })
                foreach (Vector3 axis in new[] { Vector3.right, Vector3.up, Vector3.forward })
                    if (!Overlap(Vector3.Cross(axis, edge), v0, v1, v2, half, eps)) return false;
            return true;
        }

        private static bool Overlap(Vector3 axis, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 half, float eps)
        {
            if (axis.sqrMagnitude < 1e-12f) return true;
            float p0 = Vector3.Dot(v0, axis), p1 = Vector3.Dot(v1, axis), p2 = Vector3.Dot(v2, axis);
            float r = half.x * Mathf.Abs(axis.x) + half.y * Mathf.Abs(axis.y) + half.z * Mathf.Abs(axis.z);
            return !(Mathf.Min(p0, Mathf.Min(p1, p2)) >= r - eps * axis.magnitude || Mathf.Max(p0, Mathf.Max(p1, p2)) <= -r + eps * axis.magnitude);
        }
        #endregion
    }
}
