// Stand-in for Unity's Camera: renders nothing, but keeps its settings and maps points between world, viewport and screen.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private float m_FarClipPlane = 1000f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_Aspect = -1f;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        [SerializeField] private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private float m_Depth;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }

        /// <summary>Width over height: the screen's unless set.</summary>
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; }
            set { m_Aspect = value; }
        }

        /// <summary>x, y in 0..1 across the view; z the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float halfWidth = halfHeight * aspect;
            return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
        }

        /// <summary>Half the height of the view at a distance in front of the camera.</summary>
        private float HalfHeightAt(float distance)
        {
            if (m_Orthographic) return m_OrthographicSize;
            return distance * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }
    }
}
