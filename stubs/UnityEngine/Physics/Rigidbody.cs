// Stand-in for Unity's Rigidbody: velocity, gravity and forces integrated each fixed step; the body's box stops at the solid colliders. No rotation dynamics.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private bool m_FreezeRotation;
        [System.NonSerialized] private Vector3 force;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float drag { get { return m_Drag; } set { m_Drag = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool freezeRotation { get { return m_FreezeRotation; } set { m_FreezeRotation = value; } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        private void OnEnable() { bodies.Add(this); }
        private void OnDisable() { bodies.Remove(this); }

        internal static readonly System.Collections.Generic.List<Rigidbody> bodies = new System.Collections.Generic.List<Rigidbody>();

        static Rigidbody() { Host.FixedStep += StepAll; }

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }

        public void AddForce(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: velocity += f / m_Mass; break;
                case ForceMode.VelocityChange: velocity += f; break;
                case ForceMode.Acceleration: force += f * m_Mass; break;
                default: force += f; break;
            }
        }

        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        /// <summary>
        /// Only the velocity is cleared and the body is not put to sleep, so the next fixed step
        /// applies gravity and forces to it again, whereas a body that Unity puts to sleep stays
        /// still until something wakes it.
        /// </summary>
        public void Sleep() { velocity = Vector3.zero; }
        /// <summary>
        /// Empty in this stub, unlike Unity, which wakes a sleeping body; here no body is ever
        /// asleep.
        /// </summary>
        public void WakeUp() { }

        /// <summary>The box around the body's solid colliders, or null when it has none.</summary>
        private Bounds? Box()
        {
            Bounds? box = null;
            foreach (Collider c in GetComponentsInChildren<Collider>())
            {
                if (!c.enabled || c.isTrigger) continue;
                if (box == null) box = c.bounds;
                else { Bounds b = box.Value; b.Encapsulate(c.bounds); box = b; }
            }
            return box;
        }

        /// <summary>
        /// Sweeps the body's box along the direction; a box that already overlaps a solid collider hits at distance 0,
        /// so a sweep of zero length tells whether the body stands in occupied space.
        /// </summary>
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The queryTriggerInteraction argument is never read here, whereas Unity uses it to
            // decide whether trigger colliders can be hit.
            hitInfo = default(RaycastHit);
            Bounds? start = Box();
            if (start == null) return false;
            if (Physics.Blocked(start.Value, gameObject)) { hitInfo.point = start.Value.center; return true; }
            if (direction.sqrMagnitude == 0f || maxDistance <= 0f) return false;
            direction = direction.normalized;
            float step = Mathf.Max(0.05f, Mathf.Min(start.Value.extents.x, Mathf.Min(start.Value.extents.y, start.Value.extents.z)));
            for (float d = step; d < maxDistance + step; d += step)
            {
                float at = Mathf.Min(d, maxDistance);
                if (Physics.Blocked(new Bounds(start.Value.center + direction * at, start.Value.size), gameObject))
                {
                    hitInfo.distance = Mathf.Max(0f, at - step);
                    hitInfo.point = start.Value.center + direction * at;
                    hitInfo.normal = -direction;
                    return true;
                }
                if (at >= maxDistance) break;
            }
            return false;
        }

        private static void StepAll()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in bodies.ToArray())
            {
                if (body == null || body.m_IsKinematic) { if (body != null) body.force = Vector3.zero; continue; }
                Vector3 v = body.velocity + body.force / body.m_Mass * dt;
                if (body.m_UseGravity) v += Physics.gravity * dt;
                v *= Mathf.Clamp01(1f - body.m_Drag * dt);
                body.force = Vector3.zero;
                Bounds? box = body.Box();
                if (box == null) { body.transform.position += v * dt; body.velocity = v; continue; }
                Vector3 offset = Physics.SlideBox(box.Value, v * dt, body.gameObject, out _, out Vector3 blocked);
                body.transform.position += offset;
                for (int i = 0; i < 3; i++) if (blocked[i] > 0f) v[i] = 0f;
                body.velocity = v;
            }
        }
    }
}
