// Stand-in for Unity's CharacterController: a capsule moved by Move, taken as its upright box, that stops at the solid colliders.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_SlopeLimit = 45f;
        [SerializeField] private float m_StepOffset = 0.3f;
        [SerializeField] private float m_SkinWidth = 0.08f;
        [SerializeField] private bool m_EnableOverlapRecovery = true;

        public float height { get { return m_Height; } set { m_Height = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float slopeLimit { get { return m_SlopeLimit; } set { m_SlopeLimit = value; } }
        public float stepOffset { get { return m_StepOffset; } set { m_StepOffset = value; } }
        public float skinWidth { get { return m_SkinWidth; } set { m_SkinWidth = value; } }
        public bool enableOverlapRecovery { get { return m_EnableOverlapRecovery; } set { m_EnableOverlapRecovery = value; } }
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override Bounds LocalBounds { get { return new Bounds(m_Center, new Vector3(m_Radius * 2f, Mathf.Max(m_Height, m_Radius * 2f), m_Radius * 2f)); } }

        internal override bool RaycastLocal(Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
        {
            return RayBox(LocalBounds, origin, direction, out t, out normal);
        }

        /// <summary>
        /// Moves by the motion, axis by axis (up or down first), stopping at what it meets. With overlap recovery, a
        /// controller that stands in a solid collider is first pushed up out of it, a centimetre at a time, by its height
        /// at most.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            for (float up = 0f; m_EnableOverlapRecovery && up < m_Height && Physics.Blocked(bounds, gameObject); up += 0.01f)
                transform.position += new Vector3(0f, 0.01f, 0f);
            Vector3 offset = Physics.SlideBox(bounds, motion, gameObject, out CollisionFlags flags, out _);
            transform.position += offset;
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            velocity = Time.deltaTime > 0f ? offset / Time.deltaTime : Vector3.zero;
            return flags;
        }

        /// <summary>Moves at the speed (units a second) with gravity, as Unity's SimpleMove.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime + Physics.gravity * Time.deltaTime);
            return isGrounded;
        }
    }
}
