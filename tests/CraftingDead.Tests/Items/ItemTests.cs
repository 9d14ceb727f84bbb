/*
 * Plays the item menus of a started game through clicks, key presses and waits, then checks the
 * screen dump, the player's item counts and the world's blocks. Helpers lay a flat dirt floor,
 * place a block from a bar slot, set up a furnace and queue a smelt, each by handing Do a list of
 * commands that it runs in order. Crafting, smelting, chest storage, armour, death and creative
 * mode are each played from a fresh start, and the constructor keeps enemies from being generated.
 * Each test ends by checking that no exception was logged.
 */
using System.Linq;
using CraftingDead.Tests.Players;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.Items
{
    /// <summary>
    /// The item menus from the start: the cross menu and its tabs, the bottom bar, crafting, smelting, the chest and armour.
    /// </summary>
    public class ItemTests : GameTest
    {
        /// <summary>
        /// Height of the floor laid by Flat. Blocks placed after it are looked for at (0, h + 1,
        /// 1), the block ahead of the player.
        /// </summary>
        private int h;

        public ItemTests()
        {
            CConfigDebug.Instance.noGenerateEnemies = true; // no NPCs wander into the menus' minutes of play
        }

        private int Amount(EBlockType pType) => player.GetAmountItem(pType);
        /// <summary>
        /// Each read runs the screen command afresh, so two reads can differ after a click.
        /// </summary>
        private string Screen => Do("screen");

        /// <summary>The player on a dirt floor at height h, looking ahead and down at the block before him.</summary>
        private void Flat()
        {
            // The pad sits on the highest block of column (0, 0). A 5 by 5 square of dirt, from -2
            // to 2 on x and z, is laid at h, and the five blocks above each are cleared so nothing
            // stands in the way of a placed block.
            h = world.GetHighestBlockHeight(0, 0);
            for (int x = -2; x <= 2; x++)
                for (int z = -2; z <= 2; z++)
                {
                    world.CreateBlock(EBlockType.Dirt, new CPosition3(x, h, z), SDirectionInfo.defaultDirection, ESource.PlayerGod);
                    for (int y = 1; y < 6; y++) world.RemoveBlock(new CPosition3(x, h + y, z), ESource.PlayerGod);
                }
            // The body is centred on column (0, 0) at h + 1.9, facing +z, and the hand picker is
            // pitched 60 degrees down toward the floor ahead, so a placed block lands at (0, h +
            // 1, 1).
            body.position = new Vector3(0.5f, h + 1.9f, 0.5f);
            body.rotation = Quaternion.identity;
            game.handPicker.transform.localRotation = Quaternion.Euler(60f, 0f, 0f);
            // The chunk rebuilds caused by the edits must drain within 100 steps, and two more
            // steps let the scene settle.
            Assert.True(Host.RunUntil(() => world.chunksToUpdate.Count == 0, 100));
            Host.Run(2);
        }

        /// <summary>Takes pType from the inventory tab into bar slot pSlot, closes the menu and places it ahead.</summary>
        private void Place(EBlockType pType, int pSlot)
        {
            // With the inventory tab open, clicking slot pSlot and then the item fills that slot.
            // Back in game, mouse 1 places the item and two waits let the block appear. A null
            // result means every command was accepted.
            Assert.Null(Do("click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.BlockClick", "click CBottomBarManager.ItemClick " + pSlot,
                "click CInventoryItemComponent.Select Item" + pType, "click CCrossMenuManager.ButtonBackToGameAction", "mouse 1", "wait 2"));
        }

        private bool Shown(Component pTab) => pTab.gameObject.activeSelf;

        [Fact]
        public void TheBarOpensTheCrossMenuWhoseTabsShowOneAtATime()
        {
            Start();
            // The bar's inventory click opens the cross menu on its inventory tab.
            Do("click CBottomBarManager.ItemInventoryClick");
            Assert.True(game.crossMenu.gameObject.activeSelf && game.crossMenu.IsInventoryOpen);
            Do("click CCrossMenuManager.CraftClick");
            Assert.True(Shown(game.crossMenu.GetCraftManager()) && !Shown(game.crossMenu.GetBlockManager()));
            Assert.False(game.bottomBar.gameObject.activeSelf); // the bar shows with the inventory tab only
            Do("click CCrossMenuManager.MeltingClick");
            // The smelting tab lists the iron ingot with an energy figure of 10.
            Assert.Contains("Melting/Table/ItemIronIngot/energyAmountText: 10", Screen);
            Do("click CCrossMenuManager.ArmorClick");
            Assert.Contains("Armor/armorText: Armor:0 %", Screen);
            Do("click CCrossMenuManager.BlockClick");
            // Going back to the inventory tab hides the other tabs again and brings the bar back.
            Assert.True(Shown(game.crossMenu.GetBlockManager()) && !Shown(game.crossMenu.GetArmorManager()) && game.bottomBar.gameObject.activeSelf);
            Do("click CCrossMenuManager.ButtonBackToGameAction");
            Assert.False(game.crossMenu.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnItemGoesFromTheBarIntoTheInventoryAndBack()
        {
            Start();
            // The start holds four wood in slot 0. Clicking that slot with the inventory open
            // moves the whole stack into the inventory and empties the slot.
            Do("click CBottomBarManager.ItemInventoryClick", "click CBottomBarManager.ItemClick 0"); // the wood leaves the bar
            Assert.Contains("Inventory/Table/ItemWood/itemAmountText: 4", Screen);
            Assert.Equal(EBlockType.None, game.bottomBar.BackpackItems[0]);
            // Clicking an empty slot and then an inventory item fills the slot with the full stack
            // and drops the item from the inventory list.
            Do("click CBottomBarManager.ItemClick 3", "click CInventoryItemComponent.Select ItemWood");
            Assert.Equal(EBlockType.Wood, game.bottomBar.BackpackItems[3]);
            string screen = Screen;
            Assert.Contains("BottomBar/ItemClick3/Count: 4", screen);
            Assert.DoesNotContain("ItemWood", screen);
            Do("click CCrossMenuManager.ButtonBackToGameAction");
            // The wood in the filled slot is in hand once the menu closes.
            Assert.Equal(EBlockType.Wood, game.handPicker.HandedBlock);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void CraftingWithoutAWorkstationThenAtTheTableAndAtTheFurnaceQueuesCancelsAndKeepsFavourites()
        {
            Start();
            Flat();
            // Category 1 needs no workstation. The crafting table uses all four starting wood at
            // once, and 90 steps finish it.
            Do("click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.CraftClick", "click CCraftingManager.CraftingMenuClick 1",
                "click CCraftingItemComponent.Select ItemCraftingTable", "click CCraftingManager.CraftingButtonClick");
            Assert.Equal(0, Amount(EBlockType.Wood));
            Do("wait 90");
            Assert.Equal(1, Amount(EBlockType.CraftingTable));
            Do("click CCrossMenuManager.ButtonBackToGameAction");
            // Slot 2 receives the table, which then lands ahead at (0, h + 1, 1).
            Place(EBlockType.CraftingTable, 2);
            Assert.Equal(EBlockType.CraftingTable, world.GetBlock(new CPosition3(0, h + 1, 1)).type);

            player.AddItem(EBlockType.Stone, 8, false);
            player.AddItem(EBlockType.Wood, 12, false);
            // Next to the table, the furnace is queued, then the wood door is selected twice to
            // queue two doors as one 2x entry. The furnace takes the 8 stone and the doors take
            // the 12 wood.
            Do("click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.CraftClick",
                "click CCraftingItemComponent.Select ItemFurnace", "click CCraftingManager.CraftingButtonClick",
                "click CCraftingItemComponent.Select ItemDoorWood", "click CCraftingItemComponent.Select ItemDoorWood", "click CCraftingManager.CraftingButtonClick");
            Assert.Equal("0 0", Amount(EBlockType.Stone) + " " + Amount(EBlockType.Wood)); // two doors queued behind the furnace
            Assert.Contains("CraftingItemWaitClick1/multiplier: 2x", Screen);
            // Cancelling the door entry in wait slot 1 refunds its 12 wood while the furnace keeps
            // running.
            Do("click CCraftingManager.CraftingItemWaitClick 1");
            Assert.Equal(12, Amount(EBlockType.Wood)); // refunded
            // With the wood back, the chest recipe shows as available again.
            Assert.True(game.crossMenu.GetCraftManager().GetComponentsInChildren<CCraftingItemComponent>().Single(c => c.Type == EBlockType.Chest).IsActive);
            // Marking the bed as a favourite lists it under category 0, and marking it again
            // removes it.
            Do("click CCraftingItemComponent.Select ItemBed", "click CCraftingManager.SetFavorite", "click CCraftingManager.CraftingMenuClick 0");
            Assert.Contains("Table/ItemBed/itemName: Bed", Screen);
            Do("click CCraftingItemComponent.Select ItemBed", "click CCraftingManager.SetFavorite");
            Assert.DoesNotContain("ItemBed", Screen);
            // 120 more steps finish the furnace.
            Do("wait 120");
            Assert.Equal(1, Amount(EBlockType.Furnace));

            Do("click CCrossMenuManager.ButtonBackToGameAction");
            // Turning the body 90 degrees puts the furnace on a different floor block, away from
            // the table.
            body.rotation = Quaternion.Euler(0f, 90f, 0f);
            Place(EBlockType.Furnace, 3);
            // Category 2 needs the furnace now standing nearby. Cooking one egg leaves one raw egg
            // and gives one cooked egg.
            Do("click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.CraftClick", "click CCraftingManager.CraftingMenuClick 2",
                "click CCraftingItemComponent.Select ItemCookedEgg", "click CCraftingManager.CraftingButtonClick", "wait 95");
            Assert.Equal("1 1", Amount(EBlockType.Egg) + " " + Amount(EBlockType.CookedEgg));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AJobHoldsItsRemainingTimeThroughAPause()
        {
            Start();
            Do("click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.CraftClick", "click CCraftingManager.CraftingMenuClick 1",
                "click CCraftingItemComponent.Select ItemCraftingTable", "click CCraftingManager.CraftingButtonClick", "click CCrossMenuManager.ButtonBackToGameAction");
            Assert.Null(Do("wait 60", "key Escape", "wait 60", "click CUIPausaMenu.ButtonBackToGameAction")); // paused with 1 s of 3 left
            // After resuming, 25 steps are not enough and 35 are, so the 60 steps spent paused
            // were not counted against the job.
            Do("wait 25");
            Assert.Equal(0, Amount(EBlockType.CraftingTable));
            Do("wait 10");
            Assert.Equal(1, Amount(EBlockType.CraftingTable));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ARecipeWithoutItsIngredientsOrAwayFromItsWorkstationDoesNotStart()
        {
            Start();
            player.AddItem(EBlockType.Stone, 8, false);
            // Eight stone are enough for the furnace, but no crafting table stands nearby.
            Do("click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.CraftClick", "click CCraftingManager.CraftingMenuClick 1",
                "click CCraftingItemComponent.Select ItemFurnace");
            Assert.StartsWith("refused", Do("click CCraftingManager.CraftingButtonClick")); // away from the table
            Do("click CCraftingItemComponent.Select ItemCraftingTable", "click CCraftingItemComponent.Select ItemCraftingTable");
            Assert.Contains("Resource0/sourceAmount: 4", Screen); // not two tables: 8 wood
            Do("click CCrossMenuManager.ButtonBackToGameAction");
            // A table is put two blocks along x from the player, within reach for the next tries.
            world.CreateBlock(EBlockType.CraftingTable, (CPosition3)body.position + new CPosition3(2, 0, 0), SDirectionInfo.defaultDirection, ESource.PlayerGod);
            Do("click CBottomBarManager.ItemInventoryClick", "click CCraftingItemComponent.Select ItemBed");
            Assert.StartsWith("refused", Do("click CCraftingManager.CraftingButtonClick")); // no leaves
            Do("click CCraftingItemComponent.Select ItemFurnace");
            Assert.Null(Do("click CCraftingManager.CraftingButtonClick")); // at the table
            // The furnace took all 8 stone and no wood, leaving the 4 starting wood.
            Assert.Equal("0 4", Amount(EBlockType.Stone) + " " + Amount(EBlockType.Wood));
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>Opens the smelting tab near a furnace.</summary>
        private void Furnace()
        {
            // The furnace stands two blocks along x from the player, and the smelting tab is
            // opened beside it.
            world.CreateBlock(EBlockType.Furnace, (CPosition3)body.position + new CPosition3(2, 0, 0), SDirectionInfo.defaultDirection, ESource.PlayerGod);
            Do("click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.MeltingClick");
        }

        /// <summary>Smelts pCount ores (the ingot selected pCount times) with pFuel.</summary>
        private void Smelt(int pCount, EBlockType pFuel)
        {
            // Menu 0 lists the products, and each selection of the ingot adds one ore to the lot.
            // Menu 1 lists the fuels, and the button starts the lot after one selection of pFuel.
            // A null result means every click was accepted.
            Do("click CMeltingManager.MeltingMenuClick 0");
            for (int i = 0; i < pCount; i++) Do("click CMeltingItemComponent.Select ItemIronIngot");
            Assert.Null(Do("click CMeltingManager.MeltingMenuClick 1", "click CMeltingItemComponent.Select Item" + pFuel, "click CMeltingManager.MeltingButtonClick"));
        }

        [Fact]
        public void SmeltingAnOreWithFuelGivesAnIngot()
        {
            Start();
            // The one ore and the one coal are both drawn when the smelt starts.
            player.AddItem(EBlockType.IronOre, 1, false);
            player.AddItem(EBlockType.Coal, 1, false);
            Furnace();
            Smelt(1, EBlockType.Coal);
            Assert.Equal("0 0", Amount(EBlockType.IronOre) + " " + Amount(EBlockType.Coal));
            Assert.Contains("MeltingItemWaitClick0/multiplier: 1x", Screen);
            // 155 steps finish the ingot, and the pickup notice shows +1.
            Do("wait 155");
            Assert.Equal(1, Amount(EBlockType.IronIngot));
            Assert.Contains("Picked/Item0/itemText: +1", Screen);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void SmeltingDrawsFuelPerPieceAndACancelRefundsTheOreAndTheFuelNotDrawn()
        {
            Start();
            player.AddItem(EBlockType.IronOre, 2, false);
            player.AddItem(EBlockType.Wood, 4, false);
            Furnace();
            Smelt(2, EBlockType.Wood); // 10 energy a piece, 5 a wood: 4 wood
            // The four starting wood plus the four added make eight. Four are drawn, two for each
            // piece.
            Assert.Equal("0 4", Amount(EBlockType.IronOre) + " " + Amount(EBlockType.Wood));
            // After 30 steps the first piece is running, and the whole lot is then cancelled from
            // wait slot 0.
            Do("wait 30", "click CMeltingManager.MeltingMenuClick 0", "click CMeltingManager.MeltingItemWaitClick 0");
            Assert.DoesNotContain("ItemCoal", Screen); // a fuel is not listed with the products
            Assert.Equal("2 6", Amount(EBlockType.IronOre) + " " + Amount(EBlockType.Wood)); // the first piece's wood is burnt
            Do("wait 300"); // its timer stopped: nothing comes in
            // The inventory holds only the starting wood and egg and the refunded ore; no ingot or
            // coal was added.
            Assert.Equal("Wood IronOre Egg", string.Join(" ", game.crossMenu.GetBlockManager().itemsAll.Keys.OrderBy(k => k)));

            // Each new smelt draws its own 2 wood, so the wood goes from 6 to 4 and then to 2.
            Smelt(1, EBlockType.Wood);
            Smelt(1, EBlockType.Wood); // added to the running lot with its own fuel
            Assert.Contains("MeltingItemWaitClick0/multiplier: 2x", Screen);
            // 305 steps finish both pieces of the lot.
            Do("wait 305");
            Assert.Equal("2 2", Amount(EBlockType.IronIngot) + " " + Amount(EBlockType.Wood)); // every wood burnt, none refunded
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AStackStoredInAChestIsThereWhenItIsOpenedAgainAndTakenBack()
        {
            Start();
            Flat();
            player.AddItem(EBlockType.Stone, 5, false);
            // The chest stands on the floor block ahead, so mouse 1 opens it instead of placing
            // anything.
            world.CreateBlock(EBlockType.Chest, new CPosition3(0, h + 1, 1), SDirectionInfo.defaultDirection, ESource.PlayerGod);
            // In the chest menu, selecting an inventory item moves its whole stack of 5 into the
            // chest.
            Do("mouse 1", "click CInventoryItemComponent.Select ItemStone");
            Assert.Equal(0, Amount(EBlockType.Stone));
            Assert.Contains("ChestMenu/Chest/Table/ItemStone/itemAmountText: 5", Screen);
            // Closing, waiting and opening the chest again shows it still holding the 5 stone.
            Do("click CChestMenuManager.ButtonBackToGameAction", "wait 2", "mouse 1");
            string screen = Screen;
            Assert.Contains("ChestMenu/Chest/Table/ItemStone/itemAmountText: 5", screen);
            Assert.DoesNotContain("ChestMenu/Inventory/Table/ItemStone", screen);
            // Selecting the stone in the chest moves it back and leaves the chest empty.
            Do("click CInventoryItemComponent.Select ItemStone");
            Assert.Equal(5, Amount(EBlockType.Stone));
            Assert.Empty(world.currentChest.items);
            Assert.Contains("ChestMenu/Inventory/Table/ItemStone/itemAmountText: 5", Screen);
            // The cross menu's inventory sees the same 5 stone.
            Do("click CChestMenuManager.ButtonBackToGameAction", "click CBottomBarManager.ItemInventoryClick");
            Assert.Contains("CrossMenu/Inventory/Table/ItemStone/itemAmountText: 5", Screen);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void WornArmourShowsItsValueInTheMenuAndTheHudUntilItIsTakenOff()
        {
            Start();
            player.AddItem(EBlockType.IronHelmet, 1, false);
            player.AddItem(EBlockType.IronVest, 1, false);
            Do("click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.ArmorClick",
                "click CArmorItemComponent.Select ItemAIronHelmet", "click CArmorItemComponent.Select ItemAIronVest");
            string screen = Screen;
            // The helmet and the vest together give 45 %. Taking the helmet off leaves 30, so the
            // helmet counted for 15.
            Assert.Contains("Armor/armorText: Armor:45 %", screen);
            // The worn helmet fills the Helmet slot and leaves the inventory list.
            Assert.Contains("Armor/Helmet/itemAmountText: 1", screen);
            Assert.DoesNotContain("ItemAIronHelmet", screen);
            Assert.Equal((short)45, player.damageHandler.Armor);
            // Clicking the Helmet slot takes it off and lists it in the inventory again.
            Do("click CArmorItemComponent.Select Helmet");
            Assert.Contains("Armor/armorText: Armor:30 %", Screen);
            Assert.Contains("Table/ItemAIronHelmet/itemAmountText: 1", Screen);
            Do("click CCrossMenuManager.ButtonBackToGameAction");
            // Back in game, the HUD's armour value matches the menu.
            Assert.Contains("Info/Armor/Value: 30", Screen);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void WornArmourLostAtDeathNoLongerCounts()
        {
            Start();
            // Removing the wood and the egg leaves the helmet as the only stack to lose at death.
            CInventoryManager inventory = game.crossMenu.GetBlockManager();
            inventory.RemoveItem(EBlockType.Wood);
            inventory.RemoveItem(EBlockType.Egg);
            player.AddItem(EBlockType.IronHelmet, 1, false);
            Do("click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.ArmorClick", "click CArmorItemComponent.Select ItemAIronHelmet",
                "click CCrossMenuManager.ButtonBackToGameAction");
            // With food at 0 and health at 1, running the daily food and health step once kills
            // the player.
            player.damageHandler.UpdateFood(0);
            player.damageHandler.UpdateHealth(1);
            game.GetDayAction(CGameController.EDayAction.DecreaseFoodHealth)(); // starved
            // Respawn is clicked on the death menu, and play must resume within 600 steps.
            Do("wait 1", "click CUIDeathMenu.ButtonRespawnAction");
            Assert.True(Host.RunUntil(() => !game.paused, 600));
            Assert.Equal(0, Amount(EBlockType.IronHelmet)); // the only stack, lost
            Do("click CBottomBarManager.ItemInventoryClick", "click CCrossMenuManager.ArmorClick");
            // The lost helmet no longer counts, so the armour tab reads 0 %.
            Assert.Contains("Armor/armorText: Armor:0 %", Screen);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheCreativeInventoryDoesNotRunOut()
        {
            Start(CCraftingDead.EGameMode.CreativeMode);
            Flat();
            Do("click CBottomBarManager.ItemClick 2", "mouse 1", "wait 2"); // wood
            // Pitched at 30 degrees, the second placement lands on top of the first, at h + 2.
            game.handPicker.transform.localRotation = Quaternion.Euler(30f, 0f, 0f);
            Do("mouse 1", "wait 2");
            Assert.Equal(EBlockType.Wood, world.GetBlock(new CPosition3(0, h + 2, 1)).type);
            Assert.Equal(EBlockType.Wood, game.handPicker.HandedBlock);
            // Two placements still leave the wood count at 1.
            Assert.Equal(1, Amount(EBlockType.Wood));
            Do("click CBottomBarManager.ItemInventoryClick");
            string screen = Screen;
            Assert.Contains("Inventory/Table/ItemChest/itemAmountText: ", screen); // every block, with no counts
            // No item shows a count of 1.
            Assert.DoesNotContain("itemAmountText: 1", screen);
            Assert.Empty(Host.Exceptions);
        }
    }
}
