namespace CraftingDead
{
    /// <summary>
    /// Tabs of the smelting menu; the value is the index of the tab button.
    /// </summary>
    public enum EMeltingTab
    {
        Resource = 0,
        Energy,
    }
}
