namespace CraftingDead
{
    /// <summary>
    /// Sounds of the player (CAudioHandle.PlaySound).
    /// </summary>
    public enum EPlayerSound
    {
        PlayerDamaged,
        CraftingComplete,
        MeltingComplete,
    }
}
