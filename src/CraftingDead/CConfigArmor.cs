using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Which armour slot each armour item fits, and how much armour (percent) it gives.
    /// </summary>
    public static class CConfigArmor
    {
        /// <summary>
        /// Armour slots; the value is the slot's index in CArmorManager.playerArmor.
        /// </summary>
        public enum EArmorType
        {
            Helmet = 0,
            Vest = 1,
            Pants = 2,
            Boots = 3,
        }

        public static Dictionary<EBlockType, EArmorType> armorCategory = new Dictionary<EBlockType, EArmorType>(new EBlockTypeComparer())
        {
            { EBlockType.IronHelmet, EArmorType.Helmet },
            { EBlockType.IronVest, EArmorType.Vest },
            { EBlockType.IronPants, EArmorType.Pants },
            { EBlockType.IronBoots, EArmorType.Boots },
        };

        /// <summary>
        /// The worn pieces' values are summed: the whole set gives 80 %.
        /// </summary>
        public static Dictionary<EBlockType, int> armorPower = new Dictionary<EBlockType, int>(new EBlockTypeComparer())
        {
            { EBlockType.IronHelmet, 15 },
            { EBlockType.IronVest, 30 },
            { EBlockType.IronPants, 25 },
            { EBlockType.IronBoots, 10 },
        };
    }
}
