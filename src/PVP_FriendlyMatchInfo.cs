/*
 * Shows the friendly-match streak panel: a title sprite and effect chosen by the recover flag,
 * total-win and prize labels, and a recycled list of match records. SetData fills all of it and
 * hands the records to the wrap content, whose callback scrolls the list once it is laid out.
 * InfoInitialize empties the panel, Recover trims the kept record list, and GetMatchStreakItem
 * finds a displayed row by its index.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class PVP_FriendlyMatchInfo : MonoBehaviour
{
	public UISprite sprite_StreakTitle;
	public UILabel label_Streak;
	public UILabel label_StreakPrize;
	public GameObject titleEffectObj;
	public GameObject EmptyDescObj;
	public PVP_MatchStreakItem streakItem;
	public UIWrapContent_MatchStreak wrapContentMatchStreak;
	
	private int curMatchWinGame = 0;
	private List<GARVEDEX.FriendlyMatchRecord> matchRecordList = new List<GARVEDEX.FriendlyMatchRecord>();
	
	private readonly string[] titleImageTexts = new string[]
	{
	};
	
	void Awake()
	{	
		// Hidden until SetData supplies records.
		wrapContentMatchStreak.gameObject.SetActive(false);
	}

	void Update() 
	{
	
	}
	
	public void SetData(bool recover, int curWinGame, int rewardItemIndex, int rewardItemQty, int recoverTrophyCount, bool freeRecover, List<GARVEDEX.FriendlyMatchRecord> friendlyMatchRecord)
	{
		if(recover)
		{
			titleEffectObj.SetActive(false);
			sprite_StreakTitle.spriteName = "fm_02";
		}
		else
		{
			titleEffectObj.SetActive(true);
			sprite_StreakTitle.spriteName = "fm_01";
		}
		
		label_Streak.text = string.Format(Localization.Get("PVP_FRIENDLY_MATCH_TOTAL_WIN"), curWinGame);
		label_StreakPrize.text = string.Format("x {0:n0}", rewardItemQty);

		// Stored by reference, so Recover's removal also changes the list the caller passed in.
		matchRecordList = friendlyMatchRecord;
		int recordCount = matchRecordList.Count;
		
		if(recordCount == 0)
			EmptyDescObj.SetActive(true);
		else
			EmptyDescObj.SetActive(false);
		
		wrapContentMatchStreak.gameObject.SetActive(true);
		wrapContentMatchStreak.UpdateList(friendlyMatchRecord, () => 
		{
			if(recordCount >= 5)
			{
				// With 5 records the target is 145 * 5 - 650 = 75, and with 10 it is 800. Lists
				// shorter than 5 rows do not scroll.
				float destination = 145f * recordCount - 650;
		        PVP_FriendlyMatch.instance.streakScrollView.AutoScroll(-1450f, -destination);    
			}
		});
	}
	
	public void InfoInitialize()
	{
		matchRecordList.Clear();
		wrapContentMatchStreak.UpdateList(matchRecordList, null);
		
		label_Streak.text = string.Format(Localization.Get("PVP_FRIENDLY_MATCH_TOTAL_WIN"), 0);
		label_StreakPrize.text = string.Format("x {0}", 0);
		EmptyDescObj.SetActive(true);
	}
	
	public List<GARVEDEX.FriendlyMatchRecord> Recover()
	{
		List<GARVEDEX.FriendlyMatchRecord> infoList = null;
		
		if(matchRecordList.Count > 0)
		{
			// Drops the last record and returns a copy of the rest. An empty list returns null and
			// is left as it is.
			matchRecordList.RemoveAt(matchRecordList.Count - 1);
			infoList = new List<GARVEDEX.FriendlyMatchRecord>(matchRecordList);
		}
		
		return infoList;
	}
	
	public PVP_MatchStreakItem GetMatchStreakItem(int index)
	{
		// Linear search over the current children. It returns null if no row carries that index.
		for(int i = 0; i < wrapContentMatchStreak.GetChildren().Count; i++)
		{
			PVP_MatchStreakItem item = wrapContentMatchStreak.GetChildren()[i].gameObject.GetComponent<PVP_MatchStreakItem>();
			
			if(item != null)
			{
				if(item.itemIndex == index)
					return item;
			}
		}
		
		return null;
	}
}
