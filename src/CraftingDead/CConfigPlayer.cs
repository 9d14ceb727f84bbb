using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// What the player starts with in each game mode: the inventory and the bottom bar.
    /// </summary>
    public static class CConfigPlayer
    {
        public static class SurvivalMode
        {
            public static Dictionary<EBlockType, SInventoryItem> inventoryItems;
            public static IList<EBlockType> backpackItems;
        }

        public static class CreativeMode
        {
            public static Dictionary<EBlockType, SInventoryItem> inventoryItems;
            public static IList<EBlockType> backpackItems;
        }

        public static class EditorPoi
        {
            public static Dictionary<EBlockType, SInventoryItem> inventoryItems;
            public static IList<EBlockType> backpackItems;
        }

        public static class EditorMap
        {
            public static Dictionary<EBlockType, SInventoryItem> inventoryItems;
            public static IList<EBlockType> backpackItems;
        }
    }
}
