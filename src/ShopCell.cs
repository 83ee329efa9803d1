/*
 * Base shop row holding product and price labels; InitShopCell does nothing here and is overridden
 * per row type.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCell : MonoBehaviour {
	[SerializeField]
	protected Text productText;
	[SerializeField]
	protected Text priceText;

	public virtual void InitShopCell(ShopCellType cellType, int cellIdx) {

	}
}
