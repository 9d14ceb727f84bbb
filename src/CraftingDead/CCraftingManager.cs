/*
 * Runs the crafting menu. It builds one list entry for each recipe that has a product, lays out
 * the entries of the selected tab with makeable ones first, and fills a panel with the selected
 * recipe's ingredients and product, each scaled by a multiplier. Clicking the same entry again
 * adds a batch, but only if the inventory still covers it. The craft button takes the ingredients
 * out and queues the order in a six-slot wait list; when a slot's timer ends, the product goes
 * into the inventory and later slots shift left. Init must run before the checks, because they use
 * the inventory manager it fetches.
 */
namespace CraftingDead {
    using System;
	using System.Collections.Generic;
	using System.Collections;
	using UnityEngine;
    using SolvoTix;
	using UnityEngine.UI;

    public class CCraftingManager : CMonoBehaviour {

        #region FIELDS

        [SerializeField]
        [Tooltip("Prefab polozky, kterou lze craftit")]
        private GameObject craftItemPrefab;

        [SerializeField]
        [Header("Crafting Menu")]
        [Tooltip("Tlacitko pridat/odebrat z oblibenych")]
        private Button favoriteButton;

        [SerializeField]
        [Tooltip("Obrazek tlacitka pridat/odebrat z oblibenych")]
        private Image favoriteImage;

        [SerializeField]
        [Tooltip("Obrazky ohraniceni tabu v crafting menu")]
        private Image[] tabs;

        [SerializeField]
        [Tooltip("Obrazky ikon tabu v crafting menu")]
        private Image[] tabsIcon;

        [Tooltip("Obrazky prirazovanych tabu (neaktivni,aktivni)")]
        [SerializeField]
        private Sprite[] tabsFrame;

        [SerializeField]
        [Tooltip("Obrazky ikon tabu - aktivni")]
        private Sprite[] tabsIconSelected;

        [Tooltip("Obrazky ikon tabu - neaktivni")]
        [SerializeField]
        private Sprite[] tabsIconNonSelected;

        [Tooltip("Prostor, kam se budou vkladat polozky")]
        [SerializeField]
        private RectTransform craftTableTransform;

        [Tooltip("Pocatecni pozice prvni polozky v craft menu")]
        [SerializeField]
        private Vector2 startPos;

        [Tooltip("Mezera mezi polozkami v craft menu")]
        [SerializeField]
        private float craftItemSpace;

        [Tooltip("Posunovac v craft menu")]
        [SerializeField]
        private Scrollbar scrollbar;

        /// <summary>
        /// Index 0 serves two roles: it is compared with the selected tab's int value, and it picks
        /// the star sprite out of the tab icon arrays.
        /// </summary>
        private const int ICON_STAR = 0;

        [SerializeField]
        [Tooltip("Obrazek aktivni polozky")]
        private Sprite itemActive;

        [SerializeField]
        [Tooltip("Obrazek neaktivni polozky")]
        private Sprite itemInActive;

        /// <summary>
        /// Slots 0 to NUM_RESOURCES-1 show ingredients and slot PRODUCT_POS shows the product, so
        /// the array needs at least five entries.
        /// </summary>
        [SerializeField]
        [Header("Crafting Panel")]
        [Tooltip("Pozice surovin a produktu")]
        private GameObject[] resourceList;

        /// <summary>
        /// Each slot carries a CCraftingItemWaiting. Loops bounded by NUM_WAITLIST assume at least
        /// six entries, while ResetCraftingItems walks the whole array.
        /// </summary>
        [SerializeField]
        [Tooltip("Pozice craftenych polozek")]
        private GameObject[] productList;

        [SerializeField]
        [Tooltip("Tlacitko na spusteni crafteni")]
        private Button craftButton;

        private const int NUM_WAITLIST = 6;
        private const int NUM_RESOURCES = 4;
        private const int PRODUCT_POS = 4;

        /// <summary>
        /// The int value of this tab indexes tabs, tabsIcon and the icon sprite arrays.
        /// </summary>
        private ECraftingTab selectedIndex;

        private List<CCraftingItemComponent> craftingItemList = new List<CCraftingItemComponent>();

        /// <summary>
        /// This is the entry whose recipe fills craftingBlocks and craftingProduct. It is null
        /// while the panel is empty.
        /// </summary>
        private CCraftingItemComponent selectedItem;

        /// <summary>
        /// Holds the ingredient list of the selected recipe, and stays null until something is
        /// selected. CheckNeedResources and StartCreating read it without a null check, so they
        /// need a current selection.
        /// </summary>
        private SResource[] craftingBlocks = null;

        private int[] craftingBlocksMultiplier = { 1, 1, 1, 1 }; // one per ingredient (NUM_RESOURCES)

        /// <summary>
        /// Holds the product entry of the selected recipe: its block type, its amount and the
        /// produceTime that the wait-list timer uses.
        /// </summary>
        private SProduct craftingProduct;

        /// <summary>
        /// Counts the batches ordered. AddCraftProduct raises and lowers it together with the
        /// ingredient multipliers.
        /// </summary>
        private int craftingProductMultiplier = 1;

        /// <summary>
        /// Scratch reference that StartCreating writes while it scans the wait-list slots.
        /// </summary>
        private CCraftingItemWaiting productListItem;

        private CInventoryManager blockManager;

        private CArmorManager armorManager;

        private CChestMenuManager chestManager;

        /// <summary>
        /// Set when entries are created, stock changes or the tab changes. ReloadCraftItems does
        /// nothing while it is false.
        /// </summary>
        private bool needToReloadGUI;

        /// <summary>
        /// Set from outside this class. CheckCraftComboSource and ShowTooltipHelp read it for
        /// recipes bound to a crafting table.
        /// </summary>
        public bool IsNearCraftingTable;

        public bool IsNearFurnace;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Read from the game controller on every access. The craft timer coroutines are started on
        /// this manager rather than on this component, and OnItemCrafted handles the menu being
        /// disabled when a timer ends.
        /// </summary>
        private CPlayerManager playerManager {
            get {
                return CSingleton<CGameController>.Instance.playerManager;
            }
        }

        #endregion

        #region UNITY_FUNCTIONS

        private void Awake() {
            CAssert.AutoCheck( this, EObjectsToCheck.All, EPublicFieldsSettings.All );
        }

        #endregion

        #region PUBLIC_FUNCTIONS

        /// <summary>
        /// Inicializace crafting manageru
        /// </summary>
        public void Init() {
            this.blockManager = CSingleton<CGameController>.Instance.crossMenu.GetBlockManager();
            this.armorManager = CSingleton<CGameController>.Instance.crossMenu.GetArmorManager();
            this.chestManager = CSingleton<CGameController>.Instance.chestMenu;
            this.craftingBlocks = null;             //Zresetování aktuálně vybrané polozky
            this.selectedIndex = ECraftingTab.Favorite;
            this.selectedItem = null;
            // Each call instantiates a new entry for every recipe and appends it to
            // craftingItemList.
            List<ECraftingCombo> allItems = CConfigCrafting.GetAllItems();
            this.LoadCraftItems( allItems );
        }

        private void OnEnable() {
            this.favoriteButton.interactable = false; //Po zapnuti je vzdy panel prazdny
            // Re-lays out the entries against the current stock before the menu is shown.
            this.ReloadCraftMenu();
        }

        private void OnDisable() {
            // Closing the menu drops the selection and the batch counts, so reopening starts at 1×
            // with an empty panel.
            this.ResetMultipliers();
            this.selectedItem = null;
            this.ClearCraftPanel();
        }

        /// <summary>
        /// Does nothing while no recipe is loaded. It resets only as many ingredient slots as the
        /// loaded recipe has, because AddCraftProduct raises only those slots.
        /// </summary>
        private void ResetMultipliers() {
            if( this.craftingBlocks != null ) {
                for( int i = 0; i < this.craftingBlocks.Length; i++ ) {
                    this.craftingBlocksMultiplier[i] = 1;
                }
                this.craftingProductMultiplier = 1;
            }
        }

        private void ReloadCraftMenu() {
            this.ReloadCraftItems();
            if( this.selectedItem != null ) {
                // After the layout pass, the selection is looked up again by recipe id, so it
                // points at the list entry for that recipe, or becomes null if none exists.
                this.selectedItem = this.FindCraftItem( this.selectedItem.CraftCombo );
            }
        }

        /// <summary>
        /// Aktualizuje obrazky v seznamu CraftingItems na puvodni
        /// </summary>
        private void ReloadCraftItems() {
            if(!this.needToReloadGUI) {
                return;
            }
            // Counts the rows placed so far; each row sits count × craftItemSpace below startPos.
            // For example, with startPos y = -20 and a spacing of 50, the third row lands at y =
            // -20 - 100 = -120.
            int count = 0;
            List<CCraftingItemComponent> notActiveItems = new List<CCraftingItemComponent>();      //List neaktivnich polozek
            // First pass: entries of the current tab that are makeable, judged by both stock and
            // workstation, get the active sprite and are placed first. The tab's other entries are
            // deferred, and entries of other tabs are hidden.
            for( int i = 0, _count = this.craftingItemList.Count; i < _count; i++ ) {
                CCraftingItemComponent item = this.craftingItemList[i];
                if( CConfigCrafting.CheckCraftComboTab( item.CraftCombo,this.selectedIndex ) ) {
                    if( this.CheckCraftItem( item.CraftCombo ) && CheckCraftComboSource(item.CraftCombo)) {
                        item.transform.GetComponent<Image>().sprite = this.itemActive;
                        RectTransform rt = ( RectTransform ) item.transform;
                        rt.SetParent( this.craftTableTransform );
                        rt.localScale = CVector3.one;
                        rt.localPosition = this.startPos + new Vector2( 0, -count * this.craftItemSpace );
                        // Stretches the row to the container width and zeroes the right offset so
                        // it fills the list horizontally.
                        rt.sizeDelta = new Vector2( this.craftTableTransform.rect.width, rt.sizeDelta.y );
                        rt.offsetMax = new Vector2( 0, rt.offsetMax.y );
                        item.SetActive( true, true,1f );
                    } else {
                        notActiveItems.Add( item );
                        continue;
                    }
                    count++;
                } else {
                    item.SetActive( false,false,1f );
                }
            }
            // Second pass: the deferred entries are placed below the makeable ones, marked not
            // active and faded to 0.3 alpha.
            for( int i = 0, _count = notActiveItems.Count; i < _count; i++ ) {
                CCraftingItemComponent item = notActiveItems[i];
                item.transform.GetComponent<Image>().sprite = this.itemInActive;
                RectTransform rt = ( RectTransform ) item.transform;
                rt.SetParent( this.craftTableTransform );
                rt.localScale = CVector3.one;
                rt.localPosition = this.startPos + new Vector2( 0, -count * this.craftItemSpace );
                rt.sizeDelta = new Vector2( this.craftTableTransform.rect.width, rt.sizeDelta.y );
                rt.offsetMax = new Vector2( 0, rt.offsetMax.y );
                item.SetActive( true,false,0.3f );
                count++;
            }
            Vector3 size = this.craftTableTransform.sizeDelta;
            // The content height is the number of rows times the spacing, plus the parent's
            // rect.y. For example, 4 rows × 60 = 240, plus a parent rect.y of -200, gives 40.
            size.y = count * this.craftItemSpace + ( ( RectTransform ) this.craftTableTransform.parent ).rect.y;
            this.craftTableTransform.sizeDelta = size;
        }

        /// <summary>
        /// Vytvoří craft items a naplní jejich data
        /// </summary>
        /// <param name="items">List crafting id itemu</param>
        private void LoadCraftItems( List<ECraftingCombo> items ) {
            List<ECraftingCombo> inactiveItemCombos = new List<ECraftingCombo>();
            List<EBlockType> inactiveItemProducts = new List<EBlockType>();
            for( int i = 0, _count = items.Count; i < _count; i++ ) {
                // Recipes whose product block type is EBlockType.Null get no entry.
                CConfigCrafting.craftingCombosProducts.TryGetValue( items[i], out var product );
                if( product.product.blockType == EBlockType.Null ) {
                    continue;
                }
                if( this.CheckCraftItem( items[i] ) ) {
                    this.LoadCraftItem( items[i], product.product.blockType );
                } else {
                    // This list holds the recipes that cannot be made yet.
                    inactiveItemCombos.Add( items[i] );
                    inactiveItemProducts.Add( product.product.blockType );
                }
            }
            // The two lists are filled in step, so the same index pairs a recipe with its product
            // type. Entries made here are created after the makeable ones.
            for( int i = 0, _count = inactiveItemCombos.Count; i < _count; i++ ) {
                this.LoadCraftItem( inactiveItemCombos[i], inactiveItemProducts[i] );
            }
        }

        /// <summary>
        /// Naplni komponentu craft itemu daty
        /// </summary>
        /// <param name="pItemCombo"></param>
        /// <param name="item"></param>
        private void LoadCraftItem( ECraftingCombo pItemCombo,EBlockType item ) {
            // Each entry is created under the list container and named after its product. The
            // reload flag is set so the next ReloadCraftItems positions it.
            GameObject pref = GameObject.Instantiate( this.craftItemPrefab,this.craftTableTransform.transform );
            CCraftingItemComponent itm = pref.GetComponent<CCraftingItemComponent>();
            pref.name = "Item" + item.ToString();
            pref.SetActive( true );
            itm.Init(pItemCombo, item);
            this.craftingItemList.Add( itm );
            this.needToReloadGUI = true;
        }

        /// <summary>
        /// Zkontroluje, zda je dost surovin k vyrobe Itemů
        /// </summary>
        private void CheckCraftItems() {
            // Unlike ReloadCraftItems, this pass neither reorders nor hides anything; it only
            // restyles entries that are already shown.
            for( int i = 0; i < this.craftingItemList.Count; i++) {
                CCraftingItemComponent itm = this.craftingItemList[i];
                // Every shown entry is re-checked, stock and workstation, so a row that a
                // refund made makeable is no longer dimmed.
                if( itm.gameObject.activeSelf ) {
                    if( this.CheckCraftItem( itm.CraftCombo ) && this.CheckCraftComboSource( itm.CraftCombo ) ) {
                        itm.transform.GetComponent<Image>().sprite = this.itemActive;
                        itm.SetActive( true, true,1f );
                    } else {
                        itm.transform.GetComponent<Image>().sprite = this.itemInActive;
                        itm.SetActive(true, false,0.3f );
                    }
                }
            }
        }

        /// <summary>
        /// Zjisti jestli je ItemType dostatek materialu k vyrobe
        /// </summary>
        /// <param name="pCombo"></param>
        /// <returns></returns>
        private bool CheckCraftItem( ECraftingCombo pCombo ) {
            // Returns true only when the recipe exists and the inventory holds every ingredient at
            // its 1× amount. A missing recipe gives false; an empty ingredient array gives true.
            SResource[] res;
            CConfigCrafting.craftingCombosResources.TryGetValue(pCombo, out res);

            if( res == null ) {
                return false;
            }
            for( int i = 0; i < res.Length; i++ ) {
                if( !this.blockManager.IsInInventoryAmount( res[i].blockType, res[i].amount ) ) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Aktualizuje panel Resource na puvodni
        /// </summary>
        private void ReloadCraftPanel() {
            // With no recipe loaded, the panel is cleared and a warning is logged instead of
            // indexing a null array.
            if(this.craftingBlocks == null) {
                this.ClearCraftPanel();
                Debug.LogWarning( "Craft produkt neni v dictionary!" );
                return;
            }
            CItemSource itemSouceInfo;
            // Ingredient i goes to slot i, scaled by its multiplier; an amount of 2 at 3× shows 6.
            // ResetResources then clears the unused slots up to NUM_RESOURCES, and the product
            // slot shows the product amount times the batch count.
            for( int i = 0; i < this.craftingBlocks.Length; i++ ) {
                itemSouceInfo = this.resourceList[i].GetComponent<CItemSource>();
                itemSouceInfo.SetResource( this.craftingBlocks[i].blockType, this.craftingBlocks[i].amount * this.craftingBlocksMultiplier[i] );
            }
            this.ResetResources( this.craftingBlocks.Length );
            itemSouceInfo = this.resourceList[PRODUCT_POS].GetComponent<CItemSource>();
            itemSouceInfo.SetResource( this.craftingProduct.product.blockType, this.craftingProduct.product.amount * this.craftingProductMultiplier );
        }

        /// <summary>
        /// Resetuje panel potrebnych surovin
        /// </summary>
        /// <param name="pIndex">Index od kteryho se iteruje</param>
        private void ResetResources( int pIndex = 0 ) {
            CItemSource itemSouceInfo;
            // Clears ingredient slots from pIndex up to NUM_RESOURCES-1 and leaves the product
            // slot alone.
            for( int i = pIndex; i < NUM_RESOURCES; i++ ) {
                itemSouceInfo = this.resourceList[i].GetComponent<CItemSource>();
                itemSouceInfo.ResetResource();
            }
        }

        /// <summary>
        /// Raises every multiplier first, then checks the stock, and undoes the raise if the stock
        /// falls short. For a recipe needing 3 wood with 7 in stock: 1× becomes 2× (6 needed) and
        /// is kept; 2× to 3× needs 9 and is rolled back to 2×.
        /// </summary>
        private void AddCraftProduct( ECraftingCombo pCraftCombo) {
            SResource[] res;
            CConfigCrafting.craftingCombosResources.TryGetValue( pCraftCombo, out res );
            if( res != null ) {
                for( int i = 0; i < res.Length; i++ ) {
                    this.craftingBlocksMultiplier[i]++;
                }
                this.craftingProductMultiplier++;
                bool resourcesEnough = this.CheckNeedResources();
                if( resourcesEnough ) {
                    this.ReloadCraftPanel();
                } else {
                    for( int i = 0; i < res.Length; i++ ) {
                        this.craftingBlocksMultiplier[i]--;
                    }
                    this.craftingProductMultiplier--;
                }
            } else {
                Debug.LogWarning( "Produkt neni v dictionary, ikdyz by mel byt" );
            }
        }

        /// <summary>
        /// Resetuje hodnoty panelu crafting
        /// </summary>
        private void ClearCraftPanel() {
            CItemSource itemSouceInfo;
            // Resets every slot in resourceList, the product slot included.
            for( int i = 0; i < this.resourceList.Length; i++ ) {
                itemSouceInfo = this.resourceList[i].GetComponent<CItemSource>();
                itemSouceInfo.ResetResource();
            }
            itemSouceInfo = this.resourceList[PRODUCT_POS].GetComponent<CItemSource>();
            itemSouceInfo.ResetResource();
        }

        /// <summary>
        /// Spusteni crafteni na tlacitko
        /// </summary>
        public void CraftingButtonClick() {
            // The Unity object conversion is false for both null and destroyed components.
            if( this.selectedItem ) {
                // The stock is checked again at the current multipliers, since the inventory may
                // have changed after the item was selected.
                bool isEnough = this.CheckNeedResources();
                if( !isEnough ) {
                    return;
                }
                CSingleton<CCraftingDead>.Instance.ga.SendLogEvent(
                        new EventHitBuilder()
                            .SetEventCategory( "Game" )
                            .SetEventAction( "Crafting Started" )
                            .SetEventLabel( selectedItem.Type.ToString() )
                            .SetEventValue( 0 )
                            );
                // StartCreating reads craftingBlocks and the multipliers to remove the
                // ingredients, so it runs before the selection is dropped. The multipliers stay as
                // they are; the next OnSelectItem resets them, because selectedItem is null by
                // then.
                this.StartCreating( this.selectedItem.CraftCombo );
                this.needToReloadGUI = true;
                // Re-ranks the entries against the reduced stock before the panel and the craft
                // button are cleared.
                this.ReloadCraftMenu();
                this.selectedItem = null;
                this.favoriteButton.interactable = false;
                this.CheckCraftButton();
                this.ClearCraftPanel();
            }
        }

        /// <summary>
        /// Zkontroluje jestli je dostatek surovin pro vybrany item
        /// </summary>
        /// <returns>pravda/nepravda</returns>
        private bool CheckNeedResources() {
            // Each ingredient's amount is multiplied by its own multiplier before the stock check,
            // so this check covers the whole order.
            for( int i = 0; i < this.craftingBlocks.Length; i++ ) {
                if( !this.blockManager.IsInInventoryAmount( this.craftingBlocks[i].blockType, this.craftingBlocks[i].amount * this.craftingBlocksMultiplier[i] ) ) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Linear search that returns the first entry with the recipe id, or null when there is
        /// none.
        /// </summary>
        private CCraftingItemComponent FindCraftItem( ECraftingCombo pCraftCombo) {
            for( int i = 0; i < this.craftingItemList.Count; i++ ) {
                if( this.craftingItemList[i].CraftCombo == pCraftCombo ) {
                    return this.craftingItemList[i];
                }
            }
            return null;
        }

        #region CraftingWaitList
        /// <summary>
        /// Prida item do waitlistu
        /// </summary>
        /// <param name="pCraftCombo">Co se bude vyrabet</param>
        private void StartCreating( ECraftingCombo pCraftCombo ) {
            // Scans the slots from 0. The first slot that has no timer, or that already holds the
            // same product type, takes the order. If every slot holds a different running product,
            // the loop ends without removing ingredients or queuing anything.
            for( int i = 0; i < NUM_WAITLIST; i++ ) {
                this.productListItem = this.productList[i].GetComponent<CCraftingItemWaiting>();
                bool theSameProduct = this.productListItem.ProductType == this.craftingProduct.product.blockType;
                if( !this.productListItem.IsSetTimer() || theSameProduct ) {
                    for( int j = 0; j < this.craftingBlocks.Length; j++ ) {
                        if( this.craftingBlocks[j].blockType != EBlockType.Null ) {
                            // Removes amount × multiplier for each ingredient; entries of type
                            // Null are skipped.
                            this.blockManager.RemoveItemAmount( this.craftingBlocks[j].blockType, this.craftingBlocks[j].amount * this.craftingBlocksMultiplier[j] );
                        }
                    }
                    // A matching product is merged by adding the batch count to the slot.
                    // Otherwise the slot gets the recipe, and only slot 0 starts a timer right
                    // away; later slots wait until CheckWaitList shifts them to the front.
                    if( theSameProduct ) {
                        this.productListItem.AddMultiplier( this.craftingProductMultiplier );
                    } else {
                        this.productListItem.SetParams( pCraftCombo, this.craftingProduct, this.craftingProductMultiplier );
                        if( i == 0 ) {
                            Coroutine timer = playerManager.StartCoroutine( this.CraftingCoroutine( this.craftingProduct.produceTime ), false );
                            this.productListItem.SetTimer( timer );
                        }
                    }
                    return;
                }
            }
        }

        private IEnumerator CraftingCoroutine( float pTime ) {
            // WaitForSeconds counts scaled game time, so a paused time scale delays crafting.
            yield return new WaitForSeconds( pTime );
            this.OnItemCrafted();
        }

        /// <summary>
        /// Takes the first slot whose timer is done and delivers item.Amount of its product to the
        /// inventory and the pickup notice. Armor is also handed to the armor manager.
        /// </summary>
        private void OnItemCrafted() {
            CCraftingItemWaiting item = null;
            int index = -1;
            for( int i = 0; i < NUM_WAITLIST; i++ ) {
                item = this.productList[i].GetComponent<CCraftingItemWaiting>();
                if( item.IsTimerDone() ) {
                    index = i;
                    break;
                }
            }
            if( item == null ) {
                return;
            }
            CSingleton<CGameController>.Instance.uItemPickedManager.PickedItem( item.ProductType, item.Amount );
            this.blockManager.AddItem( item.ProductType, item.Amount, false );
            
            if( CConfigBlocks.GetBlockCategory( item.ProductType ) == EBlockCategory.Armor ) {
                this.armorManager.AddItem(item.ProductType);
            }
            this.playerManager.audioHandle.PlaySound( EPlayerSound.CraftingComplete, false, false );
            // A slot with more than one batch restarts its timer with one batch fewer, so a 3×
            // order fires three times. Its last batch empties the slot, and the later slots shift
            // left.
            if( item.GetMultiplier() > 1 ) {
                Coroutine timer = this.playerManager.StartCoroutine( this.CraftingCoroutine( item.ProduceTime ), false );
                item.SubMultiplier( 1 );
                item.SetTimer( timer );
            } else {
                item.ResetTimer(true);
                this.CheckWaitList( index );
            }
            this.needToReloadGUI = true;
            // When the menu is hidden, whichever inventory, armor or chest panel is open is
            // refreshed so the new stock shows. Otherwise the crafting list and the craft button
            // are refreshed.
            if(!this.isActiveAndEnabled) {
                if(this.blockManager.isActiveAndEnabled) {
                    this.blockManager.ReloadGUI( true );
                }
                if( this.armorManager.isActiveAndEnabled ) {
                    this.armorManager.ReloadGUI(true);
                }
                if( this.chestManager.isActiveAndEnabled ) {
                    this.chestManager.ReloadGUI(false);
                }
                
            } else {
                this.ReloadCraftMenu();
                this.CheckCraftButton();
            }
        }

        /// <summary>
        /// Udela posun
        /// </summary>
        /// <param name="pId">Kdy nebo od ktere pozice se ma posunovat doleva</param>
        private void CheckWaitList( int pId) {
            // Shifts slots left from pId: slot i takes slot i+1 while that slot has a timer, and
            // the shift stops at the first empty slot. For example, when slot 0 finishes with
            // slots 1 and 2 filled, 1 moves to 0 and its timer starts, 2 moves to 1, and the empty
            // slot 3 stops the loop.
            for( int i = pId; i < NUM_WAITLIST - 1; i++ ) {
                if(!this.MoveItem( i, i + 1 )) {
                    break;
                }
                if(i == 0) {
                    CCraftingItemWaiting item = this.productList[i].GetComponent<CCraftingItemWaiting>();
                    Coroutine timer = this.playerManager.StartCoroutine( this.CraftingCoroutine( item.ProduceTime ), false );
                    item.SetTimer( timer );
                }
            }
        }

        /// <summary>
        /// Copies the second slot into the first and resets the second. It returns false, moving
        /// nothing, when the second slot has no timer.
        /// </summary>
        private bool MoveItem( int pId1, int pId2 ) {
            CCraftingItemWaiting _item1 = this.productList[pId1].GetComponent<CCraftingItemWaiting>();
            CCraftingItemWaiting _item2 = this.productList[pId2].GetComponent<CCraftingItemWaiting>();
            if( _item2.IsSetTimer() ) {
                _item1.SetItem( _item2 );
                _item2.ResetTimer( false );
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Udalost po vybrani craftItemu
        /// </summary>
        /// <param name="pItem"></param>
        public void OnSelectItem( CCraftingItemComponent pItem ) {
            // In the Favorite tab the button removes the item, so it is enabled. In other tabs it
            // is enabled only for items that are not favorites yet.
            if( this.selectedIndex == ECraftingTab.Favorite ) {
                this.favoriteButton.interactable = true;
            } else {
                this.favoriteButton.interactable = !pItem.IsFavorite;
            }
            // A new selection resets the multipliers before craftingBlocks is replaced, so the
            // slots the previous recipe raised go back to 1. It then loads the recipe data and
            // fills the panel, and explains with a tooltip why the entry is not makeable. Clicking
            // the selected entry again adds a batch.
            if( this.selectedItem == null || ( this.selectedItem != null && pItem.CraftCombo != this.selectedItem.CraftCombo ) ) {
                this.ResetMultipliers();
                CConfigCrafting.craftingCombosResources.TryGetValue( pItem.CraftCombo, out this.craftingBlocks );
                CConfigCrafting.craftingCombosProducts.TryGetValue( pItem.CraftCombo, out this.craftingProduct );
                this.selectedItem = pItem;
                this.ReloadCraftPanel();
                if(!this.selectedItem.IsActive) {
                    this.ShowTooltipHelp();
                }
            } else {
                if( this.selectedItem.IsActive ) {
                    this.AddCraftProduct( pItem.CraftCombo );
                }
            }
            this.CheckCraftButton();
        }

        /// <summary>
        /// The button is enabled only with a selection whose entry is active and whose current
        /// multipliers are covered by the stock.
        /// </summary>
        private void CheckCraftButton() {
            if( this.selectedItem != null ) {
                this.craftButton.interactable = this.selectedItem.IsActive;
                if( this.craftButton.interactable ) {
                    if( !this.CheckNeedResources() ) {
                        this.craftButton.interactable = false;
                    }
                }
            } else {
                this.craftButton.interactable = false;
            }
        }

        private void ShowTooltipHelp() {
            // A missing workstation is reported instead of missing resources; each tooltip shows
            // for 2 seconds.
            ECraftingSource source = CConfigCrafting.GetComboSource(this.selectedItem.CraftCombo);
            switch( source ) {
                case ECraftingSource.CraftingTable:
                    if(!this.IsNearCraftingTable) {
                        CSingleton<CGameController>.Instance.tooltipController.AddTooltip( CSingleton<CTranslation>.Instance.GetText( "Tooltip.AwayFromCraftingTable" ), 2.0f );
                        return;
                    }
                    break;
                case ECraftingSource.Furnace:
                    if( !this.IsNearFurnace ) {
                        CSingleton<CGameController>.Instance.tooltipController.AddTooltip( CSingleton<CTranslation>.Instance.GetText( "Tooltip.AwayFromFurnace" ),2.0f );
                        return;
                    }
                    break;
            }
            CSingleton<CGameController>.Instance.tooltipController.AddTooltip( CSingleton<CTranslation>.Instance.GetText( "Tooltip.NotEnoughResources" ), 2.0f );
        }

        public void CraftingMenuClick( int tabIndex ) {
            // Clicking the tab that is already open changes nothing.
            if( tabIndex != ( int ) this.selectedIndex ) {
                this.favoriteButton.interactable = false;             //Tlacitko neni aktivni, dokud se nevybere item
                this.ResetCraftPanel();                         //Reset panelu craftingItems
                this.scrollbar.value = 1;                       //Posun pozici na vychozi
                // The tab being left gets tabsFrame[0] and its non-selected icon; the new tab gets
                // tabsFrame[1] and its selected icon.
                this.tabs[( int ) this.selectedIndex].sprite = this.tabsFrame[0];
                this.tabs[tabIndex].sprite = this.tabsFrame[1];
                this.tabsIcon[( int ) this.selectedIndex].sprite = this.tabsIconNonSelected[( int ) this.selectedIndex];
                this.tabsIcon[tabIndex].sprite = this.tabsIconSelected[tabIndex];
                this.selectedIndex = ( ECraftingTab ) tabIndex;
                // In the Favorite tab the favorite button shows the non-selected star, and
                // elsewhere the selected one.
                if( ( int ) this.selectedIndex == ICON_STAR ) {
                    this.favoriteImage.sprite = this.tabsIconNonSelected[ICON_STAR];
                } else {
                    this.favoriteImage.sprite = this.tabsIconSelected[ICON_STAR];
                }
                this.needToReloadGUI = true;
                this.ReloadCraftMenu();
            }
        }

        /// <summary>
        /// Reseto hodnoty na prazdne hodnoty
        /// </summary>
        private void ResetCraftPanel() {
            // Drops the selection and its batch counts and leaves the craft button disabled.
            this.ResetMultipliers();
            this.ClearCraftPanel();
            this.selectedItem = null;
            this.CheckCraftButton();
        }

        /// <summary>
        /// Udalost po kliku na polozku ve waitlistu, vrati suroviny
        /// </summary>
        /// <param name="pId"></param>
        public void CraftingItemWaitClick( int pId ) {
            // Cancels a slot: it refunds amount × multiplier per ingredient, so 2 iron at 3×
            // returns 6. Because OnItemCrafted lowers the multiplier after each finished batch,
            // only the batches still pending are refunded. The later slots then shift left and the
            // entries are restyled.
            CCraftingItemWaiting item = this.productList[pId].GetComponent<CCraftingItemWaiting>();
            CConfigCrafting.craftingCombosResources.TryGetValue( item.CraftCombo, out var res );
            if( res != null ) {
                for( int i = 0; i < res.Length; i++ ) {
                    if( res[i].blockType != EBlockType.Null ) {
                        this.blockManager.AddItem( res[i].blockType, res[i].amount * item.GetMultiplier(), false );
                    }
                }
            }
            item.ResetTimer(true);
            this.CheckWaitList( pId);
            this.CheckCraftItems();
            this.CheckCraftButton();
        }

        /// <summary>
        /// Prida/Odebere/ z oblibenych
        /// </summary>
        public void SetFavorite() {
            // In the Favorite tab this removes the favorite; in any other tab it adds one. It
            // needs a selection, and the favorite button is only enabled after one.
            CConfigCrafting.SetCraftComboFavorite( this.selectedItem.CraftCombo, !( this.selectedIndex == ECraftingTab.Favorite ) );
            this.needToReloadGUI = true;
            // Only the Favorite tab's rows change when favorites change, so only that tab is
            // re-laid out.
            if( this.selectedIndex == ECraftingTab.Favorite ) {
                this.ReloadCraftMenu();
            }
            this.selectedItem.IsFavorite = !( this.selectedIndex == ECraftingTab.Favorite );
            this.favoriteButton.interactable = false;
        }

        private bool CheckCraftComboSource( ECraftingCombo pCombo) {
            ECraftingSource source = CConfigCrafting.GetComboSource(pCombo);
            switch(source) {
                case ECraftingSource.CraftingTable:
                    return this.IsNearCraftingTable;
                case ECraftingSource.Furnace:
                    return this.IsNearFurnace;
            }
            // Recipes with any other source need no workstation.
            return true;
        }

        /// <summary>
        /// Refunds every slot's pending ingredients and empties all slots, so no shift is needed
        /// afterwards.
        /// </summary>
        public void ResetCraftingItems() {
            for( int i = 0; i < this.productList.Length; i++ ) {
                CCraftingItemWaiting item = this.productList[i].GetComponent<CCraftingItemWaiting>();
                CConfigCrafting.craftingCombosResources.TryGetValue(item.CraftCombo, out var res);
                if( res != null ) {
                    for( int j = 0; j < res.Length; j++ ) {
                        if( res[j].blockType != EBlockType.Null ) {
                            this.blockManager.AddItem( res[j].blockType, res[j].amount * item.GetMultiplier(), false );
                        }
                    }
                }
                item.ResetTimer(true);
            }
        }

        public void PauseCrafting() {
            // Only slot 0 is paused, since StartCreating and CheckWaitList start timers for that
            // slot.
            CCraftingItemWaiting item = this.productList[0].GetComponent<CCraftingItemWaiting>();
            if( item.IsSetTimer() ) {
                item.PauseTimer();
            }
        }

        public void ResumeCrafting() {
            CCraftingItemWaiting item = this.productList[0].GetComponent<CCraftingItemWaiting>();
            if(item.IsSetTimer()) {
                // Resuming starts a new coroutine for the remaining time and hands it to the slot.
                item.ResumeTimer( this.playerManager.StartCoroutine( this.CraftingCoroutine( item.RestTime ), false ) );
            }
        }
        
        #endregion

    }
}
