using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// The crafting recipes: each combo's ingredients (at most four, no None padding), product,
    /// workstation, tab and favourite flag.
    /// </summary>
    public static class CConfigCrafting
    {
        public static Dictionary<ECraftingCombo, SProduct> craftingCombosProducts;
        public static Dictionary<ECraftingCombo, SResource[]> craftingCombosResources;

        public static List<ECraftingCombo> GetAllItems()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Whether the combo shows on pTab; on Favorite, whether it is a favourite.
        /// </summary>
        public static bool CheckCraftComboTab(ECraftingCombo pCombo, ECraftingTab pTab)
        {
            throw new NotImplementedException();
        }

        public static ECraftingSource GetComboSource(ECraftingCombo pCombo)
        {
            throw new NotImplementedException();
        }

        public static ECraftingTab GetComboCategoryTab(ECraftingCombo pCombo)
        {
            throw new NotImplementedException();
        }

        public static bool GetComboFavoriteInfo(ECraftingCombo pCombo)
        {
            throw new NotImplementedException();
        }

        public static void SetCraftComboFavorite(ECraftingCombo pCombo, bool pFavorite)
        {
            throw new NotImplementedException();
        }
    }
}
