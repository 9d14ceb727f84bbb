using System;

namespace CraftingDead
{
    /// <summary>
    /// Fills chunks with terrain from the world's seed.
    /// </summary>
    public class CChunkGenerator
    {
        public int Seed { get; set; }

        /// <summary>
        /// Generates the chunk at pChunkPosition; true when it did work this call.
        /// </summary>
        public bool CreateChunkContent(CPosition3 pChunkPosition, ESource pSource, GeneratorStatus pGeneratorStatus)
        {
            throw new NotImplementedException();
        }
    }
}
