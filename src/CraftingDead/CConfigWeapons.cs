using System;

namespace CraftingDead
{
    /// <summary>
    /// Weapon stats of the items.
    /// </summary>
    public static class CConfigWeapons
    {
        public static WeaponInfo GetWeaponInfo(EBlockType pType)
        {
            throw new NotImplementedException();
        }

        public static bool IsWeaponType(EBlockType pType, EWeaponType pWeaponType)
        {
            throw new NotImplementedException();
        }
    }
}
