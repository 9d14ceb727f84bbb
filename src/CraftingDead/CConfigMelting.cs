using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// The smelting recipes, keyed by the product type: its raw input, product and time, the
    /// energy each piece needs, and the energy each fuel gives.
    /// </summary>
    public static class CConfigMelting
    {
        public static Dictionary<EBlockType, SProduct> meltingCombosProduct = new Dictionary<EBlockType, SProduct>(new EBlockTypeComparer())
        {
            { EBlockType.IronIngot, new SProduct(new SResource(EBlockType.IronIngot, 1), 5f) },
        };

        public static Dictionary<EBlockType, SResource> meltingCombosResource = new Dictionary<EBlockType, SResource>(new EBlockTypeComparer())
        {
            { EBlockType.IronIngot, new SResource(EBlockType.IronOre, 1) },
        };

        /// <summary>
        /// Energy one piece of the product needs.
        /// </summary>
        public static Dictionary<EBlockType, int> meltingCombosEnergy = new Dictionary<EBlockType, int>(new EBlockTypeComparer())
        {
            { EBlockType.IronIngot, 10 },
        };

        /// <summary>
        /// Energy one unit of a fuel gives (above 0).
        /// </summary>
        public static Dictionary<EBlockType, int> meltingEnergy = new Dictionary<EBlockType, int>(new EBlockTypeComparer())
        {
            { EBlockType.Coal, 20 },
            { EBlockType.Wood, 5 },
        };

        public static List<EBlockType> GetAllItems()
        {
            return new List<EBlockType>(meltingCombosProduct.Keys);
        }

        public static List<EBlockType> GetAllEnergies()
        {
            return new List<EBlockType>(meltingEnergy.Keys);
        }

        /// <summary>
        /// Resource tab: smeltable products; Energy tab: fuels.
        /// </summary>
        public static bool CheckMeltingItemTab(EBlockType pType, EMeltingTab pTab)
        {
            return pTab == EMeltingTab.Energy ? meltingEnergy.ContainsKey(pType) : meltingCombosProduct.ContainsKey(pType);
        }
    }
}
