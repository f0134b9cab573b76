/*
 * Shows live tour entries in a wrapping list. UpdateInfosList stores the list and resets, and
 * SetListItem fills each visible Slot_TourGame from the entry at the absolute real index.
 */
using UnityEngine;
using System.Collections.Generic;

using Shared;

public class UIWrapContent_TourGameList : UIWrapContent 
{
	List<TourLiveInfo> infosList = new List<TourLiveInfo>();

	void Awake()
	{
		this.onInitializeItem = SetListItem;
	}

	public virtual void UpdateInfosList(List<TourLiveInfo> newList)
	{
		// newList is kept as given and must not be null, since its Count is read next.
		this.infosList = newList;

		this.minIndex = -(this.infosList.Count - 1);
		this.maxIndex = 0;

		Reset(true);
	}

	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int itemIndex = Mathf.Abs(realIndex);
		
		if(itemIndex < 0 || itemIndex >= infosList.Count)
		{
			go.SetActive(false);
			return;
		}
		
		go.SetActive(true);
		Slot_TourGame slot = go.GetComponent<Slot_TourGame>();
		
		if(slot == null)
		{
			return;
		}
		
		TourLiveInfo info = infosList[itemIndex];
		slot.SetInfo(info);
	}
}
