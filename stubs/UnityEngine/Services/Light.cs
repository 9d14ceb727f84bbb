// Stand-in for Unity's Light: lights nothing, but keeps its type, colour, intensity and range.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        [SerializeField] private LightType m_Type = LightType.Point;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private float m_Intensity = 1f;
        [SerializeField] private float m_Range = 10f;
        [SerializeField] private float m_SpotAngle = 30f;
        [SerializeField] private LightShadows m_Shadows = LightShadows.None;
        [SerializeField] private float m_ShadowStrength = 1f;
        [SerializeField] private int m_CullingMask = -1;

        public LightType type { get { return m_Type; } set { m_Type = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
        public float range { get { return m_Range; } set { m_Range = value; } }
        public float spotAngle { get { return m_SpotAngle; } set { m_SpotAngle = value; } }
        public LightShadows shadows { get { return m_Shadows; } set { m_Shadows = value; } }
        public float shadowStrength { get { return m_ShadowStrength; } set { m_ShadowStrength = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
    }
}
