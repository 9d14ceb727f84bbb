using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Definition of an object block drawn by its own model (doors, bed, flag, ...), which may
    /// take several cells: blockPositions[0] is the parent's offset, the rest are the parts'.
    /// </summary>
    public class CObjectBlockData : CBlockDataBase
    {
        public CPosition3[] blockPositions;

        protected override Rect texRect
        {
            get { throw new NotImplementedException(); }
        }

        protected override Rect spriteRect
        {
            get { throw new NotImplementedException(); }
        }

        protected override CPosition2 TexturePosition(EDirection pDirection)
        {
            throw new NotImplementedException();
        }
    }
}
