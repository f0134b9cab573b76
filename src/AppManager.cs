using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Reflection;
using Shared;
using LitJson;
using GARVEDEX;

/// <summary>
/// 게임 실행을 위한 단계 별 처리가 정의된 컴포넌트 클래스 입니다.
/// </summary>
public class AppManager : MonoBehaviour
{
    #region Processe Function

    ///<summary>
    ///게임 실행을 위한 단계별 처리를 위한 함수
    ///</summary>
    public delegate void AppProcessFunc();

    ///<summary>
    ///게임 실행을 위한 정의된 함수 배열
    ///</summary>
    public static AppProcessFunc[] m_ProcessFunc = new AppProcessFunc[(int)eAppState.MAX];

    #endregion

    static AppManager _instance;                                                        // AppManager 인스턴스
    private AppProcessor processor;                                                     // 게임 실행을 위한 AppProcessor 객체

    void Awake()
    {
        // The processor is created before the table is filled; Init, Reset and Update all
        // dereference it, so they must not run before Awake.
        processor = AppProcessFactory.GetAppProcessor();
        DontDestroyOnLoad(this);

        // 실행단계 함수 배열에 함수 캐스팅
        m_ProcessFunc[(int)eAppState.NONE]                      = new AppProcessFunc(AppProcess_None);
        // Update indexes this table by the current state, so every state the processor can enter
        // needs an entry here or Update throws on a null delegate.
        m_ProcessFunc[(int)eAppState.INIT_ENTER]                = new AppProcessFunc(AppProcess_InitEnter);
        m_ProcessFunc[(int)eAppState.INIT]                      = new AppProcessFunc(AppProcess_Init);
        m_ProcessFunc[(int)eAppState.SIGNIN_ENTER]              = new AppProcessFunc(AppProcess_SigninEnter);
        m_ProcessFunc[(int)eAppState.SIGNIN]                    = new AppProcessFunc(AppProcess_Signin);
        m_ProcessFunc[(int)eAppState.SIGNIN_COMPLETE]           = new AppProcessFunc(AppProcess_SinginComplete);
        m_ProcessFunc[(int)eAppState.IAPINIT_ENTER]             = new AppProcessFunc(AppProcess_IAPInitEnter);
        m_ProcessFunc[(int)eAppState.IAPINIT]                   = new AppProcessFunc(AppProcess_IAPInit);
        m_ProcessFunc[(int)eAppState.IAPCHECK]                  = new AppProcessFunc(AppProcess_IAPCheck);

        m_ProcessFunc[(int)eAppState.LOGINWAIT_ENTER]           = new AppProcessFunc(AppProcess_LoginWaitEnter);
        m_ProcessFunc[(int)eAppState.LOGINWAIT]                 = new AppProcessFunc(AppProcess_LoginWait);

        m_ProcessFunc[(int)eAppState.LOGIN_ENTER]               = new AppProcessFunc(AppProcess_LoginEnter);
        m_ProcessFunc[(int)eAppState.LOGIN]                     = new AppProcessFunc(AppProcess_Login);

        m_ProcessFunc[(int)eAppState.LOGINED_ENTER]             = new AppProcessFunc(AppProcess_LoginedEnter);
        m_ProcessFunc[(int)eAppState.LOGINED]                   = new AppProcessFunc(AppProcess_Logined);

        m_ProcessFunc[(int)eAppState.LOGOUT_ENTER]              = new AppProcessFunc(AppProcess_LogoutEnter);
        m_ProcessFunc[(int)eAppState.LOGOUT]                    = new AppProcessFunc(AppProcess_Logout);
    }

    /// <summary>
    /// Lazily resolves the component: first any AppManager already in the scene, and only if none
    /// exists a new GameObject, so a second instance is never created through this property.
    /// </summary>
    public static AppManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AppManager)) as AppManager;
                if (_instance == null)
                {
                    _instance = new GameObject("AppManager").AddComponent<AppManager>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 현재 프로세스가 페이스북 로그인 상태인지에 대한 여부
    /// </summary>
    public bool IsSignedFacebook
    {
        get
        {
            // A channel counts as signed in whenever the session reports a non-empty ID for it;
            // null and empty both mean not signed.
            string channelToken = NMSession.GetInstance().GetChannelID(NMChannel.Facebook);
            if (string.IsNullOrEmpty(channelToken))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 현재 프로세스가 구글플레이 로그인 상태인지에 대한 여부
    /// </summary>
    public bool IsSignedGooglePlay
    {
        get
        {
            string channelToken = NMSession.GetInstance().GetChannelID(NMChannel.GooglePlus);
            if (string.IsNullOrEmpty(channelToken))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 현재 프로세스가 게임센터 로그인 상태인지에 대한 여부
    /// </summary>
    public bool IsSignedGameCenter
    {
        get
        {
            string channelToken = NMSession.GetInstance().GetChannelID(NMChannel.AppleGameCenter);
            if (string.IsNullOrEmpty(channelToken))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 현재 프로세스가 서비스 계정 로그인 상태인지에 대한 여부
    /// </summary>
    public bool IsSignedEveryFenreto
    {
        get
        {
            string channelToken = NMSession.GetInstance().GetChannelID(NMChannel.EveryFenreto);
            if (string.IsNullOrEmpty(channelToken))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 초기화 상장을 시작하는 함수 입니다.
    /// </summary>
    public void Init()
    {
        processor.SetState(eAppState.INIT_ENTER);
    }

    public void Reset()
    {
        processor.SetState(eAppState.NONE);
    }

    /// <summary>
    /// 메인루틴을 타는 Update 함수 입니다.
    /// </summary>
    public void Update()
    {
        // Runs exactly one state handler per frame; an "ENTER" handler typically moves to its
        // steady state so its work runs once.
        m_ProcessFunc[(int)processor.GetState()]();
    }

    public eAppState GetState()
    {
        // MAX is returned when the processor is not yet created, so callers can tell "no state"
        // apart from NONE.
        eAppState state = eAppState.MAX;
        if (processor != null)
        {
            state = processor.GetState();
        }

        return state;
    }

    public void Login()
    {
        // Login is ignored unless the flow is parked in LOGINWAIT, so repeated or early calls do
        // not restart the login steps.
        if (processor.GetState() != eAppState.LOGINWAIT)
        {
            return;
        }

        processor.SetState(eAppState.LOGIN_ENTER);
    }

    public void Logout()
    {
        processor.SetState(eAppState.LOGOUT_ENTER);
    }

    /// <summary>
    /// 채널에 연결하는 함수 입니다.
    /// </summary>
    /// <param name="channel">채널 타입 값</param>
    public void ConnectToChannel(NMChannel channel, System.Action OnSuccessAction = null, System.Action<string> OnFailAction = null)
    {
        processor.ConnectToChannel(channel, OnSuccessAction, OnFailAction);
    }

    /// <summary>
    /// 채널에 연결 해제하는 함수 입니다.
    /// </summary>
    /// <param name="channel">채널 타입 값</param>
    public void DisconnectToChannel(NMChannel channel, Action OnSuccessAction = null, Action<string> OnFailAction = null)
    {
        processor.DisconnectToChannel(channel, OnSuccessAction, OnFailAction);
    }

    /// <summary>
    /// (보안모듈) Anima 정보 연결 하는 함수 입니다.
    /// </summary>
    public void RunSecurityModule(string playerID)
    {
        processor.RunNmssSa(playerID);
    }

    /// <summary>
    /// 리더보드 보고 하는 함수 입니다.
    /// </summary>
    /// <param name="channel">채널 타입 값</param>
    /// <param name="leaderboardID">리더보드 ID 값</param>
    /// <param name="score">리더보드 점수 값</param>
    /// <returns>성공 여부</returns>
    public bool ReportLeaderboard(NMChannel channel, string leaderboardID, long score)
    {
        // Returns true only when the matching platform is signed in and the score was handed off;
        // any other channel returns false.
        bool isSuccess = false;

        switch (channel)
        {
            case NMChannel.AppleGameCenter:
                if (IsSignedGameCenter == true)
                {
                    GameCenterManager.ReportScore(leaderboardID, score);
                    isSuccess = true;
                }
                break;
            case NMChannel.GooglePlus:
                if (IsSignedGooglePlay == true)
                {
                    GooglePlayManager.Instance.SetLeaderboardScore(leaderboardID, score);
                    isSuccess = true;
                }
                break;
            default:
                //없음
                break;
        }

        return isSuccess;
    }

    /// <summary>
    /// 도전 과제를 보고 하는 함수 입니다.
    /// </summary>
    /// <param name="channel">채널 타입 값</param>
    /// <param name="achievementID">도전 과제 ID 값</param>
    /// <param name="percent">도전 과제 퍼센트 값</param>
    ///<param name="isIncrementAchivement">
    ///(GooglePlay) IncrementAchivemnt 또는 SuccessAchievement를 타도록 처리 (true : IncrementAchivemnt / false : SuccessAchievement)
    ///</param>
    /// <returns>성공 여부</returns>
    public bool ReportAchievement(NMChannel channel, string achievementID, float percent, bool isIncrementAchivement = true)
    {
        bool isSuccess = false;

        switch (channel)
        {
            case NMChannel.AppleGameCenter:
                if (IsSignedGameCenter == true)
                {
                    GameCenterManager.ReportAchievement(achievementID, percent);
                    isSuccess = true;
                }
                break;
            case NMChannel.GooglePlus:
                if (IsSignedGooglePlay == true)
                {
                    if (isIncrementAchivement)
                    {
                        // The float is truncated to int, so 2.9 increments by 2 and anything below
                        // 1 increments by 0.
                        GooglePlayManager.Instance.IncreaseAchievement(achievementID, (int)percent);
                    }
                    else
                    {
                        // With the non-incremental path only a positive value unlocks the
                        // achievement; zero or negative is ignored but still reported as success.
                        if (percent > 0)
                            GooglePlayManager.Instance.SuccessAchievement(achievementID);
                    }

                    isSuccess = true;
                }
                break;
            default:
                //없음
                break;
        }

        return isSuccess;
    }

    /// <summary>
    /// 클리어한 도전 과제들에 대해 보고 하는 함수 입니다.
    /// </summary>
    /// <param name="cMissionIDList">클리어한 도전 과제 ID List</param>
    public void ReportClearedAchievements(List<int> cMissionIDList)
    {
        // A null list throws here; an empty list reports nothing.
        for (int i = 0; i < cMissionIDList.Count; i++)
        {
            int seqMissionID = cMissionIDList[i];
            ProgressMissionBase pmInfo = ProgressMissionTable.GetPMInfoFromSeq(seqMissionID);

            if (pmInfo != null && string.IsNullOrEmpty(pmInfo.achievementID) == false)
            {
                if (IsSignedGameCenter == true)
                {
                    // A cleared mission is reported as fully complete on Game Center, and as a
                    // one-shot unlock on Google Play.
                    float percent = 100f;
                    ReportAchievement(NMChannel.AppleGameCenter, pmInfo.achievementID, percent);
                }

                if (IsSignedGooglePlay == true)
                {
                    ReportAchievement(NMChannel.GooglePlus, pmInfo.achievementID, 1, false);
                }
            }
        }
    }

    private System.Action<bool> Action_OnFinishedAchievement;

    /// <summary>
    /// 도전 과제 목표를 최신화 하는 함수 입니다.
    /// </summary>
    public void RefreshProgress_Achievement(System.Action<bool> OnFinishedRefresh)
    {
        // Only one pending callback is kept; a second refresh before the response replaces the
        // first caller's callback.
        Action_OnFinishedAchievement = OnFinishedRefresh;
        var packet = new CS_ProgressMissionInfoGet();

        string sendJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/ProgressMissionInfoGet.aspx",
                                                                        sendJson, MProgressInfoGetFunc);
    }

    /// <summary>
    /// 도전 과제 목표를 최신화 하는 함수의 Request후 콜백 함수 입니다.
    /// </summary>
    /// <param name="www">Response 패킷 객체</param>
    /// <returns> 코루틴 IEnumerator</returns>
    IEnumerator MProgressInfoGetFunc(WWW www)
    {
        // On a transport error the response handler is skipped, so the stored callback is never
        // invoked.
        yield return www;

        if (www.error == null)
        {
            MProgressInfoGetAction(www);
        }
    }

    /// <summary>
    /// 도전 과제 목표를 최신화 하는 함수의 Response 처리를 위한 함수 입니다.
    /// </summary>
    /// <param name="www">Response 패킷 객체</param>
    private void MProgressInfoGetAction(WWW www)
    {
        bool isSuccess = false;
        SC_ProgressMissionInfoGet spacket = JsonMapper.ToPacketObject<SC_ProgressMissionInfoGet>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        if (spacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
        {
            // isSuccess is set to true on a server error, so the callback reports true here as
            // well.
            isSuccess = true;
            PacketManager.Instance.SendErrorReport(spacket.error_info);
            PopupManager.ViewPopup1(Localization.Get("ERR_PROGRESS_INFO_LOAD_FAIL"), null, PopupColorType.Blue, false);
        }
        else
        {
            // 1. 최신화된 유저 정보를 받아서 각각의 서버로 보고함
            for (int i = 0; i < spacket.m_ProgressMissionList.Count; i++)
            {
                MissionProgressUserData cpmUserData = spacket.m_ProgressMissionList[i];
                ProgressMissionBase pmInfo = ProgressMissionTable.GetPMInfoFromSeq(cpmUserData.seqMissionID);
                AchievementInfo achievementInfo = null;

                if (pmInfo != null)
                {
                    achievementInfo = AchievementInfo.MakeFromProgressMission(pmInfo);
                    if (achievementInfo != null)
                        achievementInfo.OverrideFromProgressData(cpmUserData);
                }

                // Guarding on achievementInfo also guarantees pmInfo is non-null, since
                // achievementInfo is only built from it.
                if (achievementInfo != null && string.IsNullOrEmpty(pmInfo.achievementID) == false)
                {
                    // 2-1. iOS apple game center 연동 처리
                    if (IsSignedGameCenter == true)
                    {
                        // Progress becomes a percentage, e.g. 3 of 4 gives 75; a goalCount of 0
                        // yields infinity or NaN.
                        float percent = ((float)achievementInfo.progressCount / achievementInfo.goalCount) * 100;
                        isSuccess = ReportAchievement(NMChannel.AppleGameCenter, pmInfo.achievementID, percent);
                    }

                    // 2-2. android google play 연동 처리
                    if (IsSignedGooglePlay == true)
                    {
                        // Google Play is only told about cleared missions; an uncleared mission
                        // has nothing to report and does not end the loop.
                        if (achievementInfo.isCleared)
                        {
                            isSuccess = ReportAchievement(NMChannel.GooglePlus, pmInfo.achievementID, 1, false);
                        }
                        else
                        {
                            isSuccess = true;
                        }
                    }

                    // Stops at the first mission that could not be reported, so later missions are
                    // not sent in this refresh.
                    if (isSuccess == false)
                    {
                        break;
                    }
                }
            }
        }

        // The callback is cleared after one call so a late or duplicate response cannot invoke it
        // again.
        if (Action_OnFinishedAchievement != null)
        {
            Action_OnFinishedAchievement(isSuccess);
            Action_OnFinishedAchievement = null;
        }
    }

    private System.Action<bool> Action_OnFinishedLeaderboard;

    /// <summary>
    /// 리더보드 정보를 최신화 하는 함수 입니다.
    /// </summary>
    public void RefreshProgress_Leaderboard(System.Action<bool> OnFinishedRefresh)
    {
        Action_OnFinishedLeaderboard = OnFinishedRefresh;
        var packet = new CS_GetLeaderBoardInfo();

        string sendJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "RANKING/GetLeaderBoardInfo.aspx",
                                                                        sendJson, GetLeaderboardInfoResponseFunc);
    }

    /// <summary>
    /// 리더보드 정보를 최신화 하는 함수의 Request후 콜백 함수 입니다.
    /// </summary>
    /// <param name="www">Response 패킷 객체</param>
    /// <returns>코루틴  IEnumerator</returns>
    IEnumerator GetLeaderboardInfoResponseFunc(WWW www)
    {
        yield return www;

        bool isSuccess = false;

        if (www.error == null)
        {
            SC_GetLeaderBoardInfo spacket = JsonMapper.ToPacketObject<SC_GetLeaderBoardInfo>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
            {
				PacketManager.Instance.ShowMemcachedErrorPopup();
            }
            else if (spacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                PacketManager.Instance.SendErrorReport(spacket.error_info);
                PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Blue, false);
            }
            else
            {
                // Success reflects only the server response; the individual platform reports are
                // not checked.
                isSuccess = true;

                // 1. 최신화된 유저 랭킹 점수을 받아서 각각의 서버로 보고함
                // 1-1. iOS apple game center 연동 처리
                if (IsSignedGameCenter == true)
                {
                    // The same five leaderboard IDs are sent to both platforms; distances are
                    // truncated from fractional values to whole numbers by the cast.
                    ReportLeaderboard(NMChannel.AppleGameCenter, "CgkIwNj34rIVEAIQBg", spacket.prizeMoney);
                    ReportLeaderboard(NMChannel.AppleGameCenter, "CgkIwNj34rIVEAIQUA", (long)spacket.longestDriveDist);
                    ReportLeaderboard(NMChannel.AppleGameCenter, "CgkIwNj34rIVEAIQUQ", (long)spacket.longestChipInDist);
                    ReportLeaderboard(NMChannel.AppleGameCenter, "CgkIwNj34rIVEAIQUg", (long)spacket.longestPuttDist);
                    ReportLeaderboard(NMChannel.AppleGameCenter, "CgkIwNj34rIVEAIQUw", spacket.perfectShotCnt);
                }

                // 1-2. android google play 연동 처리
                if (IsSignedGooglePlay == true)
                {
                    ReportLeaderboard(NMChannel.GooglePlus, "CgkIwNj34rIVEAIQBg", spacket.prizeMoney);
                    ReportLeaderboard(NMChannel.GooglePlus, "CgkIwNj34rIVEAIQUA", (long)spacket.longestDriveDist);
                    ReportLeaderboard(NMChannel.GooglePlus, "CgkIwNj34rIVEAIQUQ", (long)spacket.longestChipInDist);
                    ReportLeaderboard(NMChannel.GooglePlus, "CgkIwNj34rIVEAIQUg", (long)spacket.longestPuttDist);
                    ReportLeaderboard(NMChannel.GooglePlus, "CgkIwNj34rIVEAIQUw", spacket.perfectShotCnt);
                }
            }
        }
        else
        {
            isSuccess = false;
        }

        if (Action_OnFinishedLeaderboard != null)
        {
            Action_OnFinishedLeaderboard(isSuccess);
            Action_OnFinishedLeaderboard = null;
        }
    }

    /// <summary>
    /// 유저의 상태를 변경하는 함수 입니다.
    /// </summary>
    public void SetUserRegistered()
    {
        // The guest flag is cleared locally before the request is sent, so it stays cleared even
        // if the server call fails.
        PacketManager.Instance.isGuest = false;

        var packet = new CS_SetRegisteredUser();
        packet.isGuest = false;

        string sendJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOGIN/SetRegisteredUser.aspx",
                                                                        sendJson, SetRegisteredUserResponseFunc);
    }

    /// <summary>
    /// 유저의 상태를 변경하는 함수의 Request후 콜백 함수 입니다.
    /// </summary>
    /// <param name="www">Response 패킷 객체</param>
    /// <returns>코루틴 IEnumerator</returns>
    IEnumerator SetRegisteredUserResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            SC_SetRegisteredUser spacket = JsonMapper.ToPacketObject<SC_SetRegisteredUser>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
            {
				PacketManager.Instance.ShowMemcachedErrorPopup();
            }
            else if (spacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                PacketManager.Instance.SendErrorReport(spacket.error_info);
                PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Blue, false);
            }
            else
            {
                PacketManager.Instance.isGuest = false;
            }
        }
    }

	private void AppProcess_None()
    {
    }

    /// <summary>
    /// 게임 초기화를 위한 함수 입니다.
    /// </summary>
    private void AppProcess_InitEnter()
    {
        // The state is moved before Initialize so that, if Initialize advances the state itself,
        // that later state is not overwritten.
        processor.SetState(eAppState.INIT);
        processor.Initialize();
    }

    /// <summary>
    /// 게임 초기화를 위한 단계별 함수 입니다.
    /// </summary>
    private void AppProcess_Init()
    {
    }

    /// <summary>
    /// 게임 채널 연결을 위한 함수 입니다.
    /// </summary>
    private void AppProcess_SigninEnter()
    {
        // Set before Signin because the editor processor's Signin sets SIGNIN_COMPLETE at once,
        // which must win over SIGNIN.
        processor.SetState(eAppState.SIGNIN);
        processor.Signin();
    }

    /// <summary>
    /// 게임 채널 연결을 위한 단계별 함수 입니다.
    /// </summary>
    private void AppProcess_Signin()
    {
    }

    /// <summary>
    /// 게임 채널 연결 성공을 했을 때, 처리 함수 입니다.
    /// </summary>
    private void AppProcess_SinginComplete()
    {
        processor.SetState(eAppState.LOGINWAIT_ENTER);
    }

    /// <summary>
    /// 게임 IAP 초기화를 위한 함수 입니다.
    /// </summary>
    private void AppProcess_IAPInitEnter()
    {
    }

    /// <summary>
    /// 게임 IAP 초기화를 위한 단계별 함수 입니다.
    /// </summary>
    private void AppProcess_IAPInit()
    {
    }

    /// <summary>
    /// 게임 IAP 체크를 위한 단계별 함수 입니다.
    /// </summary>
    private void AppProcess_IAPCheck()
    {
        processor.IAPCheck();
    }

    /// <summary>
    /// 게임 로그인을 위한 함수 입니다.
    /// </summary>
    private void AppProcess_LoginWaitEnter()
    {
        // Here the state is set after the processor call, so a state chosen inside LoginWaitEnter
        // is overwritten by LOGINWAIT.
        processor.LoginWaitEnter();

        processor.SetState(eAppState.LOGINWAIT);
    }

    /// <summary>
    /// 게임 로그인을 위한 단계별 함수 입니다.
    /// </summary>
    private void AppProcess_LoginWait()
    {
    }

    private void AppProcess_LoginEnter()
    {
        processor.LoginEnter();
        processor.SetState(eAppState.LOGIN);
    }

    private void AppProcess_Login()
    {
    }

    private void AppProcess_LoginedEnter()
    {
    }

    private void AppProcess_Logined()
    {
    }

    private void AppProcess_LogoutEnter()
    {
    }

    private void AppProcess_Logout()
    {
    }

    public string GetDeviceUniqueIdentifier()
    {
        string deviceKey = string.Empty;

        // Uses Android Java interop, so this only works in an Android player.
        AndroidJavaClass parseClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject act = parseClass.GetStatic<AndroidJavaObject> ("currentActivity");
        AndroidJavaObject cr = act.Call<AndroidJavaObject> ("getContentResolver");

        AndroidJavaClass secure = new AndroidJavaClass ("android.provider.Settings$Secure");
        deviceKey = secure.CallStatic<string> ("getString", cr, "android_id");

        return deviceKey;
    }

    public void SendPushAllowInfoByCurrentPref()
    {
        // A stored 0, or a missing key, means allowed; any other byte means not allowed.
        bool sAllowGamePush = (DataManager.GetData_Byte("Setting_AllowGameMessage", 0) == 0) ? true : false;                //게임 푸시
        bool sAllowNoticePush = (DataManager.GetData_Byte("Setting_isPushAllow", 0) == 0) ? true : false;                   //공지 푸시
        bool sAllowNoticePush_Night = (DataManager.GetData_Byte("Setting_isNightPushAllow", 0) == 0) ? true : false;        //(한국) 공지 야간 푸시

        // 20140730 처리 방식 변경 (푸시설정: 푸시 <--> 야간푸시 간에 연동)
        ePushStatus gamePush = ePushStatus.ON;
        ePushStatus noticePush = ePushStatus.ON;
        ePushStatus noticePush_Night = ePushStatus.ON;

        if (sAllowGamePush == true)
            gamePush = ePushStatus.ON;
        else
            gamePush = ePushStatus.OFF;

        //20150123 KOREA 만 Splite 처리로 변경 (KOREA 이외의 HongKong/Global 등은 현재와 같이 동기화)
        if (NMSession.GetInstance().GetCountryCode().ToLower() == "kr")
        {
            if (sAllowNoticePush == true)
                noticePush = ePushStatus.ON;
            else
                noticePush = ePushStatus.OFF;

            if (sAllowNoticePush_Night == true)
                noticePush_Night = ePushStatus.ON;
            else
                noticePush_Night = ePushStatus.OFF;
        }
        else
        {
            if (sAllowNoticePush == true)
            {
                noticePush = ePushStatus.ON;
                noticePush_Night = ePushStatus.ON;
            }
            else
            {
                noticePush = ePushStatus.OFF;
                noticePush_Night = ePushStatus.OFF;
            }            
        }

        // The bool result of the send is discarded.
        AppManager.Instance.SendPushAllowInfo(gamePush, noticePush, noticePush_Night);
    }

    public enum ePushStatus
    {
        ON,
        OFF,
        NONE,
        MAX
    }

    private readonly string URL_PUSH_ALLOW_DEV = "http://push-dev.example/v1/push/allow";
    private readonly string URL_PUSH_ALLOW_REAL = "http://push.example/v1/push/allow";

    //pushStatus는 게임에서 저장해 놓은 것을 가지고 와야할 터
    private bool SendPushAllowInfo(ePushStatus gamePush, ePushStatus noticePush, ePushStatus noticePush_Night)
    {
        bool retVal = false;

        // Nothing is sent without a push registration ID, since the server request carries it as
        // registrationId.
        if (string.IsNullOrEmpty(GetPushRegID()))
        {
            retVal = false;
            return retVal;
        }

        string jsonString = WritePushInfoJSON(gamePush, noticePush, noticePush_Night);

        Encoding utf8 = Encoding.UTF8;
        byte[] jsonByte = utf8.GetBytes(jsonString);

        SendPushRESTAPI(jsonByte);

        retVal = true;

        return retVal;
    }

    byte[] sendData;
    // Create an event to signal the request is done
    private static ManualResetEvent allDone = new ManualResetEvent(false);

    /// <summary>
    /// 각각의 서버에 Push 할 메세지가 생기면, 해당 서버를 통해 Client의 OS에 따라 Push를 호출합니다.
    /// </summary>
    /// <param name="jsonByte">byte로 변환된 Request 빌드 정보 json 형태의 string</param>
    private void SendPushRESTAPI(byte[] jsonByte)
    {
        // The body is held in a field because the asynchronous stream callback writes it later;
        // overlapping sends would share it.
        sendData = jsonByte;

        string serverURL = URL_PUSH_ALLOW_DEV;
        if (NMConfiguration.GetZone().ToLower().Equals("real") == true)
        {
            serverURL = URL_PUSH_ALLOW_REAL;
        }
        else
        {
            serverURL = URL_PUSH_ALLOW_DEV;
        }

        //서버측 RESTAPI URL 설정
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(serverURL);

        req.Method = "POST";
        req.ContentType = "application/json";
        req.ContentLength = sendData.Length;

        // Timeout applies to synchronous calls; the Begin/End calls used here do not enforce it.
        req.Timeout = 5000;

        ServicePoint servicePoint = req.ServicePoint;
        if (servicePoint != null)
        {
            // Sets a non-public ServicePoint property through reflection; if the runtime lacks it,
            // the request proceeds with defaults.
            PropertyInfo httpBehaviour = servicePoint.GetType().GetProperty("HttpBehaviour", BindingFlags.Instance | BindingFlags.NonPublic);
            if (httpBehaviour != null)
            {
                httpBehaviour.SetValue(servicePoint, (byte)0, null);
            }
        }

        req.BeginGetRequestStream(new AsyncCallback(FinishedRequest), req);
        // Blocks the calling thread until the response callback signals. The event is never reset,
        // so after the first completed send later calls do not wait.
        allDone.WaitOne();

        return;
    }

    private void FinishedRequest(IAsyncResult result)
    {
        HttpWebRequest req = (HttpWebRequest)result.AsyncState;

        try
        {
            Stream newStream = req.EndGetRequestStream(result);
            newStream.Write(sendData, 0, sendData.Length);
            newStream.Close();

            req.BeginGetResponse(new AsyncCallback(FinishedResponse), req);
        }
        catch (Exception)
        {
            allDone.Set();
        }
    }

    private void FinishedResponse(IAsyncResult result)
    {
        HttpWebRequest req = (HttpWebRequest)result.AsyncState;
        // An HTTP error status throws here inside the callback; it is caught so allDone is still
        // set and the waiting thread resumes.
        try
        {
            HttpWebResponse res = (HttpWebResponse)req.EndGetResponse(result);
            Stream responseStream = res.GetResponseStream();
            StreamReader reader = new StreamReader(responseStream, Encoding.UTF8);

            responseStream.Close();
            reader.Close();
            res.Close();
        }
        catch (Exception)
        {
        }

        //완료처리
        allDone.Set();
    }
    
    private string GetPushRegID()
    {
        string regID = string.Empty;

        // Constructing an AndroidJavaClass does not return null, so the empty branch is never
        // taken.
        AndroidJavaClass MyUnityClass = new AndroidJavaClass("com.fenreto.golfg.FenretoGolfActivity");

        if (MyUnityClass == null)
        {
        }
        else
        {
            regID = MyUnityClass.CallStatic<string>("GetPushRegID");
        }      

        return regID;
    }


    /// <summary>
    /// Json 형태의 string으로 Request message 정보를 구성합니다.
    /// </summary>
    /// <returns>Request message가 들어있는 json 형태의 string 정보</returns>
    private string WritePushInfoJSON(ePushStatus gamePush, ePushStatus noticePush, ePushStatus noticePush_Night)
    {
        StringBuilder stringBuilder = new StringBuilder();
        JsonWriter jsonWriter = new JsonWriter(stringBuilder);
        // Output is a single flat object with serviceCode, registrationId, userKey and up to three
        // boolean flags.
        jsonWriter.WriteObjectStart();		//step 0

        //{} 시작
        jsonWriter.WritePropertyName("serviceCode");
        jsonWriter.Write(NMConfiguration.GetGameCode());

        jsonWriter.WritePropertyName("registrationId");
        jsonWriter.Write(GetPushRegID());

        jsonWriter.WritePropertyName("userKey");
        jsonWriter.Write(NMSession.GetInstance().GetPlayerID());


        // Each flag is written only for ON or OFF; NONE or MAX omits the property from the JSON
        // entirely.
        switch(noticePush)
        {
        case ePushStatus.ON:    
            jsonWriter.WritePropertyName("allowNoticePush");
            jsonWriter.Write(true);
            break;

        case ePushStatus.OFF:
            jsonWriter.WritePropertyName("allowNoticePush");
            jsonWriter.Write(false);
            break;

        case ePushStatus.NONE:
        default:
            //Error
            break;
        }


        switch(gamePush)
        {
        case ePushStatus.ON:
            jsonWriter.WritePropertyName("allowGamePush");
            jsonWriter.Write(true);
            break;

        case ePushStatus.OFF:
            jsonWriter.WritePropertyName("allowGamePush");
            jsonWriter.Write(false);
            break;

        case ePushStatus.NONE:
        default:
            //Error
            break;
        }


        switch(noticePush_Night)
        {
        case ePushStatus.ON:
            jsonWriter.WritePropertyName("allowNightNoticePush");
            jsonWriter.Write(true);
            break;
            
        case ePushStatus.OFF:
            jsonWriter.WritePropertyName("allowNightNoticePush");
            jsonWriter.Write(false);
            break;

        case ePushStatus.NONE:
        default:
            //Error
            break;
        }
        jsonWriter.WriteObjectEnd();

        return stringBuilder.ToString();
    }

}
