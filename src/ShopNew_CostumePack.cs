/*
 * Product entry for a clothes pack, with an optional second pack (the sub product). A purchase
 * first checks whether the player already owns unopened packs of that id, which are then opened
 * with no currency check; otherwise cash or gold is checked against the buy table. SendPKBuyItem
 * posts the pack id to the server and keeps its item index in m_draw_index. The response coroutine
 * applies the new balances, updates the pack and clothes inventory, shows the result popup,
 * rebuilds the buttons and sends a lottery log. The main and sub buttons share the same
 * CheckIsValid and SendPKBuyItem.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Shared;
using System.Diagnostics;

public class ShopNew_CostumePack : ShopNew_Base
{    
    private const string STRING_COSTUME_POPUP = "Popup_CostumeList";
    
    public Btn_Buy Button_SubItemBuy;    
    /// <summary>
    /// Parsed from m_sub_productId in Init; 0 means there is no sub product, and the sub button
    /// stays hidden.
    /// </summary>
    private int sub_product_id;
    /// <summary>
    /// Set in SendPKBuyItem and read by the response coroutine, both to remove the used pack and to
    /// fill the log.
    /// </summary>
    private int m_draw_index;

    override public void Init(Global_ShopProductInfo product_info)
    {
        base.Init(product_info);
        int.TryParse(product_info.m_sub_productId, out sub_product_id);
        // base.Init already ran SetBuyButton before sub_product_id was parsed, so this
        // RefrashPageInfo is what sets up the sub button from the parsed id.
        RefrashPageInfo();
    }

    override public void RefrashPageInfo()
    {
        // Rebuilds both buttons, so after a purchase the counts and prices match the inventory.
        SetBuyButton();
        UserInfo.SetInfoType(m_product_info.shopInfoType);
        UserInfo.ShowRemainTime(false);
    }

    public void OnBtn_SubItemBuy()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        BuySubItem();
    }

    public virtual void BuySubItem()
    {
        // The sub pack is sent with the same product_key as the main product; only the id differs.
        if (CheckIsValid(sub_product_id, product_key) == false)
            return;
        SendPKBuyItem(sub_product_id, product_key);
    }

    override protected bool  CheckIsValid(int product_id, string product_key)
    {
        // Owned unopened packs pass at once; a count of 3, for example, returns true without
        // checking any price.
        int has_count = NSUtils.GetRemainClothesPackCount( product_id );
        if ( has_count > 0 )
        {
            return true;
        }

        BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo( product_id );
        // Asset type 10 is compared with cash and 11 with gold; if funds fall short, a popup
        // offering the cash or gold purchase is shown and the buy stops. Any other type, or no
        // table entry, returns true.
        if ( buyInfo != null )
        {
            if (buyInfo.buy_asset_type == 10)
            {
                if (CommonDataCenter.GetCASH() < buyInfo.buy_price)
                {
					PopupManager.ViewPopup2(Localization.Get("POPUP_CONFIRM_BUY_CASH"), Panel_CashShop.BuyCashPopup, null, PopupColorType.Yellow);
                    return false;
                }
            }
            else
				if (buyInfo.buy_asset_type == 11)
				{
					if (CommonDataCenter.GetGOLD() < buyInfo.buy_price)
					{
						PopupManager.ViewPopup2(Localization.Get("POPUP_CONFIRM_BUY_GOLD"), Panel_CashShop.BuyGoldPopup, null, PopupColorType.Yellow);
						return false;
					}
				}
        }
        return true;
    }

    override protected void  SetBuyButton()
    {
        // When packs are owned, the button shows the owned count instead of a price; for example,
        // 2 owned packs show 2.
        int has_count = NSUtils.GetRemainClothesPackCount(product_id);
        if (has_count > 0)
        {
            Button_Buy.SetCardPack(has_count);
        }
        else
        {
            base.SetBuyButton();
        }

        // sub buy button
        Button_SubItemBuy.gameObject.SetActive(false);
        // The sub button stays hidden unless the sub product is owned or has a buy table entry.
        if (sub_product_id != 0)
        {
            int has_sub_count = NSUtils.GetRemainClothesPackCount(sub_product_id);
            if (has_sub_count > 0)
            {
                Button_SubItemBuy.gameObject.SetActive(true);
                Button_SubItemBuy.SetCardPack(has_sub_count);
            }
            else
            {
                BuyItemInfo buy_sub_info = Global_BuyItemTable.GetBuyItemInfo(sub_product_id);
                if (buy_sub_info != null)
                {             
                    Button_SubItemBuy.gameObject.SetActive(true);
                    Button_SubItemBuy.SetPrice(buy_sub_info.buy_asset_type, buy_sub_info.buy_price);
                }
            }
        }
    }

    protected override void SendPKBuyItem( int product_id, string product_key )
    {
        BuyItemInfo buyItemInfo = Global_BuyItemTable.GetBuyItemInfo(product_id);
        // Stored now because the response handler runs later and needs it to remove the pack.
        m_draw_index = buyItemInfo.item_index;

        GARVEDEX.CS_UseClothesPackItemItem send_packet = new GARVEDEX.CS_UseClothesPackItemItem();
        send_packet.product_index = product_id;

        // Serialized with PacketManager's asy and compressCD settings; the response is decoded
        // with the same settings.
        string body = JsonMapper.ToPacketJson(send_packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        // UseClothesPackItemItemResponseFunc handles the reply once the request completes.
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/UseClothesPackItem.aspx", body, UseClothesPackItemItemResponseFunc);
    }

    private System.Collections.IEnumerator UseClothesPackItemItemResponseFunc(UnityEngine.WWW www)
    {
        // Waits for the request; on a transport error nothing further happens.
        yield return www;

        if (www.error == null)
        {
            try
            {
                GARVEDEX.SC_UseClothesPackItemItem spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_UseClothesPackItemItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
                // Memcached errors get their own popup; any other non-success code shows the
                // localized text of the code's name.
                if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                }
                else if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
                {
                    BelmeLia.LOG_ITEM_ITEMLOTTERY nm_log_lottery
                        = new BelmeLia.LOG_ITEM_ITEMLOTTERY();

                    System.Text.StringBuilder str_log = new System.Text.StringBuilder();                    

                    // Balances from before the update, used later to work out the amounts spent
                    // for the log.
                    int prev_gold = CommonDataCenter.GetGOLD();
                    short prev_cash = CommonDataCenter.GetCASH();

                    // Server values overwrite the local balances, and then the top menu is
                    // redrawn.
                    CommonDataCenter.SetCASH(spacket.cash);
                    CommonDataCenter.SetGOLD(spacket.game_money);
		            CommonTopMenuGlobal.UpdateTopMenu();

                    // If the server returns the pack instance, it replaces the one held. If not,
                    // the pack identified by m_draw_index is removed.
                    if (spacket.clothes_pack_item_instance != null)
                    {
                        CommonDataCenter.m_Inventory.AddClothesPackItemFromInstance(spacket.clothes_pack_item_instance, true);
                    }
                    else
                    {
                        CommonDataCenter.m_Inventory.RemoveClothesPackItem(m_draw_index);
                    }

                    if (spacket.clothes_item_instance_list != null)
                    {
                        for (int i = 0; i < spacket.clothes_item_instance_list.Count; ++i)
                        {
                            // Builds a comma-separated list of the received item indexes; for
                            // example, items 501 and 502 give "501,502".
                            if (str_log.Length != 0)
                            {
                                str_log.Append(",");
                            }

                            if (CommonDataCenter.m_Inventory.AddClothesItemFromInstance(spacket.clothes_item_instance_list[i]) == false)
                            {
                                
                            }

                            // The gain notice to chat is sent only when the platform is the editor.
                            if (PlatformManager.Instance.Platform == Platform.Editor)
                            {
                                Global_ClothesItemInstance instanceItem = spacket.clothes_item_instance_list[i];
                                Global_ClothesItemInfo costume_info = Global_ClothesItemTable.GetItemInfo(instanceItem.item_index);
                                if (null != costume_info)
                                {
                                    ChatConnector.Instance.SendCS_UserNotify(eNotifyType.ITEM_GAIN_SHOP, (eEquipItemGrade)costume_info.grade_cd, costume_info.item_name, string.Empty);
                                }
                            }

                            str_log.Append(spacket.clothes_item_instance_list[i].item_index);
                        }

                        UIPanel panel = PanelManager.GetPanel( "Popup_CardPackResult" );
                        if ( panel != null )
                        {
                            Popup_CardPackResult result = panel.GetComponent<Popup_CardPackResult>();
                            if ( result != null )
                            {
                                // A single item uses the one-item overload; several items use the
                                // list overload.
                                if ( spacket.clothes_item_instance_list.Count == 1 )
                                    result.InitCardPack( spacket.clothes_item_instance_list[0], -1 );
                                else
                                    result.InitCardPack( spacket.clothes_item_instance_list, -1 );
                            }
                        }                        
                    }

                    //card pack refresh
                    RefrashPageInfo();

                    nm_log_lottery.Level        = CommonDataCenter.m_userInfo.GetLevel();
                    nm_log_lottery.Grade        = CommonDataCenter.m_userInfo.GetGrade();
                    nm_log_lottery.GetItemIDX   = str_log.ToString();
                    nm_log_lottery.UseItem      = m_draw_index;
                    // Spent amount is before minus after; for example, 1000 gold before and 800
                    // returned gives UseGold 200.
                    nm_log_lottery.UseGold      = prev_gold - spacket.game_money;
                    nm_log_lottery.UseCash      = prev_cash - spacket.cash;
                    nm_log_lottery.MyGold       = CommonDataCenter.GetGOLD();
                    nm_log_lottery.MyCash       = CommonDataCenter.GetCASH();
                    nm_log_lottery.TopClear         = CommonDataCenter.m_slog_TopClear;
                    nm_log_lottery.RecentlyStage    = CommonDataCenter.m_slog_RecentlyStage;
                    nm_log_lottery.RStageResult     = CommonDataCenter.m_slog_RStageResult;
                    nm_log_lottery.TotalPlayCnt     = CommonDataCenter.m_slog_TotalPlayCnt;

                    BelmeLiaManager.Instance.SendLog_ITEM_ITEMLOTTERY(nm_log_lottery);

                    // Missions cleared by this purchase are reported after the log is sent.
                    AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);
                }
                else
                {
                    PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception in decoding or handling is reported with its message, its first
                // stack frame and the asy value, and is not thrown out of the coroutine.
                StackTrace st = new StackTrace(ex, true);
                StackFrame frame = st.GetFrame(0);
                string error = string.Format("Exception: {0}, Stack: {1}, asy: {2}", ex.Message, frame != null ? frame.ToString() : string.Empty, PacketManager.Instance.asy);
                PacketManager.Instance.SendErrorReport("UseClothesPackItemItemResponseFunc", error);
            }
        }

    }

    /// <summary>
    /// Opens the costume list popup, first initializing it if the component is present.
    /// </summary>
    public void OnBtn_CostumeList()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        UIPanel panel = PanelManager.GetPanel(STRING_COSTUME_POPUP);
        if (panel != null)
        {
            Popup_CostumeList costumeList = panel.GetComponent<Popup_CostumeList>();
            if (costumeList != null) costumeList.InitPopup();
            PanelManager.ShowPanel(STRING_COSTUME_POPUP, true);
        }
    }
}
