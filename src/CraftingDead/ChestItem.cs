using System;

namespace CraftingDead
{
    /// <summary>
    /// A stack of one item type in a chest. A class, so the chest menu can hand the entry itself
    /// back to CObjectChest.RemoveItem.
    /// </summary>
    [Serializable]
    public class ChestItem
    {
        public EBlockType type;
        public int amount;

        public ChestItem(EBlockType pType, int pAmount)
        {
            type = pType;
            amount = pAmount;
        }
    }
}
