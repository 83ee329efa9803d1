using UnityEngine;
using UnityEngine.UI;
using GarmeRen;

public class ResultArea : MonoBehaviour {
	[SerializeField]
	Animator resultAni;
	[SerializeField]
	Text rewardText;
	[SerializeField]
	Button nextButton;
	[SerializeField]
	Transform coinIconTrs;
	[SerializeField]
	ParticleSystem ps;
	[SerializeField]
	CrossBanner crossBanner;

	bool isRewaredCoin;

	public void InitPlayResultAnimation()
	{
		this.gameObject.SetActive(false);
		ps.gameObject.SetActive(false);
		crossBanner.SetPrePosition();
		nextButton.transform.localScale = Vector3.one;
	}

	// 스테이지 결과창 애니메이션 실행
	public void PlayResultAnimation(bool isRewaredCoin)
	{
		// 활성화
		gameObject.SetActive(true);
		resultAni.enabled = true;

		this.isRewaredCoin = isRewaredCoin;

		resultAni.Play("ResultAnimation");

		ps.gameObject.SetActive(true);

		// 연출
		rewardText.text = isRewaredCoin ? GlobalValue.constData.levelClearCoin.ToString() : "0";
		// NextButton enable: false
		nextButton.interactable = false;
		// BGM Pause
		Singleton<SoundManager>.Instance.PauseBGM();

		// 결과 효과음 연출
		Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Result, 0);

		if(IsShowNativeReview())
		{
			GarmeRen.Singleton<NativeReviewManager>.Instance.ShowNativeReview(
				SmartLocalization.LanguageManager.Instance.GetTextValue("reviewTitle"),
				SmartLocalization.LanguageManager.Instance.GetTextValue("reviewDesc"),
				SmartLocalization.LanguageManager.Instance.GetTextValue("reviewFeedback"),
				SmartLocalization.LanguageManager.Instance.GetTextValue("reviewRate"),
				SmartLocalization.LanguageManager.Instance.GetTextValue("reviewClose"));
		}
	}

	// 결과를 받아옴 & 애니메이션
	public void OnStartCoinAnimation()
	{
		// 정답을 맞춰서 보상을 받았을 때
		if(isRewaredCoin)
		{
			Singleton<GameSceneManager>.Instance.GetCurrSceneCoinArea().AddCoinWithAnimation(
				GlobalValue.constData.levelClearCoin, coinIconTrs.localPosition, 4, false, 0f, 0.5f);
		}
	}

	public void OnStartCrossBanner()
	{
		StartCoroutine(crossBanner.ShowBanner());
	}

	// 결과창 애니메이션이 끝났을 때
	public void OnEndResultAnimation()
	{
		// NextButton enable: true
		nextButton.interactable = true;
		// Animator false
		resultAni.enabled = false;
	}

	public void OnPressedNextButton()
	{
		if(resultAni.enabled) return;

		// BGM Resume
		Singleton<SoundManager>.Instance.ResumeBGM();

		// 다음단계 판단
		StageLevel nextStage = GameUtil.GetNextSL(GlobalValue.currSL);

		int quizNum = GameUtil.GetQuizNumByStageLevel(GlobalValue.currSL);
		// 전면광고 표시 주기에 부합하면(표시 주기는 constData에서 조절 가능)
		if(quizNum >= GlobalValue.constData.intersitialStartQuizNum &&
			(quizNum % GlobalValue.constData.intersitialInterval) == 0)
		{
			GarmeRen.Singleton<AdManager>.Instance.ShowIntersitial();
		}

		// 다음단계가 최종단계가 아니라면
		if(!GameUtil.IsFinalLevel(nextStage))
		{
			GlobalValue.currSL = nextStage;
			Singleton<InGameController>.Instance.ResetGame();
		}
		// 최종단계까지 넘겼다면 이 씬 파괴
		else
		{
			Singleton<GameSceneManager>.Instance.PopScene();
		}
	}

	private bool IsShowNativeReview()
	{
		// 가장 최근 푼 문제 번호
		int quizNum = GameUtil.GetQuizNumByStageLevel(GlobalValue.currSL);
		// 리뷰를 보여줄 문제번호 배열
		int[] showReviewLevels = GlobalValue.constData.showReviewLevel;

		for(int i = 0; i < showReviewLevels.Length; ++i)
		{
			if(showReviewLevels[i] == quizNum)
			{
				return true;
			}
		}

		return false;
    }
}
