/*
 * Checks the static configuration tables against each other: recipes, smelting, block data,
 * armour, weapons, NPC spawning, start kits and save formats. Each test starts the Tables scene in
 * survival mode, so the sprite cache and the translations are loaded. It then walks every entry of
 * a table and checks that each item it names resolves to block data, a sprite, a category and a
 * translated label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolvoTix;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.Data
{
    /// <summary>
    /// The rules the game's jobs rest on: recipes, smelting, block definitions, armour, weapons, NPCs and start kits.
    /// </summary>
    public class TableTests : EngineTest
    {
        /// <summary>
        /// These three types have no item or model of their own. They are excluded from the model
        /// check and from the creative kit count.
        /// </summary>
        private static readonly EBlockType[] Empty = { EBlockType.None, EBlockType.Air, EBlockType.Placeholder };

        /// <summary>Sprites come through CGameController.Instance.spriteCache: the game scene is loaded as the start loads it.</summary>
        public TableTests()
        {
            // Runs a full game start before the tables are read. The exceptions recorded during
            // the start are cleared, so later checks of Host.Exceptions see only this test's.
            Player.Game.Start("Tables", false, CCraftingDead.EGameMode.SurvivalMode);
            Host.Exceptions.Clear();
            // The block tables are initialised after the scene is up.
            CConfigBlocks.Init();
        }

        /// <summary>
        /// An item passes if it is not None, its block data names the same type back, and it has a
        /// sprite and a category.
        /// </summary>
        private static void AssertItem(EBlockType pType)
        {
            Assert.NotEqual(EBlockType.None, pType);
            Assert.Equal(pType, CConfigBlocks.GetBlockData(pType).type);
            Assert.NotNull(CConfigBlocks.GetBlockSprite(pType));
            Assert.NotEqual(EBlockCategory.None, CConfigBlocks.GetBlockCategory(pType));
        }

        /// <summary>
        /// The translation lookup returns the key unchanged when no text exists. A translated key
        /// therefore differs from its result.
        /// </summary>
        private static void AssertTranslated(string pKey)
        {
            Assert.NotEqual(pKey, CTranslation.Instance.GetText(pKey));
        }

        [Fact]
        public void RecipesTakeKnownItemsAndReachEveryWorkstationAndTab()
        {
            List<ECraftingCombo> combos = CConfigCrafting.GetAllItems();
            foreach (ECraftingCombo combo in combos)
            {
                SProduct product = CConfigCrafting.craftingCombosProducts[combo];
                AssertItem(product.product.blockType);
                Assert.True(product.product.amount > 0 && product.produceTime > 0, combo.ToString());
                SResource[] resources = CConfigCrafting.craftingCombosResources[combo];
                // Each recipe takes between one and four ingredients, and every ingredient must be
                // a known item with an amount above zero.
                Assert.InRange(resources.Length, 1, 4);
                foreach (SResource resource in resources)
                {
                    AssertItem(resource.blockType);
                    Assert.True(resource.amount > 0, combo.ToString());
                }
                // A recipe must show on the tab its own category names.
                Assert.True(CConfigCrafting.CheckCraftComboTab(combo, CConfigCrafting.GetComboCategoryTab(combo)));
                AssertTranslated("CrossMenu.CraftItem." + product.product.blockType);
            }

            // The crafting table is made anywhere, so every other workstation can follow.
            Assert.Equal(ECraftingSource.None, CConfigCrafting.GetComboSource(ECraftingCombo.CraftingTable));
            // Every crafting source, None included, must have at least one recipe, so no
            // workstation is left without one.
            foreach (ECraftingSource source in Enum.GetValues(typeof(ECraftingSource)))
                Assert.Contains(combos, c => CConfigCrafting.GetComboSource(c) == source);
            foreach (ECraftingTab tab in new[] { ECraftingTab.Block, ECraftingTab.Food, ECraftingTab.Armor, ECraftingTab.Weapon })
                Assert.Contains(combos, c => CConfigCrafting.GetComboCategoryTab(c) == tab);
            var products = combos.Select(c => CConfigCrafting.craftingCombosProducts[c].product.blockType).ToList();
            // Assert.Subset takes the subset first. Every crafted product must be an armour piece
            // or one of the nine items listed.
            Assert.Subset(new HashSet<EBlockType>(products), new HashSet<EBlockType>(CConfigArmor.armorCategory.Keys.Concat(new[]
            {
                EBlockType.Chest, EBlockType.DoorWood, EBlockType.Fence01, EBlockType.Bed, EBlockType.CraftingTable, EBlockType.Furnace,
                EBlockType.IronSword, EBlockType.Bow, EBlockType.StoneArrow,
            })));

            // Favourites are the player's choice, shown on the star tab.
            Assert.False(CConfigCrafting.CheckCraftComboTab(ECraftingCombo.Bed, ECraftingTab.Favorite));
            // The Bed moves onto the star tab only while it is marked as a favourite. It is set
            // back to false, and then it leaves that tab.
            CConfigCrafting.SetCraftComboFavorite(ECraftingCombo.Bed, true);
            Assert.True(CConfigCrafting.CheckCraftComboTab(ECraftingCombo.Bed, ECraftingTab.Favorite));
            CConfigCrafting.SetCraftComboFavorite(ECraftingCombo.Bed, false);
            Assert.False(CConfigCrafting.CheckCraftComboTab(ECraftingCombo.Bed, ECraftingTab.Favorite));
        }

        [Fact]
        public void SmeltingProductsAndFuelsResolve()
        {
            // The products and fuels are two separate lists. At least two fuels are required.
            List<EBlockType> products = CConfigMelting.GetAllItems(), fuels = CConfigMelting.GetAllEnergies();
            Assert.NotEmpty(products);
            Assert.True(fuels.Count >= 2);
            foreach (EBlockType product in products)
            {
                // The smelting tables are keyed by the product itself, so the product entry must
                // name the same type.
                SProduct result = CConfigMelting.meltingCombosProduct[product];
                Assert.Equal(product, result.product.blockType);
                Assert.True(result.product.amount > 0 && result.produceTime > 0);
                Assert.True(CConfigMelting.meltingCombosEnergy[product] > 0);
                SResource input = CConfigMelting.meltingCombosResource[product];
                Assert.True(input.amount > 0);
                AssertItem(input.blockType);
                AssertItem(product);
                // Products are listed on the Resource tab and fuels on the Energy tab.
                Assert.True(CConfigMelting.CheckMeltingItemTab(product, EMeltingTab.Resource));
                AssertTranslated("CrossMenu.MeltingItem." + product);
            }
            foreach (EBlockType fuel in fuels)
            {
                Assert.True(CConfigMelting.meltingEnergy[fuel] > 0);
                AssertItem(fuel);
                Assert.True(CConfigMelting.CheckMeltingItemTab(fuel, EMeltingTab.Energy));
                AssertTranslated("CrossMenu.MeltingItem." + fuel);
            }
        }

        [Fact]
        public void EveryBlockBuildsItsMeshOrObjectAndHasItsOwnIcon()
        {
            var sprites = new List<Sprite>();
            // Enum.GetValues yields one entry per name, so values shared by several names repeat.
            // Distinct checks each value once.
            foreach (EBlockType type in Enum.GetValues(typeof(EBlockType)).Cast<EBlockType>().Distinct())
            {
                CBlockDataBase data = CConfigBlocks.GetBlockData(type);
                Assert.Equal(type, data.type);
                // Object blocks put their own cell at the origin. They have a game object model
                // unless they are one of the three empty types.
                if (data is CObjectBlockData obj)
                {
                    Assert.Equal(CPosition3.zero, obj.blockPositions[0]);
                    Assert.Equal(!Empty.Contains(type), CConfigBlocks.HasBlockGameobjectModel(type));
                    continue;
                }
                // The rest are meshed blocks: no game object model. All six faces are built at the
                // origin with the default facing.
                Assert.False(CConfigBlocks.HasBlockGameobjectModel(type));
                sprites.Add(data.sprite);

                var mesh = new CMeshData();
                var d = SDirectionInfo.defaultDirection;
                Vector3 p = Vector3.zero;
                data.FaceDataUp(p, mesh, ref d, true, 1f); data.FaceDataDown(p, mesh, ref d, true, 1f);
                data.FaceDataNorth(p, mesh, ref d, true, 1f); data.FaceDataSouth(p, mesh, ref d, true, 1f);
                data.FaceDataEast(p, mesh, ref d, true, 1f); data.FaceDataWest(p, mesh, ref d, true, 1f);
                // Six faces need at least 18 vertices, three per face.
                Assert.True(mesh.vertices.Count >= 18, type.ToString());
                // Each vertex has a UV.
                Assert.Equal(mesh.vertices.Count, mesh.uv.Count);
                // A block with alpha leaves the main triangle list empty, and an opaque block
                // fills it.
                Assert.Equal(data.containsAlpha, mesh.triangles.Count == 0);
            }

            // Doors and the flag stand two high, the bed lies two long; the fence has six distinct models.
            foreach (EBlockType type in new[] { EBlockType.DoorWood, EBlockType.DoorIron, EBlockType.DoorGold, EBlockType.DoorDia, EBlockType.Flag, EBlockType.Bed })
                Assert.Equal(2, ((CObjectBlockData)CConfigBlocks.GetBlockData(type)).blockPositions.Length);
            var fence = (CObjectFenceData)CConfigBlocks.GetBlockData(EBlockType.Fence01);
            var models = new[] { fence.NoSide, fence.OneSide, fence.TwoSide, fence.TwoSide90, fence.ThreeSide, fence.FourSide };
            // Nulls are filtered out first, so a missing fence model brings the count below six,
            // as two models sharing one object would.
            Assert.Equal(6, models.Where(m => m != null).Distinct().Count());
            // These three object blocks add their icons too. The check after this requires every
            // collected sprite to be unique.
            foreach (EBlockType type in new[] { EBlockType.Bed, EBlockType.Chest, EBlockType.Fence01 })
                sprites.Add(CConfigBlocks.GetBlockSprite(type));

            Assert.Equal(sprites.Count, sprites.Distinct().Count());
            Assert.True(CConfigBlocks.IsBlockPlantOrMushroom(EBlockType.Flower));
            Assert.False(CConfigBlocks.IsBlockPlantOrMushroom(EBlockType.Grass));
            // A random pick from the Food category must come back as food.
            Assert.Equal(EBlockCategory.Food, CConfigBlocks.GetBlockCategory(CConfigBlocks.GetRandomBlock(EBlockCategory.Food)));
            Assert.True(CConfigBlocks.GetFoodData(EBlockType.Egg) > 0);
        }

        [Fact]
        public void ArmourFillsTheFourSlotsAndWeaponsHitHarderThanTheHand()
        {
            // Sorted, the slots must be exactly Helmet, Vest, Pants and Boots. That means four
            // pieces, one for each slot.
            var slots = CConfigArmor.armorCategory.Values.OrderBy(s => s).ToArray();
            Assert.Equal(new[] { CConfigArmor.EArmorType.Helmet, CConfigArmor.EArmorType.Vest, CConfigArmor.EArmorType.Pants, CConfigArmor.EArmorType.Boots }, slots);
            foreach (EBlockType piece in CConfigArmor.armorCategory.Keys)
            {
                Assert.Equal(EBlockCategory.Armor, CConfigBlocks.GetBlockCategory(piece));
                Assert.True(CConfigArmor.armorPower[piece] > 0);
            }
            // The armour power of all pieces together stays between 1 and 100.
            Assert.InRange(CConfigArmor.armorPower.Values.Sum(), 1, 100);

            // Dirt is not a weapon, so its damage is the bare-hand baseline the sword must beat.
            int hand = CConfigWeapons.GetWeaponInfo(EBlockType.Dirt).damage;
            Assert.True(CConfigWeapons.GetWeaponInfo(EBlockType.IronSword).damage > hand);
            Assert.True(CConfigWeapons.IsWeaponType(EBlockType.Bow, EWeaponType.Bow));
            Assert.True(CConfigWeapons.IsWeaponType(EBlockType.StoneArrow, EWeaponType.Arrow));
            Assert.False(CConfigWeapons.IsWeaponType(EBlockType.Dirt, EWeaponType.Sword));
            Assert.True(CConfigWeapons.GetWeaponInfo(EBlockType.Spikes).damage > 0);
            Assert.NotEqual(EWeaponMaterial.None, CConfigBlocks.GetWeaponType(EBlockType.Bow));
        }

        [Fact]
        public void NpcsSpawnByBiomeAndTime()
        {
            ENpcType[] types;
            // A biome value outside the enum finds no NPC list.
            Assert.False(CConfigNPC.GetPossibleNPC(ENpcCategory.Enemy, (EBiomeType)int.MaxValue, out types));
            foreach (EBiomeType biome in Enum.GetValues(typeof(EBiomeType)))
                foreach (ENpcCategory category in new[] { ENpcCategory.Friendly, ENpcCategory.Enemy })
                {
                    // Every biome has both friendly and enemy NPCs, and each listed type belongs
                    // to the category it was asked for.
                    Assert.True(CConfigNPC.GetPossibleNPC(category, biome, out types));
                    Assert.All(types, t => Assert.Equal(category, CConfigNPC.GetCategory(t)));
                }
            // Assert.Equal on the keys checks their order as well as their members.
            Assert.Equal(new[] { ENpcType.Zombie, ENpcType.Bee, ENpcType.Chicken }, CConfigNPC.npcGeneratorData.Keys);
            SNpcGeneratorData zombie = CConfigNPC.npcGeneratorData[ENpcType.Zombie];
            // The zombie's chance is higher with false as the first argument than with true. It
            // rises as the second argument goes from 1 to 5.
            Assert.True(zombie.GetProbability(false, 1) > zombie.GetProbability(true, 1));
            Assert.True(zombie.GetProbability(false, 5) > zombie.GetProbability(false, 1));
        }

        [Fact]
        public void StartKitsAndSaveFormats()
        {
            foreach (var kit in new[] {
                (CConfigPlayer.SurvivalMode.inventoryItems, CConfigPlayer.SurvivalMode.backpackItems),
                (CConfigPlayer.CreativeMode.inventoryItems, CConfigPlayer.CreativeMode.backpackItems),
                (CConfigPlayer.EditorPoi.inventoryItems, CConfigPlayer.EditorPoi.backpackItems),
                (CConfigPlayer.EditorMap.inventoryItems, CConfigPlayer.EditorMap.backpackItems) })
            {
                // Each backpack holds one to seven types, and each of them must also be in the
                // inventory of the same kit.
                Assert.InRange(kit.Item2.Count, 1, 7);
                Assert.All(kit.Item2, t => Assert.True(kit.Item1.ContainsKey(t)));
                Assert.All(kit.Item1.Keys, AssertItem);
            }
            Assert.True(CConfigPlayer.SurvivalMode.inventoryItems.Count < 5);
            // The creative inventory holds every distinct block type except the three empty ones.
            Assert.Equal(Enum.GetValues(typeof(EBlockType)).Cast<EBlockType>().Distinct().Count() - Empty.Length, CConfigPlayer.CreativeMode.inventoryItems.Count);

            // Save version 2 is gzip-compressed. Version 3 uses another method and supports the
            // binary save.
            Assert.Equal(CompressionMethod.Gzip, CConfigGame.GetCompressionMethod(2));
            Assert.NotEqual(CompressionMethod.Gzip, CConfigGame.GetCompressionMethod(3));
            Assert.True(CConfigGame.SupportBinnarySave(3));
            // Only chunks loaded from disk may be set as processed, not chunks from the generator.
            Assert.True(CConfigTerrain.CanSetProcessedState(ESource.DiskLoader));
            Assert.False(CConfigTerrain.CanSetProcessedState(ESource.ChunkGenerator));
        }
    }
}
