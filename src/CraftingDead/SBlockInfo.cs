using System;

namespace CraftingDead
{
    /// <summary>
    /// One block as a chunk save keeps it; the one-letter names keep the save small. Inside the
    /// block-data classes the nested CBlockDataBase.SBlockInfo (a block type's definition) hides
    /// this one.
    /// </summary>
    [Serializable]
    public struct SBlockInfo
    {
        /// <summary>type</summary>
        public EBlockType t;
        /// <summary>facing (blockDirection)</summary>
        public EDirection f;
        /// <summary>texture direction</summary>
        public EDirection y;
        /// <summary>tilt about x</summary>
        public ERotation x;
        /// <summary>tilt about z</summary>
        public ERotation z;
        /// <summary>health</summary>
        public short h;
    }
}
