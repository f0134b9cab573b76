/*
 * Shows the challenge list. It fills slot widgets from the global challenge table, starts a
 * countdown to the shared challenge end time, and registers a server refresh as that countdown's
 * callback. InitMain runs at Start and again after every successful refresh, so the slots and
 * timer match whatever Global_ChallengeTable and CommonDataCenter.m_ChallengeInfo hold at that
 * moment. One pending-request flag keeps at most one info request in flight.
 */
using UnityEngine;
using System.Collections;
using Shared;
using System.Collections.Generic;
using GARVEDEX;
using LitJson;


public class Panel_ChallengeMode : MonoBehaviour
{
    public Slot_ChallengeMode[] Slot_Challenges;
    public Slot_RemainTime Slot_ChallengeRemainTime;
    bool isSendPk = false;

    void Start()
    {
        InitMain();
    }

    public void InitMain()
    {
        List<ChallengeInfo> info_list;
        info_list = Global_ChallengeTable.Instance.GetAllChallengeInfo();

        // Slots past the table's entry count are hidden, and entries past the slot count are never
        // shown. With 5 slots and 3 entries, slots 3 and 4 are deactivated.
        for (int i = 0; i < Slot_Challenges.Length; ++i)
        {
            if (i < info_list.Count)
            {
                ChallengeInfo single_info = info_list[i];
                Slot_Challenges[i].SetSlot(single_info);
                Slot_Challenges[i].gameObject.SetActive(true);
            }
            else
            {
                Slot_Challenges[i].gameObject.SetActive(false);
            }
        }

        Slot_ChallengeRemainTime.SetRemainTime(CommonDataCenter.m_ChallengeInfo.endTime);
        // Because InitMain runs again after each refresh, this callback is registered again with
        // every rebuild.
        Slot_ChallengeRemainTime.SetCallback(SendPKChallengeInfo);
    }

    public void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        gameObject.SetActive(false);
    }

    public void ShowChallengeLevel(ChallengeInfo challenge_info)
    {
        UIPanel panel = PanelManager.GetPanel("Panel_ChallengeModeLevel");
        if (panel != null)
        {
            Panel_ChallengeModeLevel panel_level;
            panel_level = panel.GetComponent<Panel_ChallengeModeLevel>();
            if (panel_level != null)
            {
                panel_level.InitMain(challenge_info);
                panel_level.gameObject.SetActive(true);

                // This panel hides itself only when both the level panel and its component were
                // found, so a missing panel leaves the player on this screen.
                gameObject.SetActive( false );
            }
        }      
    }

    public void SendPKChallengeInfo()
    {
        // Skipping while inactive means a callback arriving after the panel has closed sends no
        // request.
        if( gameObject.activeSelf == false )
            return;

        if (isSendPk)
            return;
        isSendPk = true;

        GARVEDEX.CS_GetChallengeInfo packet = new GARVEDEX.CS_GetChallengeInfo();

        // 패킷 제작
        string msg = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse((GameServerInfo.ServerAddress + "GAME/GetChallengeInfo.aspx"),
                                                        msg,
                                                        ChallengeInfoResponseFunc,
														isCheckFocus:false);
    }

    /// <summary>
    /// The flag is cleared as soon as the reply arrives, before parsing, so any reply, failed or
    /// not, allows the next request.
    /// </summary>
    IEnumerator ChallengeInfoResponseFunc(WWW www)
    {
        yield return www;
        isSendPk = false;

        if (www.error == null)
        {
            // 패킷과의 연동을 체크
            CommonDataCenter.m_ChallengeInfo = JsonMapper.ToPacketObject<SC_GetChallengeInfo>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            // The shared challenge info has already been replaced by the parsed reply before this
            // check, whatever its error code turns out to be.
            if (CommonDataCenter.m_ChallengeInfo.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }

            if (CommonDataCenter.m_ChallengeInfo.error_info.error_code == eErrorCode.ERR_SUCCEED)
            {
                // The server's time is stored before InitMain rebuilds the slots and timer from
                // the new info.
                Time_Handler.ServerTime = CommonDataCenter.m_ChallengeInfo.now;
                InitMain();
            }
        }
    }
}
