using System;
using System.Collections.Generic;
using UnityEngine;
using frame8.ScrollRectItemsAdapter.Util.GridView;

public class StageGridAdapter : GridAdapter<GridParams, StageViewHolder>
{
	// ---------------------------------------------------
	// name : StageGridAdapter
	// desc : StageGridAdapter for grid view
	// ---------------------------------------------------

	//=====================================================
	// Private members
	//=====================================================

	List<StageModel> data = new List<StageModel>();


	//=====================================================
	// Functions
	//=====================================================

	public int CellCount { get { return data.Count; } }

	// Here, assigning the data from the model to the views held by the viewsHolder only takes a few simple calls
	protected override void UpdateCellViewsHolder(StageViewHolder viewHolder)
	{
		var model = data[viewHolder.itemIndex];
		viewHolder.InitButton(model.buttonType, model.stageIdx);
	}

	public void Add(params StageModel[] newModels)
	{
		data.AddRange(newModels);
		ChangeItemCountTo(data.Count);
	}

	public void ChangeModels(StageModel[] newModels)
	{
		data.Clear();
		Add(newModels);
	}
}
