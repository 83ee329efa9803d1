/*
 * Shows one quiz's four pictures and lets the player enlarge one at a time. InitQuizBoard loads
 * the quiz's sprites from Resources, binds them to the QuizImage children and sets the hint cover
 * on the last image. Each image press returns through OnPressImage, which toggles the enlarged
 * state; while an image is enlarged, touch is disabled on GameSceneManager and the Escape key, a
 * back action or another press shrinks it. ReleaseQuizBoard undoes that state before hiding the
 * images or destroying the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class FourImageBoard : MonoBehaviour, IQuizBoard, QuizImageEventListener {
	[SerializeField]
	private QuizImage[] quizImages;
	private bool isAnyImageScaled = false;
	[SerializeField]
	private float scaleUp = 1f;
	/// <summary>
	/// 99 marks no enlarged image; it is only read while isAnyImageScaled is true.
	/// </summary>
	private int scaledImgIdx = 99;

	public void InitQuizBoard(StageLevel curSL) {
		isAnyImageScaled = false;

		int quizNum = GameUtil.GetQuizNumByStageLevel(curSL);
		Sprite[] iSprites = Resources.LoadAll<Sprite>("QuizNum/"+quizNum);
		// At least four sprites are required; each image slot takes the sprite at its own index.
		if (iSprites.Length < 4)
			throw new UnityException("Quiz source images Null!!, quizNum:"+quizNum);

		// The last image starts uncovered only when GameUtil.IsLast holds for this stage level and
		// the image hint has already been bought.
		bool opendedImg = GameUtil.IsLast(curSL) && Singleton<PlayerDataManager>.Instance.GetUserInfo().imageHint;
		for (int i = 0; i < quizImages.Length; i++) {
			quizImages[i].InitQuizImage(iSprites[i], this, i);
			if (i == quizImages.Length-1) {
				quizImages[i].SetHint(opendedImg);
			}
		}
	}

	//BackButton While Scaling Previews
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && isAnyImageScaled) {
			OnPressImage(scaledImgIdx);
		}
	}

	public void ReleaseQuizBoard(bool isReuse) {
		if (isAnyImageScaled) {
			quizImages[scaledImgIdx].SetScale(1f, 0f);
			// Unsubscribing here stops a later back action from calling into this board after
			// release.
			Singleton<GameSceneManager>.Instance.disableDeletage -= OnPressedBackWhileDisable;
			isAnyImageScaled = false;
			scaledImgIdx = 99;
		}

		if (isReuse) {
			for (int i = 0; i < quizImages.Length; i++) {
				quizImages[i].ReleaseImage();
			}
		}
		else {
			Destroy(this);
		}

	}

	public void OnPressImage(int imgIdx) {
		if (Singleton<TutorialManager>.Instance.isTutorial)
			return;

		if (isAnyImageScaled) {
			// Scaling Cancel If Already Scaled
			quizImages[scaledImgIdx].SetScale(1f, 0.1f);
			isAnyImageScaled = false;
			scaledImgIdx = 99;
			Singleton<GameSceneManager>.Instance.disableTouch = false;
			Singleton<GameSceneManager>.Instance.disableDeletage -= OnPressedBackWhileDisable;
		}
		else {
			isAnyImageScaled = true;
			scaledImgIdx = imgIdx;
			// Moving the image last among its siblings draws it above the other three while
			// enlarged.
			quizImages[imgIdx].transform.SetAsLastSibling();
			quizImages[imgIdx].SetScale(scaleUp, 0.1f);
			Singleton<GameSceneManager>.Instance.disableTouch = true;
			// GameSceneManager routes a back action made while touch is disabled to
			// OnPressedBackWhileDisable, which shrinks the image again.
			Singleton<GameSceneManager>.Instance.disableDeletage += OnPressedBackWhileDisable;
		}
	}

	public void OnPressedBackWhileDisable() {
		OnPressImage(scaledImgIdx);
	}
}
