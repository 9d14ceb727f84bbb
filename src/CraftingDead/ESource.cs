namespace CraftingDead
{
    /// <summary>
    /// Who places or removes a block, or why a chunk is being built.
    /// </summary>
    public enum ESource
    {
        ChunkGenerator,
        PoiGenerator,
        PoiTerrainGenerator,
        PlayerGod,
        DiskLoader,
        InitDiskLoader,

        InitialLoader,
        InitialBuilder,
        RespawnLoader,
    }
}
