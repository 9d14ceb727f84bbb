using System;

namespace CraftingDead
{
    /// <summary>
    /// An amount of one item type: an ingredient, a fuel stock or a reward. A struct, so a copy
    /// taken out of a list must be written back.
    /// </summary>
    [Serializable]
    public struct SResource
    {
        public EBlockType blockType;
        public int amount;

        public SResource(EBlockType pBlockType, int pAmount)
        {
            blockType = pBlockType;
            amount = pAmount;
        }
    }
}
