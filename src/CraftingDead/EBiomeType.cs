namespace CraftingDead
{
    /// <summary>
    /// Biome of a chunk; the NPC and weather choices depend on it. (EBiomeType)int.MaxValue
    /// stands for "no chunk" in CNpcManager.
    /// </summary>
    public enum EBiomeType
    {
        Plains,
        Forest,
    }
}
