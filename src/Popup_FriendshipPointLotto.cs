/*
 * Friendship-point lotto popup that spends points on a gift draw or a ball draw. A button with at
 * least 100 points locks further clicks, starts its effect and sends the request; a successful
 * response stores the gift index and remaining points and sets m_is_effect. Update then waits
 * effect_time and opens the gift confirm panel, whose close runs Callback_Close to clear the
 * effects and unlock the buttons. Error responses show a message popup whose button closes the
 * lotto.
 */
using UnityEngine;
using System.Collections;

public class Popup_FriendshipPointLotto : PopupAnimation
{
	/// <summary>
	/// Digit sprites, most significant first; Set_Chance_Num uses slots 0 to 2, so three are needed
	/// for counts of 100 and up.
	/// </summary>
	public UISprite[] m_ChanceNum;
	public GameObject m_Pick_Effect;
	public GameObject m_Ball_Effect;
	public int m_Gift_idx;
	public int m_Remained_Point;

	public GameObject friendshipInfo;

	/// <summary>
	/// Set in Awake; the most recently awakened popup is the one reachable here.
	/// </summary>
	public static Popup_FriendshipPointLotto instance = null;

	/// <summary>
	/// Set by a successful response and cleared once Update has tried to open the gift confirm
	/// panel.
	/// </summary>
	bool m_is_effect = false;
    /// <summary>
    /// Locks both draw buttons from the first click until Callback_Close or OnButton_Close clears
    /// it.
    /// </summary>
    bool m_is_btn_clicked = false;

	/// <summary>
	/// Seconds to wait before the gift confirm panel opens; the draw buttons set it from
	/// ball_effect_time or gift_effect_time.
	/// </summary>
	float effect_time = 0.0f;
    float t = 0.0f;

	float ball_effect_time = 0.2f;
	float gift_effect_time = 0.75f;

	void Awake()
	{
		instance = this;

		// Hides the friendship info while the client is in the review update state.
		if ( GameServerInfo.CurrentUpdateState == eClientUpdateState.INREVIEW && friendshipInfo != null ) {
			friendshipInfo.SetActive (false);
		}
	}

	protected override void Update(){
		base.Update ();

        if (m_is_effect)
        {
            // t counts seconds from the frame m_is_effect turned on; with the gift draw's 0.75,
            // the panel opens on the first frame t goes past 0.75.
            t += Time.deltaTime;

            if (t > effect_time)
            {
                UIPanel panel = PanelManager.GetPanel("ConfirmGiftPopup");

                if (panel != null)
                {
                    // The gift won: its reward row and that row's item.
                    Shared.GiftBoxReward reward = Shared.ThreadSafeSingleton<Shared.Global_GiftBoxRewardTable>.Instance.GetRewardInfo(m_Gift_idx);
                    Shared.ItemInfo item = Shared.Global_ItemTable.GetItemInfo(reward.itemIndex);
                    // Builds the gift shown from its reward row and item, and passes
                    // Callback_Close to run when that panel closes.
                    panel.GetComponent<Panel_GiftConfirmPopup>().ShowPopup(new Shared.GiftBoxInfo { index = m_Gift_idx, name = item.item_name, gift_type = (Shared.eItemType)item.item_type_cd, item_index = reward.itemIndex, gift_value = reward.itemQty }, Callback_Close);

                // Moves the panel 4 units left only when it sits exactly at x 0, so showing it
                // again does not keep shifting it.
                if (panel.transform.localPosition.x == 0) {
                    panel.transform.localPosition += new Vector3 (-4, 0, 0);
                }

                m_Pick_Effect.transform.localPosition = new Vector3 (m_Pick_Effect.transform.localPosition.x, m_Pick_Effect.transform.localPosition.y, panel.transform.localPosition.z -1);
                }

                // Cleared whether or not the panel was found, so each response opens the confirm
                // panel at most once.
                m_is_effect = false;
            }

        }
	}

    void Callback_Close()
    {
        // Clears live particles before hiding, so the next draw's effect starts empty.
        ParticleSystem[] particles = m_Pick_Effect.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < particles.Length; ++i)
        {
            particles[i].Clear();
        }

        m_Pick_Effect.SetActive(false);
        m_Ball_Effect.SetActive(false);

        m_is_effect = false;
        m_is_btn_clicked = false;
        // Resetting effect_time and t lets the next response time its wait from zero.
        effect_time = 0.0f;
        t = 0.0f;
    }

	/// <summary>
	/// Shows the count as digit sprites: 7 shows only slot 1 as "hole_07"; 42 shows slots 0 and 1
	/// as "hole_04" and "hole_02"; 135 shows all three as "hole_01", "hole_03" and "hole_05".
	/// </summary>
	public void Set_Chance_Num(int num)
	{
		for ( int i = 0 ; i < m_ChanceNum.Length ; ++i )
			m_ChanceNum[i].gameObject.SetActive( false );

		string sprite_name = "hole_0";

		if ( num < 10 )
		{
			m_ChanceNum[1].gameObject.SetActive( true );
			m_ChanceNum[1].spriteName = sprite_name + num;
		}
		else if ( num < 100 )
		{
			m_ChanceNum[0].gameObject.SetActive( true );
			m_ChanceNum[1].gameObject.SetActive( true );

			m_ChanceNum[0].spriteName = sprite_name + ( num / 10 );
			m_ChanceNum[1].spriteName = sprite_name + ( num % 10 );
		}
		else
		{
			for ( int i = 0 ; i < m_ChanceNum.Length ; ++i )
				m_ChanceNum[i].gameObject.SetActive( true );

			m_ChanceNum[0].spriteName = sprite_name + ( num / 100 );
			m_ChanceNum[1].spriteName = sprite_name + ( num / 10 % 10 );
			m_ChanceNum[2].spriteName = sprite_name + ( num % 10 );
		}


	}

	/// <summary>
	/// Index 0 asks for a gift draw and any other index for a ball draw; the 100-point check is
	/// repeated before sending.
	/// </summary>
	void OnButton_Buy(int index)
	{
        if (CommonDataCenter.m_userInfo.friendpoint >= 100)
        {
            SendPK_CS_TAKE_FRIEND_GIFT(index==0);
        }
	}

	public void OnButton_LottoGift()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // A draw needs at least 100 friendship points; with fewer, a message popup is shown
        // instead and nothing is sent.
        if (CommonDataCenter.m_userInfo.friendpoint >= 100)
        {
            if (!m_is_btn_clicked)
            {
                m_is_btn_clicked = true;
                OnButton_Buy(0);
                effect_time = gift_effect_time;
                m_Pick_Effect.SetActive(true);
            }
        }
        else
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_26"), null, PopupColorType.Yellow);
        }

	}

	public void OnButton_BuyBall()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (CommonDataCenter.m_userInfo.friendpoint >= 100)
        {
            if (!m_is_btn_clicked)
            {
                m_is_btn_clicked = true;
                OnButton_Buy(1);
                effect_time = ball_effect_time;
                m_Ball_Effect.SetActive(true);
            }
        }
        else
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_26"), null, PopupColorType.Yellow);
        }
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		m_Ball_Effect.gameObject.SetActive( false );
		m_Pick_Effect.gameObject.SetActive( false );

        // Unlocks the draw buttons so a reopened popup accepts clicks again.
        m_is_btn_clicked = false;
		gameObject.SetActive( false );
	}
//===============================================================
//===============================================================
//친구포인트 선물 획득 
	void SendPK_CS_TAKE_FRIEND_GIFT(bool is_gift)
	{
		GARVEDEX.CS_TakeGiftByFriendPoint sp = new GARVEDEX.CS_TakeGiftByFriendPoint();
		sp.is_gift = is_gift;

		// Serializes with the packet manager's settings and posts to the lotto endpoint;
		// Take_Friend_Gift_ResponseFunc handles the reply.
		string str = LitJson.JsonMapper.ToPacketJson(sp, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOBBY/FriendShipPointLotto.aspx", str, Take_Friend_Gift_ResponseFunc);
	}

	/// <summary>
	/// Checks the reply in order: memcached error, then item or ball count exceeded, then any other
	/// failure, each ending the coroutine with its popup; only success updates the user's data.
	/// </summary>
	System.Collections.IEnumerator Take_Friend_Gift_ResponseFunc(WWW www)
	{
		yield return www;
		if ( www.error == null )
		{
			GARVEDEX.SC_TakeGiftByFriendPoint packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_TakeGiftByFriendPoint>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

			if (packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
            if (packet.error_info.error_code == Shared.eErrorCode.ERR_ITEM_MAXCOUNT_EXCEEDED || packet.error_info.error_code == Shared.eErrorCode.ERR_BALL_ITEM_COUNT_HAS_EXCEEDED)
            {
                PopupManager.ViewPopup1(Localization.Get("POPUP1_27"), OnButton_Close, PopupColorType.Yellow);

                PacketManager.Instance.SendErrorReport(packet.error_info);
                yield break;
            }

			if (packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
			{
				PacketManager.Instance.SendErrorReport(packet.error_info);
				string key = "POPUP1_19";
				PopupManager.ViewPopup1( Localization.Get( key ), OnButton_Close, PopupColorType.Yellow );
				yield break;
			}

            if (packet.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
			{
                m_Gift_idx = packet.gift_item_index;
                m_Remained_Point = packet.result_friendoint;

                // The server's remaining point total replaces the local value rather than
                // subtracting a cost here.
                CommonDataCenter.m_userInfo.friendpoint = m_Remained_Point;

                m_is_effect = true;
				CommonDataCenter.AddGifBoxItem(m_Gift_idx);
				CommonTopMenuGlobal.UpdateTopMenu();
			}
		}
		else
		{
			PopupManager.ViewPopup1( Localization.Get( "POPUP1_19" ), OnButton_Close, PopupColorType.Yellow );
		}
	}
//친구포인트 선물 획득 
//===============================================================
//===============================================================
}
