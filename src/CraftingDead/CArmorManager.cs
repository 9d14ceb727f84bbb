using SolvoTix;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;



namespace CraftingDead {
	public class CArmorManager : MonoBehaviour {
		
		#region InspectorVariables
		[SerializeField]						[Tooltip("Reference na objekt inventare")]
		private CInventoryManager blockManager;

		[SerializeField]						[Tooltip("Prefab polozky do armor inventare")]
		protected GameObject armorItemPrefab;
		
		[SerializeField]						[Tooltip("Mezera mezi jednotlivymi polozkami v armor inventari")]
		private float inventoryItemSpace = 75;

		[SerializeField]						[Tooltip("Sirka mezery mezi pravou stranou armor menu a posledni polozkou v rade")]
		private float endPosX = 10;
				
		[SerializeField]						[Tooltip("Obrazek ramecku polozky, ktera neni vybrana")]
		protected Sprite defaultFrame;

		[SerializeField]						[Tooltip("Obrazek ramecku polozky, ktera je vybrana")]
		protected Sprite selectedFrame;

		[SerializeField]						[Tooltip("Misto, kam se budou polozky armor vkladat")]
		private RectTransform itemsTableTransform;

		[SerializeField]						[Tooltip("Reference na brneni hrace")]
		private CArmorItemComponent[] playerArmor;
		#endregion InspectorVariables


		[Tooltip("Reference na scrollbar")]		[SerializeField]
		private Scrollbar scrollbar;

		[Tooltip("Reference na text zbroje")]	[SerializeField]
		private Text armorText;

		[SerializeField]						[Tooltip("Reference na 3D model hrace")]
		private GameObject playerModel;

		private bool wasWindowSet = false;
		private bool needToReloadGUI = true;
		private int columns;
		private List<CArmorItemComponent> armorItems;
		private CArmorItemComponent selectedItem;
		
		void Awake() {
			CAssert.AutoCheck( this, EObjectsToCheck.All, EPublicFieldsSettings.All );
		}

		public void Init() {
			if( armorItems == null ) {
				armorItems = new List<CArmorItemComponent>();
			}
			LoadItemsPrefabs( blockManager.GetItemsByCategory( EBlockCategory.Armor, false ) );
		}

		/// <summary>	Computes the number of columns from the table width. </summary>
		public IEnumerator SetSize() {
			// This waits one frame so the table's rect width is laid out before it is read.
			yield return null;

			var lMaxSizeX = itemsTableTransform.rect.width - endPosX;
			float lPrefabSize = armorItemPrefab.transform.As<RectTransform>().sizeDelta.x;

			// Example: width 400, endPosX 10, prefab 75 gives 390/75 = 5, minus 1 = 4 columns.
			// ReloadGUI divides by this, so it must be at least 1.
			columns = ( int ) ( lMaxSizeX / lPrefabSize ) - 1;

			wasWindowSet = true;
		}

		void OnEnable() {
			ReloadGUI( false );
			RecalculateArmor();
		}

		/// <summary>	Muze se stat, ze armor ktery je ulozen v inventari, je uz equiped. </summary>
		/// <param name="pArmor">   	The block to be used </param>
		public void AddItem( EBlockType pArmor ) {
			// If the type is already shown, equipped or in the list, only its count is updated.
			if( CheckEquipedItems( pArmor ) ) {
				return;
			}

			if( CheckNonEquipedItems( pArmor ) ) {
				return;
			}

			LoadItemPrefab( pArmor );
			needToReloadGUI = true;
		}

		/// <summary>	Muze se stat, ze armor ktery se maze z inventare je obleceny => zmeni se pouze pocet. </summary>
		/// <param name="pArmor">	The block to be used. </param>
		public void RemoveItem( EBlockType pArmor ) {
			// Removal unloads the list item only when the inventory amount has reached zero.
			// Otherwise only the count changes.
			if( CheckEquipedItems( pArmor ) ) {
				return;
			}

			if( CheckNonEquipedItems( pArmor ) ) {
				return;
			}

			UnloadItemPrefab( pArmor );
			needToReloadGUI = true;
		}

		private bool CheckEquipedItems( EBlockType pArmor ) {
			// The armor slot array is searched for a slot holding this type.
			for( int i = playerArmor.Length, j = 0; j < i; j++ ) {
				CArmorItemComponent lEquipedItem = playerArmor[j];
				if( lEquipedItem.Type == pArmor ) {
					int lItemAmountInInventory = blockManager.GetItemAmount( pArmor );
					// When no items of this type remain, the slot is emptied and the caller goes on to add or unload the item.
					if( lItemAmountInInventory <= 0 ) {
						lEquipedItem.Reset();
						return false;
					}
					lEquipedItem.ChangeAmountText( lItemAmountInInventory );
					return true;
				}
			}
			return false;
		}

		private bool CheckNonEquipedItems( EBlockType pArmor ) {
			for( int i = armorItems.Count, j = 0; j < i; j++ ) {
				CArmorItemComponent lItem = armorItems[ j ];
				if( lItem.Type == pArmor ) {
					int lItemAmountInInventory = blockManager.GetItemAmount( pArmor );
					if( lItemAmountInInventory <= 0 ) {
						return false;
					}
					lItem.ChangeAmountText( lItemAmountInInventory );
					return true;
				}
			}
			return false;
		}

		/// <summary>	Loads the items prefabs. </summary>
		/// <param name="pItems">	Nacteni zbrani do menu. </param>
		protected void LoadItemsPrefabs( List<KeyValuePair<EBlockType, SInventoryItem>> pItems ) {
			int lCount = pItems.Count;
			var lFreeArmor = new List<EBlockType>();

			for( int i = 0; i < lCount; i++ ) {
				var lItem = pItems[i];
				// Types already in the list are skipped, so calling Init again adds no duplicates.
				if( armorItems.Any( x => x.Type == lItem.Key ) ) {
					continue;
				}
				SInventoryItem lItemInfo = lItem.Value;
				CConfigArmor.EArmorType lArmorType;
				if( lItemInfo.isEquipped && CConfigArmor.armorCategory.TryGetValue( lItem.Key, out lArmorType ) ) { 
					// The armor type's value is the slot index, so the order of playerArmor must
					// match Helmet, Vest, Pants, Boots.
					playerArmor[ ( int ) lArmorType ].Init( this, lItem.Key, blockManager.GetItemAmount( lItem.Key ) );
				} else {
					lFreeArmor.Add( lItem.Key );
				}
			}

			lCount = lFreeArmor.Count;
			for( int i = 0; i < lCount; i++ ) {
				LoadItemPrefab( lFreeArmor[ i ] );
			}
		}

		/// <summary>	Nacita prefab Item </summary>
		/// <param name="pItemType">   Type of the item </param>
		private void LoadItemPrefab( EBlockType pItemType ) {
			var lNewPrefabInventoryItem = Instantiate( armorItemPrefab, itemsTableTransform );
			lNewPrefabInventoryItem.name = "ItemA" + pItemType;
			// The new item stays inactive until ReloadGUI positions and shows it.
			lNewPrefabInventoryItem.SetActive( false );

			int lItemAmountInInventory = blockManager.GetItemAmount( pItemType );

			var lInventoryAmoryItem = lNewPrefabInventoryItem.GetComponent<CArmorItemComponent>();
			lInventoryAmoryItem.Init( this, pItemType, lItemAmountInInventory );
			armorItems.Add( lInventoryAmoryItem );
		}

		/// <summary>	Vyma prefab z menu </summary>
		/// <param name="pItemType">   poluzky</param>
		private void UnloadItemPrefab( EBlockType pItemType ) {
			int lCount = armorItems.Count;
			// The loop runs backwards because matching items are removed from the list inside it.
			for( int i = lCount - 1; i >= 0; i-- ) {
				CArmorItemComponent lItem = armorItems[ i ];

				if( lItem.Type == pItemType ) {
					Destroy( lItem.gameObject );
					armorItems.Remove( lItem );
				}
			}
		}

		/// <summary>	Vyznaci vybraný předmět modrým rámečkem a ostatní předměty vrátí do původního stavu. </summary>
		/// <param name="pInventoryItem">   The inventory item. </param>

		public virtual void SelectedItem( CArmorItemComponent pInventoryItem ) {
			// Every armor selection sends an analytics event with the block type.
			CSingleton<CCraftingDead>.Instance.ga.SendLogEvent( new EventHitBuilder().SetEventCategory( "Game" ).SetEventAction( "Player Used Armor" ).SetEventLabel( pInventoryItem.Type.ToString() ).SetEventValue( 0L ) );
			if( selectedItem != null ) {
				HighlightItem( selectedItem, defaultFrame );
			}
			selectedItem = pInventoryItem;
			
			HighlightItem( selectedItem, selectedFrame );
			SwitchItems( pInventoryItem );
		}

		/// <summary>	Highlight item. </summary>
		/// <param name="pItem">		  	The item. </param>
		/// <param name="pFrameSprite">   The frame sprite. </param>
		private void HighlightItem( CArmorItemComponent pItem, Sprite pFrameSprite ) {
			pItem.SetFrameImage( pFrameSprite );
		}

		/// <summary>	Switch items. </summary>
		/// <param name="pSelectedItem">	The selected item. </param>
		private void SwitchItems( CArmorItemComponent pSelectedItem ) {
			CConfigArmor.EArmorType lSelectedArmorType;
			if( CConfigArmor.armorCategory.TryGetValue( pSelectedItem.Type, out lSelectedArmorType ) ) {
				switch( lSelectedArmorType ) {
					case CConfigArmor.EArmorType.Helmet:
						SetGuiSelectedItem( playerArmor[0] );
						break;
					case CConfigArmor.EArmorType.Vest:
						SetGuiSelectedItem( playerArmor[1] );
						break;
					case CConfigArmor.EArmorType.Pants:
						SetGuiSelectedItem( playerArmor[2] );
						break;
					case CConfigArmor.EArmorType.Boots:
						SetGuiSelectedItem( playerArmor[3] );
						break;
				}
			}
		}

		/// <summary>	Nastaveni vybrane polozky a 3D modelu. </summary>
		/// <param name="pEquipedArmorItem">	Aktualne vybrana polozka. </param>
		public void SetGuiSelectedItem( CArmorItemComponent pEquipedArmorItem ) {
			needToReloadGUI = true;
			// selectedItem must already be set by SelectedItem. Its amount is read before any
			// equip changes.
			int lItemAmount = blockManager.GetItemAmount( selectedItem.Type );

			// polozka do vypuntetovy odtud ani nepujde vypuntetovat do odinvu
			if( pEquipedArmorItem.Type == EBlockType.None ) {
				if( selectedItem.IsEquiped ) {
					return;
				}
			
				pEquipedArmorItem.Init( this, selectedItem.Type, lItemAmount );
				blockManager.EquipItem( selectedItem.Type, true );
				
				UnloadItemPrefab( selectedItem.Type );
				selectedItem.Hide();
				selectedItem = null;
			} else if( selectedItem.IsEquiped )
			{
				blockManager.EquipItem( selectedItem.Type, false );
				LoadItemPrefab( selectedItem.Type );
				pEquipedArmorItem.Reset();
			} else {
				// For a swap, the old slot's type and amount are saved before Init overwrites the
				// slot.
				EBlockType lOldType = pEquipedArmorItem.Type;
				int lOldItemAmount = blockManager.GetItemAmount( pEquipedArmorItem.Type );
				
				blockManager.EquipItem( pEquipedArmorItem.Type, false );
				blockManager.EquipItem( selectedItem.Type, true );
				pEquipedArmorItem.Init( this, selectedItem.Type, lItemAmount );
				selectedItem.Init( this, lOldType, lOldItemAmount );
			}
			RecalculateArmor( true );
			ReloadGUI( false );
		}

		/// <summary>	Recalculate armor coefficient </summary>
		private void RecalculateArmor( bool pPulse = false ) {
			int lTemp;
			int lArmor = 0;
			{
				int lCount = playerArmor.Length;
				for( int i = 0; i < lCount; i++ ) {
					EBlockType lType = playerArmor[i].Type;
					// Types with no armor value, such as None for an empty slot, leave lTemp at 0
					// and add nothing.
					CConfigArmor.armorPower.TryGetValue( lType, out lTemp );
					lArmor += lTemp;
				}
			}


			// The total is the sum of all slot values, shown as a percentage.
			armorText.text = CSingleton<CTranslation>.Instance.GetText("CrossMenu.Armor.Armor") + lArmor + " %";

			CSingleton<CGameController>.Instance.playerManager.UpdateArmor( lArmor, false );
			// The pulse isn't played here. It is saved and played when the cross menu closes.
			CSingleton<CGameController>.Instance.crossMenu.DoPulseArmor = pPulse ;
		}

		/// <summary>	Refresh GUI </summary>
		/// <param name="pReloadAnyway"> (Optional) jestli se musi reloadovat armor i prestoze se nezlmenila. </param>
		public void ReloadGUI( bool pReloadAnyway = false ) {
			if( wasWindowSet ) {
				if( needToReloadGUI || pReloadAnyway ) {

					int lPosY = -1;

					int lCount = armorItems.Count;
					for( int i = 0; i < lCount; i++ ) {
						CArmorItemComponent lItem = armorItems[i];

						// Items fill rows left to right. With 4 columns, index 5 goes to column 1
						// of row 1.
						int lPosX = i % columns;
						if( lPosX == 0 ) {
							lPosY++;
						}

						GameObject lGameObject = lItem.gameObject;
						lGameObject.transform.SetParent( itemsTableTransform );
						lGameObject.transform.localScale = CVector3.one;
						lGameObject.transform.localPosition = new Vector2( lPosX * inventoryItemSpace, -lPosY * inventoryItemSpace );
						lGameObject.SetActive( true );
					}

					Vector3 lTableSize = itemsTableTransform.sizeDelta;
					// The height grows with the number of rows, so the scrollable area fits every
					// item.
					lTableSize.y = ( ( float ) armorItems.Count / columns + 1 ) * 74 + itemsTableTransform.parent.As<RectTransform>().rect.y + 25;
					itemsTableTransform.sizeDelta = lTableSize;
					needToReloadGUI = false;
				}
			}
		}

	}
}
