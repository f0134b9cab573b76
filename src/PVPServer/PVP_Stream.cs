/*
 * Message bodies for the PVP protocol: every client request derives from CSStream and every server
 * reply or notification from SCStream, so each message carries the base sequence field.
 * Server-side classes mostly follow one pattern: an error code that starts as ERR_UNKNOWN, an
 * error detail that starts empty, a parameterless constructor for filling in fields, and a
 * constructor that sets only the code and detail. PVPPacket.BuildPacket takes any object, so an
 * instance can be passed to it with a SUB value to be turned into JSON. If that conversion throws,
 * BuildPacket sends an empty message body.
 */
using System.Collections.Generic;

using NetLib;
using Shared;
using LitJson;

namespace PVPServer
{
	#region ################ 기본클래스
	/// <summary>
	/// 클라이언트 발송용 메시지스트림 기본 클래스
	/// </summary>
	public class CSStream
	{
		/// <summary>
		/// Every request class inherits this field, including empty ones such as CS_KeepAliveReq
		/// and the Task classes, so even a body-less request still has it. No code here assigns it,
		/// so it stays 0 until a sender sets it.
		/// </summary>
		public long m_Seq;
	}
	/// <summary>
	/// 서버 출력용 메시지스트림 클래스
	/// </summary> 
	public class SCStream
	{
		/// <summary>
		/// Server-side counterpart of CSStream.m_Seq. Every reply and notification inherits it, and
		/// it is 0 unless a sender assigns it.
		/// </summary>
		public long m_Seq;
	}
	#endregion

	#region ################ 공통 기본
	/// <summary>
	/// SC_KeepAliveRes
	/// </summary>
	public class SC_KeepAliveRes : SCStream
	{
		/// <summary>
		/// A reply built with the parameterless constructor reports ERR_UNKNOWN until a handler
		/// overwrites this field, so a handler that forgets to set a success code still sends an
		/// error.
		/// </summary>
		public ePVPErrorCode	m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string			m_ErrorDetail = string.Empty;

		/// <summary>
		/// Created empty rather than null, so code that adds to it or walks it needs no null check.
		/// </summary>
		public List<ConnectedServerInfo> m_ServerList = new List<ConnectedServerInfo>();	//연결된 서버 목록

		public SC_KeepAliveRes()
		{ }
		/// <summary>
		/// The omitted message defaults to the same empty string as the field initializer, so the
		/// detail is empty either way.
		/// </summary>
		public SC_KeepAliveRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	/// <summary>
	/// CS_KeepAliveReq
	/// </summary>
	public class CS_KeepAliveReq : CSStream
	{ }

	/// <summary>
	/// Ingame Noti Info
	/// </summary>
	public class SC_IngameNotiAll : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		/// <summary>
		/// This field has no initializer, so it starts at the enum's zero value until assigned.
		/// </summary>
		public IngameNotifyType m_Type;

		public string m_NotiMessageKey = string.Empty;
		/// <summary>
		/// Created empty and non-null. No code here ties the number of entries to the message key.
		/// </summary>
		public List<string> m_Params = new List<string>();

		public SC_IngameNotiAll()
		{ }
		public SC_IngameNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion
	
	#region ################ 로그인
	/// <summary>
	/// CS_DisconnectReq
	/// </summary>
	public class CS_DisconnectReq : CSStream
	{ }

	/// <summary>
	/// Both values start at 0 when unset, since the class has no constructor of its own.
	/// </summary>
	public class CS_BattleLoginReq : CSStream
	{
		/// <summary>
		/// An int node number paired with a long token. Both are plain fields with no range check
		/// here.
		/// </summary>
		public int m_CacheNode;
		public long m_Token;
	}

	public class SC_BattleLoginRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_BattleLoginRes()
		{ }
		public SC_BattleLoginRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	public class SC_BattleLoginNoti : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_BattleLoginNoti()
		{ }
		public SC_BattleLoginNoti( ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	/// <summary>
	/// CS_MatchEntranceReq
	/// </summary>
	public class CS_MatchEntranceReq : CSStream
	{
		/// <summary>
		/// As a byte this holds 0 to 255, and the map group as a short holds -32768 to 32767. An
		/// int assigned to either needs an explicit cast, which silently truncates out-of-range
		/// values.
		/// </summary>
		public byte m_HoleCount;
		public short m_MapGroupId;
	}
	/// <summary>
	/// SC_MatchEntranceRes
	/// </summary>
	public class SC_MatchEntranceRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_MatchEntranceRes()
		{ }
		public SC_MatchEntranceRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	/// <summary>
	/// CS_MatchCancelReq
	/// </summary>
	public class CS_MatchCancelReq : CSStream
	{ }
	/// <summary>
	/// SC_MatchCancelRes
	/// </summary>
	public class SC_MatchCancelRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_MatchCancelRes()
		{ }
		public SC_MatchCancelRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	/// <summary>
	/// SC_StartMatchNoti
	/// </summary>
	public class SC_StartMatchNoti : SCStream
	{
		/// <summary>
		/// The room and game sequence numbers are longs, while the theme and game time are ints.
		/// All of them are 0 until set, and nothing here checks them.
		/// </summary>
		public long m_SeqRoomID;
		public long m_SeqGameID;
		public int m_Theme;
		public BattleGameType m_GameType;
		/// <summary>
		/// Hole count is a byte here but an int in SC_RoomInfoRes and SC_ChangeRoomInfoNotiAll, so
		/// a value copied between them must fit in 0 to 255.
		/// </summary>
		public byte m_HoleCount;
		public int m_GameTime;
		public ePlayMode m_PlayMode;

		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		/// <summary>
		/// The player list and the order list are separate lists, and nothing here keeps them the
		/// same length or in the same order.
		/// </summary>
		public List<RoomUserInfo> m_Players = new List<RoomUserInfo>();
		public List<int> m_PlayerOrder = new List<int>();

		public List<int> m_MapIDs = new List<int>();

		// player
		public int[] m_Assets = new int[4];

		/// <summary>
		/// Created eagerly, so the environment object is never null on a freshly built
		/// notification. The four-entry asset array above likewise starts as four zeros.
		/// </summary>
		public GameEnvironment m_Wind = new GameEnvironment();

		public SC_StartMatchNoti()
		{ }
		public SC_StartMatchNoti(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 룸 생성
	/// <summary>
	/// CS_CreateRoomReq
	/// </summary>
	public class CS_CreateRoomReq : CSStream
	{ }

	/// <summary>
	/// SC_CreateRoomRes
	/// </summary>
	public class SC_CreateRoomRes : SCStream
	{
		/// <summary>
		/// Stays 0 on an error reply built with the two-argument constructor, because that
		/// constructor sets only the code and detail.
		/// </summary>
		public long m_SeqRoomID;

		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_CreateRoomRes()
		{ }
		public SC_CreateRoomRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	/// <summary>
	/// CS_JoinRoomReq
	/// </summary>
	public class CS_JoinRoomReq : CSStream
	{
		public long m_SeqRoomID;
		/// <summary>
		/// A room sequence number and a slot number. Neither is checked here, and both default to
		/// 0.
		/// </summary>
		public int m_SlotNum;
	}

	/// <summary>
	/// SC_JoinRoomRes
	/// </summary>
	public class SC_JoinRoomRes : SCStream
	{
		public long m_SeqRoomID;

		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_JoinRoomRes()
		{ }
		public SC_JoinRoomRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ Reconnect
	/// <summary>
	/// CS_BattleReconnectReq
	/// </summary>
	public class CS_BattleReconnectReq : CSStream
	{
		/// <summary>
		/// Carries both the room and the game sequence numbers, and both are 0 if the sender leaves
		/// them unset.
		/// </summary>
		public long m_SeqRoomID;
		public long m_SeqGameID;
	}
	/// <summary>
	/// SC_BattleReconnectRes
	/// </summary>
	public class SC_BattleReconnectRes : SCStream
	{
		//gamgestart
		public int m_Theme;
		public BattleGameType m_GameType;
		public byte m_HoleCount;
		public int m_GameTime;
		/// <summary>
		/// Unlike the start notifications, this reply also carries the room's game state enum. It
		/// is the enum's zero value when left unset.
		/// </summary>
		public eRoomGameState m_GameState;

		/// <summary>
		/// This list has no initializer, so it is null unless a handler assigns one. Readers must
		/// handle null, unlike the pre-created lists in the other classes.
		/// </summary>
		public List<int> m_MapIDs;

		// sumdata
		public int m_FinishHoleCount;
		/// <summary>
		/// Both per-hole lists are also null until assigned. No code here keeps their lengths equal
		/// to m_FinishHoleCount.
		/// </summary>
		public List<int> m_HoleScore;
		public List<int> m_ShotCount;
		public int m_SumGainExp;
		public int m_SumGainGold;
		public int m_SumGainStoneLv1;
		public int m_SumShotScore;
		/// <summary>
		/// A byte, so the shot total fits only 0 to 255, while m_ShotCount above holds ints.
		/// Assigning an int sum here needs a cast that truncates larger values.
		/// </summary>
		public byte m_SumShotCount;

		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		/// <summary>
		/// Created empty and non-null, unlike the map and score lists above.
		/// </summary>
		public List<PVPUserInfoUI_Item> m_MemberList = new List<PVPUserInfoUI_Item>();

		public SC_BattleReconnectRes() { }
		/// <summary>
		/// This is the only such constructor in the file without a default for the message, so
		/// callers must always pass both arguments.
		/// </summary>
		public SC_BattleReconnectRes(ePVPErrorCode _errcode, string _errmsg)
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 방나오기
	/// <summary>
	/// CS_LeaveRoomReq
	/// </summary>
	public class CS_LeaveRoomReq : CSStream
	{ }
	/// <summary>
	/// SC_LeaveRoomRes
	/// </summary>
	public class SC_LeaveRoomRes : SCStream
	{
		/// <summary>
		/// No initializer, so a reply without an explicit leave type carries the enum's zero value.
		/// </summary>
		public PVPLeaveRoomType m_LeaveType;
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_LeaveRoomRes()
		{ }
		public SC_LeaveRoomRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ RoomInfo
	/// <summary>
	/// CS_RoomInfoReq
	/// </summary>
	public class CS_RoomInfoReq : CSStream
	{
		public long m_SeqRoomID;
	}
	/// <summary>
	/// SC_RoomInfoRes
	/// </summary>
	public class SC_RoomInfoRes : SCStream
	{
		public long m_SeqRoomID;
		public int m_Theme;
		public int m_MasterSlot;
		public BattleGameType m_GameType;
		/// <summary>
		/// Hole count is an int here, while SC_StartMatchNoti and SC_StartGameNotiAll use a byte.
		/// </summary>
		public int m_HoleCount;
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public List<int> m_MapIDs = new List<int>();

		/// <summary>
		/// Players and slot states are two independent lists. Any pairing by index between them is
		/// kept by whoever fills them, not by this class.
		/// </summary>
		public List<RoomUserInfo>	m_Players = new List<RoomUserInfo>();
		public List<eSlotState>		m_SlotState = new List<eSlotState>();

		public SC_RoomInfoRes()
		{ }
		public SC_RoomInfoRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 채팅
	/// <summary>
	/// CS_SendRoomChatReq
	/// </summary>
	public class CS_SendRoomChatReq : CSStream
	{
		/// <summary>
		/// Null unless the client sends a message. Nothing here limits its length or checks it.
		/// </summary>
		public string m_Message;
	}
	/// <summary>
	/// SC_SendRoomChatRes
	/// </summary>
	public class SC_SendRoomChatRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_SendRoomChatRes()
		{ }
		public SC_SendRoomChatRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	
	/// <summary>
	/// SC_RoomChatNotiAll
	/// </summary>
	public class SC_RoomChatNotiAll : SCStream
	{
		/// <summary>
		/// The sender's user code and message are separate from the error fields. Both are 0 or
		/// null until set.
		/// </summary>
		public int m_ChatUserCode;
		public string m_Message;
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_RoomChatNotiAll()
		{ }
		public SC_RoomChatNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 다른 사람 참가/나가기
	/// <summary>
	/// SC_JoinUserNotiAll
	/// </summary>
	public class SC_JoinUserNotiAll : SCStream
	{
		/// <summary>
		/// Unlike most replies, this error code has no initializer, so the parameterless
		/// constructor leaves it at the enum's zero value rather than ERR_UNKNOWN.
		/// </summary>
		public ePVPErrorCode m_ErrorCode;
		public int m_UserCode;
		public int m_Exp;
		public string m_Nickname;
		/// <summary>
		/// A joining user's slot defaults to FILL, so a notification built without setting it
		/// already marks the slot as occupied.
		/// </summary>
		public eSlotState m_SlotState = eSlotState.FILL;
		public bool m_IsMaster;
		public int m_SlotNum;
		public string m_Profile;
		public int m_PrizeMoney;
		public ePVPRank m_RankGrade;

		public string m_ErrorDetail = string.Empty;

		/// <summary>
		/// Always created with four zero entries. A sender that fills fewer leaves the rest at 0.
		/// </summary>
		public int[] m_Stats = new int[4];

		public SC_JoinUserNotiAll()
		{ }
		public SC_JoinUserNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	/// <summary>
	/// SC_LeaveUserNotiAll
	/// </summary>
	public class SC_LeaveUserNotiAll : SCStream
	{
		/// <summary>
		/// As in SC_JoinUserNotiAll, this code defaults to the enum's zero value rather than
		/// ERR_UNKNOWN.
		/// </summary>
		public ePVPErrorCode m_ErrorCode;
		public int m_UserCode;
		public int m_SlotNum;
		public string m_ErrorDetail = string.Empty;

		public SC_LeaveUserNotiAll()
		{ }
		public SC_LeaveUserNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 새로운 방장 정보
	/// <summary>
	/// SC_ChangeMasterNotiAll
	/// </summary>
	public class SC_ChangeMasterNotiAll : SCStream
	{
		/// <summary>
		/// Carries both the old and the new master slot, so receivers can update both slots from
		/// one message. The code again starts at the enum's zero value.
		/// </summary>
		public ePVPErrorCode m_ErrorCode;
		public int m_NewMasterUserCode;
		public int m_OldMasterSlot;
		public int m_NewMasterSlot;
		public string m_ErrorDetail = string.Empty;

		public SC_ChangeMasterNotiAll()
		{ }
		public SC_ChangeMasterNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 게임 종료
	/// <summary>
	/// SC_EndGameNotiAll
	/// </summary>
	public class SC_EndGameNotiAll : SCStream
	{
		public int m_PrizeMoney;
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		/// <summary>
		/// The result list, rank list and cleared-mission list are all created empty, and
		/// m_PrevRank is a new object. Receivers therefore never see null here unless a sender
		/// replaces them.
		/// </summary>
		public List<UserGameResult> m_ListGameResults = new List<UserGameResult>();

		public List<Global_RankData> m_RankList = new List<Global_RankData>();
		public Global_RankData m_PrevRank = new Global_RankData();

		public List<int> m_ClearedMissionIDs = new List<int>();

		public SC_EndGameNotiAll()
		{ }
		public SC_EndGameNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 준비 상태 변경
	/// <summary>
	/// CS_ReadyGameReq
	/// </summary>
	public class CS_ReadyGameReq : CSStream
	{
	}

	/// <summary>
	/// SC_ReadyGameRes
	/// </summary>
	public class SC_ReadyGameRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_ReadyGameRes()
		{ }
		public SC_ReadyGameRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	/// <summary>
	/// SC_ReadyGameNotiAll
	/// </summary>
	public class SC_ReadyGameNotiAll : SCStream
	{
		/// <summary>
		/// A ready flag and a slot number. The flag defaults to false and the code to the enum's
		/// zero value.
		/// </summary>
		public ePVPErrorCode m_ErrorCode;
		public bool m_IsReady;
		public int m_SlotNum;
		public string m_ErrorDetail = string.Empty;

		public SC_ReadyGameNotiAll()
		{ }
		public SC_ReadyGameNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 방정보 변경
	/// <summary>
	/// CS_ChangeRoomInfoReq
	/// </summary>
	public class CS_ChangeRoomInfoReq : CSStream
	{
		public int m_Theme;
		/// <summary>
		/// Theme and hole count as ints. No range check is made here.
		/// </summary>
		public int m_HoleCount;
	}
	/// <summary>
	/// SC_ChangeRoomInfoRes
	/// </summary>
	public class SC_ChangeRoomInfoRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_ChangeRoomInfoRes()
		{ }
		public SC_ChangeRoomInfoRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}


	/// <summary>
	/// SC_ChangeRoomInfoNotiAll
	/// </summary>
	public class SC_ChangeRoomInfoNotiAll : SCStream
	{
		public int m_Theme;
		public int m_HoleCount;
		/// <summary>
		/// Null by default, unlike m_SlotState below, which is created empty.
		/// </summary>
		public List<int> m_MapIDs;
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public List<eSlotState> m_SlotState = new List<eSlotState>();

		public SC_ChangeRoomInfoNotiAll()
		{ }
		public SC_ChangeRoomInfoNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 친구 초대 관련 메시지
	/// <summary>
	/// CS_FriendInviteReq
	/// </summary>
	public class CS_FriendInviteReq : CSStream
	{
		/// <summary>
		/// Targets a friend by nickname plus a slot. The nickname is null if the client omits it.
		/// </summary>
		public string m_FriendNickname;
		public int m_SlotNum;
	}
	/// <summary>
	/// SC_FriendInviteRes
	/// </summary>
	public class SC_FriendInviteRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		/// <summary>
		/// Starts at -1 rather than 0, so an unset reply does not look like slot 0.
		/// </summary>
		public int m_ReqSlotNum = -1;
		public string m_FriendNickname = string.Empty;

		public SC_FriendInviteRes()
		{ }
		public SC_FriendInviteRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	/// <summary>
	/// SC_FriendInviteNoti
	/// </summary>
	public class SC_FriendInviteNoti : SCStream
	{
		/// <summary>
		/// Port, room number and slot start at 0, while the IP, profile and host strings start
		/// empty rather than null.
		/// </summary>
		public int		m_ServerPort;
		public long		m_InviteRoomNum;
		public int		m_InviteSlotIndex;

		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public string m_ServerIP = string.Empty;
		public string m_HostProfileImgUrl = string.Empty;
		public string m_HostNickname = string.Empty;

		public SC_FriendInviteNoti()
		{ }
		public SC_FriendInviteNoti(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	/// <summary>
	/// SC_FriendInviteNotiAll
	/// </summary>
	public class SC_FriendInviteNotiAll : SCStream
	{
		/// <summary>
		/// Slot and nickname of the invited user, sent to the room. The nickname is null until set.
		/// </summary>
		public int m_InviteSlotNum;
		public string m_InviteNickname;
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_FriendInviteNotiAll()
		{ }
		public SC_FriendInviteNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 친구 초대 거절
	/// <summary>
	/// Has no fields of its own. Only the inherited sequence value travels with it.
	/// </summary>
	public class CS_FriendInviteRejectReq : CSStream
	{ }

	public class SC_FriendInviteRejectRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_FriendInviteRejectRes()
		{ }
		public SC_FriendInviteRejectRes(ePVPErrorCode _errorcode, string _errmsg = "")
		{
			m_ErrorCode = _errorcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 게임 시작
	/// <summary>
	/// CS_StartGameReq
	/// </summary>
	public class CS_StartGameReq : CSStream
	{ }

	public class SC_StartGameRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_StartGameRes()
		{ }
		public SC_StartGameRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	/// <summary>
	/// SC_StartGameNotiAll
	/// </summary>
	public class SC_StartGameNotiAll : SCStream
	{
		/// <summary>
		/// Mirrors SC_StartMatchNoti but has no player-order list. Its asset data below is a
		/// dictionary from string to int lists, not a fixed four-entry array.
		/// </summary>
		public long m_SeqRoomID;
		public long m_SeqGameID;
		public BattleGameType m_GameType;
		public int m_Theme;
		public byte m_HoleCount;
		public int m_GameTime;
		public ePlayMode m_PlayMode;

		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public List<RoomUserInfo> m_Players = new List<RoomUserInfo>();

		public List<int> m_MapIDs = new List<int>();

		// player
		public Dictionary<string,List<int>> m_Assets = new Dictionary<string, List<int>>();

		/// <summary>
		/// Created eagerly, like the environment in SC_StartMatchNoti, so it is non-null on a new
		/// instance.
		/// </summary>
		public GameEnvironment m_Wind = new GameEnvironment();

		public SC_StartGameNotiAll()
		{ }
		public SC_StartGameNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 강제 추방
	public class CS_KickUserReq : CSStream
	{
		/// <summary>
		/// The only field is the slot to act on. It defaults to 0, which is itself a slot number.
		/// </summary>
		public int m_SlotNum;
	}

	public class SC_KickUserRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_KickUserRes()
		{ }
		public SC_KickUserRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	public class SC_KickUserNotiAll : SCStream
	{
		/// <summary>
		/// Identifies the kicked user only by slot. The error code starts at the enum's zero value.
		/// </summary>
		public ePVPErrorCode m_ErrorCode;
		public int m_SlotNum;
		public string m_ErrorDetail = string.Empty;

		public SC_KickUserNotiAll()
		{ }
		public SC_KickUserNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	/// <summary>
	/// 관리자에 의한 연결 끊어짐.
	/// </summary>
	public class SC_KickUserByOpNoti : SCStream
	{
		/// <summary>
		/// Carries only the error fields. With the parameterless constructor, the code is the
		/// enum's zero value.
		/// </summary>
		public ePVPErrorCode m_ErrorCode;
		public string m_ErrorDetail = string.Empty;

		public SC_KickUserByOpNoti()
		{ }
		public SC_KickUserByOpNoti(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 샷
	/// <summary>
	/// CS_UserShotResultReq
	/// </summary>
	public class CS_UserShotResultReq : CSStream
	{
		/// <summary>
		/// Start and end positions are created as new Vec3 objects, so they are non-null even when
		/// the client omits them.
		/// </summary>
		public Vec3 spos = new Vec3();
		public Vec3 epos = new Vec3();

		/// <summary>
		/// Per-shot counters and running totals as plain ints. Nothing here checks them against one
		/// another.
		/// </summary>
		public int holenum;
		public int shotnum;
		public int shotcnt;
		public int sumscore;
		public int sumshotcnt;

		/// <summary>
		/// The ground before and after the shot share the eShotResultType enum, and both default to
		/// its zero value.
		/// </summary>
		public eShotResultType groundbefore;
		public eShotResultType ground;
		public eShotType shottype;

		public int buff;
		public int skill;
		/// <summary>
		/// The skill level is a byte, 0 to 255, while the skill itself is an int.
		/// </summary>
		public byte skill_level;
		public int club;
		public int clubIndex;
		public int ballIndex;
		/// <summary>
		/// A byte rather than a bool, so any value from 0 to 255 can arrive here.
		/// </summary>
		public byte endgame;

		// 게임 종료 정보.
		public int gainexp;
		/// <summary>
		/// These per-hole or per-game gains travel with the shot request itself. No code here
		/// recomputes them.
		/// </summary>
		public int gaingold;
		public int holescore;
		public int shotscore;

		/// <summary>
		/// Created empty. The cheat flag below defaults to false.
		/// </summary>
		public List<int> shot_scores = new List<int>();
		public bool useCheat;
	}
	/// <summary>
	/// SC_UserShotResultRes
	/// </summary>
	public class SC_UserShotResultRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_UserShotResultRes()
		{ }
		public SC_UserShotResultRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ################ 다음홀 Noti
	/// <summary>
	/// SC_NextHoleNoti
	/// </summary>
	public class SC_NextHoleNoti : SCStream
	{
		/// <summary>
		/// Count of holes played and the next map ID, both 0 until set.
		/// </summary>
		public int m_PlayHoleCount;
		public int m_NextMapID;

		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		/// <summary>
		/// Created empty and non-null, so a notification with no bots still sends an empty list.
		/// </summary>
		public List<RoomUserInfo> m_Bots = new List<RoomUserInfo>();

		public SC_NextHoleNoti()
		{ }
		public SC_NextHoleNoti(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	#endregion

	#region ################ 종료 처리
	/// <summary>
	/// SC_UserEndHoleNotiAll
	/// </summary>
	/// <remarks>
	/// context
	/// 1. 한 홀을 클라이언트가 자체연산시작했아을때 슬롯에 속해있는 사람들 첫 공유
	/// 2. 그 유저가 홀 끝남을 공유
	/// </remarks>
	public class SC_UserEndHoleNotiAll : SCStream
	{
		/// <summary>
		/// This is one of the classes whose error code has no initializer, so it defaults to the
		/// enum's zero value.
		/// </summary>
		public ePVPErrorCode m_ErrorCode;
		public int m_EndHoleUserCode;
		public int m_RoomSlotNumber;
		public int m_CurrentHoleCount;
		public int m_CurrentMapIndex;

		public int m_HoleScore;
		public int m_ShotScore;
		public int m_GainGold;
		public int m_GainExp;
		public int m_BonusIndex;
		public int m_BonusQty;

		/// <summary>
		/// Created empty and non-null, unlike m_Statistics in SC_UserEndGameNotiAll.
		/// </summary>
		public List<ItemInstance> enchant_stones = new List<ItemInstance>();

		public int m_CurrExp; //팝업에서 따로 사용하고 플레이어에서는 CumalativeExp 만 사용한다

		public string m_ErrorDetail = string.Empty;

		public SC_UserEndHoleNotiAll()
		{ }
		public SC_UserEndHoleNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}

	/// <summary>
	/// SC_UserEndGameNotiAll
	/// </summary>
	public class SC_UserEndGameNotiAll : SCStream
	{
		/// <summary>
		/// Sums for a user's whole game, keyed by user code and room slot. The code defaults to the
		/// enum's zero value.
		/// </summary>
		public ePVPErrorCode m_ErrorCode;
		public int m_EndGameUserCode;
		public int m_RoomSlotNumber;

		public int m_PlayHoleCount;

		public int m_SumHoleScore;
		public int m_SumShotScore;
		public int m_SumGainGold;
		public int m_SumGainExp;
		public int m_Exp;

		/// <summary>
		/// Null until assigned, so readers must check it. The item and skill lists below are
		/// created empty.
		/// </summary>
		public PlayerRecordStatistics m_Statistics;

		public List<GenericItemInfo> m_UserItems = new List<GenericItemInfo>();

		public List<UsedSkillInfo> m_UsedSkills = new List<UsedSkillInfo>();

		public ePlayMode m_PlayMode;
		public int m_PlayTime;

		public int m_UsedCash;
		public int m_UsedTeeAtThisMode;

		public int m_PlayCountAtThisMode;
		public int m_TotalPlayCount;

		public int m_TopStageClear;

		public int m_ResentlyStageIndex; //마지막으로 플레이 한 스테이지 정보
		public bool m_ResentlyStageResult; // 0 = 성공, 1 = 실패

		public string m_ErrorDetail = string.Empty;

		public SC_UserEndGameNotiAll()
		{ }
		public SC_UserEndGameNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}

	}

	/// <summary>
	/// CS_RetireGameReq
	/// </summary>
	public class CS_RetireGameReq : CSStream
	{
	}
	/// <summary>
	/// SC_RetireGameRes
	/// </summary>
	public class SC_RetireGameRes : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		////////////////////////////////////////////////////////////////////// FOR PVE

		public List<int> m_ClearedMissionIDs = new List<int>();

		//////////////////////////////////////////////////////////////////////

		public SC_RetireGameRes()
		{ }
		public SC_RetireGameRes(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion

	#region ##################### 배치잡
	/// <summary>
	/// 서버에서 약속된 시간에 보낼 KeepAlive
	/// </summary>
	public class TaskKeepAlive : CSStream
	{}

	/// <summary>
	/// 서버에서 CCU를 갱신하게 하도록 보낼 약속된 시간에 보낼 UpdateCCU
	/// </summary>
	public class TaskUpdateCCU : CSStream
	{ }

	/// <summary>
	/// create log file
	/// </summary>
	public class PVPTaskCreateLogFile : CSStream { }

	#endregion

	#region ################ GameRoom Limit Noti
	/// <summary>
	/// Carries only the error fields. The notice itself comes from the SUB value it is sent with,
	/// not from any payload.
	/// </summary>
	public class SC_GameRoomLimitTimeNotiAll : SCStream
	{
		public ePVPErrorCode m_ErrorCode = ePVPErrorCode.ERR_UNKNOWN;
		public string m_ErrorDetail = string.Empty;

		public SC_GameRoomLimitTimeNotiAll()
		{ }
		public SC_GameRoomLimitTimeNotiAll(ePVPErrorCode _errcode, string _errmsg = "")
		{
			m_ErrorCode = _errcode;
			m_ErrorDetail = _errmsg;
		}
	}
	#endregion
}
