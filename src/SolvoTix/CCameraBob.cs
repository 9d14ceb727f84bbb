/*
 * Produces a fading camera shake as a coroutine. Shake has to be run with StartCoroutine, and on
 * each frame it writes an offset into shakeOffset for other code to read. CNoiseUtil.GetNoise is
 * sampled along separate axes from a random start, so x and y follow different smooth paths on
 * each shake. The offset goes back to zero when the duration ends.
 */
namespace SolvoTix
{
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;

    [Serializable, Obsolete("Pouzivat CCameraShaker")]
    public class CCameraBob
    {
        public CCameraBob()
        {
            this.shakeOffset = CVector3.zero;
        }

        public IEnumerator Shake(float pDuration = 1f, float pShakeSpeed = 20f, float pMagnitude = 0.3f)
        {
            // The random start gives each shake its own part of the noise field, so two shakes in
            // a row do not repeat the same motion.
            float randomStart = UnityEngine.Random.Range(-1000f, 1000f);
            float elapsed = 0f;
            while (elapsed < pDuration)
            {
                elapsed += Time.deltaTime;
                float percentComplete = elapsed / pDuration;
                // The shake keeps full strength for the first half and then fades linearly: at 75
                // percent complete damper is 1 − 0.5 = 0.5, and at 100 percent it is 0.
                float damper = 1f - Mathf.Clamp((2f * percentComplete) - 1f, 0f, 1f);
                float alpha = randomStart + (pShakeSpeed * percentComplete);
                // The noise value is doubled and shifted down by one, so the offset can move both
                // ways from the rest point.
                float x = (((float) CNoiseUtil.GetNoise(alpha, 0.0, 0.0)) * 2f) - 1f;
                float y = (((float) CNoiseUtil.GetNoise(0.0, alpha, 0.0)) * 2f) - 1f;
                x *= pMagnitude * damper;
                y *= pMagnitude * damper;
                this.shakeOffset = new Vector3(x, y, 0f);
                yield return null;
            }
            // The last loop step can leave a small non-zero offset, so it is cleared explicitly.
            this.shakeOffset = CVector3.zero;
        }

        public Vector3 shakeOffset
        {
            get;
            private set;
        }
    }
}
