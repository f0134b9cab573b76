/*
 * Receives chat server packets through ChatConnector, registering on Awake and unregistering on
 * OnDestroy, and routes each by its sub-type to a handler held in a table. The base class fills
 * only the broadcast-chat slot, and subclasses can override connectPacketProcessFunc to add more.
 * Broadcast user lines go into chatObject and to an optional callback along with the colour for
 * their type.
 */
using UnityEngine;
using NetLib;
using System;

public class Panel_CommonChat : MonoBehaviour {
    public CommonChatGlobal chatObject;
    protected Action<string, Color> recvChatMsgFunc;

    public delegate void PacketProcessFunc(string message);
    /// <summary>
    /// Indexed by packet sub-type; ProcessPacket drops sub-types of 24 or more, so only slots 0 to
    /// 23 are ever called.
    /// </summary>
    public PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];

    void Awake()
    {
        connectPacketProcessFunc();
        ChatConnector.AddProcessCallBack(ProcessPacket);
    }

	void Start () {
	
	}

    void OnDestroy()
    {
        ChatConnector.RemoveProcessCallBack(ProcessPacket);
    }

    public void ProcessPacket(NetLib.Packet packet)
    {
        // Out-of-range sub-types are dropped before indexing, and empty slots are skipped.
        if (packet.m_SUB >= 24)
            return;
        if(m_ProcessFunc[packet.m_SUB] != null)
        {
            m_ProcessFunc[packet.m_SUB](packet.m_Message);
        }
        
    }

    protected virtual void connectPacketProcessFunc()
    {
        m_ProcessFunc[(int)ChatServer.ChatPacket.SUB.SC_BroadcastChatNotiAll] = ProcessBroadcastChat;
    }

    // A user's line comes as "[CHAT]" + tab + text; the sender's nickname tells this player's own lines.
    protected virtual void ProcessBroadcastChat(string message)
    {
        ChatServer.SC_BroadcastChatNotiAll spacket = LitJson.JsonMapper.ToPacketObject<ChatServer.SC_BroadcastChatNotiAll>(message, string.Empty, false, false);
        if (spacket.m_Message.StartsWith("[CHAT]\t"))
        {
            // SELF when the sender's nickname equals the local user's game nickname, otherwise
            // OTHER_USER.
            Shared.eChatMsgType type = CommonDataCenter.m_userInfo.gameNick == spacket.m_Nickname ? Shared.eChatMsgType.SELF : Shared.eChatMsgType.OTHER_USER;
            // Keeps only the text between the first and second tab; e.g. "[CHAT]\thi\tthere"
            // yields "hi".
            string chatText = spacket.m_Message.Split('\t')[1];
            chatObject.addChatItemFromString(chatText, type);
            if (recvChatMsgFunc != null)
                recvChatMsgFunc(chatText, chatObject.getChatItemColorFromType(type));
        }
    }

    public virtual void CloseChatWindow()
    {
        gameObject.SetActive(false);
    }

    public void OnClick_CloseButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);
        CloseChatWindow();
    }

    /// <summary>
    /// Replaces any earlier callback; passing null turns forwarding off.
    /// </summary>
    public void setRecvChatMsgFunc(Action<string, Color> msgFunction)
    {
        recvChatMsgFunc = msgFunction;
    }

    
    public void sendWhisperMessage(int userCode)
    {
    }
}
