/*
 * Wrap content for friendly match records, with indices from 0 to the record count. Each item
 * shows the record at the absolute real index, with an outcome taken from curWin and a draw flag
 * that depends on the next record.
 */
using UnityEngine;
using System.Collections.Generic;
using GARVEDEX;

public class UIWrapContent_MatchStreak : UIWrapContent
{
	public List<FriendlyMatchRecord> recordList = new List<FriendlyMatchRecord>();

	void Awake ()
	{
		onInitializeItem = SetListItem;
	}
	
	public virtual void UpdateList(List<FriendlyMatchRecord> list, System.Action onComplete)
	{
		// A null list keeps the previous records.
		if (list != null) recordList = list;

		minIndex = 0;
		// maxIndex equals the count, one past the last record; an item at that index is hidden by
		// the bounds check in SetListItem.
		maxIndex = recordList.Count;	
		Reset(needRepositionContainer: true);

		if (onComplete != null) onComplete();
	}
	
	void SetListItem( GameObject go, int wrapIndex, int realIndex )
	{
		int realInfoIndex = Mathf.Abs(realIndex);
		
		if( realInfoIndex < 0 || realInfoIndex >= this.recordList.Count )
		{
			go.SetActive(false);
			return;
		}
		
		go.SetActive(true);
		var script = go.GetComponent<PVP_MatchStreakItem>();
		
		if( script == null ) return;

		FriendlyMatchRecord record = this.recordList[realInfoIndex];

		eMatchOutcome outcome = eMatchOutcome.HOLD;
		// curWin above 0 is a win, 0 is hold and -1 is a loss; any other negative value keeps the
		// HOLD default, so -2 gives HOLD.
		if( record.curWin > 0 ) outcome = eMatchOutcome.WIN;
		else if (record.curWin == 0 ) outcome = eMatchOutcome.HOLD;
		else if (record.curWin == -1 ) outcome = eMatchOutcome.LOSE;
		
		bool isDraw = false;
		// The draw flag compares with the following record; for example, curWin 0 here and 2 next
		// gives isDraw true, while a -1 in either gives false.
		int preIndex = realInfoIndex + 1;
		if (preIndex < recordList.Count)
		{
			if (recordList[preIndex].curWin >= 0 && record.curWin >= 0)
			{
				isDraw = true;
			}
		}
		script.SetData( realInfoIndex, record.curWin > 0, outcome, record.curWin, record.gameOrder, record.resultGrade, isDraw );
	}
}
