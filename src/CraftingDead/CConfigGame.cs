using System;

namespace CraftingDead
{
    /// <summary>
    /// Save formats by the save's chunk version.
    /// </summary>
    public static class CConfigGame
    {
        public static bool SupportBinnarySave(int pChunkVersion)
        {
            throw new NotImplementedException();
        }

        public static CompressionMethod GetCompressionMethod(int pChunkVersion)
        {
            throw new NotImplementedException();
        }
    }
}
