namespace CraftingDead
{
    /// <summary>
    /// One crafting recipe; CConfigCrafting maps it to its ingredients and product.
    /// </summary>
    public enum ECraftingCombo
    {
        None = 0,
    }
}
