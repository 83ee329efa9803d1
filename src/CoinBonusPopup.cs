/*
 * Sets the reward coin multiplier to the event ad multiple, plays a rewarded video, then closes
 * the top popup.
 */
using UnityEngine;
using GarmeRen;

public class CoinBonusPopup : BasePopup {
    public void OnPressedWatchButton() {
        GlobalValue.multipleRewardCoin = GlobalValue.constData.evnetAdMultiple;
        GarmeRen.AdManager.Instance.ShowRewardedVideo(false);
        Singleton<PopupManager>.Instance.PopHidePopup();
    }
}
