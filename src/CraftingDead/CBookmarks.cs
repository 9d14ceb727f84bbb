using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Tabs of a menu: shows the object of the active one.
    /// </summary>
    public class CBookmarks : CMonoBehaviour
    {
        [SerializeField, Tooltip("Povinne. Objekty zalozek, po jednom na index")]
        private GameObject[] tabs;

        public int activeBookmark { get; private set; }

        /// <summary>
        /// Activates tab pIndex and its object.
        /// </summary>
        public void SetBookmark(int pIndex)
        {
            activeBookmark = pIndex;
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].SetActive(i == pIndex);
            }
        }
    }
}
