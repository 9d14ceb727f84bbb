using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// The smelting recipes, keyed by the product type: its raw input, product and time, the
    /// energy each piece needs, and the energy each fuel gives.
    /// </summary>
    public static class CConfigMelting
    {
        public static Dictionary<EBlockType, SProduct> meltingCombosProduct;
        public static Dictionary<EBlockType, SResource> meltingCombosResource;

        /// <summary>
        /// Energy one piece of the product needs.
        /// </summary>
        public static Dictionary<EBlockType, int> meltingCombosEnergy;

        /// <summary>
        /// Energy one unit of a fuel gives (above 0).
        /// </summary>
        public static Dictionary<EBlockType, int> meltingEnergy;

        public static List<EBlockType> GetAllItems()
        {
            throw new NotImplementedException();
        }

        public static List<EBlockType> GetAllEnergies()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Resource tab: smeltable products; Energy tab: fuels.
        /// </summary>
        public static bool CheckMeltingItemTab(EBlockType pType, EMeltingTab pTab)
        {
            throw new NotImplementedException();
        }
    }
}
