using UnityEngine;
using SolvoTix;
using System;
using UnityEngine.UI;

namespace SolvoTix
{
    /// <summary>
    /// Hassler, ktery se aktivuje vzdy pokud vypadne z aplikace, a pokud je cas od poslednio rateHasslu ten spravny
    /// </summary>
    public class CRateController : CEventController
    {
        string menuShownStringX = "CRateControllerMenuShown";
        string rateTimeDataX = "CRateControllerEventTime";
        public bool IsPaused = false;

        [HideInInspector]
        public int MaxMenuShow;

        public string RateMenuName;
        public long RateMenuTime
        {
            get { return timeBetweenEvent; }
            set { timeBetweenEvent = value; }
        }

        System.Action menuAction;
        System.Action userAction;

        bool waitForMenuActionEnd;

        protected override void Awake()
        {
            CAssert.AutoCheck(this);

            waitForMenuActionEnd = false;

            // Its own key, set before the base reads the stored time under it.
            eventTimeData = rateTimeDataX;
            base.Awake();
        }

        protected override void OnDestroy()
        {
            waitForMenuActionEnd = false;
            base.OnDestroy();
        }

        /// <summary>
        /// Returns false when paused or when the show limit is reached; in both cases no timer is
        /// started and the stored actions stay as they were.
        /// </summary>
        public bool StartTimer(Action pMenuAction, Action pUserCallback = null)
        {
            if (!IsPaused)
            {
                // The menu opens at most MaxMenuShow times: with MaxMenuShow 3 a stored count of 3
                // stops it.
                if (CPlayerPrefsX.GetInt(menuShownStringX, 0) >= MaxMenuShow)
                {
                    return false;
                }

                menuAction = pMenuAction;
                userAction = pUserCallback;

                // The shown-count is raised when the timer fires, not when it is started, so a
                // timer that never fires does not use up a show.
                StartEventTimer(() =>
                {
                    CPlayerPrefsX.SetInt(menuShownStringX, CPlayerPrefsX.GetInt(menuShownStringX, 0) + 1);

                    if (menuAction != null)
                    {
                        // Holds RestartTimer off until OnMenuAction reports that the player has
                        // acted on the menu.
                        waitForMenuActionEnd = true;
                        menuAction();
                    }
                    else { CDebug.LogWarning("Nebyla nastavena zadna reakce menuManageru!"); }

                    if (userAction != null)
                    {
                        userAction();
                    }
                });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Vola se po akci-useru v menu aby se time restartoval
        /// </summary>
        public void OnMenuAction()
        {
            waitForMenuActionEnd = false;
            RestartTimer();
        }

        public void RestartTimer()
        {
            // Needs a prior successful StartTimer, since menuAction is set only there.
            if (menuAction != null && !IsRunning && !waitForMenuActionEnd)
            {
                StartTimer(menuAction, userAction);
            }
        }
    }
}
