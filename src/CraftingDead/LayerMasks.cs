namespace CraftingDead
{
    /// <summary>
    /// Physics layers of the game's objects and the masks the rays use. The scene puts chunks on
    /// layer 8, NPCs on 9 and the player on 10; everything else stays on Default (0).
    /// </summary>
    public static class LayerMasks
    {
        public const int ChunkLayer = 8;
        public const int NpcLayer = 9;
        public const int PlayerLayer = 10;

        /// <summary>
        /// Only the terrain.
        /// </summary>
        public const int Chunk = 1 << ChunkLayer;

        /// <summary>
        /// What an arrow can hit: the terrain, NPCs, the player and the default layer.
        /// </summary>
        public const int ProjectileCollision = 1 << 0 | Chunk | 1 << NpcLayer | 1 << PlayerLayer;
    }
}
