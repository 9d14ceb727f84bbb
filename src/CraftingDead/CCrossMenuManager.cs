/*
 * Hosts the cross menu's four tabs (armor, crafting, inventory and melting) and switches between
 * them through the bookmark manager. The HUD bottom bar is kept visible only while the inventory
 * tab is shown. CacheMenu has to run before the menu is used: it activates the menu, initialises
 * the tab managers and opens each tab in turn so their layouts can be measured, then hides the
 * menu again. ToogleMenu opens or closes the whole menu through the non-pause menu manager, and on
 * disable any armor pulse requested by the armor manager is played on the HUD.
 */
using JetBrains.Annotations;
using System.Collections;
using SolvoTix;
using UnityEngine;



namespace CraftingDead {
	public class CCrossMenuManager : CMonoBehaviour {
		#region InspectorVariables

		[SerializeField]						[Tooltip("Recttransform korenoveho rodice")]
		private RectTransform hudRectTransform;

		[SerializeField]						[Tooltip("CanvasScaler korenoveho rodice")]
		private UnityEngine.UI.CanvasScaler hudCanvasScaler;

		[SerializeField]						[Tooltip("GUI jednotlivych tabu")]
		private GameObject[] tabsObject;

		[SerializeField]						[Tooltip("Manazer skript block tabu")]
		public CInventoryManager inventoryManager;

		[SerializeField]						[Tooltip("Manazer skript craft tabu")]
		private CCraftingManager craftingManager;

		[SerializeField]						[Tooltip("Manazer skript armor tabu")]
		private CArmorManager armorManager;

		[SerializeField]						[Tooltip("Manazer skript melting tabu")]
		private CMeltingManager meltingManager;

		[SerializeField]						[Tooltip("Manazer tabu")]
		private CBookmarks tabsManager;
		#endregion InspectorVariables

		private GameObject bottomBarGo;
		/// <summary>
		/// Set by CArmorManager after an armor change and cleared in OnDisable, so the HUD pulses
		/// once, after the menu closes.
		/// </summary>
		public bool DoPulseArmor = false;
		public bool IsInventoryOpen {
			get {
				// True only when the cross menu is the active non-pause menu and its inventory tab
				// is shown.
				return CSingleton<CGameController>.Instance.NonPauseMenuManager.GetActualMenuId() == ENonpauseMenu.Crossmenu && tabsManager.activeBookmark == ( int ) ECrossmenuTab.Inventory;
			}
		}

		void Awake() {
			CAssert.AutoCheck( this, EObjectsToCheck.All, EPublicFieldsSettings.All );
			this.bottomBarGo = CSingleton<CGameController>.Instance.bottomBar.gameObject;

			// This is the extra width of the real HUD over the scaler's reference width, and it is
			// added to every tab. For example, a HUD 1400 wide against a 1280 reference widens
			// each tab by 120; a narrower HUD gives a negative change.
			var lResolutionChange = hudRectTransform.sizeDelta.x - hudCanvasScaler.referenceResolution.x;
			for( int i = 0; i < tabsObject.Length; i++ ) {
				RectTransform lTabRect = tabsObject[i].transform.As<RectTransform>();
				tabsObject[i].transform.As<RectTransform>().sizeDelta = new Vector2( lTabRect.sizeDelta.x + lResolutionChange, lTabRect.sizeDelta.y );
			}
			tabsManager.SetBookmark( ( int ) ECrossmenuTab.Inventory );
		}

		void OnEnable() {
			System.GC.Collect();
		}

		void OnDisable() {
			System.GC.Collect();
			if( DoPulseArmor ) {
				DoPulseArmor = false;
				CSingleton<CGameController>.Instance.handPicker.InfoPlayerManager.PulseArmor();
			}
		}

		#region TabsBasicFunctionality

		/// <summary>	Armor tab button click. </summary>
		public void ArmorClick() {
			// Clicking the tab that is already active does nothing, so the bottom bar state is not
			// set again.
			if( tabsManager.activeBookmark == ( int ) ECrossmenuTab.Armor ) {
				return;
			}

			tabsManager.SetBookmark( ( int ) ECrossmenuTab.Armor );
			SetBottomBarVisibility( CUIHud.EVisibleState.Invisible );
		}

		/// <summary>	Crafting tab button click. </summary>
		public void CraftClick() {
			if( tabsManager.activeBookmark == ( int ) ECrossmenuTab.Crafting ) {
				return;
			}

			tabsManager.SetBookmark( ( int ) ECrossmenuTab.Crafting );
			SetBottomBarVisibility( CUIHud.EVisibleState.Invisible );
		}

		/// <summary>	Bookmarks inventory button click. </summary>
		public void BlockClick() {
			if( tabsManager.activeBookmark == ( int ) ECrossmenuTab.Inventory ) {
				return;
			}

			tabsManager.SetBookmark( ( int ) ECrossmenuTab.Inventory );
			SetBottomBarVisibility( CUIHud.EVisibleState.Visible );
		}

		public void MeltingClick() {
			if( tabsManager.activeBookmark == ( int ) ECrossmenuTab.Melting ) {
				return;
			}

			tabsManager.SetBookmark( ( int ) ECrossmenuTab.Melting );
			SetBottomBarVisibility( CUIHud.EVisibleState.Invisible );
		}

		#endregion TabsBasicFunctionality

		/// <summary>	Dalsi cest manazeru </summary>
		public CArmorManager GetArmorManager() {
			return armorManager;
		}

		public CCraftingManager GetCraftManager() {
			return craftingManager;
		}

		public CInventoryManager GetBlockManager() {
			return inventoryManager;
		}

		public CMeltingManager GetMeltingManager()
		{
			return meltingManager;
		}

		/// <summary>
		/// The values double as bookmark indices: Armor 0, Crafting 1, Inventory 2, Melting 3.
		/// Reordering them changes which tab each button opens.
		/// </summary>
		private enum ECrossmenuTab {
			Armor, Crafting, Inventory, Melting
		}

		/// <summary>	Button Back to game action. </summary>
		public void ButtonBackToGameAction() {
			ToogleMenu();
		}

		/// <summary>	ocachuj GUI pro vsechny managery. </summary>
		public IEnumerator CacheMenu() {
			// The object must be active for coroutines and rect sizes. The armor tab is selected
			// before its SetSize, which waits a frame before reading the table width.
			gameObject.SetActive(true);

			armorManager.Init();
			tabsManager.SetBookmark( ( int ) ECrossmenuTab.Armor );
			yield return StartCoroutine( armorManager.SetSize() );

			craftingManager.Init();
			tabsManager.SetBookmark( ( int ) ECrossmenuTab.Crafting );// pouze nutne cachovani

			meltingManager.Init();
			tabsManager.SetBookmark( ( int ) ECrossmenuTab.Melting );

			// Inventory is left as the active tab, matching Awake, before its size is measured.
			tabsManager.SetBookmark( ( int ) ECrossmenuTab.Inventory );
			yield return StartCoroutine(inventoryManager.inventoryMenuScript.SetSize() );

			gameObject.SetActive(false);
		}

		/// <summary>	Zobrazen/skryti crossmenu</summary>
		public void ToogleMenu() {
			if( CSingleton<CGameController>.Instance.NonPauseMenuManager.IsInCrossMenu ) {
				// On close the bar is shown but left unlocked, so other HUD code may change it
				// afterwards.
				SetBottomBarVisibility( CUIHud.EVisibleState.Visible, false );
				CSingleton<CGameController>.Instance.NonPauseMenuManager.CloseCurrentMenu();
			} else {
				// Before opening, the bar state follows whichever tab was last active.
				CheckBottomBarVisibility();
				CSingleton<CGameController>.Instance.NonPauseMenuManager.OpenMenu( (int) ENonpauseMenu.Crossmenu , false, true);
			}
		}

		/// <summary>	Close menu. </summary>
		public void Close() {
			if( CSingleton<CGameController>.Instance.NonPauseMenuManager.IsInCrossMenu ) {
				ToogleMenu();
			}
		}

		private void CheckBottomBarVisibility() {
			switch( ( ECrossmenuTab )tabsManager.activeBookmark ) {
				case ECrossmenuTab.Armor:
					SetBottomBarVisibility(CUIHud.EVisibleState.Invisible);
					break;
				case ECrossmenuTab.Crafting:
					SetBottomBarVisibility(CUIHud.EVisibleState.Invisible);
					break;
				case ECrossmenuTab.Inventory:
					SetBottomBarVisibility(CUIHud.EVisibleState.Visible);
					break;
				case ECrossmenuTab.Melting:
					SetBottomBarVisibility(CUIHud.EVisibleState.Invisible);
					break;
			}
			
		}

		private void SetBottomBarVisibility( CUIHud.EVisibleState pState, bool pLockObject = true ) {
			// The bar is unlocked first so the new state can be applied. It is then locked again
			// unless pLockObject is false.
			CSingleton<CGameController>.Instance.hudMenu.UnlockVisibility( bottomBarGo, false );
			CSingleton<CGameController>.Instance.hudMenu.SetHudObject( bottomBarGo, pState, false );
			if( pLockObject ) {
				CSingleton<CGameController>.Instance.hudMenu.LockVisibility( bottomBarGo, false );
			}
			
		}

	}
}
