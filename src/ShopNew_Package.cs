/*
 * Shop page for products sold through package events. Init and CheckIsValid both scan
 * CommonDataCenter.m_PackageEvents for the event whose info list names the product. Init keeps
 * that match to drive the shared remaining-time display, and CheckIsValid uses it to refuse ended
 * events. Buying goes through a confirm popup into the inherited purchase flow, which ends in an
 * in-app store purchase in SendPKBuyItem. SendGetEventList reloads every event collection from the
 * server and refreshes the shop.
 */
using UnityEngine;
using System.Collections;
using Shared;
using System.Collections.Generic;
using LitJson;

public class ShopNew_Package : ShopNew_Base
{
    private EventInfoPackage m_package = null;
    private EventInfoPackageInfo m_package_info = null;

    public ShopNew_Package()
    {
    }

    public override void Init( Global_ShopProductInfo product_info )
    {
        base.Init(product_info);

        // The first event whose info list contains product_key wins; if none does, both fields
        // stay null and the timer is hidden.
        foreach (var package in CommonDataCenter.m_PackageEvents.Values)
        {
            EventInfoPackageInfo info = package.m_InfoList.Find(x => x.m_ProductName == product_key);

            if (info != null)
            {
                m_package = package;
                m_package_info = info;
                break;
            }
        }

        SetRemainTime();
    }

    // select product 보유 개수 변경 때 호출
    public override void RefrashPageInfo()
    {
        SetRemainTime();
    }

    /// <summary>
    /// Shows the matched event's end time on the shared user-info bar, or hides the timer when the
    /// product belongs to no package event.
    /// </summary>
    private void SetRemainTime()
    {
        if (m_package != null)
        {
            UserInfo.SetRemainTime(m_package.m_EndTime);
            UserInfo.SetInfoType(m_product_info.shopInfoType);
            UserInfo.ShowRemainTime(true);
        }
        else
            UserInfo.ShowRemainTime(false);
    }

    public override void BuyItem()    
    {
        // Guests are stopped here, before the confirm popup, when the server disallows guest
        // billing; CheckIsValid repeats the same test.
        if (PacketManager.Instance.isGuest && !GameServerInfo.serverInfo.useGuestBilling)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_GUEST_BILLING_DISABLED"), null, PopupColorType.Blue, 18);
            return;
        }

        string message = string.Format(Localization.Get("POPUP_DESC_BUY_CLUB_SKIN_ITEM"), Localization.Get(m_product_info.product_name));

        // base.BuyItem is handed to the popup as its callback, so the inherited purchase path runs
        // only through the popup.
        PopupManager.ViewPopup2(message, base.BuyItem, null, PopupColorType.Yellow);
    }

    protected override bool CheckIsValid( int product_id, string product_key )
    {
        if (!GameServerInfo.serverInfo.useGuestBilling && PacketManager.Instance.isGuest)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_GUEST_BILLING_DISABLED"), null, PopupColorType.Yellow, 18);
            return false;
        }

        foreach (var package in CommonDataCenter.m_PackageEvents.Values)
        {
            EventInfoPackageInfo info = package.m_InfoList.Find(x => x.m_ProductName == product_key);

            if (info != null)
            {
                // An event whose end time is earlier than the server clock counts as over, so the
                // product is refused even though it is listed.
                if (package.m_EndTime < Time_Handler.ServerTime)
                {
                    PopupManager.ViewPopup1(Localization.Get("SHOP_DESC_TIMEOVER"), null, PopupColorType.Yellow, 18);
                    return false;
                }

                return true;
            }
        }

        // Reached only when no package event lists the product at all.
        PopupManager.ViewPopup1(Localization.Get("SHOP_NEW_NOT_EXIST"), null, PopupColorType.Yellow, false);

        return false;
    }

    protected override void SendPKBuyItem( int product_id, string product_key )
    {

        IAPManager.Instance.Purchase(product_key);
    }

    public static void SendGetEventList()
    {
        GARVEDEX.CS_GetEventList send_packet = new GARVEDEX.CS_GetEventList();

        string js = LitJson.JsonMapper.ToPacketJson(send_packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

        // 받는 쪽으로 받았다는 PK통지 하는 부분(0 = res함수 수행 후 PK통지.1 = 여기 패킷 받았다고 PK통지)
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "EVENT/GetEventList.aspx", js, GetEventListFunc, true, false);
    }

    /// <summary>
    /// GetEventList 응답
    /// </summary>
    /// <param name="www"></param>
    /// <returns></returns>
    private static IEnumerator GetEventListFunc( WWW www )
    {
        yield return www;

        if (www.error == null)
        {
            GARVEDEX.SC_GetEventList packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_GetEventList>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            // On a successful reply all five event collections in CommonDataCenter are replaced
            // together. Every open shop page is then refreshed so package timers and validity use
            // the new data.
            if (packet != null && packet.error_info.error_code == 0)
            {
                PopupManager.ViewPopup1(Localization.Get("SHOP_PACKAGE_BUY_SUCCESS"), null, PopupColorType.Blue, false);

                CommonDataCenter.m_GlobalEventInfoList = packet.m_EventInfoList;
                CommonDataCenter.m_StageEvents = packet.m_StageEvents;
                CommonDataCenter.m_TicketSales = packet.m_TicketSales;
                CommonDataCenter.m_ChargeCashs = packet.m_ChargeCashEvents;
                CommonDataCenter.m_PackageEvents = packet.m_PackageEvents;

                ShopNew_Base.RepreshShopNew();
            }
        }
    }
}
