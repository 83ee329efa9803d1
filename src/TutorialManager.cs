/*
 * Runs the tutorial as a sequence of TutorialStep values: StartTutorial sets up the root, resets
 * to None and advances to the first step, and each NextStep moves one value forward and shows that
 * step's objects, ending the tutorial when it reaches End.
 */
using UnityEngine;

public class TutorialManager : Singleton<TutorialManager> {
	[SerializeField]
	private TutorialRoot tutoRoot;

    public TutorialStep tutoStep;

	public bool isTutorial { private set; get; }

	public void StartTutorial() {
		isTutorial = true;
		tutoRoot.InitTutorialRoot();
        tutoStep = TutorialStep.None;

		NextStep();
	}

	public void EndTutorial() {
		tutoRoot.ReleaseRoot();
		isTutorial = false;
	}

	public void NextStep() {
		tutoStep++;

		if (tutoStep == TutorialStep.End) {
            
            EndTutorial();
			return;
		}

		tutoRoot.SetTutorialObjs(tutoStep);
	}
}
