/*
 * Moves the camera's local position each LateUpdate by layered noise offsets. Shake starts a
 * DoShake coroutine, which registers a CShaker in shakeOffsets and rewrites its x and y every
 * frame until its duration ends. LateUpdate adds all registered offsets to the position captured
 * in Awake. A separate looping fire shake, held in fireInfo between StartFire and StopFireShake,
 * is added on top each frame, and when no timed shake is running the position eases back toward
 * the start. Optionally the z rotation follows the horizontal offset.
 */
using UnityEngine;
using SolvoTix;
using System.Collections;
using System.Collections.Generic;

namespace SolvoTix
{
    public class CCameraShaker : CExtendedMonoBehaviour
    {
        /// <summary>
        /// Pairs a running shake coroutine with its current offset: DoShake writes x and y,
        /// LateUpdate reads them, and StopShaker finds the entry by its enumerator.
        /// </summary>
        public class CShaker
        {
            public IEnumerator enumerator;
            public float x;
            public float y;
        }

        [SerializeField]
        bool shakeRotation = false;
        [SerializeField]
        float rotationModificator = 0.1f;

        List<CShaker> shakeOffsets = new List<CShaker>();

        CFireInfo fireInfo;

        Vector3 originalPosition;
        // The fire offset added last frame, taken off before easing back.
        Vector2 fireMove;

        void Awake()
        {
            // Every offset is applied relative to this position, so the camera has to be at rest
            // when Awake runs.
            originalPosition = transform.localPosition;
        }

        void LateUpdate()
        {
            var targetPosition = originalPosition;
            for (int i = 0; i < shakeOffsets.Count; i++)
            {
                targetPosition.x += shakeOffsets[i].x;
                targetPosition.y += shakeOffsets[i].y;
            }
            // With no timed shakes the position is not snapped back. Last frame's fire offset is
            // removed and the rest is eased toward the start at ten times deltaTime, so at 60 fps
            // about a sixth of the gap closes each frame.
            if (shakeOffsets.Count == 0)
            {
                targetPosition = Vector3.Lerp(trans.localPosition - (Vector3)fireMove, originalPosition, Time.deltaTime * 10);
            }

            // Kept so the next frame can subtract it before easing.
            fireMove = GetFireShake();
            targetPosition.x += fireMove.x;
            targetPosition.y += fireMove.y;

            trans.localPosition = targetPosition;

            if (shakeRotation)
            {
                Vector3 rot = trans.localEulerAngles;
                // Example: a horizontal offset of 0.3 with rotationModificator 0.1 gives a target
                // roll of 0.03 degrees, which LerpAngle approaches gradually.
                rot.z = Mathf.LerpAngle(rot.z, (targetPosition.x - originalPosition.x) * rotationModificator, Time.deltaTime * 10);
                trans.localEulerAngles = rot;
            }
        }

        /// <summary>
        /// Animacni efekt tricen, pomoci coroutine
        /// </summary>
        /// <param name="pDuration">Cas trvani tricen v sekundach</param>
        /// <param name="pShakeSpeed">Jak rychle se ma kamera trast</param>
        /// <param name="pMagnitude">Jak mocne se bude kamera trast</param>
        /// <returns></returns>
        public IEnumerator Shake(float pDuration = 1.0f, float pShakeSpeed = 20.0f, float pMagnitude = 0.3f)
        {
            var newShake = new CShaker();
            // The enumerator is both the running coroutine and the handle returned to callers for
            // StopShaker.
            var shaker = DoShake(pDuration, pShakeSpeed, pMagnitude, newShake);
            newShake.enumerator = shaker;
            StartCoroutine(shaker);

            return shaker;
        }

        public void StopShaker(IEnumerator pShaker)
        {
            for (int i = 0; i < shakeOffsets.Count; i++)
            {
                if (shakeOffsets[i].enumerator == pShaker)
                {
                    StopCoroutine(shakeOffsets[i].enumerator);
                    // The loop breaks right after removing, because the removal shifts later
                    // entries; only the first match is stopped.
                    shakeOffsets.Remove(shakeOffsets[i]);
                    break;
                }
            }
        }

        public void StopAllShakes()
        {
            for (int i = 0; i < shakeOffsets.Count; i++)
            {
                StopCoroutine(shakeOffsets[i].enumerator);
            }
            shakeOffsets.Clear();
        }

        public void StartFire(float pShakeSpeed, float pMagnitude, float pLoopDuration)
        {
            fireInfo = new CFireInfo(pShakeSpeed, pMagnitude, pLoopDuration);
        }

        public void StopFireShake()
        {
            fireInfo = null;
        }

        Vector2 GetFireShake()
        {
            Vector2 targetPosition = CVector2.zero;

            if (fireInfo != null)
            {
                fireInfo.timer += Time.deltaTime;
                // When the loop period passes, the noise restarts from a fresh random point and
                // the timer resets, so each loop shakes differently and its damping starts over.
                if (fireInfo.timer > fireInfo.loopDuration)
                {
                    fireInfo.ResetStartPos();
                    fireInfo.timer = 0;
                }

                float percentComplete = fireInfo.timer / fireInfo.loopDuration;
                // The damper stays 1 for the first half of the loop, then falls linearly to 0; at
                // 75 % progress it is 1 - (1.5 - 1) = 0.5.
                float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

                // map noise to [-1, 1]
                float alpha = fireInfo.randomStart + fireInfo.speed * percentComplete;
                float x = Mathf.PerlinNoise(alpha, 0.0f) * 2.0f - 1.0f;
                float y = Mathf.PerlinNoise(0.0f, alpha) * 2.0f - 1.0f;

                x *= fireInfo.magnitude * damper;
                y *= fireInfo.magnitude * damper;

                targetPosition.x = x;
                targetPosition.y = y;
            }

            return targetPosition;
        }

        private class CFireInfo
        {
            public float speed;
            public float magnitude;
            public float loopDuration;
            public float timer;
            public float randomStart;

            public CFireInfo(float pSpeed, float pMaginute, float pLoopDuration)
            {
                speed = pSpeed;
                magnitude = pMaginute;
                loopDuration = pLoopDuration;
                ResetStartPos();
            }

            public void ResetStartPos()
            {
                randomStart = Random.Range(-1000.0f, 1000.0f);
            }
        }

        IEnumerator DoShake(float pDuration, float pShakeSpeed, float pMagnitude, CShaker pShaker)
        {
            float elapsed = 0.0f;

            // A random start point in the noise field keeps separate shakes from following the
            // same path.
            float randomStart = Random.Range(-1000.0f, 1000.0f);

            // StartCoroutine runs the body up to its first yield at once, so the entry is
            // registered as soon as Shake returns.
            shakeOffsets.Add(pShaker);

            while (elapsed < pDuration)
            {
                elapsed += Time.deltaTime;

                float percentComplete = elapsed / pDuration;
                // Same damping as the fire shake: full strength for the first half of pDuration,
                // fading to zero at the end.
                float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

                // map noise to [-1, 1]
                float alpha = randomStart + pShakeSpeed * percentComplete;
                float x = Mathf.PerlinNoise(alpha, 0.0f) * 2.0f - 1.0f;
                float y = Mathf.PerlinNoise(0.0f, alpha) * 2.0f - 1.0f;

                x *= pMagnitude * damper;
                y *= pMagnitude * damper;

                pShaker.x = x;
                pShaker.y = y;

                yield return null;
            }

            // Reached only when the coroutine finishes on its own; a stopped shake is removed by
            // StopShaker or StopAllShakes instead.
            shakeOffsets.Remove(pShaker);
        }
    }
}
