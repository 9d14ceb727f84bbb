/*
 * Checks that a world written in one engine run is read back in the next. Start rebuilds the game
 * scene by hand: it loads the scene, disables CGameController, initializes the block config, and
 * prepares or loads the save folder. It then steps GenerateLevel one frame at a time, loads NPCs,
 * and places the player. Save empties the world's queues, queues the save and waits for the async
 * thread to go idle, so the files exist before Host.Reset starts the next run on the same data
 * folder. Blocks turns a fixed region into one character per cell, so two runs compare with one
 * string equality.
 */
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace CraftingDead.Tests.Saves
{
    /// <summary>
    /// Saves written by one engine run and read by the next (Host.Reset on the same data folder), on the game scene as
    /// the start loads it.
    /// </summary>
    public class SaveTests : EngineTest
    {
        /// <summary>
        /// Reset by each Start, because every run gets a new app, controller and world.
        /// </summary>
        private CCraftingDead app;
        private CGameController game;
        private CWorld world;

        /// <summary>A run: the game scene as the start loads it, then a new world (pSeed) or the save of pName, built as InitCoroutine builds it.</summary>
        private void Start(string pName, bool pLoad, float pRenderDistance = 10f, int pSeed = 1234)
        {
            // Set before the scene starts. 10 loads one chunk each way, and 30 loads two.
            new CGameSettings().RenderDistance = pRenderDistance;
            Player.Game.Start(pName, pLoad, CCraftingDead.EGameMode.SurvivalMode);
            app = CCraftingDead.Instance;
            game = CGameController.Instance;
            world = game.world;
            game.enabled = false; // its Start would load the world: the test steps it instead
            CConfigBlocks.Init();
            Host.Frame();
            // Clears the exceptions from the frame, so the final checks see only errors from the
            // save and load steps.
            Host.Exceptions.Clear(); // the parts that no job here reaches (the player's movement)

            app.storage.SetWorldName(pName, true);
            if (pLoad)
            {
                app.storage.LoadWorld(pName, true);
                app.storage.CheckMapFolder();
            }
            else
            {
                // A new world under a taken name first deletes the old save, so nothing from it
                // survives.
                if (CStorage.WorldExistOnDisk(pName, true)) CStorage.DeleteSave(pName, true);
                app.storage.CreateWorldFolder(pName, true);
                world.Seed = pSeed;
            }
            // Each MoveNext is followed by one frame, so work the generator hands to later frames
            // can run; the source tells loading apart from building.
            IEnumerator level = game.levelGenerator.GenerateLevel(0, 0, pLoad ? ESource.InitialLoader : ESource.InitialBuilder);
            while (level.MoveNext()) Host.Frame();
            // NPCs are read only after the level, so their chunks exist.
            if (pLoad) app.storage.LoadNPCs(pName, world.version, true);
            game.chunkRecycler.OnDynamicWorldGenerated();
            // High above the middle at y 90, with 100 frames to settle the loaded chunks.
            game.playerTransform.position = new Vector3(0.5f, 90f, 0.5f);
            Host.Run(100);
        }

        /// <summary>OnWorldEnding's save without the player; returns once the files are written.</summary>
        private void Save()
        {
            // Pending block edits go into the world first, so the save includes them.
            world.ProcessAllQueues();
            app.storage.SaveGame(true, false);
            var written = new ManualResetEventSlim();
            // Fires once the save thread's queue is empty; the test fails if that takes more than
            // 10 seconds.
            app.threadManager.asyncThread.QueueEmptyEventOnce += written.Set;
            Assert.True(written.Wait(10000));
        }

        /// <summary>
        /// Each world's files lie under persistentDataPath/saves/&lt;world&gt;/.
        /// </summary>
        private static string SaveFile(string pWorld, string pName) => Path.Combine(Application.persistentDataPath, "saves", pWorld, pName);
        private CBlock Place(EBlockType pType, CPosition3 p) => world.CreateBlock(pType, p, SDirectionInfo.defaultDirection, ESource.PlayerGod);
        private CPosition3 Top(int x, int z) => new CPosition3(x, world.GetHighestBlockHeight(x, z), z);

        private string Blocks()
        {
            var text = new StringBuilder();
            // x and z from −10 to 19 and y from 0 to 99: 30 × 30 × 100 = 90000 characters. Each is
            // 'A' plus the block type's value, with None for an empty cell.
            for (int x = -10; x < 20; x++)
                for (int z = -10; z < 20; z++)
                    for (int y = 0; y < 100; y++)
                        text.Append((char)('A' + (int)(world.GetBlock(new CPosition3(x, y, z), false)?.type ?? EBlockType.None)));
            return text.ToString();
        }

        [Fact]
        public void TheNextRunReadsTheWorldBackWithItsBlocksDoorsChestsBedsFlagsAndSeed()
        {
            Start("Saved", false, 30f); // two chunks each way
            // Rounds the top down to a multiple of 10 and adds 19. For example, a top of 43 gives
            // 40 + 19 = 59, so the door's upper cell is at 60, across a chunk boundary.
            CPosition3 door = new CPosition3(3, Top(3, 3).y / 10 * 10 + 19, 3); // its upper half in the next chunk
            Place(EBlockType.DoorWood, door);
            world.InverseDoorOpen(door);
            // The column (25, 25) lies outside the one-chunk range of the reload, so the far ramp
            // must come from the saved chunk only when the player walks there.
            CPosition3 chest = Top(5, 5) + CPosition3.up, far = Top(25, 25) + CPosition3.up;
            Place(EBlockType.Chest, chest);
            world.GetChest(chest).AddItem(new ChestItem(EBlockType.IronIngot, 3));
            Place(EBlockType.Bed, Top(1, 6) + CPosition3.up);
            Place(EBlockType.Flag, Top(7, 2) + CPosition3.up);
            // Removing a generated block checks that removals are saved too.
            world.RemoveBlock(Top(8, 8), ESource.PlayerGod);
            Place(EBlockType.StoneRamp, far);
            string blocks = Blocks();
            // Copied to arrays so the later comparison does not see the next run's lists.
            var beds = world.bedPositions.ToArray();
            var flags = world.flagPositions.ToArray();
            Save();

            Host.Reset(dataFolder);
            Start("Saved", true); // one chunk each way: the far ramp is not in the level
            Assert.Equal(1234, world.Seed);
            Assert.Equal(blocks, Blocks());
            Assert.True(world.IsDoorOpen(door));
            Assert.Equal(EBlockType.DoorWood, world.GetBlock(door + CPosition3.up).type);
            Assert.Equal(3, world.GetChest(chest).GetItem(EBlockType.IronIngot).amount);
            Assert.Equal(beds, world.bedPositions);
            Assert.Equal(flags, world.flagPositions);

            // Walking there reads the chunks met in the first run from the save.
            game.playerTransform.position = new Vector3(25.5f, 90f, 25.5f);
            // Up to 300 frames for the far chunk to load and show the ramp.
            Assert.True(Host.RunUntil(() => world.GetBlock(far)?.type == EBlockType.StoneRamp, 300));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AChunkSavedAgainIsNeverReadHalfWritten()
        {
            Start("Race", false);
            CChunk chunk = world.GetChunkByWorldPosition(Top(0, 0));
            for (int i = 0; i < 200; i++)
            {
                // Each of 200 rewrites must leave the chunk listed among the saved chunks of
                // column (0, 0).
                chunk.Save(true); // written on the save thread while the main thread reads the column, as a load does
                Assert.Contains(chunk.position, world.GetSavedChunks(new CPosition2(0, 0)).Keys);
            }
            Save();
        }

        [Fact]
        public void ARenameMovesTheSaveAndANewWorldWithATakenNameReplacesIt()
        {
            Start("Old", false);
            // 15 blocks over the top, so a generated world cannot have a StoneRamp there by
            // chance.
            CPosition3 mark = Top(4, 4) + new CPosition3(0, 15, 0);
            Place(EBlockType.StoneRamp, mark);
            Save();
            // The rename takes effect on the next save, which writes into the New folder and
            // removes the Old one.
            app.storage.SetNewWorldName("New");
            Save(); // after the move, into the new folder
            Assert.False(CStorage.WorldExistOnDisk("Old", true));
            Assert.True(File.Exists(SaveFile("New", "world.json")));

            Host.Reset(dataFolder);
            Start("New", true);
            Assert.Equal(EBlockType.StoneRamp, world.GetBlock(mark).type);

            Host.Reset(dataFolder);
            // A new world named New with seed 99 replaces the saved one, so the reload has seed 99
            // and no ramp. The ?. covers an empty cell.
            Start("New", false, 10f, 99);
            Save();
            Host.Reset(dataFolder);
            Start("New", true);
            Assert.Equal(99, world.Seed);
            Assert.NotEqual(EBlockType.StoneRamp, world.GetBlock(mark)?.type);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AVersion8SaveIsConvertedAndItsTextChunksRead()
        {
            // A world of an old version: text chunks in Gzip, no chunk size, beds, flags, statuses or generator limits.
            var old = new CSerializedWorld().Init();
            // Only world.json is written, with version 8 and chunk version 1; generation fills in
            // the rest on the first load.
            old.version = 8;
            old.chunk_version = 1;
            old.seed = 77;
            old.minWorldSize = new CPosition3(-1000, 0, -1000);
            old.maxWorldSize = new CPosition3(999, 31, 999);
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile("Old", "world.json")));
            File.WriteAllText(SaveFile("Old", "world.json"), JsonUtility.ToJson(old));
            Start("Old", true);
            CPosition3 bed = Top(2, 3) + CPosition3.up, flag = Top(6, 6) + CPosition3.up;
            Place(EBlockType.Bed, bed);
            Place(EBlockType.Flag, flag);
            string blocks = Blocks();
            Save();
            CSerializedWorld save = JsonUtility.FromJson<CSerializedWorld>(File.ReadAllText(SaveFile("Old", "world.json")));
            Assert.Equal((1, 12), (save.chunk_version, save.version)); // its chunks stay in their format, the record is of today
            // Strips the fields that version 8 lacked, so the next load must rebuild them from the
            // chunks.
            save.version = 8;
            save.chunkSize = 0;
            save.bedPositions = save.flagPositions = null;
            save.map2D_statuses = null;
            save.generatorLimits = default;
            File.WriteAllText(SaveFile("Old", "world.json"), JsonUtility.ToJson(save));

            Host.Reset(dataFolder);
            Start("Old", true);
            Assert.Equal(blocks, Blocks());
            Assert.Equal(new[] { bed }, world.bedPositions); // FixBeds, run on the main thread
            Assert.Equal(new[] { flag }, world.flagPositions);
            Assert.Equal(GeneratorStatus.Generated, world.GetChunkGeneratorStatus(CWorld.GetClosestChunkPosition(bed))); // FixGeneratorStatus
            // Each stored limit times 10: 999 becomes 9990 and 31 becomes 310.
            Assert.Equal(new SMinMax<int>(5, 64), world.generatorLimits);
            Assert.Equal(new CPosition3(9990, 310, 9990), world.MaxWorldSizeBlocks);
            CPosition3 chunk = CWorld.GetClosestChunkPosition(bed);
            // The chunk file is still gzip-compressed text, starting with '{', rather than
            // converted to a newer format.
            using (var text = new StreamReader(new GZipStream(File.OpenRead(SaveFile("Old", "map/" + chunk.x + "_" + chunk.y + "_" + chunk.z + ".chunk")), CompressionMode.Decompress)))
                Assert.Equal('{', (char)text.Read());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void GoingToTheMainMenuWaitsForTheSavesAndLeavesAtOnceWhenNoneArePending()
        {
            // A bare app with no scene, so only its thread manager and scene switching are
            // involved.
            app = Make<CCraftingDead>();
            CAsyncThread saves = app.threadManager.asyncThread;
            var writing = new ManualResetEventSlim();
            var written = new ManualResetEventSlim();
            // The first job blocks the save thread until writing is set, keeping the queue busy
            // for the first pass.
            saves.Add(writing.Wait);
            // Pass 1 runs with a job pending and pass 0 with none.
            for (int pending = 1; pending >= 0; pending--)
            {
                app.actualScene = CCraftingDead.EGameScene.InGame;
                // CGameController.GoToMainMenu's wait
                saves.QueueEmptyEventOnce += () => app.threadManager.InvokeMain(app.LoadMainMenuScene);
                saves.QueueEmptyEventOnce += written.Set;
                Host.Run(3);
                // With a job pending, three frames pass without leaving; with none, the scene is
                // already the main menu.
                Assert.Equal(pending == 0, app.actualScene == CCraftingDead.EGameScene.MainMenu);
                // Releases the blocking job on the first pass; on the second pass the event is
                // already set.
                writing.Set();
                Assert.True(written.Wait(10000));
                written.Reset();
                // One frame runs the queued main-thread load before the scene is checked.
                Host.Frame();
                Assert.Equal(CCraftingDead.EGameScene.MainMenu, app.actualScene);
            }
            Host.Frame();
            // One more frame lets Unity make the MainMenu scene the active one.
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }
    }
}
