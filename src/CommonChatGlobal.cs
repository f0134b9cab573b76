/*
 * Global chat popup: input text is truncated, screened for forbidden words and square brackets,
 * tagged and sent through PVPConnector, while chat lines are coloured by message type and appended
 * to the CommonChatListGlobal. Rejected input adds a SYSTEM line to the list instead of sending.
 * The send, submit and click handlers are virtual and can be overridden.
 */
using UnityEngine;
using Shared;

public class CommonChatGlobal : MonoBehaviour 
{
	public UISprite				blurSprite;
	public UIInput				sendChatInput;
	public CommonChatListGlobal	chatList;

	public UIButton				closeButton;
	public UIButton				chatSubmitButton;

	/// <summary>
	/// Maximum number of characters sent; longer input is cut, not rejected.
	/// </summary>
	int							LENGTH_CHATTING_LIMIT	= 70;
	
	private void Start()
	{
	}
	
	
	//------------------------------------------------------------------------------
	public Color getChatItemColorFromType( eChatMsgType chatType )
	{
		// Types outside the three handled cases fall back to white.
		Color chatItemColor = Color.white;

		Color sys_color		= new Color(0.8f,1.0f,0.4627451f,1.0f);
		Color self_color	= new Color( 1.0f, 0.9490196f, 0.0f, 1.0f );
		Color other_color	= Color.white;

		switch( chatType )
		{
		case eChatMsgType.SYSTEM :
			chatItemColor = sys_color;
			break;
		case eChatMsgType.SELF :
			chatItemColor = self_color;
			break;
		case eChatMsgType.OTHER_USER :
			chatItemColor = other_color;
			break;
		}

		return chatItemColor;
	}

	//------------------------------------------------------------------------------
	public void ClearChatWindow()
	{
		chatList.Clear();
	}

	//------------------------------------------------------------------------------
	public void addChatItemFromString( string message, eChatMsgType chatType, string profileURL = null, int order = -1 )
	{
		
		Color itemColor			= getChatItemColorFromType(chatType);
		// With no list assigned, the message is dropped silently.
		if(chatList != null)
		{
			chatList.addChatListItem( message, itemColor, chatType, profileURL, order );
		}
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// Checks the message clean.
	/// </summary>
	/// <returns><c>true</c>, if message clean was checked, <c>false</c> otherwise.</returns>
	/// <param name="message">Message.</param>
	protected bool checkMessageClean( string message )
	{
		bool cleanCheckOK	= true;
		
		if( ProhibitChatWordTable.IsFound( message ) ) {
			cleanCheckOK	= false;
			addChatItemFromString( "입력하신 메시지에 금지어가 포함되어 있습니다.", eChatMsgType.SYSTEM );
		} 
		else if( message.Contains( "[" ) ||  message.Contains( "]" ) ){
			cleanCheckOK	= false;
			addChatItemFromString( "대괄호는 사용하실 수 없습니다.", eChatMsgType.SYSTEM );
		}
		else
		{
			cleanCheckOK	= true;
		}

		return cleanCheckOK;
	}


	//------------------------------------------------------------------------------
	protected virtual bool sendChattingFromInput( string message = null )
	{
		bool result		= false;
		string sendMsg	= null;

		// An explicit message takes priority; otherwise the current input field value is used.
		if (string.IsNullOrEmpty(message))
		{
			sendMsg = sendChatInput.value;
		}
		else
		{
			sendMsg = message;
		}

		if (sendMsg != string.Empty)
		{
			// Example: with the 70 limit, a 100-character message keeps only its first 70
			// characters, and the clean check runs on that truncated text.
			if (sendMsg.Length > LENGTH_CHATTING_LIMIT)
			{
				sendMsg = sendMsg.Substring(0, LENGTH_CHATTING_LIMIT);
			}
			bool cleanCheckOK = checkMessageClean(sendMsg);
			if (cleanCheckOK)
			{
				// This tab-separated [CHAT] prefix matches the PRE_MESSAGE_TAG that
				// LobbyChat.ProcessBroadcastChat looks for.
				string chatting = string.Format("[CHAT]\t{0}", sendMsg);
				SendCS_SendChat( chatting );
				result = true;
			}
		}

		return result;
	}
	
	protected virtual void SendCS_SendChat( string message )
	{
		PVPConnector.Instance.SendChat( message );
	}
	
	protected virtual void OnSubmit_ChatInput()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		sendChattingFromInput();
	}
	
	protected virtual void OnClick_SubmitButton()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		sendChattingFromInput();
	}

}
