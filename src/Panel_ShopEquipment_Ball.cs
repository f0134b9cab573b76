/*
 * Builds the ball list of the equipment shop once, on Start. It scans the buy item table for ball
 * entries, finds the second locked level tier above the player's level, marks balls whose limit
 * level is above the player's level, and collects the item indexes of balls in the inventory. The
 * indexes are sorted by those marks and filtered by level, then handed to WrapContent_Ball with
 * the reset flag set.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;
using DraveLio.IAP;

public class Panel_ShopEquipment_Ball : MonoBehaviour
{
    // Ball List
    public UIWrapContent_Shop WrapContent_Ball;
    /// <summary>
    /// Number of locked level tiers, counted upward from the player's level, that the level loop
    /// steps through.
    /// </summary>
    private readonly int LIMIT_COUNT_LEVEL = 2;

    void Start()
    {
        List<int> allItemsIndex = new List<int>();
        List<int> ballIndexes = Global_BuyItemTable.GetBuyItemIndexesList();
        int nextLimitLevel = int.MaxValue;
        int userLevel = CommonDataCenter.GetLevel();
        // Each pass finds the lowest ball limit level above userLevel, and the next pass starts
        // from it. Example: player level 5 and ball limit levels 3, 8, 10 and 15 give 8 on the
        // first pass and 10 on the second, so nextLimitLevel ends at 10. If a pass finds nothing,
        // nextLimitLevel ends at int.MaxValue.
        for (int levelLoop = 0; levelLoop < LIMIT_COUNT_LEVEL; levelLoop++)
        {
            if (nextLimitLevel != int.MaxValue)
            {
                userLevel = nextLimitLevel;
            }
            nextLimitLevel = int.MaxValue;
            for (int i = 0; i < ballIndexes.Count; i++)
            {
                int index = ballIndexes[i];
                eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex(index);
                if (item_type != eGlobal_ItemType.BALL) continue;

                BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo(index);
                if (userLevel < buyInfo.limit_level && nextLimitLevel > buyInfo.limit_level)
                {
                    nextLimitLevel = buyInfo.limit_level;
                }
            }
        }

        //get premium
        int userLevelForPremium = CommonDataCenter.GetLevel();
        List<int> List_PremiumIndex = new List<int>();
        for (int i = 0; i < ballIndexes.Count; i++)
        {
            int index = ballIndexes[i];
            eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex(index);
            if (item_type != eGlobal_ItemType.BALL) continue;

            BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo(index);
            if (buyInfo.limit_level > userLevelForPremium)
            {
                List_PremiumIndex.Add(index);
            }
        }

        //get my balls
        List<long> List_MyBall = CommonDataCenter.m_Inventory.GetPlayerBalls();
        List<int> List_MyBallIndex = new List<int>();
        for (int i = 0; i < List_MyBall.Count; i++)
        {
            long seq = List_MyBall[i];
            InventoryItem<Global_BallItemInfo, Global_BallItemInstance> item = CommonDataCenter.m_Inventory.GetBall(seq);
            List_MyBallIndex.Add(item.info.item_index);
        }

        //sort list
        ballIndexes.Sort((item1, item2) =>
        {
            bool comeMine_item1 = List_MyBallIndex.Contains(item1);
            bool comeMine_item2 = List_MyBallIndex.Contains(item2);
            if (comeMine_item1.CompareTo(comeMine_item2) == 0)
            {
                bool isPremium_item1 = List_PremiumIndex.Contains(item1);
                bool isPremium_item2 = List_PremiumIndex.Contains(item2);
                if (isPremium_item1.CompareTo(isPremium_item2) == 0)
                {
                    return item1.CompareTo(item2);
                }
                else
                {
                    return isPremium_item2.CompareTo(isPremium_item1);
                }
            }
            else
            {
                return comeMine_item1.CompareTo(comeMine_item2);
            }
        });

        //add
        for (int i = 0; i < ballIndexes.Count; i++)
        {
            int index = ballIndexes[i];
            eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex(index);
            if (item_type != eGlobal_ItemType.BALL) continue;

            Global_BallItemInfo itemInfo = Global_BallItemTable.GetItemInfo(index);
            // A ball with no table entry is skipped, so the remaining balls are still listed.
            if (itemInfo == null) continue;

            BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo(index);
            // Keeps balls the player's level already reaches and locked balls up to
            // nextLimitLevel. With the example above, limits 3, 8 and 10 stay and 15 is dropped.
            // When nextLimitLevel is int.MaxValue, no ball is dropped.
            if (CommonDataCenter.GetLevel() < buyInfo.limit_level && nextLimitLevel < buyInfo.limit_level) continue;
            allItemsIndex.Add(index);
        }

        this.WrapContent_Ball.UpdateIndexesList(allItemsIndex, true);
    }
}
