// Stand-in for the ad service (banners and rewarded videos), which is not part of this code: no banner, no video ready.
using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// The game's side of the ad service: the banner and the rewarded videos.
    /// The banner calls only keep their state and log; a rewarded ad shows nothing and never
    /// calls back while no video is ready, and only a test may make one ready.
    /// </summary>
    public class CAdController
    {
        public bool isAdForRewardVideoRdy { get; private set; }

        /// <summary>
        /// The game scene asked for its ads.
        /// </summary>
        public bool inGame { get; private set; }

        /// <summary>
        /// The banner is wanted on screen (none is ever loaded).
        /// </summary>
        public bool bannerShown { get; private set; }

        public void SetInGame()
        {
            inGame = true;
            Debug.Log("Ads: in game");
        }

        public void ShowBanner()
        {
            bannerShown = true;
            Debug.Log("Ads: show banner (no banner loaded)");
        }

        public void HideBanner()
        {
            bannerShown = false;
            Debug.Log("Ads: hide banner");
        }

        public void DestroyBanner()
        {
            bannerShown = false;
            Debug.Log("Ads: destroy banner");
        }

        /// <summary>
        /// Shows a rewarded video; pOnReward runs once the reward is earned.
        /// </summary>
        public void ShowAdForHealth(Action pOnReward)
        {
            ShowRewardVideo("Health", pOnReward);
        }

        public void ShowAdForHelpPack(Action pOnReward)
        {
            ShowRewardVideo("HelpPack", pOnReward);
        }

        /// <summary>
        /// For tests only: a reward video is (or is not) ready. Nothing in the game calls it.
        /// </summary>
        public void SetRewardVideoReadyForTest(bool pReady)
        {
            isAdForRewardVideoRdy = pReady;
        }

        /// <summary>
        /// A ready video "plays" at once, is used up and rewards once, on the calling (main) thread.
        /// </summary>
        private void ShowRewardVideo(string pPlacement, Action pOnReward)
        {
            if (!isAdForRewardVideoRdy)
            {
                Debug.Log("Ads: no reward video ready (" + pPlacement + ")");
                return;
            }

            isAdForRewardVideoRdy = false;
            Debug.Log("Ads: reward video played (" + pPlacement + ")");
            pOnReward?.Invoke();
        }
    }
}
