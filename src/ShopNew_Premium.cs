/*
 * Shop page for premium products, which are one-time purchases. CheckIsValid looks the product up
 * in the global premium list and the owned list in CommonDataCenter, and refuses it when it is
 * missing or already owned. BuyItem adds a guest-login warning to the confirm popup before the
 * inherited purchase flow, which ends in an in-app store purchase. SendGetPremiumProductList
 * reloads both lists from the server and refreshes the shop. ForcePayProductPayResponseFunc
 * handles a forced-pay reply by requesting that reload on success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Shared;
using UnityEngine;
using LitJson;

/// <summary>
/// 프리미엄 제품은 구매로 오픈
/// </summary>
public class ShopNew_Premium : ShopNew_Base
{
    // 임시용
    private int m_draw_index;

    public ShopNew_Premium()
    {

    }

    // select product 보유 개수 변경 때 호출
    public override void RefrashPageInfo()
    {
        // Premium products have no end time, so the timer is hidden and only the info type is set.
        UserInfo.SetInfoType(m_product_info.shopInfoType);
        UserInfo.ShowRemainTime(false);
    }

    protected override bool CheckIsValid( int product_id, string product_key )
    {
        PremiumProductInfo info = CommonDataCenter.m_GlobalPremiumList.Find(x => x.m_ProductName == product_key);
        PremiumOwnedInfo belong = CommonDataCenter.m_GlobalPremiumOwnList.Find(x => x.m_ProductName == product_key);

        // The catalogue check comes before the ownership check, so a product in neither list
        // reports not-exist rather than already-bought.
        if (info == null)
        {
            PopupManager.ViewPopup1(Localization.Get("SHOP_NEW_NOT_EXIST"), null, PopupColorType.Yellow, false);
            return false;
        }
        else if (belong != null)
        {
            PopupManager.ViewPopup1(Localization.Get("SHOP_PREMIUM_ALREADY_BUY"), null, PopupColorType.Yellow, false);
            return false;
        }

        return true;
    }

    public override void BuyItem()
    {
        if (PacketManager.Instance.isGuest && !GameServerInfo.serverInfo.useGuestBilling)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_GUEST_BILLING_DISABLED"), null, PopupColorType.Blue, 18);
            return;
        }


        string message = string.Format(Localization.Get("POPUP_DESC_BUY_CLUB_SKIN_ITEM"), Localization.Get(m_product_info.product_name));

        string add_message = string.Empty;

        // Guests get both warning lines after a single line break; logged-in users get only the
        // second line, after a blank line.
        if (PacketManager.Instance.isGuest)
        {
            add_message = string.Format("\n{0}\n{1}", Localization.Get("POPUP_WARNING_GUESTLOGIN_BUY_1"), Localization.Get("POPUP_WARNING_GUESTLOGIN_BUY_2"));
        }
        else
        {
            add_message = string.Format("\n\n{0}", Localization.Get("POPUP_WARNING_GUESTLOGIN_BUY_2"));
        }

        string show_message = string.Format("{0}{1}", message, add_message);

        // base.BuyItem runs only as the popup callback.
        PopupManager.ViewPopup2(show_message, base.BuyItem, null, PopupColorType.Yellow);
    }

    protected override void SendPKBuyItem( int product_id, string product_key )
    {
        IAPManager.Instance.Purchase(product_key);
    }

    private IEnumerator ForcePayProductPayResponseFunc( WWW www )
    {
        yield return www;

        if (www.error == null)
        {
            try
            {
                GARVEDEX.SC_ForcePayProductPay spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_ForcePayProductPay>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

                // A memcached error gets its own popup and ends the handler without showing the
                // error-code popup below.
                if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }
                
                // Success only triggers a list reload; the success popup and the data update come
                // from GetPremiumProductListFunc.
                if (spacket.error_info.error_code == 0)
                {
                    SendGetPremiumProductList();
                }
                else
                {
                    PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
                }
            }
            catch (Exception e)
            {
                // Parse or handling failures are not rethrown. They are reported with the
                // exception message, the first stack frame and PacketManager's asy value.
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(e, true);
                System.Diagnostics.StackFrame curStackFrame = stackTrace.GetFrame(0);
                string strStack = null != curStackFrame ? curStackFrame.ToString() : string.Empty;

                string error = string.Format("Exception: {0}, Stack: {1}, asy: {2}", e.Message, strStack, PacketManager.Instance.asy);

                PacketManager.Instance.SendErrorReport("ForcePayProductPayResponseFunc", error);
                yield break;
            }
        }
    }

    // 쇼핑 프리미엄 상품 구매시 상품 리스트.
    public static void SendGetPremiumProductList()
    {
        GARVEDEX.CS_GetPremiumProductList send_packet = new GARVEDEX.CS_GetPremiumProductList();

        string js = LitJson.JsonMapper.ToPacketJson(send_packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

        // 받는 쪽으로 받았다는 PK통지 하는 부분(0 = res함수 수행 후 PK통지.1 = 여기 패킷 받았다고 PK통지)
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "/SHOP/GetPremiumProductList.aspx", js, GetPremiumProductListFunc, true, false);
    }

    private static IEnumerator GetPremiumProductListFunc( WWW www )
    {
        yield return www;

        if (www.error == null)
        {
            try
            {
                GARVEDEX.SC_GetPremiumProductList packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_GetPremiumProductList>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

                // A null packet is ignored with no popup; only a parsed packet with a non-zero
                // error code shows a popup, keyed by the error code's name.
                if (packet != null)
                {
                    if (packet.error_info.error_code == 0)
                    {
                        PopupManager.ViewPopup1(Localization.Get("SHOP_PREMIUM_BUY_SUCCESS"), null, PopupColorType.Blue, false);
                        // Both lists are replaced together so CheckIsValid sees a matching
                        // catalogue and owned set, and then all shop pages refresh.
                        CommonDataCenter.m_GlobalPremiumList = packet.m_ProductList;
                        CommonDataCenter.m_GlobalPremiumOwnList = packet.m_OwnedList;

                        ShopNew_Base.RepreshShopNew();
                    }
                    else
                    {
                        PopupManager.ViewPopup1(Localization.Get(packet.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(e, true);
                System.Diagnostics.StackFrame curStackFrame = stackTrace.GetFrame(0);
                string strStack = null != curStackFrame ? curStackFrame.ToString() : string.Empty;

                string error = string.Format("Exception: {0}, Stack: {1}, asy: {2}", e.Message, strStack, PacketManager.Instance.asy);

                PacketManager.Instance.SendErrorReport("GetPremiumProductListFunc", error);
                yield break;
            }
        }
    }
}
