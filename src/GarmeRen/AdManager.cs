/*
 * Gates rewarded videos behind a saved cool-down and passes banner and interstitial requests
 * straight to AdNetwork. InitAdManager must run before a rewarded video is shown or the buttons
 * are refreshed, since both read the saved AdVideoInfo. A watched video pays coins into the
 * current scene's coin area, resets GlobalValue.multipleRewardCoin to 1, starts a cool-down of
 * adCoolTimeHour hours, saves the info through PlayerDataManager and disables every rewarded-video
 * button. Update re-enables the buttons once the cool-down has passed.
 */
#region UsingStatment
using UnityEngine;
using UnityEngine.UI;
using System;
#endregion

namespace GarmeRen
{
    public class AdManager : Singleton<AdManager>
    {
        #region Variables
        public int adCoolTimeHour;
        public Button[] rewardedVideoButtons;

        private AdVideoInfo adVideoInfo;
        /// <summary>
        /// True only while UpdateAdCoolTimeButtons last left the buttons disabled; Update reads the
        /// saved info only then, so it does nothing before a cool-down starts.
        /// </summary>
        private bool isCoolingDown;
        #endregion

        #region Init
        public void InitAdManager(AdVideoInfo adVideoInfo)
        {
            this.adVideoInfo = adVideoInfo;
        }
        #endregion

        // The cool-down may end while the game runs: the buttons come back then.
        private void Update()
        {
            if (isCoolingDown && CanWatchVideo())
                UpdateAdCoolTimeButtons();
        }

        #region Banner/Intersitial
        public void ShowBanner()
        {
            AdNetwork.ShowBanner();
        }

        public void HideBanner()
        {
            AdNetwork.HideBanner();
        }

        public void ShowIntersitial()
        {
            AdNetwork.ShowInterstitial();
        }
        #endregion

        #region RewardedVideo
        public void ShowRewardedVideo(bool ignoreCoolTime)
        {
            if (!ignoreCoolTime && !CanWatchVideo())
            {
                Debug.Log("[AdManager] Rewarded video is cooling down until " + adVideoInfo.coolTimeEndTime);
                // The multiplier goes back to 1 on every path, rewarded or not, so a raised
                // multiplier never carries over to the next video.
                GlobalValue.multipleRewardCoin = 1;
                return;
            }

            AdNetwork.ShowRewardedVideo(OnRewardedVideoFinished);
        }

        private void OnRewardedVideoFinished(bool watched)
        {
            if (!watched)
            {
                GlobalValue.multipleRewardCoin = 1;
                return;
            }

            // For example, showAdRewardCoin 50 with a multiplier of 2 pays 100 coins.
            int coins = GlobalValue.constData.showAdRewardCoin * GlobalValue.multipleRewardCoin;
            Singleton<GameSceneManager>.Instance.GetCurrSceneCoinArea().AddCoinWithAnimation(coins, Vector2.zero);
            GlobalValue.multipleRewardCoin = 1;

            adVideoInfo.InitAdVidoeInfo(false, adVideoInfo.watchVideoCnt + 1, DateTime.Now.AddHours(adCoolTimeHour));
            Singleton<PlayerDataManager>.Instance.SetAdVideoInfo(adVideoInfo);
            UpdateAdCoolTimeButtons();
        }

        private bool CanWatchVideo()
        {
            // A true canWatchVideo allows a video at any time; otherwise the local current time
            // must have reached the stored end time.
            return adVideoInfo.canWatchVideo || DateTime.Now >= adVideoInfo.coolTimeEndTime;
        }

        public void UpdateAdCoolTimeButtons()
        {
            bool canWatch = CanWatchVideo();
            isCoolingDown = !canWatch;
            for (int i = 0; i < rewardedVideoButtons.Length; i++)
            {
                rewardedVideoButtons[i].interactable = canWatch;
            }
        }
        #endregion
    }
}
