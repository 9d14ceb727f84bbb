/*
 * One armor cell in the armor tab, used for the equipped slots and for the loose items in the
 * table. The owning CArmorManager calls Init to fill the cell, Reset to empty a slot,
 * ChangeAmountText to update its count and SetFrameImage to mark it as selected. A click on Select
 * hands the cell back to the manager and plays a short scale pop.
 */
using SolvoTix;
using JetBrains.Annotations;
using UnityEngine;



namespace CraftingDead {
	public class CArmorItemComponent : CMonoBehaviour {

		#region InspectorVariables
		[SerializeField]						[Tooltip("Obrazek polozky")]
		private UnityEngine.UI.Image frameImage;

		[SerializeField]						[Tooltip("Obrazek ohraniceni polozky")]
		private UnityEngine.UI.Image itemImage;

		[SerializeField]						[Tooltip("Defaultni ikona pokud zadny predmet oblecen")]
		private Sprite defaultIcon;

		[SerializeField]						[Tooltip("Pocet kusu polozky")]
		private UnityEngine.UI.Text itemAmountText;

		[SerializeField]							[Tooltip("Reference na rodicovsky skript")]		[CanBeNull]
		private CArmorManager armorManager;
		#endregion InspectorVariables

		public EBlockType Type;
		public bool IsEquiped;

		/// <summary>
		/// Target scale of the select pop is 1.2 on each axis. The grow tween lasts 0.1 s, then a
		/// second tween of 0.1 s returns the cell to scale one.
		/// </summary>
		private static Vector3 scaleSize = CVector3.one * 1.2f;
		/// <summary>
		/// Holds the running LeanTween. It is replaced by the return tween when the grow tween
		/// finishes, so Select can cancel whichever half is still running.
		/// </summary>
		private LTDescr tween;

		private void Awake() {
			CAssert.AutoCheck( this, EObjectsToCheck.All, EPublicFieldsSettings.All );
		}

		public void Init( CArmorManager pParent, EBlockType pType, int pItemAmount ) {
			armorManager = pParent;

			Type = pType;
			itemImage.sprite = CConfigBlocks.GetBlockSprite( Type );

			// A negative amount hides the count. Zero or more shows the count text, but only
			// survival mode writes the number into it.
			if( pItemAmount < 0 ) {
				itemAmountText.gameObject.SetActive( false );
				return;
			}

			itemAmountText.gameObject.SetActive( true );

			switch (  CSingleton<CGameController>.Instance.gameMode ) {
				case CCraftingDead.EGameMode.SurvivalMode:
					itemAmountText.text = pItemAmount.ToString();
					break;
				
				case CCraftingDead.EGameMode.CreativeMode:
				case CCraftingDead.EGameMode.EditorPoi:
				case CCraftingDead.EGameMode.EditorMap:
					itemAmountText.text = string.Empty;
					break;
			}
		}

		/// <summary>	Selected item in inventory. </summary>
		public void Select() {
			if( armorManager != null ) {
				armorManager.SelectedItem( this );
				// Empty slots (None) and disabled cells still notify the manager but skip the
				// animation.
				if( enabled && Type != EBlockType.None ) {
					if( tween != null ) {
						tween.cancel();
					}
					tween = LeanTween.scale( gameObject, scaleSize, 0.1f );
					tween.setOnComplete( () => {
											tween = LeanTween.scale( gameObject, CVector3.one, 0.1f );
										} );
				}
			}
			 else {
				CDebug.LogWarning( "Prefab v armor menu nema prirazeni armor manager!" );
			}
		}

		/// <summary>	Vyresetuje parametry poloizky na defaultni </summary>
		public void Reset() {
			itemAmountText.text = string.Empty;
			itemImage.sprite = defaultIcon;
			Type = EBlockType.None;
		}
		
		/// <summary>	Sets a frame image. </summary>
		/// <param name="pImage">	The image. </param>
		public void SetFrameImage( Sprite pImage ) {
			frameImage.sprite = pImage;
		}

		/// <summary>	Hides this item. </summary>
		public void Hide() {
			gameObject.SetActive( false );
		}

		/// <summary>	Muze se stat, ze bloccometa existuje v inventori => pocet itemu se zmeni pokloku. </summary>
		/// <param name="pAmount">	The amount. </param>
		public void ChangeAmountText( int pAmount ) {
			// Zero or negative amounts leave the previous text unchanged; emptying a slot goes
			// through Reset instead.
			if( pAmount > 0 ) {
				itemAmountText.text = pAmount.ToString();
			}
		}

		/// <summary>
		/// Equality uses only Type, so two cells holding the same block type compare equal and hash
		/// alike. This matters for List.Remove and similar lookups.
		/// </summary>
		public override bool Equals( object obj ) {
			if( ReferenceEquals( null, obj ) ) return false;
			if( ReferenceEquals( null, obj ) || GetType() != obj.GetType() ) {
				return false;
			}
			var lOther = ( CArmorItemComponent ) obj;
			return lOther.Type == Type;
		}

		public override int GetHashCode() {
			return Type.GetHashCode();
		}
	}
}
