/*
 * Builds the base club list of the equipment shop on Start and lets the player switch it between
 * all clubs and one club kind. Start ranks and filters base club indexes the same way as the ball
 * panel: by the second locked level tier, by clubs above the player's level and by owned clubs. It
 * splits the kept indexes into an all list and four kind lists, which stay in fields for the
 * panel's lifetime. The category buttons set Category_ClubModel and redraw from those lists, while
 * RemoveItemIndex drops an index from all of them without redrawing. Start also registers this
 * panel with the Popup_ClubDiff panel when PanelManager returns one.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;
using DraveLio.IAP;

public class Panel_ShopEquipment_Club : MonoBehaviour
{
    // Base Club List
    public UIWrapContent_Shop WrapContent_Club;
    private readonly int LIMIT_COUNT_LEVEL = 2;
    public RadioButton RadioButton_Club_Category;
    /// <summary>
    /// Selected category, read by RefreshBySelectedCategory. MAX stands for all clubs.
    /// </summary>
    public eClubModelType Category_ClubModel = eClubModelType.MAX;
    public GameObject Prefab_Popup_BaseClubInfo;

    /// <summary>
    /// Filled once in Start. The kind lists are subsets of List_AllInfo and keep its sorted order.
    /// </summary>
    private List<int> List_AllInfo = new List<int>();
    private List<int> List_WoodInfo = new List<int>();
    private List<int> List_IronInfo = new List<int>();
    private List<int> List_WedgeInfo = new List<int>();
    private List<int> List_PutterInfo = new List<int>();

    void Start()
    {
        List<int> clubIndexes = Global_BuyItemTable.GetBuyItemIndexesList();

        int nextLimitLevel = int.MaxValue;
        int userLevel = CommonDataCenter.GetLevel();
        // Two passes leave nextLimitLevel at the second base club limit level above the player's
        // level, or at int.MaxValue if there is none. For example, level 5 with limits 3, 8, 10
        // and 15 gives 10.
        for (int levelLoop = 0; levelLoop < LIMIT_COUNT_LEVEL; levelLoop++)
        {
            if (nextLimitLevel != int.MaxValue)
            {
                userLevel = nextLimitLevel;
            }
            nextLimitLevel = int.MaxValue;
            for (int i = 0; i < clubIndexes.Count; i++)
            {
                int index = clubIndexes[i];
                eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex(index);
                if (item_type != eGlobal_ItemType.BASE_CLUB) continue;

                BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo(index);
                if (userLevel < buyInfo.limit_level && nextLimitLevel > buyInfo.limit_level)
                {
                    nextLimitLevel = buyInfo.limit_level;
                }
            }
        }

        //get premium
        int userLevelForPremium = CommonDataCenter.GetLevel();
        // Base clubs whose limit level is above the player's level. The sort puts these first
        // within the owned and not-owned groups.
        List<int> List_PremiumClubIndex = new List<int>();
        for (int i = 0; i < clubIndexes.Count; i++)
        {
            int index = clubIndexes[i];
            eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex(index);
            if (item_type != eGlobal_ItemType.BASE_CLUB) continue;

            BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo(index);
            if (buyInfo.limit_level > userLevelForPremium)
            {
                List_PremiumClubIndex.Add(index);
            }
        }

        //get my clubs
        List<long> List_MyClubs = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
        List<int> List_MyClubIndex = new List<int>();
        for (int i = 0; i < List_MyClubs.Count; i++)
        {
            long seq = List_MyClubs[i];
            InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> item = CommonDataCenter.m_Inventory.GetBaseClub(seq);
            List_MyClubIndex.Add(item.info.item_index);
        }

        //sort list
        clubIndexes.Sort((item1, item2) =>
        {
            bool comeMine_item1 = List_MyClubIndex.Contains(item1);
            bool comeMine_item2 = List_MyClubIndex.Contains(item2);
            if (comeMine_item1.CompareTo(comeMine_item2) == 0)
            {
                bool isPremium_item1 = List_PremiumClubIndex.Contains(item1);
                bool isPremium_item2 = List_PremiumClubIndex.Contains(item2);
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

        //add base
        for (int i = 0; i < clubIndexes.Count; i++)
        {
            int index = clubIndexes[i];
            eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex(index);
            if (item_type != eGlobal_ItemType.BASE_CLUB) continue;

            Global_BaseClubItemInfo itemInfo = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(index);
            // A club without a base club table entry is left out of every list, category lists included.
            if (itemInfo == null) continue;

            BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo(index);
            // Keeps clubs the player's level reaches and locked ones up to nextLimitLevel. The
            // player's real level is read again here, not the userLevel the level loop raised.
            if (CommonDataCenter.GetLevel() < buyInfo.limit_level && nextLimitLevel < buyInfo.limit_level) continue;
            List_AllInfo.Add(index);

            // Club kinds outside the four cases stay only in List_AllInfo, so they appear under
            // All but under no single category.
            switch ((eClubModelType)itemInfo.club_kind_cd)
            {
                case eClubModelType.IRON:
                    {
                        List_IronInfo.Add(index);
                        break;
                    }
                case eClubModelType.PUTTER:
                    {
                        List_PutterInfo.Add(index);
                        break;
                    }
                case eClubModelType.WEDGE:
                    {
                        List_WedgeInfo.Add(index);
                        break;
                    }
                case eClubModelType.WOOD:
                    {
                        List_WoodInfo.Add(index);
                        break;
                    }
            }

        }

        // Selects the first category button and shows the all list with the scroll reset, whatever
        // value Category_ClubModel holds.
        RadioButton_Club_Category.SetButton(0);
        RefreshCategoryAll(true);

        UIPanel uiPanel = PanelManager.GetPanel("Popup_ClubDiff");
        if (uiPanel != null)
        {
            Popup_ClubDiff popup = uiPanel.GetComponent<Popup_ClubDiff>();
            popup.SetCallbackPanel(this);
        }
    }

    /// <summary>
    /// For an empty list the wrap content is hidden and not updated. It is shown again by the next
    /// update with a non-empty list.
    /// </summary>
    private void UpdateWrapContent(List<int> indexesList, bool isReset)
    {
        if (indexesList.Count == 0)
        {
            WrapContent_Club.gameObject.SetActive(false);
        }
        else
        {
            WrapContent_Club.gameObject.SetActive(true);
            WrapContent_Club.UpdateIndexesList(indexesList, isReset);
        }
    }

    private void RefreshCategoryAll(bool isScrollReset)
    {
        UpdateWrapContent(List_AllInfo, isScrollReset);
    }

    /// <summary>
    /// Removes the index from the all list and from each kind list, and List.Remove drops one
    /// occurrence. Nothing is redrawn here, so the view changes only on the next
    /// RefreshBySelectedCategory.
    /// </summary>
    public void RemoveItemIndex(int index)
    {
        if (List_AllInfo.Contains(index))
            List_AllInfo.Remove(index);
        if (List_WoodInfo.Contains(index))
            List_WoodInfo.Remove(index);
        if (List_IronInfo.Contains(index))
            List_IronInfo.Remove(index);
        if (List_WedgeInfo.Contains(index))
            List_WedgeInfo.Remove(index);
        if (List_PutterInfo.Contains(index))
            List_PutterInfo.Remove(index);
    }

    public void RefreshBySelectedCategory(bool isScrollReset)
    {
        // A category value outside these five cases leaves the view unchanged.
        switch (this.Category_ClubModel)
        {
            case eClubModelType.MAX:
                {
                    this.RefreshCategoryAll(isScrollReset);
                    break;
                }
            case eClubModelType.WOOD:
                {
                    UpdateWrapContent(List_WoodInfo, isScrollReset);
                    break;
                }
            case eClubModelType.IRON:
                {
                    UpdateWrapContent(List_IronInfo, isScrollReset);
                    break;
                }
            case eClubModelType.WEDGE:
                {
                    UpdateWrapContent(List_WedgeInfo, isScrollReset);
                    break;
                }
            case eClubModelType.PUTTER:
                {
                    UpdateWrapContent(List_PutterInfo, isScrollReset);
                    break;
                }
        }
    }

    /// <summary>
    /// Each category button sets the selection, then redraws from the matching list with the reset
    /// flag true.
    /// </summary>
    public void OnClick_Category_All()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        this.Category_ClubModel = eClubModelType.MAX;
        this.RefreshBySelectedCategory(true);
    }
    public void OnClick_Category_Wood()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        this.Category_ClubModel = eClubModelType.WOOD;
        this.RefreshBySelectedCategory(true);
    }

    public void OnClick_Category_Iron()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        this.Category_ClubModel = eClubModelType.IRON;
        this.RefreshBySelectedCategory(true);
    }
    public void OnClick_Category_Wedge()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        this.Category_ClubModel = eClubModelType.WEDGE;
        this.RefreshBySelectedCategory(true);
    }
    public void OnClick_Category_Putter()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        this.Category_ClubModel = eClubModelType.PUTTER;
        this.RefreshBySelectedCategory(true);
    }
}
