namespace CraftingDead
{
    /// <summary>
    /// The chunk that a run of CWorld.CreateBlock calls all fill, so each call skips the chunk
    /// lookup.
    /// </summary>
    public class CChunkHandle
    {
        public CChunk value;

        public CChunkHandle(CChunk pChunk)
        {
            value = pChunk;
        }
    }
}
