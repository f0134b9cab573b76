/*
 * Buys more challenge plays. The popup shows current cash against the recharge cost from the
 * shared challenge info, checks the balance locally, and then asks the server to recharge. A reply
 * either updates the shared challenge counters and currency balances and calls the confirm
 * callback, or routes the player to a cash purchase, or refreshes challenge info when the server
 * reports a stale copy or remaining plays. One isSendPk flag covers both the recharge request and
 * the refresh request, and the button handlers do nothing while it is set.
 */
using UnityEngine;
using System.Collections;
using GARVEDEX;
using Shared;
using LitJson;

public class Popup_ChallengeRecharge : MonoBehaviour
{
	public UILabel Text_CurrentTrophy;
	public UILabel Text_RechargeTrophy;
	public UILabel Text_MissionDesc;

    bool isSendPk = false;

	/// <summary>
	/// Set by InitPopup; either may be null, and both default to null. Each is set to null after
	/// this popup invokes it directly.
	/// </summary>
	System.Action m_callback_confirm;
	System.Action m_callback_cancel;

    public void InitPopup( System.Action callback_confirm = null, System.Action callback_cancel = null )
	{
		m_callback_confirm = callback_confirm;
		m_callback_cancel = callback_cancel;

		// Both labels show plain integers taken from shared data, for example 120 for current cash
		// and 30 for the cost.
		SetRechargeTrophy(  );
	}

	void SetRechargeTrophy()
	{
		Text_CurrentTrophy.text = CommonDataCenter.GetCASH().ToString( );
		Text_RechargeTrophy.text = CommonDataCenter.m_ChallengeInfo.costItemQty.ToString( );
	}

	public void OnBtn_Close( )
	{
		//닫기 를 눌러도 이쪽에서 보내줘야 어디에서 누른건지 알 수 있다.
		//취소랑 다를게 없다.
		if( isSendPk )
			return;

		if( m_callback_cancel != null )
		{
			m_callback_cancel();
			m_callback_cancel = null;
		}

		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive( false );
	}

	public void OnBtn_Charge( )
	{
		if( isSendPk )
			return;

		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Comparing first avoids a server round trip when the balance is already short. The server
		// result ERR_NOT_ENOUGH_CASH is still handled in the reply.
		if( CommonDataCenter.GetCASH() < CommonDataCenter.m_ChallengeInfo.costItemQty )
		{
			//현금 충전 팝업
			if( Application.loadedLevelName == "Scene_InGameGlobal" )
			{
				// Inside Scene_InGameGlobal only a one-button notice appears. Elsewhere a
				// two-button popup offers Panel_CashShop.BuyCashPopup. In both cases the cancel
				// callback is handed to that popup.
				PopupManager.ViewPopup1(Localization.Get("ERR_NOT_ENOUGH_CASH"), m_callback_cancel);
				gameObject.SetActive(false);
			}
			else
			{
				PopupManager.ViewPopup2(Localization.Get("POPUP_CONFIRM_BUY_CASH"), Panel_CashShop.BuyCashPopup, m_callback_cancel, PopupColorType.Yellow);
				gameObject.SetActive(false);
			}
        }
		else
		{
			SendPKRechargeChallengePlayCount();
        }
	}


    public void SendPKRechargeChallengePlayCount()
    {
        if (isSendPk)
            return;
        isSendPk = true;

        GARVEDEX.CS_RechargeChallengePlayCount packet = new GARVEDEX.CS_RechargeChallengePlayCount();

        // 패킷 제작
        string msg = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse((GameServerInfo.ServerAddress + "GAME/RechargeChallengePlayCount.aspx"),
                                                        msg,
                                                        RechargeChallengePlayCountResponseFunc);
    }

    IEnumerator RechargeChallengePlayCountResponseFunc(WWW www)
    {
        yield return www;
        // Cleared right after the reply arrives so that the refresh sent from the stale-info and
        // remaining-count branches is not blocked by this same flag.
        isSendPk = false;

        if (www.error == null)
        {
            // 패킷과의 연동을 체크
            GARVEDEX.SC_RechargeChallengePlayCount packet;
            packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_RechargeChallengePlayCount>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }

            // For a stale copy or plays still remaining, the popup stays open and requests fresh
            // challenge info. That reply redraws the trophy labels.
            if (packet.error_info.error_code == eErrorCode.ERR_NOT_UPDATE_CHALLENGE_INFO)
            {
                PopupManager.ViewPopup1(Localization.Get("ERR_NOT_UPDATE_CHALLENGE_INFO"), null);
                SendPKChallengeInfo();
            }
			else if (packet.error_info.error_code == eErrorCode.ERR_REMAIN_PLAY_COUNT)
            {
                PopupManager.ViewPopup1(Localization.Get("ERR_REMAIN_PLAY_COUNT"), null);
                SendPKChallengeInfo();
            }
            else if (packet.error_info.error_code == eErrorCode.ERR_NOT_ENOUGH_CASH)
            {
                //현금 충전 팝업
				if( Application.loadedLevelName == "Scene_InGameGlobal" )
				{
					PopupManager.ViewPopup1(Localization.Get("ERR_NOT_ENOUGH_CASH"), m_callback_cancel);
				}
				else
				{
					PopupManager.ViewPopup2(Localization.Get("POPUP_CONFIRM_BUY_CASH"), Panel_CashShop.BuyCashPopup, m_callback_cancel, PopupColorType.Yellow);
				}
            }
            else if (packet.error_info.error_code == eErrorCode.ERR_SUCCEED)
            {
                // Counters and cost are copied field by field into the existing shared info rather
                // than replacing it, so its other fields, such as the end time, are kept.
                CommonDataCenter.m_ChallengeInfo.rechargeCount = packet.rechargeCount;
                CommonDataCenter.m_ChallengeInfo.remainPlayCount = packet.remainPlayCount;
                CommonDataCenter.m_ChallengeInfo.maxPlayCount = packet.maxPlayCount;
                CommonDataCenter.m_ChallengeInfo.costItemIndex = packet.costItemIndex;
                CommonDataCenter.m_ChallengeInfo.costItemQty = packet.costItemQty;
				// The cash balance is set from the reply's trophy field, matching the trophy label
				// that SetRechargeTrophy fills from GetCASH.
				CommonDataCenter.SetCASH(packet.trophy);
                CommonDataCenter.SetGOLD(packet.gold);
                CommonDataCenter.SetTEEPEG(packet.teepeg);
				CommonDataCenter.m_GlobalStageModeData.aquired_star = packet.star;

                // The top menu is refreshed only after every balance is written, so it shows the
                // new totals.
                CommonTopMenuGlobal.UpdateTopMenu();

                if (m_callback_confirm != null)
                {
                    m_callback_confirm();
                    m_callback_confirm = null;
                }
                gameObject.SetActive(false);
            }
			else
			{
				// Any other error runs the cancel callback first, then reports the error and shows
				// the localized message keyed by the error code's name.
				if( m_callback_cancel != null )
				{
					m_callback_cancel();
					m_callback_cancel = null;
				}

				PacketManager.Instance.SendErrorReport(packet.error_info);
				PopupManager.ViewPopup1(Localization.Get(packet.error_info.error_code.ToString()), null);
            }
        }
    }

    public void SendPKChallengeInfo()
    {
        if (isSendPk)
            return;
        isSendPk = true;

        GARVEDEX.CS_GetChallengeInfo packet = new GARVEDEX.CS_GetChallengeInfo();

        // 패킷 제작
        string msg = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse((GameServerInfo.ServerAddress + "GAME/GetChallengeInfo.aspx"),
                                                        msg,
                                                        ChallengeInfoResponseFunc);
    }

    /// <summary>
    /// Replaces the whole shared challenge info with the reply. On success it also sets the server
    /// time and redraws the two trophy labels, leaving the popup open.
    /// </summary>
    IEnumerator ChallengeInfoResponseFunc(WWW www)
    {
        yield return www;
        isSendPk = false;

        if (www.error == null)
        {
            // 패킷과의 연동을 체크
            CommonDataCenter.m_ChallengeInfo = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_GetChallengeInfo>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (CommonDataCenter.m_ChallengeInfo.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }

            if (CommonDataCenter.m_ChallengeInfo.error_info.error_code == eErrorCode.ERR_SUCCEED)
            {
                Time_Handler.ServerTime = CommonDataCenter.m_ChallengeInfo.now;
				SetRechargeTrophy( );
            }
        }
    }
}
