/*
 * Keeps one persistent connection to a PvP game server: it picks an endpoint, opens a TCP socket
 * with timed attempts, wraps it in a PVPClient and sends an init request carrying the access
 * token. Each frame, Update takes one queued packet and passes it to the handler that Awake
 * registered for its SUB number, or else to externally added callbacks. The handlers write into
 * CommonDataCenter and GameServerInfo and raise popups or scene loads. Update also times the login
 * handshake and the heartbeat, then runs the handler for the current ePVPLOGINSTATUS, a small
 * reconnect state machine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using NetLib;
using GALSATO;

using PVPServer;
using PVPNetwork;
using Shared;

/// <summary>
/// Implements PacketSeqAllocator so that the PVPClient built in Connect draws its packet sequence
/// numbers from GetPacketSeq. It must exist as a component so that Awake, which fills the static
/// handler tables, and Update both run.
/// </summary>
public class PVPConnector : MonoBehaviour, PacketSeqAllocator
{
    /// <summary>
    /// Socket attempts per Connect call. Each attempt waits up to 10 seconds, so one Connect can
    /// block the calling frame for about 30 seconds.
    /// </summary>
    private static readonly int MAX_CONNECT_COUNT = 3;
    /// <summary>
    /// Number of five-second init timeouts that Update tolerates before it drops the socket and
    /// picks another server.
    /// </summary>
    private static readonly int MAX_AUTH_COUNT = 3;
    public delegate void PacketProcessFunc(string message);
    /// <summary>
    /// Handler table indexed by the packet's SUB value. ProcessPacket ignores any SUB of 100 or
    /// more, so every registered SUB must fit below the array length. Slots left null fall through
    /// to m_ProcessCallBack.
    /// </summary>
    public static PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];
    /// <summary>
    /// Multicast fallback for packets with no table handler. SC_CreateRoomRes is also forwarded
    /// here after its own handler runs.
    /// </summary>
    private static Action<Packet> m_ProcessCallBack = null;
    /// <summary>
    /// Invoked from ProcessSC_Disconnected. ConnectToAnotherServer holds it aside while it switches
    /// servers.
    /// </summary>
    private static Action m_DisconnectCallBack = null;

    private static PVPConnector	_instance;

    /// <summary>
    /// Recreated by each successful Connect. It is null before the first one and after Reset.
    /// </summary>
    public PVPNetwork.PVPClient m_PVPClient;

    /// <summary>
    /// Set once a socket connects and cleared by disconnect handling. While it is true, Update
    /// processes packets and runs the timers.
    /// </summary>
    public bool m_Connect = false;
    /// <summary>
    /// Set when Connect ends in a SocketException and cleared at the start of the next Connect.
    /// </summary>
    public bool m_SocketException = false;
    /// <summary>
    /// True only after a successful SC_BattleLoginRes. It switches Update from the init timeout to
    /// the heartbeat and link checks, and CheckAliveAndReconnect requires it.
    /// </summary>
    public bool m_Initialized = false;
    /// <summary>
    /// Raised at the start of Connect and lowered when any login response arrives, whether it
    /// succeeded or not.
    /// </summary>
    public bool m_WhileConnect = false;
    /// <summary>
    /// True after any parsed create-room response and false after any parsed leave-room response.
    /// </summary>
    public bool m_RoomCreate = false;

    /// <summary>
    /// Counts init timeouts. It is cleared only when it reaches MAX_AUTH_COUNT, so timeouts left
    /// over from earlier connections also count toward the limit.
    /// </summary>
    private int authTryCount = 0;
    /// <summary>
    /// Seconds since a packet with a registered handler was last processed. Connect also zeroes it.
    /// </summary>
    private float heartbeatWatch = 0f;
    /// <summary>
    /// Seconds spent waiting for login. It is zeroed by Connect, by each timeout, and by keep-alive
    /// responses.
    /// </summary>
    private float initializeWatch = 0f;
    /// <summary>
    /// Once heartbeatWatch reaches this, a keep-alive request goes out on every frame until a
    /// handled packet zeroes the watch.
    /// </summary>
    private static readonly float heartbeatPeriod = 20f;
    /// <summary>
    /// When heartbeatWatch reaches this age, Update calls Quit.
    /// </summary>
    private static readonly float acceptableHeartbeatPeriod = 40f;
    /// <summary>
    /// Seconds between init resends while login has not succeeded.
    /// </summary>
    private static readonly float initializeThreshold = 5f;

    /// <summary>
    /// Set when an in-game PvP connection drops and reconnection starts. LoginProcessLoginCheck
    /// reads it to choose the popup shown on final failure.
    /// </summary>
    public bool m_bReconnectGame;
    /// <summary>
    /// Room to join once login on another server succeeds; 0 means none. ProcessSC_Login clears it,
    /// and resets the slot to -1, after sending the join.
    /// </summary>
    public long m_AnotherServerRoomNum = 0;
    public int m_AnotherServerSlotIndex = -1;
    /// <summary>
    /// Request used to resume a running game. ReconnectProcess and ProcessSC_Login build it from
    /// stored room and game indices.
    /// </summary>
    public CS_BattleReconnectReq m_ReconnectPacket = null;
    /// <summary>
    /// One-shot action run after the next successful login. It is cleared once run, or when
    /// reconnection starts or finally fails.
    /// </summary>
    public Action SuccessAction = null;
    /// <summary>
    /// Endpoint of the last Connect in the form "ip:port". ReconnectToServer splits it back apart,
    /// and ProcessSC_Login compares it with CommonDataCenter.m_ConnectedServerIP.
    /// </summary>
    public string m_ServerID = string.Empty;
    /// <summary>
    /// Latest server list from a keep-alive response. It becomes null if the response carries none.
    /// </summary>
    public List<ConnectedServerInfo> m_ServerInfoList = new List<ConnectedServerInfo>();

    //GetPacketSeq를 하기전에 PacketSequence를 1씩 증가시킴!!
    private CSecureVar<long> m_pvpPacketSequence = new CSecureVar<long>();

    /// <summary>
    /// Extra rounds that LOGIN_CHECK allows. With 2, a reconnect makes up to three ReconnectProcess
    /// passes before giving up.
    /// </summary>
    private readonly int MAX_LOGIN_RETRY_COUNT = 2;
    public delegate void GL_Process();
    /// <summary>
    /// States run by Update through Login_processFunc; MAX only sizes that table.
    /// </summary>
    public enum ePVPLOGINSTATUS
    {
        NONE = 0,
        RECONNECT_START,
        LOGIN_CHECK,
        DO_LOGIN,
        LOGIN,
        DISCONNECT,

        MAX,
    };
    private ePVPLOGINSTATUS m_PVPStatus = ePVPLOGINSTATUS.NONE;
    /// <summary>
    /// Passes made in the current reconnect attempt. RECONNECT_START zeroes it and LOGIN_CHECK
    /// increments it.
    /// </summary>
    private int m_ConnectRetryCount = 0;
    private float loginWaitTime = 0.0f;
    /// <summary>
    /// Connect calls since the last fully set-up connection. Once it exceeds 3 during in-game PvP,
    /// CheckReconnect shows the give-up popup instead of retrying.
    /// </summary>
    private int m_TotalReConnectCount = 0;
    /// <summary>
    /// Endpoint of the last successful connection, reused by ConnectToRandomServer while valid. It
    /// is reset when that server refuses, goes offline or the link drops, so it is not picked
    /// again.
    /// </summary>
    private ServerConnectInfo m_LastestConnInfo = new ServerConnectInfo();

    #region PVP Status
    /// <summary>
    /// Static table that Awake fills with delegates bound to this instance. Update calls the entry
    /// for m_PVPStatus on every frame, which works because Unity runs Awake before the first
    /// Update.
    /// </summary>
    public static GL_Process[] Login_processFunc = new GL_Process[(int)ePVPLOGINSTATUS.MAX];

    /// <summary>
    /// Goes through Instance, so merely reading this can create the connector.
    /// </summary>
    public static bool isConnected
    {
        get { return Instance.m_Connect; }
    }

    /// <summary>
    /// While true, Update skips packet processing but keeps running the timers. Connect clears it.
    /// </summary>
    public bool PendingProcessPacket { set; get; }

    /// <summary>
    /// Finds an existing connector in the loaded scenes or creates a new GameObject for one. Awake
    /// then marks it DontDestroyOnLoad, so the same instance outlives scene changes.
    /// </summary>
    public static PVPConnector Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PVPConnector)) as PVPConnector;
                if (_instance == null)
                {
                    _instance = new GameObject("PVPConnector").AddComponent<PVPConnector>();
                }
            }

            return _instance;
        }
    }

    public void SetPendingProcessPacket( bool pending )
    {
    }
    /// <summary>
    /// Connect resets the stored value to 0, so the first number handed out on each new connection
    /// is 1, then 2, and so on.
    /// </summary>
    public long GetPacketSeq()
    {
        m_pvpPacketSequence.Set( m_pvpPacketSequence.Get() + 1 );

        return m_pvpPacketSequence.Get();
    }

    /// <summary>
    /// Adds to the multicast fallback. Adding the same delegate twice makes it run twice for each
    /// packet.
    /// </summary>
    public static void AddProcessCallBack(Action<Packet> action)
    {
        m_ProcessCallBack += action;
    }

    public static void RemoveProcessCallBack(Action<Packet> action)
    {
        m_ProcessCallBack -= action;
    }

    /// <summary>
    /// Drops every fallback callback at once, unlike the overload that removes a single delegate.
    /// </summary>
    public static void RemoveProcessCallBack()
    {
        m_ProcessCallBack = null;
    }

    public static void AddDisconnectCallBack(Action action)
    {
        m_DisconnectCallBack += action;
    }

    public static void RemoveDisconnectCallback(Action action)
    {
        m_DisconnectCallBack -= action;
    }

    public static void RemoveDisconnectCallBack()
    {
        m_DisconnectCallBack = null;
    }

    public void OnConnected()
    {
    }
	
    /// <summary>
    /// Only stores the state; the matching handler runs on the next Update.
    /// </summary>
    public void SetPVPStatus(ePVPLOGINSTATUS status)
	{
        m_PVPStatus = status;
	}
	
	/// <summary>
	/// Called both by the connection and by the client's disconnect event. Clearing
	/// m_LastestConnInfo stops ConnectToRandomServer from preferring the dropped server, and with
	/// both flags false Update stops processing packets and running the timers.
	/// </summary>
	public void OnDisconnected()
	{
        m_Connect = false;

        m_Initialized = false;
        m_LastestConnInfo.Reset();
    }


    /// <summary>
    /// Handles a server-sent disconnect. It clears the flags like OnDisconnected but keeps the last
    /// endpoint, then notifies external listeners.
    /// </summary>
    public void ProcessSC_Disconnected(string message)
    {
        m_Connect = false;
        m_Initialized = false;
        if (m_DisconnectCallBack != null)
        {
            m_DisconnectCallBack();
        }
    }

    /// <summary>
    /// Shows a popup whose confirmation returns the user to the login scene.
    /// </summary>
    public void ProcessSC_KickUserByOpNoti(string message)
    {
        PopupManager.ViewPopup1(Localization.Get("POPUP1_44"), new Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue, true);
    }

    /// <summary>
    /// Handles at most one packet per frame, so a burst of packets is spread over several frames.
    /// </summary>
    private void ProcessPacketQueue()
	{
        if (m_PVPClient == null)
        {
            return;
        }

        Packet packet = m_PVPClient.GetPacketFromQueue();

        if (packet != null)
        {
            ProcessPacket(packet);
        }
    }

    private void ProcessPacket(Packet packet)
    {
        PVPServer.PVPPacket.SUB sub = (PVPServer.PVPPacket.SUB)packet.m_SUB;
        // SUB values beyond the table are dropped silently, before the array is indexed.
        if (packet.m_SUB >= 100)
        {
            return;
        }
        if (m_ProcessFunc[packet.m_SUB] != null)
        {
            // Only packets with a registered handler count as signs of life for the heartbeat.
            // Packets handled only by callbacks leave the watch running.
            heartbeatWatch = 0;
            m_ProcessFunc[packet.m_SUB](packet.m_Message);
            // A room's creation is also the top menu's to read: the game mode and the room index.
            if (sub == PVPServer.PVPPacket.SUB.SC_CreateRoomRes && m_ProcessCallBack != null)
                m_ProcessCallBack(packet);
        }
        else
        {
            // Unregistered packets go to the fallback callbacks, or are logged when none is
            // registered.
            if (m_ProcessCallBack != null)
            {
                m_ProcessCallBack(packet);
            }
            else
            {
                NSUtils.Log(string.Format("패킷: {0} 처리가 없음.!!", packet.m_SUB), eHTMLColor.red, 15);
            }
        }
    }

    private void LoginProcessNone()
    {

    }

    /// <summary>
    /// RECONNECT_START starts a fresh count of passes and makes the first pass at once.
    /// </summary>
    private void LoginProcessReconnectStart()
	{
        this.m_ConnectRetryCount = 0;
        ReconnectProcess();
	}
	
	/// <summary>
	/// Runs on each frame after a failed pass. With MAX_LOGIN_RETRY_COUNT at 2, the counter reaches
	/// 1 and then 2, triggering the second and third passes. At 3 it gives up: it removes the last
	/// endpoint from the PvP list and parks the state machine at NONE.
	/// </summary>
	private void LoginProcessLoginCheck()
	{
        this.m_ConnectRetryCount++;
        if (this.m_ConnectRetryCount > MAX_LOGIN_RETRY_COUNT)
		{
            SetPVPStatus(ePVPLOGINSTATUS.NONE);
            if (m_LastestConnInfo.IsValid == true)
            {
                GameServerInfo.RemovePvpEndpontFromList(GameServerInfo.GetServiceZone(), m_LastestConnInfo.IP, m_LastestConnInfo.PORT);
                m_LastestConnInfo.Reset();
            }
            // During an in-game reconnection the only way out is back to login. Elsewhere the
            // loading overlay is hidden and pending reconnect data is dropped, and a popup appears
            // only if a post-login action was waiting.
            if (m_bReconnectGame == true)
            {
                string strText2 = Localization.Get("POPUP1_5");
                m_bReconnectGame = false;
                PopupManager.ViewPopup1(strText2, new Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue, true);
                

            }
            else
            {
                LoadingPanelManager.HideTransparent("SC_Reconnect");

                m_bReconnectGame = false;
                m_ReconnectPacket = null;
                if (this.SuccessAction != null)
                {
                    this.SuccessAction = null;
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_7"), null, PopupColorType.Yellow);
                }
            }
		}
		else
		{
			// ReconnectProcess sets LOGIN or LOGIN_CHECK itself, so DO_LOGIN here lasts only for
			// the duration of the call.
			SetPVPStatus(ePVPLOGINSTATUS.DO_LOGIN);
			ReconnectProcess();
		}
	}
	
	/// <summary>
	/// DO_LOGIN checks once per frame for the client to report alive. Connect sets this state at
	/// its start.
	/// </summary>
	private void LoginProcessDoLogin()
	{
        if (IsAlive == true)
        {
            SetPVPStatus(ePVPLOGINSTATUS.LOGIN);
        }
        
	}

    /// <summary>
    /// Makes one reconnect pass. When ReconnectToGame holds, it resumes the running game on its
    /// recorded server; otherwise it connects to any server. Connect blocks until it succeeds or
    /// fails, so the next state can be decided right away, and on success the client is asked to
    /// resend.
    /// </summary>
    private void ReconnectProcess()
    {
        if (ReconnectToGame == true)
        {
            m_ReconnectPacket = new CS_BattleReconnectReq();
            // Room and game indices come from CommonDataCenter's connected-game record.
            m_ReconnectPacket.m_SeqRoomID = CommonDataCenter.m_ConnectedRoomIndex;
            m_ReconnectPacket.m_SeqGameID = CommonDataCenter.m_ConnectedGameIndex;
            ReconnectToServer(m_ReconnectPacket, this.m_ServerID);
        }
        else
        {
            m_ReconnectPacket = null;
            ConnectToRandomServer();
        }

        if (IsAlive == true)
        {
            SetPVPStatus(ePVPLOGINSTATUS.LOGIN);
            m_PVPClient.ResendPacket();
        }
        else
        {
            SetPVPStatus(ePVPLOGINSTATUS.LOGIN_CHECK);
        }
    }

    private void GotoMain()
    {
        SceneChanger.instance.LoadLevel("Scene_MainGlobal");
    }
	
	/// <summary>
	/// LOGIN watches for the link dying and then hands over to DISCONNECT.
	/// </summary>
	private void LoginProcessLogin()
	{
        if (IsAlive == false)
        {
            SetPVPStatus(ePVPLOGINSTATUS.DISCONNECT);
        }
    }

    /// <summary>
    /// Decides whether to restart reconnection. During in-game PvP, more than 3 Connect calls
    /// without a finished setup end in a popup back to login. Otherwise, and in every other scene,
    /// reconnection starts only while PvP is marked available.
    /// </summary>
    private void CheckReconnect()
    {
        // 비정상적인 연결종료시 재접속.
        if (CommonDataCenter.GameMode == Shared.eGameMode.PvpModeGame && Application.loadedLevelName == "Scene_InGameGlobal")
        {
            if (this.m_TotalReConnectCount > 3)
            {
                string strText2 = Localization.Get("POPUP1_1");
                PopupManager.ViewPopup1(strText2, new Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue, true);
            }
            else
            {
                if (GameServerInfo.serverInfo.pvpAvailable == true)
                {
                    SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
                }
            }
        }
        else
        {
            if (GameServerInfo.serverInfo.pvpAvailable == true)
            {
                SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
            }
        }
    }
	
	/// <summary>
	/// DISCONNECT is set by LOGIN or Quit and leads here on each frame until CheckReconnect changes
	/// the state.
	/// </summary>
	private void LoginProcessDisconnect()
	{
        CheckReconnect();
	}
#endregion

    /// <summary>
    /// Binds the state and packet handler tables to this instance. Both tables are static, so a
    /// later instance's Awake would rebind them to itself.
    /// </summary>
    private void Awake()
    {
        Login_processFunc[(int)ePVPLOGINSTATUS.NONE] = new GL_Process(LoginProcessNone);
        Login_processFunc[(int)ePVPLOGINSTATUS.RECONNECT_START] = new GL_Process(LoginProcessReconnectStart);
        Login_processFunc[(int)ePVPLOGINSTATUS.DO_LOGIN] = new GL_Process(LoginProcessDoLogin);
        Login_processFunc[(int)ePVPLOGINSTATUS.LOGIN] = new GL_Process(LoginProcessLogin);
        Login_processFunc[(int)ePVPLOGINSTATUS.LOGIN_CHECK] = new GL_Process(LoginProcessLoginCheck);
        Login_processFunc[(int)ePVPLOGINSTATUS.DISCONNECT] = new GL_Process(LoginProcessDisconnect);

        m_ProcessFunc[(int)PVPPacket.SUB.SC_BattleReconnectRes] = new PacketProcessFunc(ProcessSC_Reconnect);

        m_ProcessFunc[(int)PVPPacket.SUB.SC_KeepAliveRes] = new PacketProcessFunc(ProcessSC_KeepConnection);
        m_ProcessFunc[(int)PVPPacket.SUB.SC_BattleLoginRes] = new PacketProcessFunc(ProcessSC_Login);
        m_ProcessFunc[(int)PVPPacket.SUB.SC_BattleLoginNoti] = new PacketProcessFunc(ProcessSC_Login_Notify);
        m_ProcessFunc[(int)PVPPacket.SUB.SC_IngameNotiAll] = new PacketProcessFunc(ProcessSC_IngameNotify);

        m_ProcessFunc[(int)PVPPacket.SUB.SC_CreateRoomRes] = new PacketProcessFunc(ProcessSC_CreateRoom);
        m_ProcessFunc[(int)PVPPacket.SUB.SC_RoomInfoRes] = new PacketProcessFunc(ProcessSC_RoomInfo);
        m_ProcessFunc[(int)PVPPacket.SUB.SC_RoomChatNotiAll] = new PacketProcessFunc(ProcessSC_ChattingNotify);
        m_ProcessFunc[(int)PVPPacket.SUB.SC_LeaveRoomRes] = new PacketProcessFunc(ProcessSC_LeaveRoom);
        m_ProcessFunc[(int)PVPPacket.SUB.SC_EndGameNotiAll] = new PacketProcessFunc(ProcessSC_EndGameNotify);

        m_ProcessFunc[(int)PVPPacket.SUB.SC_DisconnectRes] = new PacketProcessFunc( ProcessSC_Disconnected );
        m_ProcessFunc[(int)PVPPacket.SUB.SC_KickUserByOpNoti] = new PacketProcessFunc( ProcessSC_KickUserByOpNoti );



		DontDestroyOnLoad(this);
	}

    public void ProcessSC_Reconnect(string message)
    {
        try
        {
            // A null result skips everything, including hiding the loading overlay.
            SC_BattleReconnectRes packet = JsonMapper.ToPacketObject<SC_BattleReconnectRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (packet != null)
            {
                if (packet.m_ErrorCode == ePVPErrorCode.SUCCESS)
                {
                    CommonDataCenter.m_PVPEndGame = null;
                    CommonDataCenter.m_IsReconnect = true;
                    CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;
                    CommonDataCenter.GameMode = eGameMode.PvpModeGame;
                    CommonDataCenter.m_BattleGameType = packet.m_GameType;
                    CommonDataCenter.m_PVPLimitTime = packet.m_GameTime;

                    CommonDataCenter.m_PVPModeData.m_LimitTimeMins = packet.m_GameTime;
                    // The end time is the local clock plus packet.m_GameTime minutes; for example,
                    // 10 gives now plus ten minutes.
                    CommonDataCenter.m_PVPLimitDateTime = DateTime.Now.AddMinutes(packet.m_GameTime);

                    SoundManager.StopBGMLobby();

                    CommonDataCenter.m_PVPBotDataCachingList.Clear();
                    CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;
                    // Shot progress, wind and hole scores come from m_TransitSceneData rather than
                    // from the packet, so that data must be filled before this response is
                    // handled.
                    CommonDataCenter.m_progressGameInfo = ShotProgress_Secure.OriginToSecure(CommonDataCenter.m_TransitSceneData.shot_info);
                    CommonDataCenter.game_environment.wind_dir = CommonDataCenter.m_TransitSceneData.shot_info.shot_init.wind_dir;
                    CommonDataCenter.game_environment.wind_speed = CommonDataCenter.m_TransitSceneData.shot_info.shot_init.wind_speed;
                    CommonDataCenter.m_progressHoleScore = CommonDataCenter.m_TransitSceneData.progress_hole_score.Clone();
                    CommonDataCenter.m_LastShotInfo.Set(CommonDataCenter.m_TransitSceneData.shot_info.shot_init.start_x, CommonDataCenter.m_TransitSceneData.shot_info.shot_init.start_y, CommonDataCenter.m_TransitSceneData.shot_info.shot_init.start_z, CommonDataCenter.m_TransitSceneData.shot_info.shot_result);

                    CommonDataCenter.m_PVPModeData.SetThemeCode(packet.m_Theme);
                    CommonDataCenter.m_TotalHoleCount = packet.m_HoleCount;
                    // The server's member list replaces the stored one.
                    CommonDataCenter.m_PVPUserInfoUI_ItemList = packet.m_MemberList;
                    for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
                    {
                        PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                        // Only non-empty profile URLs are decrypted with m_infoAsy.
                        if (item.profileImageUrl != string.Empty)
						{
							item.profileImageUrl = PacketEncrypt.AES_decrypt(item.profileImageUrl, CommonDataCenter.m_infoAsy);							
						}

                        // The player's own entry is matched by nickname.
                        if (item.userNickname == CommonDataCenter.m_userInfo.gameNick)
                        {
                            // Rebuilds the player's own per-hole result entries. With 3 holes and
                            // 2 finished, holes 0 and 1 are appended, and at j = 2 the summed gold
                            // and exp are put on the hole-1 entry. With nothing finished, j = 0
                            // breaks at once; when every hole is finished, no entry gets the sums.
                            // The j - 1 index assumes arrMyEndHoleScore held nothing before this
                            // loop.
                            for (int j = 0; j < CommonDataCenter.m_TotalHoleCount; j++)
                            {
                                if (j < packet.m_FinishHoleCount)
                                {
                                    SC_UserEndHoleNotiAll all = new SC_UserEndHoleNotiAll();
                                    all.m_EndHoleUserCode = item.userCode;
                                    all.m_RoomSlotNumber = 0;
                                    all.m_CurrentHoleCount = j;
                                    all.m_CurrentMapIndex = j;
                                    all.m_HoleScore = item.score[j];
                                    all.m_ShotScore = item.count[j];
                                    all.m_GainGold = 0;
                                    all.m_GainExp = 0;

                                    CommonDataCenter.arrMyEndHoleScore.Add(all);

                                    CommonDataCenter.m_PVPModeData.m_ShotCount = 1;
                                    for (int index = 0; index < item.count.Count; index++)
                                    {
                                        if (item.count[index] < 0)
                                        {
                                            continue;
                                        }
                                        CommonDataCenter.m_PVPModeData.m_ShotCount +=(byte)item.count[index];

                                    }

                                }
                                else
                                {
                                    if (j == 0)
                                    {
                                        break;
                                    }

                                    ((SC_UserEndHoleNotiAll)CommonDataCenter.arrMyEndHoleScore[j - 1]).m_GainGold = packet.m_SumGainGold;
                                    ((SC_UserEndHoleNotiAll)CommonDataCenter.arrMyEndHoleScore[j - 1]).m_GainExp = packet.m_SumGainExp;
                                    break;
                                }
                            }
                        }
                    }
                    CommonDataCenter.Provider.SetMapIndices( packet.m_MapIDs );
                    CommonDataCenter.Provider.FinishHoleCount = packet.m_FinishHoleCount;

                    // Indexing by FinishHoleCount selects the hole now in play, so these arrays
                    // need more entries than there are finished holes. Otherwise the exception
                    // goes to the catch and the rest of the setup is skipped.
                    CommonDataCenter.m_PVPModeData.m_HoleScore = packet.m_HoleScore[packet.m_FinishHoleCount];
                    CommonDataCenter.m_PVPModeData.m_ShotCount = (byte)packet.m_ShotCount[packet.m_FinishHoleCount];

                    CommonDataCenter.m_PVPModeData.m_SumGainExp = packet.m_SumGainExp;
                    CommonDataCenter.m_PVPModeData.m_SumGainGold = packet.m_SumGainGold;
                    CommonDataCenter.m_PVPModeData.m_SumShotScore = packet.m_SumShotScore;
                    CommonDataCenter.m_PVPModeData.m_SumShotCount = packet.m_SumShotCount;
                    CommonDataCenter.m_PVPState = packet.m_GameState;
                    // Loads the in-game scene only for a game that has not started, or a ready
                    // game with at most 2 finished holes. Other states keep the current scene.
                    if (CommonDataCenter.m_PVPState == eRoomGameState.NONE
                        || (CommonDataCenter.m_PVPState == eRoomGameState.READY
                             && CommonDataCenter.Provider.FinishHoleCount <= 2))
                    {
                        if (Application.loadedLevelName != "Scene_InGameGlobal")
                        {
                            SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
                        }
                    }
                }
                else
                {
                    // ERR_STATE_NOT_ALLOW gets its own message; other codes are formatted into a
                    // generic one.
                    if (packet.m_ErrorCode == ePVPErrorCode.ERR_STATE_NOT_ALLOW)
                    {
                        PopupManager.ViewPopup1(Localization.Get("ERR_JOINROOM_NOTHAVE_ROOM"), null, PopupColorType.Blue);
                    }
                    else
                    {
                        PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_NOT_FOUND_ERRCODE"), packet.m_ErrorCode), null, PopupColorType.Blue);
                    }
                }

                // The overlay is hidden after both success and error codes, but not when parsing
                // yields null or throws.
                LoadingPanelManager.HideTransparent("SC_Reconnect");
            }
        }
        catch (Exception e)
        {
            // Failures are sent to the packet manager's error report together with its asy value,
            // not rethrown.
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_Reconnect", temp);
        }
    }

    public void ProcessSC_KeepConnection(string message)
    {
        try
        {
            SC_KeepAliveRes packet = JsonMapper.ToPacketObject<SC_KeepAliveRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (packet == null)
            {
                return;
            }
            // The list is replaced even when the response carries no servers, but GameServerInfo
            // receives it only when it is non-empty.
            m_ServerInfoList = packet.m_ServerList;
            if ((this.m_ServerInfoList != null) && (this.m_ServerInfoList.Count > 0))
            {
                GameServerInfo.OverwritePvpEndpointList(GameServerInfo.GetServiceZone(), m_ServerInfoList);
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_KeepConnection", temp);
        }

        // Reached after a parsed packet or a caught exception, but not after a null parse. It
        // restarts the init timeout.
        initializeWatch = 0f;
    }

    public void ProcessSC_Login(string message)
    {
        // Any login response, successful or not, ends the connecting phase.
        m_WhileConnect = false;

        try
        {
            SC_BattleLoginRes packet = JsonMapper.ToPacketObject<SC_BattleLoginRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (packet != null)
            {
                if (packet.m_ErrorCode == ePVPErrorCode.SUCCESS)
                {
                    // Stops the init timer in Update and enables the heartbeat and link checks.
                    m_Initialized = true;

                    // A pending cross-server join takes priority: it is sent and cleared, and the
                    // method returns before SuccessAction and the game-resume check run.
                    if (m_AnotherServerRoomNum > 0)
                    {
                        SendEnterRoom(m_AnotherServerRoomNum, m_AnotherServerSlotIndex);
                        m_AnotherServerRoomNum = 0;
                        m_AnotherServerSlotIndex = -1;
                        return;
                    }
                    else if( SuccessAction != null )
                    {
                        SuccessAction();
                        SuccessAction = null;
                    }

                    // Resumes the game only during in-game PvP with both indices set, and only
                    // when the login went to the server recorded for that game. Because m_ServerID
                    // is "ip:port", the recorded value must use the same form.
                    if ((CommonDataCenter.GameMode == Shared.eGameMode.PvpModeGame) && (Application.loadedLevelName == "Scene_InGameGlobal")
                        && CommonDataCenter.m_PVPModeData.roomIndex > 0 && CommonDataCenter.m_PVPModeData.gameIndex > 0
                        && CommonDataCenter.m_ConnectedServerIP == m_ServerID)
                    {
                        Instance.m_ReconnectPacket = new CS_BattleReconnectReq();
                        Instance.m_ReconnectPacket.m_SeqRoomID = CommonDataCenter.m_PVPModeData.roomIndex;
                        Instance.m_ReconnectPacket.m_SeqGameID = CommonDataCenter.m_PVPModeData.gameIndex;

                        SendReconnect(Instance.m_ReconnectPacket);
                    }
                }
                else if(packet.m_ErrorCode == ePVPErrorCode.ERR_CONN_REFUSE_FAILED                          ||
                        packet.m_ErrorCode == ePVPErrorCode.ERR_CONN_EXCEED_COUNT_LIMITED                   ||
                        packet.m_ErrorCode == ePVPErrorCode.ERR_STATE_NOT_ALLOW)
                {
                    // On a refused, full or not-allowed login, the endpoint is removed from the
                    // PvP list before another server is tried, so the next pick avoids it.
                    if (m_LastestConnInfo.IsValid == true)
                    {
                        GameServerInfo.RemovePvpEndpontFromList(GameServerInfo.GetServiceZone(), m_LastestConnInfo.IP, m_LastestConnInfo.PORT);
                        m_LastestConnInfo.Reset();
                    }

                    Disconnect();
                    ConnectToRandomServer();
                   
                    return;
                }
                else
                {
                    // Any other error during in-game PvP sends the user back to login; elsewhere
                    // another server is tried.
                    if (this.ReconnectToGame == true)
                    {
                        string strText = Localization.Get("POPUP1_5");
                        PopupManager.ViewPopup1(strText, new Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue, true);        
                    }
                    else
                    {
                        Disconnect();
                        ConnectToRandomServer();        
                    }

                }
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_Login", temp);
            // A response that fails to parse is treated like a refusal, and the client moves on to
            // another server.
            Disconnect();
            ConnectToRandomServer();
        }
    }

    public void ProcessSC_Login_Notify(string message)
    {
        try
        {
            SC_BattleLoginNoti packet = JsonMapper.ToPacketObject<SC_BattleLoginNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (packet != null)
            {
                switch (packet.m_ErrorCode)
                {
                    // Only duplicate login is handled; other codes are ignored. Marking PvP and
                    // chat unavailable blocks further reconnects through ConnectToRandomServer,
                    // ReconnectToServer and CheckReconnect until those flags are set again.
                    case ePVPErrorCode.ERR_LOGIN_DUPPLICATED:	//중복 로그인 체크
                        {
                            m_Connect = false;
                            GameServerInfo.serverInfo.pvpAvailable = false;
                            GameServerInfo.serverInfo.chatAvailable = false;
                            PopupManager.ViewPopup1(Localization.Get("POPUP1_43"), new Action(CallBack_Quit), PopupColorType.Blue, true);
                        }
                        break;
                }
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_Login_Notify", temp);
        }

    }

    /// <summary>
    /// Closes both the PvP and chat connections before leaving for the login scene.
    /// </summary>
    public void CallBack_Quit()
    {
        PVPConnector.Instance.Disconnect();
        ChatConnector.Instance.Disconnect();
        SceneChanger.instance.GoToLoginScene();
        
    }

    public void ProcessSC_IngameNotify(string message)
    {
        try
        {
            SC_IngameNotiAll packet = JsonMapper.ToPacketObject<SC_IngameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
            if (packet != null)
            {
                string msg = string.Empty;
                switch (packet.m_Type)
                {
                    case IngameNotifyType.FINISH_HOLE:
                        // FINISH_HOLE needs exactly two parameters, or no notice is shown.
                        if (packet.m_Params.Count == 2)
                        {
                            msg = string.Format(Localization.Get(packet.m_NotiMessageKey), packet.m_Params[0], packet.m_Params[1]);
                        }
                        break;

                    case IngameNotifyType.SERVICE_CHECK:
                        // SERVICE_CHECK formats its message with the first two parameters.
                        msg = string.Format(Localization.Get(packet.m_NotiMessageKey), packet.m_Params[0], packet.m_Params[1]);
                        break;
                }
                // Unknown notice types leave msg empty, so nothing is shown.
                if (!string.IsNullOrEmpty(msg))
                    StartCoroutine(ViewInGameNotify(msg));
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_IngameNotify", temp);
        }
    }

    /// <summary>
    /// Shows notices one at a time: while any Popup_InGameNotify exists, it checks again every
    /// second. The coroutine runs on this persistent object, so a scene change does not stop it.
    /// </summary>
    IEnumerator ViewInGameNotify(string s)
    {
        while (FindObjectOfType<Popup_InGameNotify>() != null)
        {
            yield return new WaitForSeconds(1f);
        }

        PopupManager.ViewInGameNotify(s);
    }

    public void ProcessSC_CreateRoom(string message)
    {
        try
        {
            SC_CreateRoomRes packet = JsonMapper.ToPacketObject<SC_CreateRoomRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
            if (packet != null)
            {
                // Set for any parsed response, even an error one; only the error path shows a
                // popup.
                m_RoomCreate = true;
                if (packet.m_ErrorCode != ePVPErrorCode.SUCCESS)
                {
                    PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_CREATE_ROOM_ERRCODE"), packet.m_ErrorCode), null, PopupColorType.Blue);
                }
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_CreateRoom", temp);
        }
    }

    private void ProcessSC_RoomInfo(string message)
    {
        try
        {
            SC_RoomInfoRes packet = JsonMapper.ToPacketObject<SC_RoomInfoRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
            if (packet == null)
            {
                return;
            }

            // A failed room-info response makes the client leave the room.
            if (packet.m_ErrorCode != ePVPErrorCode.SUCCESS)
            {
                Instance.SendLeaveRoom();
                return;
            }

            CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;
            CommonDataCenter.m_PVPRoomIndex = packet.m_SeqRoomID;
            CommonDataCenter.Provider.SetMapIndices( packet.m_MapIDs );
            CommonDataCenter.Provider.SetThemeCodeIndex( packet.m_Theme );
            // The player list is rebuilt from scratch from the response.
            CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();

            for (int index = 0; index < packet.m_Players.Count; index++)
            {
                RoomUserInfo userInfo = packet.m_Players[index];

                PVPUserInfoUI_Item info = new PVPUserInfoUI_Item();

                info.slotNum = userInfo.slotnum;
                info.userCode = userInfo.ucode;
                info.exp = userInfo.exp;
                info.userNickname = userInfo.nick;
                info.profileImageUrl = userInfo.profile;
                info.prizeMoney = userInfo.prizemoney;
                info.rank_grade = userInfo.prizegrade;
                info.stat = userInfo.status;
                info.is_ready = userInfo.ready;
                info.is_playing = userInfo.onplay;
                info.bot = userInfo.bot;
                info.self = userInfo.self;

                info.shotResultNotifyQueue = userInfo.shots;

                // The room master is the player whose slot equals m_MasterSlot.
                if (info.slotNum == packet.m_MasterSlot)
                {
                    info.is_master = true;
                }

                CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(info);
                if (PVP_Friendly.instance != null)
                {
                    PVP_Friendly.instance.SetUserInfo(info);
                }
            }

            // Outside the PvP main scene, it raises the invite flag and loads that scene. When
            // already there, it lowers the flag and opens the friendly room UI directly.
            if (Application.loadedLevelName != "Scene_PVPMainGlobal")
            {
                CommonDataCenter.m_IsFriendlyInvite = true;
                SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
            }
            else
            {
                CommonDataCenter.m_IsFriendlyInvite = false;
                if (PVP_MainGlobal.instance != null)
                {
                    PVP_MainGlobal.instance.CallBack_Friendly(true);
                }
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_RoomInfo", temp);
        }

    }

    private void ProcessSC_ChattingNotify(string message)
    {
        try
        {
            SC_RoomChatNotiAll packet = JsonMapper.ToPacketObject<SC_RoomChatNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
            if (packet == null)
            {
                return;
            }

            if (packet.m_ErrorCode != ePVPErrorCode.SUCCESS)
            {
                return;
            }

            // Chat arriving while the friendly room UI is absent is dropped, not stored.
            if (PVP_Friendly.instance == null)
            {
                return;
            }

            string sChattingMsg = packet.m_Message;
            // Only tab-separated messages tagged [CHAT] are shown, and the text is the field after
            // the first tab. For example, "[CHAT]\thello" shows hello, and any text after a second
            // tab is dropped.
            if (sChattingMsg.StartsWith("[CHAT]\t"))
            {
                string[] sSplit = sChattingMsg.Split('\t');

                string sChatMsg = sSplit[1];

                string sFullMessage = string.Format("{0}", sChatMsg);

                Shared.eChatMsgType msgType = Shared.eChatMsgType.OTHER_USER;

                // The player's own messages are detected by comparing user codes.
                if (PacketManager.Instance.userCode.Get() == packet.m_ChatUserCode)
                {
                    msgType = Shared.eChatMsgType.SELF;
                }
                PVP_Friendly.instance.friendlyChatObject.AddChatting(sFullMessage, msgType);
            }

        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_RoomChatNotiAll", temp);
        }
    }

    private void ProcessSC_LeaveRoom(string message)
    {
        try
        {
            SC_LeaveRoomRes packet = JsonMapper.ToPacketObject<SC_LeaveRoomRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
            if (packet == null)
            {
                return;
            }

            m_RoomCreate = false;

            // A forced scene move consumes the flag and suppresses all further handling of this
            // response.
            if (SceneChanger.instance.m_bCoercionMoves == true)
            {
                SceneChanger.instance.m_bCoercionMoves = false;
            }
            else
            {

                if (packet.m_ErrorCode == ePVPErrorCode.SUCCESS)
                {
                    // These three leave types return the user to the PvP main scene, and every
                    // successful leave closes the friendly invite.
                    switch (packet.m_LeaveType)
                    {
                        case Shared.PVPLeaveRoomType.ExplicitReq:
                        case Shared.PVPLeaveRoomType.CreateRoomButFailed:
                        case Shared.PVPLeaveRoomType.JoinRoomButFailed:
                            {
                                if (false == Application.loadedLevelName.Equals("Scene_PVPMainGlobal"))
                                {
                                    SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
                                }
                            }
                            break;
                    }
                    CommonDataCenter.m_IsFriendlyInvite = false;
                    if (PVP_MainGlobal.instance != null)
                    {
                        PVP_MainGlobal.instance.CallBack_Friendly(false);
                    }
                }

            }


        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_LeaveRoom", temp);
        }
    }

    public void ProcessSC_EndGameNotify(string message)
    {
        try
        {
            SC_EndGameNotiAll packet = JsonMapper.ToPacketObject<SC_EndGameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
            if (packet != null)
            {
                CommonDataCenter.m_IsGetResultInGame = true;
                CommonDataCenter.m_PVPEndGame = packet;

                // The player's own result is found by nickname; if several match, the last one
                // wins.
                UserGameResult myResult = null;
                for (int index = 0; index < packet.m_ListGameResults.Count; index++)
                {
                    UserGameResult userGameResult = packet.m_ListGameResults[index];
                    if ((userGameResult != null) == false)
                    {
                        continue;
                    }

                    if (CommonDataCenter.m_userInfo.gameNick.Equals(userGameResult.m_UserNick))
                    {
                        myResult = userGameResult;
                    }

                    // Copies playing time and hole count to the first list item with the same user
                    // code.
                    for (int index2 = 0; index2 < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; index2++)
                    {
                        PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[index2];
                        if ((item != null) && (item.userCode == userGameResult.m_UserCode))
                        {
                            item.m_TotalPlayingTimeSecs = userGameResult.m_TotalPlayingTimeSecs;
                            item.playHoleCount = userGameResult.m_PlayHoleCount;
                            break;
                        }
                    }
                }

                // 토너먼트 직접 설정하고 있음.
                if (myResult != null)
                {
                    CommonDataCenter.m_userInfo.rankPoint = myResult.m_PrizeMoney;
                    CommonDataCenter.m_userInfo.golfTournament.playcount = myResult.m_PlayStatistics;
                    CommonDataCenter.m_userInfo.golfTournament.consecutive = myResult.m_Consecutive;
                }

                // PVP 홀 진행 판넬에서 사용될 종료 플래그를 설정해준다.
                UIPanel g = PanelManager.GetPanel("InGame_PVPProgress");
                if (g != null)
                {
                    InGame_Popup_PVPProgress prgsPanel = g.GetComponent<InGame_Popup_PVPProgress>();
                    if (prgsPanel != null)
                    {
                        prgsPanel.SetPVPEnd(true);
                    }
                }

                // 플레이 후 클리어 미션 보고
                AppManager.Instance.ReportClearedAchievements(packet.m_ClearedMissionIDs);
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_EndGameNotify", temp);
        }
    }

    private void Update()
    {
        if (m_Connect == true)
        {
            // PendingProcessPacket can pause packet handling while the timers keep running.
            if (PendingProcessPacket == false)
            {
                ProcessPacketQueue();
            }

            if (m_Initialized == true)
            {
                
                // After 20 s without a handled packet, keep-alives are sent on each frame. At 40 s
                // the connection is quit, which leads to DISCONNECT and a reconnect check.
                heartbeatWatch += Time.deltaTime;
                if (heartbeatWatch >= acceptableHeartbeatPeriod)
                {
                    Quit();
                }
                else if (heartbeatWatch >= heartbeatPeriod)
                {
                    SendKeepConnection();
                }

                // If the link is lost after login during in-game PvP, reconnection restarts with
                // the game-packet callback added and m_bReconnectGame set.
                if (IsAlive == false)
                {
                    if (ReconnectToGame == true)
                    {
                        SuccessAction = null;
                        SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
                        AddProcessCallBack(new Action<Packet>(CommonDataCenter.PvpPacketProcessFunc));
                        m_bReconnectGame = true;
                    }
                    else
                    {
                        // With the friendly room open, reconnection waits for the user to confirm
                        // the popup, and that confirmation also closes the room UI.
                        if (PanelManager.PanelVisible("PVP_Friendly"))
                        {
                            PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), new Action(() =>
                            {
                                CommonDataCenter.m_IsFriendlyInvite = false;
                                if (PVP_MainGlobal.instance != null)
                                {
                                    PVP_MainGlobal.instance.CallBack_Friendly(false);
                                }

                                SuccessAction = null;
                                SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
                                // PVP 재연결 로직으로 처리.
                                m_bReconnectGame = false;
                            }
                            ), PopupColorType.Yellow, false);
                            
                        }
                        else
                        {
                            SuccessAction = null;
                            SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);

                            m_bReconnectGame = false;
                        }
                    }
                }

                // 선택했던 GameServer가 offline 이면 다른 서버로 접속한다.
                // 점검 케이스가 여기 해당.
                if (GameServerInfo.IsDirtyPVPServer(true) == true)
                {
                    // This applies only outside a running in-game PvP game. When the current
                    // server is reported offline, the last endpoint is forgotten so that a
                    // different server is chosen.
                    if (ReconnectToGame == false)
                    {
                        if (GameServerInfo.IsOffline(Shared.ServerType.PVP, GameServerInfo.GetServiceZone(), this.m_ServerID) == true)
                        {
                            m_LastestConnInfo.Reset();
                            Disconnect();
                            ConnectToRandomServer();
                        }   
                    }
                }
            }
            else
            {
                // The init request is sent at connect. Starting from a zero count, it is resent
                // after more than 5 s (count 1) and again after more than 10 s (count 2). Past 15
                // s the count reaches 3, the socket is dropped and another server is tried.
                initializeWatch += Time.deltaTime;
                if (initializeWatch > initializeThreshold)
                {
                    initializeWatch = 0f;

                    authTryCount++;
                    if (authTryCount >= MAX_AUTH_COUNT)
                    {
                        authTryCount = 0;

                        m_LastestConnInfo.Reset();
                        Disconnect();
                        ConnectToRandomServer();
                    }
                    else
                    {
                        m_PVPClient.SendCS_Init(PacketManager.Instance.accessToken, PacketManager.Instance.sharedNode);
                    }
                }
            }
        }
		
		// Runs on every frame, connected or not, so the reconnect states advance without a live
		// link.
		Login_processFunc[ (int)m_PVPStatus ]();
    }


    /// 현재 상태가 PVP Game Process이고, PVP 서버를 사용할 수 있다면
    public bool ReconnectToGame
    {
        // True only while the in-game scene of a global PvP game is loaded and PvP is available.
        // Callers then resume the game instead of connecting to any server.
        get
        {
            bool bResult = true;
            return (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP) && (Application.loadedLevelName == "Scene_InGameGlobal") && (GameServerInfo.serverInfo.pvpAvailable == bResult);
        }
    }

    public void ConnectToRandomServer()
    {
        // Nothing to do while the link is alive or when PvP is unavailable.
        if ((IsAlive == true) || (GameServerInfo.serverInfo.pvpAvailable == false))
        {
            return;
        }

        // Endpoint priority, from lowest to highest: the recommended server when enabled, set and
        // still listed; otherwise the last connected endpoint if valid, else a random PvP
        // endpoint; and above all a pending CommonDataCenter.m_ConnectedServerIP, which is used
        // once and then cleared.
        ServerConnectInfo connInfo = ServerConnectInfo.nullObject;
        if (GameServerInfo.serverInfo.useRecommendPVP == true)
        {
            string rsv = GameServerInfo.RecommendPvpServer;
            if (rsv != string.Empty)
            {
                connInfo = new ServerConnectInfo(rsv);
            }
        }

        // A recommended server that is no longer listed also turns the recommendation off for
        // later calls.
        if (GameServerInfo.IsPVPExists(connInfo) == false)
        {
            GameServerInfo.serverInfo.useRecommendPVP = false;
            connInfo.Reset();
        }

        if (connInfo.IsValid == false)
        {
            connInfo = GameServerInfo.GetRandomPVPConnectInfo();

            // 같은 서버로 다시 접속.
            if (m_LastestConnInfo.IsValid == true)
            {
                connInfo = m_LastestConnInfo;
            }
        }

        if (!String.IsNullOrEmpty( CommonDataCenter.m_ConnectedServerIP ))
        {
            connInfo = new ServerConnectInfo(CommonDataCenter.m_ConnectedServerIP);
            CommonDataCenter.m_ConnectedServerIP = string.Empty;
        }

        // With no usable endpoint, nothing is connected and the state is left unchanged.
        if (connInfo.IsValid == true)
        {
            Connect(connInfo.IP, connInfo.PORT);
        }
        else
        {
            NSUtils.LOOOG("PVP서버 연결정보를 찾을 수 없습니다.");    
        }
        
    }

    public void ConnectToAnotherServer(string ip, int port)
    {
        // Switches servers without the old link's disconnect handling. The client's event is
        // detached so that it no longer reaches OnDisconnected, and external disconnect callbacks
        // are held aside and restored after Connect.
        if (m_PVPClient != null)
        {
            m_PVPClient.m_DisconnectEvent = null;
        }

        Action temp = null;
        if (m_DisconnectCallBack != null)
        {
            temp = m_DisconnectCallBack;
            m_DisconnectCallBack = null;
        }

        Disconnect();
        Connect(ip, port);

        m_DisconnectCallBack = temp;
    }

    public void ReconnectToServer(CS_BattleReconnectReq packet, string serverId)
    {
        if ((IsAlive == true) || (GameServerInfo.serverInfo.pvpAvailable == false))
        {
            return;
        }

        m_ReconnectPacket = packet;

        Disconnect();

        // serverId must have the form "ip:port"; any other shape falls back to a random server.
        string[] sSplit = serverId.Split(':');
        if (sSplit != null && sSplit.Length == 2)
        {
            Connect(sSplit[0], int.Parse(sSplit[1]));
        }
        else
        {
            ConnectToRandomServer();
        }
    }

    private void Connect(string ip, int port)
    {
        // Counted before trying and reset only at the end of a full setup, so
        // m_TotalReConnectCount counts consecutive failures.
        m_TotalReConnectCount++;

        int connect_count = 0;
        
        // State is reset up front, and sequence numbering restarts below. If the connect fails,
        // the state stays DO_LOGIN with both flags false, unless the refused-connection branch or
        // the caller changes it.
        SetPVPStatus(ePVPLOGINSTATUS.DO_LOGIN);
        m_WhileConnect = true;
        m_Connect = false;
        m_Initialized = false;
        m_SocketException = false;

        heartbeatWatch = initializeWatch = 0f;

        m_pvpPacketSequence.Set( 0 );

		System.Net.Sockets.Socket socket = null;	
        try
        {
            m_ServerID = ip + ":" + port.ToString();
            while (connect_count < MAX_CONNECT_COUNT)
            {
                connect_count++;

                // Create the socket object
                socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);

                // Linger on with a 0-second timeout makes Close reset the connection at once
                // instead of waiting to send queued data.
                System.Net.Sockets.LingerOption lingerOption = new System.Net.Sockets.LingerOption(true, 0);
                socket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.Linger, lingerOption);

                // IPAddress.Parse accepts only a literal address. A host name throws
                // FormatException, which the generic catch turns into a silent failure.
                System.IAsyncResult result = socket.BeginConnect(System.Net.IPAddress.Parse(ip), port, null, null);
                // Blocks the calling thread for up to 10 000 ms per attempt. A timeout closes this
                // socket and the loop tries a fresh one.
                bool bConnect = result.AsyncWaitHandle.WaitOne(10000, false);

                if (bConnect == false)
                {
                    // connection failure
                    if(socket != null) socket.Close();
                    m_Connect = false;
                    continue;
                    // wait for next connection            
                }

                // EndConnect can still throw if the attempt ended in an error; the SocketException
                // catch then clears m_Connect.
                m_Connect = true;

                socket.EndConnect(result);
                break;
            }

            if (m_Connect == false)
            {
                return;
            }
        }
        catch (System.Net.Sockets.SocketException e)
        {
			if(socket!=null) socket.Close();		
			string message = string.Format("PVPConnector:Connect SocketException = {0}, ErrorCode = {1}, SocketErrorCode = {2}", e.ToString(), e.ErrorCode, e.SocketErrorCode);

			m_Connect = false;
			m_SocketException = true;
				
			// Only error code 10061 clears the recommended server if it was this one, forgets the
			// last endpoint and runs CheckReconnect. Other socket errors just return.
			if(e.ErrorCode == 10061)
			{
				if (GameServerInfo.RecommendPvpServer == m_ServerID)
                {
                    GameServerInfo.RecommendPvpServer = string.Empty;
                }
                if (m_LastestConnInfo.IsValid == true)
                {
                    m_LastestConnInfo.Reset();
                }
				CheckReconnect();		
			}     
			return;			
        }
        catch (Exception)
        {
            m_Connect = false;
            return;
        }

        // Reached only after a successful connect.
        m_PVPClient = new PVPNetwork.PVPClient();

        // Both the connection callback and the client's disconnect event lead to OnDisconnected.
        Connection connection = new Connection(socket, m_PVPClient, new Action(OnConnected), new Action(OnDisconnected));
        connection.NotiEvent += new NetworkNotifier(PVPNetwork.PVPClient.WriteLog);

        // The allocator is set before anything is sent on the new client.
        m_PVPClient.SetSeqAllocator( this );
        m_PVPClient.SetConnection(connection);
        m_PVPClient.Listen();
        m_PVPClient.m_DisconnectEvent += OnDisconnected;

        initializeWatch = 0f;
        // Starts the login handshake. Update resends it on timeouts until SC_BattleLoginRes sets
        // m_Initialized.
        m_PVPClient.SendCS_Init(PacketManager.Instance.accessToken, PacketManager.Instance.sharedNode);
        m_Connect = true;
        m_TotalReConnectCount = 0;

        // Recorded so that ConnectToRandomServer can return to this server.
        m_LastestConnInfo.IP = ip;
        m_LastestConnInfo.PORT = port;

        PendingProcessPacket = false;
    }

    /// <summary>
    /// Full teardown: drops all callbacks, the last endpoint and the client, and parks the state
    /// machine at NONE so that no reconnect follows.
    /// </summary>
    public void Reset()
    {
        m_Connect = false;
        m_ProcessCallBack = null;
        m_DisconnectCallBack = null;

        m_LastestConnInfo.Reset();

        Disconnect();
        m_PVPClient = null;
        SetPVPStatus(ePVPLOGINSTATUS.NONE);
    }

    /// <summary>
    /// Unlike Reset, keeps the client and callbacks and sets DISCONNECT, so the next Update runs
    /// CheckReconnect.
    /// </summary>
    public void Quit()
    {
        SetPVPStatus(ePVPLOGINSTATUS.DISCONNECT);
        Disconnect();
    }

    /// <summary>
    /// Only asks the client to close. If the client raises its disconnect event, OnDisconnected
    /// then clears the flags.
    /// </summary>
    public void Disconnect()
    {
        if (m_PVPClient != null)
        {
            m_PVPClient.Disconnect(false);
        }
    }

    /// 다른 게임서버(PVP)의 게임방으로 바로 들어감.
    public void EnterRoomOfAnotherServer(string ip, int port, long roomIndex, int slotIndex)
    {
        // Stored for ProcessSC_Login, which sends the join once login on the new server succeeds.
        m_AnotherServerRoomNum = roomIndex;
        m_AnotherServerSlotIndex = slotIndex;

        ConnectToAnotherServer(ip, port);
    }


    /// <summary>
    /// Gate used by every Send method below except SendKeepConnection. Any missing piece starts
    /// reconnection, and the request is simply not sent rather than queued.
    /// </summary>
    public bool CheckAliveAndReconnect()
    {
        if ((m_PVPClient == null) ||
			(m_PVPClient.IsAlive == false) ||
			(m_Connect == false) ||
			(m_Initialized == false) )
        {
            SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Has no link check; Update calls it only while connected and logged in.
    /// </summary>
    public void SendKeepConnection()
    {
        m_PVPClient.SendCS_KeepConnection();
    }

    public void SendCreateRoom()
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_CreateRoom();
    }

    public void SendEnterRoom(long inviteRoomIndex, int inviteSlotIndex)
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_JoinRoom(inviteRoomIndex, inviteSlotIndex);
    }

    public void SendInviteReject()
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_InviteReject();
    }

    /// <summary>
    /// Returns false when the link is down, and otherwise whatever the client's send reports.
    /// </summary>
    public bool SendMatchEntrance(byte hole_count, short groupId = 0)
    {
        if (CheckAliveAndReconnect() == false)
        {
            return false;
        }
        return m_PVPClient.SendCS_MatchEntrance(hole_count, groupId);
    }

    public void SendMatchCancel()
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_MatchCancel();
    }

    public void SendLeaveRoom()
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_LeaveRoom();
    }

    public void SendKickUser(int slotIndex)
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_KickUser(slotIndex);
    }

    public void SendReadyGame()
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_ReadyGame();
    }

    public void SendStartGame()
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_StartGame();
    }

    public void SendDisconnect()
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_Disconnect();
    }

    public void SendFriendInvite(string friendNickname, int slotIndex)
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_FriendInvite(friendNickname, slotIndex);
    }

    public void SendChangeRoomInfo(int selectedThemeIndex, int selectedHoleCount)
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_ChangeRoomInfo(selectedThemeIndex, selectedHoleCount);
    }

    public void SendRetireGame()
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_RetireGame();
    }

    public void SendUserShotResult(Vector3 start_pos, Vector3 end_pos, Shared.eShotResultType beforeGroundType, Shared.eShotResultType groundType, Shared.eShotType shotType,
        int used_buff_index, int used_skill_index, byte used_skill_level, int selected_club_index, int selected_club_detail_type, int selected_ball_index, int consume_gold, byte endgame, List<int> shot_scores, bool use_cheat)
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_UserShotResult(start_pos, end_pos, beforeGroundType, groundType, shotType, used_buff_index, used_skill_index, used_skill_level, selected_club_index, selected_club_detail_type, selected_ball_index, consume_gold, endgame, shot_scores, use_cheat);
    }

    public void SendChat(string message)
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }
        m_PVPClient.SendCS_SendChat(message);	
    }
    /// <summary>
    /// Needs a logged-in link, which is why ProcessSC_Login calls it only after login succeeds.
    /// </summary>
    public void SendReconnect(CS_BattleReconnectReq packet)
    {
        if (CheckAliveAndReconnect() == false)
        {
            return;
        }

        m_PVPClient.SendCS_Reconnect(packet);

    }
    /// <summary>
    /// False until the first Connect creates a client; after that it reflects the client's own
    /// liveness.
    /// </summary>
    public bool IsAlive
    {
        get
        {
            if (m_PVPClient == null)
            {
                return false;
            }

            return m_PVPClient.IsAlive;
        }
    }

}
