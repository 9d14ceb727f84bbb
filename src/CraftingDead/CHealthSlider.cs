/*
 * Shows a health bar and "health / max" text for one damage handler at a time. ShowSlider
 * activates the bar and binds it to a target, UpdateSlider refreshes only for that bound target,
 * and HideSlider deactivates the bar. The health and maxHealth fields serve as a cache of the last
 * shown values, and the value -1 marks the bar as hidden.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    public class CHealthSlider : CMonoBehaviour
    {
        #region structure
        [SerializeField, Tooltip("Zobrazeni info zdravi")]
        protected Text text;

        [SerializeField, Tooltip("GUI prvek zdravi")]
        protected Slider slider;
        #endregion
        #region private_properties
        private CDamageHandlerBase lastTarget;

	    private int health = -1;

	    private int maxHealth = -1;
        #endregion
        #region methods
        private void Awake()
        {
            CAssert.AutoCheck(this);
        }

	    public void ShowSlider(CDamageHandlerBase pTargetObject)
		{
			// Skips when the same target's values equal the cached ones.
			if (this.lastTarget == pTargetObject && this.health == pTargetObject.Health && this.maxHealth == pTargetObject.MaxHealth)
			{
			    return;
			}

            this.gameObject.SetActive(true);
            // The target must be bound before UpdateSlider runs, because UpdateSlider ignores any
            // handler other than lastTarget.
            this.lastTarget = pTargetObject;

		    this.UpdateSlider(pTargetObject);
		}

		public void UpdateSlider(CDamageHandlerBase pTargetObject)
		{
			if (this.lastTarget == null || pTargetObject != this.lastTarget)
			{
				return;
			}

			this.health = pTargetObject.Health;
			this.maxHealth = pTargetObject.MaxHealth;
			this.text.text = this.health + " / " + this.maxHealth;
			// The slider shows a percentage; for example, 30 / 120 gives 25.
			this.slider.value = 100f * this.health / this.maxHealth;
		}

		public void HideSlider()
		{
			// Hiding does nothing if the bar was never shown or is already hidden. After a hide,
			// ShowSlider on the same target shows it again, because the cached values no longer
			// match.
			if (this.health == -1 || this.maxHealth == -1)
			{
				return;
			}

            this.gameObject.SetActive(false);
            this.health = -1;
			this.maxHealth = -1;
		}
        #endregion
    }
}
