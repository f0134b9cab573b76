/*
 * Shows one cell per long sequence value in a wrapped scroll list whose parent object holds the
 * UIScrollView and UIPanel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWrapContent_Locker : UIWrapContent 
{
	protected List<long>  itemSeqsList = new List<long>();


	// Use this for initialization
	void Awake () 
	{
		onInitializeItem = SetListItem;
	}
	
	public virtual void UpdateSeqsList(List<long> seqsList)
	{
		itemSeqsList = seqsList;
		
		GameObject scrollView = gameObject.transform.parent.gameObject;
		UIScrollView	tScrollView = scrollView.GetComponent<UIScrollView>();
		tScrollView.enabled = true;
		
		// Horizontal lists count realIndex up from 0, and vertical ones count down to -(Count-1).
		// SetListItem takes the absolute value, so both map to list positions 0 to Count-1.
		if(tScrollView.movement == UIScrollView.Movement.Horizontal)
		{
			minIndex = 0;
			maxIndex = itemSeqsList.Count -1;
		}
		else
		{
			minIndex = -(itemSeqsList.Count - 1);
			maxIndex = 0;
		}
		
		Reset();
		
		UIPanel	scrollViewPanel = scrollView.GetComponent<UIPanel>();
		int fitItemCount = 1;
		if(tScrollView.movement == UIScrollView.Movement.Horizontal)
		{			
			// Scrolling is turned off when every item fits in the clip area. A 400-unit clip with
			// itemSize 100 fits 4, so 4 or fewer items don't scroll.
			fitItemCount     = Mathf.FloorToInt(scrollViewPanel.finalClipRegion.z / itemSize );
		}
		else
		{
			fitItemCount     = Mathf.FloorToInt(scrollViewPanel.finalClipRegion.w / itemSize );
		}
		
		if(itemSeqsList.Count <= fitItemCount)
		{
			tScrollView.enabled = false;
		}
	}

	protected virtual void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int actualIndex = Mathf.Abs(realIndex);
		if( actualIndex < 0 || actualIndex >= itemSeqsList.Count )
		{	
			go.SetActive(false);
			return;	
		}
		else
		{
			go.SetActive(true);
		}
		
		UIWrapContentCell_Locker unitCell = go.GetComponent<UIWrapContentCell_Locker>();
		if(unitCell == null)
		{return;}
		
		unitCell.SetCellInfoFromSeq(itemSeqsList[actualIndex]);
	}
}
