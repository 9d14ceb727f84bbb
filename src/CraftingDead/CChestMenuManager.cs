using JetBrains.Annotations;
using System.Collections;
using System.Collections.Generic;
using SolvoTix;
using System;
using UnityEngine;



namespace CraftingDead {
	public class CChestMenuManager : CInventoryManager {
		#region InspectorVariables

		[SerializeField]						[Tooltip("Povinne. skript řídící komunikaci mezi aktuální chestkou a inventářem")]
		public CChestChestMenuScript chestChestMenuScript;

		[SerializeField]						[Tooltip("Povinne. skript řídící komunikaci mezi aktuální chestkou a inventářem")]
		public CInventoryChestMenuScript inventoryChestMenuScript;

		[SerializeField]						[Tooltip("Povinne. správce inventáře")]
		private CInventoryManager inventoryManager;

		#endregion InspectorVariables

		private CNonPauseMenuManagerCD inGameManager;

		void Awake() {
			CAssert.AutoCheck( this, EObjectsToCheck.All, EPublicFieldsSettings.All );
		}

		void OnEnable() {
			// Memory is collected on open and on close, so the heap is freed while the chest menu
			// comes and goes.
			GC.Collect();

			// The bottom bar is hidden while the chest is open and shown again in OnDisable.
			CSingleton<CGameController>.Instance.hudMenu.SetHudObject( CSingleton<CGameController>.Instance.bottomBar.gameObject, CUIHud.EVisibleState.Invisible, false );
			ReloadGUI(false);
		}



		void OnDisable() {
			// The singleton may already be gone during shutdown or scene unload, so the bar is
			// only restored while it exists.
			if( !CSingleton<CGameController>.IsNull ) {
				CSingleton<CGameController>.Instance.hudMenu.SetHudObject( CSingleton<CGameController>.Instance.bottomBar.gameObject, CUIHud.EVisibleState.Visible, false );
			}

			GC.Collect();
		}

		/// <summary>	Caches the menu sizes. </summary>
		public IEnumerator CacheMenu() {
			inGameManager = CSingleton<CGameController>.Instance.NonPauseMenuManager;
			// The object must be active while the child scripts measure their layout. It is turned
			// off again after both have finished.
			gameObject.SetActive(true);

			// Each SetSize finishes before the next starts, because both depend on the layout of
			// the active menu.
			yield return inventoryChestMenuScript.SetSize();
			yield return chestChestMenuScript.SetSize();

			gameObject.SetActive(false);
		}

		/// <summary>	Toggles the menu. </summary>
		public void ToogleMenu() {
			if( inGameManager.IsInChestMenu ) {
				CSingleton<CGameController>.Instance.hudMenu.LoadHudState( true );
				inGameManager.CloseCurrentMenu();
			} else {
				inGameManager.OpenMenu( ( int ) ENonpauseMenu.Chest, false, true );
				CSingleton<CGameController>.Instance.hudMenu.HideHud();

				// The inventory grid rebuilds the next time it is drawn, because chest moves may
				// have changed its contents.
				inventoryMenuScript.needToReloadGUI = true;
			}
		}

		/// <summary>	Closes this CChestMenu. </summary>
		public void Close() {
			if( inGameManager.IsInChestMenu ) {
				ToogleMenu();
			}
		}

		/// <summary>	Button Back to game action. </summary>
		public void ButtonBackToGameAction() {
			Close();
		}

		#region ItemMovement

		/// <summary>	Gets all items type. </summary>
		/// <param name="pIgnoreBottomBar">	true to ignore bottom bar. </param>
		/// <returns>	all items type. </returns>
		public override List<EBlockType> GetAllItemsType(bool pIgnoreBottomBar) {
			var lItems = new List<EBlockType>();
			foreach( ChestItem lChestItem in CSingleton<CGameController>.Instance.world.currentChest.items ) {
				lItems.Add( lChestItem.type );
			}

			return lItems;
		}

		/// <summary>	Moves all inventory items of the given type to chest. </summary>
		/// <param name="pItemType">	Jedná se o typový atribut potřebný pro nalezení místa v inventáři, kam předmět zařadit. </param>
		/// <param name="pChest">	 	Týká se truhly, do které se daný předmět shromáždí. </param>
		public void MoveItemToChest( EBlockType pItemType, CObjectChest pChest ){
			// The player's whole amount of this type moves. An amount of zero still adds a chest
			// entry with zero items.
			int lAmount = inventoryManager.GetItemAmount( pItemType );
			inventoryManager.RemoveItemAmount( pItemType, lAmount );
			pChest.AddItem( new ChestItem( pItemType, lAmount ) );

			chestChestMenuScript.ReloadGUI( Menu.ChestChest );
			inventoryChestMenuScript.ReloadGUI( Menu.InventoryChest );
		}

		/// <summary>	Moves the item from chest described by pItem. </summary>
		/// <param name="pItem">	The item. </param>
		/// <param name="pChest">   The chest. </param>
		public void MoveItemFromChest( ChestItem pItem, CObjectChest pChest ) {
			int lAmount = pItem.amount;
			// The amount is read before the item is removed from the chest, then added to the
			// inventory.
			pChest.RemoveItem( pItem );
			inventoryManager.AddItem( pItem.type, lAmount, false );

			inventoryChestMenuScript.ReloadGUI( Menu.InventoryChest );
			chestChestMenuScript.ReloadGUI( Menu.ChestChest );
		}

		/// <summary>	Moves all items from chest. </summary>
		/// <param name="pChest">	The chest. </param>
		public void MoveAllItemsFromChest( CObjectChest pChest ) {
			// The loop runs backwards because RemoveItem shrinks the list being walked.
			for( int i = pChest.items.Count - 1; i >= 0; i-- ) {
				ChestItem lItem = pChest.items[i];
				
				int lAmount = lItem.amount;
				pChest.RemoveItem( lItem );
				inventoryManager.AddItem( lItem.type, lAmount, false );
			}
		}

		#endregion ItemMovement

		/// <summary>	Preuchovava GUI menu </summary>
		/// <param name="pReloadAnyway">	true pokud se má řadit inventář přestože je řazení nepotřeba. </param>
		public override void ReloadGUI( bool pReloadAnyway = false ) {
			// The inventory side reloads before the chest side, in the same order as
			// MoveItemFromChest.
			inventoryChestMenuScript.ReloadGUI( Menu.InventoryChest );
			chestChestMenuScript.ReloadGUI( Menu.ChestChest );
		}
	}
}
