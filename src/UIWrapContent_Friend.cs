/*
 * Feeds friend info into a recycled NGUI wrap list: UpdateSeqsList sets the index range from the
 * list length, resets the content and turns scrolling off when every item fits, and SetListItem
 * fills each reused cell.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIWrapContent_Friend : UIWrapContent
{
    //워핑 처리를 위해서
	protected List<Shared.FriendInfoBase> friendInfosList = new List<Shared.FriendInfoBase>();
	
    void Awake()
	{
		base.onInitializeItem = this.SetListItem;
	}
	
    public virtual void UpdateSeqsList(List<Shared.FriendInfoBase> infosList) 
    {
		friendInfosList = infosList;
		
		GameObject go = base.gameObject.transform.parent.gameObject;
		
		UIScrollView mScroll = go.GetComponent<UIScrollView>();
		
		mScroll.enabled = true;
		
        // Vertical lists use negative indices, and SetListItem takes Abs(realIndex): with 5
        // friends, realIndex -3 shows item 3, and -5 is past the end and hides its cell.
        if (mScroll.movement == UIScrollView.Movement.Horizontal)
        {
            this.minIndex = -0;
            this.maxIndex = friendInfosList.Count;
        }
        else
        {
            this.minIndex = -friendInfosList.Count;
            this.maxIndex = -0;
        }
		
		this.Reset();
		
		UIPanel mPanel = go.GetComponent<UIPanel>();
		
		int wrapCnt = 1;
		
		if (mScroll.movement == UIScrollView.Movement.Horizontal)
		{
			wrapCnt = Mathf.FloorToInt(mPanel.finalClipRegion.z / base.itemSize);
		}
		else
		{
			// Visible rows equal the clip height divided by the item size; for example 400 / 100
			// gives 4, so 4 or fewer friends disable scrolling.
			wrapCnt = Mathf.FloorToInt(mPanel.finalClipRegion.w / base.itemSize);
		}
		
		//윈도우 창(Wrap갯수, item's Count = 0 )
		if(friendInfosList.Count <= wrapCnt)
		{
			mScroll.enabled = false;
		}
		
    }

    protected virtual void SetListItem(GameObject go, int wrapIndex, int realIndex) {
        int dataIndex = Mathf.Abs(realIndex);
        if ((dataIndex < 0) || (dataIndex >= friendInfosList.Count)) {
            go.SetActive(false);
        }
        else {
            go.SetActive(true);
            Slot_FriendBase slot = go.GetComponent<Slot_FriendBase>();
            if (slot == null) {
                return;
            }
            slot.SetCellInfoFromSeq(friendInfosList[dataIndex]);
        }
    }
}
