/*
 * Holds one grid cell of the stage list for the scroll adapter. CollectViews fetches the
 * StageButton on the cell root and pre-initializes it once. Later InitButton calls, made when
 * StageGridAdapter binds the cell to a model, can then set the button right away. The cell's views
 * live under a child named Views.
 */
using UnityEngine;
using frame8.ScrollRectItemsAdapter.Util.GridView;

public class StageViewHolder : CellViewsHolder
{
	// ---------------------------------------------------
	// name : StageViewHolder
	// desc : StageViewHolder for grid
	// ---------------------------------------------------

	//=====================================================
	// Public members
	//=====================================================

	public StageButton sbComponent;


	//=====================================================
	// Functions
	//=====================================================

	public override void CollectViews()
	{
		base.CollectViews();

		sbComponent = root.GetComponent<StageButton>();
		sbComponent.PreInitStageButton();
	}

	protected override RectTransform GetViews()
	{
		return this.root.Find("Views") as RectTransform;
	}

	public void InitButton(StageButtonType buttonType, int stageIdx)
	{
		sbComponent.InitStageButton(buttonType, stageIdx);
	}
}
