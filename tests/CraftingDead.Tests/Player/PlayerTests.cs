/*
 * Checks the player's side of play in a started world: walking, looking and jumping from typed
 * axis lines, mining and placing with the hand, turning held blocks, doors, beds, spikes, hunger
 * and regeneration, death and respawn, falls, and the damage handler on its own. Flat stores the
 * floor height h and lays a 5 x 5 floor. P, At, Amount and Health then read positions, blocks,
 * inventory and stats relative to it. Hunger and regeneration come from calling GetDayAction's
 * delegates directly instead of waiting on the clock, so each call is exactly one tick. The last
 * test builds a CDamagePlayerHandler without any world.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CraftingDead.Tests.Players
{
    /// <summary>
    /// The player's jobs from the start: moving, the hand's blocks, doors, spikes, food, death and respawn.
    /// </summary>
    public class PlayerTests : GameTest
    {
        /// <summary>
        /// Set by Flat; P adds it to y, so y 0 is the floor layer and y 1 the first air layer above
        /// it.
        /// </summary>
        private int h;

        private CPosition3 P(int x, int y, int z) => new CPosition3(x, h + y, z);
        private CBlock At(int x, int y, int z) => world.GetBlock(P(x, y, z));
        private int Amount(EBlockType pType) => player.GetAmountItem(pType);
        private CDamagePlayerHandler Stats => player.damageHandler;
        /// <summary>
        /// Builds text such as "100 health, 80 food", so one string comparison checks both stats.
        /// </summary>
        private string Health => Stats.Health + " health, " + Stats.Food + " food";

        /// <summary>The player in the middle of a 5 x 5 dirt floor at height h, air above it; looking ahead and down.</summary>
        private void Flat(float pPitch = 60f)
        {
            // Same floor as in the NPC tests, but 5 x 5. The default 60-degree pitch makes the
            // hand's ray meet the floor cell just ahead, (0, 0, 1).
            h = world.GetHighestBlockHeight(0, 0);
            for (int x = -2; x <= 2; x++)
                for (int z = -2; z <= 2; z++)
                {
                    world.CreateBlock(EBlockType.Dirt, P(x, 0, z), SDirectionInfo.defaultDirection, ESource.PlayerGod);
                    for (int y = 1; y < 6; y++) world.RemoveBlock(P(x, y, z), ESource.PlayerGod);
                }
            // h + 1.9 puts the feet on the floor top at h + 1.
            body.position = new Vector3(0.5f, h + 1.9f, 0.5f);
            body.rotation = Quaternion.identity;
            game.handPicker.transform.localRotation = Quaternion.Euler(pPitch, 0f, 0f);
            Assert.True(Host.RunUntil(() => world.chunksToUpdate.Count == 0, 100));
            Host.Run(2);
        }

        [Fact]
        public void WalksLooksAndJumpsOnTheGroundButNotWhilePaused()
        {
            Start();
            Vector3 start = body.position;
            // 30 frames of full forward input must cover 5 blocks, so 6 frames cover 1.
            Do("axis Vertical 1 30");
            Assert.Equal(start.z + 5f, body.position.z, 1); // 5 m/s ahead (+z)
            Do("wait 30");
            Assert.True(body.GetComponent<CharacterController>().isGrounded);
            float ground = body.position.y;
            // The feet, 0.9 below the position, must be at a whole height within 2 decimals,
            // meaning they rest on a block's top.
            Assert.Equal(ground - 0.9f, Mathf.Round(ground - 0.9f), 2); // the feet on a block

            Do("axis \"Mouse X\" 3.6", "axis \"Mouse Y\" -10"); // 3.6 x 25 degrees right; far down, held at 90
            Assert.Equal(90f, body.eulerAngles.y, 1);
            Assert.Equal(90f, game.handPicker.transform.localEulerAngles.x, 1);
            // After the 90-degree turn, forward is +x: 6 frames at the 5-per-30 rate give 1 block.
            Do("axis Vertical 1 6");
            Assert.Equal(start.x + 1f, body.position.x, 1);

            // Within 8 waits of a jump the body rises more than a block; 40 more waits bring it
            // back to the ground height.
            Do("key Space", "wait 8");
            Assert.True(body.position.y > ground + 1f);
            Do("wait 40");
            Assert.Equal(ground, body.position.y, 1);

            Do("key Escape"); // the pause menu
            Vector3 paused = body.position;
            Do("axis Vertical 1 10");
            // While the pause menu is open, movement input changes nothing.
            Assert.Equal(paused, body.position);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ABrokenBlockGoesIntoTheInventoryWithThePopupAndIsPlacedFromTheBarButNotWhereThePlayerStands()
        {
            Start();
            Flat();
            // At 60 degrees the ray hits floor cell (0, 0, 1); 20 frames of holding damage it, and
            // 12 more break it.
            Do("mouse 0 20");
            Assert.True(At(0, 0, 1).health < 20); // a hit each 0.1 s by the hand (2)
            Do("mouse 0 12");
            Assert.Null(At(0, 0, 1));
            Assert.Equal(1, Amount(EBlockType.Dirt));
            // The pickup popup's text shows the single dirt gained.
            Assert.Contains("Picked/Item0/itemText: +1", Do("screen"));

            // Puts the dirt in bar slot 2 through the inventory; the last click prints nothing, so
            // Do returns null.
            Assert.Null(Do("click CBottomBarManager.ItemClick 2", "click CBottomBarManager.ItemInventoryClick", "click CInventoryItemComponent.Select ItemDirt",
                "click CCrossMenuManager.ButtonBackToGameAction"));
            Assert.Equal(EBlockType.Dirt, game.handPicker.HandedBlock);
            Do("mouse 1", "wait 2");
            Assert.Equal(EBlockType.Dirt, At(0, 0, 1).type); // the hole filled from the face below
            // Placing uses up the single dirt from the inventory.
            Assert.Equal(0, Amount(EBlockType.Dirt));

            Do("click CBottomBarManager.ItemClick 0");
            // Looking straight down aims the placement at (0, 1, 0), the cell the player stands
            // in. The survival start's 4 wood must stay in the inventory.
            game.handPicker.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
            Do("mouse 1", "wait 2");
            Assert.Null(At(0, 1, 0)); // refused: the player stands there
            Assert.Equal(4, Amount(EBlockType.Wood));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void UsingUpTheLastPieceOfAnotherBarItemKeepsTheHeldOne()
        {
            Start();
            // Crafts a table through the menus with bar slot 1 selected.
            Do("click CBottomBarManager.ItemClick 1", "click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.CraftClick",
                "click CCraftingManager.CraftingMenuClick 1", "click CCraftingItemComponent.Select ItemCraftingTable",
                "click CCraftingManager.CraftingButtonClick", "click CCrossMenuManager.ButtonBackToGameAction");
            Assert.Equal(0, Amount(EBlockType.Wood)); // slot 0's last wood went into the table
            Assert.Equal(EBlockType.Egg, game.handPicker.HandedBlock); // slot 1, still selected
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void RotatingTheHeldBlockTurnsTheBlockPlacedAndWeaponsShowTheirModel()
        {
            Start(CCraftingDead.EGameMode.CreativeMode);
            Flat();
            Do("click CBottomBarManager.ItemClick 2"); // wood
            // The hand shows one mesh. Its vertices array is read as a copy before turning, for
            // the comparison after.
            Mesh hand = game.handPicker.GetComponentsInChildren<MeshFilter>().Single().sharedMesh;
            Vector3[] before = hand.vertices;
            Do("click CPlayerManager.SwitchAxisMode True", "click CPlayerManager.SwitchAxisMode True");
            // 24 vertices are six faces of four, a whole cube. The two axis switches change their
            // positions.
            Assert.Equal(24, hand.vertexCount); // the block in the hand, turned
            Assert.NotEqual(before, hand.vertices);
            // Placed at (0, 1, 1), the cell over the floor ahead; it keeps the turned direction
            // and the 180-degree X rotation.
            Do("mouse 1", "wait 2");
            SDirectionInfo turned = At(0, 1, 1).directions;
            Assert.Equal("Wood Front R180", At(0, 1, 1).type + " " + turned.blockDirection + " " + turned.blockRotationX);

            // The door ignores the axis switch for direction. With the body turned to +x it goes
            // to (1, 1, 0) and faces Right.
            Do("click CBottomBarManager.ItemClick 4", "click CPlayerManager.SwitchAxisMode True"); // a door turns by its facing
            body.rotation = Quaternion.Euler(0f, 90f, 0f);
            Do("mouse 1", "wait 2");
            Assert.Equal("DoorWood Right", At(1, 1, 0).type + " " + At(1, 1, 0).directions.blockDirection);

            // Found including inactive objects, because the controller is hidden while a block is
            // held.
            CWeaponController weapons = game.handItemController.GetComponentsInChildren<CWeaponController>(true).Single();
            Do("click CBottomBarManager.ItemClick 5");
            Assert.True(weapons.GetComponentsInChildren<CWeapon>().Single().gameObject.activeInHierarchy); // the sword
            // Choosing the bow and then wood in slot 0 must hide the weapon controller.
            Do("click CBottomBarManager.ItemClick 6", "click CBottomBarManager.ItemClick 0");
            Assert.False(weapons.gameObject.activeInHierarchy);
            Assert.Empty(Host.Exceptions);
        }
    
        [Fact]
        public void TheUseButtonOpensAndClosesADoor()
        {
            Start(CCraftingDead.EGameMode.CreativeMode);
            Flat();
            // The door goes to (0, 1, 1) and fills (0, 2, 1) as well.
            Do("click CBottomBarManager.ItemClick 4", "mouse 1", "wait 2");
            CPosition3 door = At(0, 1, 1).globalPosition;
            Assert.Equal(EBlockType.DoorWood, At(0, 2, 1).type); // both of its cells
            // The door's chunk holds exactly one BoxCollider, the door model's, which blocks the
            // way while the door is shut.
            BoxCollider model = world.GetChunkByWorldPosition(door).GetComponentsInChildren<BoxCollider>().Single();
            // The same button used on the placed door opens it, and a second use shuts it again.
            Do("mouse 1", "wait 2");
            Assert.True(world.IsDoorOpen(door));
            Assert.False(model.enabled); // the way is free
            Do("mouse 1", "wait 2");
            Assert.False(world.IsDoorOpen(door));
            Assert.True(model.enabled);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ABedWhoseOtherCellIsTakenOrWhereThePlayerStandsIsRefused()
        {
            Start();
            Flat();
            // Wood in the cell where the bed's other cell would go when placed at (0, 1, 1).
            world.CreateBlock(EBlockType.Wood, P(0, 1, 2), SDirectionInfo.defaultDirection, ESource.PlayerGod); // where its foot goes
            player.AddItem(EBlockType.Bed, 1, false);
            // The first placement is refused because the bed's other cell is taken, so the wood
            // stays.
            Do("click CBottomBarManager.ItemClick 2", "click CBottomBarManager.ItemInventoryClick", "click CInventoryItemComponent.Select ItemBed",
                "click CCrossMenuManager.ButtonBackToGameAction", "mouse 1", "wait 2");
            Assert.Equal(EBlockType.Wood, At(0, 1, 2).type);
            // Two axis switches point the bed's other cell at (0, 0 + 1, 0), where the player
            // stands. That is refused too, and the bed stays in the inventory.
            Do("click CPlayerManager.SwitchAxisMode True", "click CPlayerManager.SwitchAxisMode True", "mouse 1", "wait 2"); // its foot toward the player
            Assert.Null(At(0, 1, 1));
            Assert.Equal(1, Amount(EBlockType.Bed));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void SpikesHurtWhoWalksIntoThemOnceASecondAndThePainShows()
        {
            Start();
            Flat();
            // Spikes in the cell directly ahead, so walking forward runs into them.
            world.CreateBlock(EBlockType.Spikes, P(0, 1, 1), SDirectionInfo.defaultDirection, ESource.PlayerGod);
            Stats.UpdateFood(0); // no regeneration
            // The first contact costs 10 health.
            Do("wait 2", "axis Vertical 1 10");
            Assert.Equal((short)90, Stats.Health);
            Assert.Equal((short)29, At(0, 1, 1).health); // the player hurts them back
            Assert.True(game.hudMenu.GetComponentsInChildren<CPainHUD>().Single().GetComponent<Image>().color.a > 0f);
            // Walking into them again within the same second costs nothing.
            Do("axis Vertical 1 10");
            Assert.Equal((short)90, Stats.Health);
            // After 30 waits a new contact costs another 10, taking health from 90 to 80.
            Do("wait 30", "axis Vertical 1 10");
            Assert.Equal((short)80, Stats.Health);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void HungerTakesFoodThenHealthRegenerationCostsFoodAndEatingGivesIt()
        {
            Start();
            // 2 food: two hunger ticks take it to 0, and the third takes health instead, 100 to
            // 99.
            Stats.UpdateFood(2);
            game.GetDayAction(CGameController.EDayAction.DecreaseFoodHealth)();
            Assert.Equal("100 health, 1 food", Health);
            game.GetDayAction(CGameController.EDayAction.DecreaseFoodHealth)();
            game.GetDayAction(CGameController.EDayAction.DecreaseFoodHealth)();
            Assert.Equal("99 health, 0 food", Health); // no food: health goes
            // With 0 food, regeneration gives nothing.
            game.GetDayAction(CGameController.EDayAction.RegenerationHealth)();
            Assert.Equal((short)99, Stats.Health); // nothing to regenerate from

            // Eating one of the 2 starting eggs gives 5 food and leaves 1 egg; the food HUD shows
            // the new value.
            Do("click CBottomBarManager.ItemClick 1", "mouse 1"); // an egg
            Assert.Equal("99 health, 5 food", Health);
            Assert.Equal(1, Amount(EBlockType.Egg));
            Assert.Contains("Food/Value: 5", Do("screen"));
            // Regeneration with food: +1 health, taking 99 to 100, costs 1 food, taking 5 to 4.
            game.GetDayAction(CGameController.EDayAction.RegenerationHealth)();
            Assert.Equal("100 health, 4 food", Health);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void DeathOpensItsMenuAndTheRespawnIsAtTheLastBedWithHalfTheInventory()
        {
            Start();
            Flat();
            world.CreateBlock(EBlockType.Bed, P(1, 1, -1), SDirectionInfo.defaultDirection, ESource.PlayerGod); // and (1, 1, 0)
            // With 0 food and 1 health, a single hunger tick takes the last point.
            Stats.UpdateFood(0);
            Stats.UpdateHealth(1);
            game.GetDayAction(CGameController.EDayAction.DecreaseFoodHealth)(); // starved
            Assert.True(player.dead);
            // One wait is enough for the death menu to show its title.
            Assert.Contains("InGame_Death/Title: You died", Do("wait 1", "screen"));

            Do("click CUIDeathMenu.ButtonRespawnAction");
            // Respawning loads the player again; the game stays paused until that is done.
            Assert.True(Host.RunUntil(() => !game.paused, 600));
            Do("wait 10");
            // The bed cell's top is at h + 2, and the body sits 0.9 above it: h + 2.9.
            Assert.Equal(0f, Vector3.Distance(new Vector3(1f, h + 2.9f, -1f), body.position), 1); // on the bed
            // Respawn restores full health and sets food to 80.
            Assert.Equal("100 health, 80 food", Health);
            // Of the two kinds the survival start holds, wood and eggs, exactly one is kept.
            Assert.Equal(1, new[] { Amount(EBlockType.Wood), Amount(EBlockType.Egg) }.Count(n => n > 0)); // of two kinds
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void FallingBelowTheWorldComesBackUpAndAHighFallHurts()
        {
            Start();
            Flat();
            // Below the world; within 20 waits the player must be back on the column's top with no
            // damage.
            body.position = new Vector3(0.5f, -3f, 0.5f);
            Do("wait 20");
            Assert.Equal(h + 1.9f, body.position.y, 1); // on the top block of the column
            Assert.Equal((short)100, Stats.Health);

            Stats.UpdateFood(0); // no regeneration
            body.position = new Vector3(0.5f, h + 13.9f, 0.5f); // 12 blocks: 9 too many, 5 health each
            Do("wait 60");
            Assert.Equal(h + 1.9f, body.position.y, 1);
            Assert.Equal((short)55, Stats.Health); // (11.97 - 3) x 5 = 44.85, rounded to 45
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ThePlayersHandlerReducesHitsByArmourClampsAndDiesOnlyInTheSurvivalGame()
        {
            // Health starts at 100 (a 10 hit leaves 98) and armour at 80; the final false makes it
            // a survival handler, unlike the creative one below.
            var stats = new CDamagePlayerHandler(80, 100, 100, 80, false);
            stats.Damage(new DamageInfo(10, EWeaponType.Sword, 0));
            Assert.Equal((short)98, stats.Health); // 80 % armour stops 8 of 10
            // Damage given as a bare number skips armour: 98 − 10 = 88.
            stats.Damage(10);
            Assert.Equal((short)88, stats.Health); // plain damage (hunger, a fall) is not armoured
            // Every stat is clamped into 0 to 100: 500 becomes 100, −5 becomes 0, and 150 becomes
            // 100.
            stats.UpdateHealth(500);
            stats.UpdateFood(-5);
            stats.UpdateArmor(150);
            Assert.Equal("100 0 100", stats.Health + " " + stats.Food + " " + stats.Armor);
            Assert.True(stats.Alive && !stats.Dead);
            stats.Damage(1000);
            Assert.Equal("0 True False", stats.Health + " " + stats.Dead + " " + stats.Alive);

            // In the creative handler a lethal hit stops health at 1, so it never dies.
            var creative = new CDamagePlayerHandler(80, 100, 100, 0, true);
            creative.Damage(1000);
            Assert.Equal("1 False True", creative.Health + " " + creative.Dead + " " + creative.Alive);
        }
    }
}
