namespace CraftingDead
{
    /// <summary>
    /// Save formats by the save's chunk version: 1 is text and Gzip, 2 binary and Gzip, 3 (the
    /// current one) binary and Deflate.
    /// </summary>
    public static class CConfigGame
    {
        public static bool SupportBinnarySave(int pChunkVersion)
        {
            return pChunkVersion >= 2;
        }

        public static CompressionMethod GetCompressionMethod(int pChunkVersion)
        {
            return pChunkVersion >= 3 ? CompressionMethod.Deflate : CompressionMethod.Gzip;
        }
    }
}
