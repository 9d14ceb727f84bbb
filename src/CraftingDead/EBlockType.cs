namespace CraftingDead
{
    /// <summary>
    /// Every block and item of the game. The empty value is 0 and goes by four names (None, Null,
    /// NULL, Empty), because different files test it under different names; new EBlockType[n]
    /// and a failed lookup give it too. The names are part of translation keys
    /// (CrossMenu.CraftItem.name).
    /// </summary>
    public enum EBlockType
    {
        None = 0,
        Null = None,
        NULL = None,
        Empty = None,

        Air,
        Placeholder,
        Water01,

        DoorWood,
        DoorIron,
        DoorGold,
        DoorDia,
        Bed,
        Flag,
        Fence01,
        Chest,
        CraftingTable,
        Furnace,

        StoneArrow,

        // terrain
        Grass,
        Dirt,
        Stone,
        Wood,
        Leaves,
        IronOre,
        Coal,
        Flower,

        // building
        Lamp,
        Spikes,
        StoneRamp,
        StoneStairs,

        // items
        IronIngot,
        Egg,
        CookedEgg,
        IronSword,
        Bow,
        IronHelmet,
        IronVest,
        IronPants,
        IronBoots,
    }
}
