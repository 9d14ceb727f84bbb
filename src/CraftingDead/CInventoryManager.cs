using System.Collections.Generic;
using System.Linq;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
  /// <summary>
  /// Holds item counts keyed by block type and keeps the inventory GUI, the bottom bar and the
  /// armour manager in step with them; adding and removing only take effect in survival mode.
  /// </summary>
  public class CInventoryManager : CMonoBehaviour
  {
    [Tooltip("Skript ovladajici menu inventare")]
    [SerializeField]
    public CInventoryMenuScript inventoryMenuScript;

    /// <summary>
    /// Values are structs, so every change must be written back with the indexer or it is lost.
    /// </summary>
    private Dictionary<EBlockType, SInventoryItem> inventoryItems = new Dictionary<EBlockType, SInventoryItem>(new EBlockTypeComparer());
    private CBottomBarManager bottomBarManager;
    private CArmorManager armorManager;
    public bool prefabsLoaded;

    public Dictionary<EBlockType, SInventoryItem> itemsAll
    {
      get { return inventoryItems; }
    }
    
    public Dictionary<EBlockType, SInventoryItem> itemsInInventoryOnly
    {
      get { return GetItems(false); } 
    }
    
    public Dictionary<EBlockType, SInventoryItem> itemsInBottomBarOnly
    {
      get { return GetItems(true); }
    }
    
    private void Awake()
    {
      CAssert.AutoCheck(this);
    }

    private void OnEnable()
    {
      ReloadGUI(false);
    }
    
    /// <summary>
    /// Init must run before AddItem, RemoveItemAmount or SwitchItems, since those use the bottom
    /// bar and armour managers fetched here. When pBackpackItems is null, each item keeps the
    /// inBottomBar flag it came with.
    /// </summary>
    public void Init(Dictionary<EBlockType, SInventoryItem> pInventoryItems, IList<EBlockType> pBackpackItems = null)
    {
      bottomBarManager = CSingleton<CGameController>.Instance.bottomBar;
      armorManager = CSingleton<CGameController>.Instance.crossMenu.GetArmorManager();
      
      foreach (KeyValuePair<EBlockType, SInventoryItem> itemPair in pInventoryItems)
      {
        SInventoryItem item = itemPair.Value;
        
        if (pBackpackItems != null)
        {
          item.inBottomBar = pBackpackItems.Contains(itemPair.Key);
        }
        
        inventoryItems[itemPair.Key] = item;
      }
      
      inventoryMenuScript.Init();
    }

    public SInventoryItem GetItem(EBlockType pType)
    {
      // Throws KeyNotFoundException for a type not in the inventory; use GetItemAmount for a count
      // that returns zero instead.
      return inventoryItems[pType];
    }

    public int GetItemAmount(EBlockType pType)
    {
      SInventoryItem item;
      return inventoryItems.TryGetValue(pType, out item) ? item.amount : 0;
    }

    /// <summary>
    /// Switch item type on selected place in bottom bar
    /// </summary>
    public void SwitchItems(EBlockType pInventoryItemType)
    {
      EBlockType oldType = bottomBarManager.SelectedItemType;

      // The old type's flag is cleared first, so an item swapped with itself ends up marked as
      // being in the bottom bar.
      SetItemState(oldType, false);
      SetItemState(pInventoryItemType, true);
      
      // The GUI slot is rewritten with the old type, which moves the item leaving the bar back
      // into the grid slot the new item vacated.
      inventoryMenuScript.SetGuiItemOnSelectedPlace(oldType);
      bottomBarManager.SetItemOnSelectedPlace(pInventoryItemType);
    }

    /// <summary>
    /// Pridava polozku do invenatare.
    /// </summary>
    /// <param name="pType">Typ polozky.</param>
    /// <param name="pAmount">Pocet polozek.</param>
    public void AddItem(EBlockType pType, int pAmount = 1, bool pEquiped = false)
    {
      // Zero or negative amounts are ignored, so this call never reduces a count.
      if (pAmount <= 0)
      {
        CDebug.Log("Nic k pridani.");
        return;
      }

      // Kontrola zda jsem ve spravnem modu.
      if (CSingleton<CGameController>.Instance.gameMode != CCraftingDead.EGameMode.SurvivalMode)
      {
        return;
      }
      
      SInventoryItem val;
      
      // Pridani zbrane do inventare
      if (inventoryItems.TryGetValue(pType, out val))
      {
        val.amount += pAmount;
        inventoryItems[pType] = val;
        inventoryMenuScript.RefreshItem(pType, val.amount);
      }

      // Zbran neni v inventari, takze ji tam pridam
      else
      {
        // val is default here, so its amount starts at zero and its flags are false: new items
        // always start outside the bottom bar and unequipped, and pEquiped only affects which GUI
        // list the prefab goes to.
        val.amount += pAmount;
        inventoryItems.Add(pType, val);
        inventoryMenuScript.LoadItemPrefab(pType, pEquiped);
      }
      
      // pridani armoru do struktury
      if (CConfigBlocks.GetBlockCategory(pType) == EBlockCategory.Armor)
      {
        // Armour is reported once per call, not once per unit added.
        armorManager.AddItem(pType);
      }
      
      bottomBarManager.OnAddedPiece(pType);
    }

    /// <summary>
    /// Remove item from inventory.
    /// </summary>
    /// <param name="pType">Item which should be removed.</param>
    public void RemoveItem(EBlockType pType)
    {
      // Throws if the type is absent, because the amount is read before RemoveItemAmount checks
      // for the key.
      RemoveItemAmount(pType, inventoryItems[pType].amount);
    }

    public void RemoveItemAmount(EBlockType pType, int pAmount = 1)
    {
      // Kontrola zda jsem ve spravnem modu.
      if (CSingleton<CGameController>.Instance.gameMode != CCraftingDead.EGameMode.SurvivalMode)
      {
        return;
      }

      // Zjisti jeslti v inventari mam dostatek itemu k odebrani
      SInventoryItem val;
      try
      {
        val = inventoryItems[pType];
      }
      catch (KeyNotFoundException)
      {
        Debug.Log("Tento blok neni v inventari!");
        return;
      }

      // odebrani polozky z inventare
      val.amount -= pAmount;
      if (val.amount <= 0)
      {
        inventoryItems.Remove(pType);
        inventoryMenuScript.UnloadItemPrefab(pType);
      }
      else
      {
        inventoryItems[pType] = val;
        inventoryMenuScript.RefreshItem(pType, val.amount);
      }
      
      // odeberu armor ze seznamu
      if (CConfigBlocks.GetBlockCategory(pType) == EBlockCategory.Armor)
      {
        // Armour is removed on every call, even when some units remain.
        armorManager.RemoveItem(pType);
      }
      
      bottomBarManager.OnRemovedPiece(pType);
    }
    
    public bool IsInInventory(EBlockType pType)
    {
      if (pType == EBlockType.NULL)
      {
        return false;
      }
      
      return inventoryItems.ContainsKey(pType);
    }

    /// <summary>
    /// Returns true if item is in the inventory with atleast 'pAmount'.
    /// </summary>
    /// <param name="pType">Item type</param>
    /// <param name="pAmount">Required amount.</param>
    /// <returns>True if item is in the inventory with atleast 'pAmount'.</returns>
    public bool IsInInventoryAmount(EBlockType pType, int pAmount)
    {
      if (pType == EBlockType.NULL)
      {
        return false;
      }
      
      // A missing type leaves item at its default amount of zero, so a request for zero or less
      // still returns true.
      SInventoryItem item;
      inventoryItems.TryGetValue(pType, out item);
      return item.amount >= pAmount;
    }

    public void SetItemState(EBlockType pType, bool pInBottomBar)
    {
      // NULL marks an empty bar slot and is skipped without logging an error.
      if (pType == EBlockType.NULL)
      {
        return;
      }

      SInventoryItem item;
      if (!inventoryItems.TryGetValue(pType, out item))
      {
        CDebug.LogError(pType + " nenajdeny v inventari (inventoryItems)", this);
        return;
      }

      item.inBottomBar = pInBottomBar;
      inventoryItems[pType] = item;
      
      inventoryMenuScript.SetItemInBottomBar(pType, pInBottomBar);
    }

    public void AddPrefab(EBlockType pType, bool pIsEquiped = false)
    {
      if (!inventoryItems.ContainsKey(pType))
      {
        CDebug.LogError(pType + " nenajdeny v inventari (inventoryItems)", this);
        return;
      }
      
      if (!inventoryMenuScript.ContainsType(pType))
      {
        inventoryMenuScript.LoadItemPrefab(pType, pIsEquiped);
      }
    }

    /// <summary>
    /// Get items by this param.
    /// </summary>
    /// <param name="pInBottomBar">If true, only items that are placed in bottom bar are returned.</param>
    /// <returns>Items by selected param.</returns>
    public Dictionary<EBlockType, SInventoryItem> GetItems(bool pInBottomBar)
    {
      // The copy uses EBlockTypeComparer, while the main dictionary's comparer comes from whoever
      // built it.
      Dictionary<EBlockType, SInventoryItem> items = new Dictionary<EBlockType, SInventoryItem>(new EBlockTypeComparer());
      foreach (var itemPair in inventoryItems)
      {
        if (itemPair.Value.inBottomBar == pInBottomBar)
        {
          items.Add(itemPair.Key, itemPair.Value);
        }
      }

      return items;
    }

    /// <summary>
    /// Get all items type by param pCategory.
    /// </summary>
    /// <param name="pCategory">Category of items.</param>
    /// <param name="pIgnoreBottomBar">If true, do NOT select items that are located in bottom bar.</param>
    /// <returns>List of items type.</returns>
    public List<EBlockType> GetItemTypesByCategory(EBlockCategory pCategory, bool pIgnoreBottomBar)
    {
      List<EBlockType> items = new List<EBlockType>();

      foreach (var itemPair in inventoryItems)
      {
        if (pIgnoreBottomBar)
        {
          if (itemPair.Value.inBottomBar)
          {
            continue;
          }
        }

        EBlockCategory category = CConfigBlocks.GetBlockCategory(itemPair.Key);
        // Matches when every flag of the item's category is inside pCategory, so pCategory can
        // combine several categories. An item whose category is zero matches any filter.
        if ((category & pCategory) == category)
        {
          items.Add(itemPair.Key);
        }
      }

      return items;
    }
    
    public virtual List<EBlockType> GetAllItemsType(bool pIgnoreBottomBar)
    {
      List<EBlockType> items = new List<EBlockType>();

      foreach (var itemPair in inventoryItems)
      {
        if (pIgnoreBottomBar)
        {
          if (itemPair.Value.inBottomBar)
          {
            continue;
          }
        }
        
        items.Add(itemPair.Key);
      }

      return items;
    }

    /// <summary>
    /// Get items by category.
    /// </summary>
    /// <param name="pCategory">Category of items.</param>
    /// <param name="pIgnoreBottomBar">If true, do NOT select items that are located in bottom bar.</param>
    /// <returns>List of item pairs.</returns>
    public List<KeyValuePair<EBlockType, SInventoryItem>> GetItemsByCategory(EBlockCategory pCategory, bool pIgnoreBottomBar)
    {
      List<KeyValuePair<EBlockType, SInventoryItem>> items = new List<KeyValuePair<EBlockType, SInventoryItem>>();

      foreach (var itemPair in inventoryItems)
      {
        if (pIgnoreBottomBar)
        {
          if (itemPair.Value.inBottomBar)
          {
            continue;
          }
        }

        EBlockCategory category = CConfigBlocks.GetBlockCategory(itemPair.Key);
        if ((category & pCategory) == category)
        {
          items.Add(itemPair);
        }
      }

      return items;
    }

    public void RemoveAllItemsFromBottomBar()
    {
      // Cache items as adding / removing from dictionary iterated dictionary is forbidden
      var cachedItems = inventoryItems.ToArray();
      
      foreach (KeyValuePair<EBlockType, SInventoryItem> itemPair in cachedItems)
      {
        if (itemPair.Value.inBottomBar)
        {
          RemoveItemAmount(itemPair.Key, itemPair.Value.amount);
        }
      }
    }

    /// <summary>
    /// Equip item.
    /// </summary>
    public void EquipItem(EBlockType pType, bool pEquiped)
    {
      SInventoryItem val;
      // The flag is only stored for items already held, but the GUI update below runs either way.
      if (inventoryItems.TryGetValue(pType, out val))
      {
        val.isEquipped = pEquiped;
        inventoryItems[pType] = val;
      }
      
      // When the bottom bar takes the item, the inventory grid is left as it is.
      if (bottomBarManager.EquipItem(pType))
      {
        return;
      }

      inventoryMenuScript.EquipItem(pType, pEquiped);
    }
    
    public virtual void ReloadGUI(bool pReloadAnyway = false)
    {
      if (pReloadAnyway)
      {
        inventoryMenuScript.SetReloadGUI();
      }

      inventoryMenuScript.ReloadGUI();
    }

    public void RemoveRandomItems(float pPercentToRemove, bool pRemoveAtLeastOne = true)
    {
      // Counts distinct item types, not units; for example 7 types at 0.3 gives (int)2.1 = 2 types
      // removed.
      int itemsToRemove = (int)(itemsAll.Count * pPercentToRemove);
      if (itemsToRemove == 0 && pRemoveAtLeastOne)
      {
        itemsToRemove = 1;
      }

      List<EBlockType> removableItems = itemsAll.Keys.ToList();
      
      // Each pick is taken out of removableItems, so no type is drawn twice and the loop ends
      // early when the list runs out.
      for (int i = 0; i < itemsToRemove && removableItems.Count > 0; i++)
      {
        EBlockType itemToRemove = removableItems[Random.Range(0, removableItems.Count)];
        removableItems.Remove(itemToRemove);
        // RemoveItem drops the whole stack, not a single unit.
        RemoveItem(itemToRemove);
        itemsAll.Remove(itemToRemove);
      }
    }
  }
}
