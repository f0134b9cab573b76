/*
 * Drives the costume draw shop. For each of the three draw kinds, it shows either how many draw
 * boxes the player owns or the cash price, and it gates the draw buttons on those counts. Start
 * runs SetPriceButton, which first calls CountDrawItem to rebuild the three counters from the
 * inventory. The draw button handlers read those counters, so they reflect the inventory as of the
 * last count. OnClick_CostumeList prepares and opens the costume list panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using LitJson;

using Shared;
using System;


public class ShopCostume_RandomPick : MonoBehaviour
{
    public const string STRING_COSTUME_POPUP = "Popup_CostumeList";
    public const string STRING_COSTUME_RESULT = "Popup_CostumeResult";

    /// <summary>
    /// Item indexes of the three draw kinds; CountDrawItem matches inventory items against them,
    /// and Global_BuyItemTable is looked up by them.
    /// </summary>
    public const int itemIndex_AllDraw = 100;
    public const int itemIndex_CostumeDraw = 101;
    public const int itemIndex_AccDraw = 102;

    public UISprite Sprite_AllRandom;
    public UISprite Sprite_CostumeRandom;
    public UISprite Sprite_AccRandom;

    public UILabel Text_AllRandom;
    public UILabel Text_CostumeRandom;
    public UILabel Text_AccRandom;

    Popup_CostumeResult popup_CostumeResult;

    /// <summary>
    /// Owned boxes per kind, summed over inventory stacks by CountDrawItem.
    /// </summary>
    int AllDrawCount = 0;
    int CostumeDrawCount = 0;
    int AccDrawCount = 0;

    int m_draw_index = 0;
    public void Start()
    {
        SetPriceButton();
    }

    /// <summary>
    /// A kind with at least one box shows the box icon and "X count". Otherwise it shows the
    /// "jewelry" icon with buy_price, and a missing table row leaves the label text unchanged.
    /// </summary>
    void SetPriceButton()
    {
        CountDrawItem();


        if (AllDrawCount > 0)
        {
            Sprite_AllRandom.spriteName = "costume_drawbox_s";
            Text_AllRandom.text = string.Format("X {0}", AllDrawCount);
        }
        else
        {
            Sprite_AllRandom.spriteName = "jewelry";
            BuyItemInfo tItemBadge = Global_BuyItemTable.GetInfoByItemIndex(itemIndex_AllDraw);
            if (tItemBadge != null)
            {
                Text_AllRandom.text = tItemBadge.buy_price.ToString();
            }
        }

        if (CostumeDrawCount > 0)
        {
            Sprite_CostumeRandom.spriteName = "costume_drawbox_s";
            Text_CostumeRandom.text = string.Format("X {0}", CostumeDrawCount);
        }
        else
        {
            Sprite_CostumeRandom.spriteName = "jewelry";
            BuyItemInfo tItemBadge = Global_BuyItemTable.GetInfoByItemIndex(itemIndex_CostumeDraw);
            if (tItemBadge != null)
            {
                Text_CostumeRandom.text = tItemBadge.buy_price.ToString();
            }
        }

        if (AccDrawCount > 0)
        {
            Sprite_AccRandom.spriteName = "costume_drawbox_s";
            Text_AccRandom.text = string.Format("X {0}", AccDrawCount);
        }
        else
        {
            Sprite_AccRandom.spriteName = "jewelry";
            BuyItemInfo tItemBadge = Global_BuyItemTable.GetInfoByItemIndex(itemIndex_AccDraw);
            if (tItemBadge != null)
            {
                Text_AccRandom.text = tItemBadge.buy_price.ToString();
            }
        }
    }

    void CountDrawItem()
    {
        // The counters are reset first, so repeated calls recount rather than add to the old
        // totals. Each stack adds its remain_count to its kind, e.g. two index-101 stacks holding
        // 2 and 3 give CostumeDrawCount 5; other indexes are skipped.
        AllDrawCount = 0; CostumeDrawCount = 0; AccDrawCount = 0;
        List<long> instanceList = CommonDataCenter.m_Inventory.GetPlayerClothesDrawItems();
        for (int i = 0; i < instanceList.Count; i++)
        {
            long item_seq = instanceList[i];
            InventoryItem<Global_ClothesDrawItemInfo, ItemInstance> list = CommonDataCenter.m_Inventory.GetClothesDrawItem(item_seq);

            ItemInstance temp_instance = list.instance;

            switch (temp_instance.item_index)
            {
                case itemIndex_AllDraw:
                    AllDrawCount += temp_instance.remain_count;
                    break;
                case itemIndex_CostumeDraw:
                    CostumeDrawCount += temp_instance.remain_count;
                    break;
                case itemIndex_AccDraw:
                    AccDrawCount += temp_instance.remain_count;
                    break;
            }
        }
    }

    public bool isActive()
    {
        // activeSelf reflects only this object's own flag, not whether its parents are active.
        return gameObject.activeSelf;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void OnClick_CostumeList()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        // If the panel is missing, nothing opens; if it lacks a Popup_CostumeList component, it
        // opens without InitPopup.
        UIPanel popup = PanelManager.GetPanel(STRING_COSTUME_POPUP);
        if (popup != null)
        {
            Popup_CostumeList costumeListPopup = popup.GetComponent<Popup_CostumeList>();
            if (costumeListPopup != null)
            {
                costumeListPopup.InitPopup();
            }
            PanelManager.ShowPanel(STRING_COSTUME_POPUP, true);
        }
    }

    public void OnBtn_RandomPickAll()
    {
        SoundManager.PlayEffectSound(eEffectSound.BUY_COSTUME_BUTTON, 0f);

        // && short-circuits, so the price row is looked up only when no box is owned; with at
        // least one box, the request goes out whatever the cash.
        if (AllDrawCount <= 0 && CommonDataCenter.GetCASH() < Global_BuyItemTable.GetInfoByItemIndex(itemIndex_AllDraw).buy_price)
        {
            PopupManager.ViewPopup1(Localization.Get("ERR_NOT_ENOUGH_CASH"), null, PopupColorType.Yellow, false);
            return;
        }

        SendPKRandomPickAll(itemIndex_AllDraw);
    }

    public void OnBtn_RandomPickCostume()
    {
        SoundManager.PlayEffectSound(eEffectSound.BUY_COSTUME_BUTTON, 0f);

        if (CostumeDrawCount <= 0 && CommonDataCenter.GetCASH() < Global_BuyItemTable.GetInfoByItemIndex(itemIndex_CostumeDraw).buy_price)
        {
            PopupManager.ViewPopup1(Localization.Get("ERR_NOT_ENOUGH_CASH"), null, PopupColorType.Yellow, false);
            return;
        }

        SendPKRandomPickAll(itemIndex_CostumeDraw);
    }

    public void OnBtn_RandomPickAcc()
    {
        SoundManager.PlayEffectSound(eEffectSound.BUY_COSTUME_BUTTON, 0f);

        // Unlike the other two kinds, a shortfall here offers the cash purchase popup instead of
        // the not-enough-cash message.
        if (AccDrawCount <= 0 && CommonDataCenter.GetCASH() < Global_BuyItemTable.GetInfoByItemIndex(itemIndex_AccDraw).buy_price)
        {
            PopupManager.ViewPopup2(Localization.Get("POPUP_CONFIRM_BUY_CASH"),
                new System.Action(Panel_CashShop.BuyCashPopup),
                null, PopupColorType.Yellow);
            return;
        }

        SendPKRandomPickAll(itemIndex_AccDraw);
    }

    void SendPKRandomPickAll(int draw_index)
    {
    }

    IEnumerator RandomPickAllResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            try
            {
            }
            catch (Exception e)
            {
                // The report carries the exception message, the first frame of its stack trace
                // with file information, and PacketManager's asy value; yield break ends the
                // coroutine after reporting.
                var st = new System.Diagnostics.StackTrace(e, true);
                var frame = st.GetFrame(0);
                var errorMsg = string.Format("Exception: {0}, Stack: {1}, asy: {2}", e.Message, frame != null ? frame.ToString() : string.Empty, PacketManager.Instance.asy);

                PacketManager.Instance.SendErrorReport("RandomPickAllResponseFunc", errorMsg);
                yield break;
            }
        }
    }
}
