/*
 * Shows the result of a friendly match as a popup in one of three states: a running win streak, a
 * lost streak, or no streak yet. SetData stores the counts and fills the icon, labels, effects,
 * record info and buttons for the state. OnEnable then shows the popup and schedules the auto hide
 * using the stored count and delay, so SetData has to run before the GameObject is enabled. A lost
 * streak stays open until the player picks recover or close. A successful recover response updates
 * cash, the top menu and the friendly match screen, then hides the popup.
 */
using UnityEngine;
using System.Collections;

public class PVP_Popup_WinStreak : MonoBehaviour
{
	public UISprite sprite_WinStreakIcon;
	public UILabel label_WinStreak;
	public UILabel label_WinStreakDesc;
	public UILabel label_ChallengeDesc;
	public UILabel label_FailedDesc;
	public UILabel label_RecoverCount;
	public GameObject[] buttonObjs;
	public GameObject winEffectObj;
	public GameObject loseEffectObj;
	public TweenScale bestRecordTween;
	public PVP_MyRecordInfo myRecordInfo;

	/// <summary>
	/// Streak length before this match; the lost case displays it instead of the current count.
	/// </summary>
	int prev_count;
	int current_count;
	bool is_free_recover;
	int recover_count;
	/// <summary>
	/// Seconds before the auto hide: 3 for the win and lost cases, 1.5 when there is no streak yet.
	/// </summary>
	float hideDeltaValue = 3f;

	/// <summary>
	/// Index 0 colours the streak label for a winning streak, index 1 for a lost one.
	/// </summary>
	readonly Color[] labelColors = new Color[] { new Color( 1f, 0.9529412f, 0f ), new Color( 0.56078434f, 0.56078434f, 0.56078434f ) };

	void Start()
	{

	}

	void OnEnable()
	{
		gameObject.SendMessage( "TweenShow" );

		// A negative count means the streak was lost, so no timer runs and the popup waits for a
		// button.
		if( current_count >= 0 )
			StartCoroutine( SetHide() );
	}

	void OnDisable()
	{
	}

	IEnumerator SetHide()
	{
		yield return new WaitForSeconds( hideDeltaValue );

		gameObject.SendMessage( "TweenHide" );
	}

	public void SetData( int prevWinCount, int winCount, bool freeRecover, int recoverCount, bool bestRecord, PVPRecordInfo recordInfo )
	{
		prev_count = prevWinCount;
		current_count = winCount;
		is_free_recover = freeRecover;
		recover_count = recoverCount;

		// Set in every case, but the label is only visible when SetObject(true) runs in the lost
		// case.
		label_RecoverCount.text = string.Format( "X {0}", recover_count );

		if( winCount > 0 )
		{
			sprite_WinStreakIcon.spriteName = "fm_10";

			label_WinStreak.text = string.Format( Localization.Get( "PVP_FRIENDLY_MATCH_WIN_STREAK" ), winCount );
			label_WinStreak.gameObject.SetActive( true );
			label_WinStreak.color = labelColors[0];

			label_WinStreakDesc.gameObject.SetActive( true );
			label_WinStreakDesc.text = string.Format( Localization.Get( "PVP_FRIENDLY_MATCH_WIN_STREAK_DESC" ) );

			label_ChallengeDesc.gameObject.SetActive( false );

			winEffectObj.SetActive( true );
			loseEffectObj.SetActive( false );

			SetObject( false );

			// The tween is reset before playing so it replays from the start each time a new best
			// record is shown.
			if( bestRecord == true )
			{
				bestRecordTween.gameObject.SetActive( true );
				bestRecordTween.ResetToBeginning();
				bestRecordTween.PlayForward();
				bestRecordTween.enabled = true;
			}
			else
			{
				bestRecordTween.gameObject.SetActive( false );
			}

			myRecordInfo.gameObject.SetActive( true );
			myRecordInfo.SetData( recordInfo );

			hideDeltaValue = 3f;
		}
		else if( winCount < 0 )
		{
			sprite_WinStreakIcon.spriteName = "fm_11";

			// Example: prevWinCount 5 and winCount -1 show a streak of 5 in the second colour
			// alongside the failure text.
			label_WinStreak.text = string.Format( Localization.Get( "PVP_FRIENDLY_MATCH_WIN_STREAK" ), prev_count );
			label_WinStreak.gameObject.SetActive( true );
			label_WinStreak.color = labelColors[1];

			label_WinStreakDesc.gameObject.SetActive( true );
			label_WinStreakDesc.text = Localization.Get( "PVP_FRIENDLY_MATCH_FAILED" );

			label_ChallengeDesc.gameObject.SetActive( false );

			winEffectObj.SetActive( false );
			loseEffectObj.SetActive( true );

			SetObject( true );

			bestRecordTween.gameObject.SetActive( false );

			myRecordInfo.gameObject.SetActive( false );

			hideDeltaValue = 3f;
		}
		else
		{
			sprite_WinStreakIcon.gameObject.SetActive( false );
			label_WinStreak.gameObject.SetActive( false );
			label_WinStreakDesc.gameObject.SetActive( false );

			label_ChallengeDesc.text = Localization.Get( "PVP_FRIENDLY_MATCH_WIN_CHALLENGE_DESC" );
			label_ChallengeDesc.gameObject.SetActive( true );

			winEffectObj.SetActive( false );
			loseEffectObj.SetActive( false );

			SetObject( false );

			bestRecordTween.gameObject.SetActive( false );

			myRecordInfo.gameObject.SetActive( false );

			hideDeltaValue = 1.5f;
		}
	}

	/// <summary>
	/// Toggles the failure text, recover count and buttons together. With true, buttonObjs needs at
	/// least three entries: index 0 or 1 is picked by is_free_recover, which SetData assigns before
	/// calling this, and index 2 is always shown.
	/// </summary>
	void SetObject( bool isEnable )
	{
		label_FailedDesc.gameObject.SetActive( isEnable );
		label_RecoverCount.gameObject.SetActive( isEnable );

		if( isEnable == true )
		{
			if( is_free_recover == true )
			{
				buttonObjs[0].SetActive( false );
				buttonObjs[1].SetActive( true );
			}
			else
			{
				buttonObjs[0].SetActive( true );
				buttonObjs[1].SetActive( false );
			}

			buttonObjs[2].SetActive( true );
		}
		else
		{
			for( int i = 0; i < buttonObjs.Length; i++ )
				buttonObjs[i].SetActive( false );
		}
	}

	public void SendFriendlyMatchRecover( bool isFreeRecover )
	{
		GARVEDEX.CS_FriendlyMatchRecover data = new GARVEDEX.CS_FriendlyMatchRecover();
		// The request carries the flag as a byte, 1 for a free recover and 0 otherwise.
		data.isFreeRecover = (byte)( isFreeRecover == true ? 1 : 0 );

		string jsonSource = LitJson.JsonMapper.ToPacketJson( data, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "FRIENDLY/FriendlyMatchRecover.aspx", jsonSource, FriendlyMatchRecoverResponseFunc, true );
	}

	/// <summary>
	/// Only two error codes are handled: success and not enough cash. Any other code, a null packet
	/// or a network error leaves the popup open unchanged.
	/// </summary>
	IEnumerator FriendlyMatchRecoverResponseFunc( WWW www )
	{
		yield return www;
		
		if( www.error == null )
		{
			GARVEDEX.SC_FriendlyMatchRecover packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_FriendlyMatchRecover>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
			if( packet != null )
			{
				if( packet.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED )
				{
					// The server's remaining trophy count is stored through SetCASH, and the top
					// menu is redrawn to show it.
					CommonDataCenter.SetCASH( (short)packet.remainTrophy );
					CommonTopMenuGlobal.UpdateTopMenu();

					if( PVP_FriendlyMatch.instance != null )
					{
						// The server's byte flag is turned back into a bool, 1 meaning the next
						// recover is free.
						bool isFreeRecover = ( packet.isFreeRecover == 1 ? true : false );
						PVP_FriendlyMatch.instance.SetRecover( packet.rewardItemQty, packet.recoverTrophyCount, isFreeRecover, packet.nextRewardQty );
						PVP_FriendlyMatch.instance.matchInfo.SetData( false, packet.curWinGame, packet.rewardItemIndex, packet.rewardItemQty, packet.recoverTrophyCount, isFreeRecover, PVP_FriendlyMatch.instance.matchInfo.Recover() );
					}

					gameObject.SendMessage( "TweenHide" );
				}
				else if( packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_ENOUGH_CASH )
				{
					// The confirm callback opens trophy charging on the PVP main top menu, but
					// only if that menu exists.
					PopupManager.ViewPopup2( Localization.Get( "POPUP2_08" ), () =>
					{
						if( PVP_MainGlobal.instance != null && PVP_MainGlobal.instance.topMenu )
							PVP_MainGlobal.instance.topMenu.gameObject.SendMessage( "OnButton_ChargeTrophy" );
					}, null, PopupColorType.Yellow );
				}
			}
		}
	}

	public void OnClick_Recover()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );

		// Without network only a message popup is shown and no request is sent.
		if( SingletonComponent<Social_Manager>.Instance.GetNetworkReachability() == NetworkReachability.NotReachable )
		{
			PopupManager.ViewPopup1( Localization.Get( "POPUP1_2" ), null );
			return;
		}

		SendFriendlyMatchRecover( is_free_recover );
	}

	public void OnClikc_Close()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );

		gameObject.SendMessage( "TweenHide" );

		// A non-negative failedProductionIndex marks a pending failure animation on a streak item.
		// It is reset to -1 so the animation starts only once.
		if( PVP_FriendlyMatch.instance != null && PVP_FriendlyMatch.instance.failedProductionIndex >= 0 )
		{
			PVP_MatchStreakItem item = PVP_FriendlyMatch.instance.matchInfo.GetMatchStreakItem( PVP_FriendlyMatch.instance.failedProductionIndex );
            if (item != null)
				item.FailedProductionStart();
			PVP_FriendlyMatch.instance.failedProductionIndex = -1;
		}
	}
}
