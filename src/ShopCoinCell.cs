/*
 * Coin product row: the cell index picks both the coin amount from shared constants and the
 * consumable product whose price InAppPurchaser reports, and the same index is used when buying,
 * so row i must line up with entry i in both lists.
 */
using UnityEngine;
using UnityEngine.UI;
using GarmeRen;
using UnityEngine.Purchasing;

public class ShopCoinCell : ShopCell {
	private int cellIndex;
	public override void InitShopCell(ShopCellType cellType, int cellIdx) {
		base.InitShopCell(cellType, cellIdx);
		cellIndex = cellIdx;
		CountryManager.SetFormatedTextValue("coinFormat", GlobalValue.constData.coinProductValue[cellIdx], productText);
		priceText.text = InAppPurchaser.Instance.GetPriceByIdx(ProductType.Consumable, cellIdx);
	}
	public void OnPressedBuyCoinButton() {
		InAppPurchaser.Instance.BuyItem(cellIndex, ProductType.Consumable);
	}
}
