/*
 * Lobby chat window driven by ChatConnector packets. Awake registers ProcessPacket with the
 * connector and fills a handler table indexed by packet SUB code, and OnDestroy unregisters it.
 * Channel entry and login success clear the window and post a welcome line; broadcast lines are
 * marked SELF or OTHER_USER by nickname, colour-prefixed into the text list and recorded in
 * chatList. Outgoing text is built as "nick > text", filtered and sent with a [CHAT] tab prefix.
 * Reports post recent non-system lines to the game server, and a channel switch reconnects only
 * when the target server differs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Shared;

public class LobbyChat : MonoBehaviour
{
	public UITextList chattingTextList;
	public UIInput chattingInput;
	public UIScrollBar chattingScrollbar;

	public UIInput		Input_SwitchChannel;
	public UILabel		Label_SwitchButton;
	public UILabel		Label_ChannelInfo;


	/// <summary>
	/// Parallel record of the displayed lines with their types, used for reporting; Init clears it
	/// together with the text list.
	/// </summary>
	private List<ChatItem> chatList = new List<ChatItem>();
	/// <summary>
	/// Shared builder reused by several methods; each use resets Length to 0 first.
	/// </summary>
	private StringBuilder sb = new StringBuilder();

	public System.Action recvChatMsgFunc;


	/// <summary>
	/// 패킷 초기화 및 삽입
	/// </summary>
	#region ProcessPacket
	private float m_RefreshTime = 5f;

	public delegate void PacketProcessFunc(string message);
	/// <summary>
	/// One slot per SUB code; unregistered codes stay null and are ignored.
	/// </summary>
	public PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[(int)ChatServer.ChatPacket.SUB.SUB_MAX];

	public void ProcessPacket(NetLib.Packet packet)
	{
		// Codes at or above SUB_MAX are dropped before the array lookup.
		if (packet.m_SUB >= (int)ChatServer.ChatPacket.SUB.SUB_MAX)
			return;

		if (this.m_ProcessFunc[packet.m_SUB] != null)
		{
			this.m_ProcessFunc[packet.m_SUB](packet.m_Message);
		}
	}

	void Awake()
	{
		ChatConnector.AddProcessCallBack(ProcessPacket);
		this.m_ProcessFunc[(int)ChatServer.ChatPacket.SUB.SC_EnterChannelRes]			= ProcessSC_EnterChannel;
		this.m_ProcessFunc[(int)ChatServer.ChatPacket.SUB.SC_AuthentificationRes]					= ProcessCS_Login;
		this.m_ProcessFunc[(int)ChatServer.ChatPacket.SUB.SC_BroadcastChatNotiAll]	= ProcessBroadcastChat;
	}

    void Start() 
	{
        // Fills the channel label with the connector's most recent channel ID; Update repeats this
        // every frame so the label follows channel changes.
        Label_ChannelInfo.text = string.Format(Localization.Get("CHAT_TITLE_BUTTON_SWITCH_CHANNEL"), ChatConnector.Instance.m_RecentlyChannelID.ToString());
    }

    void OnDestroy()
	{
		ChatConnector.RemoveProcessCallBack(ProcessPacket);
	}

	void Update()
	{
        Label_ChannelInfo.text = string.Format(Localization.Get("CHAT_TITLE_BUTTON_SWITCH_CHANNEL"), ChatConnector.Instance.m_RecentlyChannelID.ToString());

		// Keeps growing; only a confirmed report resets it.
		m_RefreshTime += Time.deltaTime;
	}

	#endregion
	

	#region ChattingProcess
	// 로비채널 진입 : 로비에 접속해서 제일 처음 실행되는 초기화 함수
	public void Init()
	{
		// 채팅창 Clear
		this.chattingTextList.Clear();

		// 채팅내용 Clear
		this.chatList.Clear();
	}

	void SendChattingFromInput(string message = null)
	{
		// Expects "name>text" and splits at the first '>' into at most two parts, so later '>'
		// characters stay in the text. Example: "nick > a>b" gives "nick " and " a>b", and only
		// the text part is filtered.
		if (message != string.Empty)
		{
			string[] chatMessage = message.Split(new char[] { '>' }, 2);
			string userName = chatMessage[0];
			string filteredMessage = ProhibitChatWordTable.GetFilteredString(chatMessage[1]);

			sb.Length = 0;
			sb.AppendFormat("[CHAT]\t{0}>{1}", userName, filteredMessage);

			SendCS_SendChat(sb.ToString());
		}
	}

	Color getChatItemColorFromType(eChatMsgType chatType)
	{
		Color chatItemColor = Color.white;

		Color sys_color = new Color(0.8f, 1.0f, 0.4627451f, 1.0f);
		Color self_color = new Color(1.0f, 0.9490196f, 0.0f, 1.0f);
		Color other_color = Color.white;

		switch (chatType)
		{
			case eChatMsgType.SYSTEM:
				chatItemColor = sys_color;
				break;
			case eChatMsgType.SELF:
				chatItemColor = self_color;
				break;
			case eChatMsgType.OTHER_USER:
				chatItemColor = other_color;
				break;
		}

		return chatItemColor;
	}

	public void AddChatting(string message, eChatMsgType chatType)
	{
		Color itemColor = getChatItemColorFromType(chatType);

		sb.Length = 0;
		// The hex colour in brackets makes the NGUI text list draw the line in that colour.
		sb.AppendFormat("[{0}]{1}", NSUtils.ColorToHex(itemColor), message);
		chattingTextList.Add(sb.ToString());

		chatList.Add(new ChatItem(message, chatType));
	}

	void SendCS_SendChat( string message )
	{
		ChatConnector.Instance.SendMainChat( message );
	}

	public void OnSubmit_ChatInput()
	{
		// 기본 처리
		OnClick_SubmitButton();
	}

	public void OnSubmit()
	{
		// 기본 처리
		OnClick_SubmitButton();
	}

	void OnClick_SubmitButton()
	{
		string submitString = chattingInput.value;
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if (!string.IsNullOrEmpty(submitString))
		{
			sb.Length = 0;
			// The nickname is prepended here, and SendChattingFromInput splits it off again at the
			// '>' before filtering.
			sb.AppendFormat("{0} > {1}", CommonDataCenter.m_userInfo.gameNick, submitString);
			
			SendChattingFromInput(sb.ToString());
		}

		// 전송힌 후에는 채팅 내용을 지운다
		chattingInput.value = string.Empty;

		// 채팅창 내림
		chattingScrollbar.value = 1.0f;
	}
	#endregion

	#region 신고하기
	public void OnButton_Report()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Reports are limited to one every five seconds, counted from the last confirmed report.
		if (m_RefreshTime >= 5f)
		{
			SendPKS_CS_ReportChatCrime();
		}
	}

	string GetRecentlyChatMessage()
	{
		// Same selection as CommonChatListGlobal: up to the last 20 lines, with SYSTEM lines
		// skipped but still counted in the index, each written as "i.|.message'|'".
		int maxSize = Mathf.Min(chatList.Count, 20);
		int startIdx = chatList.Count - maxSize;

		List<ChatItem> lastestItems = chatList.GetRange(startIdx, maxSize);

		if (maxSize > 0)
		{
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < lastestItems.Count; i++)
			{
				if (lastestItems[i].type != eChatMsgType.SYSTEM)
				{
					sb.AppendFormat("{0}.|.{1}'|'", i, lastestItems[i].message);
				}
			}

			return sb.ToString();
		}

		return string.Empty;
	}

	/// <summary>
	/// 서버에 나쁜유저로 신고한다
	/// </summary>
	void SendPKS_CS_ReportChatCrime()
	{
		GARVEDEX.CS_ReportChatCrime checkPacket = new GARVEDEX.CS_ReportChatCrime();

		checkPacket.logs = GetRecentlyChatMessage();

		// With no non-system lines, the server is not contacted and a not-found popup appears
		// instead.
		if (!string.IsNullOrEmpty(checkPacket.logs))
		{
			PopupManager.ViewPopup2(Localization.Get("MAIN_CHAT_DESC_REPORT_CONFIRM"), () =>
			{
				// The timer resets only when the user confirms, not when the report is first
				// requested.
				m_RefreshTime = 0;
				string packetJson = LitJson.JsonMapper.ToPacketJson( checkPacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD );
				PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "SYSTEM/ChatReport.aspx", packetJson, ReportChatCrimeResponseFunc );
			}, null, PopupColorType.Yellow);
		}
		else
		{
			PopupManager.ViewPopup1(Localization.Get("MAIN_CHAT_DESC_NOT_FOUND_LOG"), null, PopupColorType.Yellow);
		}
	}

	IEnumerator ReportChatCrimeResponseFunc(WWW www)
	{
		yield return www;
		// Network errors and unparsable responses end silently without a popup.
		if (null == www.error)
		{
			GARVEDEX.SC_ReportChatCrime packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_ReportChatCrime>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			if (packet == null || packet.error_info == null)
				yield break;
			
			if (packet.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED )
			{
				PopupManager.ViewPopup1(Localization.Get("MAIN_CHAT_DESC_REPORT_COMPLETE"), null, PopupColorType.Yellow);
			}
			else
			{
				PopupManager.ViewPopup1(Localization.Get("MAIN_CHAT_DESC_REPORT_ERROR"), null, PopupColorType.Yellow);
			}
		}
	}

	#endregion

	#region 채널전환
	

	public void OnButton_SwitchChannel()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		Input_SwitchChannel.isSelected = true;
	}

	/// <summary>
	/// 채널전환
	/// </summary>
	public void OnSubmit_SwitchChannel()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		int channelID = 0;

		if (int.TryParse(Input_SwitchChannel.value, out channelID))
		{
			// Valid channels are 1 to 999; non-numeric input skips all of this and only deselects
			// the field.
			if (channelID <= 0 || channelID > 999)
			{
				PopupManager.ViewPopup1(Localization.Get("MAIN_CHAT_DESC_ERR_CHANNEL_NUM"), null, PopupColorType.Yellow);
				return;
			}
			else
			{
				
				string newChannelServer = GameServerInfo.GetChatServerByChannelID(GameServerInfo.GetServiceZone(), channelID);

				if (string.IsNullOrEmpty(newChannelServer))
				{
					PopupManager.ViewPopup1(Localization.Get("MAIN_CHAT_DESC_ERR_UNABLE_TO_CONNECT"), null, PopupColorType.Yellow);
					return;
				}
				else
				{
					if (ChatConnector.Instance.m_ServerID == newChannelServer)
					{	// 서버 ID(IP:Port)가 같을 경우에는 소켓 접속중이면 연결을 재시도하지 않는다
						ChatConnector.Instance.SendCS_EnterChannel(channelID);
					}
					else
					{	
						// 접속중인 서버와 변경된 서버의 ID가 다른 경우에만 재접속을 시도한다.
						string[] strServer = newChannelServer.Split(new string[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries);
						// A server string that does not split into exactly a host and a port is
						// ignored without a popup.
						if (strServer.Length == 2)
						{
							ChatConnector.Instance.ConnectToAnotherServer(strServer[0], int.Parse(strServer[1]), channelID);
						}						
					}
				}
			}
		}

		Input_SwitchChannel.isSelected = false;
	}

	#endregion


	#region Process Packet
	public void ProcessSC_EnterChannel(string message)
	{
		ChatServer.SC_EnterChannelRes resPacket = 
			LitJson.JsonMapper.ToPacketObject<ChatServer.SC_EnterChannelRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);

		switch (resPacket.m_ErrorCode)
		{
			case ChatServer.eChatErrorCode.SUCCESS:
				// The channel ID is stored only on success, and Init clears the window first so
				// the welcome line becomes its first entry.
				ChatConnector.Instance.m_RecentlyChannelID = resPacket.m_ChannelID;
				// 채팅창 Clear
				this.Init();
				// 채팅창 Start string
				this.AddChatting(string.Format(Localization.Get("MAIN_DESC_CHAT_WELCOME_CHANNEL"), ChatConnector.Instance.m_RecentlyChannelID.ToString()), eChatMsgType.SYSTEM);
                break;
			// A missing channel is ignored; other error codes also fall through the switch.
			case ChatServer.eChatErrorCode.ERR_CHANNEL_NOT_FOUND:
				break;
		}
	}


	public void ProcessCS_Login(string message)
	{
		// Parse failures are caught and sent as an error report instead of reaching the packet
		// dispatcher.
		try
		{
			ChatServer.SC_AuthentificationRes user =
				LitJson.JsonMapper.ToPacketObject<ChatServer.SC_AuthentificationRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);

			ChatServer.eChatErrorCode eErrorCode = user.m_ErrorCode;

			if (eErrorCode == ChatServer.eChatErrorCode.SUCCESS)
			{
				// 채팅창 Clear
				Init();

				// 채팅창 Start string
				this.AddChatting(string.Format(Localization.Get("MAIN_DESC_CHAT_WELCOME_CHANNEL"), ChatConnector.Instance.m_RecentlyChannelID.ToString()), eChatMsgType.SYSTEM);
			}
		}
		catch (System.Exception ex)
		{
			string errorStr = string.Format("ProcessPacket Exception: {0}", ex.Message);
			PacketManager.Instance.SendErrorReport("ChatServer.SC_Authentification", errorStr);
		}
	}

	const string PRE_MESSAGE_TAG	= "[CHAT]\t";

	//------------------------------------------------------------------------------
	public void ProcessBroadcastChat(string message)
	{
		ChatServer.SC_BroadcastChatNotiAll resPacket =
			LitJson.JsonMapper.ToPacketObject<ChatServer.SC_BroadcastChatNotiAll>(message, string.Empty, false, false);

		string fullMessage	= resPacket.m_Message;
		string systemMessageTag	= "[System]";

		if (fullMessage.StartsWith(PRE_MESSAGE_TAG))
		{
			// Example: "[CHAT]\tnick > hi" splits on the tab into "[CHAT]" and "nick > hi", and
			// only the second token is displayed.
			string[] tokens		= fullMessage.Split('\t');
			string chatMessage	= tokens[1];
			string addMessage	= string.Format("{0}", chatMessage);
			eChatMsgType type	= eChatMsgType.OTHER_USER;

			if (CommonDataCenter.m_userInfo.gameNick == resPacket.m_Nickname)
			{	// 본인이 보낸 채팅 메시지면 지정된 채팅 색으로
				type = eChatMsgType.SELF;
			}


			AddChatting(addMessage, type);
			// The optional callback fires after the line is added, for chat and system lines
			// alike.
			if (recvChatMsgFunc != null)
			{
				recvChatMsgFunc();
			}
		}
		// 시스템 메시지? [System]
		else if (fullMessage.StartsWith(systemMessageTag))
		{
			// Drops the tag plus one following character; for example, "[System] Notice" yields
			// "Notice".
			string realMessage = fullMessage.Substring(systemMessageTag.Length + 1);
			AddChatting(realMessage, eChatMsgType.SYSTEM);

			if (recvChatMsgFunc != null)
			{
				recvChatMsgFunc();
			}
		}
	}
	#endregion

}
