namespace CraftingDead
{
    /// <summary>
    /// Workstation a recipe needs near the player; None for recipes made anywhere.
    /// </summary>
    public enum ECraftingSource
    {
        None,
        CraftingTable,
        Furnace,
    }
}
