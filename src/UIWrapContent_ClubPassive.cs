/*
 * Scrolling list of one base club's passive options, each drawn by a Slot_PassiveList as active,
 * incoming or inactive. UpdateList takes a club instance and an optional extra plus level to
 * preview. It keeps the table options allowed by the club's level cap, sets the wrap index range
 * for the scroll direction, resets, and disables scrolling when everything fits. SetListItem works
 * out the club level (current plus preview) for each row and marks the first locked option that
 * follows an active one as incoming.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent_ClubPassive : UIWrapContent
{
    // Local variable.
    Shared.Global_BaseClubItemInstance targetInstance;

    int targetPlusLevel;

    List<Shared.Global_BaseClubPassiveOptionInfo> List_PassiveOptionInfos = new List<Shared.Global_BaseClubPassiveOptionInfo>();



    // Mono.
    void Awake()
    {
        // Set in Awake so it is in place before UIWrapContent's own Start lays out the children.
        onInitializeItem = SetListItem;
    }



    // Public method.
    public void UpdateList(Shared.Global_BaseClubItemInstance clubInstance, int plusLevel = 0)
    {
        targetInstance = clubInstance;
        targetPlusLevel = plusLevel;

        List_PassiveOptionInfos.Clear();
        List<Shared.Global_BaseClubPassiveOptionInfo> optionInfos = Shared.Global_BaseClubPassiveOptionTable.GetInfo(targetInstance.item_index);
        List<Shared.Global_BaseClubPassiveOptionInfo> tempInfos = new List<Shared.Global_BaseClubPassiveOptionInfo>();
        for (int i = 0; i < optionInfos.Count; ++i)
        {
            Shared.Global_BaseClubPassiveOptionInfo optionInfo = optionInfos[i];
            // The cap is the number of option codes times MAX_CLUB_ENCHANT_LV: 2 codes and a max
            // of 10 drop every option whose lowest level is above 20.
            if (optionInfo.club_lv_lowest > targetInstance.option_cd.Count*Shared.constants.MAX_CLUB_ENCHANT_LV)
                continue;
            tempInfos.Add(optionInfo);
        }
        List_PassiveOptionInfos.AddRange(tempInfos);

        GameObject parentObject = transform.parent.gameObject;
        UIScrollView scrollView = parentObject.GetComponent<UIScrollView>();
        scrollView.enabled = true;

        if (scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            minIndex = 0;
            maxIndex = (List_PassiveOptionInfos.Count - 1);
        }
        else
        {
            minIndex = -(List_PassiveOptionInfos.Count - 1);
            maxIndex = 0;
        }

        // Reset must follow the new index range so the recycled items are filled from the new
        // list.
        Reset(true);



        UIPanel panel = parentObject.GetComponent<UIPanel>();
        int maxShownItemCount = 1;
        if (scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            maxShownItemCount = Mathf.FloorToInt(panel.finalClipRegion.z / itemSize);
        }
        else
        {
            maxShownItemCount = Mathf.FloorToInt(panel.finalClipRegion.w / itemSize);
        }
        if (List_PassiveOptionInfos.Count <= maxShownItemCount)
        {
            scrollView.enabled = false;
        }
    }



    // Private method.
    Slot_PassiveList.ePassiveStatus GetPassiveStatus(int clubLevel, Shared.Global_BaseClubPassiveOptionInfo optionInfo)
    {
        Slot_PassiveList.ePassiveStatus status = Slot_PassiveList.ePassiveStatus.INACTIVE;
        // Levels above the range stay active: with lowest 5 and highest 10, any level from 5
        // upward is active and level 4 is inactive.
        if ((clubLevel >= optionInfo.club_lv_highest)
            || ((clubLevel >= optionInfo.club_lv_lowest)
            && (clubLevel <= optionInfo.club_lv_highest)))
        {
            status = Slot_PassiveList.ePassiveStatus.ACTIVE;
        }
        else
        {
            status = Slot_PassiveList.ePassiveStatus.INACTIVE;
        }

        return status;
    }



    // Event method.
    protected virtual void SetListItem(GameObject go, int wrapIndex, int realIndex)
    {
        int index = Mathf.Abs(realIndex);
        if (index < 0 || index >= List_PassiveOptionInfos.Count || List_PassiveOptionInfos.Count == 0)
        {
            go.SetActive(false);
            return;
        }
        // will show Item soon
        go.SetActive(true);

        // get Item Slot
        Slot_PassiveList slotScript = go.GetComponent<Slot_PassiveList>();
        if (null == slotScript)
            return;

        // set Item Data
        int clubLevel = targetInstance.GetLevel() + targetPlusLevel;
        Shared.Global_BaseClubPassiveOptionInfo optionInfo = List_PassiveOptionInfos[index];
        Slot_PassiveList.ePassiveStatus status = GetPassiveStatus(clubLevel, optionInfo);

        // The previous row is treated as the lower tier. For example, at level 7 with rows
        // starting at 5, 10 and 15, the first is active, the second is incoming, and the third
        // stays inactive because the row before it is not active.
        if ((Slot_PassiveList.ePassiveStatus.INACTIVE == status)
            && (index != 0))
        {
            int previousIndex = index - 1;
            Shared.Global_BaseClubPassiveOptionInfo previousOptionInfo = List_PassiveOptionInfos[previousIndex];
            if (GetPassiveStatus(clubLevel, previousOptionInfo) == Slot_PassiveList.ePassiveStatus.ACTIVE)
            {
                status = Slot_PassiveList.ePassiveStatus.INCOMING;
            }
        }

        // The grade comes from the option's lowest level, not from the club's current level.
        slotScript.SetInfo(optionInfo, status, NSUtils.GetClubPassiveGradeByLevel(optionInfo.club_lv_lowest));
    }
}
