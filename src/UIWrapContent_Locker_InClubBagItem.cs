/*
 * Shows club bag item seqs in a wrapping list where each row slot takes cellPerItem seqs.
 * UpdateSeqsList copies the seqs, stores the per-row count and the bag seq, sets the row range and
 * calls Reset(true). SetListItem then passes each visible row's seqs to Slot_InClubBagItem,
 * padding the last row with -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Shared;

public class UIWrapContent_Locker_InClubBagItem : UIWrapContent
{
    protected List<long> itemSeqsList = new List<long>();

    int cellPerItem = 1;
    long m_clubBagSeq = -1;

    new void Start()
    {
        onInitializeItem = SetListItem;
        base.Start();
    }

    /// <summary>
    /// itemCount is used as a divisor, so it must be non-zero.
    /// </summary>
    public void UpdateSeqsList(List<long> seqsList, int itemCount, long clubBagSeq = -1)
    {
        itemSeqsList.Clear();
        itemSeqsList.AddRange(seqsList);
        cellPerItem = itemCount;
        m_clubBagSeq = clubBagSeq;
        // With 5 seqs at 2 per row, 5 / 2 = 2 gives minIndex -2, which covers rows 0 through 2.
        minIndex = -(itemSeqsList.Count / cellPerItem);
        maxIndex = 0;

        Reset(true);
    }

    protected virtual void SetListItem(GameObject go, int wrapIndex, int realIndex)
    {
        int index = Math.Abs(realIndex);
        // A row number above Count / cellPerItem, or an empty list, turns that row's object off.
        if (index < 0 || index >= ((itemSeqsList.Count / cellPerItem) + 1) || itemSeqsList.Count == 0)
        {
            go.SetActive(false);
            return;
        }
        go.SetActive(true);

        Slot_InClubBagItem clubBypassRequestItem = go.GetComponent<Slot_InClubBagItem>();
        if (null == clubBypassRequestItem)
            return;

        List<long> tempList = new List<long>();
        // Positions past the list end get -1, so for example row 2 of 5 seqs at 2 per row passes
        // [fifth seq, -1], and InitSlot always receives cellPerItem entries.
        for (int itemCnt = 0; itemCnt < cellPerItem; ++itemCnt)
        {
            long tempItemSeq = -1;
            int tempIndex = (cellPerItem * index) + itemCnt;
            if (tempIndex < itemSeqsList.Count)
                tempItemSeq = itemSeqsList[(cellPerItem * index) + itemCnt];

            tempList.Add(tempItemSeq);
        }
        clubBypassRequestItem.InitSlot(tempList, m_clubBagSeq);
    }
}
