/*
 * Shows one resource or product slot: a block sprite and an amount kept as text. SetResource fills
 * or clears it, and ResetResource puts back the default sprite. AddAmount changes the amount by
 * parsing the text currently shown.
 */
namespace CraftingDead
{
	using SolvoTix;
	using UnityEngine;
	using UnityEngine.Assertions;
	using UnityEngine.UI;

	public class CItemSource : CMonoBehaviour
	{
		[SerializeField]
		[Tooltip("Obrazek, ktery se bude nastavovat, pokud neni nastavena surovina/produkt")]
		private Sprite resourceDefaultSprite;

		[SerializeField]
		[Tooltip("Komponenta zobrazujici obrazek suroviny/produktu")]
		private Image sourceIcon;

		[SerializeField]
		[Tooltip("Mnozstvi")]
		private Text sourceAmount;

		private void Awake()
		{
			// Check if all public fields have been set.
			SolvoTix.CAssert.AutoCheck(this);
		}

		public void SetResource(EBlockType pBlockType, int pAmount)
		{
			// With None, the sprite is cleared to null. ResetResource uses the default sprite
			// instead.
			if (pBlockType == EBlockType.None) {
				this.sourceIcon.sprite   = null;
				this.sourceAmount.text = string.Empty;
				return;
			}

			this.sourceIcon.sprite   = CConfigBlocks.GetBlockSprite(pBlockType);
			this.sourceAmount.text = pAmount.ToString();
		}

		public void AddAmount(int pAmount)
		{
			// The shown text must already be an integer, for example one set by SetResource with a
			// real block type. After a None or a reset the text is empty, and int.Parse throws.
			this.sourceAmount.text = (int.Parse(this.sourceAmount.text) + pAmount).ToString();
		}

		public void ResetResource()
		{
			this.sourceIcon.sprite   = this.resourceDefaultSprite;
			this.sourceAmount.text = string.Empty;
		}
	}
}
