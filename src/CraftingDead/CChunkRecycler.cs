using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Keeps a pool of chunk objects: hands out a chunk for a position and takes it back, and
    /// owns the chunk generator and the biome controller of the terrain.
    /// </summary>
    public class CChunkRecycler : CMonoBehaviour
    {
        #region fields

        public CBiomeController biomeController;

        /// <summary>
        /// How far from the player (in x or z) chunks are still generated and shown.
        /// </summary>
        public float lastVisibleChunkPos;
        #endregion

        #region properties

        public CChunkGenerator ActualChunkGenerator { get; private set; }

        /// <summary>
        /// Pooled chunk objects ready to be handed out.
        /// </summary>
        public int UnusedChunks
        {
            get { throw new NotImplementedException(); }
        }
        #endregion

        #region methods

        /// <summary>
        /// A chunk placed at pChunkPosition (a multiple of 10) and registered in the world, or
        /// null when none can be had.
        /// </summary>
        public CChunk ReceiveNewChunk(CPosition3 pChunkPosition)
        {
            throw new NotImplementedException();
        }

        public void AddChunkToPool(CChunk pChunk)
        {
            throw new NotImplementedException();
        }

        public void PreinstantiateChunks(int pCount)
        {
            throw new NotImplementedException();
        }

        public void OnDynamicWorldGenerated()
        {
            throw new NotImplementedException();
        }

        public void SetChunkVisibility(int pChunks)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
