/*
 * One word block on the example board, tracked by two flags: isPressed means it was moved into an
 * answer cell and is hidden until UnPressBlock, while isDeleted means an item removed it for good,
 * so ShowExample skips it. Only a press without an item reports to the listener, which fills the
 * answer cell.
 */
using UnityEngine;
using DG.Tweening;

// 연습장 곳곳에 배치돼는 공유어휘블럭
public class ExampleBlock : BlockText {
	public bool isPressed { get; set; }
	public bool isDeleted { get; private set; }
	[SerializeField]
	AnimationCurve showCurve;

	public override void InitBlockText(int blockIdx, string source, BlockListener blockListener)
	{
		base.InitBlockText(blockIdx, source, blockListener);
		blockText.text = source;
		isPressed = false;
		isDeleted = false;

		// Pooled blocks are reused, so both flags and the colour must be reset on each init.
		SetExampleBlockColor();
	}

	public void ReleaseBlock()
	{
		isPressed = false;
	}

	public void ShowExample()
	{
		if(isDeleted) return;

		gameObject.SetActive(true);
		transform.localScale = Vector3.zero;
		transform.DOScale(1, 0.3f).SetEase(showCurve);
	}

	// 버튼을 누른 상황을 표현
	// useItem => 아이템으로 사용했다면 완전히 Destroy해버림
	public void PressBlock(bool useItem = false)
	{
		gameObject.SetActive(false);
		
		// A press caused by an item only hides the block and marks it deleted, without notifying
		// the listener.
		if(!useItem)
		{
			blockListener.OnPressTextBlock(BlockTextType.Example, blockIdx, source);
			isPressed = true;
		}
		else isDeleted = true;
	}

	public void UnPressBlock()
	{
		if(isDeleted)
		{
			Debug.LogError("It was deleted, but You will try UnPressing..!, Name: " + this.name);
		}

		gameObject.SetActive(true);
		isPressed = false;
	}

	// 연습장 어휘버튼을 누르면 Listener함수 호출
	public void OnPressedExampleblock()
	{
		if(Singleton<TutorialManager>.Instance.isTutorial)
		{
			// In the tutorial, only the ChooseExample step acts, and it skips the pressed and
			// full-answer checks below.
			if(Singleton<TutorialManager>.Instance.tutoStep == TutorialStep.ChooseExample)
			{
				this.PressBlock();
				Singleton<TutorialManager>.Instance.NextStep();
			}
		}
		else
		{
			if(isPressed) return;
			// A press is refused once every answer cell is filled.
			if(blockListener.IsFullAnsCell()) return;

			this.PressBlock();
		}
	}
}
