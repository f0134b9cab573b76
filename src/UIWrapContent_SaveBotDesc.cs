/*
 * Wrap list that shows one BotInfoDescItem for each saved stage bot entry and reads edited values
 * back. UpdateList sets the data and the index range, SetListItem fills a row, and SaveBotInfoList
 * rebuilds the entries from the child items.
 */
using System.Collections.Generic;
using Shared;
using UnityEngine;

public class UIWrapContent_SaveBotDesc : UIWrapContent
{
    private List<SaveStageBotDataInfo> botDatas = new List<SaveStageBotDataInfo>();

    private void Awake()
    {
        onInitializeItem = SetListItem;
    }
	
	public virtual void UpdateList(List<SaveStageBotDataInfo> list)
    {
        // A null list keeps the previous data and only resets the range.
        if(list != null)
        {
            botDatas = list;
        }

        // Indices run from 0 down to -(Count-1), so SetListItem takes the absolute value. With 3
        // entries, realIndex 0, -1 and -2 map to entries 0, 1 and 2.
        minIndex = -(botDatas.Count - 1);
        maxIndex = 0;

        Reset(false);
        Reset(true);
    }

    private void SetListItem(GameObject go, int wrapIndex, int realIndex)
    {
        int index = Mathf.Abs(realIndex);

        if (index < 0 || index >= botDatas.Count)
        {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);

        BotInfoDescItem item = go.GetComponent<BotInfoDescItem>();
        if(item == null)
        {
            return;
        }

        SaveStageBotDataInfo data = botDatas[index];
        item.SetData(data.order, data.mapIndex);
    }

    public List<SaveStageBotDataInfo> SaveBotInfoList
    {
        get
        {
            BotInfoDescItem[] items = GetComponentsInChildren<BotInfoDescItem>();
            // Child items are paired with entries by position, and a count mismatch returns null.
            if(items == null || items.Length != botDatas.Count)
            {
                return null;
            }

            for(int i = 0; i < botDatas.Count; ++i)
            {
                SaveStageBotDataInfo change_data;
                change_data = new SaveStageBotDataInfo();

                change_data.mapIndex = botDatas[i].mapIndex;
                change_data.order = botDatas[i].order;
                change_data.seq = items[i].BotSeq;
                change_data.caption = items[i].BotDesc;

                // A seq of -1 returns null, but the entries before it have already been replaced
                // by then.
                if(change_data.seq == -1)
                {
                    return null;
                }

                botDatas[i] = change_data;
            }

            return botDatas;
        }
    }
}
