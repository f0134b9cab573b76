/*
 * One friend row in the gift popup. It shows the rank, a name label and a mode-dependent state
 * sprite and description. Its button either sends a gift through the parent list or, in pester
 * mode, asks for confirmation and then shows a notice popup.
 */
using UnityEngine;
using Shared;

public class Popup_SendGift_FriendsListItem : MonoBehaviour {
	public UISprite 		Sprite_Background;
	public UIImageButton 	Button_GiftOrPester;
	public RankingNumber m_RankNum;
	public UILabel			Text_Desc;
	public UILabel			Text_Name;
	public UISprite			Sprite_State;

	private Shared.FriendInfo m_friendInfo;

    public Popup_SendGift_FriendsList parent;
	
	/// <summary>
	/// This row's own mode. SetData sets it and ChangeMode inverts it, without reading the popup's
	/// flag.
	/// </summary>
	private bool isGift = true;

	private readonly string prefixSpriteNameWhiteNums = "ranking_w0";
	private readonly string strSpriteNameState_In = "tophy_in";
	private readonly string strSpriteNameState_Out = "tophy_out";

	private readonly string strText_Desc_Gift = "트로피 선물하기";
	private readonly string strText_Desc_Pester = "트로피 조르기";

	private string strUserName = string.Empty;

	public void SetData( int rank, FriendInfo _friendInfo, bool _isGift) {
        m_friendInfo = _friendInfo;
		m_RankNum.SetRankNum(rank);

		isGift = _isGift;
		SetState();

		strUserName = _friendInfo.game_nickname;
		// Wraps the nickname in NGUI colour markup, which [-] closes.
		Text_Name.text = "[012742]"+ strUserName +" [-]님께";
	}

	public void ChangeMode ()
	{
		isGift = !isGift;
		SetState();
	}

	/// <summary>
	/// Gift mode shows the "out" state sprite with the gift text, and pester mode shows the "in"
	/// sprite with the pester text.
	/// </summary>
	public void SetState()
	{
		if(isGift == true)
		{
			Sprite_State.spriteName 	= strSpriteNameState_Out;
			Text_Desc.text 				= strText_Desc_Gift;
		}
		else 
		{
			Sprite_State.spriteName 	= strSpriteNameState_In;
			Text_Desc.text 				= strText_Desc_Pester;
		}
	}

	void OnButton_GiftOrPester ()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(isGift == true) {
            long _kakao_id = 0;
            // kakao_id is stored as a string; if it does not parse as a long, the click does
            // nothing.
            if (long.TryParse(m_friendInfo.kakao_id, out _kakao_id) == true) {
                parent.SendGift(_kakao_id);
            }
		}
		else {

			// Two-button confirmation that names the friend. Only its confirm action calls
			// KakaoTalkSendPester, and the other action is null.
			PopupManager.ViewPopup2(string.Format(Localization.Get("POPUP2_06"), strUserName)
                , () => {
                    KakaoTalkSendPester();
                } , null
                , PopupColorType.Yellow);
            
		}
	}

	void KakaoTalkSendPester()
	{
		// Shows a one-button popup naming the friend; in this code, pestering does nothing else.
		PopupManager.ViewPopup1(string.Format(Localization.Get("POPUP1_32"), strUserName)
                , null, PopupColorType.Blue, false);
	}
}
