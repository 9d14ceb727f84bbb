// Stand-in for Unity's AudioClip: a named sound of a given length (no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] private float m_Length;
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Channels = 1;
        [SerializeField] private int m_Frequency = 44100;
    }
}
