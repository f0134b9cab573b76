/*
 * Wrap content for battle records laid out in the negative index direction. Each item shows the
 * record at the absolute real index and is hidden when that index is outside the list.
 */
using UnityEngine;
using System.Collections.Generic;
using GARVEDEX;
using Shared;

public class UIWrapContent_PVPResults : UIWrapContent {
	PVP_Popup_ViewResult parent;

	List<Global_BattleRecord> resultList = new List<Global_BattleRecord>();

	public UIWrapContent_PVPResults()
	{
	}
	
	void Awake ()
	{
		onInitializeItem = SetListItem;
	}

	public void SetParent(PVP_Popup_ViewResult viewResult)
	{
		parent = viewResult;
	}

	public virtual void UpdateInfosList(List<Global_BattleRecord> newList)
	{
		resultList = newList;
		// With 5 records the indices run from -4 to 0, and their absolute values select records 4
		// down to 0.
		minIndex = -(resultList.Count - 1);
		maxIndex = 0;
		Reset(needRepositionContainer: true);
	}
	
	void SetListItem( GameObject go, int wrapIndex, int realIndex )
	{
		// The absolute value maps the negative real indices onto list positions.
		int realInfoIndex = Mathf.Abs(realIndex);
		
		if( realInfoIndex < 0 || realInfoIndex >= this.resultList.Count )
		{
			go.SetActive(false);
			return;
		}
		
		go.SetActive(true);
		
		var script = go.GetComponent<PVP_ResultListItem>();

		if( script == null ) return;
		
		script.SetData( resultList[realInfoIndex] );
	}
}
