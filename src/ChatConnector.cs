/*
 * Keeps one chat-server connection running for the game. It picks an endpoint, opens a TCP socket
 * and authenticates, then takes one received packet per frame in Update. Each packet is routed to
 * a handler chosen by its SUB number and also passed to any registered callbacks. A small login
 * state machine, stepped once per frame through Login_processFunc, retries after a lost
 * connection. Timers in Update resend authentication, send keep-alives and drop a server that has
 * gone silent. Both handler tables are static arrays that Awake fills with this instance's
 * methods.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

using NetLib;
using ChatServer;

using PVPNetwork;

public class ChatConnector : MonoBehaviour
{
    private static ChatConnector _instance = null;
    /// <summary>
    /// Replaced by a new ChatClient on every successful Connect and set to null by Reset, so code
    /// that reads it must allow null before the first connection.
    /// </summary>
    public PVPNetwork.ChatClient m_ChatClient = null;

    /// <summary>
    /// Set only when the socket connect throws a SocketException; Connect clears it at the start of
    /// every call.
    /// </summary>
    public bool m_SocketException = false;
    /// <summary>
    /// True once the TCP connect succeeded; while it is false Update does no packet, heartbeat or
    /// auth work. ProcessSC_OnDisconnect and the duplicate-login notice clear it.
    /// </summary>
    public bool m_Connect = false;
    /// <summary>
    /// Set by a SUCCESS auth reply; until then Update resends auth instead of counting heartbeats.
    /// </summary>
    public bool m_Initialized = false;
    /// <summary>
    /// True from the start of Connect until the first auth reply arrives, whatever its result.
    /// </summary>
    public bool m_WhileConnect = false;

    
    /// <summary>
    /// Socket attempts per Connect call, each waiting up to 5000 ms.
    /// </summary>
    private static readonly int MAX_CONNECT_COUNT = 3;
    /// <summary>
    /// Connect sends the first auth, Update resends after 5 s and again after 10 s, and the third
    /// timeout at about 15 s switches servers, unless keep-alive replies keep resetting the timer.
    /// </summary>
    private static readonly int MAX_AUTH_COUNT = 3;
    private int authTryCount = 0;

    private static readonly float connectThreshold = 5f;

    /// <summary>
    /// Seconds without a processed packet: from 20 Update sends keep-alives, at 40 it calls Quit.
    /// </summary>
    private static readonly float heartbeatPeriod = 20f;
    private static readonly float acceptableHeartbeatPeriod = 40f;
    
    /// <summary>
    /// Time since the last processed packet; ProcessPacket and Connect reset it.
    /// </summary>
    private float heartbeatWatch = 0f;
    private float connectWatch = 0;
    private static readonly float initializeThreshold = 5f;
    /// <summary>
    /// Time since the last auth send or keep-alive reply while not yet initialized; it is compared
    /// with initializeThreshold.
    /// </summary>
    private float initializeWatch = 0f;

    public System.Action SuccessAction = null;

    /// <summary>
    /// Replaced by each keep-alive reply, so it is null whenever that reply's list is null.
    /// </summary>
    public List<Shared.ConnectedServerInfo> m_ServerInfoList = new List<Shared.ConnectedServerInfo>();

    public static ChatConnector Instance
    {
        get
        {
            // The UnityEngine.Object bool test also treats a destroyed component as missing, so a
            // stale reference is looked up again or recreated.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(ChatConnector)) as ChatConnector;
                if (_instance == null)
                {
                    // With no ChatConnector in the scene a new GameObject is created; its Awake
                    // fills the handler tables.
                    _instance = new GameObject("ChatConnector").AddComponent<ChatConnector>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Handlers receive only the packet's raw message string and parse it themselves.
    /// </summary>
    public delegate void PacketProcessFunc(string message);

    public enum eCHATLOGINSTATUS
    {
        NONE = 0,
        RECONNECT_START = 1,
        LOGIN_CHECK = 2,
        DO_LOGIN = 3,
        LOGIN = 4,
        DISCONNECT = 5,
        MAX = 6,
    }
    
    /// <summary>
    /// Indexed by the packet's SUB number and sized SUB_MAX (24); an empty slot means that SUB has
    /// no fixed handler.
    /// </summary>
    public static PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[(int)ChatPacket.SUB.SUB_MAX];
    
    /// <summary>
    /// Multicast callback that receives every in-range packet after its fixed handler; Reset clears
    /// it.
    /// </summary>
    private static System.Action<Packet> m_ProcessCallBack = null;

    private static System.Action m_DisconnectCallBack = null;

    /// <summary>
    /// Reflects only the TCP flag, not authentication, and reading it creates the connector if none
    /// exists.
    /// </summary>
    public static bool isConnected { get { return ChatConnector.Instance.m_Connect; } }

    public string m_ServerID = string.Empty;
    /// <summary>
    /// Sent with every auth request. It is set from a successful auth reply and by
    /// ConnectToAnotherServer, and reset to -1 when ReconnectProcess has no last endpoint.
    /// NonSerialized keeps Unity from saving it.
    /// </summary>
    [System.NonSerialized]
    public int m_RecentlyChannelID = -1;

    /// <summary>
    /// Update calls this state's handler once per frame, after the packet and timer work.
    /// </summary>
    private eCHATLOGINSTATUS m_ChatStatus = eCHATLOGINSTATUS.NONE;
    /// <summary>
    /// Counts LOGIN_CHECK passes within one reconnect cycle; RECONNECT_START zeroes it.
    /// </summary>
    int loginRetryCount = 0;
    readonly int MAX_LOGIN_RETRY_COUNT = 2;

    float loginWaitTime = 0f;

    /// <summary>
    /// While true, Update stops draining the packet queue; a successful Connect sets it false.
    /// </summary>
    public bool PendingProcessPacket { get; set; }
    /// <summary>
    /// Endpoint of the last successful Connect. ConnectToRandomServer prefers it over every other
    /// choice while it is valid, so failure paths Reset it to move to another server.
    /// </summary>
    private ServerConnectInfo m_LastestConnInfo = new ServerConnectInfo();

    /// <summary>
    /// DontDestroyOnLoad keeps this component, and with it the connection, across scene loads.
    /// </summary>
    private void Awake()
    {
        Login_processFunc[(int)eCHATLOGINSTATUS.NONE] = LoginProcessNone;
        Login_processFunc[(int)eCHATLOGINSTATUS.RECONNECT_START] = LoginProcessReconnectStart;
        Login_processFunc[(int)eCHATLOGINSTATUS.DO_LOGIN] = LoginProcessDoLogin;
        Login_processFunc[(int)eCHATLOGINSTATUS.LOGIN] = LoginProcessLogin;
        Login_processFunc[(int)eCHATLOGINSTATUS.LOGIN_CHECK] = LoginProcessLoginCheck;
        Login_processFunc[(int)eCHATLOGINSTATUS.DISCONNECT] = LoginProcessDisconnect;

        m_ProcessFunc[(int)ChatPacket.SUB.SC_OnDisconnectedRes] = ProcessSC_OnDisconnect;

        m_ProcessFunc[(int) ChatPacket.SUB.SC_KeepAliveRes] = ProcessSC_KeepConnection;
        m_ProcessFunc[(int) ChatPacket.SUB.SC_AuthentificationRes] = ProcessSC_Login;
        m_ProcessFunc[(int) ChatPacket.SUB.SC_AuthentificationNoti] = ProcessSC_Login_Notify;
        m_ProcessFunc[(int)ChatPacket.SUB.SC_IngameNotiAll] = ProcessSC_IngameNotify;

        DontDestroyOnLoad(this);
    }

    #region LoginStateMachine
    public delegate void GL_Process();
    /// <summary>
    /// Indexed by (int)m_ChatStatus; Awake assigns handlers to the six states from NONE to
    /// DISCONNECT.
    /// </summary>
    public static GL_Process[] Login_processFunc = new GL_Process[4004];

    private void LoginProcessNone()
    {

    }

    /// <summary>
    /// Starts a reconnect cycle with a fresh retry budget.
    /// </summary>
    private void LoginProcessReconnectStart()
    {
        loginRetryCount = 0;
        ReconnectProcess();
    }

    /// <summary>
    /// Reached when DO_LOGIN finds no live client. With MAX_LOGIN_RETRY_COUNT at 2, passes 1 and 2
    /// set DO_LOGIN and reconnect again, and pass 3 falls back to NONE.
    /// </summary>
    private void LoginProcessLoginCheck()
    {
        ++loginRetryCount;
        if (loginRetryCount > MAX_LOGIN_RETRY_COUNT)
        {
            SetChatStatus(eCHATLOGINSTATUS.NONE);
            // Giving up also removes the endpoint from the zone's chat list and forgets it, so the
            // next cycle picks another server.
            if (m_LastestConnInfo.IsValid)
            {
                GameServerInfo.RemoveChatEndpointFromList(GameServerInfo.GetServiceZone(), m_LastestConnInfo.IP, m_LastestConnInfo.PORT);
                m_LastestConnInfo.Reset();
            }
        }
        else
        {
            SetChatStatus(eCHATLOGINSTATUS.DO_LOGIN);
            ReconnectProcess();
        }
    }

    private void LoginProcessDisconnect()
    {
    }

    /// <summary>
    /// Connect sets this state, so the frame after a connect attempt checks whether the new client
    /// is alive.
    /// </summary>
    private void LoginProcessDoLogin()
    {
        if (IsAlive)
        {
            SetChatStatus(eCHATLOGINSTATUS.LOGIN);
        }
        else
        {
            SetChatStatus(eCHATLOGINSTATUS.LOGIN_CHECK);
        }
    }

    /// <summary>
    /// Update already moves an initialized, connected session to RECONNECT_START before this runs,
    /// so this branch covers a client lost before authentication or after m_Connect was cleared.
    /// </summary>
    private void LoginProcessLogin()
    {
        if (!IsAlive)
        {
            SetChatStatus(eCHATLOGINSTATUS.DISCONNECT);
        }
    }

    /// <summary>
    /// With the lobby chat panel open, it reuses the last endpoint directly or clears the channel
    /// before picking a new server. With the panel closed it leaves the channel alone, and
    /// ConnectToRandomServer still prefers a valid last endpoint.
    /// </summary>
    private void ReconnectProcess()
    {
        // When chat has been switched off, for example after the last server refused, the machine
        // stops in DISCONNECT.
        if (!GameServerInfo.serverInfo.chatAvailable)
        {
            SetChatStatus(eCHATLOGINSTATUS.DISCONNECT);
            return;
        }

        if (PanelManager.PanelVisible("Main_LobbyChat"))
        {
            if (m_LastestConnInfo.IsValid)
            {
                ReconnectRecentlyServer();
            }
            else
            {
                m_RecentlyChannelID = -1;
                ConnectToRandomServer();
            }
        }
        else
        {
            ConnectToRandomServer();
        }

        // Connect leaves DO_LOGIN; a client that is already alive skips straight to LOGIN.
        if (IsAlive)
        {
            SetChatStatus(eCHATLOGINSTATUS.LOGIN);
        }
    }
    #endregion

    /// <summary>
    /// Within one frame: one queued packet first, then the timers, then the state handler, so a
    /// state set by a packet or timer runs in the same frame.
    /// </summary>
    void Update()
    {
        if (m_Connect)
        {
            if (!PendingProcessPacket)
                ProcessPacketQueue();

            if (m_Initialized)
            {
                heartbeatWatch += Time.deltaTime;

                // The 40 s limit is checked before the 20 s one. Between them a keep-alive goes
                // out on every frame until a processed packet resets heartbeatWatch.
                if (heartbeatWatch >= acceptableHeartbeatPeriod)
                {
                    Quit();
                }
                else if (heartbeatWatch >= heartbeatPeriod)
                {
                    SendKeepConnection();
                }

                if (!IsAlive)
                {
                    SuccessAction = null;

                    SetChatStatus(eCHATLOGINSTATUS.RECONNECT_START);
                }

                // When the chat server list is marked changed and lists this endpoint as offline,
                // the endpoint is forgotten and another server is chosen.
                if (GameServerInfo.IsDirtyChatServer(true) && GameServerInfo.IsOffline(Shared.ServerType.CHAT, GameServerInfo.GetServiceZone(), m_ServerID))
                {
                    m_LastestConnInfo.Reset();
                    Disconnect();
                    ConnectToRandomServer();
                }
            }
            else
            {
                initializeWatch += Time.deltaTime;

                // After every 5 s without a reply the count rises. Counts 1 and 2 resend auth;
                // count 3 gives up on this endpoint.
                if (initializeWatch > initializeThreshold)
                {
                    initializeWatch = 0f;
                    this.authTryCount++;

                    if (this.authTryCount >= MAX_AUTH_COUNT)
                    {
                        // Forgetting the endpoint first matters, because ConnectToRandomServer
                        // would otherwise return it again.
                        m_LastestConnInfo.Reset();
                        Disconnect();
                        ConnectToRandomServer();
                    }
                    else
                    {
                        m_ChatClient.SendCS_Authentification(m_RecentlyChannelID);
                    }
                }
            }
        }

        // Runs even while unconnected, so the reconnect states keep advancing.
        Login_processFunc[(int)m_ChatStatus]();
    }

    /// <summary>
    /// Priority rises in order: a recommended server that is enabled and still listed, else a
    /// random listed one. A valid last endpoint overrides both. The method does nothing while a
    /// client is alive or chat is off, and only logs when no endpoint is found.
    /// </summary>
    public void ConnectToRandomServer()
    {
        if (IsAlive || !GameServerInfo.serverInfo.chatAvailable)
            return;

        ServerConnectInfo info = ServerConnectInfo.nullObject;

        if (GameServerInfo.serverInfo.useRecommendChat)
        {
            string recommend = GameServerInfo.RecommendChatServer;
            if (recommend != string.Empty)
            {
                info = new ServerConnectInfo(recommend);
            }
        }

        if (!GameServerInfo.IsChatExists(info))
        {
            // A recommendation that is no longer listed turns recommendations off for later calls
            // as well.
            GameServerInfo.serverInfo.useRecommendChat = false;
            info.Reset();
        }

        if (!info.IsValid)
        {
            info = GameServerInfo.GetRandomChatConnectInfo();
        }

        if (m_LastestConnInfo.IsValid)
        {
            info = m_LastestConnInfo;
        }

        if (info.IsValid)
            Connect(info.IP, info.PORT);
        else
            NSUtils.LOOOG("CHAT���� ���������� ã�� �� �����ϴ�.");
    }

    /// <summary>
    /// Callers check m_LastestConnInfo.IsValid first, as ReconnectProcess does.
    /// </summary>
    public void ReconnectRecentlyServer()
    {
        Connect(m_LastestConnInfo.IP, m_LastestConnInfo.PORT);
    }

    public void ConnectToAnotherServer(string ip, int port, int channelID)
    {        
        try
        {
            Disconnect();
            
            // Stored before Connect so that the auth request Connect sends carries this channel.
            m_RecentlyChannelID = channelID;
            
            Connect(ip, port);
        }
        catch (Exception exception)
        {
            StackTrace stackTrace = new StackTrace(exception, true);
            StackFrame stackFrame = stackTrace.GetFrame(0);
            string temp = string.Format("Exception: {0}, Stack: {1}, asy: {2}", exception.Message, stackFrame != null ? stackFrame.ToString():string.Empty , PacketManager.Instance.asy);
        }
    }

    /// <summary>
    /// Blocks the caller, normally Update, for up to three 5000 ms waits. Every flag, timer and
    /// auth count is reset first. The state becomes DO_LOGIN even when the connect fails, so the
    /// state machine judges the result on the next frame.
    /// </summary>
    private void Connect(string ip, int port)
    {
        int nTryCount = 0;

        SetChatStatus(eCHATLOGINSTATUS.DO_LOGIN);

        this.m_WhileConnect = true;
        this.m_Connect = false;
        this.m_Initialized = false;
        this.m_SocketException = false;

        this.heartbeatWatch = 0f;
        this.initializeWatch = 0f;
        this.connectWatch = 0f;
        this.authTryCount = 0;

        // Compared with RecommendChatServer and used for the offline lookup in Update.
        m_ServerID = ip + ":" + port.ToString();

        System.Net.Sockets.Socket socket = null;

        try
        {            
            while( nTryCount < MAX_CONNECT_COUNT )
            {
                ++nTryCount;
               
                socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Linger on with a zero timeout makes Close drop the socket at once instead of
                // waiting on unsent data.
                LingerOption lo = new LingerOption(true, 0);
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lo);
                IAsyncResult ia = socket.BeginConnect(System.Net.IPAddress.Parse(ip), port, null, null);
                // The wait handle is also signalled when the connect fails, so a refusal appears
                // as a SocketException from EndConnect and the catch below clears m_Connect. A
                // timeout closes this socket and tries a new one.
                if (ia.AsyncWaitHandle.WaitOne(5000, false))
                {
                    this.m_Connect = true; 
                    socket.EndConnect(ia);
                    break;
                }
                else
                {
                    if (socket != null)
                    {
                        socket.Close();
                    }

                    this.m_Connect = false;
                }

            }

            if (this.m_Connect == false)
            {
                return;
            }
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            m_Connect = false;
            m_SocketException = true;

            // For error code 10061 a matching recommendation is cleared and the last endpoint is
            // always forgotten. If the zone lists no chat servers, chat is switched off, which
            // stops ConnectToRandomServer and stops ReconnectProcess in DISCONNECT.
            if(socketException.ErrorCode == 10061)
            {
                if(GameServerInfo.RecommendChatServer == m_ServerID)
                {
                    GameServerInfo.RecommendChatServer = string.Empty;
                }

                if (m_LastestConnInfo.IsValid)
                {
                    m_LastestConnInfo.Reset();
                }

                if(GameServerInfo.GetChatServerList(GameServerInfo.GetServiceZone()).Length <= 0)
                {
                    GameServerInfo.serverInfo.chatAvailable = false;
                }
            }
        }
        catch (System.Exception)
        {
            m_Connect = false;
        }

        if (this.m_Connect == true)
        {
            // Each connection gets a new ChatClient; OnDisconnected is hooked both as the
            // Connection callback and as the client's m_DisconnectEvent.
            this.m_ChatClient = new ChatClient();

            Connection connection = new Connection(socket, this.m_ChatClient, OnConnected, OnDisconnected);
            connection.NotiEvent += ChatClient.WriteLog;
            this.m_ChatClient.SetConnection(connection);
            this.m_ChatClient.Listen();
            this.m_ChatClient.m_DisconnectEvent += OnDisconnected;
            
            // Update resends this on its 5 s timer until a SUCCESS reply sets m_Initialized.
            m_ChatClient.SendCS_Authentification(m_RecentlyChannelID);

            // Recorded only on success, so a failed endpoint never becomes the preferred reconnect
            // target.
            this.m_LastestConnInfo.IP = ip;
            this.m_LastestConnInfo.PORT = port;

            PendingProcessPacket = false;
        }
    }

    /// <summary>
    /// Full teardown: it clears the static callbacks, forgets the endpoint, drops the client and
    /// leaves the machine in NONE. Connecting again needs ConnectToRandomServer or a new
    /// RECONNECT_START.
    /// </summary>
    public void Reset()
    {
        this.m_Connect = false;
        m_ProcessCallBack = null;
        m_DisconnectCallBack = null;

        m_LastestConnInfo.Reset();
        Disconnect();        
        m_ChatClient = null;

        SetChatStatus(eCHATLOGINSTATUS.NONE);
    }

    /// <summary>
    /// Update calls this after 40 s without a processed packet; the DISCONNECT handler itself does
    /// nothing.
    /// </summary>
    public void Quit()
    {
        SetChatStatus(eCHATLOGINSTATUS.DISCONNECT);
        Disconnect();
    }

    /// <summary>
    /// Leaves m_ChatClient and the local flags as they are; ProcessSC_OnDisconnect is what clears
    /// the flags.
    /// </summary>
    public void Disconnect()
    {
        if (this.m_ChatClient != null)
            this.m_ChatClient.Disconnect(false);
    }

    #region CallBack

    /// <summary>
    /// Static multicast: a callback added twice runs twice per packet and must be removed twice.
    /// </summary>
    public static void AddProcessCallBack(Action<Packet> action)
    {
        m_ProcessCallBack += action;
    }

    public static void RemoveProcessCallBack(Action<Packet> action)
    {
        m_ProcessCallBack -= action;
    }

    public static void RemoveProcessCallBack()
    {
        ChatConnector.m_ProcessCallBack = null;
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

    public void SetChatStatus(eCHATLOGINSTATUS status)
    {
        m_ChatStatus = status;
    }

    /// <summary>
    /// Hands the client's Dispatch a locally built SC_OnDisconnectedRes with no message; in
    /// ProcessPacket that SUB maps to ProcessSC_OnDisconnect.
    /// </summary>
    public void OnDisconnected()
    {
        this.m_ChatClient.Dispatch(new Packet((int)ChatPacket.SUB.SC_OnDisconnectedRes));
    }

    /// <summary>
    /// The message is ignored. Forgetting the endpoint makes the next connect choose a server
    /// afresh.
    /// </summary>
    public void ProcessSC_OnDisconnect(string message)
    {
        m_Connect = false;
        m_Initialized = false;
        m_LastestConnInfo.Reset();

        if (m_DisconnectCallBack != null)
        {
            m_DisconnectCallBack();
        }
    }

    /// <summary>
    /// Popup callback for a duplicate login: it drops both the PVP and chat connections and returns
    /// to the login scene.
    /// </summary>
    public void CallBack_Quit()
    {
        PVPConnector.Instance.Disconnect();
        ChatConnector.Instance.Disconnect();
        SceneChanger.instance.GoToLoginScene();
    }
    #endregion

    #region PacketProcess

    private void ProcessPacketQueue()
    {
        if (this.m_ChatClient == null)
            return;

        Packet packet = this.m_ChatClient.GetPacketFromQueue();
        if(packet != null)
            ProcessPacket(packet);
    }

    /// <summary>
    /// The fixed handler runs first, then every registered callback. Either one counts as processed
    /// and resets heartbeatWatch, so while any callback is registered every in-range packet keeps
    /// the heartbeat alive. SUB values at or above SUB_MAX are dropped without a log, and unhandled
    /// ones are logged with their number.
    /// </summary>
    private void ProcessPacket(Packet packet)
    {
        ChatPacket.SUB sub = (ChatPacket.SUB)packet.m_SUB;

        if (packet.m_SUB >= (int)ChatPacket.SUB.SUB_MAX)
        {
            return;
        }

        bool processed = false;
        if (m_ProcessFunc[packet.m_SUB] != null)
        {
            processed = true;
            m_ProcessFunc[packet.m_SUB](packet.m_Message);
        }

        if (m_ProcessCallBack != null)
        {
            processed = true;
            m_ProcessCallBack(packet);
        }

        if (!processed)
        {
            NSUtils.Log(string.Format("��Ŷ: {0} ó���� ����.!!", packet.m_SUB), eHTMLColor.red, 15);
        }
        else
        {
            heartbeatWatch = 0f;
        }
    }

    public void ProcessSC_KeepConnection(string message)
    {
        try
        {
            ChatServer.SC_KeepAliveRes res = LitJson.JsonMapper.ToPacketObject<ChatServer.SC_KeepAliveRes>(
                message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (res == null)
                return;

            m_ServerInfoList = res.serverInfo;

            // An empty or missing list leaves the stored endpoint list unchanged.
            if (m_ServerInfoList != null && m_ServerInfoList.Count > 0)
            {
                GameServerInfo.OverwriteChatEndpointList(GameServerInfo.GetServiceZone(), m_ServerInfoList);
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("ChatServer.SC_KeepConnection", temp);
        }

        // This runs outside the try, so even a malformed reply resets the auth resend timer.
        initializeWatch = 0f;
    }

    public void ProcessSC_Login(string message)
    {
        this.m_WhileConnect = false;

        try
        {
            ChatServer.SC_AuthentificationRes res = LitJson.JsonMapper.ToPacketObject<ChatServer.SC_AuthentificationRes>(
                message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            
            if (res != null)
            {
                if (res.m_ErrorCode == eChatErrorCode.SUCCESS)
                {
                    // Switches Update from auth resends to heartbeat checks; later auth requests
                    // reuse the channel the server assigned.
                    this.m_Initialized = true;
                    m_RecentlyChannelID = res.m_ChannelID;
                }
                else
                {
                    // Only the two refusal codes act: the endpoint is removed from the zone's list
                    // and forgotten before ConnectToRandomServer. Any other error leaves the
                    // connection alone, and Update keeps resending auth.
                    switch(res.m_ErrorCode)
                    {
                        case eChatErrorCode.ERR_CONN_REFUSE_FAILED:
                        case eChatErrorCode.ERR_CONN_EXCEED_COUNT_LIMITED:                            
                            if (m_LastestConnInfo.IsValid)
                            {
                                GameServerInfo.RemoveChatEndpointFromList(GameServerInfo.GetServiceZone(), m_LastestConnInfo.IP, m_LastestConnInfo.PORT);
                                m_LastestConnInfo.Reset();
                            }
                            
                            Disconnect();
                            ConnectToRandomServer();
                            break;
                    }
                }
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("ChatServer.SC_Authentification", temp);
        }
    }

    public void ProcessSC_Login_Notify(string message)
    {
        try
        {
            ChatServer.SC_AuthentificationNoti res = LitJson.JsonMapper.ToPacketObject<ChatServer.SC_AuthentificationNoti>(
                message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            
            if (res != null)
            {
                switch (res.m_ErrorCode)
                {
                    // Clearing m_Connect stops packet and timer work in Update, and turning off
                    // chat and PVP availability blocks reconnects. The popup's CallBack_Quit then
                    // leaves for the login scene.
                    case ChatServer.eChatErrorCode.ERR_LOGIN_DUPPLICATED:
                        this.m_Connect = false;
                        GameServerInfo.serverInfo.pvpAvailable = false;
                        GameServerInfo.serverInfo.chatAvailable = false;
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_43"), CallBack_Quit, PopupColorType.Blue, false);
                        break;
                }
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("ChatServer.SC_Authentification_Notify", temp);
        }
    }

    public void ProcessSC_IngameNotify(string message)
    {
        try
        {
            ChatServer.SC_IngameNotiAll res = LitJson.JsonMapper.ToPacketObject<ChatServer.SC_IngameNotiAll>(
                message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);

            if (res != null)
            {
                PopupManager.ViewInGameNotify(res.notifyMessage);
            }
        }
        catch (Exception e)
        {
            string temp = string.Format("ProcessPacket Exception: {0}, asy: {1}", e.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("ChatServer.SC_IngameNotify", temp);
        }

    }
    #endregion

    #region SendPacket
    /// <summary>
    /// Reached only from Update while connected and initialized, which needs a client created by
    /// Connect.
    /// </summary>
    private void SendKeepConnection()
    {
        this.m_ChatClient.SendCS_KeepConnection();         
    }

    /// <summary>
    /// On failure the outgoing message is dropped, not queued, and the next Update starts a
    /// reconnect cycle.
    /// </summary>
    private bool CheckAliveAndReconnect()
    {
        if (this.m_ChatClient == null || !this.m_ChatClient.IsAlive)
        {
            m_ChatStatus = eCHATLOGINSTATUS.RECONNECT_START;
            return false;
        }
        
        return true;
    }
    
    public void SendMainChat(string message)
    {
        if(CheckAliveAndReconnect())
            m_ChatClient.SendCS_SendMainChat(message);
    }

    public void SendCS_EnterChannel(int ChannelID)
    {
        if (CheckAliveAndReconnect())
            m_ChatClient.SendCS_EnterChannel(ChannelID);
    }

    public void SendCS_UserNotify(Shared.eNotifyType notifyType, Shared.eEquipItemGrade itemGrade, string itemNameKey, string stageNameKey, int winCount = 0, string contestNameKey = "")
    {
        // Only grades above NORMAL, compared by underlying value, are announced; lower grades are
        // dropped without notice.
        if (itemGrade > Shared.eEquipItemGrade.NORMAL && CheckAliveAndReconnect())
            m_ChatClient.SendCS_UserNotify(notifyType, itemGrade, itemNameKey, stageNameKey, winCount, contestNameKey);
    }

    // PVP 연승, 등급 상승 공지: 의상 등급으로 부르며 등급 제한 없이 보낸다. CS_UserNotify 에 계급(grade) 칸이 없어 grade 는 실리지 않는다.
    public void SendCS_UserNotify_Item(Shared.eNotifyType notifyType, Shared.eClothesGrade clothesGrade, string itemNameKey, int winCount, string contestNameKey = "", int grade = 0)
    {
        // The clothes grade is cast to eEquipItemGrade by its numeric value, and no stage key is
        // sent.
        if (CheckAliveAndReconnect())
            m_ChatClient.SendCS_UserNotify(notifyType, (Shared.eEquipItemGrade)clothesGrade, itemNameKey, string.Empty, winCount, contestNameKey);
    }

    public bool IsAlive
    {
        get
        {
            if (this.m_ChatClient == null)
                return false;

            return this.m_ChatClient.IsAlive;
        }
    }
    #endregion
}
