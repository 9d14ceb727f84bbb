using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// A 10 x 10 x 10 cube of blocks on the chunk prefab: holds the blocks by local position
    /// (0..9), builds its mesh and collider from them, and saves itself.
    /// </summary>
    public class CChunk : CMonoBehaviour
    {
        #region types

        /// <summary>
        /// Whether the chunk has changes the world must write out.
        /// </summary>
        public enum SaveState
        {
            None = 0,
            WantsToSave,
        }
        #endregion

        #region fields

        /// <summary>
        /// World position of the chunk's block (0, 0, 0), a multiple of 10.
        /// </summary>
        public CPosition3 position;

        /// <summary>
        /// Set while the chunk waits for its blocks from disk; it is not saved meanwhile.
        /// </summary>
        public bool needsToLoad;

        public SaveState saveState;
        public EBiomeType biomeType;
        #endregion

        #region properties

        /// <summary>
        /// No blocks at all.
        /// </summary>
        public bool empty { get; private set; }

        /// <summary>
        /// Every cell holds a block.
        /// </summary>
        public bool full { get; private set; }

        /// <summary>
        /// Not generated yet.
        /// </summary>
        public bool notCreated { get; private set; }

        /// <summary>
        /// Generated: the terrain generator has filled it.
        /// </summary>
        public bool processed { get; private set; }

        public bool visible { get; private set; }
        public int blocksCount { get; private set; }

        /// <summary>
        /// A random world position inside the chunk.
        /// </summary>
        public CPosition3 randomPosition
        {
            get { throw new NotImplementedException(); }
        }
        #endregion

        #region blocks

        public bool HasBlockAt(CPosition3 pLocalPosition)
        {
            throw new NotImplementedException();
        }

        public CBlock GetBlock(CPosition3 pLocalPosition, bool pOnlyNonEmpty, bool pFollowPlaceholder)
        {
            throw new NotImplementedException();
        }

        public CBlock SetBlock(CBlockDataBase pBlockData, CPosition3 pLocalPosition, SDirectionInfo pDirectionInfo, ESource pSource, short pHealth)
        {
            throw new NotImplementedException();
        }

        public bool RemoveBlock(CPosition3 pLocalPosition, ESource pSource)
        {
            throw new NotImplementedException();
        }

        public CPosition3 GetLocalBlockPosition(CPosition3 pWorldPosition)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Keeps an arrow stuck in the chunk, and drops it again.
        /// </summary>
        public void AddArrow(Transform pArrow)
        {
            throw new NotImplementedException();
        }

        public void RemoveChild(CPosition3 pPosition)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region state

        public void SetStatus(GeneratorStatus pStatus)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Queue the mesh rebuild and the save for later frames.
        /// </summary>
        public void UpdateNext()
        {
            throw new NotImplementedException();
        }

        public void SaveNext()
        {
            throw new NotImplementedException();
        }

        public void UpdateMesh()
        {
            throw new NotImplementedException();
        }

        public void ReduceColliderMesh()
        {
            throw new NotImplementedException();
        }

        public void Save(bool pAsync)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A placeholder for a chunk that is not generated yet: a box collider and no mesh.
        /// </summary>
        public void SetEmptyWithBoxCollider()
        {
            throw new NotImplementedException();
        }

        public void Disable()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
