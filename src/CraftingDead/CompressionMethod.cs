namespace CraftingDead
{
    /// <summary>
    /// Compression of the chunk files of a save, chosen by the save's chunk version
    /// (CConfigGame.GetCompressionMethod). Gzip is the old format, still read;
    /// Deflate is the current one.
    /// </summary>
    public enum CompressionMethod
    {
        None,
        Gzip,
        Deflate,
    }
}
