/*
 * Ties the in-game scene's transitions to InGameController: it wires the controller once at
 * pre-init and frees unused assets before showing. It starts the stage only after the scene is
 * shown, and on dismissal it releases the stage and resumes background music.
 */
using UnityEngine;
using DG.Tweening;
using GarmeRen;

public class InGameScene : BaseScene
{
	//=====================================================
	// Serialize members
	//=====================================================

	[SerializeField]
	private InGameController ingameController;

	public override void PreInit()
	{
		base.PreInit();

		ingameController.PreInit();
	}

	public override void ShowWill()
	{
		base.ShowWill();

		Resources.UnloadUnusedAssets();
	}

	public override void ShowDone()
	{
		base.ShowDone();

		ingameController.InitGame();
	}

	public override void DimissWill()
	{
		base.DimissWill();

		ingameController.ReleaseGame();
		Singleton<SoundManager>.Instance.ResumeBGM();
	}
}
