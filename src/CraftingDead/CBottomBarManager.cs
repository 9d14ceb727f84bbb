/*
 * Keeps the C_BOTTOMBAR_ITEMS (7) slot bottom bar in step with the inventory. barItems holds the
 * block type in each slot, with EBlockType.None marking an empty slot, and the Image and Text
 * arrays show each slot's sprite and count. Awake caches managers from the game controller and
 * allocates the slots, and Init fills them from a saved list and selects a slot. Inventory changes
 * reach the bar through OnAddedPiece, OnRemovedPiece, AddToPanelOnFreePlace and EquipItem. Every
 * redraw goes through LoadGuiItem(int), which also empties a slot whose count has dropped to zero
 * outside creative mode.
 */
namespace CraftingDead
{
    using System.Collections.Generic;
    using SolvoTix;
    using UnityEngine;

    public class CBottomBarManager : CMonoBehaviour
    {
        #region structure
        [SerializeField, Tooltip("Obrazek pouzivany pro nevybranou polozku")]
        private Sprite defaultBarItemImage;

        [SerializeField, Tooltip("Obrazek pouzivany pro vybranou polozku")]
        private Sprite selectedBarItemImage;

        /// <summary>
        /// barItemFrames, barItemImages and barItemCounters each need at least C_BOTTOMBAR_ITEMS
        /// entries, because ReloadGUI indexes slots 0 to 6 in all of them.
        /// </summary>
        [SerializeField, Tooltip("Obrazky ramecku polozek ve spodnim panelu")]
        private UnityEngine.UI.Image[] barItemFrames;

        [SerializeField, Tooltip("Obrazky polozek ve spodnim panelu")]
        private UnityEngine.UI.Image[] barItemImages;

        [SerializeField, Tooltip("Mnozstvi polozky ve spodnim panelu")]
        private UnityEngine.UI.Text[] barItemCounters;

        /// <summary>
        /// Search radius passed to IsBlockTypeNear when the cross menu is opened; Awake sets it to
        /// 8.
        /// </summary>
        private int sourceSearchRadius;

        private CInventoryManager inventoryManager;

        private CCraftingManager craftingManager;

        private CMeltingManager meltingManager;

        private CPlayerManager playerManager;

        /// <summary>
        /// One entry per slot; EBlockType.None means the slot is empty.
        /// </summary>
        private EBlockType[] barItems;

        private int C_BOTTOMBAR_ITEMS = 7;
        #endregion
        #region properties
        /// <summary>
        /// This returns the live array rather than a copy, so a caller that writes into it changes
        /// the bar directly.
        /// </summary>
        public EBlockType[] BackpackItems
        {
            get { return this.barItems; }
        }

        /// <summary>
        /// Stays at 0 until SelectItem is first called.
        /// </summary>
        public int SelectedIndex { get; private set; }

        /// <summary>
        /// Gives EBlockType.None when the selected slot is empty.
        /// </summary>
        public EBlockType SelectedItemType
        {
            get { return this.barItems[this.SelectedIndex]; }
        }
        #endregion
        #region methods
        private void Awake()
        {
            CAssert.AutoCheck(this);

            this.playerManager = CSingleton<CGameController>.Instance.playerManager;
            this.inventoryManager = CSingleton<CGameController>.Instance.crossMenu.GetBlockManager();
            this.craftingManager = CSingleton<CGameController>.Instance.crossMenu.GetCraftManager();
            this.meltingManager = CSingleton<CGameController>.Instance.crossMenu.GetMeltingManager();

            this.barItems = new EBlockType[C_BOTTOMBAR_ITEMS];
            this.sourceSearchRadius = 8;
        }

        public void Init(IList<EBlockType> pBackpackItems)
       {
            this.Init(pBackpackItems, this.SelectedIndex);
        }

        /// <summary>
        /// Entry i of pBackpackItems goes into slot i, so the list must not be longer than
        /// C_BOTTOMBAR_ITEMS. Entries that are None, or whose type is missing from the inventory,
        /// leave their slot as it was rather than clearing it.
        /// </summary>
        public void Init(IList<EBlockType> pBackpackItems, int pSelectedItem)
        {
            for (var i = 0; i < pBackpackItems.Count; i++)
            {
                EBlockType barType = pBackpackItems[i];
                if (barType == EBlockType.None)
                {
                    continue;
                }

                if (this.inventoryManager.IsInInventory(barType))
                {
                    this.barItems[i] = barType;
                    // The state is set to true while the type sits on the bar; SelectItem and
                    // EquipItem set it back to false when they move the item out of a slot.
                    this.inventoryManager.SetItemState(barType, true);
                }
                else
                {
                    CDebug.LogError(barType + " je v spodnom panelu (BackpackItems), ale nie je v inventari (inventoryItems)", this);
                }
            }

            this.ReloadGUI();
            this.SelectItem(pSelectedItem);
        }

        public void ReloadGUI()
        {
            for (var i = 0; i < C_BOTTOMBAR_ITEMS; i++)
            {
                this.LoadGuiItem(i);
            }
        }

        /// <summary>
        /// Redraws only the first slot holding this type, and does nothing if no slot holds it.
        /// </summary>
        public void LoadGuiItem(EBlockType pItemType)
	    {
	        for (var i = 0; i < C_BOTTOMBAR_ITEMS; i++)
	        {
	            if (this.barItems[i] == pItemType)
	            {
	                this.LoadGuiItem(i);
					break;
	            }
	        }
	    }

	    /// <summary>
	    /// Besides drawing, this can change barItems. Example: in survival, slot 2 holds a type
	    /// whose inventory count is 0, so the slot is reset to None, its sprite and counter are
	    /// cleared and its alpha drops to 0.
	    /// </summary>
	    private void LoadGuiItem(int pItemIndex)
        {
            var blockType = this.barItems[pItemIndex];
            // Color is a struct, so this is a copy; the branches below edit it, and it is written
            // back once after them.
            var imageColor = this.barItemImages[pItemIndex].color;

            if (blockType == EBlockType.None)
            {
                this.barItemImages[pItemIndex].sprite = null;
                this.barItemCounters[pItemIndex].text = string.Empty;

                imageColor.a = 0;
            }
            else if (CSingleton<CGameController>.Instance.gameMode == CCraftingDead.EGameMode.CreativeMode)
            {
                this.barItemImages[pItemIndex].sprite = CConfigBlocks.GetBlockSprite(blockType);
                this.barItemCounters[pItemIndex].text = string.Empty;

                imageColor.a = 1;
            }
            else
            {
                int count = this.inventoryManager.GetItemAmount(blockType);

                if (count != 0)
                {
                    this.barItemImages[pItemIndex].sprite = CConfigBlocks.GetBlockSprite(blockType);
                    this.barItemCounters[pItemIndex].text = count.ToString();

                    imageColor.a = 1;
                }
                else
                {
                    this.barItems[pItemIndex] = EBlockType.None;
                    this.barItemImages[pItemIndex].sprite = null;
                    this.barItemCounters[pItemIndex].text = string.Empty;

                    imageColor.a = 0;
                }
            }

            this.barItemImages[pItemIndex].color = imageColor;
            // The frame sprite alone marks which slot is selected.
            this.barItemFrames[pItemIndex].sprite = (pItemIndex == this.SelectedIndex) ? this.selectedBarItemImage : this.defaultBarItemImage;
        }

        /// <summary>
        /// The slot is redrawn before the player is told what is held, so a slot just emptied by a
        /// zero count makes the player hold None.
        /// </summary>
        public void ReloadSelectedGuiItem()
        {
            this.LoadGuiItem(this.SelectedIndex);
            this.playerManager.SelectItem(this.SelectedItemType);
        }
	    #endregion
        #region actions
        public void ItemClick(int pIndex)
        {
            this.SelectItem(pIndex);
        }

        public void ItemInventoryClick()
        {
            // Nearness to a crafting table and a furnace is measured only when the menu is being
            // opened; closing it just toggles.
            if (!CSingleton<CGameController>.Instance.NonPauseMenuManager.IsInCrossMenu)
            {
                this.craftingManager.IsNearCraftingTable = this.playerManager.IsBlockTypeNear(EBlockType.CraftingTable, this.sourceSearchRadius);
                this.craftingManager.IsNearFurnace = this.playerManager.IsBlockTypeNear(EBlockType.Furnace, this.sourceSearchRadius);
                // Melting reuses the furnace result already computed for crafting, rather than
                // searching again.
                this.meltingManager.IsNearFurnace = this.craftingManager.IsNearFurnace;

                CSingleton<CGameController>.Instance.handPicker.OnHandMove(0);
            }

            CSingleton<CGameController>.Instance.crossMenu.ToogleMenu();
        }
        #endregion
        #region events
        /// <summary>
        /// Puvodni SetInBackpack. Vybere polozku v panelu.
        /// </summary>
        /// <param name="pIndex">Index polozky na panelu.</param>
        public void SelectItem(int pIndex)
        {
            // Selection requests are ignored while the chest menu is open.
            if (CSingleton<CGameController>.Instance.NonPauseMenuManager.IsInChestMenu)
            {
                return;
            }

            var prevIndex = this.SelectedIndex;
            // Examples: a pIndex of 9 with 7 images clamps to 6, and -1 clamps to 0.
            this.SelectedIndex = Mathf.Clamp(pIndex, 0, this.barItemImages.Length - 1);
            var blockType = this.barItems[this.SelectedIndex];

            // With the inventory open, selecting a filled slot sends its item back to the
            // inventory and empties the slot, so the player then holds None.
            if (blockType != EBlockType.None && CSingleton<CGameController>.Instance.crossMenu.IsInventoryOpen)
            {
                this.inventoryManager.SetItemState(this.barItems[this.SelectedIndex], false);
                this.inventoryManager.AddPrefab(this.barItems[this.SelectedIndex], false);
                this.inventoryManager.ReloadGUI(false);
                this.barItems[this.SelectedIndex] = EBlockType.None;
            }

            this.playerManager.SelectItem(this.SelectedItemType);
            // Both the old and the new slot are redrawn so their frame sprites swap.
            this.LoadGuiItem(prevIndex);
            this.LoadGuiItem(this.SelectedIndex);
        }

        /// <summary>
        /// Called after added new piece to inventory. Check if user dont have that item on bottom pannel.
        /// </summary>
        /// <param name="pType">Added block type.</param>
        public void AddToPanelOnFreePlace(EBlockType pType)
        {
            // One pass finds either an existing copy of the type, which ends the method, or the
            // first empty slot. Example: [Stone, None, Dirt, None, ...] plus Wood gives freeIndex
            // 1.
            int freeIndex = -1;
            for (var i = 0; i < this.barItems.Length; i++)
            {
                var blockType = this.barItems[i];
                if (pType == blockType)
                {
                    return;
                }
                else if (blockType == EBlockType.None && freeIndex == -1)
                {
                    freeIndex = i;
                }
            }

            // The bar is full, so the type is not placed.
            if (freeIndex == -1)
            {
                return;
            }

            // Only the array is written here; the slot's sprite is not redrawn by this method.
            this.barItems[freeIndex] = pType;
        }

        /// <summary>
        /// Does nothing if the type is already in any slot. Otherwise it overwrites the selected
        /// slot, whatever it held, and updates the held item.
        /// </summary>
        public void SetItemOnSelectedPlace(EBlockType pType)
        {
            foreach (var blockType in this.barItems)
            {
                if (pType == blockType)
                {
                    return;
                }
            }

            this.barItems[this.SelectedIndex] = pType;
            this.ReloadSelectedGuiItem();
        }

        public void OnAddedPiece(EBlockType pType)
        {
            // Only slots already holding the type are redrawn; a new type is not placed on the bar
            // here.
            if (System.Array.IndexOf(this.barItems, pType) == -1)
            {
                return;
            }

            this.LoadGuiItem(pType);
        }

        /// <summary>
        /// Called after removing some block from inventory. If count of that block is 0 it will unequip it.
        /// </summary>
        /// <param name="pType">Removed block type.</param>
        public void OnRemovedPiece(EBlockType pType)
        {
            if (System.Array.IndexOf(this.barItems, pType) == -1)
            {
                return;
            }

            // Drops the held item when its last piece is gone; LoadGuiItem then clears the slot.
            if (this.inventoryManager.GetItemAmount(pType) == 0 && this.SelectedItemType == pType)
            {
                this.playerManager.SelectItem(EBlockType.None);
            }

            this.LoadGuiItem(pType);
        }

        /// <summary>
        /// Only the displayed sprites and counter texts are cleared here; barItems keeps its
        /// entries. SelectItem(0) then redraws the previous slot and the first slot from those
        /// entries.
        /// </summary>
        public void RemoveAllItems()
        {
            for (var i = 0; i < C_BOTTOMBAR_ITEMS; i++)
            {
                this.barItemImages[i].sprite = null;
                this.barItemCounters[i].text = string.Empty;
            }

            this.SelectItem(0);
        }

        /// <summary>
        /// Empties the first slot holding pType and returns its item to the inventory through
        /// AddPrefab with true. If that slot was selected, the player stops holding it. Returns
        /// false when the type is on no slot.
        /// </summary>
        public bool EquipItem(EBlockType pType)
        {
            var length = this.barItems.Length;
            for (var i = 0; i < length; i++)
            {
                if (this.barItems[i] == pType)
                {
                    this.inventoryManager.SetItemState(this.barItems[i], false);
                    this.inventoryManager.AddPrefab(this.barItems[i], true);
                    this.barItems[i] = EBlockType.None;

                    if (this.SelectedIndex == i)
                    {
                        this.playerManager.SelectItem(EBlockType.None);
                    }

                    this.LoadGuiItem(i);
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
