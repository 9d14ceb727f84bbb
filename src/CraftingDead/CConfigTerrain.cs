using System;

namespace CraftingDead
{
    /// <summary>
    /// Settings of the terrain generation.
    /// </summary>
    public static class CConfigTerrain
    {
        /// <summary>
        /// Whether a block from pSource marks its chunk as generated.
        /// </summary>
        public static bool CanSetProcessedState(ESource pSource)
        {
            throw new NotImplementedException();
        }
    }
}
