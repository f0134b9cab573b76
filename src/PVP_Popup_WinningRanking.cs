/*
 * Shows friendly match rankings for one season across tab buttons. The tab index is cast to
 * Shared.RankType, so the order of btnRankingKinds has to match that enum's values. A tab click
 * runs SetButton for sprites and visibility, then GetRanking sends a request for the stored
 * season. The response goes to SetRankingData, which fills either the friends list or the other
 * list together with the player's own row. The Facebook tab shows a login object until the player
 * is signed in, and a successful connect refetches that tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shared;

public class PVP_Popup_WinningRanking : MonoBehaviour
{
	public PVP_WinningRankingItem pfRankingListItem;
	public PVP_WinningRankingItem myRanking;
	public UIWrapContent_WinningRank wrapContentOther;
	public UIWrapContent_WinningRank wrapContentFriends;
	public UILabel label_titleName;
	public UIButton[] btnRankingKinds;

	public GameObject facebookLogin_Object;
	public GameObject itemBackground_Object;

	int currentIndex = 0;
	int currentSeasonNum = 0;
	readonly string activeSpriteName = "bt_01";
	readonly string deactiveSpriteName = "bt_04";
	/// <summary>
	/// Starts empty so the first OnEnable always sets the localized title.
	/// </summary>
	string currentLanguage = string.Empty;

	void OnDisable()
	{
	}

	void Start()
	{

	}

	void Awake()
	{
		wrapContentOther.gameObject.SetActive( false );
		wrapContentFriends.gameObject.SetActive( false );

		SetButton( 0 );
	}

	void OnEnable()
	{
		gameObject.SendMessage( "TweenShow" );

		if( Localization.language.CompareTo( currentLanguage ) != 0 )
		{
			currentLanguage = Localization.language;
			label_titleName.text = Localization.Get( "PVP_RANKING_TITLE" );
		}

		// Every time the popup is enabled it returns to tab 0, without sending a request.
		SetButton( 0 );
	}

	void Update()
	{

	}

	public void GetRanking( int seasonNum )
	{
		currentSeasonNum = seasonNum;

		wrapContentOther.gameObject.SetActive( false );
		wrapContentFriends.gameObject.SetActive( false );

		// Both lists stay hidden until the response arrives and SetRankingData shows one of them.
		SendGetFriendlyMatchRank( (Shared.RankType)currentIndex, currentSeasonNum );
	}

	public void SendGetFriendlyMatchRank( Shared.RankType type, int seasonNum )
	{
		// Season 0 sends no request, so tab clicks fetch nothing until GetRanking has been given a
		// real season.
		if( seasonNum == 0 )
			return;

		GARVEDEX.CS_GetFriendlyMatchRank data = new GARVEDEX.CS_GetFriendlyMatchRank();
		data.seasonNum = seasonNum;
		data.rankType = type;

		// For the Facebook type the request carries the player's own game nick in
		// friendsNicknames.
		if( type == Shared.RankType.FACEBOOK )
			data.friendsNicknames = CommonDataCenter.m_userInfo.gameNick;

		string jsonSource = LitJson.JsonMapper.ToPacketJson( data, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "FRIENDLY/GetFriendlyMatchRank.aspx", jsonSource, GetFriendlyMatchRankResponseFunc, true );
	}

	IEnumerator GetFriendlyMatchRankResponseFunc( WWW www )
	{
		yield return www;
		
		if( www.error == null )
		{
			GARVEDEX.SC_GetFriendlyMatchRank packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_GetFriendlyMatchRank>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
			// Without a packet or error info the coroutine ends and the lists stay hidden.
			if( packet == null || packet.error_info == null )
				yield break;

			if( packet.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED )
			{
				SetRankingData( packet.myRank, packet.ranks );
			}
			else
			{
				// On any server error the own row and other list are cleared before the error
				// popup or report.
				SetRankingData( null, null );

				if( packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR )
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}
				else
				{
					PacketManager.Instance.SendErrorReport( packet.error_info );
					yield break;
				}
			}
		}
	}

	/// <summary>
	/// Orders by rankValue, highest first: 120 sorts before 80, and equal values compare as 0.
	/// </summary>
	class RankingComparer : IComparer<Shared.Global_RankData>
	{
		public int Compare( Shared.Global_RankData f1, Shared.Global_RankData f2 )
		{
			if( f1.rankValue == f2.rankValue )
				return 0;

			return f1.rankValue > f2.rankValue ? -1 : 1;
		}
	}

	void SetRankingData( Shared.Global_FriendlyMatchRankData myRank, List<Shared.Global_FriendlyMatchRankData> ranks )
	{
		// Either value being null resets the own row to the player placeholder and empties the
		// other list.
		if( myRank == null || ranks == null )
		{
			myRanking.Init( true );
			wrapContentOther.UpdateList( null );
			return;
		}

		int count = ranks.Count;
		Shared.RankType currentIndex = (Shared.RankType)this.currentIndex;
		// The friend tabs fill only the friends list; the own row stays hidden by SetButton.
		if( currentIndex == RankType.SOCIAL || currentIndex == RankType.FACEBOOK )
		{
			wrapContentOther.gameObject.SetActive( false );
			wrapContentFriends.gameObject.SetActive( true );
			wrapContentFriends.UpdateList( ranks );
		}
		else
		{
			myRanking.SetData( myRank.rank, myRank.countryCode, myRank.nickName, myRank.curWin, myRank.totalPlayNum, myRank.score );
			wrapContentOther.gameObject.SetActive( true );
			wrapContentFriends.gameObject.SetActive( false );
			wrapContentOther.UpdateList( ranks );
		}
	}

	public void SetButton( int index )
	{
		currentIndex = index;

		// Each button stands for the tab of the same index, and only the selected one gets the
		// active sprite.
		for( int i = 0; i < btnRankingKinds.Length; i++ )
		{
			if( currentIndex == i )
				btnRankingKinds[i].normalSprite = activeSpriteName;
			else
				btnRankingKinds[i].normalSprite = deactiveSpriteName;
		}

		wrapContentOther.gameObject.SetActive( true );

		if( currentIndex == (int)RankType.SOCIAL || currentIndex == (int)RankType.FACEBOOK )
		{
			myRanking.gameObject.SetActive( false );
			itemBackground_Object.SetActive( false );

			// The login object is only switched here for the Facebook tab: it is hidden once
			// signed in and shown otherwise.
			if( currentIndex == (int)RankType.FACEBOOK )
			{
				if( AppManager.Instance.IsSignedFacebook )
				    facebookLogin_Object.SetActive( false );
				else
					facebookLogin_Object.SetActive( true );
			}
		}
		else
		{
			myRanking.gameObject.SetActive( true );
			itemBackground_Object.SetActive( true );
			facebookLogin_Object.SetActive( false );
		}
	}

	private void KindTabClick( int index )
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );

		// Clicking the current tab again does nothing, not even a refetch.
		if( currentIndex == index )
			return;

		SetButton( index );
		GetRanking( currentSeasonNum );
	}

	public void OnClick_Entirety()
	{
		KindTabClick( (int)RankType.GLOBAL );
	}

	public void OnClick_Area()
	{
		KindTabClick( (int)RankType.LOCAL );
	}

	public void OnClick_Friend()
	{
		KindTabClick( (int)RankType.SOCIAL );
	}

	public void OnClick_Facebook()
	{
		KindTabClick( (int)RankType.FACEBOOK );
	}

	public void OnClick_Close()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );

		gameObject.SendMessage( "TweenHide" );
	}

	void OnSuccessed_ConnectFB()
	{
		// A guest who connects Facebook is marked as a registered user.
		if (PacketManager.Instance.isGuest)
			AppManager.Instance.SetUserRegistered();

		// When the connect changed the channel, closing the popup returns to the login scene;
		// otherwise the Facebook tab is refreshed in place.
		if (CommonDataCenter.isChangedChannel)
		{
			CommonDataCenter.isChangedChannel = false;
			PopupManager.ViewPopup1(string.Format("{0}\n{1}",
				Localization.Get("POPUP_SUCCESS_CONNECT_CHANNEL"),
				Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE")), SceneChanger.instance.GoToLoginScene);
		}
		else
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP_SUCCESS_CONNECT_CHANNEL"), null);
			facebookLogin_Object.gameObject.SetActive(false);
			// The tab is set and the ranking fetched directly, because KindTabClick returns early
			// for the current tab.
			SetButton( (int)RankType.FACEBOOK );
			GetRanking( currentSeasonNum );
		}
	}

	void OnFailed_ConnectFB(string message)
	{
		PopupManager.ViewPopup1(Localization.Get("POPUP_FAIL_CONNECT_CHANNEL"), null);
	}

	public void OnClick_ConnectFacebook()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		AppManager.Instance.ConnectToChannel(NMChannel.Facebook, OnSuccessed_ConnectFB, OnFailed_ConnectFB);
	}
}
