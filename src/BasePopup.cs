/*
 * Base for popups driven by PopupManager. PreInit hides the popup, caches its CanvasGroup and
 * records its resting local position, and ShowPopup activates it as a coroutine that subclasses
 * extend. HidePopup kills any running DOTween tweens on the group and transform before
 * deactivating, so a fade or move cannot finish on a hidden popup. The close button pops the top
 * popup from the manager's stack rather than hiding this one directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class BasePopup : MonoBehaviour {
	private CanvasGroup canvasGroup;

	public bool isShown { get; set; }
	private Vector2 endPos;

	public virtual void PreInit() {
		gameObject.SetActive(false);
		canvasGroup = this.GetComponent<CanvasGroup>();
		endPos = this.transform.localPosition;
	}

	public virtual IEnumerator ShowPopup(float aniTime) {
		this.gameObject.SetActive(true);
		isShown = true;
		yield return null;
	}

	public virtual void HidePopup() {
		isShown = false;
		canvasGroup.DOKill();
		this.transform.DOKill();
		gameObject.SetActive(false);
	}
	public void OnPressedClose() {
		Singleton<PopupManager>.Instance.PopHidePopup();
	}
}
