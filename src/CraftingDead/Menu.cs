namespace CraftingDead
{
    /// <summary>
    /// Which menu script an inventory cell reports its taps to.
    /// </summary>
    public enum Menu
    {
        InventoryCross,
        InventoryChest,
        ChestChest,
    }
}
