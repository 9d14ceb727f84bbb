using System;

namespace CraftingDead
{
    /// <summary>
    /// The game's side of the ad service: the banner and the rewarded videos.
    /// </summary>
    public class CAdController
    {
        public bool isAdForRewardVideoRdy { get; private set; }

        public void SetInGame()
        {
            throw new NotImplementedException();
        }

        public void ShowBanner()
        {
            throw new NotImplementedException();
        }

        public void HideBanner()
        {
            throw new NotImplementedException();
        }

        public void DestroyBanner()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows a rewarded video; pOnReward runs once the reward is earned.
        /// </summary>
        public void ShowAdForHealth(Action pOnReward)
        {
            throw new NotImplementedException();
        }

        public void ShowAdForHelpPack(Action pOnReward)
        {
            throw new NotImplementedException();
        }
    }
}
