/*
 * Adds the crafting combo and product type to a waiting slot. Each method has the same name as a
 * CItemWaiting method and hides it rather than overriding it. A call made through a CItemWaiting
 * reference therefore runs only the base method and leaves these two properties unchanged.
 */
namespace CraftingDead
{
	using UnityEngine;

	public class CCraftingItemWaiting : CItemWaiting
	{
		public ECraftingCombo CraftCombo { get; private set; }

		public EBlockType ProductType {  get;  private set; }

		public void SetParams(ECraftingCombo pCraftCombo, SProduct pProduct, int pAmount = 1)
		{
			this.CraftCombo = pCraftCombo;
			this.ProductType = pProduct.product.blockType;

			base.SetParams(pProduct, pAmount);
		}

		public void SetItem(CCraftingItemWaiting item)
		{
			this.CraftCombo  = item.CraftCombo;
			this.ProductType = item.ProductType;
			base.SetItem(item);
		}

		public void ResetTimer(bool pResetTimer = true)
		{
			this.CraftCombo  = ECraftingCombo.None;
			this.ProductType = EBlockType.None;
			base.ResetTimer(pResetTimer);
		}
	}
}
