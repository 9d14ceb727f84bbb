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
    }
}
