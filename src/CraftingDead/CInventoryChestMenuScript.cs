using SolvoTix;
using UnityEngine;



namespace CraftingDead {
	public class CInventoryChestMenuScript : CInventoryMenuScript {
		void Awake() {
			// This view shares the main inventory's item list, so both show the same item objects.
			this.inventoryItemList = this.inventoryManager.inventoryMenuScript.inventoryItemList;
			CAssert.AutoCheck( this, EObjectsToCheck.All, EPublicFieldsSettings.All );

			this.wasInitialized = true;
			// The cross-menu inventory script is also marked initialized, because its list is now
			// filled through this one.
			CSingleton<CGameController>.Instance.crossMenu.GetBlockManager().inventoryMenuScript.wasInitialized = true;
			LoadItemsPrefabs();
		}

		/// <summary>	Preuchovava GUI menu </summary>
		/// <param name="pMenu">   Indikace ktere menu se bude kontrolovat zda je v nem chyba 	</param>
		public void ReloadGUI( Menu pMenu = Menu.InventoryCross ) {
				SetReloadGUI();
				base.ReloadGUI( pMenu );
		}

		/// <summary>	Vyznaci vybraný předmět modrým rámečkem a ostatní předměty vrátí do původního stavu. </summary>
		/// <param name="pInventoryItem">   The inventory item. </param>

		public override void SelectedItem( CInventoryItemComponent pInventoryItem ) {
			if( this.selectedItem != null ) {
				HighlightItem(selectedItem, defaultFrame);
			}
			this.selectedItem = pInventoryItem;
			
			HighlightItem(selectedItem, selectedFrame);
			// A tap moves the whole stack of this type into the current chest.
			CSingleton<CGameController>.Instance.chestMenu.MoveItemToChest( pInventoryItem.type, CSingleton<CGameController>.Instance.world.currentChest );
		}
	}
}
