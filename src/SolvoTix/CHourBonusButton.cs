/*
 * Drives a button that unlocks when a countdown inherited from CEventController ends. While time
 * remains, the button is not interactable and a text shows the remaining time. When the countdown
 * ends, the button becomes clickable, starts an optional pulse and shows a translated final text.
 * OnEnable chooses the path from GetRemainingTime, a coroutine redraws the text once a second, and
 * ResetClickAction locks the button again and restarts the timer.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix {
    [RequireComponent(typeof(Button))]
    public class CHourBonusButton : CEventController {
        [SerializeField]
        [Tooltip("Povinné! Button, na kterém tato komponenta je")]
        private Button thisButton;
        [Tooltip("Povinné! Text, kde se zobrazí zbývající čas")]
        [SerializeField]
        private Text timeText;
        [Tooltip("Povinné! Id textu (v CTextTranslation), který se zobrazí po skončení odpočtu")]
        [SerializeField]
        private string finalTextId;
        [SerializeField]
        [Tooltip("Nepovinné. Animátor tlačítka")]
        private CScaleAnimationComponent scaleAnimation;
        /// <summary>
        /// A colon is written only between two adjacent enabled parts, so hours and seconds without
        /// minutes come out joined, e.g. 0105.
        /// </summary>
        [Tooltip("Zobrazení části času. Kombinace showHours=true, showMinutes=false showSeconds=true nedává smysl a nezobrazí se správně.")]
        [SerializeField]
        private bool showHours;
        [SerializeField]
        private bool showMinutes;
        [SerializeField]
        private bool showSeconds;
        /// <summary>
        /// Translated final text, cached in OnEnable and OnLanguageChanged so that UpdateText does
        /// not look it up every second.
        /// </summary>
        private string finalText;
        protected void OnEnable() {
            if (scaleAnimation == null) {
                scaleAnimation = GetComponent<CScaleAnimationComponent>();
            }
            StopAnimation();
            thisButton.interactable = false;
            finalText = CTranslation.Instance.GetText(finalTextId);

            // An empty eventTimeData is replaced by a fixed default before any timer call below
            // reads it.
            if (eventTimeData.Length == 0) {
                eventTimeData = "hourButton";
            }

            // A negative remaining time unlocks the button at once without starting a timer;
            // otherwise the event timer is started with OnCountdownFinished as its callback.
            if (GetRemainingTime < 0) { // neproběhlo časování, hurá na to
                OnCountdownFinished();
            } else { // běžíme na časování
                StartEventTimer(OnCountdownFinished, true);
            }
            // Started on every enable, so the text keeps refreshing whichever branch was taken.
            StartCoroutine(UpdateTextEverySecond());
        }

        private void Start() {
            UpdateText();
        }

        // metoda volána po skončení odpočítávání
        protected virtual void OnCountdownFinished() {
            StartAnimation();
            thisButton.interactable = true;
            UpdateText();
        }

        /// <summary>
        /// Call after the bonus is claimed: stops the pulse, locks the button and restarts the
        /// event timer, which calls OnCountdownFinished again when it ends.
        /// </summary>
        public void ResetClickAction() {
            StopAnimation();
            thisButton.interactable = false;
            StartEventTimer(OnCountdownFinished, true);
            UpdateText();
        }

        private IEnumerator UpdateTextEverySecond() {
            while (true) {
                UpdateText();
                yield return new WaitForSeconds(1);
            }
        }

        // zformátuje a aktualizuje text na časovači
        public void UpdateText() {
            // GetRemainingTime is read as seconds. Example: 3725 with all three parts shown gives
            // 01:02:05. Hours is the 0–23 component, so whole days do not appear. Zero or less
            // shows finalText, while 0.4 still shows 00:00:00.
            TimeSpan timeToCountdown = TimeSpan.FromSeconds(GetRemainingTime);
            string displayedString = finalText;
            if (timeToCountdown.TotalSeconds > 0) {
                displayedString = string.Empty;
                if (showHours) {
                    displayedString += string.Format("{0:D2}", timeToCountdown.Hours);
                }
                if (showHours && showMinutes) {
                    displayedString += ":";
                }
                if (showMinutes) {
                    displayedString += string.Format("{0:D2}", timeToCountdown.Minutes);
                }
                if (showMinutes && showSeconds) {
                    displayedString += ":";
                }
                if (showSeconds) {
                    displayedString += string.Format("{0:D2}", timeToCountdown.Seconds);
                }
            }
            timeText.text = displayedString;
        }

        private void OnLanguageChanged(CTranslation t) {
            finalText = CTranslation.Instance.GetText(finalTextId);
        }

        private void StartAnimation() {
            if (scaleAnimation == null) {
                return;
            }
            scaleAnimation.StartPulse();
        }

        private void StopAnimation() {
            if (scaleAnimation == null) {
                return;
            }
            scaleAnimation.StopPulse();
        }
    }
}
