/*
 * Lists all tournaments each time the popup is shown. RefreshTourGameList sends the request under
 * a transparent loading overlay. The reply handler hides that overlay, updates the shared server
 * time and splits tours into open and closed. It then sorts each group by minimum grade and then
 * theme, and shows the open group first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GARVEDEX;
using LitJson;

public class Popup_TourGameList : MonoBehaviour {

	public UIWrapContent_TourGameList	WrapContent_GameList;
	
	List<Shared.TourLiveInfo>	List_TourLiveInfo = new List<Shared.TourLiveInfo>();


	/// <summary>
	/// The same key is used to show the overlay at send time and to hide it in the reply, so the
	/// two calls pair up.
	/// </summary>
	readonly string	KEY_TRANSPARENT_REFRESH_TOUR_LIST = "tour_list_loading";
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	void RefreshTourGameList()
	{
		LoadingPanelManager.ShowTransparent( KEY_TRANSPARENT_REFRESH_TOUR_LIST );

		CS_GetTourList packet = new CS_GetTourList();
		
		string requestJson = JsonMapper.ToPacketJson( packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "TOUR/GetTourList.aspx", requestJson, new PacketManager.ResponseFunc(GetTourListResponseFunc), false, true );
	}
	
	
	/// <summary>
	/// Comparison for List.Sort: lower grade_range_min first, with theme_code breaking ties; for
	/// example minimums 3 and 5 give a negative result, so the grade-3 tour comes first.
	/// </summary>
	int	SortTourLiveInfosList( Shared.TourLiveInfo info1, Shared.TourLiveInfo info2)
	{
		Shared.Global_TourMode_Info table1 = Shared.Global_TourModeTable.GetInfo( info1.tour_index );
		Shared.Global_TourMode_Info table2 = Shared.Global_TourModeTable.GetInfo( info2.tour_index );

		
		if( table1.grade_range_min.CompareTo( table2.grade_range_min ) == 0 )
		{
			return table1.theme_code.CompareTo( table2.theme_code );
		}
		
		return table1.grade_range_min.CompareTo( table2.grade_range_min );
	}
	
	
	IEnumerator GetTourListResponseFunc( WWW www )
	{
		yield return www;
		
		// Hidden before any error check, so the overlay lifts for every completed request,
		// including a transport error.
		LoadingPanelManager.HideTransparent( this.KEY_TRANSPARENT_REFRESH_TOUR_LIST );
		
		if( www.error == null )
		{
			SC_GetTourList spacket = JsonMapper.ToPacketObject<SC_GetTourList>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
			
			if( spacket != null )
			{
				if( spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR )
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
				}
				else if( spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED )
				{
					// Server time is updated before the split, so open and closed are judged
					// against the time in this reply.
					Time_Handler.ServerTime = spacket.server_time;					
					
					
					if( spacket.tour_list != null )
					{
						List<Shared.TourLiveInfo> openedToursList = new List<Shared.TourLiveInfo>();
						List<Shared.TourLiveInfo> closedToursList = new List<Shared.TourLiveInfo>();
						
						for( int i = 0; i < spacket.tour_list.Count; ++i )
						{
							Shared.TourLiveInfo tmpInfo = spacket.tour_list[i];

							// Both bounds are strict, so a tour exactly at open_time or close_time
							// is counted as closed; is_open must also be positive.
							if( Time_Handler.ServerTime > tmpInfo.open_time &&
								Time_Handler.ServerTime < tmpInfo.close_time &&
								tmpInfo.is_open > 0 )
							{
								openedToursList.Add( tmpInfo );
							}
							else
							{
								closedToursList.Add( tmpInfo );
							}
						}
						
						
						// List.Sort is not stable, so tours with equal grade and theme may change
						// places between refreshes.
						openedToursList.Sort( this.SortTourLiveInfosList );
						closedToursList.Sort( this.SortTourLiveInfosList );
						
						// The list is rebuilt in place, open tours first, and then the same list
						// object is handed to the wrap content.
						this.List_TourLiveInfo.Clear();
						this.List_TourLiveInfo.AddRange( openedToursList );
						this.List_TourLiveInfo.AddRange( closedToursList );
						
						this.WrapContent_GameList.UpdateInfosList( List_TourLiveInfo );
					}				
					else
					{
						// A reply with no tour list clears the display.
						this.List_TourLiveInfo.Clear();
						this.WrapContent_GameList.UpdateInfosList( List_TourLiveInfo );
					}
				}
				else
				{
					// The error code's enum name is used as the localization key, and the error is
					// also reported.
					PopupManager.ViewPopup1( Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
					PacketManager.Instance.SendErrorReport( spacket.error_info );
				}
			}
			else
			{
				PopupManager.ViewPopup1( Localization.Get( "ERR_NETWORK_FAIL" ), null, PopupColorType.Blue, false );
			}	
		}	
	}
	
	
	
	
	
	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON, 0 );
		
		this.HidePopup();
	}
	
	
	public void ShowPopup()
	{
		this.gameObject.SetActive(true);
		
		// The popup is activated first, and the list refreshes when the reply arrives.
		this.RefreshTourGameList();
	}
	
	
	public void HidePopup()
	{
		this.gameObject.SetActive(false);
	}
}
