using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Keeps a pool of chunk objects: hands out a chunk for a position and takes it back, and
    /// owns the chunk generator and the biome controller of the terrain. In a dynamic world it
    /// follows the player: the columns that come into range are queued with the world for
    /// generation and the chunks out of range are hidden.
    /// </summary>
    public class CChunkRecycler : CMonoBehaviour
    {
        #region fields

        public CBiomeController biomeController;

        /// <summary>
        /// How far from the player (in x or z) chunks are still generated and shown.
        /// </summary>
        public float lastVisibleChunkPos;

        private CWorld world;
        private Transform player;
        private readonly Stack<CChunk> pool = new Stack<CChunk>();
        private int visibleChunks;
        private bool dynamicWorld;
        private CPosition2 playerColumn;
        #endregion

        #region properties

        public CChunkGenerator ActualChunkGenerator { get; private set; }

        /// <summary>
        /// Pooled chunk objects ready to be handed out.
        /// </summary>
        public int UnusedChunks
        {
            get { return pool.Count; }
        }
        #endregion

        #region methods

        private void Awake()
        {
            world = CGameController.Instance.world;
            player = CGameController.Instance.playerTransform;
            // A new world gets a random seed; a loaded one brings its own (CWorld.Load).
            ActualChunkGenerator = new CChunkGenerator(world, this) { Seed = Random.Range(1, 1000000) };
            biomeController = new CBiomeController(ActualChunkGenerator);
        }

        /// <summary>
        /// Follows the player from one chunk column to the next once the dynamic world is
        /// generated.
        /// </summary>
        private void Update()
        {
            if (!dynamicWorld)
            {
                return;
            }

            CPosition3 chunkPosition = CWorld.GetClosestChunkPosition(player.position);
            if (chunkPosition.x == playerColumn.x && chunkPosition.z == playerColumn.y)
            {
                return;
            }

            playerColumn = new CPosition2(chunkPosition.x, chunkPosition.z);
            for (int x = -visibleChunks; x <= visibleChunks; x++)
            {
                for (int z = -visibleChunks; z <= visibleChunks; z++)
                {
                    QueueColumn(chunkPosition.x + x * 10, chunkPosition.z + z * 10);
                }
            }

            world.SetChunkVisibility(visibleChunks);
        }

        /// <summary>
        /// A chunk placed at pChunkPosition (a multiple of 10) and registered in the world, or
        /// null when none can be had (outside the world's limits).
        /// </summary>
        public CChunk ReceiveNewChunk(CPosition3 pChunkPosition)
        {
            CPosition3 min = world.MinWorldSizeBlocks, max = world.MaxWorldSizeBlocks;
            if (pChunkPosition.x < min.x || pChunkPosition.y < min.y || pChunkPosition.z < min.z || pChunkPosition.x > max.x || pChunkPosition.y > max.y || pChunkPosition.z > max.z)
            {
                return null;
            }

            CChunk chunk = pool.Count > 0 ? pool.Pop() : world.CreateNewChunk();
            chunk.Init(pChunkPosition, world, this);
            chunk.SetVisible(player.position, lastVisibleChunkPos);
            world.currentChunks[pChunkPosition / 10] = chunk;
            return chunk;
        }

        public void AddChunkToPool(CChunk pChunk)
        {
            pool.Push(pChunk);
        }

        public void PreinstantiateChunks(int pCount)
        {
            for (int i = 0; i < pCount; i++)
            {
                CChunk chunk = world.CreateNewChunk();
                chunk.gameObject.SetActive(false);
                pool.Push(chunk);
            }
        }

        /// <summary>
        /// From now on the world streams around the player (Update).
        /// </summary>
        public void OnDynamicWorldGenerated()
        {
            dynamicWorld = true;
            playerColumn = new CPosition2(int.MinValue, int.MinValue);
        }

        /// <summary>
        /// Chunks are generated and shown up to pChunks chunks from the player's.
        /// </summary>
        public void SetChunkVisibility(int pChunks)
        {
            visibleChunks = pChunks;
            lastVisibleChunkPos = (pChunks + 0.5f) * 10;
        }

        /// <summary>
        /// The column's chunks from the bottom up to the one above its ground that are not
        /// generated yet. A chunk of a loaded world that is not in memory yet comes from the save,
        /// which queues it for generation if it still needs it.
        /// </summary>
        private void QueueColumn(int pX, int pZ)
        {
            int top = ActualChunkGenerator.GetTopChunk(pX, pZ);
            for (int y = 0; y <= top; y += 10)
            {
                var position = new CPosition3(pX, y, pZ);
                GeneratorStatus status = world.GetChunkGeneratorStatus(position);
                if (status != GeneratorStatus.NotGenerated && !world.ExistsChunkByChunkPosition(position))
                {
                    world.AddChunkToLoadQueue(position, ESource.DiskLoader);
                }
                else if (status != GeneratorStatus.Generated)
                {
                    world.AddPositionToGenerateQueue(position, ESource.ChunkGenerator, GeneratorStatus.NeedsToGenerate, ActualChunkGenerator);
                }
            }
        }
        #endregion
    }
}
