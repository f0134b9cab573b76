/*
 * Drives a chat panel: Init clears the list and posts a localized welcome line, AddChatting colors
 * and appends lines, and a submit from the button or the Enter key sends the typed text. That text
 * is tagged with the player's nickname, split again at the first '>', filtered for prohibited
 * words after that mark, and passed to the PVP connector.
 */
using UnityEngine;
using System.Text;

public class FriendlyChat : MonoBehaviour
{
	public UITextList chattingTextList;
	public UIInput chattingInput;
	public UIScrollBar chattingScrollbar;
	
	/// <summary>
	/// Every method shares this builder; each calls ToString before the next method sets Length to
	/// 0, so submit can hand its built string to the send step.
	/// </summary>
	private StringBuilder sb = new StringBuilder();
	
	void Awake()
	{
	}
	
	void OnDestroy()
	{
	}
	
	public void Init()
	{
		chattingTextList.Clear();
		
		AddChatting( Localization.Get("MAIN_DESC_CHAT_WELCOME_1"), Shared.eChatMsgType.SYSTEM );
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	
	private void SendChattingFromInput(string message = null)
	{
		if(message != string.Empty)
		{
			// A count of 2 splits only at the first '>': "Kim > a>b" gives nickname "Kim " and
			// contents " a>b".
			string[] substring = message.Split(new char[]{'>'}, 2);

			string nickname = substring[0];
			string contents =  ProhibitChatWordTable.GetFilteredString(substring[1]);

			sb.Length = 0;
			sb.AppendFormat("[CHAT]\t{0}>{1}", nickname, contents);

			SendCS_SendChat(sb.ToString());
		}
	}
	
	Color getChatItemColorFromType( Shared.eChatMsgType chatType )
	{
		Color resultColor = Color.white;
		
		Color systemMsgColor = new Color(204.0f/255.0f, 255.0f/255.0f, 118.0f/255.0f, 1.0f);
		Color selfMsgColor = new Color(255.0f/255.0f, 242.0f/255.0f, 0.0f, 1.0f);
		Color otherUserMsgColor = Color.white;
		
		switch(chatType)
		{
		case Shared.eChatMsgType.SYSTEM:
			resultColor = systemMsgColor;
			break;
		case Shared.eChatMsgType.SELF:
			resultColor = selfMsgColor;
			break;
		case Shared.eChatMsgType.OTHER_USER:
			resultColor = otherUserMsgColor;
			break;
		default:
			break;
		}
		
		return resultColor;
	}
	
	public void AddChatting(string message, Shared.eChatMsgType chatType)
	{
		Color itemColor = getChatItemColorFromType( chatType );
		
		sb.Length = 0;
		sb.AppendFormat( "[{0}]{1}", NSUtils.ColorToHex(itemColor), message);
		
		chattingTextList.Add( sb.ToString() );
	}
	
	private void SendCS_SendChat(string message)
	{
		PVPConnector.Instance.SendChat( message );	
	}
	
	private void OnSubmit_ChatInput() // 엔터 눌렀을때
	{
		OnClick_SubmitButton();
	}
	
	public void OnSubmit() // 버튼 눌렀을때
	{
		OnClick_SubmitButton();
	}
	
	private void OnClick_SubmitButton()
	{
		string msg = chattingInput.value;
		
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		
		if(string.IsNullOrEmpty(msg) == false)
		{
			sb.Length = 0;
			sb.AppendFormat( "{0} > {1}", CommonDataCenter.m_userInfo.gameNick, msg);
			
			SendChattingFromInput(sb.ToString());
		}
		
		// Runs even for empty text, so the field is always cleared and the scrollbar set to 1.
		chattingInput.value = string.Empty;
		
		chattingScrollbar.value = 1f;
	}
	
}
