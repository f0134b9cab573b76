/*
 * Reward popup variant that adds a count label and, for clothes, enchant stone and wealth rewards,
 * empties the title and shows only the item's localized name. Each override calls the base first,
 * so its title and description writes replace those of the base.
 */
using UnityEngine;
using Shared;

public class Popup_EventReward : Popup_RewardDetail
{
    public UILabel Text_RewardCount;

    public override void InitPopup(int rewardItemIndex, int rewardCount = 1, bool isStoryPopup = false)
    {
        base.InitPopup(rewardItemIndex, rewardCount, isStoryPopup);
        // The n0 format adds group separators and no decimals, e.g. 1500 becomes X 1,500 in an
        // English culture.
        Text_RewardCount.text = string.Format("X {0:n0}", rewardCount);
  
    }

    protected override void SetClothesDraw(int item_index)
    {
        base.SetClothesDraw(item_index);
        var item_info = Global_ItemTable.GetItemInfo(item_index);
        Text_Title.text = string.Empty;
        Text_Desc.text = string.Format("{0}", Localization.Get(item_info.item_name));
    }

    protected override void SetEnchantStone(int item_index, int reward_count)
    {
        base.SetEnchantStone(item_index, reward_count);
        var item_info = Global_ItemTable.GetItemInfo(item_index);
        Text_Title.text = string.Empty;
        Text_Desc.text = string.Format("{0}", Localization.Get(item_info.item_name));
    }

    protected override void SetWealth(int item_index, int reward_count)
    {
        base.SetWealth(item_index, reward_count);
        var item_info = Global_ItemTable.GetItemInfo(item_index);
        Text_Title.text = string.Empty;
        Text_Desc.text = string.Format("{0}", Localization.Get(item_info.item_name));
    }
}
