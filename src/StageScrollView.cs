/*
 * Fills the stage select grid and scrolls it to the player's current stage. PreInitStageScrollView
 * creates the adapter and caches the cell and viewport rects, so it must run before UpdateStages.
 * UpdateStages builds the models from the saved lastSL, hands them to the adapter and then sets
 * the content position.
 */
using UnityEngine;
using frame8.ScrollRectItemsAdapter.Util.GridView;

public class StageScrollView : MonoBehaviour
{
	// ---------------------------------------------------
	// name : StageScrollView
	// desc : StageScrollView for grid
	// ---------------------------------------------------

	//=====================================================
	// Public members
	//=====================================================

	public float viewBeforeStageCells;

    public GridParams gridParams;


	//=====================================================
	// Private members
	//=====================================================
	
	private StageGridAdapter stageGridAdapter;

	private Rect cellPrefabRect;

	private Rect scrollRect;


	//=====================================================
	// Functions
	//=====================================================
	
	public void PreInitStageScrollView()
    {
		stageGridAdapter = new StageGridAdapter();
		stageGridAdapter.Init(gridParams);
		cellPrefabRect = gridParams.cellPrefab.GetComponent<RectTransform>().rect;
		scrollRect = gridParams.scrollRect.GetComponent<RectTransform>().rect;
	}

	public void InitStageScrollView()
	{
		UpdateStages();
	}

	private void OnDestroy()
	{
		if (stageGridAdapter != null)
		{
			stageGridAdapter.Dispose();
		}
	}

	public void UpdateStages()
	{
		var stageCount = Singleton<QuizDataManager>.Instance.stageCnt;
		// One extra slot after the real stages holds the ComingSoon cell.
		StageModel[] stageModels = new StageModel[stageCount + 1];
		var lastSL = Singleton<PlayerDataManager>.Instance.GetUserInfo().lastSL;

		// Make Stage Models
		for (int i = 0; i < stageCount; i++)
		{
			stageModels[i] = new StageModel();
			stageModels[i].stageIdx = i;

			// Stages before the saved stage index are Clear, that index is Doing, and later ones
			// are Lock; lastSL.stageIdx 2 gives Clear, Clear, Doing, Lock and so on.
			if (i < lastSL.stageIdx)
			{
				stageModels[i].buttonType = StageButtonType.Clear;
			}
			else if (i == lastSL.stageIdx)
			{
				stageModels[i].buttonType = StageButtonType.Doing;
			}
			else
			{
				stageModels[i].buttonType = StageButtonType.Lock;
			}
		}

		stageModels[stageCount] = new StageModel();
		stageModels[stageCount].buttonType = StageButtonType.ComingSoon;

		stageGridAdapter.ChangeModels(stageModels);

		// Adjust scroll content position
		var stageIdx = lastSL.stageIdx;
		float cellHeight = cellPrefabRect.height + gridParams.contentSpacing;
		float maxHeight = gridParams.content.rect.height - scrollRect.height;

		// The offset is cellHeight*(stageIdx - viewBeforeStageCells), clamped between -cellHeight
		// and maxHeight. With a cell height of 200 plus spacing of 20, stageIdx 5 and
		// viewBeforeStageCells 1.5, this gives 1100 - 330 = 770, which is kept if the content is
		// at least 770 taller than the viewport.
		gridParams.content.anchoredPosition = new Vector2(0, Mathf.Clamp(cellHeight * stageIdx - cellHeight * viewBeforeStageCells, -cellHeight, maxHeight));
	}
}
