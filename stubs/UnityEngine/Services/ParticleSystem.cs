// Stand-in for Unity's ParticleSystem: emits nothing, but keeps its settings and whether (and how long) it plays.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private float m_StartLifetime = 5f;
        [SerializeField] private float m_SimulationSpeed = 1f;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_EmissionEnabled = true;

        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;
        [NonSerialized] private float elapsed;

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying { get { return playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            if (!playing) elapsed = paused ? elapsed : 0f;
            playing = true;
            paused = false;
            ForChildren(withChildren, p => p.Play(false));
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            playing = false;
            paused = false;
            elapsed = 0f;
            ForChildren(withChildren, p => p.Stop(false));
        }

        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            if (playing)
            {
                playing = false;
                paused = true;
            }
            ForChildren(withChildren, p => p.Pause(false));
        }

        public void Clear() { Clear(true); }
        /// <summary>
        /// This system itself holds no particles, so only children are visited. Unity removes the
        /// live particles.
        /// </summary>
        public void Clear(bool withChildren) { ForChildren(withChildren, p => p.Clear(false)); }

        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }

        /// <summary>Advances the system by t seconds and leaves it paused, as Unity does.</summary>
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
        {
            if (restart) elapsed = 0f;
            elapsed += Mathf.Max(0f, t);
            playing = false;
            paused = true;
            ForChildren(withChildren, p => p.Simulate(t, false, restart, fixedTimeStep));
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake && !playing) Play(false);
        }

        private void Update()
        {
            if (!playing) return;
            elapsed += Time.deltaTime * m_SimulationSpeed;
            if (!m_Loop && elapsed >= m_Duration + m_StartLifetime)
            {
                playing = false;
                elapsed = 0f;
            }
        }

        private void ForChildren(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren) return;
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                if (!ReferenceEquals(child, this)) action(child);
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            /// <summary>
            /// Duration is accepted here even while playing. Unity logs an error and refuses the
            /// change while the system plays.
            /// </summary>
            public float duration { get { return system.m_Duration; } set { system.m_Duration = value; } }
        }
    }
}
