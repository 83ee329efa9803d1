/*
 * Renders one stage cell of the stage select grid and turns a press into navigation.
 * InitStageButton must follow PreInitStageButton, which caches the Button. It sets text, colors,
 * mark and interactivity from the StageButtonType and stores that type, which OnPressedStageButton
 * later switches on.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour
{
	// ---------------------------------------------------
	// name : StageButton
	// desc : StageButton
	// ---------------------------------------------------

	//=====================================================
	// Serialize members
	//=====================================================

	[SerializeField]
	private Image background;

	[SerializeField]
	private Text stageText;

	[SerializeField]
	private Image markImage;

	[SerializeField]
	private Sprite[] markSprites;


	//=====================================================
	// Private members
	//=====================================================

	private Button button;

	private bool isButtonEnable;

	private int buttonStageIdx;

	private StageButtonType buttonType;


	//=====================================================
	// Functions
	//=====================================================

	public void PreInitStageButton()
	{
		button = GetComponent<Button>();
	}

	public void InitStageButton(StageButtonType buttonType, int stageIdx)
	{
		// Only Lock makes the button non-interactable; ComingSoon stays pressable so it can open
		// its popup.
		isButtonEnable = (buttonType == StageButtonType.Lock) ? false : true;
		buttonStageIdx = stageIdx;

		// Stage indices start at 0 but display from 1: index 0 shows STAGE 1.
		stageText.text = "STAGE " + (stageIdx + 1);

		// Doing shares the Clear background and ComingSoon the Lock colors; Clear shows mark
		// sprite 0, Lock shows mark sprite 1, and the other two hide the mark.
		switch (buttonType)
		{
			case StageButtonType.Clear:
				// 색,마크 설정
				background.color = GlobalValue.constData.stageBtnBG_Clear;
				stageText.color = GlobalValue.constData.stageBtnText_Clear;
				SetMark(true);
				break;
			case StageButtonType.Doing:
				// 색,마크 설정
				background.color = GlobalValue.constData.stageBtnBG_Clear;
				stageText.color = GlobalValue.constData.stageBtnText_Doing;
				SetMark(false);             // Doing has no sprite at this time
				break;
			case StageButtonType.Lock:
				// 색,마크 설정
				background.color = GlobalValue.constData.stageBtnBG_Lock;
				stageText.color = GlobalValue.constData.stageBtnText_Lock;
				SetMark(true, 1);
				break;
			case StageButtonType.ComingSoon:
				// 색,마크 설정
				background.color = GlobalValue.constData.stageBtnBG_Lock;
				stageText.color = GlobalValue.constData.stageBtnText_Lock;
				SetMark(false);             // ComingSoon has no sprite at this time
				stageText.text = "Coming Soon";
				break;
		}

		// 버튼 활성화 여부 적용
		button.interactable = isButtonEnable;

		// 버튼 상태 저장
		this.buttonType = buttonType;
	}

	private void SetMark(bool enable, int markIdx = 0)
	{
		markImage.gameObject.SetActive(enable);
		// A hidden mark keeps whatever sprite it last had.
		if (!enable) return;

		markImage.sprite = markSprites[Mathf.Clamp(markIdx, 0, markSprites.Length)];
	}

	public void OnPressedStageButton()
	{
		// Lock has no case here, so a press on a locked cell does nothing.
		switch (buttonType)
		{
			// A cleared stage is replayed from its level 0.
			case StageButtonType.Clear:
				// 선택 레벨 변경하고, 화면전환
				GlobalValue.currSL = new StageLevel(buttonStageIdx, 0);
				Singleton<GameSceneManager>.Instance.PushScene(SceneType.InGameScene);
				break;
			case StageButtonType.Doing:
				// 플레이 가능 레벨은 마지막 플레이 레벨이기 때문에, 다시 읽어옴
				var lastSL = Singleton<PlayerDataManager>.Instance.GetUserInfo().lastSL;
				GlobalValue.currSL = lastSL;
				// 화면 전환
				Singleton<GameSceneManager>.Instance.PushScene(SceneType.InGameScene);
				break;
			case StageButtonType.ComingSoon:
				// 팝업 호출
				Singleton<PopupManager>.Instance.ShowPopup(PopupType.ComingSoonPopup);
				break;
		}
	}
}
