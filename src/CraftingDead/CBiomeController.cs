namespace CraftingDead
{
    /// <summary>
    /// Tells the biome of each place of the terrain (CChunkRecycler.biomeController): broad
    /// patches of forest among the plains, from the world's seed.
    /// </summary>
    public class CBiomeController
    {
        private readonly CChunkGenerator generator;

        public CBiomeController(CChunkGenerator pGenerator)
        {
            generator = pGenerator;
        }

        /// <summary>
        /// The biome at a chunk's column (x, z world position of the chunk).
        /// </summary>
        public EBiomeType GetBiomeFromPosition(CPosition2 pPosition)
        {
            return generator.Noise(pPosition.x * 0.01, 50, pPosition.y * 0.01) > 0.5 ? EBiomeType.Forest : EBiomeType.Plains;
        }
    }
}
