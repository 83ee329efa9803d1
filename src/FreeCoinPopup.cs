/*
 * Shows the ad reward coin amount, formatted through CountryManager once in PreInit, and on the
 * button plays a rewarded video while closing popups on PopupManager's stack.
 */
using UnityEngine;
using UnityEngine.UI;
using GarmeRen;

public class FreeCoinPopup : BasePopup {
	[SerializeField]
	private Text descText;

	public override void PreInit() {
		base.PreInit();
		CountryManager.SetFormatedTextValue("FreeCoin_desc", GlobalValue.constData.showAdRewardCoin, descText);
	}

	public void OnPressedShowAdButton() {
		Singleton<PopupManager>.Instance.PopHidePopup();
		GarmeRen.AdManager.Instance.ShowRewardedVideo(false);
		Singleton<PopupManager>.Instance.PopHidePopup();
	}
}
