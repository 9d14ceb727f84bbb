using System;
using System.Collections.Generic;
using System.IO;
using SolvoTix;

namespace CraftingDead
{
    /// <summary>
    /// Save record of one chunk: whether it was generated (p), and its blocks as positions
    /// relative to the chunk (k) with the blocks at the same index (v). Text saves write it
    /// through JsonUtility, binary ones through Serialize.
    /// </summary>
    [Serializable]
    public class CSerializedChunk : CBinarySerializer.IBinaryStreamable
    {
        public bool p;
        public List<CPosition3> k;
        public List<SBlockInfo> v;

        #region IBinaryStreamable

        /// <summary>
        /// p, the count, then a block a time: its position (0..9) in three bytes, then t, f, y,
        /// x, z and h.
        /// </summary>
        public void Serialize(BinaryWriter pWriter)
        {
            pWriter.Write(p);
            pWriter.Write(k.Count);
            for (int i = 0; i < k.Count; i++)
            {
                SBlockInfo block = v[i];
                pWriter.Write((byte)k[i].x);
                pWriter.Write((byte)k[i].y);
                pWriter.Write((byte)k[i].z);
                pWriter.Write((short)block.t);
                pWriter.Write((byte)block.f);
                pWriter.Write((byte)block.y);
                pWriter.Write((short)block.x);
                pWriter.Write((short)block.z);
                pWriter.Write(block.h);
            }
        }

        public void Deserialize(BinaryReader pReader)
        {
            p = pReader.ReadBoolean();
            int count = pReader.ReadInt32();
            k = new List<CPosition3>(count);
            v = new List<SBlockInfo>(count);
            for (int i = 0; i < count; i++)
            {
                k.Add(new CPosition3(pReader.ReadByte(), pReader.ReadByte(), pReader.ReadByte()));
                v.Add(new SBlockInfo { t = (EBlockType)pReader.ReadInt16(), f = (EDirection)pReader.ReadByte(), y = (EDirection)pReader.ReadByte(), x = (ERotation)pReader.ReadInt16(), z = (ERotation)pReader.ReadInt16(), h = pReader.ReadInt16() });
            }
        }
        #endregion
    }
}
