namespace CraftingDead
{
    /// <summary>
    /// Side an NPC tries when it looks for a way round an obstacle (CNpcBase.FindOtherWay).
    /// </summary>
    public enum ECompositeDirection
    {
        None,
    }
}
