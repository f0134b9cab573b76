/*
 * Defines the chat protocol's packet numbers and the message bodies exchanged with the chat
 * server. It also provides BuildPacket, which turns a SUB number and a message object into a
 * NetLib.Packet whose body is serialized with the given key and compression flag. ChatClient
 * builds requests with it, and ChatConnector parses replies into the SC_ classes by the SUB number
 * each packet carries.
 */
using System;
using System.Collections.Generic;

namespace ChatServer
{
    public class ChatPacket
    {
        /// <summary>
        /// Values are implicit and follow declaration order: TaskKeepAlive is 0, SC_KeepAliveRes 4,
        /// SC_IngameNotiAll 21 and SUB_MAX 24. The number becomes the packet's sub ID and sizes
        /// ChatConnector.m_ProcessFunc, so inserting or reordering a member renumbers every later
        /// message.
        /// </summary>
        public enum SUB
        {
            TaskKeepAlive = 0,
            TaskUpdateCCU,
            TaskCreateLogFile,

            CS_KeepAliveReq,
            SC_KeepAliveRes,

            CS_AuthentificationReq,
            SC_AuthentificationRes,
            SC_AuthentificationNoti,
            CS_LogoutReq,
            SC_LogoutRes,
            CS_OnDisconnectedReq,
            SC_OnDisconnectedRes,

            CS_EnterChannelReq,
            SC_EnterChannelRes,
            SC_EnterChannelNotiAll,

            CS_LeaveChannelReq,
            SC_LeaveChannelRes,
            SC_LeeaveChannelNotiAll,

            CS_SendChatReq,
            SC_SendChatRes,
            SC_BroadcastChatNotiAll,

            SC_IngameNotiAll,

            CS_UserNotify,
            SC_UserNotifyBroadCast,

            /// <summary>
            /// A count marker, not a message; ChatConnector ignores packets numbered at or above
            /// it.
            /// </summary>
            SUB_MAX
        }

        public ChatPacket()
        {
        }

        /// <summary>
        /// ChatClient passes an empty key for its unkeyed sends. A serialization failure is
        /// swallowed: the packet still comes back with an empty message, and the caller sends it as
        /// is.
        /// </summary>
        public static NetLib.Packet BuildPacket(int sub, object messageObj, string aesKey = "", bool compress = false)
        {
            NetLib.Packet packet = new NetLib.Packet(sub);
            try
            {
                packet.m_Message = LitJson.JsonMapper.ToPacketJson(messageObj, aesKey, compress, false);
            }
            catch
            {
                packet.m_Message = String.Empty;
            }

            return packet;
        }
    }

    /// <summary>
    /// The Task classes have no fields; ChatConnector registers no fixed handler for their three
    /// SUB numbers.
    /// </summary>
    public class TaskKeepAlive
    {
        public TaskKeepAlive()
        {
        }
    }

    public class TaskUpdateCCU
    {
        public TaskUpdateCCU()
        {
        }
    }

    public class TaskCreateLogFile
    {
        public TaskCreateLogFile()
        {
        }
    }

    /// <summary>
    /// Empty body; ChatClient sends it through the default keyed and compressed path.
    /// </summary>
    public class CS_KeepAliveReq
    {
        public CS_KeepAliveReq()
        {
        }
    }

    /// <summary>
    /// serverInfo starts empty, and ChatConnector passes it to GameServerInfo only when it is
    /// non-empty; userCount is not read there.
    /// </summary>
    public class SC_KeepAliveRes
    {
        public int userCount;
        public List<Shared.ConnectedServerInfo> serverInfo = new List<Shared.ConnectedServerInfo>();
        
        public SC_KeepAliveRes()
        {
        }
    }
    
    /// <summary>
    /// Passed as is to PopupManager.ViewInGameNotify.
    /// </summary>
    public class SC_IngameNotiAll
    {
        public string notifyMessage;

        public SC_IngameNotiAll()
        {
        }
    }

    public class CS_LogoutReq
    {
        public CS_LogoutReq()
        {
        }
    }

    public class SC_LogoutRes
    {
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;

        public SC_LogoutRes()
        {
        }
    }

    public class CS_OnDisconnectedReq
    {
        public CS_OnDisconnectedReq()
        {
        }
    }

    public class SC_OnDisconnectedRes
    {
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;

        public SC_OnDisconnectedRes()
        {
        }
    }

    /// <summary>
    /// SendCS_Authentification sets every field, so these defaults appear only on an object built
    /// elsewhere.
    /// </summary>
    public class CS_AuthentificationReq
    {
        public long m_AccessToken;
        public int m_SharedNode;
        public int m_ChannelID = -1;
        public string m_LangCode = string.Empty;

        public CS_AuthentificationReq()
        {
        }
    }

    /// <summary>
    /// Defaults to ERR_UNKNOWN, so a freshly constructed reply is not SUCCESS and matches neither
    /// refusal case in ProcessSC_Login.
    /// </summary>
    public class SC_AuthentificationRes
    {
        public int m_ChannelID;
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;

        public SC_AuthentificationRes()
        {
        }
    }

    /// <summary>
    /// Defaults to ERR_LOGIN_DUPPLICATED, the only code ProcessSC_Login_Notify acts on.
    /// </summary>
    public class SC_AuthentificationNoti
    {
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_LOGIN_DUPPLICATED;

        public SC_AuthentificationNoti()
        {

        }
    }

    public class CS_SendChatReq
    {
        public string m_Message;

        public CS_SendChatReq()
        {
        }
    }

    /// <summary>
    /// This reply, the broadcast and the channel replies below have no fixed handler in
    /// ChatConnector. Only callbacks added with AddProcessCallBack see them; with no callbacks
    /// registered they are logged as unhandled.
    /// </summary>
    public class SC_SendChatRes
    {
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;

        public SC_SendChatRes()
        {
        }
    }

    public class SC_BroadcastChatNotiAll
    {
        public string m_Nickname;
        public string m_Message;
        public string m_ProfileImgUrl;

        public SC_BroadcastChatNotiAll()
        {

        }
    }

    /// <summary>
    /// SendCS_EnterChannel fills m_LangCode from CommonDataCenter.m_LangCd.
    /// </summary>
    public class CS_EnterChannelReq
    {
        public int m_ChannelID;
        public string m_LangCode;
        public CS_EnterChannelReq()
        {
        }
    }

    public class SC_EnterChannelRes
    {
        public int m_ChannelID;
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;

        public SC_EnterChannelRes()
        {
        }
    }

    public class SC_EnterChannelNotiAll
    {
        public string m_Nickname;

        public SC_EnterChannelNotiAll()
        {
        }
    }

    public class CS_LeaveChannelReq
    {

        public CS_LeaveChannelReq()
        {
        }
    }

    public class SC_LeaveChannelRes
    {
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;

        public SC_LeaveChannelRes()
        {
        }
    }

    public class SC_LeeaveChannelNotiAll
    {
        public string m_Nickname;

        public SC_LeeaveChannelNotiAll()
        {
        }
    }

    /// <summary>
    /// Filled field by field in ChatClient.SendCS_UserNotify; userName comes from the local user's
    /// nickname, not from callers.
    /// </summary>
    public class CS_UserNotify
    {
        public string                   userName            = string.Empty;
        public Shared.eNotifyType       notifyType;
        public Shared.eEquipItemGrade   itemGrade           = Shared.eEquipItemGrade.NORMAL;
        public string                   itemNameKey         = string.Empty;
        public string                   stageNameKey        = string.Empty;
        public string                   contestNameKey      = string.Empty;
        public int                      winCount;
    }

    /// <summary>
    /// Carries the same fields as the request; it reaches only registered process callbacks.
    /// </summary>
    public class SC_UserNotifyBroadCast
    {
        public Shared.eNotifyType       notifyType;
        public string                   userName;
        public Shared.eEquipItemGrade   itemGrade;
        public string                   itemNameKey;
        public string                   stageNameKey;
        public int                      winCount;
        public string                   contestNameKey;
    }
}
