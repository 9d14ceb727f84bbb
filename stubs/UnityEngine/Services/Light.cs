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
        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
        public float range { get { return m_Range; } set { m_Range = value; } }
    }
}
