/*
 * Binds ranking rows to an NGUI UIWrapContent. UpdateList keeps the old list when given null, sets
 * the range -(Count-1)..0 and resets. SetListItem uses Abs(realIndex) to pick a row, passes its
 * rank, country code, nickname and value to the cell's RankingItem, and hides cells past the end.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class UIWrapContent_Ranking : UIWrapContent {

	List<Global_RankData> rankDataList = new List<Global_RankData>();

	// Use this for initialization
	void Awake () 
	{
		//
		// UIWrapContent
		//
		onInitializeItem = SetListItem;
	}

	public virtual void UpdateList( List<Global_RankData> list)
	{
		if( list != null )
		{
			rankDataList = list;
		}
		minIndex = -(rankDataList.Count - 1);
		maxIndex = 0;
		Reset(false);
		Reset(true);
	}

	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		//
		// UIWrapContent
		//
		int index = Mathf.Abs(realIndex);
		if (index < 0 || index >= rankDataList.Count) 
		{
			go.SetActive(false);
			return;
		}
		go.SetActive(true);
				
		RankingItem rankingItem = go.GetComponent<RankingItem>();
		if (rankingItem == null) { return; }

		Global_RankData data = rankDataList[index];
		rankingItem.SetData(data.rank, data.countryCdNme, data.nickName, data.rankValue);
	}
}
