/*
 * Shows the reward tiers for one tour. The title is formatted with the mode's name, and the list
 * is read from the reward table through the mode's reward_index. Content is rebuilt only when
 * ShowPopup gets a different tour object; passing the same one just makes the popup visible again.
 */
using UnityEngine;
using System.Collections.Generic;
using GARVEDEX;
using Shared;
using LitJson;

public class Popup_PVPTourGameRewardInfo : MonoBehaviour {

	public UILabel					Label_Title;
	public UIWrapContent_TourGameRewardList	WrapContent_RewardList;
	
	public UILabel 					Label_NormalReward;
	public UISprite					Sprite_NormalReward;
	
	public UILabel 					Label_SubReward;
	public UISprite					Sprite_SubReward;




	/// <summary>
	/// Last tour drawn; compared in ShowPopup to skip rebuilding the title and list.
	/// </summary>
	Shared.TourLiveInfo		targetInfo = null;
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	public void ShowPopup( Shared.TourLiveInfo liveInfo )
	{
		// A null tour returns before activation, so the popup does not open.
		if( liveInfo == null ) return;
		
		if( this.targetInfo != liveInfo )
		{
			this.targetInfo = liveInfo;
			
			Shared.Global_TourMode_Info modeInfo = Shared.Global_TourModeTable.GetInfo( liveInfo.tour_index );
			
			this.Label_Title.text = string.Format( Localization.Get("PVP_TOUR_TITLE_POPUP_REWARD_INFO"), Localization.Get(modeInfo.tour_name) );
			
			
			// Every tier sharing the mode's reward_index goes to the wrap content as one list.
			List<Shared.Global_TourRankingReward_Info> list = Shared.Global_TourRankingRewardTable.GetInfosFromRewardIndex( modeInfo.reward_index );
			this.WrapContent_RewardList.UpdateInfosList(list);
		}
		
		this.gameObject.SetActive(true);
		
	}
	
	
	public void HidePopup()
	{
		this.gameObject.SetActive(false);
	}
	
	
	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON, 0 );
		
		this.HidePopup();
	}
}
