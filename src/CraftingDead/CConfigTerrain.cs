namespace CraftingDead
{
    /// <summary>
    /// Settings of the terrain generation.
    /// </summary>
    public static class CConfigTerrain
    {
        /// <summary>
        /// Whether a block from pSource marks its chunk as generated: a block the player placed
        /// or one read from disk stands for a finished chunk; the generators' blocks (a tree
        /// reaching into the next chunk) leave it to be generated.
        /// </summary>
        public static bool CanSetProcessedState(ESource pSource)
        {
            switch (pSource)
            {
                case ESource.PlayerGod:
                case ESource.DiskLoader:
                case ESource.InitDiskLoader:
                    return true;
                default:
                    return false;
            }
        }
    }
}
