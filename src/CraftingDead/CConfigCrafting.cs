/*
 * Holds the crafting recipes in four dictionaries keyed by combo: product, ingredients, source and
 * tab. The static constructor fills all four through Add, one call per recipe, so they share the
 * same keys. The lookup methods use TryGetValue, so an unknown combo yields the enum's default
 * value rather than an exception. Favourites live only in an in-memory set, which the tab check
 * consults for the Favorite tab.
 */
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// The crafting recipes: each combo's ingredients (at most four, no None padding), product,
    /// workstation, tab and favourite flag.
    /// </summary>
    public static class CConfigCrafting
    {
        /// <summary>
        /// Public and mutable, but filled only by Add; every key here also has an entry in the
        /// resources, sources and tabs maps.
        /// </summary>
        public static Dictionary<ECraftingCombo, SProduct> craftingCombosProducts = new Dictionary<ECraftingCombo, SProduct>();
        public static Dictionary<ECraftingCombo, SResource[]> craftingCombosResources = new Dictionary<ECraftingCombo, SResource[]>();

        /// <summary>
        /// Kept private and read through GetComboSource and GetComboCategoryTab, which fall back to
        /// the default value.
        /// </summary>
        private static readonly Dictionary<ECraftingCombo, ECraftingSource> sources = new Dictionary<ECraftingCombo, ECraftingSource>();
        private static readonly Dictionary<ECraftingCombo, ECraftingTab> tabs = new Dictionary<ECraftingCombo, ECraftingTab>();

        /// <summary>
        /// The player's favourite recipes, for this run of the game.
        /// </summary>
        private static readonly HashSet<ECraftingCombo> favorites = new HashSet<ECraftingCombo>();

        /// <summary>
        /// The recipes: combo, workstation, tab, product, amount, seconds per unit, ingredients.
        /// </summary>
        static CConfigCrafting()
        {
            // Add writes by key, so a repeated combo would keep only its last recipe. This is the
            // only recipe whose source is None.
            Add(ECraftingCombo.CraftingTable, ECraftingSource.None, ECraftingTab.Block, EBlockType.CraftingTable, 1, 3f, R(EBlockType.Wood, 4));
            Add(ECraftingCombo.Furnace, ECraftingSource.CraftingTable, ECraftingTab.Block, EBlockType.Furnace, 1, 4f, R(EBlockType.Stone, 8));
            Add(ECraftingCombo.Chest, ECraftingSource.CraftingTable, ECraftingTab.Block, EBlockType.Chest, 1, 3f, R(EBlockType.Wood, 8));
            Add(ECraftingCombo.DoorWood, ECraftingSource.CraftingTable, ECraftingTab.Block, EBlockType.DoorWood, 1, 3f, R(EBlockType.Wood, 6));
            // The amount is the number of products from one set of ingredients: two Wood give two
            // Fence01.
            Add(ECraftingCombo.Fence01, ECraftingSource.CraftingTable, ECraftingTab.Block, EBlockType.Fence01, 2, 2f, R(EBlockType.Wood, 2));
            Add(ECraftingCombo.Bed, ECraftingSource.CraftingTable, ECraftingTab.Block, EBlockType.Bed, 1, 4f, R(EBlockType.Wood, 3), R(EBlockType.Leaves, 3));
            Add(ECraftingCombo.IronSword, ECraftingSource.CraftingTable, ECraftingTab.Weapon, EBlockType.IronSword, 1, 4f, R(EBlockType.IronIngot, 2), R(EBlockType.Wood, 1));
            Add(ECraftingCombo.Bow, ECraftingSource.CraftingTable, ECraftingTab.Weapon, EBlockType.Bow, 1, 3f, R(EBlockType.Wood, 3));
            // For example, one Stone and one Wood give four StoneArrow, taking 2 seconds per unit.
            Add(ECraftingCombo.StoneArrow, ECraftingSource.CraftingTable, ECraftingTab.Weapon, EBlockType.StoneArrow, 4, 2f, R(EBlockType.Stone, 1), R(EBlockType.Wood, 1));
            Add(ECraftingCombo.IronHelmet, ECraftingSource.CraftingTable, ECraftingTab.Armor, EBlockType.IronHelmet, 1, 5f, R(EBlockType.IronIngot, 5));
            Add(ECraftingCombo.IronVest, ECraftingSource.CraftingTable, ECraftingTab.Armor, EBlockType.IronVest, 1, 5f, R(EBlockType.IronIngot, 8));
            Add(ECraftingCombo.IronPants, ECraftingSource.CraftingTable, ECraftingTab.Armor, EBlockType.IronPants, 1, 5f, R(EBlockType.IronIngot, 7));
            Add(ECraftingCombo.IronBoots, ECraftingSource.CraftingTable, ECraftingTab.Armor, EBlockType.IronBoots, 1, 5f, R(EBlockType.IronIngot, 4));
            // CookedEgg is the only recipe with the Furnace as its source.
            Add(ECraftingCombo.CookedEgg, ECraftingSource.Furnace, ECraftingTab.Food, EBlockType.CookedEgg, 1, 3f, R(EBlockType.Egg, 1));
        }

        public static List<ECraftingCombo> GetAllItems()
        {
            // Copies the keys into a new list, so a caller may change it freely; the order is the
            // dictionary's enumeration order.
            return new List<ECraftingCombo>(craftingCombosProducts.Keys);
        }

        /// <summary>
        /// Whether the combo shows on pTab; on Favorite, whether it is a favourite.
        /// </summary>
        public static bool CheckCraftComboTab(ECraftingCombo pCombo, ECraftingTab pTab)
        {
            // On the Favorite tab the combo's own category is ignored; a favourite still shows on
            // its category tab as well.
            return pTab == ECraftingTab.Favorite ? favorites.Contains(pCombo) : GetComboCategoryTab(pCombo) == pTab;
        }

        public static ECraftingSource GetComboSource(ECraftingCombo pCombo)
        {
            ECraftingSource source;
            // An unknown combo leaves source at its default value.
            sources.TryGetValue(pCombo, out source);
            return source;
        }

        public static ECraftingTab GetComboCategoryTab(ECraftingCombo pCombo)
        {
            ECraftingTab tab;
            tabs.TryGetValue(pCombo, out tab);
            return tab;
        }

        public static bool GetComboFavoriteInfo(ECraftingCombo pCombo)
        {
            // Unknown combos are simply not favourites.
            return favorites.Contains(pCombo);
        }

        public static void SetCraftComboFavorite(ECraftingCombo pCombo, bool pFavorite)
        {
            if (pFavorite)
            {
                // HashSet.Add and Remove ignore an existing or absent item, so repeated calls with
                // the same flag change nothing.
                favorites.Add(pCombo);
            }
            else
            {
                favorites.Remove(pCombo);
            }
        }

        #region helpers

        private static void Add(ECraftingCombo pCombo, ECraftingSource pSource, ECraftingTab pTab, EBlockType pProduct, int pAmount, float pProduceTime, params SResource[] pResources)
        {
            // The amount and the production time are stored together in the product.
            craftingCombosProducts[pCombo] = new SProduct(new SResource(pProduct, pAmount), pProduceTime);
            // The params array is stored as it is. With no ingredients passed, the recipe gets an
            // empty array.
            craftingCombosResources[pCombo] = pResources;
            sources[pCombo] = pSource;
            tabs[pCombo] = pTab;
        }

        private static SResource R(EBlockType pType, int pAmount)
        {
            return new SResource(pType, pAmount);
        }
        #endregion
    }
}
