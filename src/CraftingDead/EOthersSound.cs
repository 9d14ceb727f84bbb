namespace CraftingDead
{
    /// <summary>
    /// Sounds of the interface and the world (CAudioHandle.PlaySound).
    /// </summary>
    public enum EOthersSound
    {
        ButtonClick,
        Tooltip,
        Spikes,
    }
}
