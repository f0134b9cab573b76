/*
 * Shows friendly match rank rows in a wrapping list. Each visible PVP_WinningRankingItem gets
 * rank, country, nickname, wins, games played and score from the entry at the absolute real index.
 */
using UnityEngine;

using System.Collections.Generic;

using Shared;

public class UIWrapContent_WinningRank : UIWrapContent 
{
	public bool test = false; // 개발용
	public int check = 0;

	List<Global_FriendlyMatchRankData> rankDataList = new List<Global_FriendlyMatchRankData>();
	
	void Awake()
	{
		this.onInitializeItem = SetListItem;
	}

	public virtual void UpdateList(List<Global_FriendlyMatchRankData> list)
	{
		if(list != null)
		{
			rankDataList = list;
		}

		// With 4 entries real indices run -4..0; Abs(-4) is 4, past the end, so SetListItem hides
		// that child.
		this.minIndex = -rankDataList.Count;
		this.maxIndex = 0;

		Reset(true);
	}

	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int itemIndex = Mathf.Abs(realIndex);

		if(itemIndex < 0 || itemIndex >= rankDataList.Count)
		{
			go.SetActive(false);
			return;
		}

		go.SetActive(true);
		PVP_WinningRankingItem slot = go.GetComponent<PVP_WinningRankingItem>();

		if(slot == null)
		{
			return;
		}

		Global_FriendlyMatchRankData data = rankDataList[itemIndex];

		slot.SetData(data.rank, data.countryCode, data.nickName , data.curWin, data.totalPlayNum, data.score);
	}
}
