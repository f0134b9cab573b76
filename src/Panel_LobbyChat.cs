/*
 * Drives the lobby chat panel. Opening and closing animate scale and alpha tweens, and the panel
 * deactivates only when the scale tween finishes after a close. On start it fills the chat with
 * three welcome system messages, and each frame it copies ChatConnector's connection flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

// 로비 채팅 패널 스크립트
public class Panel_LobbyChat : MonoBehaviour
{
    public LobbyChat chatObject;
		
	private bool savedWhileConnection;
	private bool isExit;
	
	void OnEnable()
	{
		this.isExit = false;

		// Tweens are played forward, enabled, then reset, so each open animation starts from its
		// first frame.
		gameObject.GetComponent<TweenScale>().PlayForward();
		gameObject.GetComponent<TweenAlpha>().PlayForward();
		gameObject.GetComponent<TweenScale>().enabled = true;
		gameObject.GetComponent<TweenAlpha>().enabled = true;
		gameObject.GetComponent<TweenScale>().ResetToBeginning();
		gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
	}

	void OnDisable()
	{
		this.isExit = false;
	}

	void Start()
	{
        insertDefaultSystemMessage();
	}	
	
	void Update()
	{
        savedWhileConnection = ChatConnector.Instance.m_WhileConnect;
	}
	
	// 기본 채팅 메세지 추가
	public void insertDefaultSystemMessage()
	{
        chatObject.Init();
        chatObject.AddChatting(string.Format(Localization.Get("MAIN_DESC_CHAT_WELCOME_CHANNEL"), ChatConnector.Instance.m_RecentlyChannelID.ToString()), eChatMsgType.SYSTEM);
        chatObject.AddChatting(Localization.Get("MAIN_DESC_CHAT_WELCOME_1"), eChatMsgType.SYSTEM);
        chatObject.AddChatting(Localization.Get("MAIN_DESC_CHAT_WELCOME_2"), eChatMsgType.SYSTEM);
    }

    /// <summary>
    /// Returns null rather than an empty list when the connector has no servers.
    /// </summary>
    public List<ConnectedServerInfo> getServerInfoList()
    {
        List<ConnectedServerInfo> serverInfoList = null;
        
        if (ChatConnector.Instance.m_ServerInfoList != null && ChatConnector.Instance.m_ServerInfoList.Count != 0)
            serverInfoList = ChatConnector.Instance.m_ServerInfoList;

        return serverInfoList;
    }
	
	// 버튼 클릭 메서드
	public void OnBtn_Close()
	{
        SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON, 0 );

		this.isExit = true;
		
		gameObject.GetComponent<TweenScale>().PlayReverse();
		gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}
	
	/// <summary>
	/// Deactivates only after a close; when called after the open animation, isExit is false and
	/// the panel stays shown.
	/// </summary>
	public void FinishTweenScale ()
	{		
		if(this.isExit)
		{
			gameObject.SetActive (false);
			this.isExit = false;
		}
	}

    /// <summary>
    /// Passes the callback to the chat object, replacing any earlier one.
    /// </summary>
    public void setRecvChatMsgFunc(System.Action function)
    {
        chatObject.recvChatMsgFunc = function;
    }
}
