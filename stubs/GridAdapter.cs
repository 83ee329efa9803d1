// Stand-in for frame8's grid adapter (Optimized ScrollView Adapter): one cloned cell per item, in one column.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
    [Serializable]
    public class GridParams
    {
        public RectTransform cellPrefab;
        public ScrollRect scrollRect;
        public RectTransform content;
        public float contentSpacing;
    }

    public class CellViewsHolder
    {
        public RectTransform root;
        public int itemIndex;
        public RectTransform views;

        public virtual void CollectViews()
        {
            views = GetViews();
        }

        protected virtual RectTransform GetViews()
        {
            return root;
        }
    }

    public abstract class GridAdapter<TParams, TCellVH> where TParams : GridParams where TCellVH : CellViewsHolder, new()
    {
        private readonly List<TCellVH> cells = new List<TCellVH>();

        protected TParams Params { get; private set; }

        public void Init(TParams parameters)
        {
            Params = parameters;
        }

        /// <summary>Replaces the cells with count clones of the prefab, top to bottom, and fills each.</summary>
        public void ChangeItemCountTo(int count)
        {
            Dispose();
            float step = Params.cellPrefab.rect.height + Params.contentSpacing;
            Params.content.sizeDelta = new Vector2(Params.content.sizeDelta.x, count * step);
            // Here every item gets its own clone, and none is recycled on scroll. The real adapter
            // creates only enough cells to fill the viewport and rebinds them to other items as it
            // scrolls.
            for (int i = 0; i < count; i++)
            {
                RectTransform cell = UnityEngine.Object.Instantiate(Params.cellPrefab, Params.content, false);
                cell.gameObject.SetActive(true);
                cell.anchoredPosition = new Vector2(cell.anchoredPosition.x, -i * step);
                TCellVH vh = new TCellVH();
                vh.root = cell;
                vh.itemIndex = i;
                cells.Add(vh);
                vh.CollectViews();
                UpdateCellViewsHolder(vh);
            }
        }

        protected abstract void UpdateCellViewsHolder(TCellVH vh);

        public void Dispose()
        {
            foreach (TCellVH vh in cells)
            {
                if (vh.root != null)
                {
                    vh.root.gameObject.SetActive(false);
                    UnityEngine.Object.Destroy(vh.root.gameObject);
                }
            }
            cells.Clear();
        }
    }
}
