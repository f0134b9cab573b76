/*
 * Shows one tournament's global ranking. ShowPopup stores the tour, sets the title from the mode
 * table and requests ranks 1 to 50, then makes the popup visible. When the reply arrives,
 * GetTourRankRangeResponseFunc fills the caller's own row and the scrolling list, or shows an
 * error popup. The stored tour is shared state: the reply handler reads its index and participant
 * count, and the prize button passes it on to the reward popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GARVEDEX;
using Shared;
using LitJson;

public class Popup_PVPTourGameRankingInfo : MonoBehaviour
{
	public UILabel			Label_TourGameTitle;		//대회 명칭
	
	public Slot_TourGameDetail	TGDetail_MyInfo;        //나의 정보
	
	public UIWrapContent_TourGameDetailList	WrapContent_DetailList;
	
	
	/// <summary>
	/// Set by ShowPopup before the request is sent; the reply handler reads it when the reply
	/// arrives, so a second ShowPopup in between makes the reply use the newer tour.
	/// </summary>
	private Shared.TourLiveInfo		targetTourInfo = null;

	/// <summary>
	/// Bounds of the first page of ranks, sent as beginRank and endRank of the request.
	/// </summary>
	private readonly int INDEX_INIT_RANK_BEGIN = 1;
	private readonly int INDEX_INIT_RANK_END = 50;
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Handed to PacketManager as the response callback; it waits for the request, decodes the
	/// reply with the same asy and compressCD settings used to encode it, and then branches on the
	/// server error code.
	/// </summary>
	IEnumerator GetTourRankRangeResponseFunc( WWW www )
	{
		yield return www;
		
		if( www.error == null )
		{
			SC_GetTourRankRange packet = JsonMapper.ToPacketObject<SC_GetTourRankRange>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );

			if( packet != null )
			{
				if( packet.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED )
				{
					// The own-rank row is drawn with isRewardInfo true, so it shows reward icons
					// instead of the challenge sprite; the participant count is needed to match
					// rank-based rewards.
					this.TGDetail_MyInfo.SetInfo( packet.myRank, true, this.targetTourInfo.tour_index, this.targetTourInfo.current_participant );
					this.WrapContent_DetailList.UpdateInfosList(packet.ranks, this.targetTourInfo.tour_index, this.targetTourInfo.current_participant );
				}
				else if( packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR )
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}
				else if( packet.error_info.error_code == Shared.eErrorCode.ERR_NOTEXIST_USERCODE )
				{
					PopupManager.ViewPopup1( Localization.Get("ERR_NOTEXIST_USERCODE"), null, PopupColorType.Blue, false );
					yield break;
				}
				else if( packet.error_info.error_code == Shared.eErrorCode.ERR_DB_ACCESS_EXCEPTION )
				{
					PopupManager.ViewPopup1( Localization.Get("ERR_DB_ACCESS_EXCEPTION"), null, PopupColorType.Blue, false );
					yield break;
				}
				else
				{
					PacketManager.Instance.SendErrorReport( packet.error_info );
					yield break;
				}
			}
			else
			{
				PopupManager.ViewPopup1( Localization.Get( "ERR_NETWORK_FAIL" ), null, PopupColorType.Blue, false );
			}
		}
	}
	
	void SendPKS_GetTourRankRange()
	{
		CS_GetTourRankRange packet = new CS_GetTourRankRange();
		packet.rankType				= Shared.RankType.GLOBAL;
		packet.tourIndex			= this.targetTourInfo.tour_index;
		packet.beginRank			= this.INDEX_INIT_RANK_BEGIN;
		packet.endRank				= this.INDEX_INIT_RANK_END;

		string requestJson = JsonMapper.ToPacketJson( packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );

		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "TOUR/GetTourRankRange.aspx", requestJson, new PacketManager.ResponseFunc(GetTourRankRangeResponseFunc), true, false );
	}
	
	
	public void ShowPopup( Shared.TourLiveInfo liveInfo )
	{
		this.targetTourInfo = liveInfo;
		// A tour index missing from the mode table leaves the title empty instead of showing a
		// key.
		Global_TourMode_Info modeInfo = Global_TourModeTable.GetInfo( this.targetTourInfo.tour_index );
		
		if( modeInfo != null )
		{
			this.Label_TourGameTitle.text = Localization.Get(modeInfo.tour_name);
		}
		else
		{
			this.Label_TourGameTitle.text = string.Empty;
		}
		
		// The request goes out before the popup is activated, so the rows stay as they were until
		// the reply fills them.
		this.SendPKS_GetTourRankRange();
		
		this.gameObject.SetActive( true );
	}
	
	
	public void HidePopup()
	{
		this.gameObject.SetActive( false );
	}
	
	
	
	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON, 0 );
		
		this.HidePopup();
	}
	
	
	public void OnButton_PrizeInfo()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON, 0 );
		
		// The reward popup is found by panel name; if no such panel exists, the click only plays
		// the sound.
		UIPanel panel = PanelManager.GetPanel("Popup_PVPTourGameRewardInfo");
		if( panel != null )
		{
			Popup_PVPTourGameRewardInfo script = panel.GetComponent<Popup_PVPTourGameRewardInfo>();
			script.ShowPopup( this.targetTourInfo );
		}
	}
}
