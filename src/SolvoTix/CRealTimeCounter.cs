using System;
using System.Collections;
using UnityEngine;

namespace SolvoTix {
    public class CRealTimeCounter : CExtendedMonoBehaviour {
        [Tooltip("Klíč, pod kterým se ukládá časová známka. Musí být pro každý objekt jiná!")]
        [SerializeField]
        protected string key;

        [Tooltip("Čas (v sekundách), po kterém se zavolá metoda OnCountdownFinished.")]
        [SerializeField]
        private int timeToCountdown;

        private DateTime timerEndTimestamp;
        private IEnumerator tick;

        protected virtual void Awake() {
            // A stored end time takes priority. Only with no stored record does the countdown end
            // at now + timeToCountdown. That fresh end is not saved until pause, quit or
            // ResetTimer.
            timerEndTimestamp = ReadTimestamp(key, UnbiasedTime.Instance.Now().AddSeconds(timeToCountdown));
            StartCoroutine(tick = OneSecondTick());
        }
        // vrací jestli doběhlo časování
        public bool CountdownFinished() {
            // Exactly zero remaining still counts as running.
            return (timerEndTimestamp - UnbiasedTime.Instance.Now()).TotalSeconds < 0;
        }

        // resetuje časovač
        public void ResetTimer() {
            // The new end time is saved first and then read back, so memory and storage agree.
            WriteTimestamp(key, UnbiasedTime.Instance.Now().AddSeconds(timeToCountdown));
            timerEndTimestamp = ReadTimestamp(key, UnbiasedTime.Instance.Now().AddSeconds(timeToCountdown));
            StopCoroutine(tick);
            StartCoroutine(tick = OneSecondTick());
        }

        // vrací zbývající čas
        public TimeSpan GetTimeRemaining() {
            return timerEndTimestamp - UnbiasedTime.Instance.Now();
        }

        // toto pak volej na systém, který potřebuje reagovat na akce jako je např. splnění odpočtu.
        protected virtual void OnCountdownFinished() {
            Debug.Log("countdown finished");
        }

        // coroutinka, každou vteřinu kontroluje, jestli doběhlo časování
        protected IEnumerator OneSecondTick() {
            // Checked once a second, so OnCountdownFinished can fire up to a second after the end
            // time.
            while (!CountdownFinished()) {
                yield return new WaitForSeconds(1);
            }
            OnCountdownFinished();
        }

        /// <summary>
        /// On pause the end time is saved. On resume it is reloaded from storage, so the counter
        /// keeps running while the app is away.
        /// </summary>
        private void OnApplicationPause(bool paused) {
            if (paused) {
                WriteTimestamp(key, timerEndTimestamp);
            } else {
                timerEndTimestamp = ReadTimestamp(key, UnbiasedTime.Instance.Now().AddSeconds(timeToCountdown));
            }
        }

        protected override void OnApplicationQuit() {
            WriteTimestamp(key, timerEndTimestamp);
            base.OnApplicationQuit();
        }
        
        // pomocná metoda pro extrakci času v podobě System.DateTime
        private DateTime ReadTimestamp(string pKey, DateTime defaultValue) {
            // Stored as DateTime.ToBinary text. The default "0" marks a missing record, and
            // non-numeric text makes Convert.ToInt64 throw.
            long bin = Convert.ToInt64(CPlayerPrefsX.GetString(pKey, "0"));
            // v případě, že je na binárním zakódování roven nule, pak jsme pro tento timestamp nenašli žádný záznam v úložišti.
            if (bin == 0) {
                return defaultValue;
            }
            return DateTime.FromBinary(bin);
        }
        
        // pomocná metoda pro zapsání času v podobě System.DateTime
        private void WriteTimestamp(string pKey, DateTime time) {
            CPlayerPrefsX.SetString(pKey, time.ToBinary().ToString());
        }
    }
}
