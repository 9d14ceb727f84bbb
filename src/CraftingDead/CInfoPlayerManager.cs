/*
 * Pulses the heart, armour or food HUD icon with LeanTween. Each Pulse call scales the icon up to
 * scaleFactor in x and y over pulseTime, then scales it back to unit scale over the same time when
 * the first tween completes. Both target vectors are built once in Awake from the serialized
 * scaleFactor.
 */
namespace CraftingDead
{
    using SolvoTix;
    using UnityEngine;

    public class CInfoPlayerManager : CMonoBehaviour
	{
        #region properties
        [SerializeField, Tooltip("Povinne. Reference na ikonu srdce")]
        private GameObject healthIcon;

	    [SerializeField, Tooltip("Povinne. Reference na ikonu zbroje")]
        private GameObject armorIcon;

        [SerializeField, Tooltip("Povinne. Reference na ikonu jidla")]
        private GameObject foodIcon;

        /// <summary>
        /// This is an absolute scale, not a multiplier: 1.2 takes the icon to 120 percent of unit
        /// size.
        /// </summary>
        [SerializeField, Tooltip("Na jakou velikost se bude scalovat")]
        private float scaleFactor;

        [SerializeField, Tooltip("Jak dlouho bude trvat scalovani")]
        private float pulseTime;

	    private Vector3 maxScaleVec;

	    private Vector3 origScaleVec;
        #endregion
        #region methods
        private void Awake()
	    {
	        CAssert.AutoCheck(this);
	        this.maxScaleVec = new Vector3(this.scaleFactor, this.scaleFactor, 1f); // z stays 1
	        // The return target is unit scale, so an icon whose scene scale is not 1 ends at 1
	        // after its first pulse.
	        this.origScaleVec = new Vector3(1f, 1f, 1f);
	    }
        #endregion
        #region actions
        public void PulseHealth()
        {
            // A full pulse lasts twice pulseTime; for example, 0.15 gives 0.3 seconds.
            var pulseScale = LeanTween.scale(this.healthIcon, this.maxScaleVec, this.pulseTime);
            pulseScale.setOnComplete(() => LeanTween.scale(this.healthIcon, origScaleVec, this.pulseTime));
        }

        public void PulseArmor()
        {
            var pulseScale = LeanTween.scale(this.armorIcon, this.maxScaleVec, this.pulseTime);
            pulseScale.setOnComplete(() => LeanTween.scale(this.armorIcon, origScaleVec, this.pulseTime));
        }

        public void PulseFood()
        {
            var pulseScale = LeanTween.scale(this.foodIcon, this.maxScaleVec, this.pulseTime);
            pulseScale.setOnComplete(() => LeanTween.scale(this.foodIcon, origScaleVec, this.pulseTime));
        }
        #endregion
    }
}
