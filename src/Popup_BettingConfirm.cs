/*
 * Confirms a challenge bet. Initialize shows the player's gold and a localized description built
 * from the bet's item quantity and bonus multiple, and it stores a callback. Confirm sends the bet
 * request for the stored betting index. The callback runs only when the server replies with
 * success; other error codes show a localized popup and are sent as an error report.
 */
using Shared;
using System.Collections;
using UnityEngine;

public class Popup_BettingConfirm : MonoBehaviour
{
    public UILabel Text_GoldNum;
    public UILabel Text_BettingDesc;

    /// <summary>
    /// Also gates the request: with no callback stored, Confirm sends nothing.
    /// </summary>
    System.Action m_confrimFunc;
    ChallengeBettingInfo m_betting_info = null;

    /// <summary>
    /// True while a bet request is awaiting its reply. Repeated taps are dropped until the response
    /// coroutine clears it.
    /// </summary>
    bool SendPk;

    public void Initialize(ChallengeBettingInfo betting_info, System.Action confirmFunc)
    {
        m_betting_info = betting_info;
        // N0 groups digits and drops decimals, so 1234567 gold shows as 1,234,567 under an English
        // culture.
        Text_GoldNum.text = string.Format("{0:N0}", CommonDataCenter.GetGOLD());

        // The item quantity and bonus multiple are passed as format arguments 0 and 1 of the
        // localized text.
        Text_BettingDesc.text = string.Format(Localization.Get("CHALLENGE_BETTING_POPUP_DESC"), m_betting_info.bettingItemQty, m_betting_info.bonusMultiple);
        m_confrimFunc = confirmFunc;
    }

    public void OnButton_Confirm()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (m_confrimFunc != null)
        {
            SendPKRequestBettingOnChallenge();
        }
    }

    public void OnButton_Cancel()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Cancel only hides the popup; the stored callback and betting info stay until the next
        // Initialize.
        gameObject.SetActive(false);
    }

    public void SendPKRequestBettingOnChallenge()
    {
        if (SendPk)
            return;

        SendPk = true;

        GARVEDEX.CS_RequestBettingOnChallenge packet = new GARVEDEX.CS_RequestBettingOnChallenge();
        packet.bettingIndex = m_betting_info.bettingIndex;

        string msg = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse((GameServerInfo.ServerAddress + "GAME/RequestBettingOnChallenge.aspx"),
                                                        msg,
                                                        RequestBettingOnChallengeResponseFunc);
    }

    IEnumerator RequestBettingOnChallengeResponseFunc(WWW www)
    {
        yield return www;

        // Cleared before parsing, so a failed reply or a transport error still unlocks the confirm
        // button.
        SendPk = false;

        if (www.error == null)
        {
            GARVEDEX.SC_RequestBettingOnChallenge spacket;
            spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_RequestBettingOnChallenge>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                // A memcached failure shows its own popup and stops here, so neither the callback
                // nor the error report runs.
                yield break;
            }

            if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
            {
                if (m_confrimFunc != null)
                {
                    m_confrimFunc();
                }
            }
            else
            {
                PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null);
                PacketManager.Instance.SendErrorReport(spacket.error_info);
            }
        }
    }
}
