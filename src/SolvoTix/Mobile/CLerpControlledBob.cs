using System;
using System.Collections;
using UnityEngine;

namespace SolvoTix.Mobile
{
    /// <summary>
    /// Drives a down-and-back camera dip: Offset rises from 0 to BobAmount over BobDuration, then
    /// falls back. With BobAmount 0.1 and BobDuration 0.2, Offset is 0.05 at t = 0.1.
    /// </summary>
    [Serializable]
    public class CLerpControlledBob
    {
        public float BobDuration;
        public float BobAmount;


        private float m_Offset;

        // provide the offset value for the current point in the bob cycle
        public float Offset()
        {
            return m_Offset;
        }

        public IEnumerator DoBobCycle()
        {
            // make the camera move down slightly

            float t = 0f;
            while (t < BobDuration)
            {
                m_Offset = Mathf.Lerp(0f, BobAmount, t/BobDuration);
                t += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }

            // make it move back to neutral
            t = 0f;
            while (t < BobDuration)
            {
                m_Offset = Mathf.Lerp(BobAmount, 0f, t/BobDuration);
                t += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            // The loops stop before t reaches BobDuration, so this forces an exact return to
            // neutral. It is also the only step that runs when BobDuration <= 0.
            m_Offset = 0f;
        }
    }
}
