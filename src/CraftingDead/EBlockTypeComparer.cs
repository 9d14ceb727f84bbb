using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Comparer for dictionaries keyed by EBlockType, so lookups need no boxing (AOT).
    /// </summary>
    public class EBlockTypeComparer : IEqualityComparer<EBlockType>
    {
        public bool Equals(EBlockType pA, EBlockType pB)
        {
            return pA == pB;
        }

        public int GetHashCode(EBlockType pType)
        {
            return (int)pType;
        }
    }
}
