using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Comparer for dictionaries keyed by CPosition2, so lookups need no boxing.
    /// </summary>
    public class CPosition2Comparer : IEqualityComparer<CPosition2>
    {
        public bool Equals(CPosition2 pA, CPosition2 pB)
        {
            return pA == pB;
        }

        public int GetHashCode(CPosition2 pPosition)
        {
            return pPosition.GetHashCode();
        }
    }
}
