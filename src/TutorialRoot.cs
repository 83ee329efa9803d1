/*
 * Groups the tutorial's cursor, panel and dimming image. InitTutorialRoot shows the root with
 * cursor and panel hidden, SetTutorialObjs places and starts both for a step, and ReleaseRoot
 * hides everything and stops the cursor loop.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialRoot : MonoBehaviour
{
	//=====================================================
	// Serialize members
	//=====================================================

	[SerializeField]
	private TutorialCursor tutorialCursor;

	[SerializeField]
	private TutorialPannel tutorialPannel;

	[SerializeField]
	private Image diming;


	//=====================================================
	// Functions
	//=====================================================
	
	public void InitTutorialRoot()
    {
		gameObject.SetActive(true);
		tutorialCursor.InitTutorialCursor();
		tutorialPannel.InitTutorialPannel();
	}

	public void ReleaseRoot()
	{
		gameObject.SetActive(false);
		tutorialCursor.EndCursorAnimation();
	}

	public void SetTutorialObjs(TutorialStep tutoStep)
	{
		// Only ChooseExample and ChooseAnswer place anything; None and End leave the objects as
		// they are. Positions are fixed local coordinates under this root.
		switch (tutoStep)
		{
			case TutorialStep.ChooseExample:
				tutorialCursor.SetLocalPointPos(new Vector2(-430.0f, -610.0f));
				tutorialCursor.PlayCursorAnimation();
				tutorialPannel.SetPannel("tuto1", new Vector2(0, -200.0f));
				tutorialPannel.ShowPannel();
				break;
			case TutorialStep.ChooseAnswer:
				tutorialCursor.SetLocalPointPos(new Vector2(-40.0f, -430.0f));
				tutorialCursor.PlayCursorAnimation();
		        tutorialPannel.SetPannel("tuto2", new Vector2(0, -30.0f));
				tutorialPannel.ShowPannel();
				break;
		}
	}
}
