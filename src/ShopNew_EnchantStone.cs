/*
 * Product entry that sells enchant stones. CheckIsValid refuses products missing from the buy
 * table and checks cash or gold by asset type. SendPKBuyItem posts the product id. The response
 * coroutine applies the new balances, adds the returned stone, shows a reward popup, refreshes the
 * page, reports achievements and sends a cash exchange log built from before and after
 * differences.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using Shared;
using System.Diagnostics;

public class ShopNew_EnchantStone : ShopNew_Base
{
    override public void Init(Global_ShopProductInfo product_info)
    {
        base.Init(product_info);
        // base.Init has already called RefrashPageInfo; this call repeats the same info-type
        // setup.
        RefrashPageInfo();
    }

    override public void RefrashPageInfo()
    {        
        UserInfo.SetInfoType(m_product_info.shopInfoType);
        UserInfo.ShowRemainTime(false);
    }

    override protected bool CheckIsValid(int product_id, string product_key)
    {
        // Unlike the clothes pack check, there is no owned-count shortcut, and a missing table
        // entry returns false.
        BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo(product_id);
        if (buyInfo != null)
        {
            // Asset type 10 is checked against cash and 11 against gold; other types pass without
            // a balance check.
            if (buyInfo.buy_asset_type == 10)
            {
                if (CommonDataCenter.GetCASH() < buyInfo.buy_price)
                {
                    PopupManager.ViewPopup2(Localization.Get("POPUP_CONFIRM_BUY_CASH"), Panel_CashShop.BuyCashPopup, null, PopupColorType.Yellow);
                    return false;
                }
            }
            else if (buyInfo.buy_asset_type == 11)
            {
                if (CommonDataCenter.GetGOLD() < buyInfo.buy_price)
                {
                    PopupManager.ViewPopup2(Localization.Get("POPUP_CONFIRM_BUY_GOLD"), Panel_CashShop.BuyGoldPopup, null, PopupColorType.Yellow);
                    return false;
                }
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    override protected void SendPKBuyItem( int product_id, string product_key )
    {
        // Only the product id is sent; product_key is not part of the request.
        GARVEDEX.CS_BuyEnchantStoneItem send_packet = new GARVEDEX.CS_BuyEnchantStoneItem();
        send_packet.product_index = product_id;

        string body = JsonMapper.ToPacketJson(send_packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/BuyEnchantStoneItem.aspx", body, BuyEnchantStoneItemResponseFunc);
    }

    private System.Collections.IEnumerator BuyEnchantStoneItemResponseFunc(UnityEngine.WWW www)
    {
        // Waits for the request; a transport error skips all handling.
        yield return www;

        if (www.error == null)
        {
            try
            {
                GARVEDEX.SC_BuyEnchantStoneItem spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_BuyEnchantStoneItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
                if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                }
                else if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
                {
                    // Snapshots taken before the server values are applied, so each log difference
                    // below is after minus before, or before minus after for cash spent.
                    int preGold = CommonDataCenter.GetGOLD();
                    short preCash = CommonDataCenter.GetCASH();
                    short preTee = CommonDataCenter.GetTEEPEG();
                    int preStoneLv1 = NSUtils.GetRemainEnchantStoneCount();

                    CommonDataCenter.SetCASH(spacket.cash);
                    CommonDataCenter.SetGOLD(spacket.game_money);
		            CommonTopMenuGlobal.UpdateTopMenu();

                    if (spacket.enchant_stone_item != null)
                    {
                        // Added only when the server returns a stone instance.
                        CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance(spacket.enchant_stone_item, true);
                    }

                    // Uses the product_id field, which holds the id parsed in Init.
                    BuyItemInfo buyItemInfo = Global_BuyItemTable.GetBuyItemInfo(product_id);
                    if (buyItemInfo != null)
                    {
                        //With pop-up                
                        ShowItemPopup(buyItemInfo.item_index, buyItemInfo.give_count);
                    }
                    else
                    {
                        // Without a table entry, the popup puts the returned stone's item name
                        // into a generic success message.
                        ItemInfo tmpItemInfo = Global_ItemTable.GetItemInfo(spacket.enchant_stone_item.item_index);
                        PopupManager.ViewPopup1(string.Format(Localization.Get("POPUP_DESC_BUY_SUCCESS"), Localization.Get(tmpItemInfo.item_name)), null, PopupColorType.Yellow, false);
                    }

                    RefrashPageInfo();

                    AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);

                    BelmeLia.LOG_CASH_CASHEXCHANGE logbody = new BelmeLia.LOG_CASH_CASHEXCHANGE();
                    logbody.Level        = CommonDataCenter.m_userInfo.GetLevel();
                    logbody.Grade        = CommonDataCenter.m_userInfo.GetGrade();
                    logbody.MyGold       = CommonDataCenter.GetGOLD();
                    logbody.MyCash       = CommonDataCenter.GetCASH();
                    logbody.MyTee        = CommonDataCenter.GetTEEPEG();
                    logbody.MyStoneLv1   = NSUtils.GetRemainEnchantStoneCount();
                    // Example: 50 cash before and 30 after gives UseCash 20; 100 gold before and
                    // 150 after gives GetGold 50.
                    logbody.UseCash      = preCash - CommonDataCenter.GetCASH();
                    logbody.GetGold      = CommonDataCenter.GetGOLD() - preGold;
                    logbody.GetTee       = CommonDataCenter.GetTEEPEG() - preTee;
                    logbody.GetStoneLv1  = NSUtils.GetRemainEnchantStoneCount() - preStoneLv1;
                    logbody.TopClear         = CommonDataCenter.m_slog_TopClear;
                    logbody.RecentlyStage    = CommonDataCenter.m_slog_RecentlyStage;
                    logbody.RStageResult     = CommonDataCenter.m_slog_RStageResult;
                    logbody.TotalPlayCnt     = CommonDataCenter.m_slog_TotalPlayCnt;
                    
                    BelmeLiaManager.Instance.SendLog_CASH_CASHEXCHANGE(logbody);
                }
                else
                {
                    PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception in decoding or handling is reported with its message, first stack
                // frame and asy value.
                StackTrace st = new StackTrace(ex, true);
                StackFrame frame = st.GetFrame(0);
                string error = string.Format("Exception: {0}, Stack: {1}, asy: {2}", ex.Message, frame != null ? frame.ToString() : string.Empty, PacketManager.Instance.asy);
                PacketManager.Instance.SendErrorReport("BuyEnchantStoneItemResponseFunc", error);
            }
        }
    }

    /// <summary>
    /// Shows the reward detail popup for item_index with reward_count, which defaults to 1.
    /// </summary>
    private void ShowItemPopup(int item_index, int reward_count = 1 )
    {
        UIPanel panel = PanelManager.GetPanel("Popup_RewardDetail");
        if (panel != null)
        {
            UIPanel shopGlobalPanel = this.gameObject.GetComponent<UIPanel>();
            // Places the popup 10 depth above this object's panel so it draws on top; if there is
            // no UIPanel here, the depth is left unchanged.
            if (shopGlobalPanel != null) { panel.depth = shopGlobalPanel.depth + 10; }

            Popup_RewardDetail detailInfo = panel.GetComponent<Popup_RewardDetail>();
            if (detailInfo != null)
            {
                detailInfo.InitPopup(item_index, reward_count, false);
                detailInfo.Show();
            }
        }

    }
}
