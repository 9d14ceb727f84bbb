using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// The NPCs: when each type spawns, which types live in which biome, and which attack.
    /// </summary>
    public static class CConfigNPC
    {
        public static IDictionary<ENpcType, SNpcGeneratorData> npcGeneratorData;
        public static CEnemyWaveManager enemyWaveManager;

        /// <summary>
        /// The types of pCategory that live in pBiome; false for a biome with none (or an
        /// unknown biome).
        /// </summary>
        public static bool GetPossibleNPC(ENpcCategory pCategory, EBiomeType pBiome, out ENpcType[] pTypes)
        {
            throw new NotImplementedException();
        }

        public static ENpcCategory GetCategory(ENpcType pType)
        {
            throw new NotImplementedException();
        }
    }
}
