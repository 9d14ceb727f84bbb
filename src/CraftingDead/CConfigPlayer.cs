using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// What the player starts with in each game mode: the inventory and the bottom bar.
    /// Survival starts with little; the other modes have every block.
    /// </summary>
    public static class CConfigPlayer
    {
        public static class SurvivalMode
        {
            public static Dictionary<EBlockType, SInventoryItem> inventoryItems = new Dictionary<EBlockType, SInventoryItem>(new EBlockTypeComparer())
            {
                { EBlockType.Wood, new SInventoryItem(4) },
                { EBlockType.Egg, new SInventoryItem(2) },
            };
            public static IList<EBlockType> backpackItems = new[] { EBlockType.Wood, EBlockType.Egg };
        }

        public static class CreativeMode
        {
            public static Dictionary<EBlockType, SInventoryItem> inventoryItems = AllBlocks();
            public static IList<EBlockType> backpackItems = new[]
            {
                EBlockType.Grass, EBlockType.Stone, EBlockType.Wood, EBlockType.Lamp, EBlockType.DoorWood, EBlockType.IronSword, EBlockType.Bow,
            };
        }

        public static class EditorPoi
        {
            public static Dictionary<EBlockType, SInventoryItem> inventoryItems = AllBlocks();
            public static IList<EBlockType> backpackItems = CreativeMode.backpackItems;
        }

        public static class EditorMap
        {
            public static Dictionary<EBlockType, SInventoryItem> inventoryItems = AllBlocks();
            public static IList<EBlockType> backpackItems = new[] { EBlockType.Grass, EBlockType.Dirt, EBlockType.Stone, EBlockType.Water01 };
        }

        /// <summary>
        /// One of every block and item; not the empty value, air or the parts of objects.
        /// </summary>
        private static Dictionary<EBlockType, SInventoryItem> AllBlocks()
        {
            var items = new Dictionary<EBlockType, SInventoryItem>(new EBlockTypeComparer());
            foreach (EBlockType type in Enum.GetValues(typeof(EBlockType)))
            {
                if (type != EBlockType.None && type != EBlockType.Air && type != EBlockType.Placeholder)
                {
                    items[type] = new SInventoryItem(1);
                }
            }
            return items;
        }
    }
}
