/*
 * Builds the bot-data list for a stage step, with one SaveStageBotDataInfo per map in the step's
 * map list and its order set to the map's position. It resizes wrapContent's children to the same
 * count, either by destroying extras from the end or by instantiating copies of the prefab, and
 * then hands the list to wrapContent.UpdateList. SaveBotInfoList returns wrapContent's list as is.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Shared;

public class SavePlayDataBox : MonoBehaviour
{
	public BotInfoDescItem pfBotInfoDescItem;
	
	public UIWrapContent_SaveBotDesc wrapContent;
	private int itemCount = 0;
	
	public void SetStepIndex(int stepIndex)
	{
		Shared.StageStepInfo stepInfo = Shared.Global_StageTable.Instance.GetStepInfo(stepIndex);
		// For an unknown step, the existing list and children are left unchanged.
		if(stepInfo == null)
			return;
		
		List<Shared.SaveStageBotDataInfo> list_data = new List<SaveStageBotDataInfo>();
		for(int i=0; i<stepInfo.map.Count; ++i)
		{
			Shared.SaveStageBotDataInfo item = new Shared.SaveStageBotDataInfo();
			item.mapIndex = stepInfo.map[i];
			item.order = i;
			list_data.Add(item);
		}
		
		itemCount = list_data.Count;
		
		if(wrapContent.GetChildren().Count() > itemCount	)
		{			
			// Destroys from the last index downward, then RemoveRange drops those entries so the
			// child list's count matches itemCount. With 5 children and 3 maps, indices 4 and 3
			// are destroyed and range (3,2) is removed.
			for(int i = wrapContent.GetChildren().Count-1; i >= itemCount; --i)
			{
				GameObject.DestroyImmediate(wrapContent.GetChildren()[i].gameObject);
			}			
			wrapContent.GetChildren().RemoveRange(itemCount, wrapContent.GetChildren().Count-itemCount);
		}
			
		for (int i = wrapContent.GetChildren().Count; i < itemCount; ++i)
		{
			// Each new item is parented under wrapContent with zero local position and unit scale.
			BotInfoDescItem itemGo = (BotInfoDescItem)Instantiate(pfBotInfoDescItem);
			itemGo.transform.parent = wrapContent.transform;
			itemGo.transform.localPosition = Vector3.zero;
			itemGo.transform.localScale = Vector3.one;
		}

		wrapContent.UpdateList (list_data);
	}
	
	public List<Shared.SaveStageBotDataInfo> SaveBotInfoList
	{
		get
		{
			return	wrapContent.SaveBotInfoList;
		}
	}
}
