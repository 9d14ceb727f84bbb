/*
 * Shows one inventory slot for a block type. Init fills in its sprite and amount label and links
 * it to the menu that owns it. Select reports the slot to that menu and plays a short
 * grow-and-shrink pulse. Hide and Equip switch it off or on and set the isInInventory and
 * isEquiped flags to match. Equality and hashing use the block type alone.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
	public class CInventoryItemComponent : CMonoBehaviour
	{
		public EBlockType type { get; set; }
		[TooltipAttribute("Obrazek polozky")]
		[SerializeField]
		private Image frameImage;
		[TooltipAttribute("Obrazek ohraniceni polozky")]
		[SerializeField]
		private Image itemImage;
		[TooltipAttribute("Pocet kusu polozky")]
		[SerializeField]
		private Text itemAmountText;
		public bool isInInventory;
		public bool isEquiped;
		public CInventoryMenuScript inventoryMenuScript;

		/// <summary>
		/// Select grows the slot to 1.2 times its size, then scales it back to one.
		/// </summary>
		private static Vector3 scaleSize = CVector3.one*1.2f;
		private LTDescr tween; 

		public void Init(CInventoryMenuScript pParent, EBlockType pType, int pItemAmount, bool pEquiped = false)
		{
			this.inventoryMenuScript = pParent;
			this.type = pType;
			this.itemImage.sprite = CConfigBlocks.GetBlockSprite(this.type);
			this.isInInventory = true;
			this.isEquiped = pEquiped;
			// A negative amount hides the label. Otherwise survival mode shows the count, creative
			// and editor modes leave it blank, and any other mode keeps the previous text.
			if(pItemAmount < 0) {
				this.itemAmountText.gameObject.SetActive(false);
			} else {
				this.itemAmountText.gameObject.SetActive(true);
				switch(CSingleton<CGameController>.Instance.gameMode) {
				case CCraftingDead.EGameMode.SurvivalMode:
					this.itemAmountText.text = pItemAmount.ToString();
					break;
				case CCraftingDead.EGameMode.CreativeMode:
				case CCraftingDead.EGameMode.EditorPoi:
				case CCraftingDead.EGameMode.EditorMap:
					this.itemAmountText.text = string.Empty;
					break;
				}
			}
		}
		
		public void Select()
		{
			this.inventoryMenuScript.SelectedItem(this);
			if(this.enabled) {
				// Cancelling first stops a second click from stacking pulses. The completion
				// callback stores the shrink tween, so a later Select can cancel that too.
				if(this.tween != null) {
					this.tween.cancel();
				}
				this.tween = LeanTween.scale(this.gameObject, scaleSize, 0.1f);
				this.tween.setOnComplete(()=> {
					this.tween = LeanTween.scale(this.gameObject, CVector3.one, 0.1f);
				});
			}
		}
		
		public void SetFrameImage(Sprite pImage)
		{
			this.frameImage.sprite = pImage;
		}
		
		public void Hide()
		{
			this.gameObject.SetActive(false);
			this.isInInventory = false;
		}
		
		public void Equip(bool pValue = true)
		{
			if(pValue) {
				this.gameObject.SetActive(false);
				this.isEquiped = true;
			} else {
				this.gameObject.SetActive(true);
				this.isEquiped = false;
			}
		}

		public void ChangeAmountText(int pAmount)
		{
			// Zero or negative amounts leave the old count on the label.
			if(pAmount > 0) {
				this.itemAmountText.text = pAmount.ToString();
			}
		}

		/// <summary>
		/// Two slots are equal when their block types match, whatever their amount or equipped
		/// state. GetHashCode uses the same key, so hashed collections agree with Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}			
			var comp = (CInventoryItemComponent)obj;
			return (comp.type == type);
		}
		public override int GetHashCode()
		{
			return this.type.GetHashCode();
		}
	}
}
