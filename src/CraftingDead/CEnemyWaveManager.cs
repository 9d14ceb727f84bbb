using System;

namespace CraftingDead
{
    /// <summary>
    /// Survival's enemy waves: a wave comes each night, and by day the enemies go home.
    /// </summary>
    public class CEnemyWaveManager
    {
        public void SpawnEnemies()
        {
            throw new NotImplementedException();
        }

        public void HideEnemies()
        {
            throw new NotImplementedException();
        }
    }
}
