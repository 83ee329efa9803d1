/*
 * One picture on the quiz board: InitQuizImage activates it with its sprite, listener and slot
 * index, and a press reports that index to the listener, which decides whether to enlarge it. The
 * optional HintImage cover is initialised through SetHint and released together with the image,
 * and SetScale tweens the transform's uniform scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//when image pressed, send event to parrentQuizBoard
public class QuizImage : MonoBehaviour {
	[SerializeField]
	private Image sourceImg;
	//Image hint control
	[SerializeField]
	private HintImage hintComponent;
	private int myIdx;
	private QuizImageEventListener quizListener;

	#region GameFlow
	#region Show
	public void InitQuizImage(Sprite source, QuizImageEventListener quizEvent, int quizImgIdx) {
		this.gameObject.SetActive(true);
		sourceImg.sprite = source;
		quizListener = quizEvent;
		myIdx = quizImgIdx;
	}
	#endregion

	#region Release
	public void ReleaseImage() {
		this.gameObject.SetActive(false);
		if (hintComponent != null) {
			hintComponent.ReleaseHintImage();
		}
	}
	#endregion

	#endregion

	public void SetHint(bool isOpenImage) {
		if (hintComponent != null) {
			hintComponent.InitHintImage(isOpenImage);
		}
	}

	public void SetScale(float scaler, float aniTime = 0.1f) {
		this.transform.DOScale(scaler, aniTime);
	}

	public void OnPressedQuizImage() {
		// Until InitQuizImage sets a listener, presses are ignored.
		if (quizListener != null) {
			quizListener.OnPressImage(myIdx);
		}
	}
}
