/*
 * Swings its object's scale between the starting scale and pulseScale times that scale while
 * pulsing is on. StartPulse records the current localScale and the start time. Update recomputes
 * the scale each frame from that record. StopPulse, called directly or from OnDisable, puts the
 * recorded scale back.
 */
using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Pulzovani velikosti objektu (napr. tlacitka s dostupnym bonusem).
    /// </summary>
    public class CScaleAnimationComponent : MonoBehaviour
    {
        #region Private variables
        [SerializeField]
        [Tooltip("Nejvetsi zvetseni pri pulzu")]
        private float pulseScale = 1.1f;
        [SerializeField]
        [Tooltip("Doba jednoho zvetseni (s)")]
        private float pulseTime = 0.5f;

        private Vector3 originalScale;
        private bool pulsing;
        private float pulseStart;
        #endregion

        #region Public methods
        public bool IsPulsing { get { return pulsing; } }

        public void StartPulse()
        {
            // Returning early keeps a second call from storing an already enlarged scale as
            // originalScale.
            if (pulsing)
                return;
            pulsing = true;
            originalScale = transform.localScale;
            pulseStart = Time.unscaledTime;
        }

        public void StopPulse()
        {
            if (!pulsing)
                return;
            pulsing = false;
            transform.localScale = originalScale;
        }
        #endregion

        #region MonoBehaviour
        /// <summary>
        /// Pocita se v neskalovanem case, aby pulz bezel i v pauze.
        /// </summary>
        private void Update()
        {
            if (!pulsing)
                return;
            // PingPong climbs from 0 to 1 over pulseTime and falls back, so a full cycle lasts 2 *
            // pulseTime. With the defaults, 0.25 s in gives a phase of 0.5 and a scale of 1.05.
            float phase = Mathf.PingPong((Time.unscaledTime - pulseStart) / pulseTime, 1f);
            transform.localScale = originalScale * Mathf.Lerp(1f, pulseScale, phase);
        }

        private void OnDisable()
        {
            // Restores the recorded scale so a disabled object is not left enlarged.
            StopPulse();
        }
        #endregion
    }
}
