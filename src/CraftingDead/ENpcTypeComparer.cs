using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Comparer for dictionaries keyed by ENpcType, so lookups need no boxing (AOT).
    /// </summary>
    public class ENpcTypeComparer : IEqualityComparer<ENpcType>
    {
        public bool Equals(ENpcType pA, ENpcType pB)
        {
            return pA == pB;
        }

        public int GetHashCode(ENpcType pType)
        {
            return (int)pType;
        }
    }
}
