// Stand-in for Unity's AudioSource: makes no sound, but keeps its settings and whether it plays.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_SpatialBlend;

        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;
        [NonSerialized] private float startTime;
        [NonSerialized] private float pausedAt;

        /// <summary>The clip last given to PlayOneShot, and how many one-shots were played (for tests).</summary>
        [NonSerialized] public AudioClip lastOneShotClip;
        [NonSerialized] public int oneShotCount;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        /// <summary>Plays on while AudioListener.pause is set.</summary>
        public bool ignoreListenerPause { get; set; }

        public bool isPlaying { get { return playing && (ignoreListenerPause || !AudioListener.pause); } }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShotClip = clip;
            oneShotCount++;
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startTime = Time.time;
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null && !playing) Play();
        }
    }
}
