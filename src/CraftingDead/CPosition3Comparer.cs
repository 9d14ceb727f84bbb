using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Comparer for dictionaries and sets keyed by CPosition3, so lookups need no boxing.
    /// </summary>
    public class CPosition3Comparer : IEqualityComparer<CPosition3>
    {
        public bool Equals(CPosition3 pA, CPosition3 pB)
        {
            return pA == pB;
        }

        public int GetHashCode(CPosition3 pPosition)
        {
            return pPosition.GetHashCode();
        }
    }
}
