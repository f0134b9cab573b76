using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;
using LitJson;

using BelmeLia;
using System.Xml.Serialization;

/// <summary>
/// Sends every log record through NMLog. Each public SendLog_ method fixes the id pair for one
/// record type.
/// </summary>
public class BelmeLiaManager : MonoBehaviour {

    //싱글톤
    private static BelmeLiaManager _instance = null;

    public void Init() { }

    // 싱글톤 패턴을 사용합니다.
    public static BelmeLiaManager Instance
    {
        get
        {
            // 인스턴스가 없는 경우에 접근하면 인스턴스를 할당해줍니다.
            if (_instance == null)
            {
                // A manager already placed in a scene is reused before a new one is created.
                _instance = FindObjectOfType(typeof(BelmeLiaManager)) as BelmeLiaManager;

                // 인스턴스에 오브젝트가 없는 경우러 오브젝트를 생성해줍니다.
                if (_instance == null)
                {
                    // AddComponent runs Awake at once, so the new object also survives scene
                    // loads.
                    _instance = new GameObject("BelmeLiaManager").AddComponent<BelmeLiaManager>();
                }
            }

            return _instance;
        }
    }

    // 초기화
    private void Awake()
    {
        // Keeps the singleton alive across scene changes so later Instance calls find the same
        // object.
        DontDestroyOnLoad(this);
    }

    public void ShowLog()
    {
    }

    //-- 로그전송 --//
    
    /// <summary>
    /// 로그전송
    /// </summary>
    private void SendLog(eBelmeLiaID logID, eBelmeLiaDetailID detailID, System.Object obj)
    {
        //튜토리얼 중일 때는 로그를 보내지 않는다.
        if (Tutorial_Manager.Instance.is_tutorial) return;

        //--기본 셋팅--//
        string playerID = string.Empty;
        // The account code goes out as a string, for example 1024 is sent as "1024".
        int PcSeq = PacketManager.Instance.userCode.Get();
        string connectIP = CommonDataCenter.m_connectIP;

        if (NMSession.GetInstance() != null)
        {
            playerID = NMSession.GetInstance().GetPlayerID();
        }
         

        //--ObjectToJson--//
        var jsonData = JsonMapper.ToJson(obj, false);
        // Written to NMLog's local log before sending, using the same JSON that is sent.
        NMLog.Log("[NMLog] SendGameLog logID:" + logID + ", detailID:" + detailID + ", pcSeq:" + PcSeq + ", logDataDic:" + jsonData);

        // 각 오브젝트별 로그 전송 처리
        var logDataDic = Json.Deserialize(jsonData) as Dictionary<string, object>;
        // Round-tripping through JSON turns public fields into a dictionary keyed by field name.
        // MiniJSON reads integers back as long.
        NMLog.SendGameLog((int)logID, (int)detailID, PcSeq.ToString(), logDataDic);
    }



    //=====================================================================================================================================

    //계정-가입
    public void SendLog_ACCOUNT_JOIN(LOG_ACCOUNT_JOIN logbody)
    {
        // Both ids are sent as ints, so a record is identified by the pair, not by the detail id
        // alone.
        SendLog(eBelmeLiaID.ACCOUNT, eBelmeLiaDetailID.ACCOUNT_JOIN, logbody);
    }// LOG_ACCOUNT_JOIN

    //계정-접속
    public void SendLog_ACCOUNT_LOGIN(LOG_ACCOUNT_LOGIN logbody)
    {
        SendLog(eBelmeLiaID.ACCOUNT, eBelmeLiaDetailID.ACCOUNT_LOGIN, logbody);
    }// LOG_ACCOUNT_LOGIN

    //계정-종료
    public void SendLog_ACCOUNT_LOGOUT(LOG_ACCOUNT_LOGOUT logbody)
    {
        SendLog(eBelmeLiaID.ACCOUNT, eBelmeLiaDetailID.ACCOUNT_LOGOUT, logbody);
    }//LOG_ACCOUNT_LOGOUT


    //계정-FENRETO 서버 패치 접속
    public void SendLog_ACCOUNT_PATCH_START(LOG_ACCOUNT_PATCHSTART logbody)
    {
        SendLog(eBelmeLiaID.ACCOUNT, eBelmeLiaDetailID.ACCOUNT_PATCHSTART, logbody);
    }//LOG_ACCOUNT_PATCH_START

    //계정 FENRETO 서버 패치 완료
    public void SendLog_ACCOUNT_PATCH_END(LOG_ACCOUNT_PATCHEND logbody)
    {
        SendLog(eBelmeLiaID.ACCOUNT, eBelmeLiaDetailID.ACCOUNT_PATCHEND, logbody);
    }//LOG_ACCOUNT_PATCH_END

    //계정→앱시작
    public void SendLog_ACCOUNT_APPSTART(LOG_ACCOUNT_APPSTART logbody)
    {
        SendLog(eBelmeLiaID.ACCOUNT, eBelmeLiaDetailID.ACCOUNT_APPSTART, logbody);
    }//LOG_ACCOUNT_APPSTART

    //계정→접속로딩완료
    public void SendLog_ACCOUNT_LOADINGEND(LOG_ACCOUNT_LOADINGEND logbody)
    {
        SendLog(eBelmeLiaID.ACCOUNT, eBelmeLiaDetailID.ACCOUNT_LOADINGEND, logbody);
    }//LOG_ACCOUNT_LOADINGEND


    //캐시-코린충전
    public void SendLog_CASH_CASHCHARGE(LOG_CASH_CASHCHARGE logbody)
    {
        // This detail id is read together with CASH. The same detail under ACCOUNT names a
        // different record.
        SendLog(eBelmeLiaID.CASH, eBelmeLiaDetailID.ACCOUNT_JOIN, logbody);
    }//LOG_CASH_CASHCHARGE

    //캐시-캐시개러(코인환전)
    public void SendLog_CASH_CASHEXCHANGE(LOG_CASH_CASHEXCHANGE logbody)
    {
        SendLog(eBelmeLiaID.CASH, eBelmeLiaDetailID.ACCOUNT_LOGIN, logbody);
    }//LOG_CASH_CASHEXCHANGE

    //캐시-최초싱입시간 기록 20150629- 최초 싱입시간만 기입, 룸에 들어간 시간 등등 기입 X
    public void SendLog_CASH_FIRSTOPEN(LOG_CASH_FIRSTOPEN logbody)
    {
        SendLog(eBelmeLiaID.CASH, eBelmeLiaDetailID.ACCOUNT_LOGOUT, logbody);
    }//LOG_CASH_FIRSTOPEN


    //게임-게임시작
    public void SendLog_GAME_GAMESTART(LOG_GAME_GAMESTART logbody)
    {
        // GAME records reuse the ACCOUNT_ detail ids. Which record is meant depends on GAME being
        // paired with each one.
        SendLog(eBelmeLiaID.GAME, eBelmeLiaDetailID.ACCOUNT_JOIN, logbody);
    }//LOG_GAME_GAMESTART

    //게임-게임종료
    public void SendLog_GAME_GAMEEND(LOG_GAME_GAMEEND logbody)
    {
        SendLog(eBelmeLiaID.GAME, eBelmeLiaDetailID.ACCOUNT_LOGIN, logbody);
    }//LOG_GAME_GAMEEND


    //게임-홀별게임종료
    public void SendLog_GAME_HOLEEND(LOG_GAME_HOLEEND logbody)
    {
        SendLog(eBelmeLiaID.GAME, eBelmeLiaDetailID.ACCOUNT_LOGOUT, logbody);
    }


    //아이템-아이템구매(캐시/코인/골드)
    public void SendLog_ITEM_ITEMBUY(LOG_ITEM_ITEMBUY logbody)
    {
        SendLog(eBelmeLiaID.ITEM, eBelmeLiaDetailID.ACCOUNT_JOIN, logbody);
    }// LOG_ITEM_ITEMBUY


    //아이템-아이템강화(업그레이드)
    public void SendLog_ITEM_ITEMUPGRADE(LOG_ITEM_ITEMUPGRADE logbody)
    {
        SendLog(eBelmeLiaID.ITEM, eBelmeLiaDetailID.ACCOUNT_LOGOUT, logbody);
    }

    // ItemLottery 로그(LOG_ITEM_ITEMLOTTERY) 신규 요청 건.
    public void SendLog_ITEM_ITEMLOTTERY(LOG_ITEM_ITEMLOTTERY logbody)
    {
        // This is one of the few calls with a detail id named after its own record.
        SendLog(eBelmeLiaID.ITEM, eBelmeLiaDetailID.ITEM_ITEMLOTTERY, logbody);
    }

    // ItemEquip 로그(LOG_ITEM_EQUIP) 신규 요청 건.
    public void SendLog_ITEM_EQUIP(LOG_ITEM_EQUIP logbody)
    {
        SendLog(eBelmeLiaID.ITEM, eBelmeLiaDetailID.ITEM_EQUIP, logbody);
    }// LOG_ITEM_EQUIP


    // 추천인 정보 로그(LOG_SOCIAL_RECOMMENDFRIEND) 신규 요청 건.
    public void SendLog_SOCIAL_RECOMMENDFRIEND(LOG_SOCIAL_RECOMMENDFRIEND logbody)
    {
        SendLog(eBelmeLiaID.SOCIAL, eBelmeLiaDetailID.ACCOUNT_JOIN, logbody);
    }//LOG_SOCIAL_RECOMMENDFRIEND



    /// <summary>
    /// 미션 클리어 로그(LOG_MISSION_MISSION) 신규 요청 건.
    /// 미션을 클리어 했을 때는 클리어한 미션에 대해서 모두 남긴다. (무조건 보내는 로그)
    /// </summary>
    public void SendLog_MISSION_MISSION(LOG_MISSION_MISSION logbody)
    {
        // Even though the summary says this log is always sent, SendLog still drops it during the
        // tutorial.
        SendLog(eBelmeLiaID.MISSION, eBelmeLiaDetailID.ACCOUNT_JOIN, logbody);
    }//LOG_MISSION_MISSION

    
    /// <summary>
    /// 우편함 열기 로그(LOG_MAIL) 신규 요청 건.
    /// </summary>
    public void SendLog_MAIL_MAILBOX(LOG_MAIL_MAILBOX logbody)
    {
        SendLog(eBelmeLiaID.MAIL, eBelmeLiaDetailID.ACCOUNT_JOIN, logbody);
    }//LOG_MAIL_MAILBOX

}
