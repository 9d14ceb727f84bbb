using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Save record of one chunk: whether it was generated (p), and its blocks as positions
    /// relative to the chunk (k) with the blocks at the same index (v).
    /// </summary>
    [Serializable]
    public class CSerializedChunk
    {
        public bool p;
        public List<CPosition3> k;
        public List<SBlockInfo> v;
    }
}
