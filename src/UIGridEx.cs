/*
 * Keeps only a window of reusable item objects for a scrollable list of _TotalItemCount entries,
 * and moves them as the scroll view scrolls. Create pools any old items, hooks OnScroll and
 * OnCalcBounds into the scroll view, sizes the content from the panel clip region and builds the
 * first screenItemCount items. On each scroll, OnScroll turns the panel clip offset into an
 * inclusive index range, and CheckGridItems swaps items between that range and the pool. New items
 * go into dirtyRepositionItems, which Reposition lays out, and _OnFillGridItem lets the caller
 * bind data to each item. Create must run before scrolling or refreshing, because it sets
 * scrollView and the panel.
 */
using UnityEngine;
using Game.Extension.Utils;
using System.Collections.Generic;
using System;

/// <summary>
/// 替代NGUI的表格，支持Item的自动创建，和重用
/// 不支持排序，不支持隐藏非激活物体
/// 
/// 注意：
/// 1. 所有OnXXX的注册回调，都隐式要求包含脚本的对象必须是Active状态，正常表格切换回调会自动完成.
/// 2. Create(...)接口除了参数与父接口不同，还隐式要求包含脚本的对象必须已经激活
/// 
/// </summary>
[AddComponentMenu("NGUI Extension/Interaction/GridEx")]
public class UIGridEx : UIGrid
{
	//插入
	public string _GridItemPrefab;
	/// <summary>
	/// Stands in for the full content: its height or width is set to line count times cell size
	/// plus gap, and OnCalcBounds reports its corners as the scroll bounds.
	/// </summary>
	public UIWidget _BoundWidget;
	public UIScrollView.Movement _Movement;
	public Vector2 _ItemGaps;
	/// <summary>
	/// Extra lines kept beyond those that fit in the clip region, so items already exist just
	/// outside the visible area.
	/// </summary>
	public int _ExtraItemCount = 2;
	/// <summary>
	/// NORMAL stacks items by each widget's own height and turns off recycling on scroll; any other
	/// value places items in fixed cells.
	/// </summary>
	public GRID_TYPE _GridType;

	//插入结束
	private UIScrollViewEx scrollView;

	/// <summary>
	/// Inclusive data-index range currently shown; CheckGridItems compares each new range against
	/// it.
	/// </summary>
	private int cachedStartIndex;
	private int cachedEndIndex;

	/// <summary>
	/// Items built by Create: lines that fit plus _ExtraItemCount, times maxPerLine, capped at the
	/// total. screenLineCount is only the lines that fit, without the extra ones.
	/// </summary>
	private int screenItemCount;
	private int screenLineCount;

	private int repositionStartIndex;
	/// <summary>
	/// -1 after Create means nothing is selected.
	/// </summary>
	private int selectedIndex;

	public bool _LockScroll;

	/// <summary>
	/// Pool of parked items, taken from the front and added at the back; activatedGridItems maps
	/// each shown data index to its item, and dirtyRepositionItems holds the items Reposition will
	/// place.
	/// </summary>
	private List<UIGridItem> cachedGridItems = new List<UIGridItem>();
	private Dictionary<int, UIGridItem> activatedGridItems = new Dictionary<int, UIGridItem>();
	private List<UIGridItem> dirtyRepositionItems = new List<UIGridItem>();

	private bool _EndOfGridItemDirty;

	/// <summary>
	/// Local position (1000,1000,0), set in Create, where pooled items are parked.
	/// </summary>
	private Vector3 _InvisiblePos;

	public System.Action<UIGridItem> _OnFillGridItem;
	/// <summary>
	/// Receives screenItemCount when the window reaches the last screen; when it is set, that
	/// scroll does not call CheckGridItems.
	/// </summary>
	public System.Action<int> _OnEndOfGridItem;

	public int _TotalItemCount
	{
		get;
		private set;
	}
	//对外开放的接口
	//通知选中的Grid范围
	public void NotifyItemSelected(int selected)
	{
		// Only items that are currently shown change visually; CreateGridItem uses the stored
		// selectedIndex to mark the item once it scrolls into view.
		UIGridItem item_old;
		activatedGridItems.TryGetValue(selectedIndex, out item_old);

		UIGridItem item_sel;
		activatedGridItems.TryGetValue(selected, out item_sel);

		if (null != item_old)
			item_old.SetSelected(false);

		if (null != item_sel)
			item_sel.SetSelected(true);

		selectedIndex = selected;
	}

	public void ScrollTo(int index, bool scrollForward = true)
	{
		// Works in lines. With maxPerLine 2 and index 5, removeDst is CalcLineCount(6)-1 = 2.
		int cachedStart = CalcLineCount(cachedStartIndex + 1) - 1;
		int removeDst = CalcLineCount(index + 1) - 1;

		int removeSrc = removeDst + screenLineCount - 1;

		int totalLines = CalcLineCount(_TotalItemCount) - 1;
		int endDif = totalLines - removeSrc;
		if (endDif < 0)
		{
			removeDst += endDif;
		}

		// The distance is counted from the current window start, line difference times line pitch;
		// the caller picks the direction with scrollForward, not the sign.
		Vector3 offset = Vector3.zero;
		if (_Movement == UIScrollView.Movement.Vertical)
		{
			Vector3 dir = scrollForward ? Vector3.up : Vector3.down;
			offset = dir * ((removeDst - cachedStart) * (cellHeight + _ItemGaps.y));
		}
		else
		{
			Vector3 dir = scrollForward ? Vector3.left : Vector3.right;
			offset = dir * ((removeDst - cachedStart) * (cellWidth + _ItemGaps.x));
		}

		scrollView.MoveRelative(offset);
	}

	public void RecalcBounds()
	{
		float y_offset = 0f;
		// Reads keys 0..Count-1, so active items must be keyed from 0 without gaps, or the indexer
		// throws KeyNotFoundException.
		for (int i = 0; i < activatedGridItems.Count; ++i)
		{
			UIWidget widget = activatedGridItems[i].GetComponent<UIWidget>();
			GeneralUtils.Assert(null != widget);
			y_offset += widget.height + _ItemGaps.y;
		}
		_BoundWidget.height = Mathf.FloorToInt(y_offset);
	}

	public UIGridItem AddGridItem(bool active, bool deleteIfNotEnough)
	{
		// Appends after the last active item. When the pool is empty and deleteIfNotEnough is set,
		// item 0 is pooled and the rest shift down one, so the new index becomes Count-1.
		int index = activatedGridItems.Count;

		//看看重用池里有没有激活的
		if (deleteIfNotEnough && cachedGridItems.Count <= 0)
		{
			GeneralUtils.Assert((activatedGridItems.Count > 0));
			DeleteGridItem(0);
			ReIndexGridItems(0);
			index--;
		}

		// canInstantiate is false, so the pool must hold an item; after the deletion above it
		// holds the item that was just removed.
		return CreateGridItem(index, false, active);
	}

	//重排物体
	private void ReIndexGridItems(int removedIndex)
	{
		List<UIGridItem> items = new List<UIGridItem>();
		// Every active item's index drops by one.
		foreach (var item in activatedGridItems)
		{
			item.Value.index--;
			items.Add(item.Value);
		}

		// The dictionary is rebuilt rather than edited in place, because the keys are the changed
		// indices and would collide. All items are marked dirty so that Reposition lays them out
		// again.
		activatedGridItems.Clear();
		dirtyRepositionItems.Clear();
		for (int i = 0; i < items.Count; ++i)
		{
			UIGridItem item = items[i];
			activatedGridItems.Add(item.index, item);
			dirtyRepositionItems.Add(item);
		}
	}

	public void RefreshGridItem(int index)
	{
		UIGridItem gridItem = null;
		activatedGridItems.TryGetValue(index, out gridItem);
		// Indices outside the shown window are ignored.
		if (null != gridItem)
		{
			OnFillGridItem(gridItem);
		}
	}

	public void RefreshGridItems()
	{
		RefreshGridItems(cachedStartIndex, cachedEndIndex);
	}

	public void RefreshGridItems(int totalCount)
	{
		if (totalCount <= 0)
		{
			Recycle();
		}
		else
		{
			// Create calls ResetPosition, so the position is captured first and the difference is
			// moved back; the scrollbars and bounds are then updated to the new size. A count of
			// zero or less only pools every item.
			Vector3 originalPos = scrollView.transform.localPosition;
			Create(scrollView, totalCount);
			Vector3 currPos = scrollView.transform.localPosition;
			scrollView.MoveRelative(originalPos - currPos); //还原位置
			scrollView.UpdateScrollbars(true);
			scrollView.RestrictWithinBounds(true);
		}
	}

	//////////////////////////////////////////////////////////////////////////
	//Grid内部

	public void Create(UIScrollViewEx scrollView, int totalItemCount)
	{
		Create(scrollView, totalItemCount, true);
	}

	public void Create(UIScrollViewEx scrollView, int totalItemCount, bool active)
	{
		// Pools existing items first so that the loop below can reuse them. The panel must be
		// found before ChangeTotalCount, which reads its clip region.
		Recycle();

		_InvisiblePos = new Vector3(1000, 1000, 0);
		RegisterCallback(ref scrollView._OnScroll, ref scrollView._OnCalcBounds);
		this.scrollView = scrollView;

		scrollView.ResetPosition();

		//find the panel in the parents if it is not set yet
		if (null == mPanel)
			mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		ChangeTotalCount(totalItemCount);

		cachedStartIndex = 0;
		cachedEndIndex = screenItemCount - 1;

		//初始化选中状态
		selectedIndex = -1;

		// With active false, CreateGridItem puts each new instance straight into the pool
		// unfilled, so the pool is pre-filled.
		for (int i = 0; i < screenItemCount; ++i)
		{
			CreateGridItem(i, true, active);
		}

		repositionNow = active;
	}

	public void Extends(int extendsCount)
	{
		// Grows the total and the bound size only; screenItemCount stays the same. OnScroll(null)
		// then recomputes the window so that items near the new end appear.
		_TotalItemCount += extendsCount;
		int lineCount = CalcLineCount(_TotalItemCount);

		if (_Movement == UIScrollView.Movement.Vertical)
		{
			_BoundWidget.height = Mathf.FloorToInt(lineCount * (cellHeight + _ItemGaps.y));

		}
		else
		{
			_BoundWidget.width = Mathf.FloorToInt(lineCount * (cellWidth + _ItemGaps.x));
		}

		OnScroll(null);
	}

	public void RegisterCallback(ref Action<object> callBack, ref Func<object, Bounds> calcBounds)
	{
		// Assigns over the scroll view's delegate fields instead of adding to them.
		callBack = OnScroll;
		calcBounds = OnCalcBounds;
	}

	/// <summary>
	/// Reposition all the children right away if possible, or set the 'repositionNow' flag.
	/// </summary>

	[ContextMenu("Execute")]
	override public void Reposition()
	{
		// While playing, if init has not run and the grid is active, layout is deferred through
		// mReposition.
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}

		if (!mInitDone) Init();
		mReposition = false;

		//sort the list
		dirtyRepositionItems.Sort(SortByIndex);
		//indexing only dirty items
		int removeOffset = cachedStartIndex;
		// The first cell comes from cachedStartIndex. It goes into ln when movement crosses the
		// arrangement and into index otherwise. Example: vertical movement, horizontal
		// arrangement, maxPerLine 3, start 6: ln is 6/3 = 2 and index is 0.
		int index = 0;
		int ln = 0;

		if (_Movement == UIScrollView.Movement.Vertical)
		{
			if (arrangement == Arrangement.Horizontal)
			{
				ln = removeOffset;
			}
			else
			{
				index = removeOffset;
			}
		}
		else if (_Movement == UIScrollView.Movement.Horizontal)
		{
			if (arrangement == Arrangement.Horizontal)
			{
				index = removeOffset;
			}
			else
			{
				ln = removeOffset;
			}
		}

		if (maxPerLine > 0)
		{
			index /= maxPerLine;
			ln /= maxPerLine;

		}

		// Needs the sort above: item 0 sits at the origin, and each later list entry sits below
		// the previous one by that item's height plus gap, keeping its x.
		if (_GridType == GRID_TYPE.NORMAL)
		{
			//object size not identical, can not reindex
			for (int i = 0, listSize = dirtyRepositionItems.Count; i < listSize; ++i)
			{
				UIGridItem curGridItem = dirtyRepositionItems[i];
				UIWidget widget = curGridItem.GetComponent<UIWidget>();
				widget.UpdateVisibility(true);
				GeneralUtils.Assert((curGridItem.index >= 0));
				if (curGridItem.index == 0)
				{
					curGridItem.transform.localPosition = Vector3.zero;
				}
				else
				{
					UIGridItem preGridItem = dirtyRepositionItems[i - 1];
					UIWidget preWidget = preGridItem.GetComponent<UIWidget>();
					Vector3 localPos = preGridItem.transform.localPosition;
					localPos.y -= preWidget.height + _ItemGaps.y;
					curGridItem.transform.localPosition = localPos;
				}
			}
		}
		else
		{

			for (int i = 0, listSize = dirtyRepositionItems.Count; i < listSize; ++i)
			{
				UIGridItem dirtyItem = dirtyRepositionItems[i];
				Transform t = dirtyItem.transform;

				// Skips items no longer shown when hideInactive is set; their cell is not counted.
				bool isActive = activatedGridItems.ContainsKey(dirtyItem.index);
				if (hideInactive && !isActive)
				{
					continue;
				}

				float z = t.localPosition.z;
				// Horizontal arrangement uses index as the column and ln as the row, otherwise the
				// reverse; each step is cell size plus gap, y grows downward as negative, and z is
				// kept.
				Vector3 pos = (arrangement == Arrangement.Horizontal) ?
					new Vector3(cellWidth * index + _ItemGaps.x * index, -cellHeight * ln - _ItemGaps.y * ln, z) :
						new Vector3(cellWidth * ln + _ItemGaps.x * ln, -cellHeight * index - _ItemGaps.y * index, z);

				if (animateSmoothly && Application.isPlaying)
				{
					SpringPosition.Begin(t.gameObject, pos, 15f);
				}
				else
				{
					t.localPosition = pos;
				}

				// Wraps to the next line after maxPerLine cells; with maxPerLine 0 it never wraps.
				if (++index >= maxPerLine && maxPerLine > 0)
				{
					index = 0;
					ln++;
				}
			}
		}

		if (onReposition != null) onReposition.Invoke();
	}

	public void Recycle()
	{
		// The overload that takes an item does not touch activatedGridItems, so enumerating it
		// here is valid; it is cleared afterwards.
		foreach (var item in activatedGridItems)
		{
			DeleteGridItem(item.Value);
		}

		dirtyRepositionItems.Clear();
		activatedGridItems.Clear();
	}

	static int SortByIndex(UIGridItem a, UIGridItem b)
	{
		if (a.index < b.index)
		{
			return -1;
		}
		else if (a.index > b.index)
		{
			return 1;
		}
		return 0;
	}

	// 创建时确定，创建以后不能改
	private void ChangeTotalCount(int totalItemCount)
	{
		_TotalItemCount = totalItemCount;
		_BoundWidget.cachedGameObject.SetActive(false);
		// Fits whole cells into baseClipRegion.w minus .y (or .z minus .x), with no gaps. Example:
		// 400/100 = 4, plus 2 extra = 6, times 3 per line = 18 items, 12 visible, then capped at
		// the total; screenLineCount is 4.
		screenItemCount = _Movement == UIScrollView.Movement
			.Vertical ? Mathf.FloorToInt((mPanel.baseClipRegion.w - mPanel.baseClipRegion.y) / cellHeight)
			: Mathf.FloorToInt((mPanel.baseClipRegion.z - mPanel.baseClipRegion.x) / cellWidth);

		int visibleCount = screenItemCount;
		screenItemCount += _ExtraItemCount;

		if (maxPerLine > 0)
		{
			screenItemCount *= maxPerLine;
			visibleCount *= maxPerLine;
		}

		screenItemCount = Mathf.Min(screenItemCount, totalItemCount);
		visibleCount = Mathf.Min(visibleCount, totalItemCount);
		screenLineCount = CalcLineCount(visibleCount);

		// Example: 25 items, 3 per line, gives 9 lines; with cell 100 and gap 10 the size is 990.
		int lineCount = CalcLineCount(_TotalItemCount);

		if (_Movement == UIScrollView.Movement.Vertical)
		{
			_BoundWidget.height = Mathf.FloorToInt(lineCount * (cellHeight + _ItemGaps.y));

		}
		else
		{
			_BoundWidget.width = Mathf.FloorToInt(lineCount * (cellWidth + _ItemGaps.x));
		}
	}

	private void RefreshGridItems(int startIndex, int endIndex)
	{
		// Indices past the last item are not refreshed.
		endIndex = Mathf.Min(endIndex, _TotalItemCount - 1);

		for (int i = startIndex; i <= endIndex; ++i)
		{
			RefreshGridItem(i);
		}
	}

	private void OnFillGridItem(UIGridItem item)
	{
		if (null != _OnFillGridItem)
			_OnFillGridItem(item);
	}

	private Bounds OnCalcBounds(object obj)
	{
		// obj must be a Transform. The scroll view is measured against the full virtual content,
		// not only the items that exist.
		return CalculateBounds((Transform)obj, _BoundWidget);
	}

	private Bounds CalculateBounds(Transform trans, UIWidget boundWidget)
	{
		// Min and max start at the extremes so the first corner replaces both; the Bounds starts
		// as a point at min and grows to max.
		Vector3 vMin = new Vector3(System.Single.MaxValue, System.Single.MaxValue, System.Single.MaxValue);
		Vector3 vMax = new Vector3(System.Single.MinValue, System.Single.MinValue, System.Single.MinValue);

		Matrix4x4 worldToLocal = trans.worldToLocalMatrix;
		Vector3[] worldCorners = boundWidget.worldCorners;

		for (int i = 0; i < 4; ++i)
		{
			Vector3 v = worldToLocal.MultiplyPoint3x4(worldCorners[i]);
			vMax = Vector3.Max(v, vMax);
			vMin = Vector3.Min(v, vMin);
		}
		Bounds bounds = new Bounds(vMin, Vector3.zero);
		bounds.Encapsulate(vMax);
		return bounds;
	}

	private void OnDragFinished()
	{
	}

	private void OnScroll(object relative)
	{
		// Recycling on scroll only runs for grids of equal cells; NORMAL grids keep their items.
		if (_GridType == GRID_TYPE.NORMAL)
			return;

		if (_LockScroll)
			return;

		if (null == mPanel)
			return;

		int startIndex = 0;
		int endIndex = 0;

		float y = cellHeight + _ItemGaps.y;
		float x = cellWidth + _ItemGaps.x;

		if (_Movement == UIScrollView.Movement.Vertical)
		{
			// Vertical content scrolls into negative y, so the offset is negated; horizontal uses
			// +x. The end is first capped at the total in line units, then both ends are scaled to
			// items.
			startIndex = Mathf.Max(0, Mathf.FloorToInt((-mPanel.clipOffset.y) / y));
			endIndex = Mathf.Min(startIndex + Mathf.FloorToInt(mPanel.baseClipRegion.w / y) + _ExtraItemCount, _TotalItemCount);

		}
		else
		{
			startIndex = Mathf.Max(0, Mathf.FloorToInt((mPanel.clipOffset.x) / x));
			endIndex = Mathf.Min(startIndex + Mathf.FloorToInt(mPanel.baseClipRegion.z / x) + _ExtraItemCount, _TotalItemCount);
		}

		if (maxPerLine > 0)
		{
			startIndex = Mathf.Min(startIndex * maxPerLine, _TotalItemCount);
			endIndex = Mathf.Min(endIndex * maxPerLine, _TotalItemCount);
		}

		//检查越界修正
		startIndex = Mathf.Min(startIndex, _TotalItemCount - 1);
		endIndex--;

		//判断当前是否为最后一组可见的任务
		int currentCount = endIndex - startIndex + 1;
		int currLineCount = CalcLineCount(currentCount);
		// A window of no more lines than one screen means the end cap trimmed it, so the last
		// screen has been reached.
		if (currLineCount <= screenLineCount)
		{

			_EndOfGridItemDirty = true;
			if (null != _OnEndOfGridItem)
				_OnEndOfGridItem(screenItemCount);
			else
				CheckGridItems(startIndex, endIndex);

			return;
		}

		CheckGridItems(startIndex, endIndex);
	}

	private void CheckGridItems(int startIndex, int endIndex)
	{

		// Returns at once if the range is unchanged.
		if ((cachedStartIndex != startIndex || cachedEndIndex != endIndex))
		{

			//无重合项
			if (startIndex > cachedEndIndex || endIndex < cachedStartIndex)
			{

				//新的范围外面的都可以缓存
				for (int i = cachedStartIndex; i <= cachedEndIndex; ++i)
				{
					DeleteGridItem(i, false);
				}

				//把新范围里的物体刷出来
				for (int i = startIndex; i <= endIndex; ++i)
				{
					CreateGridItem(i, false, true, false);
				}
			}
			else
			{
				for (int i = cachedStartIndex; i < startIndex; ++i)
				{
					DeleteGridItem(i, false);
				}

				for (int i = endIndex + 1; i <= cachedEndIndex; ++i)
				{
					DeleteGridItem(i, false);
				}

				// Fills only the side that grew: [startIndex, cachedStartIndex-1] when scrolling
				// back, else [cachedEndIndex+1, endIndex]. Example: old 6..20, new 9..23 pools
				// 6..8 and fills 21..23.
				int s = startIndex < cachedStartIndex ? startIndex : cachedEndIndex + 1;
				int e = startIndex < cachedStartIndex ? cachedStartIndex - 1 : endIndex;

				for (int i = s; i <= e; ++i)
				{
					// Skips indices already shown so that the dictionary Add does not hit a
					// duplicate key.
					if (activatedGridItems.ContainsKey(i))
						continue;
					CreateGridItem(i, false, true, false);
				}

			}

			cachedStartIndex = startIndex;
			cachedEndIndex = endIndex;
		}
	}

	/// <summary>
	/// 计算任务行数
	/// </summary>
	/// <param name="itemCount"></param>
	/// <returns></returns>
	private int CalcLineCount(int itemCount)
	{
		if (maxPerLine > 0)
		{
			// Ceiling division: 7 items with 3 per line give 3 lines; with maxPerLine 0 each item
			// is one line.
			return (itemCount + maxPerLine - 1) / maxPerLine;
		}

		return itemCount;
	}
	/// <summary>
	/// 创建物体，包括重用
	/// </summary>
	/// <param name="index"></param>
	/// <param name="canInstantiate"></param>
	/// <returns></returns>

	private UIGridItem CreateGridItem(int index, bool canInstantiate, bool active, bool doActivate = true)
	{

		UIGridItem gridItem = null;

		// With canInstantiate, a pooled item is reused only for an active request; otherwise a new
		// one is loaded from _GridItemPrefab and parked. Without it, the pool must hold an item.
		if (canInstantiate)
		{
			if (cachedGridItems.Count > 0 && active)
			{
				gridItem = cachedGridItems[0];
				cachedGridItems.RemoveAt(0);
			}
			else
			{
				gridItem = UnityUtils.LoadGenerate<UIGridItem>(_GridItemPrefab);
				gridItem.transform.parent = transform;
				gridItem.transform.localPosition = _InvisiblePos;
				gridItem.transform.localScale = Vector3.one;
				NGUITools.SetActiveSelf(gridItem.gameObject, true);
			}
		}
		else
		{
			GeneralUtils.Assert((cachedGridItems.Count > 0));
			gridItem = cachedGridItems[0];
			cachedGridItems.RemoveAt(0);
		}

		// Selection follows the requested index, so a reused item drops any old highlight.
		gridItem.SetSelected(index == selectedIndex);
		gridItem.index = index;
		gridItem._ItemGrid = this;

		//看是否激活
		if (active)
		{
			OnFillGridItem(gridItem);
			activatedGridItems.Add(index, gridItem);
			dirtyRepositionItems.Add(gridItem);
			repositionNow = true;
		}
		else
		{
			cachedGridItems.Add(gridItem);
		}

		return gridItem;
	}

	private UIGridItem DeleteGridItem(int index, bool doActivate = true)
	{
		UIGridItem gridItem = null;

		// An index that is not shown is a no-op and returns null.
		if (activatedGridItems.ContainsKey(index))
		{
			gridItem = DeleteGridItem(activatedGridItems[index], doActivate);
			activatedGridItems.Remove(index);
			dirtyRepositionItems.Remove(gridItem);
		}

		return gridItem;
	}

	private UIGridItem DeleteGridItem(UIGridItem gridItem, bool doActivate = true)
	{

		//防止重复缓存
		if (cachedGridItems.Contains(gridItem))
			return null;

		gridItem.index = -1;
		gridItem.transform.localPosition = _InvisiblePos;
		cachedGridItems.Add(gridItem);

		return gridItem;
	}
}
