/*
 * Opens the store review link for Android or iOS from shared constants; on any other platform the
 * button does nothing.
 */
using UnityEngine;
using GarmeRen;

public class ComingSoonPopup : BasePopup {
	public void OnPressedReviewButton() {
		switch (Application.platform) {
			case RuntimePlatform.Android:
				Application.OpenURL(GlobalValue.constData.andLink);
				break;
			case RuntimePlatform.IPhonePlayer:
				Application.OpenURL(GlobalValue.constData.iosLink);
				break;
		}
	}
}
