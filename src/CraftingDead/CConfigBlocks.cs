/*
 * Keeps static lookup tables keyed by block type and answers queries on them. Init clears the
 * definition and category tables and then registers each type through Add, which stores the
 * definition and its category together, so both tables hold the same keys. The food, weapon
 * material and plant tables are filled when the class loads, and Init neither clears nor rebuilds
 * them. Lookups on a type with no entry do not throw: they return the default of their result
 * type, which is null, the enum's zero value, 0 or false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Registry of the block types: each type's definition (CBlockDataBase), category, sprite
    /// and item stats.
    /// </summary>
    public static class CConfigBlocks
    {
        #region tables

        /// <summary>
        /// Filled only by Add during Init; before Init has run, every definition lookup yields
        /// null.
        /// </summary>
        private static readonly Dictionary<EBlockType, CBlockDataBase> blocks = new Dictionary<EBlockType, CBlockDataBase>(new EBlockTypeComparer());
        private static readonly Dictionary<EBlockType, EBlockCategory> categories = new Dictionary<EBlockType, EBlockCategory>(new EBlockTypeComparer());

        /// <summary>
        /// Values are food points; any type not listed gives 0 in GetFoodData.
        /// </summary>
        private static readonly Dictionary<EBlockType, int> foods = new Dictionary<EBlockType, int>(new EBlockTypeComparer())
        {
            { EBlockType.Egg, 5 },
            { EBlockType.CookedEgg, 20 },
        };

        /// <summary>
        /// Only these two types have a model material; StoneArrow, although registered in the
        /// Weapon category, gets the default.
        /// </summary>
        private static readonly Dictionary<EBlockType, EWeaponMaterial> weaponMaterials = new Dictionary<EBlockType, EWeaponMaterial>(new EBlockTypeComparer())
        {
            { EBlockType.Bow, EWeaponMaterial.Wood },
            { EBlockType.IronSword, EWeaponMaterial.Iron },
        };

        /// <summary>
        /// Checked by IsBlockPlantOrMushroom apart from the categories table; Flower is also
        /// registered there with the Plant category.
        /// </summary>
        private static readonly HashSet<EBlockType> plants = new HashSet<EBlockType>(new EBlockTypeComparer())
        {
            EBlockType.Flower,
        };

        // The kinds of block the definitions start from: read-only fields, so that a setter called
        // on one in Init (solid.Health(60)) changes a copy, not the kind.
        private static readonly CBlockDataBase.SBlockInfo solid = new CBlockDataBase.SBlockInfo(20, true);
        /// <summary>
        /// Same health as solid, but marked transparent and containing alpha.
        /// </summary>
        private static readonly CBlockDataBase.SBlockInfo see = new CBlockDataBase.SBlockInfo(20, true, pTransparent: true, pContainsAlpha: true);
        /// <summary>
        /// Health 1 and transparent; used for water, the flower and, through item, every item.
        /// </summary>
        private static readonly CBlockDataBase.SBlockInfo walkThrough = new CBlockDataBase.SBlockInfo(1, false, pTransparent: true, pContainsAlpha: true);
        /// <summary>
        /// Items start from the walk-through settings; the armour items raise only the health.
        /// </summary>
        private static readonly CBlockDataBase.SBlockInfo item = walkThrough;
        private static readonly CBlockDataBase.SBlockInfo obj = new CBlockDataBase.SBlockInfo(30, false, pHasBoxCollider: true, pTransparent: true);
        /// <summary>
        /// Health 0; used for None and Air.
        /// </summary>
        private static readonly CBlockDataBase.SBlockInfo empty = new CBlockDataBase.SBlockInfo(0, false, pTransparent: true);
        #endregion

        /// <summary>
        /// Builds the definitions; runs before the terrain is generated. Each block has its own
        /// tile of the 16 x 16 atlas (its icon); cubes with more faces take more tiles.
        /// </summary>
        public static void Init()
        {
            // Clearing first lets Init run again without keeping definitions from the earlier run.
            blocks.Clear();
            categories.Clear();

            // nothing, and the parts of multi-block objects
            Add(EBlockType.None, EBlockCategory.None, new CObjectBlockData(P(15, 15), empty, CPosition3.zero));
            Add(EBlockType.Air, EBlockCategory.None, new CObjectBlockData(P(15, 15), empty, CPosition3.zero));
            // Unlike None and Air, the parts of multi-block objects use obj, so they get its box
            // collider and health 30.
            Add(EBlockType.Placeholder, EBlockCategory.None, new CObjectBlockData(P(15, 15), obj, CPosition3.zero));

            // terrain
            Add(EBlockType.Grass, EBlockCategory.Block, new C3TexturesBlockData(P(0, 1), P(0, 0), P(1, 0), P(0, 0), solid));
            Add(EBlockType.Dirt, EBlockCategory.Block, new C1TextureBlockData(P(1, 0), P(1, 0), solid));
            // Health(60) returns a changed copy, so Stone has 60 while Dirt, Grass and Lamp keep
            // solid's 20.
            Add(EBlockType.Stone, EBlockCategory.Block, new C1TextureBlockData(P(2, 0), P(2, 0), solid.Health(60)));
            Add(EBlockType.Wood, EBlockCategory.Block, new C3TexturesBlockData(P(3, 1), P(3, 0), P(3, 1), P(3, 0), solid.Health(40)));
            Add(EBlockType.Leaves, EBlockCategory.Block, new C1TextureBlockData(P(4, 0), P(4, 0), see.Health(5)));
            Add(EBlockType.Water01, EBlockCategory.Block, new C1TextureBlockData(P(5, 0), P(5, 0), walkThrough));
            Add(EBlockType.IronOre, EBlockCategory.Block, new C1TextureBlockData(P(6, 0), P(6, 0), solid.Health(80)));
            Add(EBlockType.Coal, EBlockCategory.Block, new C1TextureBlockData(P(7, 0), P(7, 0), solid.Health(70)));
            Add(EBlockType.Flower, EBlockCategory.Plant, new C1TextureBlockData(P(8, 0), P(8, 0), walkThrough));

            // building
            Add(EBlockType.Lamp, EBlockCategory.Block, new C2TexturesBlockData(P(9, 0), P(9, 1), P(9, 0), solid));
            Add(EBlockType.Spikes, EBlockCategory.Block, new C1TextureBlockData(P(10, 0), P(10, 0), see.Health(30)));
            // The setters chain, each acting on the copy the previous one returned.
            Add(EBlockType.StoneRamp, EBlockCategory.Block, new C1ObliqueTextureBlockData(P(11, 0), P(11, 0), solid.Health(60).Transparent(true)));
            Add(EBlockType.StoneStairs, EBlockCategory.Block, new C1StairTextureBlockData(P(12, 0), P(12, 0), solid.Health(60).Transparent(true)));
            Add(EBlockType.CraftingTable, EBlockCategory.Block, new C6TexturesBlockData(P(13, 1), P(13, 2), P(13, 0), P(13, 3), P(13, 4), P(13, 5), P(13, 0), solid.Health(40)));
            Add(EBlockType.Furnace, EBlockCategory.Block, new C4TexturesBlockData(P(14, 1), P(14, 2), P(14, 0), P(14, 3), P(14, 0), solid.Health(60)));

            // objects drawn by a model; doors and the flag are 2 high, the bed 2 long
            Add(EBlockType.DoorWood, EBlockCategory.Object, new CObjectBlockData(P(0, 6), obj.Health(50), CPosition3.zero, CPosition3.up) { model = Model("DoorWood") });
            Add(EBlockType.DoorIron, EBlockCategory.Object, new CObjectBlockData(P(1, 6), obj.Health(100), CPosition3.zero, CPosition3.up) { model = Model("DoorIron") });
            Add(EBlockType.DoorGold, EBlockCategory.Object, new CObjectBlockData(P(2, 6), obj.Health(150), CPosition3.zero, CPosition3.up) { model = Model("DoorGold") });
            Add(EBlockType.DoorDia, EBlockCategory.Object, new CObjectBlockData(P(3, 6), obj.Health(200), CPosition3.zero, CPosition3.up) { model = Model("DoorDia") });
            Add(EBlockType.Bed, EBlockCategory.Object, new CObjectBlockData(P(4, 6), obj, CPosition3.zero, CPosition3.forward) { model = Model("Bed") });
            Add(EBlockType.Flag, EBlockCategory.Object, new CObjectBlockData(P(5, 6), obj, CPosition3.zero, CPosition3.up) { model = Model("Flag") });
            // With only the zero offset, the chest takes a single cell.
            Add(EBlockType.Chest, EBlockCategory.Object, new CObjectBlockData(P(7, 6), obj, CPosition3.zero) { model = Model("Chest") });
            Add(EBlockType.Fence01, EBlockCategory.Object, new CObjectFenceData(P(6, 6), obj)
            {
                NoSide = Model("Fence01.NoSide"),
                OneSide = Model("Fence01.OneSide"),
                TwoSide = Model("Fence01.TwoSide"),
                TwoSide90 = Model("Fence01.TwoSide90"),
                ThreeSide = Model("Fence01.ThreeSide"),
                FourSide = Model("Fence01.FourSide"),
            });

            // items
            Add(EBlockType.IronIngot, EBlockCategory.Material, new C1TextureBlockData(P(0, 7), P(0, 7), item));
            Add(EBlockType.Egg, EBlockCategory.Food, new C1TextureBlockData(P(1, 7), P(1, 7), item));
            Add(EBlockType.CookedEgg, EBlockCategory.Food, new C1TextureBlockData(P(2, 7), P(2, 7), item));
            Add(EBlockType.IronSword, EBlockCategory.Weapon, new C1TextureBlockData(P(3, 7), P(3, 7), item));
            Add(EBlockType.Bow, EBlockCategory.Weapon, new C1TextureBlockData(P(4, 7), P(4, 7), item));
            Add(EBlockType.StoneArrow, EBlockCategory.Weapon, new C1TextureBlockData(P(5, 7), P(5, 7), item));
            Add(EBlockType.IronHelmet, EBlockCategory.Armor, new C1TextureBlockData(P(6, 7), P(6, 7), item.Health(100)));
            Add(EBlockType.IronVest, EBlockCategory.Armor, new C1TextureBlockData(P(7, 7), P(7, 7), item.Health(160)));
            Add(EBlockType.IronPants, EBlockCategory.Armor, new C1TextureBlockData(P(8, 7), P(8, 7), item.Health(140)));
            Add(EBlockType.IronBoots, EBlockCategory.Armor, new C1TextureBlockData(P(9, 7), P(9, 7), item.Health(80)));
        }

        /// <summary>
        /// Drops the cached textures and sprites of every definition.
        /// </summary>
        public static void ClearCache()
        {
            // Covers only the registered definitions, so nothing is cleared before Init.
            foreach (CBlockDataBase data in blocks.Values)
            {
                data.ClearCache();
            }
        }

        /// <summary>
        /// The definition of pType; None and Placeholder have one too.
        /// </summary>
        public static CBlockDataBase GetBlockData(EBlockType pType)
        {
            CBlockDataBase data;
            // On a miss TryGetValue leaves data null, so an unregistered type returns null instead
            // of throwing.
            blocks.TryGetValue(pType, out data);
            return data;
        }

        public static EBlockCategory GetBlockCategory(EBlockType pType)
        {
            EBlockCategory category;
            // A miss gives the enum's zero value.
            categories.TryGetValue(pType, out category);
            return category;
        }

        public static Sprite GetBlockSprite(EBlockType pType)
        {
            CBlockDataBase data = GetBlockData(pType);
            // The null check gives a null sprite for a type with no definition, rather than a
            // NullReferenceException.
            return data == null ? null : data.sprite;
        }

        /// <summary>
        /// Food points the item gives when eaten.
        /// </summary>
        public static int GetFoodData(EBlockType pType)
        {
            int food;
            // A miss leaves 0, so anything that is not food gives no points.
            foods.TryGetValue(pType, out food);
            return food;
        }

        /// <summary>
        /// A random item type of pCategory (the help pack's random rewards); None when no type
        /// fits.
        /// </summary>
        public static EBlockType GetRandomBlock(EBlockCategory pCategory)
        {
            var fitting = new List<EBlockType>();
            foreach (KeyValuePair<EBlockType, EBlockCategory> pair in categories)
            {
                // A type fits when all of its category bits lie inside pCategory, so a pCategory
                // that combines several flags draws from all of them. None entries are excluded
                // explicitly.
                if (pair.Value != EBlockCategory.None && (pair.Value & pCategory) == pair.Value)
                {
                    fitting.Add(pair.Key);
                }
            }
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count
            // - 1. An empty list returns None before Range is called.
            return fitting.Count == 0 ? EBlockType.None : fitting[Random.Range(0, fitting.Count)];
        }

        /// <summary>
        /// The material of a weapon's model; None (the bare hand) for the rest.
        /// </summary>
        public static EWeaponMaterial GetWeaponType(EBlockType pType)
        {
            EWeaponMaterial material;
            // A miss leaves the enum's zero value.
            weaponMaterials.TryGetValue(pType, out material);
            return material;
        }

        /// <summary>
        /// True for object blocks drawn by a model, which turn in 4 steps instead of 12.
        /// </summary>
        public static bool HasBlockGameobjectModel(EBlockType pType)
        {
            // Fence01 counts as well, since it is registered in the Object category.
            return GetBlockCategory(pType) == EBlockCategory.Object;
        }

        public static bool IsBlockPlantOrMushroom(EBlockType pType)
        {
            // Reads the plants set, not the category: a Plant-category type left out of that set
            // gives false.
            return plants.Contains(pType);
        }

        #region helpers

        private static void Add(EBlockType pType, EBlockCategory pCategory, CBlockDataBase pData)
        {
            // The indexer overwrites an earlier entry for the same type instead of throwing on a
            // duplicate.
            categories[pType] = pCategory;
            // The definition is told its own type before it is stored.
            pData.SetType(pType);
            blocks[pType] = pData;
        }

        private static CPosition2 P(int pX, int pY)
        {
            // Column and row of a tile in the 16 x 16 atlas, each 0 to 15; (15, 15), the last
            // tile, serves None, Air and Placeholder.
            return new CPosition2(pX, pY);
        }

        /// <summary>
        /// A model as a prefab: an inactive object, copied where the block stands.
        /// </summary>
        private static CGameObjectComponent Model(string pName)
        {
            var model = new GameObject(pName);
            // The object is made inactive before the component is added.
            model.SetActive(false);
            // The component is returned rather than the GameObject, because the model fields the
            // caller sets hold CGameObjectComponent.
            return model.AddComponent<CGameObjectComponent>();
        }
        #endregion
    }
}
