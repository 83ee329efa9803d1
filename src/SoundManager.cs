/*
 * Plays one background music clip and three effect clips loaded from Resources by name. Effects
 * play on one source, either at once, after a delay through Invoke, or looping until stopped; each
 * Invoke of DelayPlayEffect plays the oldest queued effect. The music and effect switches come
 * from the stored user settings in ApplySetting, which InitSoundManager calls unless told not to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager> {
	#region BGM
	[SerializeField]
	AudioSource bgmSource;
	#endregion

	#region SE
	[SerializeField]
	AudioSource effSource;
	Dictionary<EffectSound, AudioClip> effectDic; 
	#endregion

	Queue<EffectSound> delayEffQueue;

	/// <summary>
	/// Both flags stay false until ApplySetting runs, so with isOnBGM false no effect or music
	/// plays before it is called.
	/// </summary>
	bool isSoundOn;
	bool isBGMOn;

	//Call From GameManager
	public void InitSoundManager(bool isOnBGM = true) {
		delayEffQueue = new Queue<EffectSound>();
		effectDic = new Dictionary<EffectSound, AudioClip>();
		InitSources();
		if (isOnBGM) {
			ApplySetting();
		}
	}

	void InitSources() {
		bgmSource.clip = Resources.Load<AudioClip>("Sounds/BGM/BGM_Main");
		effectDic.Add(EffectSound.Coin, GetSFX("SFX_Coin"));
		effectDic.Add(EffectSound.Result, GetSFX("SFX_Result"));
		effectDic.Add(EffectSound.Touch, GetSFX("SFX_Touch"));
	}

	AudioClip GetSFX(string sfxName) {
		return Resources.Load<AudioClip>("Sounds/SFX/" + sfxName);
	}

	public void PlayEffect(EffectSound effSound, float delay = 0) {
		if (isSoundOn) {
			// Only a delay of exactly 0 plays at once; any other value goes through the queue.
			if (delay == 0)
				effSource.PlayOneShot(effectDic[effSound]);
			else {
				delayEffQueue.Enqueue(effSound);
				Invoke("DelayPlayEffect", delay);
			}
		}
	}

	/// <summary>
	/// Repeat playback ignores isSoundOn and replaces the source's clip; StopEffectRepeat stops the
	/// whole source, one-shot effects included.
	/// </summary>
	public void PlayEffectRepeat(EffectSound effSound) {
		effSource.loop = true;
		effSource.clip = effectDic[effSound];
		effSource.Play();
	}

	public void StopEffectRepeat() {
		effSource.Stop();
		effSource.loop = false;
	}

	void DelayPlayEffect() {
		EffectSound tmp = delayEffQueue.Dequeue();
		Debug.Log("AHHAHA");
		effSource.PlayOneShot(effectDic[tmp]);
	}

	public void PlayBGM() {
		if (isBGMOn && !bgmSource.isPlaying) {
			bgmSource.Play();
		}
	}

	public void PauseBGM() {
		if (isBGMOn && bgmSource.isPlaying) {
			bgmSource.Pause();
		}
	}

	//val :  0~1.f
	public void SetSoundPower(float val) {
		// Values above 1 are taken as percentages, so 50 becomes 0.5; 1 and below are used as
		// given, and only music volume changes.
		if (val > 1.0f)
			val /= 100.0f;
		bgmSource.volume = val;
	}

	public void ResumeBGM() {
		if (isBGMOn) {
			bgmSource.UnPause();
		}
	}

	public void StopBGM() {
		bgmSource.Stop();
	}

	public void ApplySetting() {
		isBGMOn = Singleton<PlayerDataManager>.Instance.GetUserInfo().isSoundOn;
		isSoundOn = Singleton<PlayerDataManager>.Instance.GetUserInfo().isSoundOn;
		if (isBGMOn) {
			PlayBGM();
		}
		else {
			StopBGM();
		}
	}
}
