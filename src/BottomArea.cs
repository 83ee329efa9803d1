/*
 * Drives the bottom bar: activating it starts the idle animation on every hint button and
 * deactivating it stops them, while the ad, eraser and hint buttons open popups unless a tutorial
 * is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomArea : MonoBehaviour {
	[SerializeField]
	Text adcostText;
	[SerializeField]
	HintButton[] hintButtons;
	[SerializeField]
	float hintButtonAniDelay;

	TutorialManager tutoMgr;

	/// <summary>
	/// Must run before any button press, since the press handlers read tutoMgr, which is cached
	/// here.
	/// </summary>
	public void PreInitBottomArea()
	{
		adcostText.text = "+" + GlobalValue.constData.showAdRewardCoin.ToString();
		for(int i = 0; i < hintButtons.Length; ++i)
		{
			hintButtons[i].PreInitHintButton(hintButtonAniDelay);
		}

		tutoMgr = Singleton<TutorialManager>.Instance;
	}

	public void SetActiveBottomArea(bool enable)
	{
		// The object is activated first because Unity cannot start the hint buttons' coroutines on
		// an inactive GameObject.
		this.gameObject.SetActive(enable);

		if(enable)
		{
			PlaySolvingAni();
		}
		else
		{
			StopSolvingAni();
		}
	}

	public void PlaySolvingAni()
	{
		for(int i = 0; i < hintButtons.Length; ++i)
		{
			hintButtons[i].PlayHintAni();
		}
	}

	public void StopSolvingAni()
	{
		for(int i = 0; i < hintButtons.Length; ++i)
		{
			hintButtons[i].StopHintAni();
		}
	}

	// 광고보기 버튼을 눌렀을 때
	public void OnPressedAdButton()
	{
		// While the tutorial runs, pressing this button does nothing; the eraser and hint buttons
		// follow the same rule.
		if(tutoMgr.isTutorial) return;
		
		Singleton<PopupManager>.Instance.ShowPopup(PopupType.FreeCoinPopup);
	}

	// 지우개 버튼을 눌렀을 때
	public void OnPressedEraserButton()
	{
		if(tutoMgr.isTutorial) return;

		Singleton<PopupManager>.Instance.ShowItemPopup(ItemType.Eraser);
	}

	// 정답보기 버튼을 눌렀을 때
	public void OnPressedHintButton()
	{
		if(tutoMgr.isTutorial) return;

		Singleton<PopupManager>.Instance.ShowItemPopup(ItemType.Hint);
	}
}
