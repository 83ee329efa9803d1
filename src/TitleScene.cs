/*
 * Runs the title screen: it loads the sound toggle from saved settings, hides the banner, plays
 * the intro on first show and an idle state on return, and leads to stage select. isFirst stays
 * true until the scene is first dismissed, and it gates both the intro and the OnPlayButtonIdle
 * step. That step reveals the play button, plays the logo animation and starts the cross-promotion
 * interstitial wait.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GarmeRen;

public class TitleScene : BaseScene
{
	//=====================================================
	// Serialize members
	//=====================================================

	[SerializeField]
	private Animator titleAnimator;

	[SerializeField]
	private Animator momoAnimator;

	[SerializeField]
	private StartButtonTweener playButtonAni;

	[SerializeField]
	private Toggle soundToggle;


	//=====================================================
	// Private members
	//=====================================================

	private bool isFirst = true;


	//=====================================================
	// Functions
	//=====================================================

	public override void PreInit()
	{
		base.PreInit();

		soundToggle.isOn = Singleton<PlayerDataManager>.Instance.GetUserInfo().isSoundOn;
	}

	public override void ShowWill()
	{
		base.ShowWill();

		AdManager.Instance.HideBanner();
	}

	public override void ShowDone()
	{
		base.ShowDone();

		if (isFirst)
		{
			titleAnimator.Play("TitleAnimation");
			playButtonAni.InitStartButton();
		}
		// 타이틀로 다시 돌아 왔을 때
		else
		{
			playButtonAni.PlayAnimation(ButtonState.Idle);
			momoAnimator.Play("MoMoLogoAnimation");
		}
	}

	public override void DimissWill()
	{
		base.DimissWill();

		// From now on ShowDone takes the return path and OnPlayButtonIdle does nothing.
		isFirst = false;
		momoAnimator.Play("None");
		playButtonAni.ReleaseStartButton();
	}


	//=====================================================
	// Button callback functions
	//=====================================================

	public void OnPlayButtonIdle()
	{
		if (isFirst)
		{
			playButtonAni.PlayAnimation(ButtonState.Show);
			momoAnimator.Play("MoMoLogoAnimation");
			StartCoroutine(CrossPromotionManager.Instance.WaitforShowIntersitial());
		}
	}

	public void OnPressedStartButton()
	{
		// Presses count only while the button is in the Idle state.
		if (playButtonAni.buttonState == ButtonState.Idle)
		{
			// Tells StageSelectScene this arrival comes from the title, so it counts toward the
			// coin bonus popup.
			GlobalValue.isBeforeMainMenuScene = true;
			Singleton<GameSceneManager>.Instance.PushScene(SceneType.StageSelectScene);
		}
	}

	public void OnPressedCreditButton()
	{
		Singleton<PopupManager>.Instance.ShowPopup(PopupType.CreditPopup);
	}

	public void OnChangedSoundToggle(bool isOn)
	{
		// The choice is saved first, then SoundManager applies the saved setting.
		Singleton<PlayerDataManager>.Instance.SetSoundSetting(isOn);
		Singleton<SoundManager>.Instance.ApplySetting();
	}
}
