/*
 * Runs the same draw shop as ShopCostume_RandomPick, with identical counting, price labels and
 * button gating. It adds a roulette that scrolls scrollView under a five-state machine.
 * FixedUpdate dispatches on state every fixed step: START speeds up to maxScroll and moves to
 * ROLL, and ROLL holds that speed. BREAK slows quickly to minScroll, and END slows gently to
 * minScroll and returns to NONE. OnBtn_RouletteStart and OnBtn_RouletteEnd change the state from
 * outside the step methods, and curScroll carries over between spins.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using LitJson;

using Shared;
using System;


public class ShopCostume_RoulettePick : MonoBehaviour
{
    public const string STRING_COSTUME_POPUP = "Popup_CostumeList";
    public const string STRING_COSTUME_RESULT = "Popup_CostumeResult";

    /// <summary>
    /// Same draw kind indexes as ShopCostume_RandomPick and Popup_CostumeResult.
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

    int AllDrawCount = 0;
    int CostumeDrawCount = 0;
    int AccDrawCount = 0;

    int m_draw_index = 0;

    #region
    public eRouletteState state = eRouletteState.NONE;     // 이펙트 재생 상태 설정

    public enum eRouletteState
    {
        NONE, START, ROLL, BREAK, END
    }

    /// <summary>
    /// These speeds are passed to scrollView.Scroll once per fixed step. From 0, START at +0.01 per
    /// step takes about 50 steps to reach 0.5, and BREAK at -0.05 falls from 0.5 to 0.05 in about 9
    /// steps. END at -0.001 takes about 450 steps, roughly 9 seconds at a 0.02 s fixed step.
    /// </summary>
    float minScroll = 0.05f, // 스크롤 바 최소 속도
     maxScroll = 0.5f, // 스크롤 바 최대 속도
     addScroll = 0.01f, // 스크롤 가속도
     breakScroll = 0.05f, // 스크롤 감속도
     subScroll = 0.001f, // 멈출때의 감속도
     curScroll = 0f; // 스크롤 바의 현재 속도

    /// <summary>
    /// Must be assigned before state leaves NONE, because every other state calls Scroll on it.
    /// </summary>
    public UIScrollView scrollView = null; // 스크롤 뷰 컴포넌트
    #endregion

    public void Start()
    {
        SetPriceButton();
    }

    /// <summary>
    /// Shows the box icon with "X count" when any box of a kind is owned, otherwise the "jewelry"
    /// icon with buy_price; a missing table row leaves the label unchanged.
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

    /// <summary>
    /// Rebuilds the three counters from zero by adding each inventory stack's remain_count to its
    /// kind; items with other indexes are ignored.
    /// </summary>
    void CountDrawItem()
    {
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

        // Blocked only when no box is owned and cash is below buy_price; the table is consulted
        // only in that case.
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

        // The accessory kind offers the cash purchase popup instead of the plain not-enough-cash
        // message.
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
                // Reports the message, first stack frame and asy through SendErrorReport, then
                // ends the coroutine.
                var st = new System.Diagnostics.StackTrace(e, true);
                var frame = st.GetFrame(0);
                var errorMsg = string.Format("Exception: {0}, Stack: {1}, asy: {2}", e.Message, frame != null ? frame.ToString() : string.Empty, PacketManager.Instance.asy);

                PacketManager.Instance.SendErrorReport("RandomPickAllResponseFunc", errorMsg);
                yield break;
            }
        }
    }

    #region 룰렛을 돌린다.
    /// <summary>
    /// Running in FixedUpdate ties each speed change to a fixed step rather than to the render
    /// frame rate.
    /// </summary>
    void FixedUpdate()
    {
        switch (state) // 현재 재생중인 이펙트에 따른 분기
        {
            case eRouletteState.NONE:
                {
                    break;
                }
            case eRouletteState.START:
                {
                    Ani_Start(); // 시작 이펙트 재생

                    break;
                }
            case eRouletteState.ROLL:
                {
                    Ani_Roll(); // 루프 이펙트 재생

                    break;
                }
            case eRouletteState.BREAK:
                {
                    Ani_Break(); // 중단 이펙트 재생

                    break;
                }
            case eRouletteState.END:
                {
                    Ani_End(); // 종료 이펙트 재생

                    break;
                }
        }
    }

    void Ani_Start()
    {
        // 현재 스크롤 바의 속도가 최대 스크롤 속도에 도달하지 않았다면
        if (curScroll < maxScroll)
        {
            curScroll += addScroll; // 스크롤 바의 현재 속도 증가
        }
        else
        {
            curScroll = maxScroll; // 현재 속도를 최대 속도로 고정
            state = eRouletteState.ROLL; // 이펙트 상태 설정
        }
        scrollView.Scroll(curScroll); // 스크롤
    }

    /// <summary>
    /// Speed stays constant here until OnBtn_RouletteEnd moves the state to END.
    /// </summary>
    void Ani_Roll()
    {
        scrollView.Scroll(curScroll); // 스크롤
    }

    void Ani_Break()
    {
        // 현재 스크롤 바의 속도가 최소 스크롤 속도에 도달하지 않았다면
        if (minScroll < curScroll)
        {
            curScroll -= breakScroll; // 스크롤 바의 현재 속도 감소
        }
        else
        {
            curScroll = minScroll; // 현재 속도를 최소 속도로 고정
        }
        scrollView.Scroll(curScroll); // 스크롤
    }

    void Ani_End()
    {
        // 현재 스크롤 바의 속도가 최소 스크롤 속도에 도달하지 않았다면
        if (minScroll < curScroll)
        {
            curScroll -= subScroll; // 스크롤 바의 현재 속도 감소
        }
        else
        {
            curScroll = minScroll; // 현재 속도를 최소 속도로 고정
            state = eRouletteState.NONE; // 이펙트 상태 설정
        }
        scrollView.Scroll(curScroll); // 스크롤
    }

    /// <summary>
    /// Ignored unless idle, so pressing during a spin does not restart it.
    /// </summary>
    public void OnBtn_RouletteStart()
    {
        if (state == eRouletteState.NONE)
        {
            state = eRouletteState.START;
        }
    }

    /// <summary>
    /// Accepted only from ROLL or BREAK; during START's acceleration, END or NONE the press does
    /// nothing.
    /// </summary>
    public void OnBtn_RouletteEnd()
    {
        if (state == eRouletteState.ROLL || state == eRouletteState.BREAK)
        {
            state = eRouletteState.END;
        }
    }
    #endregion

    #region send 패킷
    public void SendGetUserClothesItemLuckyBoxList()
    {
    }

    static IEnumerator GetUserClothesItemLuckyBoxListFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
        }
    }

    public void SendClothesLuckyBoxResetCash()
    {
    }

    static IEnumerator ClothesLuckyBoxResetCashFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
        }
    }
    #endregion
}
