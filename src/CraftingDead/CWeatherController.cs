using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Weather particles (rain, snow) around the player, by biome.
    /// </summary>
    public class CWeatherController : CMonoBehaviour
    {
        [Tooltip("Castice pocasi")]
        [SerializeField]
        private ParticleSystem weatherParticles;

        /// <summary>
        /// Shows the weather of pBiome, or hides it when the particles setting or the debug
        /// config turns weather off. Every biome has the same weather for now.
        /// </summary>
        public void CheckWeatherParticles(EBiomeType pBiome)
        {
            if (CSingleton<CCraftingDead>.Instance.settings.ParticlesEnabled && !CScriptableSingleton<CConfigDebug>.Instance.noWeatherParticles)
            {
                if (!weatherParticles.isPlaying)
                    weatherParticles.Play();
            }
            else
            {
                HideWeather();
            }
        }

        public void HideWeather()
        {
            weatherParticles.Stop();
        }
    }
}
