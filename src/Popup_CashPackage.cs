/*
 * Cash package event popup that reports back through one SendMessage callback. Show picks the
 * event package with the lowest m_Cash from CommonDataCenter, shows a transparent loading overlay
 * and asks CDNImageDrawer to build the package image. The popup becomes visible, and its buttons
 * start working, only once the image callback arrives. With no package to show, the overlay is
 * removed and the callback fires at once. A private chain of event reward checks is also kept
 * here, with each request sent only after the previous one succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Popup_CashPackage : PopupAnimation {

    public GameObject m_CDNParent = null;
    GameObject event_img = null;
    /// <summary>
    /// Set only by CDNCallback; until then both buttons ignore clicks.
    /// </summary>
    bool isShowEnd = false;
    Shared.EventCashPackageInfo m_ecp = null;
    GameObject m_callback_target = null;
    string m_callback_func = null;

    /// <summary>
    /// The callback is a method name sent to the target with SendMessage when the popup ends, or at
    /// once if there is nothing to show.
    /// </summary>
    public void Set_Callback(GameObject target, string name)
    {
        m_callback_target = target;
        m_callback_func = name;
    }
    public void Show()
    {
        LoadingPanelManager.ShowTransparent("Popup_CashPackage");

        // The strict < keeps the first of equal prices. Example: for packages costing 500, 300 and
        // 300, the first 300 one is selected.
        int min = int.MaxValue;

        CommonDataCenter.m_MyEventCashPackageInfoList.ForEach(delegate(Shared.EventCashPackageInfo evt)
        {
            if (evt.m_Cash < min)
            {
                m_ecp = evt;
                min = evt.m_Cash;
            }
        });

        // With nothing to show, the overlay is taken down and the callback runs right away,
        // without the popup ever appearing.
        if (m_ecp == null)
        {
            LoadingPanelManager.HideTransparent("Popup_CashPackage");
            Exec_Callback();

            return;
        }

        // An image from a previous Show is destroyed first, so repeated calls leave only one image
        // under m_CDNParent.
        if (event_img != null)
        {
            Destroy(event_img);
            event_img = null;
        }
        event_img = CDNImageDrawer.instance.MakeEventObject(CDNImageDrawer.eEventImageDrawerType.EVENT_MAIN, m_ecp.m_EventCashProductName, m_CDNParent, CDNCallback);
    }

    /// <summary>
    /// Runs when the image is ready. It enables the buttons, removes the overlay under the same key
    /// Show used, and then shows the popup.
    /// </summary>
    void CDNCallback()
    {
        isShowEnd = true;
        LoadingPanelManager.HideTransparent("Popup_CashPackage");

        gameObject.SetActive(true);
    }
    /// <summary>
    /// Buy and Close act the same way: sound, callback, hide. Which button was pressed is not
    /// passed on.
    /// </summary>
    public void OnButton_Buy()
    {
        if (isShowEnd)
        {
            SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
            Exec_Callback();
            gameObject.SetActive(false);
        }
    }
    public void OnButton_Close()
    {
        if (isShowEnd)
        {
            SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
            Exec_Callback();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing when no target was set.
    /// </summary>
    void Exec_Callback()
    {
        if (m_callback_target != null)
        {
            m_callback_target.SendMessage(m_callback_func);
        }
    }

    /// <summary>
    /// First step of the chain: it checks charge events. Its response handler sends the cash
    /// package check, whose handler in turn sends the normal event check.
    /// </summary>
    private void SendCS_EventCheckCharge()
    {
        var packet = new GARVEDEX.CS_EventCheckReward();
        packet.eventGroupType = Shared.eEventGroupType.EVENT_GROUP_CHARGE;
        packet.marketCode = Shared.eMarketCode.GOOGLE_PLAY;

        var obj = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "EVENT/EventCheckReward.aspx",
            obj, EventChargeResponseFunc, false, false);
    }

    /// <summary>
    /// Waits for the request and stops on a transport error. On the memcached code it shows the
    /// error popup, it reports any other failure, and it moves on only when the code is
    /// ERR_SUCCEED.
    /// </summary>
    private IEnumerator EventChargeResponseFunc(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            var js = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_EventCheckReward>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (js.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }
            else if (js.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
            {
                PacketManager.Instance.SendErrorReport(js.error_info);
                yield break;
            }

            this.SendCS_EventCheckCashPackage();
        }
        yield break;
    }

    private void SendCS_EventCheckCashPackage()
    {
        var packet = new GARVEDEX.CS_EventCheckReward();
        packet.eventGroupType = Shared.eEventGroupType.EVENT_GROUP_CASH_PACKAGE;
        packet.marketCode = Shared.eMarketCode.GOOGLE_PLAY;

        var obj = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "EVENT/EventCheckReward.aspx",
            obj, EventCashPackageResponseFunc, false, false);
    }

    private IEnumerator EventCashPackageResponseFunc(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            var js = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_EventCheckReward>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (js.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }
            else if (js.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
            {
                PacketManager.Instance.SendErrorReport(js.error_info);
                yield break;
            }

            this.SendCS_EventCheck();
        }
        yield break;
    }

    private void SendCS_EventCheck()
    {
        var packet = new GARVEDEX.CS_EventCheckReward();
        packet.eventGroupType = Shared.eEventGroupType.EVENT_GROUP_NORMAL;
        packet.marketCode = Shared.eMarketCode.GOOGLE_PLAY;

        var obj = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "EVENT/EventCheckReward.aspx",
            obj, EventResponseFunc, false, false);
    }

    /// <summary>
    /// Last step of the chain; a success ends it with nothing further to do.
    /// </summary>
    private IEnumerator EventResponseFunc(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            var js = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_EventCheckReward>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (js.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }
            else if (js.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
            {
                PacketManager.Instance.SendErrorReport(js.error_info);
                yield break;
            }
        }
        yield break;
    }

}
