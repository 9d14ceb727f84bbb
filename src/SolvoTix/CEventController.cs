using System;
using System.Collections;
using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Trida pro spucteni a sledovani eventu s casovym omezenim
    /// Aktivace nastane po uplynuti zadaneho casu od posledniho spusteni
    /// </summary>
    public class CEventController : MonoBehaviour
    {
        #region Private variables
        private DateTime eventStartTime;
        private IEnumerator eventTimer = null;
        #endregion

        #region Protected variables
        [SerializeField]
        [Tooltip("Cas, mezi udalostmi")]
        protected long timeBetweenEvent = 10800; //3 hod = 60s * 60m * 3 (ve vterinach)
        [SerializeField]
        [Tooltip("Retezec, skrz ktery se ukladaji data na disk")]
        protected string eventTimeData = "CEventControllerEventTime";
        #endregion

        #region Public calculated variables
        /// <summary>
        /// Vraci zbyva cas do odpalu dalsiho eventu
        /// </summary>
        public long GetRemainingTime { get { return (long)(eventStartTime.AddSeconds(timeBetweenEvent) - UnbiasedTime.Instance.Now()).TotalSeconds; } }

        /// <summary>
        /// Vraci, jestli je timer spusten (napr. jeste na dobiha zbytek casu)
        /// </summary>
        public bool IsRunning { get { return !(eventTimer == null); } }
        #endregion

        #region MonoBehaviour
        /// <summary>
        /// Pri startu aplikace se nacte a posledni cas odpalu eventu, prip. inicualizuje
        /// </summary>
        protected virtual void Awake()
        {
            // With no stored time, the start is now, so a fresh install waits a full interval.
            eventStartTime = ReadTimestamp(eventTimeData, UnbiasedTime.Instance.Now());
        }

        private void OnApplicationQuit()
        {
            SaveEventTime();
        }

        protected virtual void OnDestroy()
        {
            SaveEventTime();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Saved on pause because a backgrounded mobile app can be killed without
            // OnApplicationQuit.
            if (pauseStatus)
                SaveEventTime();
        }
        #endregion

        #region Protected methods
        protected void SaveEventTime()
        {
            WriteTimestamp(eventTimeData, eventStartTime);
        }

        /// <summary>
        /// Reset eventu, pokud je to potreba
        /// </summary>
        /// <param name="pResetAlways">Reset vynuceny</param>
        protected void ResetEventTime(bool pResetAlways = false)
        {
            // Without pResetAlways, the start moves only once the interval has passed, so a
            // restart mid-wait keeps the remaining time.
            if (pResetAlways || GetRemainingTime <= 0)
                eventStartTime = UnbiasedTime.Instance.Now();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Spusti cekani na vyvolani eventu
        /// </summary>
        /// <param name="pUserFunc"></param>
        /// <param name="pResetTime"></param>
        public void StartEventTimer(Action pUserFunc, bool pResetTime = true)
        {
            // A timer still running is replaced, not left to fire too.
            StopEventTimer();

            // pokud je pozadovano, resetnu se timer
            if (pResetTime)
                ResetEventTime();

            eventTimer = this.Timer(() => 
            { 
                // Cleared before the callback runs, so IsRunning is false inside it and the
                // callback can start a new timer.
                eventTimer = null; 
                if (pUserFunc != null)
                    pUserFunc();
            }
            , GetRemainingTime);
        }

        /// <summary>
        /// Zastavi cekani na vyvolani eventu
        /// </summary>
        public void StopEventTimer()
        {
            if (eventTimer != null)
            {
                this.StopTimer(eventTimer);
                eventTimer = null;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Nacte cas z playerPrefs
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue">Default v pripade, ze zaznam nenajdeme</param>
        /// <returns></returns>
        private DateTime ReadTimestamp(string key, DateTime defaultValue)
        {
            // "0" marks a missing entry. A stored value that is not numeric makes Convert.ToInt64
            // throw.
            long temp = Convert.ToInt64(CPlayerPrefsX.GetString(key, "0"));
            if (temp == 0)
                return defaultValue;
            else
                return DateTime.FromBinary(temp);
        }

        /// <summary>
        /// Ulozi cas do playerPrefs
        /// </summary>
        /// <param name="key"></param>
        /// <param name="time"></param>
        private void WriteTimestamp(string key, DateTime time)
        {
            // ToBinary keeps the DateTime Kind, so FromBinary restores the same instant.
            CPlayerPrefsX.SetString(key, time.ToBinary().ToString());
        }
        #endregion
    }
}
