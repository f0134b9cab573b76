/*
 * Fills a wrapping list with one entry per map of a stage step, keeping the map's position as its
 * order, and matches the number of list items to the map count before passing the data to the wrap
 * content.
 */
using UnityEngine;
using Shared;
using System.Collections.Generic;
using System.Linq;

public class Popup_InputBotSeq : MonoBehaviour {

    public BotInfoDescItem pfBotInfoItem;//프리팹.
    public UIWrapContent_LoadBotSeq wrapContent;//wrapContent.여기에 넣어 정렬한다.

    private int itemCount;//한번에 나올 BotInfoItem수.

    public void SetStepIndex(int stepIndex)
    {
        StageStepInfo stepInfo = Global_StageTable.Instance.GetStepInfo(stepIndex);

        // An unknown step index leaves the list as it was.
        if(stepInfo == null)
            return;

        List<LoadStageBotDataInfo> loadBotInfoList = new List<LoadStageBotDataInfo>();

        for (int i = 0; i < stepInfo.map.Count; i++)
        {
            LoadStageBotDataInfo addInfo = new LoadStageBotDataInfo();
            addInfo.mapIndex = stepInfo.map[i];
            addInfo.order = i;

            loadBotInfoList.Add(addInfo);
        }

        itemCount = loadBotInfoList.Count;

        // Extra children are destroyed from the end and then removed from the child list; with 7
        // children and 4 maps, indexes 6 down to 4 are destroyed.
        if (wrapContent.GetChildren().Count() > itemCount)
        {
            for (int i = wrapContent.GetChildren().Count - 1; i >= itemCount; --i)
            {
                DestroyImmediate(wrapContent.GetChildren()[i].gameObject);
            }

            wrapContent.GetChildren().RemoveRange(itemCount, wrapContent.GetChildren().Count - itemCount);
        }

        for (int i = wrapContent.GetChildren().Count; i < itemCount; i++)
        {
            // Missing items are cloned from the prefab under the wrap content at its local origin
            // with unit scale.
            BotInfoDescItem inputBotSeqItem = (BotInfoDescItem)Instantiate(pfBotInfoItem);
            inputBotSeqItem.transform.parent = wrapContent.transform;
            inputBotSeqItem.transform.localPosition = Vector3.zero;
            inputBotSeqItem.transform.localScale = Vector3.one;
        }

       wrapContent.UpdateList(loadBotInfoList);
    }

    public List<LoadStageBotDataInfo> LoadBotInfoList
    {
        get { return wrapContent.LoadBotInfoList; }
    }

}
