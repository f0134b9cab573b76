/*
 * Shows a long list through an NGUI UIGrid while keeping only a window of about displayMaxCount
 * item objects parented and active. Reposition rebuilds that window around a start index. Update
 * then watches the scrollbar: reaching the end calls LoadMoreList, which slides the window
 * forward, and reaching the start calls HideLoadedList, which slides it back. In both cases one
 * clip-worth of the old window stays visible, and the scrollbar is set so the same items stay on
 * screen. Items leaving the window are detached and deactivated rather than destroyed, and
 * m_ItemDic keeps them by list index for reuse. Subclasses fill items in SetListItem and can
 * supply more data in MoreLoad.
 */
using UnityEngine;
using System.Collections.Generic;

public class LazyLoadingGrid : MonoBehaviour
{
    public UIGrid grid;
    public UIScrollBar scrollBar;
    public UIPanel clippingPanel;
    public GameObject listItemPrefab;

    public int displayMaxCount = 20;
    /// <summary>
    /// Holds every item created since the last Reposition, keyed by list index. Items outside the
    /// display window stay here with no parent and inactive.
    /// </summary>
    public Dictionary<int, GameObject> m_ItemDic = new Dictionary<int, GameObject>();
    public float scrollCompensation = 0.0f;
    public bool isSorted = false;

    /// <summary>
    /// Inclusive range of indices whose items are currently parented under the grid and active.
    /// </summary>
    private int CurDisplayListMinIndex = 0;
    private int CurDisplayListMaxIndex = 0;

    /// <summary>
    /// Inclusive range of indices that already have objects in m_ItemDic. Only Reposition shrinks
    /// it, so indices inside it are reused instead of instantiated.
    /// </summary>
    private int CurListMinIndex = 0;
    private int CurListMaxIndex = 0;

    /// <summary>
    /// Fractional number of cells along the scroll axis that fit in the clip area. For example, a
    /// clip of 400 with a cell of 100 gives 4.
    /// </summary>
    private float countPerClipping;
    private float clippingHeight;
    private float curTopIndex;
    private int listCount;
    private float cellSize;

    protected bool isInit = false;
    protected bool isMoreLoad = false;
    protected bool isInitScrollValueUpdate = false;
    protected float fUpdateScrollValue = 0.0f;

    void Awake()
    {
        InitValue();
    }

    /// <summary>
    /// Leaves the measurements unchanged when no UIPanel can be found, either assigned or on this
    /// object.
    /// </summary>
    void InitValue()
    {
        if (clippingPanel == null)
        {
            clippingPanel = this.GetComponent<UIPanel>();
        }
        
        if (clippingPanel == null)
        {
            return;
        }
        
        // GridSortReposition lays Vertical items down a column and then across, so this grid
        // scrolls sideways, and the clip width (z) and the cell width are used.
        if (grid.arrangement == UIGrid.Arrangement.Vertical)
        {
            clippingHeight = clippingPanel.clipRange.z;

            cellSize = grid.cellWidth;
            countPerClipping = (clippingHeight / cellSize);
        }
        else
        {
            clippingHeight = clippingPanel.clipRange.w;

            cellSize = grid.cellHeight;
            countPerClipping = (clippingHeight / cellSize);
        }
    }

    /// <summary>
    /// Nothing runs until Reposition has set isInit and the list is non-empty. On the first pass
    /// the pending scroll value from Reposition is applied, and the edge checks only act after
    /// that.
    /// </summary>
    protected virtual void Update()
    {
        if (isInit == true && listCount != 0)
        {
            if (isInitScrollValueUpdate == false)
            {
                scrollBar.value = fUpdateScrollValue;
                isInitScrollValueUpdate = true;
            }
            else if (scrollBar.value >= 1.00f)
            {
                // With the last item already shown, the end of the scroll either asks the subclass
                // for more data (when isMoreLoad is set) or does nothing.
                if (CurDisplayListMaxIndex >= listCount - 1)
                {
                    if (isMoreLoad == true)
                    {
                        MoreLoad();
                    }
                    return;
                }
                LoadMoreList();
            }

            // Other methods write 0.0001 instead of 0 for a computed top position, so that setting
            // the bar there does not count as reaching the start and shift the window back.
            if (isInitScrollValueUpdate == true && scrollBar.value <= 0.00f)
            {
                if (CurDisplayListMinIndex == 0)
                {
                    return;
                }
                HideLoadedList();
            }
        }
    }
    
    /// <summary>
    /// A new total is accepted only while isMoreLoad is set. The default -1 keeps the current
    /// listCount.
    /// </summary>
    public void LoadMoreList(int listTotalCount = -1)
    {
        if (isMoreLoad == true && listTotalCount != -1)
        {
            listCount = listTotalCount;
        }

        if (CurDisplayListMaxIndex >= listCount - 1)
        {
            if (isMoreLoad == true)
            {
                MoreLoad();
            }
            return;
        }

        int addCnt = 0;
        int remCnt = 0;

        // Adds up to displayMaxCount minus one clip-worth of items after the current max, stopping
        // at the last item. With 20, a clip of 4 and one item per line, up to 16 items are added.
        for (int i = CurDisplayListMaxIndex + 1; i < CurDisplayListMaxIndex + displayMaxCount - Mathf.CeilToInt(countPerClipping) * grid.maxPerLine + 1 && i < listCount; ++i)
        {          
            // Indices created earlier are reattached and shown. SetListItem is not called again
            // for them.
            if (i <= CurListMaxIndex)
            {
                m_ItemDic[i].gameObject.transform.parent = grid.transform;
                m_ItemDic[i].gameObject.SetActive(true);
                ++addCnt;
            }
            else
            {
                GameObject obj = (GameObject)Instantiate(listItemPrefab);
                // The name is the index padded to five digits (42 becomes "00042"), so sorting by
                // name in GridSortReposition follows list order.
                obj.name = string.Format("{0:D5}", i);
                obj.transform.parent = grid.transform;
                obj.transform.localPosition = new Vector3(0, 0, -1);
                obj.transform.localScale = new Vector3(1, 1, 1);
                m_ItemDic.Add(i, obj);

                SetListItem(i, obj);
                ++addCnt;
            }
        }


        // Uses the window before this call. For 0..19 with a clip of 4 and one item per line,
        // remCnt = 19 - 0 - 4 + 1 = 16, so 0..15 are hidden and 16..19 stay visible.
        remCnt = CurDisplayListMaxIndex - CurDisplayListMinIndex - Mathf.CeilToInt(countPerClipping) * grid.maxPerLine + 1;
        for (int i = CurDisplayListMinIndex; i < CurDisplayListMinIndex + remCnt; ++i)
        {
            m_ItemDic[i].gameObject.transform.parent = null;
            m_ItemDic[i].gameObject.SetActive(false);
        }
        CurDisplayListMinIndex = CurDisplayListMinIndex + remCnt;
        CurDisplayListMaxIndex = CurDisplayListMaxIndex + addCnt;

        // Keeps the first row full. With 3 per line and min 7, item 6 is shown again, min becomes
        // 6 and addCnt grows by one.
        if (CurDisplayListMinIndex % grid.maxPerLine != 0)
        {
            for (int i = CurDisplayListMinIndex, j = CurDisplayListMinIndex - CurDisplayListMinIndex % grid.maxPerLine; j < i; ++j)
            {
                m_ItemDic[j].gameObject.transform.parent = grid.transform;
                m_ItemDic[j].gameObject.SetActive(true);

                CurDisplayListMinIndex--;
                addCnt++;
            }
        }
        
        if (isSorted == true)
        {
            GridSortReposition();
        }
        else
        {
            grid.Reposition();
        }

        // Widens the cached range so it covers the new window.
        CurListMinIndex = (CurListMinIndex <= CurDisplayListMinIndex) ? CurListMinIndex : CurDisplayListMinIndex;
        CurListMaxIndex = (CurListMaxIndex > CurDisplayListMaxIndex) ? CurListMaxIndex : CurDisplayListMaxIndex;

        // Puts the view at the rows that were visible before the shift. For the new window 16..35
        // with addCnt 16, one per line and a clip of 4, curTopIndex = ceil(4/1) - 3 = 1, so
        // fScrollValue = 0 / (2000 - 400) = 0, which is stored as 0.0001.
        curTopIndex = Mathf.CeilToInt((CurDisplayListMaxIndex - CurDisplayListMinIndex + 1 - addCnt) / (float)grid.maxPerLine) - (countPerClipping - 1);
        float fScrollValue = (cellSize * (curTopIndex - 1)) / (Mathf.CeilToInt((CurDisplayListMaxIndex - CurDisplayListMinIndex + 1) / (float)grid.maxPerLine) * cellSize - clippingHeight);
        scrollBar.value = (fScrollValue <= 0.0f) ? 0.0001f : fScrollValue;

        // Sends CheckParent to this object and its active children only. Detached items are not
        // children, so they do not receive it. DontRequireReceiver avoids an error when nothing
        // handles it.
        BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Mirrors LoadMoreList in the other direction: it brings earlier items back and hides the
    /// tail, leaving one clip-worth of the old window visible.
    /// </summary>
    public void HideLoadedList()
    {
        if (CurDisplayListMinIndex == 0)
        {
            return;
        }

        int addCnt = 0;
        int remCnt = 0;

        // The start can be negative near the top of the list. Such indices are skipped, because
        // CurListMinIndex is never below zero and the creation branch requires i >= 0.
        for (int i = CurDisplayListMinIndex - displayMaxCount + Mathf.CeilToInt(countPerClipping) * grid.maxPerLine; i < CurDisplayListMinIndex; ++i)
        {
            if (i >= CurListMinIndex)
            {
                m_ItemDic[i].gameObject.transform.parent = grid.transform;
                m_ItemDic[i].gameObject.SetActive(true);
                ++addCnt;
            }
            else if (i >= 0)
            {
                GameObject obj = (GameObject)Instantiate(listItemPrefab);
                obj.name = string.Format("{0:D5}", i);
                obj.transform.parent = grid.transform;
                obj.transform.localPosition = new Vector3(0, 0, -1);
                obj.transform.localScale = new Vector3(1, 1, 1);
                m_ItemDic.Add(i, obj);

                SetListItem(i, obj);
                ++addCnt;
            }
        }

        // Computed before the min changes. For window 16..35, remCnt 16 hides 20..35 and leaves
        // max at 19.
        remCnt = CurDisplayListMaxIndex - CurDisplayListMinIndex - Mathf.CeilToInt(countPerClipping) * grid.maxPerLine + 1;
        for (int i = CurDisplayListMaxIndex - remCnt + 1; i < CurDisplayListMaxIndex + 1; ++i)
        {
            m_ItemDic[i].gameObject.transform.parent = null;
            m_ItemDic[i].gameObject.SetActive(false);
        }
        CurDisplayListMaxIndex = CurDisplayListMaxIndex - remCnt;


        // Hides a trailing partial row as well. With 3 per line and max 10, items 9 and 10 are
        // hidden and max becomes 8.
        if ((CurDisplayListMaxIndex + 1) % grid.maxPerLine != 0)
        {
            for (int i = CurDisplayListMaxIndex, j = CurDisplayListMaxIndex - CurDisplayListMaxIndex % grid.maxPerLine; j <= i; ++j)
            {
                m_ItemDic[j].gameObject.transform.parent = null;
                m_ItemDic[j].gameObject.SetActive(false);
                CurDisplayListMaxIndex--;
            }
        }

        CurListMaxIndex = (CurListMaxIndex > CurDisplayListMaxIndex) ? CurListMaxIndex : CurDisplayListMaxIndex;

        // Moves the min back by the number of earlier items reattached or created.
        CurDisplayListMinIndex = CurDisplayListMinIndex - addCnt;
        CurListMinIndex = (CurListMinIndex <= CurDisplayListMinIndex) ? CurListMinIndex : CurDisplayListMinIndex;

        if (isSorted == true)
        {
            GridSortReposition();
        }
        else
        {
            grid.Reposition();
        }
        
        // Scrolls past the re-added rows. For 16 rows added to window 0..19 with a clip of 400 and
        // a cell of 100, 1600 / (2000 - 400) = 1.0, which shows the rows that were on screen
        // before. The row count here uses integer division.
        scrollBar.value = (cellSize * addCnt / grid.maxPerLine) / (((CurDisplayListMaxIndex - CurDisplayListMinIndex + 1) / grid.maxPerLine) * cellSize - clippingHeight);

        BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// When grid.sorting is not None, places every child in name order, wrapping after maxPerLine
    /// items and keeping each child's z. It then refreshes the scroll view's scrollbars and calls
    /// grid.Reposition().
    /// </summary>
    public void GridSortReposition()
    {
        Transform myTrans = grid.transform;
        int x = 0;
        int y = 0;

        if (grid.sorting != UIGrid.Sorting.None)
        {
            List<Transform> list = new List<Transform>();

            for (int i = 0; i < myTrans.childCount; ++i)
            {
                Transform t = myTrans.GetChild(i);
                // Unity's bool conversion on a Transform skips children that have already been
                // destroyed.
                if (t)
                {
                    list.Add(t);
                }
            }

            list.Sort(UIGrid.SortByName);

            for (int i = 0, imax = list.Count; i < imax; ++i)
            {
                Transform t = list[i];
                float z = t.localPosition.z;
                t.localPosition = (grid.arrangement == UIGrid.Arrangement.Horizontal) ?
                    new Vector3(grid.cellWidth * x, -grid.cellHeight * y, z) :
                    new Vector3(grid.cellWidth * y, -grid.cellHeight * x, z);

                // When maxPerLine is 0, the line never wraps and every item stays on one line.
                if (++x >= grid.maxPerLine && grid.maxPerLine > 0)
                {
                    x = 0;
                    ++y;
                }
            }
        }

        // If it has a scroll view, it needs to be updated.
        UIScrollView list_sv = NGUITools.FindInParents<UIScrollView>(grid.gameObject);
        if (list_sv != null) list_sv.UpdateScrollbars(true);

        grid.Reposition();
    }
    
    /// <summary>
    /// Full rebuild for a list of _totalCount items, starting at nPos. When isRemainScroll is true,
    /// the current scrollbar value is left as it is.
    /// </summary>
    public void Reposition(int _totalCount, int nPos = 0, bool isRemainScroll = false)
    {
        InitValue();

        if (isRemainScroll == false)
        {
            scrollBar.value = 0.0f;
        }

        CurDisplayListMaxIndex = 0;
        CurDisplayListMinIndex = 0;
        listCount = _totalCount;

        if (grid == null)
        {
            return;
        }

        // On the first build nothing is tracked yet, so any children already under the grid are
        // destroyed.
        if (m_ItemDic.Count == 0)
        {
            for (int i = 0; i < grid.transform.childCount; ++i)
            {
                if (grid.transform.GetChild(i).gameObject != null)
                {
                    Destroy(grid.transform.GetChild(i).gameObject);
                }
            }
        }

        // Destroy only takes effect later in the frame, so children are detached first to keep old
        // items out of the grid's layout below. The dictionary loop also destroys hidden items
        // that are already detached.
        grid.transform.DetachChildren();
        foreach (GameObject obj in m_ItemDic.Values)
        {
            if (obj != null)
            {
                Destroy(obj);
            }
        }

        m_ItemDic.Clear();
        // Both calls are costly, and UnloadUnusedAssets runs asynchronously, which makes
        // Reposition a heavy operation.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        // An nPos outside 1..listCount-1 falls back to 0.
        if (nPos <= 0 || nPos >= listCount)
        {
            nPos = 0;
        }

        // Centres the window on nPos. With displayMaxCount 20, nPos 30 and 100 items, min = 20,
        // nAddPrevIdx = 11 and max = 50 - 11 = 39, giving 20..39. With nPos 5, the window is
        // 0..19.
        int nMinIdx = nPos - displayMaxCount / 2;
        CurDisplayListMinIndex = (nMinIdx >= 0) ? nMinIdx : 0;

        int nAddPrevIdx = nPos - CurDisplayListMinIndex + 1;

        int nMaxIdx = (nPos + displayMaxCount) - nAddPrevIdx;
        CurDisplayListMaxIndex = (nMaxIdx < listCount) ? nMaxIdx : listCount - 1;

        CurListMaxIndex = CurDisplayListMaxIndex;
        CurListMinIndex = CurDisplayListMinIndex;

        for (int i = CurDisplayListMinIndex; i <= CurDisplayListMaxIndex; ++i)
        {
            GameObject obj = (GameObject)Instantiate(listItemPrefab);
            obj.name = string.Format("{0:D5}", i);
            obj.transform.parent = grid.transform;
            obj.transform.localPosition = new Vector3(0, 0, -1);
            obj.transform.localScale = new Vector3(1, 1, 1);
            m_ItemDic.Add(i, obj);

            SetListItem(i, obj);
        }

        grid.Reposition();

        BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);

        // Stores a value that puts nPos's row at the top. Update applies it on its first run. For
        // nPos 30, min 20, one per line, a cell of 100 and a clip of 400, nAdd = 11 and the value
        // is 1000 / (2000 - 400) = 0.625.
        if (nPos > 0 && nPos < listCount)
        {
            int nAdd = (nPos - CurDisplayListMinIndex) / grid.maxPerLine + 1;
            fUpdateScrollValue = (cellSize * (nAdd - 1)) / ((Mathf.CeilToInt((CurDisplayListMaxIndex - CurDisplayListMinIndex + 1) / (float)grid.maxPerLine) * cellSize) - clippingHeight);

            if (fUpdateScrollValue == 0.0f)
            {
                fUpdateScrollValue = 0.0001f;
            }
            isInitScrollValueUpdate = false;
        }
        else if (isRemainScroll == false)
        {
            fUpdateScrollValue = 0.0f;
            isInitScrollValueUpdate = false;
        }

        isInit = true;
    }

    /// <summary>
    /// Hook for subclasses. It is called only when an item object is first instantiated for index
    /// idx, never when a cached item is reattached.
    /// </summary>
    protected virtual void SetListItem(int idx, GameObject listObj)
    {
    }   

    /// <summary>
    /// Calls LoadMoreList repeatedly until idx sits at least one clip above the end of the window,
    /// then scrolls to it. It stops at 1.0 once the last item is in the window, and does nothing if
    /// idx is before the window. This formula counts items rather than rows and adds
    /// scrollCompensation to the scrollable length.
    /// </summary>
    private void GoToPosition(int idx)
    {
        if (idx < 0 || idx >= listCount)
        {
            return;
        }

        while (true)
        {
            if (idx <= CurDisplayListMaxIndex - countPerClipping + 1 && idx >= CurDisplayListMinIndex)
            {
                int nAdd = idx - CurDisplayListMinIndex + 1;
                float fScrollValue = (cellSize * (nAdd - 1)) / (((CurDisplayListMaxIndex - CurDisplayListMinIndex + 1) * cellSize) - clippingHeight + scrollCompensation);

                if (fScrollValue == 0.0f)
                {
                    scrollBar.value = 0.0001f;
                }
                else
                {
                    scrollBar.value = fScrollValue;
                }

                break;
            }
            else if(idx > CurDisplayListMaxIndex - countPerClipping + 1)
            {
                if (CurDisplayListMaxIndex == listCount - 1)
                {
                    scrollBar.value = 1.00f;
                     break;
                }
                LoadMoreList();
            }
            else
            {
                break;
            }                
        }
    }

    /// <summary>
    /// Hook called when the scroll reaches the end, all items are shown and isMoreLoad is set.
    /// LoadMoreList(listTotalCount) can then take the new total.
    /// </summary>
    protected virtual void MoreLoad()
    {
    }
}
