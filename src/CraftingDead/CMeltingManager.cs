/*
 * Runs the furnace menu: a scrolling list of meltable items and fuels split into a Resource tab
 * and an Energy tab, a panel showing the chosen input, fuel and product, and a six-slot wait
 * queue. Init builds the rows and must run before OnEnable or any click reads them. Picking a
 * resource loads its recipe, picking it again adds a piece, and picking a fuel sets the energy per
 * unit. MeltingButtonClick moves items from the inventory into the queue. Each timer's coroutine
 * calls OnItemMelted, which pays out a piece, then restarts, refunds or shifts the queue.
 */
using System;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace CraftingDead {
	public class CMeltingManager : CMonoBehaviour {
		/// <summary>
		/// Slot count of the wait queue. productList needs at least this many entries, because the
		/// queue loops index it directly.
		/// </summary>
		private const int NUM_WAITLIST = 6;

		[TooltipAttribute("Prefab polozky, kterou lze tavit")]
		[SerializeField]
		private GameObject meltingItemPrefab;

		[TooltipAttribute("Obrazky ohraniceni tabu v melting menu")]
		[SerializeField]
		[Header("Melting Menu")]
		private Image[] tabs;

		[TooltipAttribute("Obrazky ikon tabu v melting menu")]
		[SerializeField]
		private Image[] tabsIcon;

		[TooltipAttribute("Obrazky prirazovanych tabu (neaktivni,aktivni)")]
		[SerializeField]
		private Sprite[] tabsFrame;

		[TooltipAttribute("Obrazky ikon tabu - aktivni")]
		[SerializeField]
		private Sprite[] tabsIconSelected;

		[TooltipAttribute("Obrazky ikon tabu - neaktivni")]
		[SerializeField]
		private Sprite[] tabsIconNonSelected;

		[TooltipAttribute("Prostor, kam se budou vkladat polozky")]
		[SerializeField]
		private RectTransform meltingTableTransform;

		[TooltipAttribute("Posunovac v melting menu")]
		[SerializeField]
		private Scrollbar scrollbar;

		[TooltipAttribute("Obrazek aktivni polozky")]
		[SerializeField]
		private Sprite itemActive;

		[TooltipAttribute("Obrazek neaktivni polozky")]
		[SerializeField]
		private Sprite itemInActive;

		[TooltipAttribute("Pocatecni pozice prvni polozky v melting menu")]
		[SerializeField]
		private Vector2 startPos = new Vector2(0, 0);

		[TooltipAttribute("Mezera mezi polozkami v melting menu")]
		[SerializeField]
		private float itemSpace = 90f;

		[TooltipAttribute("Reference na objekt suroviny")]
		[SerializeField]
		[Header("Melting Panel")]
		private GameObject sourceGO;

		[TooltipAttribute("Reference na objekt energie")]
		[SerializeField]
		private GameObject energyGO;

		[TooltipAttribute("Reference na objekt produktu")]
		[SerializeField]
		private GameObject productGO;

		[TooltipAttribute("Reference na text potrebne energie")]
		[SerializeField]
		private Text energyNeededText;

		[TooltipAttribute("Pozice tavenych polozek")]
		[SerializeField]
		private GameObject[] productList;

		[TooltipAttribute("Tlacitko na spusteni taveni")]
		[SerializeField]
		private Button meltingButton;

		private CPlayerManager playerManager { get { return CSingleton<CGameController>.Instance.playerManager; } }

		/// <summary>
		/// Resource rows whose type is also a fuel; MeltingMenuClick switches their shown info when
		/// the tab changes.
		/// </summary>
		private List<CMeltingItemComponent> multipleStateItems;

		private EMeltingTab selectedIndex;
		private List<CMeltingItemComponent> meltingItemList;
		private CMeltingItemComponent selectedItem;
		private bool selectedItemActive;
		private SResource meltingResource;
		private SResource meltingEnergyResource;
		/// <summary>
		/// Total energy one piece of the selected recipe needs.
		/// </summary>
		private int meltingEnergy;
		private SProduct meltingProduct;
		/// <summary>
		/// Energy one unit of the chosen fuel gives, read from the fuel table when a fuel is
		/// picked. ResetMultipliers does not reset it, so the fuel choice outlives a recipe change.
		/// </summary>
		private int meltingEnergyMultiplier = 1;
		/// <summary>
		/// meltingMultiplier scales the input amount, and meltingProductMultiplier scales the
		/// output and the energy needed. AddMeltingProduct raises both together.
		/// </summary>
		private int meltingMultiplier = 1;
		private int meltingProductMultiplier = 1;
		private CMeltingItemWaiting productListItem;
		private CInventoryManager blockManager;
		/// <summary>
		/// Dirty flag that lets ReloadMeltingItems rebuild the layout. Adding rows, switching tabs
		/// or finishing a piece sets it.
		/// </summary>
		private bool needToReloadGUI = true;
		/// <summary>
		/// Public and not assigned in this class. While it is false, every row is laid out as
		/// unavailable.
		/// </summary>
		public bool IsNearFurnace = false;

		void Awake() {
			CAssert.AutoCheck(this, EObjectsToCheck.All);
		}

		public void Init() {
			this.multipleStateItems = new List<CMeltingItemComponent>();
			this.meltingItemList = new List<CMeltingItemComponent>();
			this.blockManager = CSingleton<CGameController>.Instance.crossMenu.GetBlockManager();
			this.meltingResource.blockType = EBlockType.None;
			this.meltingEnergyResource.blockType = EBlockType.None;

			this.selectedIndex = EMeltingTab.Resource;
			this.selectedItem = null;
			List<EBlockType> items = CConfigMelting.GetAllItems();
			// Resource rows are built before fuels, so LoadEnergyItems can skip fuels that already
			// have a row.
			LoadMeltingItems(items);

			List<EBlockType> energies = CConfigMelting.GetAllEnergies();
			LoadEnergyItems(items, energies);
		}

		void OnEnable() {
			ResetMultipliers();
			ReloadMeltingMenu();
			CheckMeltingButton();
		}

		void OnDisable() {
			ResetMultipliers();
			this.selectedItem = null;
			ClearMeltingPanel();
		}

		/// <summary>
		/// With pResetEnergy false, the chosen fuel type stays in the panel at zero units, so the
		/// next recipe reuses it.
		/// </summary>
		private void ClearMeltingPanel(bool pResetEnergy = true) {
			CItemSource source = this.sourceGO.GetComponent<CItemSource>();
			source.ResetResource();
			this.meltingResource.blockType = EBlockType.None;
			if(pResetEnergy) {
				source = this.energyGO.GetComponent<CItemSource>();
				source.ResetResource();
				this.meltingEnergyResource.blockType = EBlockType.None;
			} else {
				this.meltingEnergyResource.amount = 0;
				source = this.energyGO.GetComponent<CItemSource>();
				source.SetResource(this.meltingEnergyResource.blockType, 0);
			}
			source = this.productGO.GetComponent<CItemSource>();
			source.ResetResource();
			this.meltingProduct.product.blockType = EBlockType.None;
			this.energyNeededText.text = "0/0";
		}

		/// <summary>
		/// Rows are created in config order, with the makeable ones first. Items whose product type
		/// is None get no row.
		/// </summary>
		private void LoadMeltingItems(List<EBlockType> items) {
			List<EBlockType> unavailableItems = new List<EBlockType>();
			for(int i = 0; i < items.Count; i++) {
				SProduct product;
				CConfigMelting.meltingCombosProduct.TryGetValue(items[i], out product);
				if(product.product.blockType == EBlockType.None) { continue;}
				if(!CheckMeltingItem(items[i])) {
					unavailableItems.Add(items[i]);
				} else {
					LoadMeltingItem(items[i]);
				}
			}
			for(int i = 0; i < unavailableItems.Count; i++) {
				LoadMeltingItem(unavailableItems[i]);
			}
		}
		private void LoadEnergyItems(List<EBlockType> pItems, List<EBlockType> pEnergies) {
			for(int i = 0; i < pEnergies.Count; i++) {
				var energyItem = pEnergies[i];
				if(energyItem == EBlockType.None) { continue; }
				// A fuel that is also a meltable item keeps its resource row and gets no second
				// one.
				if(!pItems.Contains(energyItem)) { LoadMeltingItem(energyItem, true); }
			}
		}
		private void LoadMeltingItem(EBlockType pMeltingItem, bool pIsEnergyItem = false) {
			var itemGO = Instantiate(this.meltingItemPrefab);
			var meltingItem =	itemGO.GetComponent<CMeltingItemComponent>();
			itemGO.name = "Item" + pMeltingItem;
			itemGO.SetActive(true);
			meltingItem.Init(pMeltingItem, pIsEnergyItem);
			this.meltingItemList.Add(meltingItem);
			// A resource row whose type is also in the fuel table is recorded, so the Energy tab
			// can show it as a fuel.
			if(!pIsEnergyItem && CConfigMelting.meltingEnergy.ContainsKey(pMeltingItem)) {
				this.multipleStateItems.Add(meltingItem);
			}
			this.needToReloadGUI = true;
		}

		private void ResetMultipliers() {
			// Only acts when a recipe is loaded. The chosen fuel type and its per-unit energy are
			// kept.
			if(this.meltingProduct.product.blockType != EBlockType.None) {
				this.meltingMultiplier = 1;
				this.meltingProductMultiplier = 1;
				this.meltingEnergy = 0;
				this.meltingEnergyResource.amount = 0;
			}
		}
		private void ReloadMeltingMenu() {
			ReloadMeltingItems();
			if(this.selectedItem != null) {
				// The selection is looked up again by type so that it points to the entry in
				// meltingItemList.
				this.selectedItem = FindMeltingItem(this.selectedItem.Type);
			}
		}
		private CMeltingItemComponent FindMeltingItem(EBlockType pMeltingItem) {
			for(int i = 0; i < this.meltingItemList.Count; i++) {
				if(this.meltingItemList[i].Type == pMeltingItem) { return this.meltingItemList[i]; }
			} return null;
		}
		private void ReloadMeltingItems() {
			if(!this.needToReloadGUI) { return; }
			// Rows of the current tab are stacked downward from startPos: makeable ones first, the
			// rest greyed after them. Rows of other tabs are hidden. Example with itemSpace 90,
			// three makeable rows and two not: offsets 0, -90 and -180, then -270 and -360, and
			// the content height becomes 450 plus the parent rect's y.
			int index = 0;
			List<CMeltingItemComponent> inactiveItems = new List<CMeltingItemComponent>();
			for(int i = 0; i < this.meltingItemList.Count; ++i) {
				CMeltingItemComponent item = this.meltingItemList[i];
				if(CConfigMelting.CheckMeltingItemTab(item.Type, this.selectedIndex)) {
					if(CheckMeltingItem(item.Type, this.selectedIndex) && this.IsNearFurnace) {
						item.transform.GetComponent<Image>().sprite = this.itemActive;
						RectTransform rectTransform = (RectTransform)item.transform;
						rectTransform.SetParent(this.meltingTableTransform);
						rectTransform.localScale = CVector3.one;
						rectTransform.localPosition = this.startPos + new Vector2(0, -index*this.itemSpace);
						rectTransform.sizeDelta = new Vector2(this.meltingTableTransform.rect.width, rectTransform.sizeDelta.y);
						rectTransform.offsetMax = new Vector2(0, rectTransform.offsetMax.y);
						item.SetActive(true, true); // marked makeable (SetActive's pActive defaults to false)
					} else {
						inactiveItems.Add(item);
						// Skipping the index increment leaves this place for the next makeable
						// row; deferred rows are placed by the second loop.
						continue;
					} index++;
				} else {
					item.SetActive(false);
				}
			}
			for(int i = 0; i < inactiveItems.Count; i++) {
				CMeltingItemComponent item = inactiveItems[i];
				item.transform.GetComponent<Image>().sprite = this.itemInActive;
				RectTransform rectTransform = (RectTransform)item.transform;
				rectTransform.SetParent(this.meltingTableTransform);
				rectTransform.localScale = CVector3.one;
				rectTransform.localPosition = this.startPos + new Vector2(0, -index*this.itemSpace);
				rectTransform.sizeDelta = new Vector2(this.meltingTableTransform.rect.width, rectTransform.sizeDelta.y);
				rectTransform.offsetMax = new Vector2(0, rectTransform.offsetMax.y);
				item.SetActive(true, false, 0.3f);
				index++;
			}
			Vector3 size = this.meltingTableTransform.sizeDelta;
			size.y = index * this.itemSpace + ((RectTransform)this.meltingTableTransform.parent).rect.y;
			this.meltingTableTransform.sizeDelta = size;
		}
		/// <summary>
		/// The Resource tab asks whether the inventory holds the recipe's input amount. The Energy
		/// tab asks whether the item is a fuel and is held at all. A type missing from the table
		/// counts as not makeable.
		/// </summary>
		private bool CheckMeltingItem(EBlockType pMeltingItem, EMeltingTab pMeltingTab = EMeltingTab.Resource) {
			if(pMeltingTab == EMeltingTab.Resource) {
				SResource resource;	bool contains =	CConfigMelting.meltingCombosResource.TryGetValue(pMeltingItem, out resource);
				if(contains && this.blockManager.IsInInventoryAmount(resource.blockType, resource.amount)) { return true; }
			} else {
				var isEnergy = CConfigMelting.meltingEnergy.ContainsKey(pMeltingItem);
				if(isEnergy && this.blockManager.IsInInventory(pMeltingItem)) { return true; }
			} return false;
		}
		private void ReloadMeltingPanel() {
			CItemSource source = this.sourceGO.GetComponent<CItemSource>();
			if(this.meltingResource.blockType == EBlockType.None) {
				source.ResetResource();
			} else {
				source.SetResource(this.meltingResource.blockType, this.meltingResource.amount * this.meltingMultiplier);
			}
			source = this.energyGO.GetComponent<CItemSource>();
			if(this.meltingEnergyResource.blockType == EBlockType.None) {
				source.ResetResource();
			} else {
				source.SetResource(this.meltingEnergyResource.blockType, this.meltingEnergyResource.amount);
			}
			source = this.productGO.GetComponent<CItemSource>();
			if(this.meltingProduct.product.blockType == EBlockType.None) {
				source.ResetResource();
			} else {
				source.SetResource(this.meltingProduct.product.blockType, this.meltingProduct.product.amount * this.meltingProductMultiplier);
			}
			// The label reads energy paid in over energy needed. Example: 10 per piece, two pieces
			// and fuel worth 3 a unit give 7 units, so the label shows 21/20.
			int fuelNeeded = this.meltingEnergyResource.amount * this.meltingEnergyMultiplier;
			this.energyNeededText.text = fuelNeeded +"/"+ (this.meltingEnergy * this.meltingProductMultiplier);
		}

		public void OnSelectItem(CMeltingItemComponent pItem) {
			if(this.selectedIndex == EMeltingTab.Resource) {
				// A first or different row loads its recipe and resets the piece count. Clicking
				// the selected row again adds a piece, but only if it was makeable when picked.
				if(this.selectedItem == null || (this.selectedItem != null && pItem.Type != this.selectedItem.Type)) {
					ResetMultipliers();
					CConfigMelting.meltingCombosResource.TryGetValue(pItem.Type, out this.meltingResource);
					CConfigMelting.meltingCombosEnergy.TryGetValue(pItem.Type, out this.meltingEnergy);
					CConfigMelting.meltingCombosProduct.TryGetValue(pItem.Type, out this.meltingProduct);
					this.selectedItem = pItem;
					this.selectedItemActive = pItem.IsActive;
					RecomputeEnergy();
					ReloadMeltingPanel();
					if(!this.selectedItem.IsActive) { ShowTooltipHelp(); }
				} else if(this.selectedItem.IsActive) {
					AddMeltingProduct(pItem.Type);
				}
			} else {
				// In the Energy tab a click only swaps the fuel; the unit count is then recomputed
				// for the current recipe.
				CConfigMelting.meltingEnergy.TryGetValue(pItem.Type, out this.meltingEnergyMultiplier);
				this.meltingEnergyResource.blockType = pItem.Type;
				RecomputeEnergy();
				ReloadMeltingPanel();
				if(!pItem.IsActive) { ShowTooltipHelp(); }
			} CheckMeltingButton();
		}
		private void RecomputeEnergy() {
			if(this.meltingEnergyResource.blockType == EBlockType.None) { return; }
			int energyNeeded = this.meltingEnergy * this.meltingProductMultiplier;
			// Rounds the unit count up so the energy paid covers the need: 20 needed at 3 a unit
			// gives 6 with remainder 2, hence 7 units.
			this.meltingEnergyResource.amount = energyNeeded / this.meltingEnergyMultiplier;
			if((energyNeeded % this.meltingEnergyMultiplier) > 0) {
				++this.meltingEnergyResource.amount;
			}
		}
		private void CheckMeltingButton() {
			// The button works only with a selection that was makeable when picked and an
			// inventory holding both the scaled input and the fuel units.
			if(this.selectedItem != null) {
				this.meltingButton.interactable = this.selectedItemActive;
				if(this.selectedItemActive && !CheckNeedResources()) {
					this.meltingButton.interactable = false;
				}
			} else { this.meltingButton.interactable = false; }
		}
		private void AddMeltingProduct(EBlockType pMeltingCombo) {
			SResource resource; CConfigMelting.meltingCombosResource.TryGetValue(pMeltingCombo, out resource);
			SProduct product; CConfigMelting.meltingCombosProduct.TryGetValue(pMeltingCombo, out product);
			if(resource.blockType != EBlockType.None) {
				// The piece is added first and checked against the input only, then undone if the
				// inventory can't cover it. With 2 input per piece and 5 held, a second piece (4)
				// stays and a third (6) is undone.
				++this.meltingMultiplier;
				++this.meltingProductMultiplier;
				if(!CheckNeedResources(true)) {
					--this.meltingMultiplier;
					--this.meltingProductMultiplier;
				} else {
					RecomputeEnergy();
					ReloadMeltingPanel();
				}
			} else { Debug.LogWarning("Produkt neni v dictionary, ikdyz by mel byt"); }
		}
		private bool CheckNeedResources(bool pIgnoreEnergy = false) {
			if(!this.blockManager.IsInInventoryAmount(this.meltingResource.blockType, this.meltingResource.amount*this.meltingMultiplier)) { return false; }
			if(!pIgnoreEnergy && !this.blockManager.IsInInventoryAmount(this.meltingEnergyResource.blockType, this.meltingEnergyResource.amount)) { return false; }
			return true;
		}
		private void ShowTooltipHelp() {
			if(!IsNearFurnace) {
				// A full queue only holds the message back.
				if(CSingleton<CGameController>.Instance.tooltipController.QueueSize < 2) {
					CSingleton<CGameController>.Instance.tooltipController.AddTooltip(CSingleton<CTranslation>.Instance.GetText("Tooltip.AwayFromFurnace"), 2);
				}
			} else {
				CSingleton<CGameController>.Instance.tooltipController.AddTooltip(CSingleton<CTranslation>.Instance.GetText("Tooltip.NotEnoughResources"), 2);
			}
		}

		public void MeltingButtonClick() {
			if(this.selectedItem) {
				// Resources are checked again, because the inventory may have changed since the
				// button was enabled.
				if(!CheckNeedResources()) { return;}
				CSingleton<CCraftingDead>.Instance.ga.SendLogEvent(new EventHitBuilder()
				    .SetEventCategory("Game")
				    .SetEventAction("Fusion Started")
				    .SetEventLabel(this.selectedItem.Type.ToString())
				    .SetEventValue(0));
				StartCreating();
				ReloadMeltingMenu();
				this.selectedItem = null;
				// This has to come before ClearMeltingPanel, which clears meltingProduct and would
				// turn ResetMultipliers into a no-op.
				ResetMultipliers();
				CheckMeltingButton();
				ClearMeltingPanel(false);
			}
		}

		/// <summary>
		/// Cancels queue slot pId. The input for all its remaining pieces and every fuel unit still
		/// stored go back to the inventory, then later slots move up.
		/// </summary>
		public void MeltingItemWaitClick(int pId) {
			CMeltingItemWaiting item = this.productList[pId].GetComponent<CMeltingItemWaiting>();
			SResource resource; CConfigMelting.meltingCombosResource.TryGetValue(item.ProductType, out resource);
			if(resource.blockType != EBlockType.None) {
				this.blockManager.AddItem(resource.blockType, resource.amount*item.GetMultiplier());
			}
			RefundEnergy(item);
			item.ResetTimer();
			CheckWaitList(pId);
			CheckMeltingItems();
			CheckMeltingButton();
		}
		private void CheckMeltingItems() {
			for(int i = 0; i < this.meltingItemList.Count; ++i) {
				CMeltingItemComponent meltingItem = this.meltingItemList[i];
				// Only the rows of the shown tab, checked as it lays them out.
				if(!meltingItem.IsActive && CConfigMelting.CheckMeltingItemTab(meltingItem.Type, this.selectedIndex)) {
					if(!CheckMeltingItem(meltingItem.Type, this.selectedIndex) || !this.IsNearFurnace) {
						meltingItem.transform.GetComponent<Image>().sprite = this.itemInActive;
						meltingItem.SetActive(true, false, 0.3f);
					} else {
						meltingItem.transform.GetComponent<Image>().sprite = this.itemActive;
						meltingItem.SetActive(true, true); // makeable, as in ReloadMeltingItems
					}
				}
			}
		}
		/// <summary>
		/// Uses the first slot that is empty or already makes the same product. If none of the six
		/// qualifies, nothing is taken from the inventory.
		/// </summary>
		private void StartCreating() {
			for(int i = 0; i < CMeltingManager.NUM_WAITLIST; ++i) {
				this.productListItem = this.productList[i].GetComponent<CMeltingItemWaiting>();
				var sameAsLast = this.productListItem.ProductType == this.meltingProduct.product.blockType;
				if(!this.productListItem.IsSetTimer() || sameAsLast) {
					if(this.meltingResource.blockType != EBlockType.None) {
						this.blockManager.RemoveItemAmount(this.meltingResource.blockType, (this.meltingResource.amount*this.meltingMultiplier));
					}
					if(this.meltingEnergyResource.blockType != EBlockType.None) {
						this.blockManager.RemoveItemAmount(this.meltingEnergyResource.blockType, this.meltingEnergyResource.amount);
					}
					if(sameAsLast) {
						// A matching slot takes the extra pieces and this batch of fuel, and keeps
						// any timer it already runs.
						this.productListItem.AddMultiplier(this.meltingEnergyResource.blockType, this.meltingEnergyResource.amount, this.meltingProductMultiplier);
					} else {
						this.productListItem.SetParams(this.meltingEnergyResource.blockType, this.meltingEnergyResource.amount, this.meltingProduct, this.meltingProductMultiplier);

						// Only a job placed in slot 0 starts its timer here. Later slots wait
						// until CheckWaitList moves them up.
						if(i==0) {
							var timer = this.playerManager.StartCoroutine(MeltingCoroutine(this.meltingProduct.produceTime), false); // on liveCoroutines, where CItemWaiting stops it
							this.productListItem.SetTimer(timer);
							this.productListItem.MeltItem();
						}
					}
					break;
				}
			}
		}
		private IEnumerator MeltingCoroutine(float pTime) {
			yield return new WaitForSeconds(pTime);
			OnItemMelted();
		}
		/// <summary>
		/// Finds the first slot with a finished timer and hands its product to the pickup display
		/// and the inventory. It then either starts the next piece or, after the last one, refunds
		/// leftover fuel, clears the slot and moves the queue up.
		/// </summary>
		private void OnItemMelted() {
			CMeltingItemWaiting item = null;
			int id = -1;
			for(int i=0; i < CMeltingManager.NUM_WAITLIST; ++i) {
				item = this.productList[i].GetComponent<CMeltingItemWaiting>();
				if(item.IsTimerDone()) {
					id = i;
					break;
				}
			}
			if(item == null) { return; }
			CSingleton<CGameController>.Instance.uItemPickedManager.PickedItem(item.ProductType, item.Amount);
			this.blockManager.AddItem(item.ProductType, item.Amount);
			this.playerManager.audioHandle.PlaySound(EPlayerSound.MeltingComplete);
			// Each further piece gets its own ProduceTime timer and its own fuel draw.
			if(item.GetMultiplier() > 1) {
				var timer = this.playerManager.StartCoroutine(MeltingCoroutine(item.ProduceTime), false);
				item.SubMultiplier();
				item.SetTimer(timer);
				item.MeltItem();
			} else {
				RefundEnergy(item);
				item.ResetTimer();
				CheckWaitList(id);
			}
			this.needToReloadGUI = true;
			// While the menu is hidden, only the inventory view is refreshed. The menu layout
			// waits for OnEnable through needToReloadGUI.
			if(!this.isActiveAndEnabled) {
				if(this.blockManager.isActiveAndEnabled) {
					this.blockManager.ReloadGUI();
				}
			} else {
				ReloadMeltingMenu();
				CheckMeltingButton();
			}
		}
		/// <summary>
		/// Sends back every unit still in the slot's fuel queue. Units already burnt by MeltItem
		/// are no longer in it.
		/// </summary>
		public void RefundEnergy(CMeltingItemWaiting pProduct) {
			//za kazdy produkt propadne spotrebovana energie, source muze byt 0 podle toho jak se meni jeho melting energy
			var it = pProduct.InsertedEnergy.First;
			while(it != null) {
				this.blockManager.AddItem(it.Value.blockType, it.Value.amount);
				it = it.Next;
			}
		}
		/// <summary>
		/// Starting at the freed slot, each following job moves up one place until an empty slot is
		/// met. Example: with slots 0 to 2 full and slot 1 cancelled, slot 2 moves to 1, and the
		/// move from 3 fails, ending the loop.
		/// </summary>
		private void CheckWaitList(int pId) {
			for(int i=pId; i < CMeltingManager.NUM_WAITLIST-1; ++i) {
				if(MoveItem(i, i+1)) {
					if(i==0) {
						CMeltingItemWaiting item = this.productList[i].GetComponent<CMeltingItemWaiting>();
						var timer = this.playerManager.StartCoroutine(MeltingCoroutine(item.ProduceTime), false);
						item.SetTimer(timer);
						item.MeltItem(); // its first piece's fuel, as StartCreating takes it
					}
				} else { break; }
			}
		}
		/// <summary>
		/// Copies the job at pId2 into pId1 and clears pId2. Returns false when pId2 holds no job.
		/// </summary>
		private bool MoveItem(int pId1, int pId2) {
			CMeltingItemWaiting to = this.productList[pId1].GetComponent<CMeltingItemWaiting>();
			CMeltingItemWaiting from = this.productList[pId2].GetComponent<CMeltingItemWaiting>();
			if(from.IsSetTimer()) {
				to.SetItem(from);
				from.ResetTimer();
				return true;
			}
			return false;
		}

		public void MeltingMenuClick(int tabIndex) {	//public pro gui tlacitka
			if(tabIndex != (int)this.selectedIndex) {
				// Scrollbar value 1 puts the list back at the top. The frame and icon arrays are
				// indexed by tab number, and the layout is forced to rebuild for the new tab.
				this.scrollbar.value = 1f;
				this.tabs[(int)this.selectedIndex].sprite = this.tabsFrame[0];
				this.tabs[tabIndex].sprite = this.tabsFrame[1];
				this.tabsIcon[(int)this.selectedIndex].sprite = this.tabsIconNonSelected[(int)this.selectedIndex];
				this.tabsIcon[tabIndex].sprite = this.tabsIconSelected[tabIndex];
				this.selectedIndex = (EMeltingTab) tabIndex;

				for(int i = 0; i < this.multipleStateItems.Count; ++i) {
					this.multipleStateItems[i].ChangeItemInfo(this.selectedIndex == EMeltingTab.Energy);
				}
				this.needToReloadGUI = true;
				ReloadMeltingMenu();
			}
		}
		private void ResetMeltingPanel() {
			ResetMultipliers();
			// A full reset: unlike MeltingButtonClick, it also drops the chosen fuel type.
			ClearMeltingPanel();
			this.selectedItem = null;
			CheckMeltingButton();
		}

		public void PauseMelting() {
			// Only slot 0 runs a timer, so only it is paused. ResumeMelting starts a fresh
			// coroutine for the time left in RestTime.
			var productListItem = this.productList[0].GetComponent<CMeltingItemWaiting>();
			if(productListItem.IsSetTimer()) {
				productListItem.PauseTimer();
			}

		}
		public void ResumeMelting() {
			var productListItem = this.productList[0].GetComponent<CMeltingItemWaiting>();
			if(productListItem.IsSetTimer()) {
				productListItem.ResumeTimer(this.playerManager.StartCoroutine(MeltingCoroutine(productListItem.RestTime), false));
			}
		}
	}
}
