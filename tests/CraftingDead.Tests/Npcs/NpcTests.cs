/*
 * Drives NPC behaviour end to end in a started world. Each test starts a game through the GameTest
 * base and often lays a floor with Flat and places NPCs with Npc. It then steps frames with Do's
 * typed lines or Host and checks positions, health, pool reuse, HUD state, blood particles and
 * saves. Flat and Npc share the floor height h, so Npc must come after Flat (or after h is set by
 * hand), or the NPC is placed one block over height 0. Before moves the day clock to just short of
 * a night or day change, so the change happens within the next waited frames. Every test ends by
 * asserting that the engine logged no exceptions.
 */
using System.Linq;
using CraftingDead.Player;
using CraftingDead.Tests.Players;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CraftingDead.Tests.Npcs
{
    /// <summary>
    /// The NPCs' jobs from the start: spawning, night waves, zombies, the sword, the bow, blood, chickens, saves.
    /// </summary>
    public class NpcTests : GameTest
    {
        /// <summary>
        /// Top block height of the floor column, written by Flat or directly by the hidden-chunk
        /// test, and read by Npc and the position checks; it is 0 until one of them sets it.
        /// </summary>
        private int h;

        /// <summary>
        /// Queried again on each read, so an array kept in a local (such as the night wave) is a
        /// snapshot, while later reads see NPCs that left or died.
        /// </summary>
        private CNpcBase[] Npcs => game.npcManager.GetNpcsByType<CNpcBase>(true).ToArray();
        private CDamagePlayerHandler Stats => player.damageHandler;

        /// <summary>The player in the middle of a 9 x 9 dirt floor at height h, air above it, looking ahead (+z).</summary>
        private void Flat(float pPitch = 0f)
        {
            // The floor replaces the top layer of column (0, 0)'s height across the area, and the
            // five cells above each floor cell are cleared. The z loop runs from -4 to 8, so the
            // floor reaches far enough ahead for NPCs placed as far as z 8.5.
            h = world.GetHighestBlockHeight(0, 0);
            for (int x = -4; x <= 4; x++)
                for (int z = -4; z <= 8; z++)
                {
                    world.CreateBlock(EBlockType.Dirt, new CPosition3(x, h, z), SDirectionInfo.defaultDirection, ESource.PlayerGod);
                    for (int y = 1; y < 6; y++) world.RemoveBlock(new CPosition3(x, h + y, z), ESource.PlayerGod);
                }
            // The floor's top face is at h + 1 and the body's position sits 0.9 above the feet, so
            // h + 1.9 stands the player on the floor at the centre of cell (0, 0).
            body.position = new Vector3(0.5f, h + 1.9f, 0.5f);
            body.rotation = Quaternion.identity;
            // Pitch goes on the hand picker, not the body, so the body keeps facing +z. A positive
            // angle looks down, as the bow tests use: 10 shoots low into the body and -1 aims at
            // the head.
            game.handPicker.transform.localRotation = Quaternion.Euler(pPitch, 0f, 0f);
            // Waits up to 100 frames for the edited chunks to finish updating, then two more, so
            // the test acts on the finished floor.
            Assert.True(Host.RunUntil(() => world.chunksToUpdate.Count == 0, 100));
            Host.Run(2);
        }

        /// <summary>An NPC standing on the floor pZ blocks ahead of the player.</summary>
        private CNpcBase Npc(ENpcType pType, float pZ)
        {
            // x 0.5 centres the NPC on the player's column and y h + 1 puts its feet on the floor
            // top; pZ alone sets the distance ahead.
            CNpcBase npc = game.npcManager.GenerateNPC(pType, new Vector3(0.5f, h + 1, pZ), false, false);
            Assert.NotNull(npc);
            return npc;
        }

        /// <summary>Sets the clock a moment before 9 pm (pNight) or 7 am, as a loaded world sets it.</summary>
        private void Before(bool pNight)
        {
            CDayController day = game.dayController;
            // Keeps the day count and planned actions, and sets only the time. For example, with a
            // 2400-second day, a night start gives 2400 × 21 / 24 − 0.01 = 2099.99, so the 9 pm
            // change falls in the next frames.
            day.Init(day.totalSeconds * (pNight ? 21 : 7) / 24 - 0.01f, pNight, day.dayCount, day.plannedActions);
        }

        [Fact]
        public void NpcsSpawnAroundThePlayerAfterTheWorldIsGeneratedButNotInTheFirstSeconds()
        {
            Start();
            // No NPC may appear in the first 240 waits; the hidden-chunk test relies on this when
            // it counts saved NPCs after a shorter wait.
            Do("wait 240");
            Assert.Empty(Npcs);
            Do("wait 900");
            Assert.NotEmpty(Npcs);
            // A block half a unit under each NPC's position means it stands on ground; flying NPCs
            // are exempt.
            Assert.All(Npcs, n => Assert.True(world.GetBlock((CPosition3)(n.transform.position - Vector3.up * 0.5f)) != null || n.typeOfMove == EMovingType.Flying));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AtNightAWaveOfZombiesComesOnTheGroundAndByDayTheyLeave()
        {
            Start();
            Before(true);
            Do("wait 2");
            // Kept as a snapshot so the whole wave can be checked while later reads of Npcs see it
            // leave.
            CNpcBase[] wave = Npcs;
            Assert.NotEmpty(wave);
            Assert.All(wave, n => Assert.Equal(ENpcType.Zombie, n.typeOfNpc));
            Assert.All(wave, n => Assert.NotNull(world.GetBlock((CPosition3)(n.transform.position - Vector3.up * 0.5f)))); // on the ground
            // Moving the clock to just before morning is the day change that must clear every
            // zombie within two waits.
            Before(false);
            Do("wait 2");
            Assert.Empty(Npcs);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AZombieWalksToThePlayerAndHurtsHim()
        {
            Start();
            Flat();
            // Six blocks away, so the zombie needs time to walk in before it can hit.
            CNpcBase zombie = Npc(ENpcType.Zombie, 6.5f);
            Stats.UpdateFood(0); // no regeneration
            Do("wait 20");
            // After 20 waits the zombie has moved closer but not yet hit; after 60 more it has
            // made exactly one hit of 10 and is within 2 blocks.
            Assert.Equal((short)100, Stats.Health);
            Assert.True(zombie.transform.position.z < 6f);
            Do("wait 60");
            Assert.Equal((short)90, Stats.Health);
            Assert.True(zombie.transform.position.z < 2f);
            // The pain overlay's image alpha above zero shows that the hit reached the HUD.
            Assert.True(game.hudMenu.GetComponentsInChildren<CPainHUD>().Single().GetComponent<Image>().color.a > 0f);

            game.handPicker.InfoPlayerManager.PulseHealth(); // as hunger's hits pulse the heart
            Do("wait 15");
            // After a heart pulse, the Health element's scale is back to one within 15 waits.
            Assert.Equal(Vector3.one, game.hudMenu.GetComponentsInChildren<Transform>().Single(t => t.name == "Health").localScale);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheSwordKillsAZombieInTwoHitsAndItGoesBackToThePool()
        {
            Start(CCraftingDead.EGameMode.CreativeMode);
            Flat();
            CNpcBase zombie = Npc(ENpcType.Zombie, 2f);
            // Paused so that it stays 2 blocks ahead, inside the sword's reach, and takes both
            // swings where it stands.
            zombie.Pause(true);
            Do("click CBottomBarManager.ItemClick 5", "mouse 0 15"); // the sword, one swing
            // One swing takes 20 of the zombie's 40, so the second swing kills it.
            Assert.Equal((short)20, zombie.damageHandler.Health);
            Assert.Contains("HealthSlider/text: 20 / 40", Do("screen")); // the target's health bar
            Do("mouse 0 15");
            Assert.False(zombie.alive);
            // The target health bar shown after the first hit is hidden once the target dies.
            Assert.False(player.targetHealthSlider.gameObject.activeSelf);
            // After 70 waits the dead zombie is out of the NPC list and deactivated. The next
            // Zombie from GenerateNPC is then the same instance, reused from the pool.
            Do("wait 70");
            Assert.Empty(Npcs);
            Assert.False(zombie.gameObject.activeSelf);
            Assert.Same(zombie, Npc(ENpcType.Zombie, 3f)); // the pool's copy again
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnArrowSticksInTheBodyAHeadShotKillsAndOneBouncesOffTheBody()
        {
            Start(CCraftingDead.EGameMode.CreativeMode);
            Flat(10f);
            CNpcBase zombie = Npc(ENpcType.Zombie, 5.5f);
            zombie.Pause(true);
            // Slot 6 is the bow; 30 frames of the held button draw it, and the 10-degree pitch
            // sends the arrow into the body.
            Do("click CBottomBarManager.ItemClick 6", "mouse 0 30", "wait 10"); // the bow, drawn and shot low
            // The body shot takes 15 of 40, leaving 25; the arrow is then kinematic and parented
            // under the zombie.
            Assert.Equal((short)25, zombie.damageHandler.Health);
            CGameObjectArrow arrow = zombie.GetComponentsInChildren<CGameObjectArrow>().Single();
            Assert.True(arrow.body.isKinematic); // stuck

            // Raising the aim to -1 degrees sends the next arrow at the head. That hit is 45, more
            // than the 25 left, so it kills.
            game.handPicker.transform.localRotation = Quaternion.Euler(-1f, 0f, 0f);
            Do("mouse 0 30", "wait 10");
            Assert.False(zombie.alive); // 45 at the head
            // A third shot at the dead body must give exactly one free arrow that moves back
            // toward the player (−z).
            Do("mouse 0 30", "wait 2");
            Assert.Single(Object.FindObjectsOfType<CGameObjectArrow>(), a => !a.body.isKinematic && a.body.velocity.z < 0f); // back off the body
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnArrowHitsAZombieThatStepsIntoItsWay()
        {
            Start(CCraftingDead.EGameMode.CreativeMode);
            // Aimed slightly up at head height. The zombie at 8.5 is not paused, and the 16 waits
            // before the shot let it walk closer.
            Flat(-3f);
            CNpcBase zombie = Npc(ENpcType.Zombie, 8.5f);
            // Shot at the head of the zombie walking at the player: the arrow's ray for a step ends just short of its face, and it steps forward in that step.
            Do("click CBottomBarManager.ItemClick 6", "wait 16", "mouse 0 30", "wait 10");
            Assert.False(zombie.alive);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void BloodShowsWhereAnArrowHitsOnlyWithBloodOnInTheOptions()
        {
            Start(CCraftingDead.EGameMode.CreativeMode);
            Flat(10f);
            // Paused in place so that each arrow hits the same spot on the body.
            Npc(ENpcType.Zombie, 5.5f).Pause(true);
            Assert.True(CCraftingDead.Instance.settings.BloodEnabled); // on at first
            Do("click CBottomBarManager.ItemClick 6", "mouse 0 30", "wait 5");
            // Blood particles exist just after a hit and are gone 200 waits later.
            Assert.NotEmpty(Object.FindObjectsOfType<CBloodParticlePoolId>());
            Do("wait 200");
            Assert.Empty(Object.FindObjectsOfType<CBloodParticlePoolId>());

            // Opens the pause menu, turns blood off in the options, returns to the game and fires
            // a second arrow.
            Do("key Escape", "wait 2", "click CUIPausaMenu.ButtonOptionsMenuAction", "click CUIOptionsMenu.ToggleBloodEnabled", "click CUIOptionsMenu.ButtonBack",
                "click CUIPausaMenu.ButtonBackToGameAction", "mouse 0 30", "wait 5");
            Assert.False(CCraftingDead.Instance.settings.BloodEnabled);
            // Two arrows in the one zombie prove that the second shot hit, yet no blood particle
            // exists.
            Assert.Equal(2, game.npcManager.GetNpcsByType<CNpcBase>(true).Single().GetComponentsInChildren<CGameObjectArrow>().Length);
            Assert.Empty(Object.FindObjectsOfType<CBloodParticlePoolId>());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AChickenWandersAndLaysAnEggAtDayStartThatThePlayerCollects()
        {
            Start();
            Flat(35f);
            CNpcBase chicken = Npc(ENpcType.Chicken, 3.5f);
            // Set writes the chicken's eggProbability field, making the egg at the day change
            // certain rather than random.
            chicken.Set("eggProbability", 1f);
            Vector3 start = chicken.transform.position;
            // Over 300 waits the chicken must have moved from where it was placed.
            Do("wait 300");
            Assert.NotEqual(start, chicken.transform.position);

            // Paused through night and morning so that it does not wander away from the cell the
            // egg check uses.
            chicken.Pause(true);
            Before(true);
            Do("wait 2");
            // Put back at z 3.5 facing +z, so the cell behind it is z 2, where the egg must
            // appear.
            chicken.transform.position = new Vector3(0.5f, h + 1, 3.5f);
            chicken.transform.rotation = Quaternion.identity;
            Before(false);
            Do("wait 2");
            Assert.Equal(EBlockType.Egg, world.GetBlock(new CPosition3(0, h + 1, 2)).type); // behind it
            // Breaking the egg ahead collects it. The survival start holds 2 eggs, as the eating
            // test in the player tests shows (one eaten leaves 1), so 2 + 1 = 3.
            Do("mouse 0 5");
            Assert.Equal(3, player.GetAmountItem(EBlockType.Egg));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ASpawnThatLooksForItsGroundStandsOnItUnderATreesCrown()
        {
            Start();
            Flat();
            // Leaves at h + 4, three cells over the floor top and directly under the spawn point
            // at (3.5, h + 5, 3.5).
            world.CreateBlock(EBlockType.Leaves, new CPosition3(3, h + 4, 3), SDirectionInfo.defaultDirection, ESource.PlayerGod);
            Do("wait 2");
            // The last flag asks the spawn to look for its ground; the test expects the zombie to
            // end on the floor top at h + 1 and not directly below the leaves.
            CNpcBase zombie = game.npcManager.GenerateNPC(ENpcType.Zombie, new Vector3(3.5f, h + 5, 3.5f), false, true, true);
            Assert.Equal(h + 1, zombie.transform.position.y); // not under the leaves, where it met them and was refused

            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ABeeRisingOverItsHeightTurnsDownAndKeepsOnAhead()
        {
            Start();
            Flat();
            CNpcBase bee = Npc(ENpcType.Bee, 3.5f);
            // Lifted 25 above the floor, over the bee's limit and away from anything the player
            // could reach.
            bee.transform.position += Vector3.up * 25f; // over its maxHeight (20), out of the player's reach
            bee.transform.rotation = Quaternion.Euler(-30f, 0f, 0f); // up and ahead (+z)
            // Walking applies the bee's own movement. One wait later its velocity must point down
            // while still forward (+z).
            bee.SetMovingState(EMovingState.Walking);
            Do("wait 1");
            Assert.True(bee.velocity.y < 0f && bee.velocity.z > 0f, bee.velocity.ToString());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnNpcSpawnedInAHiddenChunkComesToLifeWhenItIsShownAndIsSaved()
        {
            Start();
            // Height of column (4, 4) is read while the middle is still loaded; it is used later
            // to place the chicken there.
            h = world.GetHighestBlockHeight(4, 4);
            // Moving 200 blocks east until column 204 has a height hides the chunks around the
            // middle.
            body.position += new Vector3(200f, 0f, 0f);
            Assert.True(Host.RunUntil(() => world.GetHighestBlockHeight(204, 0) >= 0, 600));
            // Spawned in a hidden chunk, the chicken stays inactive until its chunk is shown
            // again.
            CNpcBase chicken = game.npcManager.GenerateNPC(ENpcType.Chicken, new Vector3(4.5f, h + 1, 4.5f), false, false);
            Assert.False(chicken.isActive); // the middle is hidden: it waits for its chunk
            // Returning over the middle shows the chunk. 30 waits are fewer than the 240 in which
            // no NPC spawns, so the one saved NPC is this chicken.
            body.position = new Vector3(0.5f, world.GetHighestBlockHeight(0, 0) + 2, 0.5f);
            Do("wait 30");
            Assert.True(chicken.isActive);
            Assert.Single(game.npcManager.Save().npcs);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void NpcsAreSavedWithTheWorldAndComeBackOnLoadAndABeeComesThereFarFromTheMiddle()
        {
            Start();
            body.position += new Vector3(200f, 0f, 0f);
            Assert.True(Host.RunUntil(() => world.GetHighestBlockHeight(204, 0) >= 0, 600));
            // Placed on top of column 204, where the player now is, so it stays active.
            CNpcBase chicken = game.npcManager.GenerateNPC(ENpcType.Chicken, new Vector3(204.5f, world.GetHighestBlockHeight(204, 0) + 1, 0.5f), false, false);
            // A hit of 3; after the reload the chicken must have 7 health left.
            chicken.GetDamage(new DamageInfo(3, EWeaponType.Sword, 0));
            chicken.Pause(true);
            Vector3 where = chicken.transform.position;
            // Leaving to the main menu writes the save; the next run reads it.
            Do("key Escape", "wait 1", "click CUIPausaMenu.ButtonBackToMainMenuAction");
            Assert.True(Host.RunUntil(() => !CraftingDead.Player.Game.Running, 600)); // the scene leaves once the save thread is done

            // The same data folder keeps the saves. The game, world and instance are new, so the
            // fields are read again.
            Host.Reset(dataFolder);
            CraftingDead.Player.Game.Start("Test", true, CCraftingDead.EGameMode.SurvivalMode);
            game = CGameController.Instance;
            world = game.world;
            Assert.True(Host.RunUntil(() => !game.loadingScreen.gameObject.activeSelf, 600));
            CNpcBase back = Npcs.Single();
            Assert.Equal(ENpcType.Chicken, back.typeOfNpc);
            Assert.Equal((short)7, back.damageHandler.Health);
            // Only x and z are compared, to one decimal place; y is not checked.
            Assert.Equal(where.x, back.transform.position.x, 1);
            Assert.Equal(where.z, back.transform.position.z, 1);

            // The world's middle is not loaded now: a bee's check for ground is on its own column (not on 20, its chunk's index).
            Assert.Equal(-1, world.GetHighestBlockHeight(20, 0));
            // The bee spawns three blocks above column 205 while the middle is unloaded, and it
            // must be active at once.
            CNpcBase bee = game.npcManager.GenerateNPC(ENpcType.Bee, new Vector3(205.5f, world.GetHighestBlockHeight(205, 0) + 3, 0.5f), false, false);
            Assert.True(bee.isActive);
            Assert.Empty(Host.Exceptions);
        }
    }
}
