/*
 * Binds accepted friends to a recycled wrap list shown through Slot_FriendList rows.
 * UpdateSeqsList keeps the given list, re-enables scrolling, sets minIndex and maxIndex from its
 * count, resets, and disables scrolling again when all items fit the clip region.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWrapContent_FriendDetail : UIWrapContent
{
	protected List<Shared.FriendInfoAccepted> friendInfosList = new List<Shared.FriendInfoAccepted>();
	
    void Awake()
    {
        // Registered in Awake so the base's item callback fills cells from this list.
        base.onInitializeItem = this.SetListItem;
    }

    public virtual void UpdateSeqsList(List<Shared.FriendInfoAccepted> infosList)
    {
		friendInfosList = infosList;
		
		GameObject go = base.gameObject.transform.parent.gameObject;
		
		UIScrollView mScroll = go.GetComponent<UIScrollView>();
		
		mScroll.enabled = true;
		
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
        // An index past the list, such as realIndex -5 with 5 friends, hides the cell; a cell
        // without a Slot_FriendList stays active but unchanged.
        if ((dataIndex < 0) || (dataIndex >= friendInfosList.Count)) {
            go.SetActive(false);
        }
        else {
            go.SetActive(true);
            Slot_FriendList slot = go.GetComponent<Slot_FriendList>();
            if (slot == null) {
                return;
            }
            slot.SetCellInfoFromSeq(friendInfosList[dataIndex]);
        }
    }
}
