/*
 * Shows the tutorial's instruction panel: SetPannel sets localized text by key and a position, and
 * ShowPannel slides and fades it in from there.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;

public class TutorialPannel : MonoBehaviour
{
	//=====================================================
	// Serialize members
	//=====================================================
	
	[SerializeField]
	private Text pannelText;

	[SerializeField]
	private CanvasGroup canvasGroup;


	//=====================================================
	// Functions
	//=====================================================

	public void InitTutorialPannel()
    {
		gameObject.SetActive(false);
	}

	public void SetPannel(string key, Vector2 spawnLocalPos)
	{
		CountryManager.SetTextValue(key, pannelText);

		transform.localPosition = spawnLocalPos;
	}

	public void ShowPannel()
	{
		gameObject.SetActive(true);

		var pos = transform.localPosition;
		// Starts 30 units above the set position and slides down to it over 0.3 s while fading
		// from 0 to full over 0.2 s.
		transform.localPosition = new Vector2(pos.x, pos.y + 30.0f);

		transform.DOLocalMoveY(pos.y, 0.3f);
		canvasGroup.alpha = 0.0f;
		canvasGroup.DOFade(1.0f, 0.2f);
	}
}
