/*
 * Shop popup: each show initialises the purchaser, brings the scene's coin area to the front, and
 * fills the ad row and every coin row, row i taking index i, before the base show activates it.
 * Hiding puts the coin area back. SetShopType swaps the localized title between the common and
 * not-enough-coins wording, and PopupManager calls it before opening the shop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GarmeRen;

public class ShopPopup : BasePopup {
	[SerializeField]
	private Text shopTitleText;
	//Ad
	[SerializeField]
	private ShopCell showAdCell;
	//Gold
	[SerializeField]
	private ShopCell[] coinCells;

	public override void PreInit() {
		base.PreInit();
	}

	public override IEnumerator ShowPopup(float aniTime) {
		InAppPurchaser.Instance.InitInAppPurchaser();
		// SetFront is paired with ResetTransform in HidePopup, so the coin area returns to its
		// place when the shop hides.
		Singleton<GameSceneManager>.Instance.GetCurrSceneCoinArea().SetFront();
		showAdCell.InitShopCell(ShopCellType.Ad, 0);
		for (int i = 0; i < coinCells.Length; i++) {
			coinCells[i].InitShopCell(ShopCellType.Coin, i);
		}
		yield return base.ShowPopup(aniTime);
	}

	public override void HidePopup() {
		base.HidePopup();
		Singleton<GameSceneManager>.Instance.GetCurrSceneCoinArea().ResetTransform();
	}

	public void SetShopType(ShopType shopType) {
		switch (shopType) {
			case ShopType.Common:
				CountryManager.SetTextValue("ShopTitle_common", shopTitleText);
				break;
			case ShopType.Lack:
				CountryManager.SetTextValue("ShopTitle_lack", shopTitleText);
				break;
		}
	}
}
