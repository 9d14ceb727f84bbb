using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Save record of a world. Fields added by later versions are read only from saves of that
    /// version on (CWorld.Load).
    /// </summary>
    [Serializable]
    public class CSerializedWorld
    {
        #region fields

        public CCraftingDead.EGameMode gameMode;
        public CTexturePackManager.ETexturePack texturePack;
        public int version;
        public int chunk_version;
        public CPosition3 mapSize;
        public int chunkSize;

        /// <summary>
        /// World limits in chunks (version 7 on).
        /// </summary>
        public CPosition3 minWorldSize;
        public CPosition3 maxWorldSize;

        /// <summary>
        /// Columns of chunks and, at the same index, their statuses (version 11 on).
        /// </summary>
        public List<CPosition2> map2D;
        public List<CSerializedGeneratorStatus> map2D_statuses;
        public SMinMax<int> generatorLimits;

        /// <summary>
        /// Doors and whether each is open (version 4 on).
        /// </summary>
        public List<CPosition3> doors_k;
        public List<bool> doors_v;

        public CSerializedChests serializedChests;
        public int seed;
        public List<CPosition3> bedPositions;
        public List<CPosition3> flagPositions;
        #endregion

        /// <summary>
        /// Prepares an empty record and returns it.
        /// </summary>
        public CSerializedWorld Init()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills the record from the world and the day controller and returns it.
        /// </summary>
        public CSerializedWorld Set(CWorld pWorld, CDayController pDayController)
        {
            throw new NotImplementedException();
        }
    }
}
