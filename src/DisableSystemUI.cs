/*
 * Hides the phone's navigation bar through the Android plug-in; elsewhere it does nothing.
 */
using UnityEngine;

public class DisableSystemUI
{
	private const string PlayerClassName = "com.unity3d.player.UnityPlayer";

	public void DisableNavUI()
	{
		if (Application.platform != RuntimePlatform.Android)
			return;

		new AndroidJavaClass(PlayerClassName).CallStatic("hideNavigationBar");
	}
}
