using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using CraftingDead.Proto;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Reads and writes the saves on disk: worlds, chunks, the player and the NPCs. pFromSave
    /// picks the saves folder (true) or the editor's map folder (false). A world's folder holds
    /// the world's, the player's and the NPCs' records (JSON text) and a map folder with a file a
    /// chunk, named by the chunk's position (x_y_z.chunk), in the format of the world's chunk
    /// version. The records are made on the main thread; the files are written on the save
    /// thread, in the order they were asked for.
    /// </summary>
    public class CStorage
    {
        private const string C_WORLD = "world.json";
        private const string C_PLAYER = "player.json";
        private const string C_NPCS = "npcs.json";
        private const string C_MAP = "map";
        private const string C_CHUNK = ".chunk";
        private const string C_TEMP = ".tmp";

        private string worldName;
        private bool fromSave;

        #region world

        public static bool WorldExistOnDisk(string pWorldName, bool pFromSave)
        {
            return Directory.Exists(GetWorldFolder(pWorldName, pFromSave));
        }

        public static void DeleteSave(string pWorldName, bool pFromSave)
        {
            Directory.Delete(GetWorldFolder(pWorldName, pFromSave), true);
        }

        /// <summary>
        /// The world whose folder the saves and the chunks go to.
        /// </summary>
        public void SetWorldName(string pWorldName, bool pFromSave)
        {
            worldName = pWorldName;
            fromSave = pFromSave;
        }

        /// <summary>
        /// Renames the current world on disk: its folder moves once the writes already asked for
        /// are done, and later saves go to the new one. The same name, an empty one or one whose
        /// folder exists (another world's) is refused: false, and the world keeps its name.
        /// </summary>
        public bool SetNewWorldName(string pWorldName)
        {
            string from = GetWorldFolder(worldName, fromSave), to = GetWorldFolder(pWorldName, fromSave);
            if (pWorldName == worldName || pWorldName == "" || Directory.Exists(to))
            {
                return false;
            }

            worldName = pWorldName;
            CCraftingDead.Instance.threadManager.asyncThread.Add(() => Directory.Move(from, to));
            return true;
        }

        public void CreateWorldFolder(string pWorldName, bool pFromSave)
        {
            Directory.CreateDirectory(Path.Combine(GetWorldFolder(pWorldName, pFromSave), C_MAP));
        }

        /// <summary>
        /// Makes the current world's map folder (its chunks) if it is missing.
        /// </summary>
        public void CheckMapFolder()
        {
            Directory.CreateDirectory(GetMapFolder(worldName));
        }

        /// <summary>
        /// The world and the day as they were saved; a save without a day (dayCount 0) keeps
        /// the day the controller started.
        /// </summary>
        public void LoadWorld(string pWorldName, bool pFromSave)
        {
            var save = JsonUtility.FromJson<CSerializedWorld>(File.ReadAllText(Path.Combine(GetWorldFolder(pWorldName, pFromSave), C_WORLD)));
            CGameController game = CGameController.Instance;
            game.world.Load(pWorldName, save);
            if (save.dayCount > 0)
            {
                game.dayController.Init(save.daySeconds, save.isDay, save.dayCount, save.dayActions);
            }
        }

        public void LoadPlayer(string pWorldName, bool pFromSave)
        {
            CGameController.Instance.playerManager.Load(JsonUtility.FromJson<CSerializedPlayer>(File.ReadAllText(Path.Combine(GetWorldFolder(pWorldName, pFromSave), C_PLAYER))));
        }

        /// <summary>
        /// A world saved without NPCs has none to load.
        /// </summary>
        public void LoadNPCs(string pWorldName, int pVersion, bool pFromSave)
        {
            string file = Path.Combine(GetWorldFolder(pWorldName, pFromSave), C_NPCS);
            CGameController.Instance.npcManager.Load(File.Exists(file) ? JsonUtility.FromJson<SerializedNPCs>(File.ReadAllText(file)) : null, pVersion);
        }

        /// <summary>
        /// First save of a new world once its terrain is generated.
        /// </summary>
        public void OnWorldGenerated(string pWorldName, bool pFromSave)
        {
            SetWorldName(pWorldName, pFromSave);
            SaveGame(true, true);
        }

        /// <summary>
        /// Saves the world and the NPCs, and the player, on the async thread. The chunks save
        /// themselves as they change (CWorld.SaveChunksFromQueue).
        /// </summary>
        public void SaveGame(bool pSaveWorld, bool pSavePlayer)
        {
            CGameController game = CGameController.Instance;
            string folder = GetWorldFolder(worldName, fromSave);
            if (pSaveWorld)
            {
                Write(Path.Combine(folder, C_WORLD), Encoding.UTF8.GetBytes(JsonUtility.ToJson(game.world.Save())), true);
                Write(Path.Combine(folder, C_NPCS), Encoding.UTF8.GetBytes(JsonUtility.ToJson(game.npcManager.Save())), true);
            }

            if (pSavePlayer)
            {
                Write(Path.Combine(folder, C_PLAYER), Encoding.UTF8.GetBytes(JsonUtility.ToJson(game.playerManager.Save())), true);
            }
        }
        #endregion

        #region chunks

        /// <summary>
        /// Writes the chunk's record; pAsync false returns once it is written.
        /// </summary>
        public void SaveChunk(CPosition3 pChunkPosition, CSerializedChunk pChunk, bool pBinary, CompressionMethod pCompression, bool pAsync)
        {
            byte[] bytes = pBinary ? CBinarySerializer.WriteClassToStream(pChunk) : Encoding.UTF8.GetBytes(JsonUtility.ToJson(pChunk));
            var output = new MemoryStream();
            using (Stream zip = Zip(output, pCompression, CompressionMode.Compress))
            {
                zip.Write(bytes, 0, bytes.Length);
            }

            Write(GetChunkFile(worldName, pChunkPosition), output.ToArray(), pAsync);
        }

        /// <summary>
        /// Reads the chunk at pChunkPosition and puts its blocks into the world
        /// (CWorld.CreateBlocksFromSave); throws when it cannot be read.
        /// </summary>
        public void LoadChunkFromSave(CWorld pWorld, CPosition3 pChunkPosition, ESource pSource, bool pBinary, CompressionMethod pCompression)
        {
            pWorld.CreateBlocksFromSave(LoadChunkFromDisk(pChunkPosition, pBinary, pCompression), pChunkPosition, pSource);
        }

        /// <summary>
        /// A chunk never saved is an empty record; throws when the chunk cannot be read.
        /// </summary>
        public CSerializedChunk LoadChunkFromDisk(CPosition3 pChunkPosition, bool pBinary, CompressionMethod pCompression)
        {
            string file = GetChunkFile(worldName, pChunkPosition);
            if (!File.Exists(file))
            {
                return new CSerializedChunk { k = new List<CPosition3>(), v = new List<SBlockInfo>() };
            }

            return ReadChunk(file, pBinary, pCompression);
        }

        /// <summary>
        /// Every saved chunk of the world, by the chunk's position.
        /// </summary>
        public Dictionary<CPosition3, CSerializedChunk> GetSavedChunks(string pWorldName, bool pBinary, CompressionMethod pCompression)
        {
            return ReadChunks(pWorldName, "*", pBinary, pCompression);
        }

        /// <summary>
        /// The saved chunks of one column (its key in CWorld.allChunks2D: the chunks' x and z over
        /// 10), by the chunk's position.
        /// </summary>
        public Dictionary<CPosition3, CSerializedChunk> GetSavedChunks(CPosition2 pColumn, string pWorldName, bool pBinary, CompressionMethod pCompression)
        {
            return ReadChunks(pWorldName, pColumn.x * 10 + "_*_" + pColumn.y * 10, pBinary, pCompression);
        }
        #endregion

        #region private

        private static string GetWorldFolder(string pWorldName, bool pFromSave)
        {
            return Path.Combine(Application.persistentDataPath, pFromSave ? "saves" : "maps", pWorldName);
        }

        private string GetMapFolder(string pWorldName)
        {
            return Path.Combine(GetWorldFolder(pWorldName, fromSave), C_MAP);
        }

        private string GetChunkFile(string pWorldName, CPosition3 pChunkPosition)
        {
            return Path.Combine(GetMapFolder(pWorldName), pChunkPosition.x + "_" + pChunkPosition.y + "_" + pChunkPosition.z + C_CHUNK);
        }

        /// <summary>
        /// Written beside the file and moved into its place, so that a read never meets it half written.
        /// </summary>
        private static void Write(string pFile, byte[] pBytes, bool pAsync)
        {
            CCraftingDead.Instance.threadManager.asyncThread.Add(() => { File.WriteAllBytes(pFile + C_TEMP, pBytes); File.Move(pFile + C_TEMP, pFile, true); }, !pAsync);
        }

        private Dictionary<CPosition3, CSerializedChunk> ReadChunks(string pWorldName, string pPattern, bool pBinary, CompressionMethod pCompression)
        {
            var chunks = new Dictionary<CPosition3, CSerializedChunk>(new CPosition3Comparer());
            foreach (string file in Directory.GetFiles(GetMapFolder(pWorldName), pPattern + C_CHUNK))
            {
                string[] xyz = Path.GetFileNameWithoutExtension(file).Split('_');
                chunks.Add(new CPosition3(int.Parse(xyz[0]), int.Parse(xyz[1]), int.Parse(xyz[2])), ReadChunk(file, pBinary, pCompression));
            }

            return chunks;
        }

        private static CSerializedChunk ReadChunk(string pFile, bool pBinary, CompressionMethod pCompression)
        {
            var output = new MemoryStream();
            using (Stream zip = Zip(File.OpenRead(pFile), pCompression, CompressionMode.Decompress))
            {
                zip.CopyTo(output);
            }

            byte[] bytes = output.ToArray();
            return pBinary ? CBinarySerializer.ReadClassFromStream<CSerializedChunk>(bytes) : JsonUtility.FromJson<CSerializedChunk>(Encoding.UTF8.GetString(bytes));
        }

        /// <summary>
        /// The legacy Gzip, the current Deflate, or pStream itself.
        /// </summary>
        private static Stream Zip(Stream pStream, CompressionMethod pCompression, CompressionMode pMode)
        {
            switch (pCompression)
            {
                case CompressionMethod.Gzip:
                    return new GZipStream(pStream, pMode);
                case CompressionMethod.Deflate:
                    return new DeflateStream(pStream, pMode);
                default:
                    return pStream;
            }
        }
        #endregion
    }
}
