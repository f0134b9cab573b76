/*
 * Refreshes the club bag list of the equipment shop on Start and whenever RefreshClubBagList is
 * called. Each refresh scans the buy item table for club bag entries. It works out the second
 * locked level tier above the player's level and the club bags whose limit level is above that
 * level, then passes allItemsIndex to WrapContent_ClubBag with the reset flag false.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;
using DraveLio.IAP;

public class Panel_ShopEquipment_ClubBag : MonoBehaviour
{
    // ClubBag List
    public UIWrapContent_Shop WrapContent_ClubBag;
    private readonly int LIMIT_COUNT_LEVEL = 2;

    void Start()
    {
        RefreshClubBagList();
    }

    public void RefreshClubBagList()
    {
        List<int> allItemsIndex = new List<int>();
        List<int> clubBagIndexes = Global_BuyItemTable.GetBuyItemIndexesList();
        int nextLimitLevel = int.MaxValue;
        int userLevel = CommonDataCenter.GetLevel();
        // Two passes leave nextLimitLevel at the second club bag limit level above the player's
        // level, or at int.MaxValue when there is none. For example, level 5 with limits 3, 8 and
        // 10 gives 10.
        for (int levelLoop = 0; levelLoop < LIMIT_COUNT_LEVEL; levelLoop++)
        {
            if (nextLimitLevel != int.MaxValue)
            {
                userLevel = nextLimitLevel;
            }
            nextLimitLevel = int.MaxValue;
            for (int i = 0; i < clubBagIndexes.Count; i++)
            {
                int index = clubBagIndexes[i];
                eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex(index);
                if (item_type != eGlobal_ItemType.CLUB_BAG) continue;

                BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo(index);
                if (userLevel < buyInfo.limit_level && nextLimitLevel > buyInfo.limit_level)
                {
                    nextLimitLevel = buyInfo.limit_level;
                }
            }
        }

        //get premium
        int userLevelForPremium = CommonDataCenter.GetLevel();
        List<int> List_PremiumClubBagIndex = new List<int>();
        for (int i = 0; i < clubBagIndexes.Count; i++)
        {
            int index = clubBagIndexes[i];
            eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex(index);
            if (item_type != eGlobal_ItemType.CLUB_BAG) continue;

            BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo(index);
            // Marks club bags that are still above the player's level.
            if (buyInfo.limit_level > userLevelForPremium)
            {
                List_PremiumClubBagIndex.Add(index);
            }
        }

        this.WrapContent_ClubBag.UpdateIndexesList(allItemsIndex, false);
    }
}
