/*
 * Covers a quiz image until the player pays coins to uncover it. InitHintImage resets the cover to
 * opaque and clickable, shows it only when the image is not already open, and starts a loop that
 * replays the icon's rotate animation about every ten seconds. A press, outside the tutorial and
 * only while a game is being solved, checks coins, fades the cover out, records the purchase when
 * the level is the last one and charges the coin area.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HintImage : MonoBehaviour {
	[SerializeField]
	private CanvasGroup group;
	[SerializeField]
	private Image hintCover;
	[SerializeField]
	private Animator iconAni;
	[SerializeField]
	private Text costText;

	#region GameFlow
	#region Show
	public void InitHintImage(bool isOpenedImage) {
		group.alpha = 1;
		group.blocksRaycasts = true;
		iconAni.enabled = true;
		this.gameObject.SetActive(!isOpenedImage);
		costText.text = GlobalValue.constData.imageHintCost.ToString();
		if (!isOpenedImage) {
			StartCoroutine(IconRotateDelay());
		}
	}
	#endregion

	#region Release
	public void ReleaseHintImage() {
		iconAni.enabled = false;
		iconAni.transform.localRotation = Quaternion.identity;
		this.gameObject.SetActive(false);
	}
	#endregion
	#endregion

	/// <summary>
	/// Runs until StopAllCoroutines or deactivation; time accumulates from frame deltas, so each
	/// spin comes just after ten seconds have passed.
	/// </summary>
	private IEnumerator IconRotateDelay() {
		float currTime = 0.0f;
		while(true) {
			if (currTime > 10.0f) {
				currTime = 0.0f;
				iconAni.Play("RotateIcon");
			}
			currTime += Time.deltaTime;
			yield return null;
		}
	}

	public void OnPressedHintButton() {
		if (Singleton<TutorialManager>.Instance.isTutorial)
			return;
		
		if (Singleton<InGameController>.Instance.IsSolvingGame() == false)
			return;
		
		if (Singleton<PlayerDataManager>.Instance.GetUserInfo().coin < GlobalValue.constData.imageHintCost) {
			//Popup : current Coin is lack!
			Singleton<PopupManager>.Instance.ShowShopPopup(ShopType.Lack);
			return;
		}

		//1. Stop All Coroutine!
		StopAllCoroutines();
		// Raycasts are cut at once so a second tap during the 0.8 second fade cannot charge again.
		group.blocksRaycasts = false;
		group.DOFade(0.0f, 0.8f).OnComplete(
			() => {
				//2. Disable Animator
				iconAni.enabled = false;
				//3. Reset Rotate..
				iconAni.transform.localRotation = Quaternion.identity;
				gameObject.SetActive(false);
			}
		);
		// The stored flag is what FourImageBoard reads to leave the last image uncovered next
		// time.
		if (GameUtil.IsLast(GlobalValue.currSL))
			Singleton<PlayerDataManager>.Instance.SetImageHint(true);

		// The cost is subtracted by passing a negative amount to the scene's coin area.
		Singleton<GameSceneManager>.Instance.GetCurrSceneCoinArea().AddCoinValue(-GlobalValue.constData.imageHintCost, true);
	}
}
