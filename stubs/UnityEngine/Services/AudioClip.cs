// Stand-in for Unity's AudioClip: a named sound of a given length (no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] private float m_Length;
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Channels = 1;
        [SerializeField] private int m_Frequency = 44100;

        public float length { get { return m_Length; } }
        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            clip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }
}
