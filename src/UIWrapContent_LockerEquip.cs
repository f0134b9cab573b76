/*
 * Sets the scroll range for a list that packs cellPerItem sequence values into each cell, and only
 * toggles which cells are active.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWrapContent_LockerEquip : UIWrapContent 
{
	protected List<long>  itemSeqsList = new List<long>();
	int cellPerItem = 1;
	
	long currentSelectedSeq = -1;

	// Use this for initialization
	void Awake () 
	{
		onInitializeItem = SetListItem;
	}
	
	public virtual void UpdateSeqsList(List<long> seqsList, int itemCountPerCell)
	{
        currentSelectedSeq = -1;
		itemSeqsList = seqsList;
		cellPerItem  = itemCountPerCell;

		// Rows run from 0 down to -(Count/cellPerItem): 10 items at 4 per cell give minIndex -2,
		// which is three rows. SetListItem hides cells past that row, and hides every cell when
		// the list is empty.
		minIndex = -(itemSeqsList.Count / cellPerItem );
		maxIndex = 0;

		// GetComponentInParent checks this object itself before its ancestors.
		UIScrollView	tScrollView = gameObject.GetComponentInParent<UIScrollView>();
		tScrollView.enabled = true;
		Reset();
		UIPanel	scrollViewPanel = gameObject.GetComponentInParent<UIPanel>();
		int fitItemCount = 1;
		if(tScrollView.movement == UIScrollView.Movement.Horizontal)
		{			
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

	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int actualIndex = Mathf.Abs(realIndex);
		if( actualIndex < 0 || actualIndex >= (itemSeqsList.Count/cellPerItem + 1) || itemSeqsList.Count==0)
		{	
			go.SetActive(false);
			return;	
		}
		else
		{
			go.SetActive(true);
		}
	}
}
