namespace CraftingDead
{
    /// <summary>
    /// Menus that leave the game running. The chest menu is opened as Chest and tested as
    /// ChestMenu: one menu, one value.
    /// </summary>
    public enum ENonpauseMenu
    {
        None = 0,
        Crossmenu = 1,
        ChestMenu = 2,
        Chest = ChestMenu,
    }
}
