using System;

namespace CraftingDead
{
    /// <summary>
    /// Weather particles (rain, snow) around the player, by biome.
    /// </summary>
    public class CWeatherController : CMonoBehaviour
    {
        /// <summary>
        /// Shows the weather of pBiome.
        /// </summary>
        public void CheckWeatherParticles(EBiomeType pBiome)
        {
            throw new NotImplementedException();
        }

        public void HideWeather()
        {
            throw new NotImplementedException();
        }
    }
}
