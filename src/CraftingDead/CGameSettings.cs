using System;

namespace CraftingDead
{
    /// <summary>
    /// The player's settings from the options menu.
    /// </summary>
    [Serializable]
    public class CGameSettings
    {
        /// <summary>
        /// In blocks (the slider's value times 10).
        /// </summary>
        public float RenderDistance { get; set; }

        public float TouchSensitivity { get; set; }
        public float MasterVolume { get; set; }
        public bool BloodEnabled { get; set; }
        public bool ParticlesEnabled { get; set; }

        /// <summary>
        /// Preset: -1 custom, 0 low, 1 medium, 2 high.
        /// </summary>
        public int Quality { get; set; }
    }
}
