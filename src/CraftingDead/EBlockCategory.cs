using System;

namespace CraftingDead
{
    /// <summary>
    /// Item categories as flags, so one filter can join several; an item of category None passes
    /// every filter (CInventoryManager.GetItemTypesByCategory).
    /// </summary>
    [Flags]
    public enum EBlockCategory
    {
        None = 0,
        Armor = 1 << 0,
        Block = 1 << 1,
        Object = 1 << 2,
        Plant = 1 << 3,
        Food = 1 << 4,
        Weapon = 1 << 5,
        Material = 1 << 6,
    }
}
