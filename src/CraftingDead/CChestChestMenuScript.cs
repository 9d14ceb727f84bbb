using SolvoTix;
using UnityEngine;



namespace CraftingDead {
	public class CChestChestMenuScript : CInventoryMenuScript {
		/// <summary>	Property a vraceni nadrazeneho manazera </summary>
		protected override CInventoryManager inventoryManager {
			// For this script the inventory manager is the chest menu, so the base class reads and
			// reloads chest contents.
			get { return CSingleton<CGameController>.Instance.chestMenu; }
		}
		void Awake() {
			CAssert.AutoCheck( this, EObjectsToCheck.All, EPublicFieldsSettings.All );

			this.wasInitialized = true;
			LoadItemsPrefabs();
		}

		/// <summary>	Preuchovava GUI menu </summary>
		/// <param name="pMenu">   Indikace ktere menu se bude kontrolovat zda je v nem chyba 	</param>
		public void ReloadGUI( Menu pMenu = Menu.InventoryCross ) {
				// The cells are made again from the open chest's stacks (the chest
				// manager's own item list stays empty).
				CObjectChest lChest = CSingleton<CGameController>.Instance.world.currentChest;
				UnloadAllItemPrefabs();
				for( int i = 0; lChest != null && i < lChest.items.Count; i++ ) {
					LoadItemPrefab( lChest.items[i].type );
					RefreshItem( lChest.items[i].type, lChest.items[i].amount );
				}
				// The reload flag is set first so the base reload always rebuilds this view after
				// a move.
				SetReloadGUI();
				base.ReloadGUI( pMenu );
		}
		
		/// <summary>	Selects the item described by pInventoryItem. </summary>
		/// <param name="pInventoryItem">	The inventory item to select. </param>
		public override void SelectedItem( CInventoryItemComponent pInventoryItem ) {
			if( this.selectedItem != null ) {
				HighlightItem(selectedItem, defaultFrame);
			}
			this.selectedItem = pInventoryItem;
			
			HighlightItem(selectedItem, selectedFrame);
			// A tap takes the whole stack of this type out of the current chest at once. There is
			// no amount picker.
			CSingleton<CGameController>.Instance.chestMenu.MoveItemFromChest( CSingleton<CGameController>.Instance.world.currentChest.GetItem( pInventoryItem.type ), CSingleton<CGameController>.Instance.world.currentChest  );
		}
	}
}
