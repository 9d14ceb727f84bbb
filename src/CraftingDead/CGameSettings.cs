using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// The player's settings from the options menu, kept between runs in PlayerPrefs: read when
    /// created, written whenever one is set.
    /// </summary>
    [Serializable]
    public class CGameSettings
    {
        #region fields

        private const string keyPrefix = "Settings.";

        private float renderDistance;
        private float touchSensitivity;
        private float masterVolume;
        private bool bloodEnabled;
        private bool particlesEnabled;
        private int quality;
        #endregion

        /// <summary>
        /// Reads the kept settings; the defaults are the medium preset at full volume.
        /// </summary>
        public CGameSettings()
        {
            renderDistance = PlayerPrefs.GetFloat(keyPrefix + nameof(RenderDistance), 80f);
            touchSensitivity = PlayerPrefs.GetFloat(keyPrefix + nameof(TouchSensitivity), 10f);
            masterVolume = PlayerPrefs.GetFloat(keyPrefix + nameof(MasterVolume), 1f);
            bloodEnabled = PlayerPrefs.GetInt(keyPrefix + nameof(BloodEnabled), 1) != 0;
            particlesEnabled = PlayerPrefs.GetInt(keyPrefix + nameof(ParticlesEnabled), 1) != 0;
            quality = PlayerPrefs.GetInt(keyPrefix + nameof(Quality), 1);
        }

        #region properties

        /// <summary>
        /// In blocks (the slider's value times 10).
        /// </summary>
        public float RenderDistance
        {
            get { return renderDistance; }
            set { PlayerPrefs.SetFloat(keyPrefix + nameof(RenderDistance), renderDistance = value); }
        }

        public float TouchSensitivity
        {
            get { return touchSensitivity; }
            set { PlayerPrefs.SetFloat(keyPrefix + nameof(TouchSensitivity), touchSensitivity = value); }
        }

        public float MasterVolume
        {
            get { return masterVolume; }
            set { PlayerPrefs.SetFloat(keyPrefix + nameof(MasterVolume), masterVolume = value); }
        }

        public bool BloodEnabled
        {
            get { return bloodEnabled; }
            set { PlayerPrefs.SetInt(keyPrefix + nameof(BloodEnabled), (bloodEnabled = value) ? 1 : 0); }
        }

        public bool ParticlesEnabled
        {
            get { return particlesEnabled; }
            set { PlayerPrefs.SetInt(keyPrefix + nameof(ParticlesEnabled), (particlesEnabled = value) ? 1 : 0); }
        }

        /// <summary>
        /// Preset: -1 custom, 0 low, 1 medium, 2 high.
        /// </summary>
        public int Quality
        {
            get { return quality; }
            set { PlayerPrefs.SetInt(keyPrefix + nameof(Quality), quality = value); }
        }
        #endregion
    }
}
