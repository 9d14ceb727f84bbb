using System.Collections.Generic;

namespace SolvoTix
{
    /// <summary>
    /// Porovnani int klicu slovniku bez vychoziho comparatoru (kvuli AOT).
    /// </summary>
    public class IntDictionaryComparer : IEqualityComparer<int>
    {
        public bool Equals(int x, int y)
        {
            return x == y;
        }

        public int GetHashCode(int obj)
        {
            return obj;
        }
    }
}
