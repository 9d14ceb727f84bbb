using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Fills chunks with terrain from the world's seed: grass over three dirt over stone with
    /// coal and iron ore, water over dirt where the ground lies low, and on the grass trees
    /// (many in the forest) and flowers. The same seed gives the same world.
    /// </summary>
    public class CChunkGenerator
    {
        private readonly CWorld world;
        private readonly CChunkRecycler recycler;

        public int Seed { get; set; }

        public CChunkGenerator(CWorld pWorld, CChunkRecycler pRecycler)
        {
            world = pWorld;
            recycler = pRecycler;
        }

        /// <summary>
        /// Top of the water: a fifth of the way up the generator's limits.
        /// </summary>
        private int WaterLevel
        {
            get { return world.generatorLimits.min + (world.generatorLimits.max - world.generatorLimits.min) / 5; }
        }

        /// <summary>
        /// Generates the chunk at pChunkPosition; true when it did work this call. A chunk above
        /// the column's top chunk is not made (a tree reaching into it makes it); blocks already in
        /// the chunk stay.
        /// </summary>
        public bool CreateChunkContent(CPosition3 pChunkPosition, ESource pSource, GeneratorStatus pGeneratorStatus)
        {
            if (world.GetChunkByChunkPosition(pChunkPosition, out CChunk chunk))
            {
                if (chunk.processed)
                {
                    return false;
                }
            }
            else if (pChunkPosition.y > GetTopChunk(pChunkPosition.x, pChunkPosition.z) || (chunk = recycler.ReceiveNewChunk(pChunkPosition)) == null)
            {
                return false;
            }

            var handle = new CChunkHandle(chunk);
            int water = WaterLevel;
            bool forest = chunk.biomeType == EBiomeType.Forest;
            for (int x = pChunkPosition.x; x < pChunkPosition.x + 10; x++)
            {
                for (int z = pChunkPosition.z; z < pChunkPosition.z + 10; z++)
                {
                    int ground = GroundHeight(x, z);
                    int top = Mathf.Min(Mathf.Max(ground, water), pChunkPosition.y + 9);
                    for (int y = pChunkPosition.y; y <= top; y++)
                    {
                        world.CreateBlock(BlockAt(x, y, z, ground, water), x, y, z, SDirectionInfo.defaultDirection, pSource, handle);
                    }

                    // What grows on the grass: the chunk holding the grass plants it. A tree's crown
                    // (radius 2) stays in its column, so no tree makes a chunk in a column not generated.
                    if (ground >= water && ground >= pChunkPosition.y && ground < pChunkPosition.y + 10)
                    {
                        int roll = Hash(x, -1, z) % 1000;
                        if (roll < (forest ? 25 : 3) && Mathf.Abs(x - pChunkPosition.x - 4.5f) < 3 && Mathf.Abs(z - pChunkPosition.z - 4.5f) < 3)
                        {
                            world.treeGenerator.GenerateTree(x, ground + 1, z, pSource);
                        }
                        else if (roll >= (forest ? 990 : 970))
                        {
                            world.CreateBlock(EBlockType.Flower, x, ground + 1, z, SDirectionInfo.defaultDirection, pSource);
                        }
                    }
                }
            }

            chunk.SetStatus(GeneratorStatus.Generated);
            return true;
        }

        /// <summary>
        /// The y of the highest chunk of the column at pX, pZ (a chunk's world position): the one
        /// above the highest that holds ground or water, so that the first free cell of each
        /// column, over the ground, the water or a tree, lies in a chunk (empty where only air).
        /// </summary>
        public int GetTopChunk(int pX, int pZ)
        {
            int top = WaterLevel;
            for (int x = pX; x < pX + 10; x++)
            {
                for (int z = pZ; z < pZ + 10; z++)
                {
                    top = Mathf.Max(top, GroundHeight(x, z));
                }
            }

            return CWorld.GetClosestChunkCoord(top) + 10;
        }

        /// <summary>
        /// Perlin noise (CNoiseUtil, 0..1) moved by the seed, so each seed has its own world.
        /// </summary>
        public double Noise(double x, double y, double z)
        {
            int offset = Hash(0, 0, 0);
            return CNoiseUtil.GetNoise(x + (offset & 255), y + (offset >> 8 & 255), z + (offset >> 16 & 255));
        }

        /// <summary>
        /// The top block of the ground: rolling hills in the lower half of the generator's limits.
        /// </summary>
        private int GroundHeight(int x, int z)
        {
            SMinMax<int> limits = world.generatorLimits;
            return limits.min + (int)(Noise(x * 0.03, 0, z * 0.03) * (limits.max - limits.min) * 0.5);
        }

        private EBlockType BlockAt(int x, int y, int z, int pGround, int pWater)
        {
            if (y > pGround)
            {
                return EBlockType.Water01;
            }

            if (y == pGround)
            {
                return pGround >= pWater ? EBlockType.Grass : EBlockType.Dirt;
            }

            if (y > pGround - 4)
            {
                return EBlockType.Dirt;
            }

            // A few in a hundred stones are coal, and deeper down one is iron ore.
            int roll = Hash(x, y, z) % 100;
            return roll < 2 ? EBlockType.Coal : roll < 3 && y < pGround - 8 ? EBlockType.IronOre : EBlockType.Stone;
        }

        /// <summary>
        /// A number 0..int.MaxValue fixed by the position and the seed.
        /// </summary>
        private int Hash(int x, int y, int z)
        {
            unchecked
            {
                int h = x * 73856093 ^ y * 19349663 ^ z * 83492791 ^ Seed * 1000003;
                h = (h ^ (h >> 13)) * 1274126177;
                return (h ^ (h >> 16)) & int.MaxValue;
            }
        }
    }
}
