/*
 * Shows one pickup notice row. PickedItem displays the item sprite and "+amount" in full white at
 * defaultYPosition. Update then fades the frame, sprite and text together by fadeSpeed per second,
 * and deactivates the row once alpha falls to 0. Move shifts an active row up by moveYPosition.
 * Example: a fadeSpeed of 0.5 fades a fresh row out in 2 seconds.
 */
namespace CraftingDead
{
    using SolvoTix;
    using UnityEngine;
    using UnityEngine.UI;

    public class CUIItemPickedComponent : CMonoBehaviour
    {
        #region structure
        [SerializeField, Tooltip("Obrazek ramecku pridane polozky")]
        private Image image;

        [SerializeField, Tooltip("Obrazek pridane polozky")]
        private Image itemImage;

        [SerializeField, Tooltip("Pocet pridanych kusu polozky")]
        private Text itemText;

        [SerializeField, Tooltip("Rychlost zobrazeni/skryti polozky")]
        private float fadeSpeed;

        [SerializeField, Tooltip("Pozice UI polozky")]
        private float defaultYPosition;

        [SerializeField, Tooltip("Kam se bude UI polozky pohybovat na Y ose")]
        private float moveYPosition;
        #endregion
        #region methods
        private void Awake()
        {
            CAssert.AutoCheck(this);
        }

        private void Update()
        {
            var color = this.image.color;
            // Only the frame image's alpha is read; the item sprite and the text follow it.
            color.a -= this.fadeSpeed * Time.deltaTime;

            // Once alpha reaches 0 the row is deactivated, and Unity stops calling Update on an
            // inactive object; PickedItem restores full colour before the row shows again.
            if (color.a > 0)
            {
                this.image.color = color;
                this.itemImage.color = color;
                this.itemText.color = color;
    		}
	    	else
		    {
                this.gameObject.SetActive(false);
		    }
	    }

	    public void PickedItem(EBlockType pType, int pAmount = 1)
        {
            this.itemImage.sprite = CConfigBlocks.GetBlockSprite(pType);
            this.itemText.text = "+" + pAmount;

            var color = Color.white;
            this.image.color = color;
            this.itemImage.color = color;
            this.itemText.color = color;

            // The two-argument Vector3 constructor sets z to 0.
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.defaultYPosition);

            this.gameObject.SetActive(true);
        }

	    public void Move()
	    {
	        // Inactive rows are not moved, so they start again from defaultYPosition when reused.
	        if (this.gameObject.activeSelf)
	        {
	            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + this.moveYPosition);
	        }
        }
        #endregion
    }
}
