using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Weapon stats of the items, and of the harmful blocks (spikes).
    /// </summary>
    public static class CConfigWeapons
    {
        /// <summary>
        /// Any other item hits as the bare hand.
        /// </summary>
        private static readonly WeaponInfo hand = new WeaponInfo(2, EWeaponType.Sword);

        private static readonly Dictionary<EBlockType, WeaponInfo> weapons = new Dictionary<EBlockType, WeaponInfo>(new EBlockTypeComparer())
        {
            { EBlockType.IronSword, new WeaponInfo(20, EWeaponType.Sword) },
            { EBlockType.Bow, new WeaponInfo(3, EWeaponType.Bow) },
            { EBlockType.StoneArrow, new WeaponInfo(15, EWeaponType.Arrow) },
            { EBlockType.Spikes, new WeaponInfo(10, EWeaponType.Sword) },
        };

        public static WeaponInfo GetWeaponInfo(EBlockType pType)
        {
            WeaponInfo info;
            return weapons.TryGetValue(pType, out info) ? info : hand;
        }

        public static bool IsWeaponType(EBlockType pType, EWeaponType pWeaponType)
        {
            WeaponInfo info;
            return weapons.TryGetValue(pType, out info) && info.weaponType == pWeaponType;
        }
    }
}
