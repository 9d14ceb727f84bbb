using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Builds the level around the player when a game starts or the player respawns: every
    /// chunk column within the visible range, from the bottom up to the chunk above its ground.
    /// The world then streams further chunks as the player moves (CChunkRecycler, dynamic worlds).
    /// </summary>
    public class CLevelGenerator : CMonoBehaviour
    {
        public ETerrainType generatorType;

        /// <summary>
        /// The chunks the world holds once the level is built.
        /// </summary>
        public int totalChunksCount { get; private set; }

        private int visibleChunks;

        /// <summary>
        /// Steps the generation, a column a step; each Current is a loading text (string) or, for
        /// ESource.RespawnLoader, the progress in percent (a boxed float), never null. A loaded
        /// world (ESource.InitialLoader) first reads each column's saved chunks; the column goes to
        /// CWorld.GetSavedChunks as its key in allChunks2D (the chunk's x and z over 10).
        /// </summary>
        public IEnumerator GenerateLevel(int pX, int pZ, ESource pSource)
        {
            CWorld world = CGameController.Instance.world;
            CChunkGenerator generator = CGameController.Instance.chunkRecycler.ActualChunkGenerator;
            int centreX = CWorld.GetClosestChunkCoord(pX), centreZ = CWorld.GetClosestChunkCoord(pZ);
            int side = 2 * visibleChunks + 1, done = 0;
            for (int i = -visibleChunks; i <= visibleChunks; i++)
            {
                for (int j = -visibleChunks; j <= visibleChunks; j++)
                {
                    int x = centreX + i * 10, z = centreZ + j * 10;
                    var column = new CPosition2(x / 10, z / 10);
                    if (pSource == ESource.InitialLoader && world.allChunks2D.ContainsKey(column))
                    {
                        foreach (KeyValuePair<CPosition3, CSerializedChunk> pair in world.GetSavedChunks(column))
                        {
                            world.CreateBlocksFromSave(pair.Value, pair.Key, ESource.InitDiskLoader);
                        }
                    }

                    for (int y = generator.GetTopChunk(x, z); y >= 0; y -= 10)
                    {
                        generator.CreateChunkContent(new CPosition3(x, y, z), ESource.ChunkGenerator, GeneratorStatus.NeedsToGenerate);
                    }

                    totalChunksCount = world.currentChunks.Count;
                    float percent = 100f * ++done / (side * side);
                    yield return pSource == ESource.RespawnLoader ? (object)percent : "Generating world " + Mathf.RoundToInt(percent) + " %";
                }
            }
        }

        /// <summary>
        /// Only the map and POI editors show helpers, and they are not part of the game here.
        /// </summary>
        public void SetEditorHelpers()
        {
        }

        /// <summary>
        /// The game's worlds are dynamic and have no borders beyond the world's limits, which
        /// CChunkRecycler.ReceiveNewChunk keeps; the editors' fixed maps are not built here.
        /// </summary>
        public void ComputeBorders()
        {
        }

        /// <summary>
        /// The level reaches pChunks chunks from the player's in x and z.
        /// </summary>
        public void SetChunkVisibility(int pChunks)
        {
            visibleChunks = pChunks;
        }
    }
}
