using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Contents of one placed chest: at most one stack per item type.
    /// </summary>
    [Serializable]
    public class CObjectChest
    {
        public List<ChestItem> items = new List<ChestItem>();

        /// <summary>
        /// Adds to the stack of the same type if there is one, else stores pItem as a new stack.
        /// </summary>
        public void AddItem(ChestItem pItem)
        {
            ChestItem stack = GetItem(pItem.type);
            if (stack != null)
            {
                stack.amount += pItem.amount;
            }
            else
            {
                items.Add(pItem);
            }
        }

        /// <summary>
        /// Removes the whole stack of pItem's type.
        /// </summary>
        public void RemoveItem(ChestItem pItem)
        {
            ChestItem stack = GetItem(pItem.type);
            if (stack != null)
            {
                items.Remove(stack);
            }
        }

        /// <summary>
        /// The stack of pType, or null when the chest holds none.
        /// </summary>
        public ChestItem GetItem(EBlockType pType)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].type == pType)
                {
                    return items[i];
                }
            }

            return null;
        }
    }
}
