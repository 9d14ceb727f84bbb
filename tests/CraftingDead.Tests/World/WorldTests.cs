using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.World
{
    /// <summary>
    /// The world's jobs through the real CWorld, on the game scene as the start builds it.
    /// </summary>
    public class WorldTests : EngineTest
    {
        private static readonly Vector3 Down = new Vector3(0f, -1f, 0f);
        private static readonly EBlockType[] Surface = { EBlockType.Grass, EBlockType.Water01, EBlockType.Leaves, EBlockType.Flower };
        private CGameController game;
        private CWorld world;
        private Transform player;

        /// <summary>Loads the game scene, then builds the level around (0, 0) as InitCoroutine steps it, a frame a step.</summary>
        private void Build(float pRenderDistance, int pSeed = 1234)
        {
            new CGameSettings().RenderDistance = pRenderDistance;
            Player.Game.Start("World", false, CCraftingDead.EGameMode.SurvivalMode);
            game = CGameController.Instance;
            world = game.world;
            player = game.playerTransform;
            game.enabled = false; // its Start would load the world: the test steps it instead
            CCraftingDead.Instance.storage.CreateWorldFolder("World", true); // as InitCoroutine does: the chunks save as they change
            CCraftingDead.Instance.storage.SetWorldName("World", true);
            CConfigBlocks.Init();
            Host.Frame();
            Host.Exceptions.Clear(); // the parts that no job here reaches (the player's movement)

            world.Seed = pSeed;
            IEnumerator level = game.levelGenerator.GenerateLevel(0, 0, ESource.InitialBuilder);
            while (level.MoveNext())
            {
                Assert.IsType<string>(level.Current);
                Host.Frame();
            }
            game.chunkRecycler.OnDynamicWorldGenerated();
            world.UpdateChunksInQueue();
            player.position = new Vector3(0.5f, world.GetHighestBlockHeight(0, 0) + 1, 0.5f);
            Host.Run(100); // the chunks that trees reached into
            Settle();
        }

        /// <summary>Frames (one at least, for the destroys) until the world has rebuilt the changed chunks.</summary>
        private void Settle()
        {
            Host.Frame();
            Assert.True(Host.RunUntil(() => world.chunksToUpdate.Count == 0, 300));
        }

        private CBlock Place(EBlockType pType, CPosition3 p, ESource pSource = ESource.PlayerGod) => world.CreateBlock(pType, p, SDirectionInfo.defaultDirection, pSource);
        private CPosition3 Top(int x, int z) => new CPosition3(x, world.GetHighestBlockHeight(x, z), z);
        private Mesh MeshAt(CPosition3 p) => world.GetChunkByWorldPosition(p).GetComponent<MeshFilter>().sharedMesh;
        private CGameObjectComponent[] Models(CPosition3 p) => world.GetChunkByWorldPosition(p).GetComponentsInChildren<CGameObjectComponent>();

        private string Blocks()
        {
            var text = new StringBuilder();
            for (int x = -20; x < 30; x++)
                for (int z = -20; z < 30; z++)
                    for (int y = 0; y < 70; y++)
                        text.Append((char)('A' + (int)(world.GetBlock(new CPosition3(x, y, z))?.type ?? EBlockType.None)));
            return text.ToString();
        }

        [Fact]
        public void TheLevelHasGroundAndMeshesAroundTheStartAndTheSameSeedGivesTheSameWorld()
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            Build(30f); // two chunks each way: 5 x 5 columns
            Assert.True(clock.Elapsed.TotalSeconds < 5, clock.Elapsed.ToString());

            Assert.Equal(world.currentChunks.Count, game.levelGenerator.totalChunksCount);
            Assert.Equal(0, MeshAt(CPosition3.zero).vertexCount); // buried: every face hidden
            for (int x = -20; x < 30; x += 7)
            {
                for (int z = -20; z < 30; z += 7)
                {
                    CPosition3 top = Top(x, z);
                    Assert.Contains(world.GetBlock(top).type, Surface);
                    Assert.Contains(world.GetBlock(new CPosition3(x, 0, z)).type, new[] { EBlockType.Stone, EBlockType.Coal, EBlockType.IronOre });
                    Assert.True(world.GetChunkByWorldPosition(top).visible);
                    Assert.True(MeshAt(top).vertexCount > 0 && MeshAt(top).triangles.Length > 0);
                }
            }

            // A ray from above meets the top of the column's highest collider block, the block the world reports.
            Assert.True(Physics.Raycast(new Vector3(3.3f, 200f, 4.6f), Down, out RaycastHit hit, 500f, LayerMasks.Chunk));
            CBlock below = world.GetBlock((CPosition3)(hit.point - hit.normal * 0.5f));
            Assert.Equal(new CPosition3(3, below.globalPosition.y, 4), below.globalPosition);
            Assert.Equal(below.globalPosition.y + 1, hit.point.y, 3);
            Assert.False(world.GetBlock((CPosition3)(hit.point + hit.normal * 0.5f))?.blockData.hasMeshCollider ?? false); // air, water or a flower
            Assert.Same(world.GetChunkByWorldPosition(below.globalPosition).transform, hit.transform);
            Assert.Empty(Host.Exceptions);

            string blocks = Blocks();
            Assert.Contains((char)('A' + (int)EBlockType.Wood), blocks);
            Host.Reset(dataFolder);
            Build(30f);
            Assert.Equal(blocks, Blocks());
            Host.Reset(dataFolder);
            Build(30f, 4321);
            Assert.NotEqual(blocks, Blocks());
        }

        [Fact]
        public void EachColumnsFirstFreeCellLiesInAChunkForTheSpawnToTakeItsBiomeFrom()
        {
            Build(30f);
            // Where CWorld.randomExistingPositionOnTop puts the regular spawn, over the ground, the water or a tree, in each column that holds a chunk.
            foreach (CPosition3 chunk in world.currentChunks.Keys.ToList())
                for (int x = chunk.x * 10; x < chunk.x * 10 + 10; x++)
                    for (int z = chunk.z * 10; z < chunk.z * 10 + 10; z++)
                        Assert.NotNull(world.GetChunkByWorldPosition(new CPosition3(x, world.GetLowestEmptyBlockHeight(x, z), z)));
        }

        [Fact]
        public void PlacingAndRemovingABlockUpdatesTheChunkItsMeshTheLightAndTheWorld()
        {
            Build(10f);
            CPosition3 lamp = Top(3, 3) + new CPosition3(0, 3, 0);
            CChunk chunk = world.GetChunkByWorldPosition(lamp); // none when the lamp is the first block up there
            int blocks = chunk ? chunk.blocksCount : 0, vertices = chunk ? MeshAt(lamp).vertexCount : 0;

            CBlock block = Place(EBlockType.Lamp, lamp);
            Assert.Same(block, world.GetBlock(lamp));
            chunk = block.chunk;
            Assert.Equal(blocks + 1, chunk.blocksCount);
            Assert.Null(Place(EBlockType.Stone, lamp, ESource.ChunkGenerator));
            Light light = Object.FindObjectsOfType<Light>().Single();
            Assert.Equal(new Vector3(3.5f, lamp.y + 0.5f, 3.5f), light.transform.position);
            Settle();
            Assert.Equal(vertices + 24, MeshAt(lamp).vertexCount); // six faces in the air
            Assert.True(Physics.Raycast(new Vector3(3.5f, 200f, 3.5f), Down, out RaycastHit hit, 500f, LayerMasks.Chunk));
            Assert.Same(block, world.GetBlock((CPosition3)(hit.point - hit.normal * 0.5f)));

            Assert.True(world.RemoveBlock(lamp, ESource.PlayerGod));
            Assert.Null(world.GetBlock(lamp));
            Assert.False(light.gameObject.activeSelf);
            Settle();
            Assert.Equal(vertices, MeshAt(lamp).vertexCount);
            Assert.Equal(blocks, chunk.blocksCount);

            // A block gone from a chunk's border shows the face of the block behind it in the next chunk.
            CPosition3 edge = new CPosition3(10, 1, 5), behind = edge + CPosition3.left;
            vertices = MeshAt(behind).vertexCount;
            world.RemoveBlock(edge, ESource.PlayerGod);
            Settle();
            Assert.Equal(vertices + 4, MeshAt(behind).vertexCount);

            // A point of interest replaces what stands there and fills the ground under it; the fill makes no chunk.
            CPosition3 poi = Top(6, 6) + new CPosition3(0, 3, 0);
            var structure = new CSerializedChunk { k = new List<CPosition3> { CPosition3.zero, CPosition3.up } };
            structure.v = new List<SBlockInfo> { new SBlockInfo { t = EBlockType.Wood }, new SBlockInfo { t = EBlockType.Stone } };
            Place(EBlockType.Leaves, poi);
            world.poiGenerator.Place(structure, poi);
            Assert.Equal(EBlockType.Wood, world.GetBlock(poi).type);
            for (int y = poi.y - 1; y > poi.y - 3; y--) Assert.Equal(EBlockType.Dirt, world.GetBlock(new CPosition3(6, y, 6)).type);
            Assert.NotEqual(EBlockType.Dirt, world.GetBlock(new CPosition3(6, 0, 6)).type); // the fill stops at the ground, which it keeps
            world.poiGenerator.Place(structure, new CPosition3(100, 40, 100));
            Assert.Null(world.GetChunkByWorldPosition(new CPosition3(100, 39, 100)));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ADoorIsPlacedWholeOrNotAtAll()
        {
            Build(10f);
            CPosition3 door = Top(2, 2) + CPosition3.up;
            CBlock block = Place(EBlockType.DoorWood, door);
            Assert.Same(block, world.GetBlock(door + CPosition3.up));
            Assert.False(world.IsDoorOpen(door) || !world.doorStateMap.ContainsKey(door));
            BoxCollider box = Models(door).Single().GetComponent<BoxCollider>();
            Assert.Equal(new Vector3(1, 2, 1), box.size);
            Assert.True(box.enabled);
            world.InverseDoorOpen(door);
            world.GetChunkByWorldPosition(door).UpdateNext();
            Settle();
            Assert.False(box.enabled); // open: the player goes through

            world.RemoveBlock(door + CPosition3.up, ESource.PlayerGod);
            Assert.Null(world.GetBlock(door));
            Assert.False(world.doorStateMap.ContainsKey(door));
            Settle();
            Assert.Empty(Models(door));

            // The upper cell is taken and the generator overwrites nothing: no door, no door state, no model.
            CPosition3 blocked = Top(4, 4) + CPosition3.up;
            Place(EBlockType.Stone, blocked + CPosition3.up);
            Assert.Null(Place(EBlockType.DoorIron, blocked, ESource.ChunkGenerator));
            Assert.Null(world.GetBlock(blocked));
            Assert.Equal(EBlockType.Stone, world.GetBlock(blocked + CPosition3.up).type);
            Assert.False(world.doorStateMap.ContainsKey(blocked));
            // At the top of the world the upper half has no chunk to go to.
            door = new CPosition3(0, world.MaxWorldSizeBlocks.y + 9, 0);
            Assert.Null(Place(EBlockType.DoorWood, door));
            Assert.Null(world.GetBlock(door));
            Settle();
            Assert.Empty(Models(blocked));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AFenceJoinsItsNeighbour()
        {
            Build(10f);
            var fence = (CObjectFenceData)CConfigBlocks.GetBlockData(EBlockType.Fence01);
            CPosition3 a = Top(4, 2) + new CPosition3(0, 2, 0), b = a + CPosition3.right;
            CBlock first = Place(EBlockType.Fence01, a);
            Assert.Same(fence.NoSide, first.gameObjectComponent);
            CBlock second = Place(EBlockType.Fence01, b);
            Assert.Same(fence.OneSide, first.gameObjectComponent);
            Assert.Same(fence.OneSide, second.gameObjectComponent);
            Assert.Equal(EDirection.Right, first.directions.blockDirection);
            Assert.Equal(EDirection.Left, second.directions.blockDirection);
            Settle();
            CGameObjectComponent model = Models(a).Single(m => m.transform.position == a.ToVector3() + Vector3.one * 0.5f);
            Assert.Same(fence.OneSide, model.prefab);
            Assert.True((model.transform.rotation * Vector3.forward - Vector3.right).magnitude < 1e-3f); // turned to the right

            world.RemoveBlock(b, ESource.PlayerGod);
            Assert.Same(fence.NoSide, first.gameObjectComponent);
            Settle();
            Assert.Same(fence.NoSide, Models(a).Single().prefab);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheRespawnPointIsTheLastBed()
        {
            Build(10f);
            CPosition3 first = Top(1, 1) + CPosition3.up, last = Top(5, 1) + CPosition3.up;
            Assert.False(world.TryGetLastBedPosition(out _));
            Place(EBlockType.Bed, first);
            Place(EBlockType.Bed, last);
            Assert.True(world.TryGetLastBedPosition(out CPosition3 bed));
            Assert.Equal(last, bed);
            Assert.Equal(1, game.tooltipController.QueueSize); // "Respawn point was set." twice: one shows, one waits

            // Taking away the foot of the last bed takes the bed, and the one before is the respawn point again.
            world.RemoveBlock(last + CPosition3.forward, ESource.PlayerGod);
            Assert.Null(world.GetBlock(last));
            Assert.Equal(first.ToVector3(), world.GetLastBedPosition(Vector3.zero));
            world.RemoveBlock(first, ESource.PlayerGod);
            Assert.Equal(Vector3.one, world.GetLastBedPosition(Vector3.one));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheWorldStreamsAroundThePlayerAsHeMoves()
        {
            Build(10f); // one chunk each way
            Assert.Null(world.GetBlock(new CPosition3(45, 0, 5)));
            player.position = new Vector3(45f, 40f, 5f);
            Assert.True(Host.RunUntil(() => world.GetHighestBlock(55, 15) != null, 3000));
            Host.Run(300);
            CPosition3 top = Top(45, 5);
            Assert.Contains(world.GetBlock(top).type, Surface);
            Assert.True(world.GetChunkByWorldPosition(top).visible);
            Assert.True(MeshAt(top).vertexCount > 0);
            Assert.False(world.GetChunkByWorldPosition(Top(-5, 5)).visible);

            // A respawn far away builds the level there at once, reporting its progress in percent.
            IEnumerator level = game.levelGenerator.GenerateLevel(-85, 5, ESource.RespawnLoader);
            Assert.Null(world.GetHighestBlock(-85, 5));
            while (level.MoveNext()) Assert.IsType<float>(level.Current);
            Assert.Equal(100f, (float)level.Current);
            Assert.NotNull(world.GetHighestBlock(-85, 5));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AChunkFileThatCannotBeReadHoldsUpNoStreamingAndIsKept()
        {
            Build(10f);
            world.SetChunkGeneratorStatus(new CPosition3(40, 0, 0), GeneratorStatus.Generated); // saved, as by an earlier game
            string file = Path.Combine(Application.persistentDataPath, "saves", "World", "map", "40_0_0.chunk");
            File.WriteAllText(file, "not a chunk");
            player.position = new Vector3(45f, 40f, 5f);
            Assert.True(Host.RunUntil(() => world.GetHighestBlock(55, 15) != null, 3000));
            Assert.Equal("not a chunk", File.ReadAllText(file));
            Assert.Empty(Host.Exceptions);
        }
    }
}
