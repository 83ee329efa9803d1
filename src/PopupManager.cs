/*
 * Keeps a stack of open popups, each drawn over its own pooled dimming image. ShowPopup refuses
 * unknown types, types already open and calls during a show transition; its coroutine fades in a
 * dim, pushes the type and brings the popup in front while waiting on the popup's own show
 * coroutine. PopHidePopup cancels a show in progress, pops the top type, hides that popup and
 * fades its dim back into the pool, so the popup stack and dimming stack stay paired.
 * InitPopupManager must run before any of these.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : Singleton<PopupManager> {
	[SerializeField]
	private Transform popupRoot;

	#region Popups
	[SerializeField]
	private ItemPopup itemPopup;
	[SerializeField]
	private ShopPopup shopPopup;
	[SerializeField]
	private FreeCoinPopup freeCoinPopup;
	[SerializeField]
	private CreditPopup creditPopup;
	[SerializeField]
	private ComingSoonPopup comingSoonPopup;
    [SerializeField]
    private CoinBonusPopup coinBonusPopup;
	#endregion

	#region Dimming
	[SerializeField]
	private Image dimmingPrefab;
	public float dimmingFadeTime;
	#endregion
	public float popupAnimationTime;
	/// <summary>
	/// The top entry is the popup PopHidePopup closes next.
	/// </summary>
	public Stack<PopupType> popupStack { get; private set; }
	/// <summary>
	/// Fixed type-to-instance mapping filled once by InitPopups; a type absent from it cannot be
	/// shown.
	/// </summary>
	private Dictionary<PopupType, BasePopup> popupDic;

	#region Dimming
	private ObjectPool<Image> dimmingImgPool;
	/// <summary>
	/// Holds one dimming image per open popup, in the same order as popupStack.
	/// </summary>
	private Stack<Image> dimmingImgStack;
	#endregion

	/// <summary>
	/// True from the start of ShowPopupRoutine until the popup's show coroutine finishes; ShowPopup
	/// ignores calls meanwhile.
	/// </summary>
	private bool isTransition;
	private Coroutine showingRoutine;

	public void InitPopupManager() {
		popupStack = new Stack<PopupType>();
		popupDic = new Dictionary<PopupType, BasePopup>();
		dimmingImgPool = new ObjectPool<Image>(dimmingPrefab, "dimming", popupRoot, 3, 2);
		dimmingImgStack = new Stack<Image>();
		isTransition = false;

		InitDimmings();
		InitPopups();
	}

	private void InitDimmings() {
	}

	private void InitPopups() {
		popupDic.Add(PopupType.CreditPopup, creditPopup);
		popupDic.Add(PopupType.ItemPopup, itemPopup);
		popupDic.Add(PopupType.FreeCoinPopup, freeCoinPopup);
		popupDic.Add(PopupType.ShopPopup, shopPopup);
		popupDic.Add(PopupType.ComingSoonPopup, comingSoonPopup);
        popupDic.Add(PopupType.CoinBonusPopup, coinBonusPopup);

		// Every registered popup starts hidden once PreInit runs.
		foreach (KeyValuePair<PopupType, BasePopup> kv in popupDic) {
			kv.Value.PreInit();
		}
	}

	public void ShowPopup(PopupType showingPopup) {
		if (!IsInPopupDic(showingPopup))
			return;
		if (isTransition)
			return;
		if (IsOverlapPopup(showingPopup))
			return;

		showingRoutine = StartCoroutine(ShowPopupRoutine(showingPopup));
	}

	public void ShowShopPopup(ShopType shopType) {
		if (!IsInPopupDic(PopupType.ItemPopup))
			return;
		if (IsOverlapPopup(PopupType.ShopPopup))
			return;

		popupDic[PopupType.ShopPopup].GetComponent<ShopPopup>().SetShopType(shopType);
		ShowPopup(PopupType.ShopPopup);
	}

	public void ShowItemPopup(ItemType itemType) {
		if (!IsInPopupDic(PopupType.ItemPopup))
			return;

		popupDic[PopupType.ItemPopup].GetComponent<ItemPopup>().ChangePopupType(itemType);
		ShowPopup(PopupType.ItemPopup);
	}

	private void PushDimming() {
		Image tmp = dimmingImgPool.Pop(true);
		// The new dim goes last among popupRoot's children, above earlier popups; ShowPopupRoutine
		// then places the popup itself above the dim.
		tmp.transform.SetAsLastSibling();
		// Alpha starts at zero so the fade always runs from transparent to half opacity.
		tmp.color = new Color(tmp.color.r, tmp.color.g, tmp.color.b, 0);
		tmp.DOFade(0.5f, dimmingFadeTime);
		dimmingImgStack.Push(tmp);
	}

	private void PopDimming() {
		Image dimming = dimmingImgStack.Pop();
		// Sending the leaving dim to first sibling drops it behind every popup while it fades, and
		// OnComplete returns it to the pool.
		dimming.transform.SetAsFirstSibling();
		dimming.DOFade(0, dimmingFadeTime).OnComplete(
			() => {
				dimmingImgPool.Push(dimming);
			}
		);
	}

	private IEnumerator ShowPopupRoutine(PopupType showingPopup) {
		isTransition = true;
		PushDimming();
		popupStack.Push(showingPopup);
		popupDic[showingPopup].transform.SetAsLastSibling();
		// Yielding the popup's IEnumerator runs it as a nested coroutine, so the transition lasts
		// as long as the popup's own show routine.
		yield return popupDic[showingPopup].ShowPopup(popupAnimationTime);

		isTransition = false;
	}

	public void PopHidePopup() {
		// A close during a show stops the show coroutine and still pops the new popup, because it
		// was pushed at the start of the routine; with no stored routine the close is dropped.
		if (isTransition) {
			if (showingRoutine == null)
				return;
			StopCoroutine(showingRoutine);
			isTransition = false;
			showingRoutine = null;
		}

		if (popupStack.Count == 0) {
			Debug.Log("Popup Stack count is 0");
			return;
		}

		PopupType tmpType = popupStack.Pop();
		popupDic[tmpType].HidePopup();
		PopDimming();
	}

	#region Inner Util

	/// <summary>
	/// Linear scan over the keys; gives the same result as a key lookup.
	/// </summary>
	private bool IsInPopupDic(PopupType checkType) {
		foreach (KeyValuePair<PopupType, BasePopup> kv in popupDic) {
			if (checkType == kv.Key)
				return true;
		}
		return false;
	}

	private bool IsOverlapPopup(PopupType checkType) {
		foreach (PopupType tmp in popupStack) {
			if (tmp == checkType)
				return true;
		}
		return false;
	}



	#endregion

}
