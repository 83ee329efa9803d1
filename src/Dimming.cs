/*
 * Turns a tap on the dimmed backdrop into closing the topmost popup through PopupManager.
 */
using UnityEngine;

public class Dimming : MonoBehaviour {
	public void OnPressedDimming() {
		Singleton<PopupManager>.Instance.PopHidePopup();
	}
}
