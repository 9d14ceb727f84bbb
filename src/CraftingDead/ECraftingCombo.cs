namespace CraftingDead
{
    /// <summary>
    /// One crafting recipe; CConfigCrafting maps it to its ingredients and product.
    /// </summary>
    public enum ECraftingCombo
    {
        None = 0,
        CraftingTable,
        Furnace,
        Chest,
        DoorWood,
        Fence01,
        Bed,
        IronSword,
        Bow,
        StoneArrow,
        IronHelmet,
        IronVest,
        IronPants,
        IronBoots,
        CookedEgg,
    }
}
