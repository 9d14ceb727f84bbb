/*
 * Builds the inventory grid of item tiles, keeps it in step with the inventory manager, and
 * defines the value type the manager stores for each item. Tiles live in two lists: unequipped
 * tiles shown in the grid, and equipped tiles kept aside. Equip, refresh and unload calls move
 * tiles between the lists or destroy them, and mostly just set needToReloadGUI. ReloadGUI then
 * positions and activates tiles, but only once Init has enabled tile creation and the SetSize
 * coroutine has computed the column count. Clicking a tile calls the manager's SwitchItems, which
 * calls back into SetItemInBottomBar and SetGuiItemOnSelectedPlace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
  public class CInventoryMenuScript : CMonoBehaviour
  {
    [Tooltip("Prefab polozky do inventare")]
    [SerializeField]
    protected GameObject inventoryItemPrefab;
    
    [Tooltip("Obrazek ramecku polozky, ktera neni vybrana")]
    [SerializeField]
    protected Sprite defaultFrame;
    
    [Tooltip("Obrazek ramecku polozky, ktera je vybrana")]
    [SerializeField]
    protected Sprite selectedFrame;

    [Tooltip("Misto, kam se budou polozky inventare vkladat")]
    [SerializeField]
    private RectTransform itemsTableTransform;

    [SerializeField]
    [Tooltip("Mezera mezi jednotlivymi polozkami v inventari")]
    private float inventoryItemSpace;

    [Tooltip("Zaciatocna pozicia prvni polozky")]
    [SerializeField]
    private Vector2 startPos;

    [SerializeField]
    [Tooltip("Sirka mezery mezi pravou stranou block menu a posledni polozkou v rade")]
    private float endPosX;

    /// <summary>
    /// Tiles of unequipped items; these are the tiles ReloadGUI lays out.
    /// </summary>
    public List<CInventoryItemComponent> inventoryItemList;
    /// <summary>
    /// Tiles of equipped items, which ContainsType, RefreshItem and EquipItem still search.
    /// </summary>
    public List<CInventoryItemComponent> inventoryItemListInactive;
    
    protected CInventoryItemComponent selectedItem;
    
    /// <summary>
    /// Until Init runs, LoadItemPrefab creates nothing.
    /// </summary>
    public bool wasInitialized;
    /// <summary>
    /// Dirty flag that ReloadGUI checks before doing any layout work.
    /// </summary>
    public bool needToReloadGUI;
    
    private bool wasWindowSet;
    private int columns;
    
    /// <summary>
    /// Looked up through the game controller singleton on every access; derived menus may override
    /// it to use another manager.
    /// </summary>
    protected virtual CInventoryManager inventoryManager
    {
      get { return CSingleton<CGameController>.Instance.crossMenu.GetBlockManager(); }
    }

    private void Awake()
    {
      CAssert.AutoCheck(this);
    }
    
    public IEnumerator SetSize()
    {
      // Waits one frame before reading sizes, so the rect sizes are read on the next frame rather
      // than immediately.
      yield return null;

      float maxSizeX = ((RectTransform)transform).sizeDelta.x + ((RectTransform)itemsTableTransform.parent).sizeDelta.x - endPosX;
      float prefabSize = ((RectTransform)inventoryItemPrefab.transform).sizeDelta.x;

      // Example: an own width of 600 plus a parent width of 200, minus an endPosX of 50, gives
      // 750; with 70-wide tiles that is 10 whole tiles, minus 2, so 8 columns.
      columns = (int)(maxSizeX / prefabSize) - 2;

      wasWindowSet = true;
    }

    public void Init()
    {
      wasInitialized = true;
      LoadItemsPrefabs();
    }

    protected void LoadItemsPrefabs()
    {
      // The flag lives on the manager, so the bulk load happens only once for that manager,
      // however many times Init is called.
      if (inventoryManager.prefabsLoaded)
      {
        return;
      }
      
      Dictionary<EBlockType, SInventoryItem> items = inventoryManager.GetItems(false);
      
      foreach (var item in items)
      {
        if (item.Value.inBottomBar)
        {
          continue;
        }
        
        // Equipped items end up in the inactive list inside LoadItemPrefab.
        LoadItemPrefab(item.Key, item.Value.isEquipped);
      }

      inventoryManager.prefabsLoaded = true;
    }

    /// <summary>
    /// Zjisti zda dana polozka existuje v inventari.
    /// </summary>
    /// <param name="pType">Typ polozky.</param>
    /// <returns>Vraci true, pokud polozka existuje, false otherwise.</returns>
    public bool ContainsType(EBlockType pType)
    {
      // Searching both lists lets the manager's AddPrefab avoid creating a second tile for an
      // equipped item.
      foreach (var item in inventoryItemList)
      {
        if (item.type == pType)
        {
          return true;
        }
      }

      foreach (var item in inventoryItemListInactive)
      {
        if (item.type == pType)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Nahraje do inventare prefap zadane polozky.
    /// </summary>
    /// <param name="pItemType">Typ polozky</param>
    public void LoadItemPrefab(EBlockType pItemType, bool pEquiped = false)
    {
      if (!wasInitialized)
      {
        return;
      }
      
      // Vytvoreni polozky
      GameObject item =
        Instantiate(inventoryItemPrefab, itemsTableTransform); // Vytvoreni Prefabu z udanych parametru
      item.name = "Item" + pItemType;
      // The tile stays hidden until ReloadGUI positions and activates it.
      item.SetActive(false);

      // Vykresleni polozky
      int amount = inventoryManager.GetItemAmount(pItemType);
      CInventoryItemComponent inventoryItem = item.GetComponent<CInventoryItemComponent>();
      inventoryItem.Init(this, pItemType, amount, pEquiped);

      if (pEquiped)
      {
        inventoryItemListInactive.Add(inventoryItem);
      }
      else
      {
        inventoryItemList.Add(inventoryItem);
      }

      needToReloadGUI = true;
    }

    public void UnloadAllItemPrefabs()
    {
      // Runs backwards because UnloadItemPrefab shrinks the list. Equipped tiles in the inactive
      // list are left alone.
      for (int i = inventoryItemList.Count - 1; i >= 0; i--)
      {
        UnloadItemPrefab(inventoryItemList[i].type);
      }
    }

    /// <summary>
    /// Vyndavar polozky z listu a znici ji.
    /// Provadet pouze pri odebrani polozky z inventare, aby se odebral zaroven i prefab.
    /// </summary>
    public void UnloadItemPrefab(EBlockType pItemType)
    {
      // Najde prefap dane polozky v inventari.
      for (int i = 0; i < inventoryItemList.Count; i++)
      {
        CInventoryItemComponent item = inventoryItemList[i];
        if (item.type == pItemType)
        {
          Destroy(item.gameObject);
          inventoryItemList.Remove(item);
        }
      }

      needToReloadGUI = true;
    }

    /// <summary>
    /// Reload gui in inventory.
    /// </summary>
    /// <param name="pMenu">Loaded menu.</param>
    public void ReloadGUI(Menu pMenu = Menu.InventoryCross)
    {
      if (wasWindowSet && needToReloadGUI)
      {
        // Row starts at -1 so that the first tile's column 0 bumps it to row 0.
        int row = -1;
        int reloadedItems = 0;
        
        CInventoryItemComponent iItem;
        int invItemAmount = inventoryItemList.Count;
        for (int i = 0; i < invItemAmount; i++)
        {
          iItem = inventoryItemList[i];

          // Equiped items do not get represented in inventory GUI
          if (iItem.isEquiped)
          {
            continue;
          }

          // Points each tile at the menu script of the menu being shown; any other menu value
          // leaves the current script in place.
          switch (pMenu)
          {
            case Menu.InventoryCross:
              iItem.inventoryMenuScript = this;
              break;
            case Menu.InventoryChest:
              iItem.inventoryMenuScript = CSingleton<CGameController>.Instance.chestMenu.inventoryChestMenuScript;
              break;
            
            case Menu.ChestChest:
              iItem.inventoryMenuScript = CSingleton<CGameController>.Instance.chestMenu.chestChestMenuScript;
              break;
          }
          
          // Hide all items that are in bottom bar
          if (!iItem.isInInventory)
          {
            // Bottom-bar tiles are neither positioned nor activated, but they still had their menu
            // script reassigned above.
            continue;
          }

          // With 8 columns, the ninth placed tile has reloadedItems 8, which gives column 0. It
          // starts row 1 at startPos plus (0, -inventoryItemSpace).
          int currentColumn = reloadedItems % columns;
          reloadedItems++;

          if (currentColumn == 0)
          {
            row++;
          }

          GameObject itemGO = iItem.gameObject;
          itemGO.transform.SetParent(itemsTableTransform);
          itemGO.transform.localScale = CVector3.one;
          itemGO.transform.localPosition = startPos +
                                           new Vector2(
                                             currentColumn * inventoryItemSpace,
                                             -row * inventoryItemSpace);
          itemGO.SetActive(true);
        }

        Vector3 sizeDelta = itemsTableTransform.sizeDelta;
        // Counts every tile in the list, placed or skipped. For example, 10 tiles in 8 columns
        // give (1.25 + 1) * 74 = 166.5, plus the parent rect's y and 25.
        sizeDelta.y = (inventoryItemList.Count / (float) columns + 1) * 74 +
                      ((RectTransform)itemsTableTransform.parent).rect.y + 25f;
        itemsTableTransform.sizeDelta = sizeDelta;

        needToReloadGUI = false;
      }
    }

    /// <summary>
    /// Need to reload gui.
    /// </summary>
    public void SetReloadGUI()
    {
      needToReloadGUI = true;
    }

    public virtual void SelectedItem(CInventoryItemComponent pInventoryItem)
    {
      // After the old frame is reset and the new one highlighted, SwitchItems moves the clicked
      // type into the selected bottom-bar slot, and the tile then takes over the type that was
      // there.
      needToReloadGUI = true;
      
      if (selectedItem != null)
      {
        HighlightItem(selectedItem, defaultFrame);
      }
      selectedItem = pInventoryItem;
      HighlightItem(selectedItem, selectedFrame);
      inventoryManager.SwitchItems(pInventoryItem.type);
    }

    /// <summary>
    /// Set image and crafteMode on selected place in the inventory
    /// </summary>
    /// <param name="pNewItem">New item which should be changed</param>
    public void SetGuiItemOnSelectedPlace(EBlockType pNewItem)
    {
      // NULL means the bottom-bar slot was empty, so no type comes back to the inventory, and the
      // tile is destroyed and the grid rebuilt.
      if (pNewItem == EBlockType.NULL)
      {
        UnloadItemPrefab(selectedItem.type);
        selectedItem.Hide();
        selectedItem = null;
        ReloadGUI();
        return;
      }

      selectedItem.name = "Item" + pNewItem;

      int amount = inventoryManager.GetItemAmount(pNewItem);
      // Reuses the selected tile object for the returned type instead of creating a new one.
      selectedItem.Init(this, pNewItem, amount);
    }

    /// <summary>
    /// Znovu vykresli polozku v inventari.
    /// </summary>
    /// <param name="pType">Polozka</param>
    public void RefreshItem(EBlockType pType, int pAmount)
    {
      foreach (var item in inventoryItemList)
      {
        if (item.type == pType)
        { 
          item.ChangeAmountText(pAmount);
          return;
        }
      }
      
      // A tile found only among equipped tiles is moved back to the grid list; a reload is
      // requested only when no tile was found at all.
      foreach (var item in inventoryItemListInactive)
      {
        if (item.type == pType)
        {
          item.ChangeAmountText(pAmount);
          inventoryItemListInactive.Remove(item);
          inventoryItemList.Add(item);
          return;
        }
      }

      needToReloadGUI = true;
    }

    public void SetItemInBottomBar(EBlockType pType, bool pIsInBottomBar)
    {
      foreach (var item in inventoryItemList)
      {
        if (item.type == pType)
        {
          // Only unequipped tiles are searched. A reload is requested only when a tile returns to
          // the grid, because a tile going to the bottom bar is skipped by the next layout anyway.
          item.isInInventory = !pIsInBottomBar;
          
          if (!pIsInBottomBar)
          {
            needToReloadGUI = true;
          }
          
          break;
        }
      }
    }

    public void HighlightItem(CInventoryItemComponent pItem, Sprite pFrameSprite)
    {
      pItem.SetFrameImage(pFrameSprite);
    }

    public void EquipItem(EBlockType pType, bool pState)
    {
      CInventoryItemComponent item;
      
      if (pState)
      {
        int invItemAmount = inventoryItemList.Count;
        for (int i = 0; i < invItemAmount; i++)
        {
          if (inventoryItemList[i].type == pType)
          {
            item = inventoryItemList[i];
            
            // Removing inside the loop is fine because the method returns straight after.
            inventoryItemList.RemoveAt(i);
            inventoryItemListInactive.Add(item);
            item.Equip(true);
            return;
          }
        }
      }
      else
      {
        int invItemAmount = inventoryItemListInactive.Count;
        for (int i = 0; i < invItemAmount; i++)
        {
          if (inventoryItemListInactive[i].type == pType)
          {
            item = inventoryItemListInactive[i];
            
            inventoryItemListInactive.RemoveAt(i);
            inventoryItemList.Add(item);
            item.Equip(false);
            return;
          }
        }

        // When no equipped tile matches, a fresh unequipped tile is created instead.
        LoadItemPrefab(pType);
      }
    }
  }

  /// <summary>
  /// A value type, so the manager reads a copy, edits it and writes it back into its dictionary for
  /// changes to stick.
  /// </summary>
  [Serializable]
  public struct SInventoryItem
  {
    /// <summary>
    /// If true, item is in bottom bar.
    /// </summary>
    public bool inBottomBar;
    
    /// <summary>
    /// If true, item is equipped.
    /// </summary>
    public bool isEquipped;
    
    /// <summary>
    /// Amount of this item in inventory.
    /// </summary>
    public int amount;

    public SInventoryItem(int pAmount, bool pInBottomBar = false, bool pIsEquipped = false)
    {
      amount = pAmount;
      inBottomBar = pInBottomBar;
      isEquipped = pIsEquipped;
    }
  }
}
