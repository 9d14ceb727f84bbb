namespace CraftingDead
{
    /// <summary>
    /// Whether an NPC attacks the player.
    /// </summary>
    public enum ENpcCategory
    {
        None,
        Friendly,
        Enemy,
    }
}
