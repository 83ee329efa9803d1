/*
 * Points at a spot during the tutorial with a bobbing cursor; SetLocalPointPos stops any running
 * animation before moving it.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialCursor : MonoBehaviour
{
	//=====================================================
	// Serialize members
	//=====================================================

	[SerializeField]
	private DOTweenAnimation loopAni;

	
	//=====================================================
	// Private members
	//=====================================================

	private Vector2 localPointPos;


	//=====================================================
	// Functions
	//=====================================================

	public void InitTutorialCursor()
    {
		gameObject.SetActive(false);
	}

	public void SetLocalPointPos(Vector2 localPointPos)
	{
		EndCursorAnimation();

		this.localPointPos = localPointPos;
		// Placing the cursor after the tweens are killed keeps a running relative tween from
		// carrying it off the new point.
		transform.localPosition = this.localPointPos;
	}

	public void PlayCursorAnimation()
	{
		gameObject.SetActive(true);
		// Moves 40 units down from the current spot in 0.4 s and back again, looping forever until
		// EndCursorAnimation kills it.
		transform.DOLocalMoveY(-40.0f, 0.4f).SetRelative().SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
	}

	public void EndCursorAnimation()
	{
		gameObject.SetActive(false);
		transform.DOKill(true);
	}
}
