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
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }

        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (m_Clip != null && m_Clip.length > 0f && !m_Loop && Time.time >= startTime + m_Clip.length) playing = false;
                return playing;
            }
        }

        public float time
        {
            get
            {
                float t = paused ? pausedAt : (isPlaying ? Time.time - startTime : 0f);
                return m_Clip != null && m_Clip.length > 0f && m_Loop ? t % m_Clip.length : t;
            }
            set
            {
                if (paused) pausedAt = value;
                else startTime = Time.time - value;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startTime = Time.time;
        }

        public void Play(ulong delay) { Play(); }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            lastOneShotClip = clip;
            oneShotCount++;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedAt = Time.time - startTime;
            playing = false;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playing = true;
            startTime = Time.time - pausedAt;
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null && !playing) Play();
        }
    }
}
