using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Extension methods of the game.
    /// </summary>
    public static class CExtensions
    {
        /// <summary>
        /// The component as T, or null when it is not one (e.g. transform.As&lt;RectTransform&gt;()).
        /// </summary>
        public static T As<T>(this Component pComponent) where T : Component
        {
            return pComponent as T;
        }

        /// <summary>
        /// Checks the component's serialized references (CAssert.AutoCheck with its defaults).
        /// </summary>
        public static void AutoCheck(this Component pComponent)
        {
            CAssert.AutoCheck(pComponent);
        }

        /// <summary>
        /// A value picked at random (UnityEngine.Random), or the default value when the
        /// dictionary is empty.
        /// </summary>
        public static TValue RandomValue<TKey, TValue>(this Dictionary<TKey, TValue> pDictionary)
        {
            if (pDictionary.Count == 0)
            {
                return default(TValue);
            }

            int index = Random.Range(0, pDictionary.Count);
            foreach (TValue value in pDictionary.Values)
            {
                if (index-- == 0)
                {
                    return value;
                }
            }

            return default(TValue);
        }
    }
}
