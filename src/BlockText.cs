/*
 * Base of the example and answer blocks: InitBlockText stores the block's index, its text and the
 * listener, and the three colour methods restyle the background image and the text, using colours
 * from GlobalValue.constData.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BlockText : MonoBehaviour {
	[SerializeField]
	protected Image image;
	[SerializeField]
	protected Text blockText;
	[SerializeField]
	protected Shadow blockShadow;
	[SerializeField]
	protected Button button;

	protected int blockIdx = 0;
	protected BlockListener blockListener;

	public string source { get; protected set; }

	/// <summary>
	/// Overrides must call this base version first, because they read source and blockListener,
	/// which are set here.
	/// </summary>
	public virtual void InitBlockText(int blockIdx, string source, BlockListener blockListener)
	{
		this.blockIdx = blockIdx;
		this.source = source;
		this.blockListener = blockListener;
	}

	public void SetExampleBlockColor()
	{
		SetColorBlockText(Color.white, GlobalValue.constData.exampleBlock_Text);
    }

	public void SetAnswerBlockColor()
	{
		SetColorBlockText(GlobalValue.constData.answerBlock_BG, Color.white);
	}

	public void SetHintBlockColor()
	{
		SetColorBlockText(GlobalValue.constData.answerBlock_Hint, Color.white);
	}

	/// <summary>
	/// The three public colour schemes all pass through this method, so only the background image
	/// and the text colour ever change.
	/// </summary>
	private void SetColorBlockText(Color bgColor, Color textColor)
	{
		image.color = bgColor;
		blockText.color = textColor;
	}
}
