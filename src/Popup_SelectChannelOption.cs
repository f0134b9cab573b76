/*
 * Dialog shown when signing in through a social or account channel runs into an account conflict.
 * Initialize sets the title and logo from the channel, stores the three button callbacks, and
 * picks button visibility and texts from the result's error code. When a previous player id is
 * given, it also queries the server for that account. The response coroutine then writes the old
 * account's nickname and level, or a not-found message, into Label_DescPrevAccount. Each button
 * plays a click sound, runs its stored callback if one exists, then removes the panel by the name
 * given to Initialize.
 */
using System;
using System.Collections;
using LitJson;
using DraveLio.IAP;

public class Popup_SelectChannelOption : UnityEngine.MonoBehaviour
{
	public UILabel		Label_Title;
	public UISprite		Sprite_Logo;

	public UILabel		Label_DescUp;
	public UILabel		Label_DescPrevAccount;
	public UILabel		Label_DescDown;

	public UIButton		Button_Cancel;
	public UILabel		Label_LeftOptionButton;
	public UIButton		Button_LeftOption;
	public UILabel		Label_RightOptionButton;
	public UIButton		Button_RightOption;

	/// <summary>
	/// The name under which PanelManager knows this panel. All three button handlers pass it to
	/// RemovePanel.
	/// </summary>
	private string		m_panelName;

	private Action		Action_LeftFunc;
	private Action		Action_RightFunc;
	private Action		Action_Close;

	void Start()
	{

	}

	private IEnumerator QueryPreviousUserInfoResponseFunc(UnityEngine.WWW www)
	{
		yield return www;

		if(www.error == null)
		{
			try 
			{
				GARVEDEX.SC_QueryPreviousUserInfo packet = JsonMapper.ToPacketObject<GARVEDEX.SC_QueryPreviousUserInfo>(www.text);
				// Each non-success code ends the coroutine. A memcached error shows the shared
				// popup, a missing user leaves the label as it was, and a DB exception shows a
				// localized message. Any other code is reported and replaced with the not-found
				// text.
				if(packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
				{
					if(packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
					{
						PacketManager.Instance.ShowMemcachedErrorPopup();
						yield break;
					}
					else if(packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_EXISTS_USER_DATA)
					{
						yield break;
					}
					else if (packet.error_info.error_code == Shared.eErrorCode.ERR_DB_ACCESS_EXCEPTION)
					{
						PopupManager.ViewPopup1(Localization.Get("ERR_DB_ACCESS_EXCEPTION"), null);
						yield break;
					}
					else
					{
						PacketManager.Instance.SendErrorReport(packet.error_info);

						//예외처리
						Label_DescPrevAccount.text = Localization.Get("POPUP_ACCOUNT_DESC_ACCOUNT_NOT_FOUND");

						yield break;
					}
				}
			
				// Only a successful reply reaches here. The label gets the nickname and the level
				// as a string through a localized format.
				Label_DescPrevAccount.text = string.Format(Localization.Get("POPUP_ACCOUNT_DESC_ACCOUNT_FORMAT"), packet.nickname, packet.level.ToString());
			}
			catch(Exception e) 
			{				
				// Passing true asks for file and line details where they are available. Frame 0
				// can be null, which is why the report falls back to an empty string.
				System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(e, true);
				System.Diagnostics.StackFrame frame = st.GetFrame(0);
				
				string error = string.Format("Exception: {0}, Stack: {1}, asy: {2}", e.Message, frame != null ? frame.ToString() : string.Empty, PacketManager.Instance.asy);
				PacketManager.Instance.SendErrorReport("QueryPreviousUserInfoResponseFunc", error);
				yield break;
			}
		}
    }

	/// <summary>
	/// Sends the given id as player_id to the QueryPreviousUserInfo endpoint. The reply is handled
	/// by QueryPreviousUserInfoResponseFunc.
	/// </summary>
	private void ReceiveSocialFriendInfo(string friendIDsStr)
	{
		GARVEDEX.CS_QueryPreviousUserInfo cspacket = new GARVEDEX.CS_QueryPreviousUserInfo();

		cspacket.player_id = friendIDsStr;

		string jsonQueryString = JsonMapper.ToPacketJson(cspacket); 

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOGIN/QueryPreviousUserInfo.aspx", jsonQueryString, new PacketManager.ResponseFunc(QueryPreviousUserInfoResponseFunc));
	}

	/// <summary>
	/// Setup stops early in two places. If leftFunc or rightFunc is null, no callbacks are stored
	/// and the buttons and query are skipped. If result is null, the callbacks are kept, but the
	/// buttons stay as they are and no query is sent.
	/// </summary>
	public void Initialize(string panelName, NMChannel channel, NMResult result, Action leftFunc, Action rightFunc, Action closeFunc = null, string prevPlayerID = "")
	{
		m_panelName = panelName;
		
		switch (channel)
		{
			case NMChannel.Facebook:
				Label_Title.text	= Localization.Get("POPUP_ACCOUNT_TITLE_FACEBOOK");
				Sprite_Logo.spriteName	= "login_facebook";
				break;
			case NMChannel.GooglePlus:
				Label_Title.text = Localization.Get("POPUP_ACCOUNT_TITLE_GOOGLE_PLUS");
				Sprite_Logo.spriteName	= "icon_googlegamecenter";
				break;
			case NMChannel.AppleGameCenter: 
				Label_Title.text	= Localization.Get("POPUP_ACCOUNT_TITLE_APPLE_GAME_CENTER");
				Sprite_Logo.spriteName	= "icon_gamecenter";
				break;
			case NMChannel.EveryFenreto:
				Label_Title.text	= Localization.Get("POPUP_ACCOUNT_TITLE_EVERY_FENRETO");
				Sprite_Logo.spriteName	= "icon_email";
				break;
            // An unknown channel leaves the title text and logo sprite as they were.
            default:
                break;
		}

		Sprite_Logo.MakePixelPerfect();
		
		if (leftFunc == null || rightFunc == null)
			return;

		this.Action_LeftFunc = leftFunc;
		this.Action_RightFunc = rightFunc;
		this.Action_Close = closeFunc;

		if (result == null)
			return;

		// The three handled codes all hide Cancel and show both option buttons. They differ only
		// in their texts, and the right button is always a cancel. Other codes leave the buttons
		// in their current state.
		switch (result.Code)
		{
			case NMResult.ErrorCode.NMError_AccountModifiedChannelId:
				Button_Cancel.gameObject.SetActive(false);

				Button_LeftOption.gameObject.SetActive(true);
				Button_RightOption.gameObject.SetActive(true);

				Label_DescUp.text = Localization.Get("POPUP_ACCOUNT_DESC_UP_MODIFIED_CHANNEL");
				Label_DescDown.text = Localization.Get("POPUP_ACCOUNT_DESC_DOWN_SAVE");
				Label_LeftOptionButton.text = Localization.Get("POPUP_ACCOUNT_SAVE_CURRENT_GAME");
				Label_RightOptionButton.text = Localization.Get("CREATE_MENU_CANCEL");
				break;
			case NMResult.ErrorCode.NMError_AccountChannelNotFound:
				Button_Cancel.gameObject.SetActive(false);

				Button_LeftOption.gameObject.SetActive(true);
				Button_RightOption.gameObject.SetActive(true);

				Label_DescUp.text = Localization.Get("POPUP_ACCOUNT_DESC_UP_NEW_CHANNELID");
				Label_DescDown.text = Localization.Get("POPUP_ACCOUNT_DESC_DOWN_NEW");
				Label_LeftOptionButton.text = Localization.Get("POPUP_ACCOUNT_START_NEW_GAME");
				Label_RightOptionButton.text = Localization.Get("CREATE_MENU_CANCEL");
				break;
			case NMResult.ErrorCode.NMError_AccountBlockedByCs:
				Button_Cancel.gameObject.SetActive(false);

				Button_LeftOption.gameObject.SetActive(true);
				Button_RightOption.gameObject.SetActive(true);

				Label_DescUp.text = Localization.Get("POPUP_ACCOUNT_DESC_UP");
				Label_DescDown.text = Localization.Get("POPUP_ACCOUNT_DESC_DOWN_USED");
				Label_LeftOptionButton.text = Localization.Get("POPUP_ACCOUNT_LOAD_PREV_GAME");
				Label_RightOptionButton.text = Localization.Get("CREATE_MENU_CANCEL");
				break;
		}

		// The previous-account lookup runs only after both callbacks and a result are present. Its
		// reply arrives later and updates Label_DescPrevAccount while the popup is open.
		if(!string.IsNullOrEmpty(prevPlayerID))
		{
			ReceiveSocialFriendInfo(prevPlayerID);
		}		
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// The close callback is optional and runs before the panel is removed.
		if(Action_Close != null)
			Action_Close();

		PanelManager.RemovePanel (m_panelName);
	}

	public void OnButton_Left()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if(Action_LeftFunc != null)
			Action_LeftFunc();

		PanelManager.RemovePanel (m_panelName);
	}

	public void OnButton_Right()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if(Action_RightFunc != null)
			Action_RightFunc();

		PanelManager.RemovePanel (m_panelName);
	}
}
