/*
 * Offers the player a rewarded ad that restores 50 health, and shows its button only while the
 * player is below maximum health. Init must run before ShowButton, because it caches the player's
 * damage handler and sets the cooldown timestamp. ShowButton sets the object's visibility from the
 * player's health and makes the button clickable through CanShow. ButtonShowAdAction gives the ad
 * controller a callback that applies the bonus and restarts the cooldown. The callback then either
 * schedules ShowButton again or hides the object once health is full.
 */
namespace CraftingDead
{
    using System;
    using SolvoTix;
    using UnityEngine;
    using UnityEngine.UI;

    public class CAdHealthController : CMonoBehaviour
    {
        #region structure
        [SerializeField, Tooltip("Tlacitko na zisk zivota za shlednuti reklamy")]
        private Button healthButton;

        [SerializeField, Tooltip("Text mnozstvi ziskaneho zdravi")]
        private Text healthText;

        private const int ADS_HEALTH_BONUS = 50;
        #endregion
        #region private_properties
        private CDamageEnemyHandler playerDamageHandler;

	    private float delayAdHealthButton;

	    private Coroutine coroutine;
        #endregion
        #region methods
        private void Awake()
        {
            CAssert.AutoCheck(this);
        }

        public void Init()
        {
            // With -20, CanShow's test becomes -20 + 20 = 0 < Time.time, so the cooldown is
            // already over as soon as game time is past zero.
            this.delayAdHealthButton = -20f;
            this.healthText.text = "+" + ADS_HEALTH_BONUS;
            this.playerDamageHandler = CSingleton<CGameController>.Instance.playerManager.damageHandler;
        }

        /// <summary>
        /// Both conditions must hold: a reward video is ready, and more than 20 seconds have passed
        /// since delayAdHealthButton.
        /// </summary>
        private bool CanShow()
        {
            return CSingleton<CCraftingDead>.Instance.adController.isAdForRewardVideoRdy &&
                this.delayAdHealthButton + 20 < Time.time;
        }

        public void HideButton()
        {
            this.gameObject.SetActive(false);
        }

        public void ShowButton()
        {
            // The object is visible only while health is below maximum, and even then the button
            // can be greyed out by CanShow.
            this.gameObject.SetActive(this.playerDamageHandler.Health < this.playerDamageHandler.MaxHealth);
            this.healthButton.interactable = this.CanShow();
        }
        #endregion
        #region actions
        public void ButtonShowAdAction()
        {
            // This callback is handed to ShowAdForHealth, which decides when it runs.
            Action runOnCompleteBackground = () =>
            {
                CSingleton<CGameController>.Instance.playerManager.UpdateHealth(ADS_HEALTH_BONUS, true);
                this.delayAdHealthButton = Time.time;
                if (this.playerDamageHandler.Health < this.playerDamageHandler.MaxHealth)
                {
                    // The button is disabled now, and the Timer call re-evaluates it after 20
                    // seconds, the same length as the cooldown in CanShow.
                    this.Timer(this.ShowButton, 20f, true);
                    this.healthButton.interactable = false;
                }
                else
                {
                    gameObject.SetActive(false);
                }
            };

            CSingleton<CCraftingDead>.Instance.adController.ShowAdForHealth(runOnCompleteBackground);
        }
        #endregion
    }
}
