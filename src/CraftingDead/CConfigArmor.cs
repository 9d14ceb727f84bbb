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

        public static Dictionary<EBlockType, EArmorType> armorCategory;
        public static Dictionary<EBlockType, int> armorPower;
    }
}
