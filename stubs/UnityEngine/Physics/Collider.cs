// Stand-in for Unity's colliders (Collider, BoxCollider, SphereCollider, MeshCollider): shapes that rays and overlaps are tested against.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        private void OnEnable() { Physics.colliders.Add(this); }
        private void OnDisable() { Physics.colliders.Remove(this); }

        /// <summary>The shape's box in its own space.</summary>
        internal abstract Bounds LocalBounds { get; }

        /// <summary>The world box around the shape.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                // Transform.TransformPoint, with the transform's world values read once (each read walks the parents).
                Vector3 position = transform.position, scale = transform.lossyScale;
                // A CharacterController's capsule stands upright and does not grow as it turns: its box does not turn.
                Quaternion rotation = this is CharacterController ? Quaternion.identity : transform.rotation;
                var result = new Bounds(position + rotation * Vector3.Scale(scale, local.center), Vector3.zero);
                Vector3 e = local.extents;
                for (int i = 0; i < 8; i++)
                    result.Encapsulate(position + rotation * Vector3.Scale(scale, local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return result;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!bounds.IntersectRay(ray, out float enter) || enter > maxDistance) return false;
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 direction = transform.InverseTransformVector(ray.direction);
            if (!RaycastLocal(origin, direction, out float t, out Vector3 normal) || t > maxDistance) return false;
            hitInfo.m_Collider = this;
            hitInfo.distance = t;
            hitInfo.point = ray.origin + ray.direction * t;
            hitInfo.normal = transform.TransformDirection(normal).normalized;
            return true;
        }

        /// <summary>The ray (in local space, parameter in world units) against the shape; no hit from inside.</summary>
        internal abstract bool RaycastLocal(Vector3 origin, Vector3 direction, out float t, out Vector3 normal);

        /// <summary>Whether the shape overlaps a world box (the box taken into local space as the box around its corners).</summary>
        internal bool Overlaps(Bounds worldBox)
        {
            if (!bounds.Intersects(worldBox)) return false;
            var local = new Bounds(transform.InverseTransformPoint(worldBox.center), Vector3.zero);
            Vector3 e = worldBox.extents;
            for (int i = 0; i < 8; i++)
                local.Encapsulate(transform.InverseTransformPoint(worldBox.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return OverlapsLocal(local);
        }

        internal virtual bool OverlapsLocal(Bounds localBox)
        {
            Bounds shape = LocalBounds;
            const float eps = 1e-5f;
            for (int i = 0; i < 3; i++)
                if (localBox.min[i] >= shape.max[i] - eps || localBox.max[i] <= shape.min[i] + eps) return false;
            return true;
        }

        /// <summary>Slab test of a ray against a box; no hit when the origin is inside.</summary>
        internal static bool RayBox(Bounds box, Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            if (box.Contains(origin)) return false;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int nearAxis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(direction[i]) < 1e-12f)
                {
                    if (origin[i] < box.min[i] || origin[i] > box.max[i]) return false;
                    continue;
                }
                float t1 = (box.min[i] - origin[i]) / direction[i], t2 = (box.max[i] - origin[i]) / direction[i];
                if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
                if (t1 > near) { near = t1; nearAxis = i; }
                far = Mathf.Min(far, t2);
                if (near > far || far < 0f) return false;
            }
            if (near < 0f) return false;
            t = near;
            Vector3 n = Vector3.zero;
            n[nearAxis] = direction[nearAxis] > 0f ? -1f : 1f;
            normal = n;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Bounds LocalBounds { get { return new Bounds(m_Center, m_Size); } }

        internal override bool RaycastLocal(Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
        {
            return RayBox(LocalBounds, origin, direction, out t, out normal);
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        /// <summary>
        /// Unity keeps a sphere's world box round (centre plus radius times the largest scale)
        /// whatever the rotation. Here bounds turns this cube with the transform, so a rotated
        /// sphere gets a larger world box.
        /// </summary>
        internal override Bounds LocalBounds { get { return new Bounds(m_Center, Vector3.one * (m_Radius * 2f)); } }

        /// <summary>
        /// The ray is tested in local space, so a non-uniform scale turns this sphere into an
        /// ellipsoid. Unity instead scales a sphere collider by its largest scale axis and keeps it
        /// round.
        /// </summary>
        internal override bool RaycastLocal(Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            Vector3 m = origin - m_Center;
            float a = Vector3.Dot(direction, direction), b = Vector3.Dot(m, direction), c = Vector3.Dot(m, m) - m_Radius * m_Radius;
            if (c <= 0f) return false;
            float discriminant = b * b - a * c;
            if (discriminant < 0f || b > 0f) return false;
            t = (-b - Mathf.Sqrt(discriminant)) / a;
            normal = (origin + direction * t - m_Center).normalized;
            return true;
        }

        internal override bool OverlapsLocal(Bounds localBox)
        {
            return (localBox.ClosestPoint(m_Center) - m_Center).sqrMagnitude < m_Radius * m_Radius;
        }
    }

    public class MeshCollider : Collider
    {
        [SerializeField] private Mesh m_Mesh;
        /// <summary>
        /// Nothing here reads this flag: a convex mesh is tested triangle by triangle like any
        /// other, whereas Unity tests against its convex hull.
        /// </summary>
        [SerializeField] private bool m_Convex;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        public bool convex { get { return m_Convex; } set { m_Convex = value; } }

        internal override Bounds LocalBounds { get { return m_Mesh == null ? new Bounds() : m_Mesh.bounds; } }

        /// <summary>Both sides of a triangle are hit; the normal faces the ray.</summary>
        internal override bool RaycastLocal(Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
        {
            t = float.PositiveInfinity;
            normal = Vector3.zero;
            if (m_Mesh == null) return false;
            Vector3[] v = m_Mesh.vertexData;
            foreach (int[] triangles in m_Mesh.triangleData)
                for (int i = 0; i + 2 < triangles.Length; i += 3)
                {
                    Vector3 a = v[triangles[i]], b = v[triangles[i + 1]], c = v[triangles[i + 2]];
                    // Hits on either face of a triangle count here. By default
                    // (Physics.queriesHitBackfaces off), Unity does not report a ray that meets a
                    // mesh triangle from its back.
                    if (Physics.RayTriangle(origin, direction, a, b, c, out float hit) && hit < t)
                    {
                        t = hit;
                        Vector3 n = Vector3.Cross(b - a, c - a).normalized;
                        normal = Vector3.Dot(n, direction) > 0f ? -n : n;
                    }
                }
            return !float.IsPositiveInfinity(t);
        }

        internal override bool OverlapsLocal(Bounds localBox)
        {
            if (m_Mesh == null) return false;
            Vector3[] v = m_Mesh.vertexData;
            foreach (int[] triangles in m_Mesh.triangleData)
                for (int i = 0; i + 2 < triangles.Length; i += 3)
                    if (Physics.TriangleBox(v[triangles[i]], v[triangles[i + 1]], v[triangles[i + 2]], localBox.center, localBox.extents)) return true;
            return false;
        }
    }
}
