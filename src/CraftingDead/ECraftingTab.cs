namespace CraftingDead
{
    /// <summary>
    /// Recipe tabs of the crafting menu; the value is the index of the tab button (Favorite is
    /// the star, 0).
    /// </summary>
    public enum ECraftingTab
    {
        Favorite = 0,
        Block,
        Food,
        Armor,
        Weapon,
    }
}
