/*
 * Groups tour ranking rewards into one row per ranking type, rank and range, and shows up to two
 * rewards from each group in a Slot_TourGameReward. Row i is the i-th key in the order the
 * dictionary enumerates its keys.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class UIWrapContent_TourGameRewardList : UIWrapContent
{
	/// <summary>
	/// Default struct equality compares all three fields, so rewards with the same type, rank and
	/// range share one key and one list.
	/// </summary>
	struct TourRankInfo
	{
		int ranking_type;
		int ranking;
		int ranking_range;
		
		public TourRankInfo(int r_type, int r, int r_range)
		{
			ranking_type = r_type;
			ranking = r;
			ranking_range = r_range;
		}
	}

	Dictionary<TourRankInfo, List<Global_TourRankingReward_Info>> sortedInfosDict = new Dictionary<TourRankInfo, List<Global_TourRankingReward_Info>>();

	void Awake()
	{
		this.onInitializeItem = SetListItem;
	}

	public virtual void UpdateInfosList(List<Global_TourRankingReward_Info> newList)
	{
		sortedInfosDict.Clear();

		for(int i = 0; i < newList.Count; ++i)
		{
			Global_TourRankingReward_Info info = newList[i];
			
			TourRankInfo rankInfo = new TourRankInfo(info.ranking_type, info.ranking, info.ranking_range);
			
			List<Global_TourRankingReward_Info> rankInfos = null;
			
			if(sortedInfosDict.TryGetValue(rankInfo, out rankInfos) == false)
			{
				rankInfos = new List<Global_TourRankingReward_Info>();
				rankInfos.Add(info);
				
				sortedInfosDict.Add(rankInfo, rankInfos);
			}
			else
			{
				rankInfos.Add(info);
			}
		}

		// One row per group: 3 groups give minIndex -2.
		this.minIndex = -(sortedInfosDict.Keys.Count - 1);
		this.maxIndex = 0;

		Reset(true);
	}

	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int itemIndex = Mathf.Abs(realIndex);
		
		if(itemIndex < 0 || itemIndex >= sortedInfosDict.Keys.Count)
		{
			go.SetActive(false);
			return;
		}
		
		go.SetActive(true);
		Slot_TourGameReward slot = go.GetComponent<Slot_TourGameReward>();
		
		if(slot == null)
		{
			return;
		}
		
		// The keys are copied into a list on every fill so they can be reached by position.
		List<TourRankInfo> keyList = new List<TourRankInfo>(sortedInfosDict.Keys);

		TourRankInfo curKey = keyList[itemIndex];

		List<Global_TourRankingReward_Info> info = sortedInfosDict[curKey];

		// Only the first two rewards of a group are shown; when the group has just one, the second
		// argument is null.
		if(info.Count > 1)
		{
			slot.SetInfo(info[0], info[1]);
		}
		else
		{
			slot.SetInfo(info[0], null);
		}
	}
}
