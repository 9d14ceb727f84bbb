/*
 * Rotates three pickup rows. Each pickup fills the row at uiItemPointer, moves every other row one
 * step, then advances the pointer cyclically. Example: with the pointer at 2, row 2 is filled,
 * rows 0 and 1 are moved, and the pointer wraps to 0.
 */
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    public class CUIItemPickedManager : CMonoBehaviour
    {
        #region structure
        /// <summary>
        /// Must hold at least UI_ITEMS entries, because PickedItem indexes 0 to 2.
        /// </summary>
        [SerializeField, Tooltip("UI ziskanych polozek")]
        private CUIItemPickedComponent[] uiItems;

        private const int UI_ITEMS = 3;
        #endregion
        #region private_properties
        private int uiItemPointer;
        #endregion
        #region methods
        private void Awake()
        {
            CAssert.AutoCheck(this);
        }

        public void PickedItem(EBlockType pType, int pAmount = 1)
        {
            for (var i = 0; i < UI_ITEMS; i++)
            {
                if (i == this.uiItemPointer)
                {
                    this.uiItems[i].PickedItem(pType, pAmount);
                }
                else
                {
                    this.uiItems[i].Move();
                }
            }

            this.uiItemPointer = (this.uiItemPointer + 1) % UI_ITEMS;
        }
        #endregion
    }
}
