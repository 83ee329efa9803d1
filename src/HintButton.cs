/*
 * Plays a repeating attention animation: after rotateDelay seconds of idling, the button plays two
 * 0.3 s punch-scales in a row, then starts the wait again, until StopHintAni stops the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HintButton : MonoBehaviour {
	float rotateDelay;			// 재생 사이에 멈출 시간
	Coroutine routine;

	public void PreInitHintButton(float rotateDelay)
	{
		this.rotateDelay = rotateDelay;
	}

	public void PlayHintAni()
	{
		routine = StartCoroutine(HintButtonRoutine());
	}

	public void StopHintAni()
	{
		if(routine != null) StopCoroutine(routine);
		// Stopping the coroutine partway through a punch could leave the button scaled, so the
		// scale is reset here.
		transform.localScale = Vector2.one;
	}

	public IEnumerator HintButtonRoutine()
	{
		float currTime = 0;

		while(true)
		{
			// Real frame time is added up, so the wait lasts at least rotateDelay seconds.
			while(currTime <= rotateDelay)
			{
				currTime += Time.deltaTime;
				yield return null;
			}
			currTime = 0;

			yield return transform.DOPunchScale(new Vector2(0.1f, 0.1f), 0.3f, 1, 0f).SetEase(Ease.Linear).WaitForCompletion();
			yield return transform.DOPunchScale(new Vector2(0.1f, 0.1f), 0.3f, 1, 0f).SetEase(Ease.Linear).WaitForCompletion();
		}
	}
}
