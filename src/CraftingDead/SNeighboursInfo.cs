/*
 * Holds references to the six chunks around a chunk, one per axis direction, each paired with a
 * bool flag for the same direction.
 */
namespace CraftingDead {
    public class SNeighboursInfo {
        public CChunk left;
        public CChunk right;
        public CChunk up;
        public CChunk down;
        public CChunk forward;
        public CChunk back;

        public bool hasLeft;
        public bool hasRight;
        public bool hasUp;
        public bool hasDown;
        public bool hasForward;
        public bool hasBack;
    }
}
