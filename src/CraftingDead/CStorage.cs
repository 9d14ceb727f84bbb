using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Reads and writes the saves on disk: worlds, chunks, the player and the NPCs. pFromSave
    /// picks the saves folder (true) or the editor's map folder (false).
    /// </summary>
    public class CStorage
    {
        #region world

        public static bool WorldExistOnDisk(string pWorldName, bool pFromSave)
        {
            throw new NotImplementedException();
        }

        public static void DeleteSave(string pWorldName, bool pFromSave)
        {
            throw new NotImplementedException();
        }

        public void SetWorldName(string pWorldName, bool pFromSave)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Renames the current world on disk.
        /// </summary>
        public void SetNewWorldName(string pWorldName)
        {
            throw new NotImplementedException();
        }

        public void CreateWorldFolder(string pWorldName, bool pFromSave)
        {
            throw new NotImplementedException();
        }

        public void CheckMapFolder()
        {
            throw new NotImplementedException();
        }

        public void LoadWorld(string pWorldName, bool pFromSave)
        {
            throw new NotImplementedException();
        }

        public void LoadPlayer(string pWorldName, bool pFromSave)
        {
            throw new NotImplementedException();
        }

        public void LoadNPCs(string pWorldName, int pVersion, bool pFromSave)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// First save of a new world once its terrain is generated.
        /// </summary>
        public void OnWorldGenerated(string pWorldName, bool pFromSave)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Saves the world, the player and the NPCs on the async thread.
        /// </summary>
        public void SaveGame(bool pSaveWorld, bool pSavePlayer)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region chunks

        /// <summary>
        /// Reads the chunk at pChunkPosition and puts its blocks into the world
        /// (CWorld.CreateBlocksFromSave); throws when it cannot be read.
        /// </summary>
        public void LoadChunkFromSave(CWorld pWorld, CPosition3 pChunkPosition, ESource pSource, bool pBinary, CompressionMethod pCompression)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws when the chunk cannot be read.
        /// </summary>
        public CSerializedChunk LoadChunkFromDisk(CPosition3 pChunkPosition, bool pBinary, CompressionMethod pCompression)
        {
            throw new NotImplementedException();
        }

        public Dictionary<CPosition3, CSerializedChunk> GetSavedChunks(string pWorldName, bool pBinary, CompressionMethod pCompression)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The saved chunks of one column.
        /// </summary>
        public Dictionary<CPosition3, CSerializedChunk> GetSavedChunks(CPosition2 pColumn, string pWorldName, bool pBinary, CompressionMethod pCompression)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
