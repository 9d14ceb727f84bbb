using System;

namespace CraftingDead
{
    /// <summary>
    /// Tabs of a menu: shows the object of the active one.
    /// </summary>
    public class CBookmarks : CMonoBehaviour
    {
        public int activeBookmark { get; private set; }

        /// <summary>
        /// Activates tab pIndex and its object.
        /// </summary>
        public void SetBookmark(int pIndex)
        {
            throw new NotImplementedException();
        }
    }
}
