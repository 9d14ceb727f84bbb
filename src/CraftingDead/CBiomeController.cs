using System;

namespace CraftingDead
{
    /// <summary>
    /// Tells the biome of each place of the terrain (CChunkRecycler.biomeController).
    /// </summary>
    public class CBiomeController
    {
        /// <summary>
        /// The biome at a chunk's column (x, z world position of the chunk).
        /// </summary>
        public EBiomeType GetBiomeFromPosition(CPosition2 pPosition)
        {
            throw new NotImplementedException();
        }
    }
}
