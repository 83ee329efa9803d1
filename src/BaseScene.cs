/*
 * Base for scenes swapped by GameSceneManager: ShowWill activates the scene and refreshes its
 * optional coin display from the stored coin count, DismissDone deactivates it, and the back
 * button pops the scene unless a tutorial is running.
 */
using UnityEngine;

public class BaseScene : MonoBehaviour {
	public CoinArea coinArea;

	public virtual void PreInit() {
		gameObject.SetActive(false);
	}

	public virtual void ShowWill() {
		gameObject.SetActive(true);
		if (coinArea != null)
			coinArea.UpdateData(Singleton<PlayerDataManager>.Instance.GetUserInfo().coin);
	}

	public virtual void ShowDone() {
	}

	public virtual void DimissWill() {}
	public virtual void DismissDone() { 
		gameObject.SetActive(false);
	}

	public virtual void OnPressedBack() {
		if (Singleton<TutorialManager>.Instance.isTutorial)
			return;
		Singleton<GameSceneManager>.Instance.PopScene();
	}
}
