/*
 * Binds bot stage data to an NGUI UIWrapContent and reads the chosen bot sequence numbers back
 * from its cells. UpdateList keeps the previous list when given null, sets the range -(Count-1)..0
 * and resets twice. SetListItem gives each visible cell its entry's order and map index.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class UIWrapContent_LoadBotSeq : UIWrapContent {

	List<LoadStageBotDataInfo> botDatas = new List<LoadStageBotDataInfo>();

	// Use this for initialization
	new void Start () 
	{
		base.Start();
		onInitializeItem = SetListItem;
	}

	public virtual void UpdateList( List<LoadStageBotDataInfo> list)
	{
		if( list != null )
		{
			botDatas = list;
		}
		minIndex = -(botDatas.Count - 1);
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
		if (index < 0 || index >= botDatas.Count) 
		{
			go.SetActive(false);
			return;
		}
		go.SetActive(true);
				
		BotInfoDescItem item = go.GetComponent<BotInfoDescItem>();
		if (item == null) { return; }

		LoadStageBotDataInfo info = botDatas[index];
		item.SetData(info.order, info.mapIndex);
	}

	/// <summary>
	/// Copies BotSeq from the child BotInfoDescItem components, in GetComponentsInChildren order,
	/// into the entries by index. Returns null when the counts differ or any seq is -1; entries
	/// before that point have already been overwritten.
	/// </summary>
	public List<LoadStageBotDataInfo> LoadBotInfoList
	{
		get
		{
			BotInfoDescItem[] bots = GetComponentsInChildren<BotInfoDescItem>();
			if( bots == null )
			{
				return null;
			}
			
			if( bots.Length != botDatas.Count )
			{
				return null;
			}

			for( int i = 0; i < botDatas.Count; i++ )
			{
				botDatas[i].seq = bots[i].BotSeq;
				if( botDatas[i].seq == -1 )
				{
					return null;
				}
			}
			return botDatas;
		}
	}
}
