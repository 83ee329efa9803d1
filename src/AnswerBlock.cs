/*
 * Answer Block class for answer Containning (receiptTable) in board
 * not for menuAnswerBlock!
 * with blokNum (menu block number)
 * it needs pushCallBack for menu blocks and receiptTable
*/
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Set only when an example word fills the block; PressAnswerBlock clears it, and
/// OnPressedAnswerBlock ignores taps while it is false.
/// </summary>
public class AnswerBlock : BlockText {
	bool isFilled;
	/// <summary>
	/// Set when a hint item fills the block and reset only by InitBlockText, so a hinted block
	/// ignores taps until it is initialised again.
	/// </summary>
	bool isHint;
	public int exampleIdx { get; private set; }

	public override void InitBlockText(int blockIdx, string source, BlockListener blockListener) {
		base.InitBlockText(blockIdx, source, blockListener);
		SetAnswerBlockColor();
		isFilled = false;
		isHint = false;
		button.interactable = true;
	}

	public void ReleaseBlock() {
		SetAnswerBlockColor();
		blockText.text = string.Empty;
	}

	public void FixingBlock() {
		button.interactable = false;
	}

	/// <summary>
	/// isItem true marks the block as a hint that cannot be tapped back, false as a chosen example
	/// that can be; examIdx is kept so a later press can report which example to return.
	/// </summary>
	public void FillAnswerBlock(string source, int examIdx, bool isItem) {
		blockText.text = source;
		exampleIdx = examIdx;
		if (!isItem) {
			SetExampleBlockColor();
			isFilled = true;
		}
		else {
			SetHintBlockColor();
			isHint = true;
		}
	}
	public void PressAnswerBlock() {
		isFilled = false;
		SetAnswerBlockColor();
		blockText.text = string.Empty;
		// The block is cleared before the listener hears the block and example indices, so the
		// listener can restore that example to the menu.
		blockListener.OnPressAnswerBlock(blockIdx, exampleIdx);
	}

	public void OnPressedAnswerBlock() {
		if (!isFilled || isHint)
			return;

		// During the tutorial a tap counts only at the ChooseAnswer step, which advances the
		// tutorial before releasing the block.
		if (Singleton<TutorialManager>.Instance.isTutorial) {
			if (Singleton<TutorialManager>.Instance.tutoStep == TutorialStep.ChooseAnswer) {
				Singleton<TutorialManager>.Instance.NextStep();
				PressAnswerBlock();
			}
			return;
		}

		PressAnswerBlock();
	}
}
