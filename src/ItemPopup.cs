/*
 * Sells the eraser and hint items. ChangePopupType swaps the localized notice and description,
 * icon and cost for the chosen item, skipping the work when the type is unchanged. The buy button,
 * while a game is being solved, opens the shop in lack mode when coins are short, otherwise asks
 * SolvingArea to use the item, charges coins only when that succeeds, and closes the top popup.
 */
using UnityEngine;
using UnityEngine.UI;
using GarmeRen;

public class ItemPopup : BasePopup {
	[SerializeField]
	private Image itemIcon;
	[SerializeField]
	private Text noticeText;
	[SerializeField]
	private Text descText;
	[SerializeField]
	private Text costText;
	public Sprite[] itemIcons;

	/// <summary>
	/// Starting at None makes the first ChangePopupType call fill the texts instead of returning
	/// early.
	/// </summary>
	ItemType curItemType = ItemType.None;

	[SerializeField]
	SolvingArea solvingAreaInstance;

	public override void PreInit() {
		base.PreInit();
		// Resetting to None before the Eraser call forces texts and icon to be filled even if the
		// type was already Eraser.
		curItemType = ItemType.None;
		//Init to Eraser
		ChangePopupType(ItemType.Eraser);
	}

	public void ChangePopupType(ItemType newItemType) {
		if (curItemType == newItemType)
			return;
		
		curItemType = newItemType;
		CountryManager.SetTextValue(curItemType.ToString()+"_notice", noticeText);
		CountryManager.SetTextValue(curItemType.ToString()+"_desc", descText);

		switch (newItemType) {
			case ItemType.Eraser:
				// itemIcons must hold the eraser icon at index 0 and the hint icon at index 1.
				itemIcon.sprite = itemIcons[0];
				costText.text = GlobalValue.constData.eraserCost.ToString();
				break;
			case ItemType.Hint:
				itemIcon.sprite = itemIcons[1];
				costText.text = GlobalValue.constData.hintCost.ToString();
				break;
		}
	}
	public void OnPressedBuyButton() {
		if (solvingAreaInstance == null) {
			Debug.LogError("solvingArea is Null!!");
			return;
		}

		if (Singleton<InGameController>.Instance.IsSolvingGame() == false)
			return;
		
		int curCoin = Singleton<PlayerDataManager>.Instance.GetUserInfo().coin;
		switch(curItemType) {
			case ItemType.Eraser:
				if (curCoin < GlobalValue.constData.eraserCost) {
					// Returning here leaves this popup open beneath the shop popup.
					Singleton<PopupManager>.Instance.ShowShopPopup(ShopType.Lack);
					return;
				}
				// No coins are taken when UseItem returns false, but the popup still closes below.
				if (solvingAreaInstance.UseItem(ItemType.Eraser) == true) {
					Singleton<GameSceneManager>.Instance.GetCurrSceneCoinArea().AddCoinValue(-GlobalValue.constData.eraserCost, true);
				}
				break;
			case ItemType.Hint:
				if (curCoin < GlobalValue.constData.hintCost) {
					Singleton<PopupManager>.Instance.ShowShopPopup(ShopType.Lack);
					return;
				}
				if (solvingAreaInstance.UseItem(ItemType.Hint) == true) {
					Singleton<GameSceneManager>.Instance.GetCurrSceneCoinArea().AddCoinValue(-GlobalValue.constData.hintCost, true);}
				break;
		}

		Singleton<PopupManager>.Instance.PopHidePopup();
	}
}
