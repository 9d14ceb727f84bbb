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

        /// <summary>
        /// The day as CDayController.Init takes it back; a dayCount of 0 means none is saved.
        /// </summary>
        public float daySeconds;
        public bool isDay;
        public int dayCount;
        public List<CDayController.SDayAction> dayActions;
        #endregion

        /// <summary>
        /// The version Set writes: the record holds every field up to it.
        /// </summary>
        public const int C_VERSION = 12;

        /// <summary>
        /// Prepares an empty record and returns it.
        /// </summary>
        public CSerializedWorld Init()
        {
            map2D = new List<CPosition2>();
            map2D_statuses = new List<CSerializedGeneratorStatus>();
            doors_k = new List<CPosition3>();
            doors_v = new List<bool>();
            serializedChests = new CSerializedChests();
            return this;
        }

        /// <summary>
        /// Fills the record from the world and the day controller and returns it. The chunks
        /// keep the format of the world's chunk version.
        /// </summary>
        public CSerializedWorld Set(CWorld pWorld, CDayController pDayController)
        {
            gameMode = pWorld.GameMode;
            texturePack = pWorld.texturePack;
            version = C_VERSION;
            chunk_version = pWorld.chunkVersion;
            mapSize = pWorld.EditorMapSize;
            chunkSize = pWorld.chunkSize;
            minWorldSize = pWorld.MinWorldSizeChunks;
            maxWorldSize = pWorld.MaxWorldSizeChunks;
            generatorLimits = pWorld.generatorLimits;

            map2D.Clear();
            map2D_statuses.Clear();
            foreach (KeyValuePair<CPosition2, List<GeneratorStatus>> column in pWorld.allChunks2D)
            {
                map2D.Add(column.Key);
                map2D_statuses.Add(new CSerializedGeneratorStatus { s = column.Value });
            }

            doors_k.Clear();
            doors_v.Clear();
            foreach (KeyValuePair<CPosition3, bool> door in pWorld.doorStateMap)
            {
                doors_k.Add(door.Key);
                doors_v.Add(door.Value);
            }

            serializedChests.Set(pWorld.chestMap);
            seed = pWorld.Seed;
            bedPositions = pWorld.bedPositions;
            flagPositions = pWorld.flagPositions;

            daySeconds = pDayController.seconds;
            isDay = pDayController.isDay;
            dayCount = pDayController.dayCount;
            dayActions = pDayController.plannedActions;
            return this;
        }
    }
}
