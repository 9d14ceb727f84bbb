using System;
using SolvoTix;

namespace CraftingDead
{
    /// <summary>
    /// Developer switches, read from the CConfigDebug asset in Resources; all off by default.
    /// </summary>
    public class CConfigDebug : CScriptableSingleton<CConfigDebug>
    {
        /// <summary>
        /// Day and night overrides.
        /// </summary>
        [Serializable]
        public class CDayNightDebug
        {
            public bool enabled;
            public bool quickDay;
            public bool nonstopDay;
            public bool nonstopNight;
            public int dayCount;
        }

        public bool noShowAds;
        public bool noShowHelp;
        public bool mobileMode;
        public bool flyMode;
        public bool immortality;
        public bool noWeatherParticles;
        public bool noGenerateEnemies;

        /// <summary>
        /// Mode the input controller assumes (it tells the editors apart).
        /// </summary>
        public CCraftingDead.EGameMode gameMode;

        public CDayNightDebug dayNight = new CDayNightDebug();
    }
}
