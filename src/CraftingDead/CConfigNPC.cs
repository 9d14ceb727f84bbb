using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// The NPCs: when each type spawns, which types live in which biome, and which attack.
    /// </summary>
    public static class CConfigNPC
    {
        /// <summary>
        /// Zombies come by night, more each day; bees by day from the second day; chickens
        /// mostly by day.
        /// </summary>
        public static IDictionary<ENpcType, SNpcGeneratorData> npcGeneratorData = new Dictionary<ENpcType, SNpcGeneratorData>(new ENpcTypeComparer())
        {
            { ENpcType.Zombie, new SNpcGeneratorData(0, 0.1f, 1f, 0.2f) },
            { ENpcType.Bee, new SNpcGeneratorData(2, 1f, 0.1f) },
            { ENpcType.Chicken, new SNpcGeneratorData(0, 1f, 0.3f) },
        };

        public static CEnemyWaveManager enemyWaveManager = new CEnemyWaveManager();

        private static readonly Dictionary<ENpcType, ENpcCategory> categories = new Dictionary<ENpcType, ENpcCategory>(new ENpcTypeComparer())
        {
            { ENpcType.Zombie, ENpcCategory.Enemy },
            { ENpcType.Bee, ENpcCategory.Enemy },
            { ENpcType.Chicken, ENpcCategory.Friendly },
        };

        /// <summary>
        /// Who lives where: bees only in the forest.
        /// </summary>
        private static readonly Dictionary<EBiomeType, ENpcType[]> biomes = new Dictionary<EBiomeType, ENpcType[]>
        {
            { EBiomeType.Plains, new[] { ENpcType.Zombie, ENpcType.Chicken } },
            { EBiomeType.Forest, new[] { ENpcType.Zombie, ENpcType.Bee, ENpcType.Chicken } },
        };

        /// <summary>
        /// The types of pCategory that live in pBiome; false for a biome with none (or an
        /// unknown biome).
        /// </summary>
        public static bool GetPossibleNPC(ENpcCategory pCategory, EBiomeType pBiome, out ENpcType[] pTypes)
        {
            ENpcType[] all;
            if (!biomes.TryGetValue(pBiome, out all))
            {
                pTypes = null;
                return false;
            }
            pTypes = Array.FindAll(all, type => GetCategory(type) == pCategory);
            return pTypes.Length > 0;
        }

        public static ENpcCategory GetCategory(ENpcType pType)
        {
            ENpcCategory category;
            categories.TryGetValue(pType, out category);
            return category;
        }
    }
}
