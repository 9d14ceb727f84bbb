/*
 * Keeps the block world of a game session as a grid of 10-block chunks and drives their life
 * cycle. Loaded chunks sit in currentChunks under their chunk origin divided by 10. Load restores
 * world metadata from a CSerializedWorld according to its version, and Save writes it back through
 * serializedWorld. Other code queues chunks to load, generate, mesh, save and trim, and Update
 * works through these queues each frame under a small budget, nearest chunk first. Blocks are
 * placed through CreateBlock, which finds or obtains the target chunk, fills it from disk when it
 * already has content, places single or multi-part blocks and records the beds, flags and doors
 * placed.
 */
using System;
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Awake creates the chunk lookups, the queues and the metadata collections, so no other member
    /// should run before it; SetChunkVisibility checks for this.
    /// </summary>
    public class CWorld : CMonoBehaviour
    {
        /// <summary>
        /// Divisor for turning block coordinates into chunk origins by floor division. For example,
        /// -3 / 10.0 floors to -1, giving origin -10, where plain integer division would give 0.
        /// </summary>
        const double C_CHUNK_SIZE_D = 10.0;

        [Tooltip("Prefab chunku")][SerializeField] private GameObject chunkPrefabGO;
        [Tooltip("Parent GO pre vsetky chunky")][SerializeField] private Transform chunkContainer;
        [SerializeField] private CPoolControllerBase poolManager;

        /// <summary>
        /// Supplies pooled chunk instances, the active chunk generator behind Seed, and the
        /// visibility distance used to drop far generation requests.
        /// </summary>
        private CChunkRecycler chunkRecycler;
        private Transform playerTransform;

        private CSerializedWorld serializedWorld;
        public string worldName { get; private set; }
        public int version { get; private set; }
        public int chunkVersion { get; private set; }
        private CCraftingDead.EGameMode gameMode;
        public CCraftingDead.EGameMode GameMode => gameMode;
        public CTexturePackManager.ETexturePack texturePack { get; private set; }

        public CTreeGenerator treeGenerator { get; protected set; }
        public CPoiGenerator poiGenerator { get; protected set; }

        /// <summary>
        /// Remembers the chunk last returned by a position lookup. It is reused only while its
        /// GameObject is active, because RemoveChunk hands chunks back to the recycler.
        /// </summary>
        private struct LastChunkCache
        {
            public bool       hasValue;
            public CChunk     chunk;
        }

        private LastChunkCache   lastFoundChunk;

        /// <summary>
        /// Edge length in blocks: 10 from Awake, or the saved value with 0 read as 10. It sets the
        /// visibility range, the status index in CreateOneBlock and the block limits in Load, while
        /// chunk lookups divide by a fixed 10.
        /// </summary>
        public int          chunkSize;

        /// <summary>
        /// One pending generation request: the chunk origin, the source it is created for, the
        /// status to pass on and the generator that builds its content.
        /// </summary>
        private struct GenerateQueueData
        {
            public CPosition3          position;
            public ESource             source;
            public GeneratorStatus     generatorStatus;
            public CChunkGenerator     chunkGenerator;
        }

        /// <summary>
        /// The list keeps requests in arrival order for the nearest-first scan. The hash set below
        /// holds the same positions so a chunk already waiting is rejected, and every removal from
        /// the list must remove from the set too.
        /// </summary>
        private List<GenerateQueueData>  chunksToGenerateList;
        private HashSet<CPosition3>      chunksToGenerateHashSet;
        private HashSet<SolvoTix.Tuple<CPosition3, ESource>>         chunksToLoad;

        /// <summary>
        /// Loaded chunks keyed by chunk index, that is origin / 10 on each axis. For example, a
        /// chunk at block origin (-20, 30, 40) sits under (-2, 3, 4).
        /// </summary>
        public Dictionary<CPosition3, CChunk>               currentChunks;
        /// <summary>
        /// Generator status per chunk column, keyed by (x / 10, z / 10) of the origin. List index n
        /// holds the level whose origin y is n * 10 (n * chunkSize in CreateOneBlock).
        /// </summary>
        public Dictionary<CPosition2, List<GeneratorStatus>> allChunks2D;
        public Queue<CChunk>     chunksToUpdate { get; private set; }
        public List<CChunk>      chunksToSave { get; private set; }
        public Queue<CChunk>     chunksToReduceMesh { get; private set; }

        /// <summary>
        /// Door open state keyed by the door's parent block position; a missing key reads as closed
        /// in IsDoorOpen.
        /// </summary>
        public Dictionary<CPosition3, bool> doorStateMap { get; private set; }
        /// <summary>
        /// Beds and flags are kept in order of placement with no duplicate positions; the last
        /// entry is the one returned for respawn and flag position.
        /// </summary>
        public List<CPosition3>             bedPositions { get; private set; }
        public List<CPosition3>             flagPositions { get; private set; }

        public Dictionary<CPosition3, CObjectChest> chestMap { get; private set; }
        public  CObjectChest                        currentChest { get; set; }

        /// <summary>
        /// Reads and writes the seed of the recycler's current chunk generator; the world keeps no
        /// copy of its own.
        /// </summary>
        public int Seed
        {
            get => chunkRecycler.ActualChunkGenerator.Seed;
            set => chunkRecycler.ActualChunkGenerator.Seed = value;
        }

        /// <summary>
        /// Draws random chunks until one is not empty, so the loop only ends once currentChunks
        /// holds a non-empty chunk. The random position in that chunk is then lifted to the first
        /// empty block found scanning its column upward from y = 0, or -1 when the column is full
        /// to the top.
        /// </summary>
        public CPosition3 randomExistingPositionOnTop
        {
            get
            {
                CChunk chunk;

                do
                {
                    chunk = currentChunks.RandomValue();
                }
                while (chunk.empty);

                var pos = chunk.randomPosition;
                pos.y = GetLowestEmptyBlockHeight(pos.x, pos.z);

                return pos;
            }
        }

        public CPosition3       MinWorldSizeChunks { get; private set; }
        public CPosition3       MaxWorldSizeChunks { get; private set; }
        public CPosition3       MinWorldSizeBlocks { get; private set; }
        public CPosition3       MaxWorldSizeBlocks { get; private set; }
        public CPosition3       WorldSizeBlocks { get; private set; }
        public SMinMax<int>     generatorLimits { get; private set; }

        public CPosition3       EditorMapSize { get; private set; }
        public EBlockType       EditorInsideBlock { get; private set; }
        public EBlockType       EditorTopBlock { get; private set; }
        public bool             EditorCanGenerateMap { get; private set; }
        public bool             EditorLoadMap { get; private set; }
        public bool                     SupportBinnarySave { get; private set; }
        public CompressionMethod        CompressionMethod { get; private set; }

        /// <summary>
        /// Sets the defaults for a new world, most of which Load overwrites for a saved one.
        /// Dictionaries keyed by positions use the position comparers for hashing and equality.
        /// </summary>
        private void Awake()
        {
            currentChunks = new Dictionary<CPosition3, CChunk>(new CPosition3Comparer());
            doorStateMap = new Dictionary<CPosition3, bool>(new CPosition3Comparer());
            chestMap = new Dictionary<CPosition3, CObjectChest>(new CPosition3Comparer());
            bedPositions = new List<CPosition3>();
            flagPositions = new List<CPosition3>();
            allChunks2D = new Dictionary<CPosition2, List<GeneratorStatus>>(new CPosition2Comparer());
            chunksToGenerateList = new List<GenerateQueueData>();
            chunksToGenerateHashSet = new HashSet<CPosition3>(new CPosition3Comparer());
            chunksToSave = new List<CChunk>();
            chunksToLoad = new HashSet<SolvoTix.Tuple<CPosition3, ESource>>();
            chunksToUpdate = new Queue<CChunk>();
            chunksToReduceMesh = new Queue<CChunk>();

            // World limits in chunk indices are -1000..999 across and 0..31 in height. Times 10,
            // the block limits are -10000..9990 and 0..310, which are the origins of the outermost
            // chunks, so WorldSizeBlocks comes to (19990, 310, 19990).
            MinWorldSizeChunks = new CPosition3(-1000, 0, -1000);
            MaxWorldSizeChunks = new CPosition3(999, 31, 999);

            MinWorldSizeBlocks = MinWorldSizeChunks * 10;
            MaxWorldSizeBlocks = MaxWorldSizeChunks * 10;
            WorldSizeBlocks = MaxWorldSizeBlocks - MinWorldSizeBlocks;

            generatorLimits = new SMinMax<int>(5, 64);

            chunkRecycler = CGameController.Instance.chunkRecycler;
            playerTransform = CGameController.Instance.playerTransform;

            // Version and chunk format of a newly created world. The chunk version picks the
            // binary-save support and the compression used for every chunk read and write.
            version = 12;
            chunkVersion = 3;
            SupportBinnarySave = CConfigGame.SupportBinnarySave(chunkVersion);
            CompressionMethod = CConfigGame.GetCompressionMethod(chunkVersion);

            chunkSize = 10;

            EditorMapSize = new CPosition3(30, 1, 30);

            serializedWorld = new CSerializedWorld().Init();
            lastFoundChunk = new LastChunkCache();

            treeGenerator = new CTreeGenerator(this);
            poiGenerator = new CPoiGenerator(this);
            // The pool is initialised here, before CreateLight can take lamps from it.
            poolManager.Init();

            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);
        }

        /// <summary>
        /// Applies a saved world over the Awake defaults. Each part of the save is read only if the
        /// save version carries it; for older saves, a part either keeps its current value or is
        /// converted through CWorldFixer.
        /// </summary>
        public void Load(string pWorldName, CSerializedWorld save)
        {
            SetName(pWorldName, save.gameMode, save.texturePack);
            version = save.version;
            chunkVersion = save.chunk_version;
            SupportBinnarySave = CConfigGame.SupportBinnarySave(chunkVersion);
            CompressionMethod = CConfigGame.GetCompressionMethod(chunkVersion);
            EditorMapSize = save.mapSize;
            // A save with chunkSize 0 gets the default of 10.
            chunkSize = save.chunkSize == 0 ? 10 : save.chunkSize;

            // Saves without a positive height limit keep the Awake limits. Stored limits are in
            // chunk units and are scaled to blocks by chunkSize.
            if (save.version >= 7 && save.maxWorldSize.y > 0) //v7 sa pridali world size
            {
                MinWorldSizeChunks = save.minWorldSize;
                MaxWorldSizeChunks = save.maxWorldSize;
                MinWorldSizeBlocks = save.minWorldSize * chunkSize;
                MaxWorldSizeBlocks = save.maxWorldSize * chunkSize;
                WorldSizeBlocks = MaxWorldSizeBlocks - MinWorldSizeBlocks;
            }

            // Old columns are cleared so only the save's columns remain. map2D and map2D_statuses
            // are parallel lists read at the same index.
            allChunks2D.Clear();
            int chunks2DSize = save.map2D.Count;
            if (save.version >= 11)
            {
                generatorLimits = save.generatorLimits;
                for (int i = 0; i < chunks2DSize; i++)
                {
                    allChunks2D.Add(save.map2D[i], save.map2D_statuses[i].s);
                }
            }
            else
            {
                // Saves before version 11 lack generator limits and statuses. The limits get the
                // defaults, and CWorldFixer rebuilds each column's statuses from the save.
                generatorLimits = new SMinMax<int>(5, 64);
                CGameController.Instance.loadingScreen.SetText("Converting old save");
                var fixer = new CWorldFixer(this);
                for (int i = 0; i < chunks2DSize; i++)
                {
                    allChunks2D.Add(save.map2D[i], fixer.FixGeneratorStatus(save, i));
                }
            }

            if (save.version >= 4)
            {
                // Door states are built from two parallel lists of keys and values.
                doorStateMap = CUtility.CreateDictionary(save.doors_k, save.doors_v, new CPosition3Comparer());
            }
            else
            {
                doorStateMap.Clear();
            }

            if (save.version >= 5)
            {
                var positionsList = save.serializedChests.GetChestsPositions();
                var chestsList = save.serializedChests.GetChestObjects();
                chestMap = CUtility.CreateDictionary(positionsList, chestsList, new CPosition3Comparer());

                // Chests and the seed arrive with version 5. A stored seed of 0 is replaced by
                // 512, and older saves keep whatever seed the generator already has.
                Seed = save.seed == 0 ? 512 : save.seed;
            }
            else
            {
                chestMap.Clear();
            }

            if (save.version >= 9)
            {
                bedPositions = save.bedPositions;
            }
            else
            {
                CGameController.Instance.loadingScreen.SetText("Converting old save");
                // Saves before version 9 have no bed list. The rebuild is handed to the main
                // thread, so bedPositions keeps its previous contents until that runs.
                CCraftingDead.Instance.threadManager.AddToMainThread(() => bedPositions = new CWorldFixer(this).FixBeds());
            }

            // Without a stored flag list (before version 10), flagPositions is left as it was.
            if (save.version >= 10)
            {
                flagPositions = save.flagPositions;
            }

            CDebug.Log("Loaded world ", worldName, ", version: ", version, ", binnary: ", SupportBinnarySave, ", compression method: ", CompressionMethod);
            if (CompressionMethod == CompressionMethod.Gzip)
            {
                Debug.LogError("Save používa starý formát kompresie GZIP, ktorý v budúcnosti nebude podporovaný!");
            }
        }

        /// <summary>
        /// Shows the loaded chunks within pChunksVisibility chunks of the player's (in x and z)
        /// and hides the rest; the recycler calls it again as the player moves on. The NPCs waiting
        /// for a shown chunk's column come to life (CNpcManager.OnChunkLoaded).
        /// </summary>
        public void SetChunkVisibility(int pChunksVisibility)
        {
            // CGameController.Awake may call it before this Awake, when no chunk is loaded yet.
            if (currentChunks == null)
            {
                return;
            }

            // The range passed to each chunk's SetVisible is half a chunk wider than the setting;
            // for example, a setting of 3 with chunkSize 10 gives (3 + 0.5) * 10 = 35 blocks.
            float range = (pChunksVisibility + 0.5f) * chunkSize;
            foreach (CChunk chunk in currentChunks.Values)
            {
                chunk.SetVisible(playerTransform.position, range);
                if (chunk.visible)
                {
                    CGameController.Instance.npcManager.OnChunkLoaded(chunk.position);
                }
            }
        }

        /// <summary>
        /// Falls back to pPosition when there is no bed; otherwise returns the most recently placed
        /// bed still listed.
        /// </summary>
        public Vector3 GetLastBedPosition(Vector3 pPosition)
        {
            if (bedPositions.Count > 0)
            {
                return bedPositions[bedPositions.Count - 1].ToVector3();
            }

            return pPosition;
        }

        /// <summary>
        /// Falls back to pPosition when there is no flag; otherwise returns the most recently
        /// placed flag still listed.
        /// </summary>
        public Vector3 GetLastFlagPosition(Vector3 pPosition)
        {
            if (flagPositions.Count > 0)
            {
                return flagPositions[flagPositions.Count - 1].ToVector3();
            }

            return pPosition;
        }

        /// <summary>
        /// The out value is CPosition3.zero when there is no bed.
        /// </summary>
        public bool TryGetLastBedPosition(out CPosition3 pPosition)
        {
            if (bedPositions.Count > 0)
            {
                pPosition = bedPositions[bedPositions.Count - 1];
                return true;
            }

            pPosition = CPosition3.zero;
            return false;
        }

        public void SetName(string pWorldName, CCraftingDead.EGameMode pGameMode, CTexturePackManager.ETexturePack pTexturePack)
        {
            worldName = pWorldName;
            gameMode = pGameMode;
            texturePack = pTexturePack;
        }

        public void SetName(string pWorldName)
        {
            worldName = pWorldName;
        }

        /// <summary>
        /// Clears the name and stores the editor map size and block types, which are read once
        /// StartGenerate has set EditorCanGenerateMap.
        /// </summary>
        public void SetGeneratorInfo(CPosition3 pMapSize, EBlockType pInsideBlock, EBlockType pTopBlock)
        {
            worldName = string.Empty;
            EditorMapSize = pMapSize;
            EditorInsideBlock = pInsideBlock;
            EditorTopBlock = pTopBlock;
        }

        public void StartGenerate(bool pLoadMap)
        {
            EditorCanGenerateMap = true;
            EditorLoadMap = pLoadMap;
        }

        /// <summary>
        /// Runs the queues in a fixed order each frame, and every stage after the mesh updates
        /// returns as soon as it has done work. Later stages therefore wait until earlier queues
        /// are empty: saves, mesh updates, one chunk load, generation, one collider reduction, then
        /// topping up the recycler.
        /// </summary>
        private void Update()
        {
            SaveChunksFromQueue();

            // Mesh updates stop once the summed block count of updated chunks passes 50. For
            // example, a single chunk of 80 blocks uses up the frame on its own, while chunks of
            // 20 blocks allow three updates (20, 40, 60).
            int updatedBlocks = 0;
            while (chunksToUpdate.Count > 0)
            {
                CChunk chunk = chunksToUpdate.Dequeue();
                chunk.UpdateMesh();

                updatedBlocks += chunk.blocksCount;

                if (updatedBlocks > 50)
                {
                    return;
                }
            }

            // Pending loads come before generation, one per frame.
            if (chunksToLoad.Count > 0)
            {
                LoadClosestChunkFromQueue();

                return;
            }

            // GenerateClosestChunkFromQueue removes the entry it tries, so this loop keeps trying
            // the next-closest request until a generator reports true or the list runs empty.
            while (chunksToGenerateList.Count > 0)
            {
                if(GenerateClosestChunkFromQueue())
                {
                    return;
                }
            }

            if (chunksToReduceMesh.Count > 0)
            {
                chunksToReduceMesh.Dequeue().ReduceColliderMesh();

                return;
            }

            // Reached only when every other queue is empty: with fewer than 3 spare chunks in the
            // recycler, one more is made.
            if (chunkRecycler.UnusedChunks < 3)
            {
                chunkRecycler.PreinstantiateChunks(1);
            }
        }

        /// <summary>
        /// Fills the chunk at block origin pChunkPosition with the blocks of a saved chunk. A chunk
        /// not yet loaded is taken from the recycler and marked Generated when the save's p flag is
        /// set, otherwise NeedsToGenerate. Nothing happens for a null save or when the recycler
        /// gives no chunk.
        /// </summary>
        public void CreateBlocksFromSave(CSerializedChunk pSerializedChunk, CPosition3 pChunkPosition, ESource pSource)
        {
            if (pSerializedChunk == null)
            {
                return;
            }

            if (GetChunkByChunkPosition(pChunkPosition, out CChunk chunk) == false)
            {
                chunk = chunkRecycler.ReceiveNewChunk(pChunkPosition);
                if (chunk == null)
                {
                    return;
                }

                chunk.SetStatus(pSerializedChunk.p ? GeneratorStatus.Generated : GeneratorStatus.NeedsToGenerate);
            }

            CreateBlocksFromSave(pSerializedChunk, pChunkPosition, pSource, chunk); 
        }

        private void CreateBlocksFromSave(CSerializedChunk pSerializedChunk, CPosition3 pChunkPosition, ESource pSource, CChunk pChunk)
        {
            // k holds block positions local to the chunk and v the matching block data at the same
            // index. An empty save returns here and leaves needsToLoad untouched.
            int i, count = pSerializedChunk.k.Count;
            if (count == 0)
                return;

            pChunk.needsToLoad = false;
            SDirectionInfo direction = SDirectionInfo.defaultDirection;
            // All blocks go into this chunk through the handle, which skips a chunk lookup per
            // block; the parts of objects are looked up, as they may lie in the next chunk.
            CChunkHandle chunkHandle = new CChunkHandle(pChunk);

            for (i = 0; i < count; i++)
            {
                // Local offsets become world coordinates; for example, offset (3, 0, 7) in the
                // chunk at (20, 10, -30) gives block (23, 10, -23).
                CPosition3 blockPosition = pSerializedChunk.k[i];
                blockPosition.x += pChunkPosition.x;
                blockPosition.y += pChunkPosition.y;
                blockPosition.z += pChunkPosition.z;
                SBlockInfo blockInfo = pSerializedChunk.v[i];

                direction.blockDirection = blockInfo.f;
                direction.textureDirection = blockInfo.y;
                direction.blockRotationX = blockInfo.x;
                direction.blockRotationZ = blockInfo.z;

                CreateBlock(blockInfo.t, blockPosition.x, blockPosition.y, blockPosition.z, direction, pSource, chunkHandle, blockInfo.h);
            }
        }

        /// <summary>
        /// Walks the list backwards so that RemoveAt does not shift entries not yet visited. Chunks
        /// still waiting for their disk data, or not in the WantsToSave state, stay listed for a
        /// later call; pAsync is passed through to CChunk.Save.
        /// </summary>
        public void SaveChunksFromQueue(bool pAsync = true)
        {
            for (int i = chunksToSave.Count - 1; i >= 0; i--)
            {
                CChunk chunk = chunksToSave[i];
                if (chunk.saveState == CChunk.SaveState.WantsToSave && (chunk.needsToLoad == false))
                {
                    chunk.Save(pAsync);
                    chunksToSave.RemoveAt(i);
                }
            }
        } 

        /// <summary>
        /// Loads the queued chunk whose centre (origin + 5) is nearest the player. On an exception
        /// (logged) the entry leaves the queue too, so a chunk that cannot be read does not hold up
        /// the queue and the generation every frame.
        /// </summary>
        private void LoadClosestChunkFromQueue()
        {
            Vector3 playerPos = playerTransform.position;
            SolvoTix.Tuple<CPosition3, ESource> closestEntry = null;
            float closestDist = float.MaxValue;

            foreach (var item in chunksToLoad)
            {
                Vector3 chunkCenter = new Vector3(item.Item1.x + 5, item.Item1.y + 5, item.Item1.z + 5);
                // Nearness here is the 3D distance to the chunk centre, unlike the height-weighted
                // score used for generation.
                float currentDist = CVector3.Distance3D(playerPos, chunkCenter);
                if (currentDist < closestDist)
                {
                    closestDist = currentDist;
                    closestEntry = item;
                }
            }

            if (closestEntry == null)
                return;

            chunksToLoad.Remove(closestEntry);
            try
            {
                CCraftingDead.Instance.storage.LoadChunkFromSave(this, closestEntry.Item1, closestEntry.Item2, SupportBinnarySave, CompressionMethod);
            }
            catch (Exception e)
            {
                Debug.LogWarning(e);
            }
        }

        /// <summary>
        /// Picks the pending request with the lowest score and runs its generator. On the way it
        /// drops requests that see the player only through solid chunks, and requests outside the
        /// recycler's visible range. Returns false when no request was chosen, otherwise what
        /// CreateChunkContent returns.
        /// </summary>
        private bool GenerateClosestChunkFromQueue()
        {
            Vector3 playerPos = playerTransform.position;
            int closestGeneratorIndex = -1;
            float closestDist = float.MaxValue;
            Vector3 chunkCenter;
            CChunk chunk;
            RaycastHit rayCastHit;
            bool nextChunkFound = false;

            int listCountLocal = chunksToGenerateList.Count; // v premennej lebo premenna sa meni v cykle
            // Each removal steps i and the count back, so the entry that moves into slot i is
            // still examined.
            for (int i = 0; i < listCountLocal; i++)
            {
                GenerateQueueData generator = chunksToGenerateList[i];
                chunkCenter.x = generator.position.x + 5;
                chunkCenter.y = generator.position.y + 5;
                chunkCenter.z = generator.position.z + 5;
                // The score is the horizontal distance plus 1.5 times how far the player is above
                // the chunk centre, so chunks below the player rank later and chunks above rank
                // earlier. For example, with the player at height 50, a centre at 35 and 20 blocks
                // away horizontally scores 20 + 22.5 = 42.5.
                float currentDist = CVector3.Distance2D(playerPos, chunkCenter) + 1.5f * (playerPos.y - chunkCenter.y);

                if (currentDist < closestDist)
                {
                    // Beyond a score of 10, a request whose chunk above is full or not created is
                    // tested for occlusion. The test casts a ray from the chunk centre toward the
                    // player, up to twice the score long, on the chunk layer with triggers
                    // included.
                    if (currentDist > 10 && GetChunkByChunkPosition(generator.position, CPosition3.up, out chunk) && (chunk.full || chunk.notCreated))
                    {
                        if (Physics.Raycast(chunkCenter, playerPos - chunkCenter, out rayCastHit, 2.0f * currentDist, LayerMasks.Chunk, QueryTriggerInteraction.Collide))
                        {
                            chunk = rayCastHit.transform.gameObject.GetComponent<CChunk>();
                            // If the chunk hit is also full or not created, the request is
                            // dropped. When no chunk exists at that position, an empty chunk with
                            // a box collider is placed there instead of generating one.
                            if (chunk.full || chunk.notCreated)
                            {
                                chunksToGenerateList.RemoveAt(i);
                                chunksToGenerateHashSet.Remove(generator.position);
                                --i; --listCountLocal;

                                if (ExistsChunkByChunkPosition(generator.position) == false)
                                {
                                    CreateEmptyChunk(generator.position);
                                }
                                continue;
                            }
                        }
                    }

                    nextChunkFound = true;
                    closestDist = currentDist;
                    closestGeneratorIndex = i;
                }
                else if (chunkCenter.x - playerPos.x > chunkRecycler.lastVisibleChunkPos || chunkCenter.x - playerPos.x < -chunkRecycler.lastVisibleChunkPos || chunkCenter.z - playerPos.z > chunkRecycler.lastVisibleChunkPos || chunkCenter.z - playerPos.z < -chunkRecycler.lastVisibleChunkPos)
                {
                    chunksToGenerateList.RemoveAt(i);
                    chunksToGenerateHashSet.Remove(generator.position);
                    --i; --listCountLocal;
                }
            }

            if (nextChunkFound == false)
            {
                return false;
            }

            // The chosen request leaves both the list and the set before generating, so it is not
            // picked again even if generation returns false.
            GenerateQueueData chooseGenerator = chunksToGenerateList[closestGeneratorIndex];
            chunksToGenerateList.RemoveAt(closestGeneratorIndex);
            chunksToGenerateHashSet.Remove(chooseGenerator.position);
            return chooseGenerator.chunkGenerator.CreateChunkContent(chooseGenerator.position, chooseGenerator.source, chooseGenerator.generatorStatus);
        }

        /// <summary>
        /// Takes a chunk from the recycler for the given block origin and turns it into an empty
        /// chunk with only a box collider; does nothing if the recycler returns null.
        /// </summary>
        public void CreateEmptyChunk(CPosition3 position)
        {
            var chunk = chunkRecycler.ReceiveNewChunk(position);
            if (chunk == null)
            {
                return;
            }

            chunk.SetEmptyWithBoxCollider();
        }

        /// <summary>
        /// The hash set decides alone: a position already waiting is ignored whatever its source,
        /// status or generator, and whatever pCheckForDuplicity is.
        /// </summary>
        public void AddPositionToGenerateQueue(CPosition3 pPos, ESource pSource, GeneratorStatus pGeneratorStatus, CChunkGenerator pChunkGenerator, bool pCheckForDuplicity = false)
        {
            if (chunksToGenerateHashSet.Add(pPos))
            {
                chunksToGenerateList.Add(new GenerateQueueData()
                {
                    position = pPos,
                    source = pSource,
                    generatorStatus = pGeneratorStatus,
                    chunkGenerator = pChunkGenerator
                });
            }
        }

        /// <summary>
        /// Queued loads are read later by LoadClosestChunkFromQueue, one per frame in Update,
        /// nearest first.
        /// </summary>
        public void AddChunkToLoadQueue(CPosition3 pChunkPosition, ESource pSource)
        {
            chunksToLoad.Add(new SolvoTix.Tuple<CPosition3, ESource>(pChunkPosition, pSource));
        }

        /// <summary>
        /// Rebuilds every queued mesh at once, without the per-frame block budget that Update
        /// applies.
        /// </summary>
        public void UpdateChunksInQueue()
        {
            while (chunksToUpdate.Count > 0)
                chunksToUpdate.Dequeue().UpdateMesh();
        }

        #region Blocks

        public CBlock CreateBlock(EBlockType pBlockType, CPosition3 pPosition, SDirectionInfo pDirectionInfo, ESource pSource, CChunkHandle pChunkHandle = null)
        {
            return CreateBlock(pBlockType, pPosition.x, pPosition.y, pPosition.z, pDirectionInfo, pSource, pChunkHandle);
        }

        public CBlock CreateBlock(SBlockInfo pBlockInfo, CPosition3 pPosition, ESource pSource, CChunkHandle pChunkHandle = null)
        {
            return CreateBlock(pBlockInfo.t, pPosition.x, pPosition.y, pPosition.z, new SDirectionInfo(pBlockInfo.f, pBlockInfo.y, pBlockInfo.x, pBlockInfo.z), pSource, pChunkHandle, pBlockInfo.h);
        }

        /// <summary>
        /// Places a block anchored at (x, y, z). Air and Placeholder give null, because
        /// placeholders are only made here as the extra cells of a multi-block object. Returns the
        /// block, the parent block of a multi-block object, or null when any cell cannot be placed.
        /// </summary>
        public CBlock CreateBlock(EBlockType pBlockType, int x, int y, int z, SDirectionInfo pDirectionInfo, ESource pSource, CChunkHandle pChunkHandle = null, short pHealth = 0)
        {
            if (pBlockType == EBlockType.Air)
            {
                return null;
            }

            if (pBlockType == EBlockType.Placeholder)
            {
                return null;
            }

            CBlockDataBase blockData = CConfigBlocks.GetBlockData(pBlockType);
            CObjectBlockData multiBlockData = blockData as CObjectBlockData;

            if (multiBlockData == null)
            {
                return CreateOneBlock(blockData, x, y, z, pDirectionInfo, pSource, pChunkHandle, pHealth);
            }
            else
            {
                // The first entry of blockPositions is the parent's offset and is applied without
                // rotation; only the parent may use pChunkHandle.
                CPosition3 localPos = multiBlockData.blockPositions[0];
                CBlock parentBlock = CreateOneBlock(multiBlockData, x + localPos.x, y + localPos.y, z + localPos.z, pDirectionInfo, pSource, pChunkHandle, pHealth);
                if (parentBlock == null)
                {
                    return null;
                }

                int arrayLength = multiBlockData.blockPositions.Length - 1;
                if (arrayLength > 0)
                {
                    CBlock previousBlock = null;
                    CBlock[] childBlocks = new CBlock[arrayLength];
                    // Child offsets are rotated by the parent's block and texture direction with
                    // the X and Z rotations zeroed. The children are then placed as Placeholder
                    // blocks found by world position, since they may fall into a neighbouring
                    // chunk.
                    SDirectionInfo direction = new SDirectionInfo(parentBlock.directions.blockDirection, parentBlock.directions.textureDirection, ERotation.R0, ERotation.R0);
                    for (int i = 1; i <= childBlocks.Length; i++)
                    {
                        CPosition3 localPosChild = CUtility.Rotate2(multiBlockData.blockPositions[i], ref direction);
                        CBlock spawnedBlock = CreateOneBlock(CConfigBlocks.GetBlockData(EBlockType.Placeholder), x + localPosChild.x, y + localPosChild.y, z + localPosChild.z, pDirectionInfo, pSource, null, pHealth);
                        if (spawnedBlock == null)
                        {
                            // If a child cannot be placed, the children made so far (indices 0 to
                            // i - 2) and the parent are removed, so no partial object is left and
                            // null is returned.
                            for (int j = 0; j < i - 1; j++)
                            {
                                childBlocks[j].Remove(pSource);
                            }

                            parentBlock.Remove(pSource);
                            parentBlock = null;
                            break;
                        }

                        // Parts are linked in a chain through SetMultiObject: the parent leads to
                        // the first child, and each child is given the parent and the next part.
                        // The last child gets null as its next part after the loop.
                        if (i == 1)
                        {
                            parentBlock.SetMultiObject(null, spawnedBlock);
                        }
                        else
                        {
                            previousBlock.SetMultiObject(parentBlock, spawnedBlock);
                        }

                        childBlocks[i - 1] = spawnedBlock;
                        previousBlock = spawnedBlock;
                    }

                    if (previousBlock != null)
                    {
                        previousBlock.SetMultiObject(parentBlock, null);
                    }
                    
                    // Bed, flag and door bookkeeping happens only once every cell has been placed.
                    if (parentBlock != null)
                    {
                        OnMultiBlocksSucceded(parentBlock, pSource);
                    }
                }

                return parentBlock;
            }
        }

        /// <summary>
        /// Puts one block at world (x, y, z). With a handle, its chunk is used without a lookup;
        /// otherwise the chunk is found by position or, unless the source is PoiTerrainGenerator,
        /// obtained from the recycler. Returns null when no chunk can be had, or when the cell is
        /// taken and the source may not replace it.
        /// </summary>
        private CBlock CreateOneBlock(CBlockDataBase pBlockData, int x, int y, int z, SDirectionInfo pDirectionInfo, ESource pSource, CChunkHandle pChunkHandle, short pHealth)
        {
            CChunk chunk;
            CPosition3 chunkPos;
            bool chunkFound;
            if (pChunkHandle != null)
            {
                chunk = pChunkHandle.value;
                chunkPos = chunk.position;
                chunkFound = true;
            }
            else
            {
                chunkPos = GetClosestChunkPosition(x, y, z);
                chunkFound = GetChunkByChunkPosition(chunkPos, out chunk);
            }

            if (!chunkFound)
            {
                if (pSource == ESource.PoiTerrainGenerator)
                {
                    return null;
                }

                chunk = chunkRecycler.ReceiveNewChunk(chunkPos);
                if (chunk == null)
                {
                    return null;
                }

                // Sets a new chunk's status. Sources allowed to set the processed state mark it
                // Generated; otherwise the column's saved status decides. A chunk generated before
                // is read from disk right away, so its earlier blocks are present before the new
                // block is set.
                if (CConfigTerrain.CanSetProcessedState(pSource))
                {
                    chunk.SetStatus(GeneratorStatus.Generated);
                }
                else if (allChunks2D.TryGetValue(new CPosition2(chunkPos.x / 10, chunkPos.z / 10), out List<GeneratorStatus> chunkStatuses))
                {
                    GeneratorStatus chunkStatus = CUtility.SafeGet(chunkStatuses, chunkPos.y / chunkSize);
                    if (chunkStatus == GeneratorStatus.NotGenerated)
                    {
                        chunk.SetStatus(GeneratorStatus.NeedsToGenerate);
                    }
                    else
                    {
                        chunk.SetStatus(chunkStatus);
                        try
                        {
                            CSerializedChunk serializedChunk = CCraftingDead.Instance.storage.LoadChunkFromDisk(chunkPos, SupportBinnarySave, CompressionMethod);
                            CreateBlocksFromSave(serializedChunk, chunkPos, pSource, chunk);
                        }
                        catch
                        {
                            // If reading fails, the chunk is flagged and queued for
                            // LoadClosestChunkFromQueue; SaveChunksFromQueue holds back its save
                            // while the flag is set.
                            chunk.needsToLoad = true;
                            AddChunkToLoadQueue(chunkPos, pSource);
                        }
                    }
                }
                else
                {
                    // With no known column, the chunk is left to be generated.
                    chunk.SetStatus(GeneratorStatus.NeedsToGenerate);
                }
            }
            else if (!chunk.processed && CConfigTerrain.CanSetProcessedState(pSource))
            {
                chunk.SetStatus(GeneratorStatus.Generated);
            }

            // Converts world to local coordinates; for example, block (23, 10, -23) in the chunk
            // at (20, 10, -30) is local (3, 0, 7).
            CPosition3 localPos = chunk.position;
            localPos.x = x - localPos.x;
            localPos.y = y - localPos.y;
            localPos.z = z - localPos.z;

            // An occupied cell is overwritten for PoiGenerator, DiskLoader and PlayerGod, while
            // PoiTerrainGenerator may only replace plants and mushrooms. Every other source leaves
            // the existing block and gets null.
            if (chunk.HasBlockAt(localPos))
            {
                switch (pSource)
                {
                    case ESource.PoiGenerator:
                    case ESource.DiskLoader:
                    case ESource.PlayerGod:
                        chunk.RemoveBlock(localPos, pSource);
                        break;
                    case ESource.PoiTerrainGenerator:
                        if (CConfigBlocks.IsBlockPlantOrMushroom(chunk.GetBlock(localPos, false, false).type) == true)
                        {
                            chunk.RemoveBlock(localPos, pSource);
                        }
                        else
                        {
                            return null;
                        }
                        break;
                    default:
                        return null;
                }
            }

            CBlock block = chunk.SetBlock(pBlockData, localPos, pDirectionInfo, pSource, pHealth);

            // Water also refreshes the neighbour chunk across any chunk face it touches.
            switch (pBlockData.type)
            {
                case EBlockType.Water01:
                    UpdateNearNeighbourChunks(chunkPos, localPos);
                    break;
            }

            // The chunk is marked for a mesh update. It is also marked for saving, unless the
            // block came from disk or the game is in map editor mode.
            chunk.UpdateNext();
            if (pSource != ESource.DiskLoader && pSource != ESource.InitDiskLoader && gameMode != CCraftingDead.EGameMode.EditorMap)
            { 
                chunk.SaveNext();
            }

            return block;
        }

        /// <summary>
        /// Looks up a chunk's status by column (origin x / 10, z / 10) and level y / 10; for
        /// example, origin (-20, 30, 40) reads index 3 of column (-2, 4). A missing column or a
        /// level beyond the list reads as NotGenerated.
        /// </summary>
        public GeneratorStatus GetChunkGeneratorStatus(CPosition3 pChunkPos)
        {
            var column = new CPosition2(pChunkPos.x / 10, pChunkPos.z / 10);
            int y = pChunkPos.y / 10;

            if (allChunks2D.TryGetValue(column, out List<GeneratorStatus> chunkStatuses) && y < chunkStatuses.Count)
            {
                return CUtility.SafeGet(chunkStatuses, y);
            }

            return GeneratorStatus.NotGenerated;
        }

        /// <summary>
        /// Writes the status at the same column and level that GetChunkGeneratorStatus reads,
        /// creating the column's list when it is missing; the index is written through
        /// CUtility.SafeSet.
        /// </summary>
        public void SetChunkGeneratorStatus(CPosition3 pChunkPos, GeneratorStatus pValue)
        {
            var column = new CPosition2(pChunkPos.x / 10, pChunkPos.z / 10);
            int y = pChunkPos.y / 10;

            if (allChunks2D.TryGetValue(column, out List<GeneratorStatus> chunkStatuses))
            {
                CUtility.SafeSet(chunkStatuses, y, pValue);
            }
            else
            {
                chunkStatuses = new List<GeneratorStatus>();
                CUtility.SafeSet(chunkStatuses, y, pValue);
                allChunks2D.Add(column, chunkStatuses);
            }
        }

        /// <summary>
        /// Only the topmost level of a column can be removed. With four statuses (levels 0..3),
        /// origin y 30 removes level 3 and returns true, y 20 returns false with nothing removed,
        /// and y 50 or a missing column returns true with nothing removed.
        /// </summary>
        public bool TryRemoveChunkGeneratorStatus(CPosition3 pChunkPos)
        {
            var column = new CPosition2(pChunkPos.x / 10, pChunkPos.z / 10);

            if (allChunks2D.TryGetValue(column, out var chunkStatuses))
            {
                int max = chunkStatuses.Count - 1;
                int posY = pChunkPos.y / 10;
                if(posY < max)
                {
                    return false;
                }

                if(posY == max)
                {
                    chunkStatuses.RemoveAt(posY);
                }
            }

            return true;
        }

        /// <summary>
        /// Records what a finished multi-block object adds to the world. Doors are set closed only
        /// when made by ChunkGenerator or PlayerGod, so doors from other sources keep the state
        /// already stored for their position. Beds and flags are recorded for every source, once
        /// per position, and the tooltip shows only for those two sources.
        /// </summary>
        private void OnMultiBlocksSucceded(CBlock pParentBlock, ESource pSource)
        {
            switch (pParentBlock.type)
            {
                case EBlockType.DoorIron:
                case EBlockType.DoorWood:
                case EBlockType.DoorGold:
                case EBlockType.DoorDia:
                    if (pSource == ESource.ChunkGenerator || pSource == ESource.PlayerGod)
                        doorStateMap[pParentBlock.globalPosition] = false;
                    break;

                case EBlockType.Bed:
                    CPosition3 pos = pParentBlock.globalPosition;
                    if (!bedPositions.Contains(pos))
                    {
                        bedPositions.Add(pos);
                    }
                    if (pSource == ESource.ChunkGenerator || pSource == ESource.PlayerGod)
                    {
                        CGameController.Instance.tooltipController.AddTooltip("Respawn point was set.");
                    }
                    break;

                case EBlockType.Flag:
                    CPosition3 flagPos = pParentBlock.globalPosition;
                    if (!flagPositions.Contains(flagPos))
                    {
                        flagPositions.Add(flagPos);
                    }
                    if (pSource == ESource.ChunkGenerator || pSource == ESource.PlayerGod)
                    {
                        CGameController.Instance.tooltipController.AddTooltip("Flag icon was set.");
                    }
                    break;
            }
        }

        /// <summary>
        /// Tries one block above the last bed first. Failing that, it tries cells near the bed at
        /// bed height within range 2, in the order CUtility.GetNearPositionsToRange gives, checking
        /// each with the player manager's HasSpace.
        /// </summary>
        public Vector3 GetRespawnPosition()
        {
            var spawnPosition = CVector3.zero;
            bool found = false;
            if (TryGetLastBedPosition(out var closestBedPosition))
            {
                closestBedPosition.y++;
                if (CGameController.Instance.playerManager.HasSpace(closestBedPosition))
                {
                    found = true;
                    spawnPosition = closestBedPosition.ToVector3();
                }
                else
                {
                    closestBedPosition.y--;
                    var positions = CUtility.GetNearPositionsToRange(closestBedPosition.ToPosition2(), 2);
                    foreach (var pos in positions)
                    {
                        var potentialSpawnPosition = new CPosition3(pos.x, closestBedPosition.y, pos.y);
                        if (CGameController.Instance.playerManager.HasSpace(potentialSpawnPosition))
                        {
                            found = true;
                            spawnPosition = potentialSpawnPosition.ToVector3();
                            break;
                        }
                    }
                }
            }

            // Without a usable bed, a random spot in a non-empty chunk is taken and its height set
            // one above the highest block of its column. If the column has no block, the height
            // from randomExistingPositionOnTop stays.
            if (!found)
            {
                spawnPosition = randomExistingPositionOnTop.ToVector3();
                var highestBlock = GetHighestBlock((int)spawnPosition.x, (int)spawnPosition.z);
                if (highestBlock != null)
                {
                    spawnPosition.y = highestBlock.globalPosition.y + 1;
                }
            }

            return spawnPosition;
        }

        /// <summary>
        /// pChunkPos arrives as a block origin and is turned into the dictionary key. A local 0 or
        /// 9 on an axis marks a cell on the chunk's face, and the chunk across that face is told to
        /// update, so a corner cell can update up to three neighbours.
        /// </summary>
        private void UpdateNearNeighbourChunks(CPosition3 pChunkPos, CPosition3 pBlockPos)
        {
            pChunkPos /= 10;
            CChunk chunk;

            if (pBlockPos.x == 0)
            {
                currentChunks.TryGetValue(pChunkPos + CPosition3.left, out chunk);
                // The if (chunk) test uses Unity's object check, so a missing entry (null) and a
                // destroyed chunk are both skipped.
                if (chunk)
                {
                    chunk.UpdateNext();
                }
            }
            if (pBlockPos.x == 9)
            {
                currentChunks.TryGetValue(pChunkPos + CPosition3.right, out chunk);
                if (chunk)
                {
                    chunk.UpdateNext();
                }
            }
            if (pBlockPos.y == 0)
            {
                currentChunks.TryGetValue(pChunkPos + CPosition3.down, out chunk);
                if (chunk)
                {
                    chunk.UpdateNext();
                }
            }
            if (pBlockPos.y == 9)
            {
                currentChunks.TryGetValue(pChunkPos + CPosition3.up, out chunk);
                if (chunk)
                {
                    chunk.UpdateNext();
                }
            }
            if (pBlockPos.z == 0)
            {
                currentChunks.TryGetValue(pChunkPos + CPosition3.back, out chunk);
                if (chunk)
                {
                    chunk.UpdateNext();
                }
            }
            if (pBlockPos.z == 9)
            {
                currentChunks.TryGetValue(pChunkPos + CPosition3.forward, out chunk);
                if (chunk)
                {
                    chunk.UpdateNext();
                }
            }
        }

        #endregion

        /// <summary>
        /// Instantiates a fresh chunk under chunkContainer; the prefab must carry a CChunk
        /// component, or null is returned.
        /// </summary>
        public CChunk CreateNewChunk()
        {
            GameObject go = Instantiate(chunkPrefabGO);
            go.transform.SetParent(chunkContainer);
            return go.GetComponent<CChunk>();
        }

        public GameObject CreateLight(Vector3 pPosition)
        {
            // Lamps come from the pool, and the second argument is false while running in edit
            // mode.
            var lamp = poolManager.Get<CObjectsPoolId>((int)CObjectsPoolCG.Lamp, !CProperties.runningInEditMode);
            lamp.transform.position = pPosition;
            return lamp.gameObject;
        }

        public void ReturnObjectToPool(GameObject pLight)
        {
            poolManager.Return(pLight, false);
        }

        /// <summary>
        /// Takes a chunk out of the world: its NPCs are removed first, then the chunk is disabled,
        /// removed from currentChunks under origin / 10 and handed back to the recycler's pool.
        /// Cached lookups check activeSelf before reusing a chunk.
        /// </summary>
        public void RemoveChunk(CChunk pChunk)
        {
            CGameController.Instance.npcManager.RemoveNpcsAtChunk(pChunk.position);
            pChunk.Disable();
            CPosition3 chunkPosition = pChunk.position / 10;
            currentChunks.Remove(chunkPosition);
            chunkRecycler.AddChunkToPool(pChunk);
        }

        /// <summary>
        /// Returns true when no chunk is loaded at the position; otherwise returns the chunk's own
        /// result for the local position.
        /// </summary>
        public bool RemoveBlock(CPosition3 pPosition, ESource pSource)
        {
            if (GetChunkByWorldPosition(pPosition, out var chunk))
            {
                return chunk.RemoveBlock(pPosition - chunk.position, pSource);
            }

            return true;
        }

        /// <summary>
        /// Clears the bookkeeping of a removed block at its world position. Removing a fence
        /// recomputes fence directions around it, and removing a chest keeps its object in
        /// currentChest before the map entry goes.
        /// </summary>
        public void OnBlockRemoved(CPosition3 pPosition, EBlockType pType)
        {
            switch (pType)
            {
                case EBlockType.Bed:
                    bedPositions.Remove(pPosition);
                    break;
                case EBlockType.Flag:
                    flagPositions.Remove(pPosition);
                    break;
                case EBlockType.Fence01:
                    ComputeFenceDirection(pPosition, SDirectionInfo.defaultDirection, true);
                    break;
                case EBlockType.DoorIron:
                case EBlockType.DoorWood:
                case EBlockType.DoorGold:
                case EBlockType.DoorDia:
                    doorStateMap.Remove(pPosition);
                    break;
                case EBlockType.Chest:
                    currentChest = GetChest(pPosition);
                    chestMap.Remove(pPosition);
                    break;
            }
        }

        #region Chunk

        /// <summary>
        /// Converts a block coordinate to a chunk origin by flooring; for example, 27 gives 20, -1
        /// gives -10 and -10 stays -10.
        /// </summary>
        public static int GetClosestChunkCoord(float val)
        {
            return ((int)Math.Floor(val / C_CHUNK_SIZE_D)) * 10;
        }

        public static int GetClosestChunkCoord(int val)
        {
            return ((int)Math.Floor(val / C_CHUNK_SIZE_D)) * 10;
        }

        /// <summary>
        /// Applies the same flooring on each axis; for example, (27, 5, -1) gives (20, 0, -10).
        /// </summary>
        public static CPosition3 GetClosestChunkPosition(int x, int y, int z)
        {
            return new CPosition3()
            {
                x = ((int)Math.Floor(x / C_CHUNK_SIZE_D)) * 10,
                y = ((int)Math.Floor(y / C_CHUNK_SIZE_D)) * 10,
                z = ((int)Math.Floor(z / C_CHUNK_SIZE_D)) * 10
            };
        }

        public static CPosition3 GetClosestChunkPosition(CPosition3 pPosition)
        {
            return new CPosition3()
            {
                x = ((int)Math.Floor(pPosition.x / C_CHUNK_SIZE_D)) * 10,
                y = ((int)Math.Floor(pPosition.y / C_CHUNK_SIZE_D)) * 10,
                z = ((int)Math.Floor(pPosition.z / C_CHUNK_SIZE_D)) * 10
            };
        }

        public static CPosition3 GetClosestChunkPosition(Vector3 pPosition)
        {
            return new CPosition3()
            {
                x = ((int)Math.Floor(pPosition.x / C_CHUNK_SIZE_D)) * 10,
                y = ((int)Math.Floor(pPosition.y / C_CHUNK_SIZE_D)) * 10,
                z = ((int)Math.Floor(pPosition.z / C_CHUNK_SIZE_D)) * 10
            };
        }

        /// <summary>
        /// Null when no chunk is loaded at the block's position.
        /// </summary>
        public CChunk GetChunkByWorldPosition(CPosition3 pPos)
        {
            return GetChunkByChunkPosition(GetClosestChunkPosition(pPos));
        }

        public bool GetChunkByWorldPosition(CPosition3 pPos, out CChunk pChunk)
        {
            return GetChunkByChunkPosition(GetClosestChunkPosition(pPos), out pChunk);
        }

        /// <summary>
        /// Returns the cached chunk only while its GameObject is active, and forgets it otherwise.
        /// </summary>
        public CChunk GetChunkFromCache()
        {
            if (lastFoundChunk.hasValue && lastFoundChunk.chunk.gameObject.activeSelf)
            {
                return lastFoundChunk.chunk;
            }

            lastFoundChunk.hasValue = false;
            return null;
        }

        /// <summary>
        /// Plain dictionary lookup by block origin that neither uses nor fills the cache.
        /// </summary>
        public CChunk GetChunkFromDict(CPosition3 pPos)
        {
            pPos.x /= 10;
            pPos.y /= 10;
            pPos.z /= 10;

            CChunk chunk;
            currentChunks.TryGetValue(pPos, out chunk);

            return chunk;
        }

        /// <summary>
        /// Expects a chunk origin, and the cache is compared with the origin before it is divided
        /// into the dictionary key. A hit refreshes the cache; a miss returns null and leaves the
        /// cache as it is.
        /// </summary>
        public CChunk GetChunkByChunkPosition(CPosition3 pPos)
        {
            if (lastFoundChunk.hasValue && lastFoundChunk.chunk.position == pPos)
            {
                if (lastFoundChunk.chunk.gameObject.activeSelf)
                {
                    return lastFoundChunk.chunk;
                }

                lastFoundChunk.hasValue = false;
            }

            // Integer division is exact for origins from GetClosestChunkPosition. A raw block
            // coordinate such as -3 would truncate to 0 and select the chunk at origin 0 instead
            // of -10.
            pPos.x /= 10;
            pPos.y /= 10;
            pPos.z /= 10;

            if (currentChunks.TryGetValue(pPos, out CChunk chunk))
            {
                lastFoundChunk.hasValue = true;
                lastFoundChunk.chunk = chunk;
            }

            return chunk;
        }

        /// <summary>
        /// Checks existence by origin without touching the cache.
        /// </summary>
        public bool ExistsChunkByChunkPosition(CPosition3 pPos)
        {
            pPos.x /= 10;
            pPos.y /= 10;
            pPos.z /= 10;

            return currentChunks.ContainsKey(pPos);
        }

        /// <summary>
        /// Same lookup as the overload above, but the result is reported as a bool and the chunk
        /// through out; a hit also refreshes the cache.
        /// </summary>
        public bool GetChunkByChunkPosition(CPosition3 pPos, out CChunk pChunk)
        {
            if (lastFoundChunk.hasValue && lastFoundChunk.chunk.position == pPos)
            {
                if (lastFoundChunk.chunk.gameObject.activeSelf)
                {
                    pChunk = lastFoundChunk.chunk;
                    return true;
                }

                lastFoundChunk.hasValue = false;
            }

            pPos.x /= 10;
            pPos.y /= 10;
            pPos.z /= 10;

            if (currentChunks.TryGetValue(pPos, out pChunk))
            {
                lastFoundChunk.hasValue = true;
                lastFoundChunk.chunk = pChunk;
                return true;
            }
            return false;
        }

        /// <summary>
        /// pOffset is in chunks and is added after the division; for example, origin (20, 30, 0)
        /// with CPosition3.up looks up key (2, 4, 0), the chunk above. The cache is not used.
        /// </summary>
        public CChunk GetChunkByChunkPosition(CPosition3 pPos, CPosition3 pOffset)
        {
            pPos.x = pPos.x / 10 + pOffset.x;
            pPos.y = pPos.y / 10 + pOffset.y;
            pPos.z = pPos.z / 10 + pOffset.z;

            currentChunks.TryGetValue(pPos, out CChunk chunk);
            return chunk;
        }

        public bool GetChunkByChunkPosition(CPosition3 pPos, CPosition3 pOffset, out CChunk pChunk)
        {
            pPos.x = pPos.x / 10 + pOffset.x;
            pPos.y = pPos.y / 10 + pOffset.y;
            pPos.z = pPos.z / 10 + pOffset.z;

            return currentChunks.TryGetValue(pPos, out pChunk);
        }

        #endregion

        #region Getters

        /// <summary>
        /// Scans upward from y = 0 to just below MaxWorldSizeBlocks.y. GetBlock also returns null
        /// where no chunk is loaded, so a column whose bottom chunk is not loaded gives 0.
        /// </summary>
        public int GetLowestEmptyBlockHeight(int x, int z)
        {
            int maxHeight = MaxWorldSizeBlocks.y;
            var position = new CPosition3(x, 0, z);

            while (position.y < maxHeight)
            {
                if (GetBlock(position) == null)
                {
                    return position.y;
                }
                position.y++;
            }

            return -1;
        }

        /// <summary>
        /// World y of the highest non-air block below the top limit, or -1 when the column has none
        /// or is not loaded.
        /// </summary>
        public int GetHighestBlockHeight(int x, int z)
        {
            var highestBlock = GetHighestBlock(x, z, MaxWorldSizeBlocks.y - 1);
            if (highestBlock != null)
            {
                return highestBlock.globalPosition.y;
            }
            return -1;
        }

        public CBlock GetHighestBlock(int x, int z)
        {
            return GetHighestBlock(x, z, MaxWorldSizeBlocks.y - 1);
        }

        /// <summary>
        /// Scans downward from start to 0, asking for empty cells too and skipping Air.
        /// </summary>
        public CBlock GetHighestBlock(int x, int z, int start)
        {
            var position = new CPosition3(x, start, z);

            while (position.y >= 0)
            {
                CBlock block = GetBlock(position, false);
                if (block != null && block.type != EBlockType.Air)
                {
                    return block;
                }

                position.y--;
            }

            return null;
        }

        public bool IsDoorOpen(CPosition3 pPos)
        {
            return doorStateMap.TryGetValue(pPos, out bool isOpen) && isOpen;
        }

        /// <summary>
        /// A door with no entry counts as closed and becomes open.
        /// </summary>
        public void InverseDoorOpen(CPosition3 pPos)
        {
            doorStateMap.TryGetValue(pPos, out bool value);
            doorStateMap[pPos] = !value;
        }

        public CObjectChest GetChest(CPosition3 pPos)
        {
            chestMap.TryGetValue(pPos, out CObjectChest chest);
            return chest;
        }

        /// <summary>
        /// Null when no chunk is loaded there; otherwise returns the chunk's block at the local
        /// position, with pOnlyNonEmpty passed on.
        /// </summary>
        public CBlock GetBlock(CPosition3 pPosition, bool pOnlyNonEmpty = true)
        {
            if (GetChunkByWorldPosition(pPosition, out CChunk chunk))
            {
                CPosition3 localPosition = chunk.GetLocalBlockPosition(pPosition);
                return chunk.GetBlock(localPosition, pOnlyNonEmpty, true);
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Drops pending generation and mesh updates and saves queued chunks synchronously; the
        /// load queue and the collider-reduction queue are left untouched.
        /// </summary>
        public void ProcessAllQueues()
        {
            chunksToGenerateList.Clear();
            chunksToGenerateHashSet.Clear();
            chunksToUpdate.Clear();
            SaveChunksFromQueue(false);
        }

        /// <summary>
        /// Saves every loaded chunk whatever its queue state, passing true to Save as the default
        /// path of SaveChunksFromQueue does.
        /// </summary>
        public void SaveAllChunks()
        {
            foreach (var item in currentChunks)
            {
                item.Value.Save(true);
            }
        }

        /// <summary>
        /// Reads all stored chunks of this world through storage, using the world's binary and
        /// compression settings.
        /// </summary>
        public Dictionary<CPosition3, CSerializedChunk> GetSavedChunks()
        {
            return CCraftingDead.Instance.storage.GetSavedChunks(worldName, SupportBinnarySave, CompressionMethod);
        }

        public Dictionary<CPosition3, CSerializedChunk> GetSavedChunks(CPosition2 pPosition)
        {
            return CCraftingDead.Instance.storage.GetSavedChunks(pPosition, worldName, SupportBinnarySave, CompressionMethod);
        }

        /// <summary>
        /// Used by OnBlockRemoved with the default direction to recompute the fences around a
        /// removed fence.
        /// </summary>
        public int ComputeFenceDirection(CPosition3 pPos, SDirectionInfo pDirection, bool pIsRemoving)
        {
            return CFenceUtility.ComputeFenceDirection(this, pPos, ref pDirection, pIsRemoving);
        }

        public int ComputeFenceDirection(CPosition3 pPos, ref SDirectionInfo pDirection, bool pIsRemoving)
        {
            return CFenceUtility.ComputeFenceDirection(this, pPos, ref pDirection, pIsRemoving);
        }

        /// <summary>
        /// Fills serializedWorld from this world and the day controller, and returns the result of
        /// Set.
        /// </summary>
        public CSerializedWorld Save()
        {
            return serializedWorld.Set(this, CGameController.Instance.dayController);
        }
    }
}
