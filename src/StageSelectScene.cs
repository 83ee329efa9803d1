/*
 * Shows the stage select screen with its banner, may offer the coin bonus popup on arrival from
 * the title, then fills the stage grid.
 */
using System;
using UnityEngine;
using DG.Tweening;
using GarmeRen;

public class StageSelectScene : BaseScene
{
	//=====================================================
	// Serialize members
	//=====================================================

	[SerializeField]
	private StageScrollView stageScrollView;


	public override void PreInit()
	{
		base.PreInit();

		stageScrollView.PreInitStageScrollView();
	}

	public override void ShowDone()
	{
		base.ShowDone();

		AdManager.Instance.ShowBanner();

		
		{
            // Only arrivals from the title count, because TitleScene sets this flag and it is
            // cleared below.
            if (GlobalValue.isBeforeMainMenuScene)
			{
				var onlyVisitedCnt = Singleton<PlayerDataManager>.Instance.GetVisitedCnt();
				onlyVisitedCnt += 1;

				// The second counted arrival shows the popup and stores the time. Later arrivals
				// show it only after more than bonusCoinPopupDelayHour hours have passed.
				if (onlyVisitedCnt == 2)
				{
					Singleton<PopupManager>.Instance.ShowPopup(PopupType.CoinBonusPopup);
					Singleton<PlayerDataManager>.Instance.SetCoinAdDateTime(DateTime.Now);
				}
				else if (onlyVisitedCnt > 2)
				{
					var oldTime = Singleton<PlayerDataManager>.Instance.GetCoinAdDateTime();
					var newTime = DateTime.Now;
					var diffTime = newTime - oldTime;
					if (diffTime.TotalSeconds > GlobalValue.constData.bonusCoinPopupDelayHour * 60 * 60)
					{
						Singleton<PopupManager>.Instance.ShowPopup(PopupType.CoinBonusPopup);
						Singleton<PlayerDataManager>.Instance.SetCoinAdDateTime(newTime);
					}
				}

				// The count is saved only up to 2, so every later arrival computes 3 and goes
				// through the time check.
				if (onlyVisitedCnt <= 2)
				{
					Singleton<PlayerDataManager>.Instance.SetVisitedCnt(onlyVisitedCnt);
				}
			}
			GlobalValue.isBeforeMainMenuScene = false;
		}

		stageScrollView.InitStageScrollView();
	}
}
