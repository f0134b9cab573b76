/*
 * Runs the trophy gift popup, which switches between a gift mode and a pester mode. Switching
 * swaps the background and toggle-button sprites and tells the friends list to flip every row. The
 * first Show requests the friend info list from the server; the response is stored in
 * CommonDataCenter and loads the list, and isInit stops later requests. A row's gift click comes
 * back through the friends list to SendGift, which opens the trophy-friend popup found in Start.
 * Hiding the popup resets it to gift mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GARVEDEX;
using Shared;
using LitJson;

public class Popup_SendGift : PopupAnimation
{
	public UIImageButton Button_ChangeMode;
	public UISprite			Sprite_Background;
	
	public Popup_SendGift_FriendsList friendsList;

	/// <summary>
	/// Sprite names for the background and toggle button in each mode; each button has a normal and
	/// a pressed variant.
	/// </summary>
	private readonly string SpriteName_BackgroundPester = "gift_popup_press";
	private readonly string SpriteName_BackgroundGift = "gift_popup_send";

	private readonly string SpriteName_ButtonPester_Normal= "trophy_press_normal";
	private readonly string SpriteName_ButtonPester_Press = "trophy_press_press";
	private readonly string SpriteName_ButtonGift_Normal = "trophy_send_normal";
	private readonly string SpriteName_ButtonGift_Press = "trophy_send_press";

    public CommonTopMenuGlobal m_topMenu;


	/// <summary>
	/// True for gift mode. Rows read this through the friends list when they are filled, so it must
	/// stay in step with each row's own flag.
	/// </summary>
	public bool isGift = true;

    /// <summary>
    /// Set once a friend list response is handled, so that later calls to Show do not request the
    /// list again.
    /// </summary>
    public bool isInit = false;

    private Popup_TrophyFriend popup_TrophyFriend = null;

    void Start () {

        // Looks up the trophy-friend popup by panel name and gives it this popup's top menu
        // reference.
        UIPanel   _popup_TrophyFriend = PanelManager.GetPanel("TrophyFriendPopup");
        if (_popup_TrophyFriend != null) {
            popup_TrophyFriend = _popup_TrophyFriend.gameObject.GetComponent<Popup_TrophyFriend>();

            popup_TrophyFriend.m_topmenu = m_topMenu;

        }
    }

	/// <summary>
	/// In pester mode the button shows the gift sprites, so it offers a switch back to gift mode.
	/// MakePixelPerfect resizes the background to fit the new sprite.
	/// </summary>
	void ChangePesterMode()
	{
		Sprite_Background.spriteName = SpriteName_BackgroundPester;
		Sprite_Background.MakePixelPerfect();
		
		Button_ChangeMode.target.spriteName = SpriteName_ButtonGift_Normal;
        Button_ChangeMode.normalSprite		= SpriteName_ButtonGift_Normal;
        Button_ChangeMode.hoverSprite		= SpriteName_ButtonGift_Press;
        Button_ChangeMode.pressedSprite		= SpriteName_ButtonGift_Press;
        Button_ChangeMode.disabledSprite	= SpriteName_ButtonGift_Normal;
	}

	/// <summary>
	/// The reverse of ChangePesterMode: the gift background with the pester button sprites.
	/// </summary>
	void ChangeGiftMode()
	{
		Sprite_Background.spriteName = SpriteName_BackgroundGift;
		Sprite_Background.MakePixelPerfect();
	
		Button_ChangeMode.target.spriteName = SpriteName_ButtonPester_Normal;
        Button_ChangeMode.normalSprite		= SpriteName_ButtonPester_Normal;
        Button_ChangeMode.hoverSprite		= SpriteName_ButtonPester_Press;
        Button_ChangeMode.pressedSprite		= SpriteName_ButtonPester_Press;
        Button_ChangeMode.disabledSprite	= SpriteName_ButtonPester_Normal;
	}

	void OnButton_Close()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Hide();
	}

	void OnButton_ChangeMode()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(isGift == true) {
			isGift = false;
			ChangePesterMode();
		}
		else 
		{
			isGift = true;
			ChangeGiftMode();
		}

		// Rows keep their own flag and only invert it, so this call must follow every change of
		// isGift to keep them matching.
		friendsList.ChangeMode();
	}

    public void Show () {
        show();

        if (isInit == false) {
            SendPKS_CS_GET_FRIEND_INFO_LIST();
        }
    }

    void SendPKS_CS_GET_FRIEND_INFO_LIST () {
        CS_GetFriendInfoList packet = new CS_GetFriendInfoList();
        // Serializes the request with PacketManager's asy and compressCD settings.
        // FriendInfoListResponseFunc then handles the reply as a coroutine.
        string jsonMsg = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/GetFriendInfoList.aspx", jsonMsg, FriendInfoListResponseFunc);
	}

	private IEnumerator FriendInfoListResponseFunc (WWW www) {
		
		yield return www;
	
		// On a transport error nothing changes and isInit stays false, so the next Show sends the
		// request again.
		if (www.error == null) {
			SC_GetFriendInfoList packet = JsonMapper.ToPacketObject<SC_GetFriendInfoList>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			
			if (packet == null) { yield break; }
			// A failing error code is only reported; the packet is still stored and the list is
			// still filled below.
			if (packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED) {
				PacketManager.Instance.SendErrorReport(packet.error_info);
			}

            isInit = true;
			CommonDataCenter.SetFriendInfo(packet);
			friendsList.SetData ();

		}
		
	}

	private void Hide()
	{
		// Resets to gift mode before hiding, flipping the rows too, so the popup always opens
		// again in gift mode.
		if(isGift == false) {
			isGift = true;
			ChangeGiftMode();
			friendsList.ChangeMode();
		}

		hide();
	}

	public void SendGift(long kakao_id) {
		popup_TrophyFriend.Show(kakao_id);
	}

	public void CompleteTrophyGift() {
		popup_TrophyFriend.Close();
	}

    /// <summary>
    /// Another way to load the list from a received packet. It does not call SetFriendInfo, so
    /// SetData reads whatever CommonDataCenter already holds.
    /// </summary>
    public void ProcessPK_SC_GET_FRIEND_INFO_LIST (GARVEDEX.SC_GetFriendInfoList packet) {
        
        if (packet == null) {
            return;
        }

        isInit = true;
        friendsList.SetData ();
    }
}
