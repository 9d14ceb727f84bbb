namespace CraftingDead {
    /// <summary>
    /// Links one block of a multi-block object to its parent block.
    /// </summary>
    public class CMultipleBlocksData {
        public readonly CBlock parentBlock;
        public readonly CBlock nextBlock; // ak je nextBlock null, tak ide o parent

        public CMultipleBlocksData(CBlock pParent, CBlock pNext) {
            parentBlock = pParent;
            nextBlock = pNext;
        }
    }
}
