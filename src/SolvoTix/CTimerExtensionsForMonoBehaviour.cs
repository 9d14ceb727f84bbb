/*
 * Frame-driven timers running as coroutines on the given MonoBehaviour. Each Timer overload starts
 * one Invoker, which waits pDelay, calls the action, and then repeats it every pPause for a set
 * count or forever. Each overload returns the enumerator that StopTimer needs. Unscaled timers
 * keep running while Time.timeScale is 0.
 */
namespace SolvoTix
{
    using System;
    using System.Collections;
    using UnityEngine;

    public static class CTimerExtensionsForMonoBehaviour
    {
        private static float GetDeltaTime(bool pUseTimeScale)
        {
            return !pUseTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        }

        /// <summary>
        /// Time is summed per frame, so a call happens on the first frame at or past the limit. The
        /// frame that fires adds no time, so each repeat gap is pPause plus about one frame. A
        /// delay of 0 fires inside StartCoroutine itself, and a pause of 0 fires on every frame.
        /// Example: delay 2, count 3 and pause 1 give calls at about 2, 3 and 4 seconds.
        /// </summary>
        private static IEnumerator Invoker(Action pAction, float pDelay, int pCount, float pPause, bool pUseTimeScale, bool pInfinite)
        {
            float timerInvoker = 0f;
            while (timerInvoker < pDelay)
            {
                timerInvoker += GetDeltaTime(pUseTimeScale);
                yield return null;
            }
            pAction.Invoke();
            pCount--;
            timerInvoker = 0f;
            while ((pCount > 0) || pInfinite)
            {
                if (timerInvoker < pPause)
                {
                    timerInvoker += GetDeltaTime(pUseTimeScale);
                }
                else
                {
                    pCount--;
                    timerInvoker = 0f;
                    pAction.Invoke();
                }
                yield return null;
            }
        }

        public static IEnumerator Timer(this MonoBehaviour pMono, Action pDelegate, float pDelay, bool pUseTimeScale = true)
        {
            IEnumerator invoker = Invoker(pDelegate, pDelay, 1, 0f, pUseTimeScale, false);
            pMono.StartCoroutine(invoker);
            return invoker;
        }

        /// <summary>
        /// pCount is the total number of calls including the first, so 0 and 1 both give a single
        /// call.
        /// </summary>
        public static IEnumerator Timer(this MonoBehaviour pMono, Action pDelegate, float pDelay, int pCount, float pPause, bool pUseTimeScale = true)
        {
            IEnumerator invoker = Invoker(pDelegate, pDelay, pCount, pPause, pUseTimeScale, false);
            pMono.StartCoroutine(invoker);
            return invoker;
        }

        /// <summary>
        /// Repeats until stopped; pInfinite keeps the loop running whatever the count.
        /// </summary>
        public static IEnumerator Timer(this MonoBehaviour pMono, Action pDelegate, float pDelay, float pPause, bool pUseTimeScale = true)
        {
            IEnumerator invoker = Invoker(pDelegate, pDelay, 0, pPause, pUseTimeScale, true);
            pMono.StartCoroutine(invoker);
            return invoker;
        }

        /// <summary>
        /// Must receive the enumerator returned by Timer, on the same MonoBehaviour that started
        /// it.
        /// </summary>
        public static void StopTimer(this MonoBehaviour pMono, IEnumerator pDelegate)
        {
            pMono.StopCoroutine(pDelegate);
        }
    }
}
