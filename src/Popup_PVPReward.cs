/*
 * Requests the battle prize for the given game IDs from the server, adds the summed prize to the
 * player's gold and tournament prize total, fills the prize labels and, when asked, shows itself.
 * Once active, it hides itself after about three seconds.
 */
using UnityEngine;
using System.Collections;
using Shared;
using LitJson;
using GARVEDEX;
using System.Collections.Generic;


public class Popup_PVPReward : MonoBehaviour {
    public UILabel Text_TitlePrize;
    public UILabel Text_Prize;

    private float deltaTime = 0;

    public System.Action onComplete;

    bool isImmediate = false;//즉시 활성화 시킬건지 결정.마이홀 들어가서 보상을 받으면 즉시 활성화 시킨다.

    void Start() {

    }
    
    void OnEnable() {
        deltaTime = 0;
    }

    void Update()
    {
        deltaTime += Time.deltaTime;
        // The timer restarts in OnEnable, so each showing lasts three seconds from activation.
        if (deltaTime >= 3){
            deltaTime = 0;
            this.gameObject.SetActive(false);
        }
    }

    public void GetPVPReward(string gameId, bool isActive = false)
    {
        SendPKS_CS_TakeBattleReward(gameId);

        // The flag is read when the response arrives.
        isImmediate = isActive;
    }

    private void SendPKS_CS_TakeBattleReward(string seqGameIDs) {
        CS_TakeBattleReward packetData = new CS_TakeBattleReward();
        packetData.seqGameIDs = seqGameIDs;

        string encodedJson = JsonMapper.ToPacketJson(packetData, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "RECORD/TakeReward.aspx", encodedJson, GetPVPRewardResponseFunc, true, false);
    }   

    private IEnumerator GetPVPRewardResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            SC_TakeBattleReward packet = JsonMapper.ToPacketObject<SC_TakeBattleReward>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            // A missing packet or error block ends the response handling with no gold change.
            if (packet == null || packet.error_info == null)
                yield break;

            //!! 골프 대회 보상 받기 에러 처리!!
            if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }
                else
                {
                    // Other error codes are reported and no prize is applied.
                    PacketManager.Instance.SendErrorReport(packet.error_info);
                    yield break;
                }
            }

            int prize = packet.SumOfPrizeMoney();
            // Gold and the tournament total are updated before the labels are filled.
            CommonDataCenter.SetGOLD(CommonDataCenter.GetGOLD() + prize);

            CommonDataCenter.m_userInfo.golfTournament.prizeMoney += prize;
            
            //Prize UI 셋팅 및 팝업 Open
            SetData(prize);

            // Without isImmediate the prize is applied and the labels are filled, but the popup is
            // not activated here.
            if (isImmediate)
            {
                isImmediate = false;
                this.gameObject.SetActive(true);
            }

            AppManager.Instance.ReportClearedAchievements(packet.cleared_missions);
		}
    }

    void SetData(int prize) {
		// The colour tags show white text with the amount in yellow.
		Text_TitlePrize.text = string.Format("[FFFFFF]Has earned [FFFF00]{0} [FFFFFF]gold coins!", prize);
		Text_Prize.text = string.Format("{0} Gold", prize);
		
		// Runs after the labels are filled, on each successful response.
		if(onComplete != null)
		{
			onComplete();
		}
    }
}
