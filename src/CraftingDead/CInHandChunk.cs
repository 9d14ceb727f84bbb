using System;

namespace CraftingDead
{
    /// <summary>
    /// A one-block mesh that shows the held block in the hand.
    /// </summary>
    public class CInHandChunk : CMonoBehaviour
    {
        public void SetBlock(CBlockDataBase pBlockData)
        {
            throw new NotImplementedException();
        }

        public void RemoveBlock()
        {
            throw new NotImplementedException();
        }

        public void UpdateMesh()
        {
            throw new NotImplementedException();
        }
    }
}
