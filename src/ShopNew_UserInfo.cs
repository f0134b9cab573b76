/*
 * Header bar for the shop that shows one owned-item count group, chosen by eShopInfoType, plus an
 * optional countdown. SetInfoType hides every group and then enables the one for the type.
 * RepreshInfo reapplies the last type to pick up new counts. While its label is enabled, the
 * countdown is recomputed every frame in Update from the end time passed to SetRemainTime,
 * measured against the server clock.
 */
using UnityEngine;
using Shared;
using System;

public class ShopNew_UserInfo : MonoBehaviour
{
    public UILabel Text_CostumeNum;
    public UILabel Text_EnchantStoneNum;
    public UILabel[] Text_DrinkNum;
    public UILabel Text_RemainTime;

    private DateTime m_end_time;
    private eShopInfoType m_infoType;

    void Update()
    {
        UpdateTime();
    }

    void UpdateTime()
    {
        if (Text_RemainTime.enabled)
        {
            // Until SetRemainTime is called, m_end_time holds DateTime's default minimum value, so
            // the label shows the time-over text.
            if (m_end_time > Time_Handler.ServerTime)
            {
                TimeSpan remain_time = m_end_time - Time_Handler.ServerTime;

                // Whole days are shown once at least one remains, otherwise hours and minutes: 2
                // days 5 hours shows 2, and 3 hours 20 minutes shows 3 and 20.
                if (remain_time.Days > 0)
                    Text_RemainTime.text = string.Format(Localization.Get("MAIL_BOX_REMAINDAYS"), remain_time.Days);
                else
                    Text_RemainTime.text = string.Format(Localization.Get("MAIL_BOX_REMAINHOURS"), remain_time.Hours, remain_time.Minutes);                    
            }
            else
                Text_RemainTime.text = Localization.Get("SHOP_DESC_TIMEOVER");
        }
    }

    public void SetRemainTime(DateTime end_time)
    {
        m_end_time = end_time;
        UpdateTime();
    }

    public void ShowRemainTime(bool isShow)
    {
        Text_RemainTime.enabled = isShow;
    }

    public void RepreshInfo()
    {
        SetInfoType(m_infoType);
    }

    public void SetInfoType(eShopInfoType infoType)
    {
        m_infoType = infoType;
        HideAll();

        switch (infoType)
        {
            case eShopInfoType.NONE:
                break;
            case eShopInfoType.COSTUME:
                SetCostumeNum();
                break;
            case eShopInfoType.ENCHANT_STONE:
                SetEnchantStone();
                break;
            case eShopInfoType.DRINK:
                SetDrinkNum();
                break;
        }
    }

    private void HideAll()
    {
        Text_CostumeNum.enabled = false;
        Text_EnchantStoneNum.enabled = false;

        for (int i = 0; i < Text_DrinkNum.Length; i++)
        {
            Text_DrinkNum[i].enabled = false;
        }
    }

    private void SetCostumeNum()
    {
        Text_CostumeNum.enabled = true;
        int count = CommonDataCenter.m_Inventory.GetPlayerClothesItems().Count;
        Text_CostumeNum.text = string.Format(Localization.Get("SHOP_COSTUME_MYCOSUME_NUM"), count, constants.MAX_HAVE_CLOTHES_ITEM);
    }

    private void SetEnchantStone()
    {
        Text_EnchantStoneNum.enabled = true;
        int count = NSUtils.GetRemainEnchantStoneCount();

        // Counts above the display cap show the cap followed by a plus sign; both forms use
        // thousands separators.
        if (count > constants.ENCHANT_STONE_MAX_DISPLAY_COUNT)
            Text_EnchantStoneNum.text = string.Format("{0:N0}+", constants.ENCHANT_STONE_MAX_DISPLAY_COUNT);
        else
            Text_EnchantStoneNum.text = string.Format("{0:N0}", count);
    }

    private void SetDrinkNum()
    {
        if (Text_DrinkNum.Length <= 0)
            return;

        int drink_index = 200;

        // Label i shows the buff item count for index 200 + i, so the labels map to consecutive
        // indexes in array order.
        for (int i = 0; i < Text_DrinkNum.Length; i++)
        {
            Text_DrinkNum[i].enabled = true;  //체리~캔
            Text_DrinkNum[i].text = NSUtils.GetRemainBuffItemCount(drink_index + i).ToString();
        }
    }
}
