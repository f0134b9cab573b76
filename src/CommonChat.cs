/*
 * Colors chat lines by type and posts them to the list. It sends typed chat after cutting it to 70
 * characters, rejecting prohibited words and square brackets, and adding a chat header. A rejected
 * message posts a system notice locally instead of being sent.
 */
using UnityEngine;
using Shared;

public class CommonChat : MonoBehaviour
{
	public UISprite 		blurSprite;							//채팅창 열렸을때 화면어두워지게
	public UIInput 			sendChatInput;
	public CommonChatList 	chatList;
	
	public UIButton			closeButton;
	public UIButton			chatSubmitButton;

	private int LENGTH_CHATTING_LIMIT = 70;					//채팅금지 제한길이

	void Start ()
	{
	}

	public Color getChatItemColorFromType( eChatMsgType chatType )
	{
		// System lines are orange, the user's own lines blue-green, and lines from other users or
		// of unknown types white.
		Color itemColor = Color.white;
		
		Color orange			= new Color(1.0f, 0.5411765f, 0.0f, 1.0f);
		Color bluegreen			= new Color(0.64705884f, 0.9254902f, 1.0f, 1.0f);
		Color white				= Color.white;
		
		switch (chatType)
		{
		case eChatMsgType.SYSTEM :
			itemColor = orange;
			break;
		case eChatMsgType.SELF :
			itemColor = bluegreen;
			break;
		case eChatMsgType.OTHER_USER :
			itemColor = white;
			break;
		default :
			break;
		}
		
		return itemColor;
	}

	//시스템 메시지 추가 메소드
	public void addChatItemFromString( string message, eChatMsgType chatType, string profileURL = null, int order = -1 )
	{

		Color itemColor = getChatItemColorFromType(chatType);
		chatList.addChatListItem(message, itemColor, chatType, profileURL, order);	
	}
	
	protected bool checkMessageClean( string message )
	{
		bool returnValue = true;

		if ( ProhibitChatWordTable.IsFound(message) == true ) {	// 금지어 체크
			returnValue = false;
			addChatItemFromString("입력하신 메시지에 금지어가 포함되어 있습니다.", eChatMsgType.SYSTEM );
		} else if ( message.Contains("[") == true || message.Contains("]") == true ) {	// [, ]} 사용불가
			returnValue = false;
			addChatItemFromString("대괄호는 사용하실 수 없습니다.", eChatMsgType.SYSTEM );
		} else {
			returnValue = true;
		}

		return returnValue;
	}

	protected virtual bool sendChattingFromInput( string message = null )
	{
		// A non-empty argument replaces the input field's text. The result is true only when a
		// message reaches SendCS_SendChat, and empty or rejected text gives false. Truncation runs
		// before the word check, so an 85-character text is checked and sent as its first 70
		// characters. The input field is not cleared here.
		bool chatSendResult = false;
		string chatString;
		if(string.IsNullOrEmpty(message)==true) chatString = sendChatInput.value;
		else chatString = message;
		if ( chatString != string.Empty )
		{
			if (chatString.Length > LENGTH_CHATTING_LIMIT) 
			{
				chatString = chatString.Substring(0, LENGTH_CHATTING_LIMIT);
			}
			   
			bool messageClean = checkMessageClean(chatString);
			
			if ( messageClean == true )
			{			
				// The message goes out as "[CHAT]", a tab, then the text.
				string sendMessage = string.Format("[CHAT]\t{0}", chatString); // chat header 
				SendCS_SendChat( sendMessage );
				
				chatSendResult = true;
			}
		}
		
		return chatSendResult;
		
	}

	/// <summary>
	/// Subclasses may override this to route the framed message elsewhere; the base version passes
	/// it to PVPConnector.
	/// </summary>
	protected virtual void SendCS_SendChat( string message )
	{
		PVPConnector.Instance.SendChat(message);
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
