/*
 * Shop row that plays a rewarded video and then closes the top popup, normally the shop.
 */
using UnityEngine;
using GarmeRen;
using UnityEngine.UI;

public class ShopAdCell : ShopCell {
	public void OnPressedAdButton() {
		AdManager.Instance.ShowRewardedVideo(false);
		Singleton<PopupManager>.Instance.PopHidePopup();
	}
}
