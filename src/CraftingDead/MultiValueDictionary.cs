using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// A dictionary whose key holds a set of values. Remove(key) drops the key but leaves its set
    /// as it was, so a caller may go on walking the set it took out.
    /// </summary>
    public class MultiValueDictionary<TKey, TValue> : Dictionary<TKey, HashSet<TValue>>
    {
        public MultiValueDictionary(IEqualityComparer<TKey> pComparer) : base(pComparer)
        {
        }

        /// <summary>
        /// Adds pValue to the set of pKey, making the set if the key is new.
        /// </summary>
        public void Add(TKey pKey, TValue pValue)
        {
            HashSet<TValue> values;
            if (!TryGetValue(pKey, out values))
            {
                values = new HashSet<TValue>();
                Add(pKey, values);
            }

            values.Add(pValue);
        }
    }
}
