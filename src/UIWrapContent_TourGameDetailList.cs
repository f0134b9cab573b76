/*
 * Fills a wrapping scroll list with tour rank rows. UpdateInfosList stores the data and calls
 * Reset, and UIWrapContent then calls SetListItem through onInitializeItem for each visible child.
 * Selection is kept as a user code rather than a slot, so the highlight follows the right row as
 * slots are reused.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class UIWrapContent_TourGameDetailList : UIWrapContent
{
	public bool IsRewardPopup = false;

	// 각 항목을 선택 시 알려줌
	public System.Action<Slot_TourGameDetail> OnSelectedAction = null;

	int targetTourIndex = 0;
	int targetTourParticipants = 0;

	/// <summary>
	/// Reset to -1 on every update, and compared with each row's user_code when the row is filled.
	/// </summary>
	int selectedUserCode = -1;

	List<Global_TourRankData> infosList = new List<Global_TourRankData>();

	void Awake()
	{
		this.onInitializeItem = SetListItem;
	}

	public virtual void UpdateInfosList(List<Global_TourRankData> newList, int tourIndex = 0, int tourParticipants = 0)
	{
		// A null list keeps the previous data, but the index range and selection are still reset.
		if(newList != null)
		{
			this.infosList = newList;
		}

		targetTourIndex = tourIndex;
		targetTourParticipants = tourParticipants;

		selectedUserCode = -1;

		// Rows run toward negative indices. With 5 entries minIndex is -4, and SetListItem maps
		// realIndex -4..0 to list positions 4..0 through Mathf.Abs.
		this.minIndex = -(this.infosList.Count - 1);
		this.maxIndex = 0;

		Reset(true);
	}

	// 선택된 유저 순위 정보를 보관
	public void SelectedSlot(GameObject slotObj)
	{
		Slot_TourGameDetail detailSlot = slotObj.GetComponent<Slot_TourGameDetail>();

		if(detailSlot != null)
		{
			SelectedSlot(detailSlot);
		}
	}

	public void SelectedSlot(Slot_TourGameDetail detailSlot)
	{
		Global_TourRankData sortedData = detailSlot.GetRankData();

		selectedUserCode = sortedData.user_code;

		if(OnSelectedAction != null)
		{
			OnSelectedAction(detailSlot);
		}

		// Turns the highlight off on every other child; the chosen slot's status is not changed
		// here.
		for(int i = 0; i < this.mChildren.Count; ++i)
		{
			Transform oneItem = this.mChildren[i];
			GameObject oneObj = oneItem.gameObject;

			if(oneObj != null)
			{
				Slot_TourGameDetail oneSlot = oneObj.GetComponent<Slot_TourGameDetail>();
				
				if(oneSlot != null && oneSlot != detailSlot)
				{
					oneSlot.SetStatus(false);
				}
			}
		}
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
		Slot_TourGameDetail slot = go.GetComponent<Slot_TourGameDetail>();

		if(slot == null)
		{
			return;
		}

		Global_TourRankData info = infosList[itemIndex];

		// Tour index and participant count go to the slot only in a reward popup with a positive
		// tour index; otherwise -1 and 0 are passed.
		if((IsRewardPopup == true) && (targetTourIndex > 0))
		{
			slot.SetInfo(info, true, targetTourIndex, targetTourParticipants);
		}
		else
		{
			slot.SetInfo(info, false, -1, 0);
		}

		// Set again on every fill, because a recycled slot may still carry the last row's
		// highlight.
		if(info.user_code == selectedUserCode)
		{
			slot.SetStatus(true);
		}
		else
		{
			slot.SetStatus(false);
		}
	}
}
