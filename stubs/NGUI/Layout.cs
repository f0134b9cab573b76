// Stand-in for the NGUI plug-in: scroll views, wrap content, grids, tables, progress bars, sliders, scroll bars, text lists and springs.
// Positions are kept in the objects' local space; the clip window is the panel's clip region.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out child widgets in local space and scrolls by moving the scroll view's transform while
/// shifting the panel's clip offset the opposite way, with no drag momentum or animated layout.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public float scrollWheelFactor = 0.25f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	protected bool mIgnoreCallbacks;

	protected Transform mTrans { get { return transform; } }
	protected UIPanel mPanel { get { return GetComponent<UIPanel>(); } }
	public UIPanel panel { get { return mPanel; } }

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	/// Bounds of the widgets under the scroll view, in its local space.
	public Bounds bounds
	{
		get
		{
			bool any = false;
			Bounds b = new Bounds(Vector3.zero, Vector3.zero);
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				if (w.gameObject == gameObject) continue;
				Vector2 o = UIWidget.PivotOffset(w.pivot);
				Vector3 lo = mTrans.InverseTransformPoint(w.transform.position) - new Vector3(o.x * w.width, o.y * w.height, 0f);
				Vector3 hi = lo + new Vector3(w.width, w.height, 0f);
				if (!any) { b = new Bounds(lo, Vector3.zero); any = true; }
				b.Encapsulate(lo);
				b.Encapsulate(hi);
			}
			return b;
		}
	}

	protected virtual void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
	}

	void OnScrollBar()
	{
		if (mIgnoreCallbacks) return;
		mIgnoreCallbacks = true;
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
		mIgnoreCallbacks = false;
	}

	/// Moves the content by the offset; the panel's clip offset moves the other way so the window stays put.
	public virtual void MoveRelative(Vector3 relative)
	{
		mTrans.localPosition += relative;
		UIPanel p = mPanel;
		if (p != null) { Vector2 co = p.clipOffset; co.x -= relative.x; co.y -= relative.y; p.clipOffset = co; }
		UpdateScrollbars(false);
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(mTrans.InverseTransformPoint(absolute) - mTrans.InverseTransformPoint(Vector3.zero));
	}

	/// Shows the part of the content at (x, y): 0 is the left/top edge, 1 the right/bottom edge.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = mPanel;
		if (p == null) return;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx;
		float bottom = b.min.y + hy, top = b.max.y - hy;
		float ox = clip.x, oy = clip.y;
		if (canMoveHorizontally) ox = right > left ? Mathf.Lerp(left, right, x) : left;
		if (canMoveVertically) oy = top > bottom ? Mathf.Lerp(top, bottom, y) : top;
		bool ignore = mIgnoreCallbacks;
		mIgnoreCallbacks = true;
		MoveRelative(new Vector3(clip.x - ox, clip.y - oy, 0f));
		mIgnoreCallbacks = ignore;
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition() { SetDragAmount(0f, 0f, false); }

	/// Mouse-wheel scroll: moves the content along the scroll axis and keeps it inside the panel.
	public void Scroll(float delta)
	{
		// The content moves at once here, unlike NGUI, which adds the wheel delta to a scroll
		// momentum that is applied over later frames.
		if (!enabled || delta == 0f) return;
		float d = delta * scrollWheelFactor * 100f;
		MoveRelative(canMoveVertically ? new Vector3(0f, -d, 0f) : new Vector3(d, 0f, 0f));
		RestrictWithinBounds(true);
	}

	public bool RestrictWithinBounds(bool instant)
	{
		// The instant argument is ignored and the correction is always applied at once, unlike
		// NGUI, which springs the panel back with SpringPanel when instant is false.
		UIPanel p = mPanel;
		if (p == null || !restrictWithinPanel) return false;
		Bounds b = bounds;
		Vector3 c = p.CalculateConstrainOffset(b.min, b.max);
		if (!canMoveHorizontally) c.x = 0f;
		if (!canMoveVertically) c.y = 0f;
		if (c.sqrMagnitude <= 0.1f) return false;
		MoveRelative(c);
		return true;
	}

	/// Sets the scroll bars to how far the content is scrolled.
	public void UpdateScrollbars(bool recalculateBounds)
	{
		// The recalculateBounds argument is ignored, unlike NGUI, where true drops the cached
		// bounds first; here bounds is recomputed on every read anyway.
		UIPanel p = mPanel;
		if (p == null || mIgnoreCallbacks) return;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null)
		{
			float range = b.size.x - clip.z;
			horizontalScrollBar.value = range > 0f ? (clip.x - clip.z * 0.5f - b.min.x) / range : 0f;
		}
		if (verticalScrollBar != null)
		{
			float range = b.size.y - clip.w;
			verticalScrollBar.value = range > 0f ? (b.max.y - clip.y - clip.w * 0.5f) / range : 0f;
		}
		mIgnoreCallbacks = false;
	}

	/// <summary>
	/// The body is empty, unlike NGUI, which marks its cached bounds for recalculation; this stub
	/// keeps no cached bounds.
	/// </summary>
	public void InvalidateBounds() { }
	public void DisableSpring() { SpringPanel sp = GetComponent<SpringPanel>(); if (sp != null) sp.enabled = false; }
}

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public bool cullContent = true;
	public int minIndex;
	public int maxIndex;
	public OnInitializeItem onInitializeItem;

	protected Transform mTrans { get { return transform; } }
	protected UIPanel mPanel;
	public UIScrollView mScroll;
	protected bool mHorizontal;
	protected bool mFirstTime = true;
	protected List<Transform> mChildren = new List<Transform>();

	protected void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (mPanel != null) { mPanel.onClipMove -= OnMove; mPanel.onClipMove += OnMove; }
		mFirstTime = false;
	}

	protected virtual void OnMove(UIPanel panel) { WrapContent(); }

	protected bool CacheScrollView()
	{
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		if (mScroll == null) return false;
		mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
		return mHorizontal || mScroll.movement == UIScrollView.Movement.Vertical;
	}

	/// The row objects in layout order (gathered again when the children changed).
	public List<Transform> GetChildren()
	{
		if (mChildren.Count != mTrans.childCount)
		{
			mChildren.Clear();
			for (int i = 0; i < mTrans.childCount; i++) mChildren.Add(mTrans.GetChild(i));
		}
		return mChildren;
	}

	/// Puts the children back in their starting rows, resets the scroll position if asked, and fills every row again.
	public void Reset(bool needRepositionContainer = true)
	{
		SortBasedOnScrollMovement();
		if (needRepositionContainer && mScroll != null) mScroll.ResetPosition();
		WrapContent();
	}

	/// Orders the children left to right (or top to bottom) and lays them out one itemSize apart.
	public virtual void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView()) return;
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; i++) mChildren.Add(mTrans.GetChild(i));
		if (mHorizontal) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		ResetChildPositions();
	}

	public virtual void SortAlphabetically()
	{
		if (!CacheScrollView()) return;
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; i++) mChildren.Add(mTrans.GetChild(i));
		mChildren.Sort(UIGrid.SortByName);
		ResetChildPositions();
	}

	protected virtual void ResetChildPositions()
	{
		for (int i = 0; i < mChildren.Count; i++)
		{
			Transform t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	/// Moves the children that left the clip window to the other end, within [minIndex, maxIndex] unless both are equal;
	/// the scroll view is kept inside its content only once an end of that range is reached.
	public virtual void WrapContent()
	{
		// cullContent is never read, unlike NGUI, which deactivates children that fall outside the
		// clip window when it is set.
		if (mPanel == null && !CacheScrollView()) return;
		if (mChildren.Count == 0) return;
		float extents = itemSize * mChildren.Count * 0.5f;
		Vector4 clip = mPanel.finalClipRegion;
		Vector3 center = mTrans.InverseTransformPoint(mPanel.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));
		float ext2 = extents * 2f;
		bool allWithinRange = true;
		for (int i = 0; i < mChildren.Count; i++)
		{
			Transform t = mChildren[i];
			Vector3 pos = t.localPosition;
			float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
			float move = distance < -extents ? ext2 : (distance > extents ? -ext2 : 0f);
			if (move == 0f) continue;
			if (mHorizontal) pos.x += move; else pos.y += move;
			int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
			if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
			{
				t.localPosition = pos;
				UpdateItem(t, i);
			}
			else allWithinRange = false;
		}
		if (mScroll != null) mScroll.restrictWithinPanel = !allWithinRange;
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null) return;
		int realIndex = Mathf.RoundToInt((mHorizontal ? item.localPosition.x : item.localPosition.y) / itemSize);
		onInitializeItem(item.gameObject, index, realIndex);
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;
	public bool repositionNow;

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name, StringComparison.Ordinal); }
	public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
	public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

	/// The children to lay out, in layout order.
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort(SortByName);
		else if (sorting == Sorting.Horizontal) list.Sort(SortHorizontal);
		else if (sorting == Sorting.Vertical) list.Sort(SortVertical);
		else if (onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	protected virtual void Start() { Reposition(); }
	protected virtual void Update() { if (repositionNow) Reposition(); }

	/// Removes and destroys every child.
	public void DeleteAllItem()
	{
		for (int i = transform.childCount - 1; i >= 0; i--) NGUITools.Destroy(transform.GetChild(i).gameObject);
	}

	/// Puts the children in cells cellWidth x cellHeight apart, maxPerLine to a line (0: one line).
	public virtual void Reposition()
	{
		// animateSmoothly and keepWithinPanel are never read, so children jump straight to their
		// cells and the panel is not restricted, unlike NGUI, which springs them into place and
		// keeps them within the panel.
		repositionNow = false;
		List<Transform> list = GetChildList();
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Vertical
				? new Vector3(cellWidth * y, -cellHeight * x, depth)
				: new Vector3(cellWidth * x, -cellHeight * y, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv != null) sv.UpdateScrollbars(true);
		if (onReposition != null) onReposition();
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
	public delegate void OnReposition();

	public int columns;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;
	public bool repositionNow;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort(UIGrid.SortByName);
		else if (sorting == Sorting.Horizontal) list.Sort(UIGrid.SortHorizontal);
		else if (sorting == Sorting.Vertical) list.Sort(UIGrid.SortVertical);
		else if (onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	protected virtual void Start() { Reposition(); }
	protected virtual void Update() { if (repositionNow) Reposition(); }

	static Vector2 SizeOf(Transform t)
	{
		UIWidget w = t.GetComponent<UIWidget>() ?? t.GetComponentInChildren<UIWidget>();
		return w != null ? w.localSize : Vector2.zero;
	}

	/// Lays the children out in rows of `columns` (0: one column), each as big as its widget plus padding.
	public virtual void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int cols = columns > 0 ? columns : 1;
		float y = 0f;
		for (int start = 0; start < list.Count; start += cols)
		{
			float x = 0f, rowHeight = 0f;
			for (int i = start; i < start + cols && i < list.Count; i++)
			{
				Vector2 size = SizeOf(list[i]);
				float py = direction == Direction.Down ? -y - padding.y : y + padding.y;
				list[i].localPosition = new Vector3(x + padding.x, py, list[i].localPosition.z);
				x += size.x + padding.x * 2f;
				rowHeight = Mathf.Max(rowHeight, size.y);
			}
			y += rowHeight + padding.y * 2f;
		}
		if (onReposition != null) onReposition();
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	/// <summary>
	/// Only the mouse wheel is forwarded, while NGUI's version also passes presses and drags on to
	/// the scroll view.
	/// </summary>
	void OnScroll(float delta) { if (scrollView != null && enabled) scrollView.Scroll(delta); }
}

public class UICenterOnChild : MonoBehaviour
{
	/// <summary>
	/// This field is never read, and the stub only reports the nearest child without springing it
	/// to the centre, unlike NGUI, which recenters on a child when a drag ends.
	/// </summary>
	public float springStrength = 8f;

	/// The child nearest the middle of the panel's clip window.
	public GameObject centeredObject
	{
		get
		{
			UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
			if (p == null) return null;
			Vector4 clip = p.finalClipRegion;
			Vector3 center = transform.InverseTransformPoint(p.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));
			GameObject best = null;
			float bestDist = float.MaxValue;
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform t = transform.GetChild(i);
				if (!t.gameObject.activeInHierarchy) continue;
				float d = (t.localPosition - center).sqrMagnitude;
				if (d < bestDist) { bestDist = d; best = t.gameObject; }
			}
			return best;
		}
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	/// Springs the panel on go to the local position pos.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected virtual void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
		Vector3 offset = after - before;
		t.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) { Vector2 co = p.clipOffset; co.x -= offset.x; co.y -= offset.y; p.clipOffset = co; }
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars(false);
		if (!enabled && onFinished != null) onFinished();
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public Transform thumb;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	protected float mValue = 1f;

	/// 0..1, snapped to numberOfSteps when set; a filled foreground sprite shows it.
	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UIBasicSprite sp = foregroundWidget as UIBasicSprite;
			// Only a filled foreground sprite shows the value, and the thumb and other foreground
			// types are left as they are, unlike NGUI, which also resizes the foreground or moves
			// the thumb.
			if (sp != null && sp.type == UIBasicSprite.Type.Filled) sp.fillAmount = this.value;
			UIProgressBar prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UIProgressBar
{
	public float barSize = 1f;
}

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 100;
	protected List<string> mParagraphs = new List<string>();

	/// Adds a paragraph; the label shows the kept paragraphs one per line.
	public void Add(string text)
	{
		mParagraphs.Add(text);
		if (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
	}

	public void Clear()
	{
		mParagraphs.Clear();
		if (textLabel != null) textLabel.text = "";
	}
}
