/*
 * Draws one row of a tour ranking, used both for the player's own row and for rows in the wrap
 * list. SetInfo fills the rank, nickname, grade, flag and scores. It then shows either the reward
 * icons matched to the rank or the challenge sprite. Start finds the parent list, and a click
 * marks the row selected and tells that parent.
 */
using UnityEngine;
using GARVEDEX;
using System.Collections.Generic;
using Shared;

public class Slot_TourGameDetail : MonoBehaviour {

	public UISprite 		Sprite_Background;
	public UISprite 		Sprite_RankingGrade;
	public UILabel 			Label_RankingNum;

	public UISprite 		Sprite_UserInfo_Grade;
	public UISprite 		Sprite_UserInfo_Flag;
	public UILabel 			Label_UserInfo_Nickname;
	public UILabel 			Label_UserInfo_Grade;

	public UILabel 			Label_ShotScore;
	public UILabel 			Label_GameScore;

	public UISprite 		Sprite_Challenges;

	public UISprite 		Sprite_Revenge;

	public GameObject		GameObject_RewardType; //보상 리스트
	public UISprite 		Sprite_RewardType_Left;
	public UILabel 			Label_RewardCount_Left;	
	public UISprite 		Sprite_RewardType_Right;
	public UILabel 			Label_RewardCount_Right;
	
	/// <summary>
	/// The last data passed to SetInfo, returned unchanged by GetRankData.
	/// </summary>
	Shared.Global_TourRankData		m_data;
	UIWrapContent_TourGameDetailList m_parent;

	/// <summary>
	/// Participant count from SetInfo, used to match rewards that depend on tour size.
	/// </summary>
	int m_tour_participants;

	// Use this for initialization
	void Start () 
	{
		// The parent is set only when the direct transform parent carries the list component;
		// otherwise clicks only change this row's background.
		GameObject wrap = this.transform.parent.gameObject;
    	if (wrap != null)
		{
			var script = wrap.GetComponent<UIWrapContent_TourGameDetailList>();
			if (script != null)
			{
				m_parent = script;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public Shared.Global_TourRankData GetRankData()
	{
		return m_data;
	}
	
	public void SetInfo( Shared.Global_TourRankData data, bool isRewardInfo, int tourIndex = -1, int tourParticipants = 0)
	{
		m_data = data;
		m_tour_participants = tourParticipants;
		
		// 0 : 순위 없음, 1 ~ 4 : 트로피 이미지 표시
		if (m_data.rank > 0 && m_data.rank < 5)
		{
			Sprite_RankingGrade.gameObject.SetActive(true);
			// D2 pads the rank to two digits, so rank 3 uses icon_rank_03.
			Sprite_RankingGrade.spriteName = string.Format("icon_rank_{0:D2}", m_data.rank);

			Label_RankingNum.gameObject.SetActive(false);
		}				
		else
		{
			Sprite_RankingGrade.gameObject.SetActive(false);
			Label_RankingNum.gameObject.SetActive(true);
			// Ranks of zero or less both show the unranked text.
			if (m_data.rank > 0)
			{
				// N0 adds group separators, so 12345 shows as 12,345 in cultures that use commas.
				Label_RankingNum.text = string.Format("{0:N0}",m_data.rank) ;
			}
			else
			{
				Label_RankingNum.text = Localization.Get("PVP_TOUR_TITLE_UNRANKED");
			}
		}
		
		Label_UserInfo_Nickname.text = data.nick_name;
		
		if( data.prize_rank != null )
		{
			Label_UserInfo_Grade.gameObject.SetActive(true);
			
			// The grade icon and text come from prize_rank.rankValue; the code does not use the
			// tour score for them.
			GradeRangeItem gradeItem = BattleGradeRange.GetGradeByPrizeMoney( data.prize_rank.rankValue );
			Sprite_UserInfo_Grade.spriteName = CommonDataCenter.GetGradeIconNameByCode( gradeItem.gradeCode );
			Label_UserInfo_Grade.text = string.Format( "{0} {1}",Localization.Get( gradeItem.gradeName ), gradeItem.gradeLevel );
		}
		else
		{
			// Without prize rank data, the grade text is hidden and a fixed icon is used.
			Label_UserInfo_Grade.gameObject.SetActive(false);
			Sprite_UserInfo_Grade.spriteName = "level_icon_06";
		}
		
		// The country code is lowercased before lookup; an unmatched code leaves the flag sprite
		// as it was.
		Shared.Global_CountryInfo countryInfo = ThreadSafeSingleton<Shared.Global_CountryInfoTable>.Instance.GetInfo(data.country_code.ToLower());
		
		if( countryInfo != null )
		{
			Sprite_UserInfo_Flag.spriteName = countryInfo.countryRes;
		}
		

		// Scores show only when rank_score is positive; otherwise both labels show a dash.
		if( data.rank_score > 0 )
		{
			if( data.shot_score > 0 )
			{
				// A positive shot score gets a plus sign, so 5 shows as +5, while -3 and 0 print
				// as they are.
				Label_ShotScore.text = string.Format("+{0}", data.shot_score);
			}
			else
			{
				Label_ShotScore.text = data.shot_score.ToString();
			}
			
			Label_GameScore.text = string.Format("{0:N0}",data.game_score);
		}
		else
		{
			Label_ShotScore.text = "-";
			Label_GameScore.text = "-";
		}
		
		
		if( isRewardInfo )
		{
			Sprite_Challenges.gameObject.SetActive( false );
			
			Sprite_Revenge.gameObject.SetActive( false );
			
			Shared.Global_TourMode_Info modeInfo = Shared.Global_TourModeTable.GetInfo( tourIndex );
			
			// Rewards are matched from the mode, the row's rank and the participant count.
			List<Shared.Global_TourRankingReward_Info> rewardsList = NSUtils.GetMatchedRankRewardsList( modeInfo, data.rank, this.m_tour_participants );
			Shared.Global_TourRankingReward_Info mainReward = null;
			Shared.Global_TourRankingReward_Info subReward = null;
			
			// No match leaves both rewards null, so the whole reward group is hidden below; any
			// entries after the second are ignored.
			if( rewardsList.Count == 0 )
			{
			}
			else if( rewardsList.Count == 1 )
			{
				mainReward = rewardsList[0];
			}
			else
			{
				//0 Can exist only one main reward(NORMAL). 1 Can exist only one sub reward(PVP). 2 Can exist both rewards at same time.
				mainReward = rewardsList[0];
				subReward = rewardsList[1];
			}
			
			
			if( mainReward == null )
			{
				// Without a main reward the entire group is hidden, including the right-hand sub
				// reward.
				this.GameObject_RewardType.SetActive(false);
			}
			else
			{
				this.GameObject_RewardType.SetActive(true);
				this.Sprite_RewardType_Left.spriteName = NSUtils.GetSpriteName_TypeIconSmall( mainReward.reward_item_index );
				// The sprite is resized to its new image's native size after the sprite name
				// changes.
				this.Sprite_RewardType_Left.MakePixelPerfect();
				this.Label_RewardCount_Left.text = string.Format("X {0:N0}",mainReward.reward_item_qty);
				
				if( subReward == null )
				{
					this.Sprite_RewardType_Right.gameObject.SetActive( false );
					this.Label_RewardCount_Right.gameObject.SetActive( false );
				}
				else
				{
					this.Sprite_RewardType_Right.spriteName = NSUtils.GetSpriteName_TypeIconSmall( subReward.reward_item_index );
					this.Sprite_RewardType_Right.MakePixelPerfect();
					this.Label_RewardCount_Right.text = string.Format("X {0:N0}",subReward.reward_item_qty);
					
					this.Sprite_RewardType_Right.gameObject.SetActive( true );
					this.Label_RewardCount_Right.gameObject.SetActive( true );
				}
			}
		}
		else
		{
			// Non-reward rows hide rewards and show the challenge sprite; the revenge sprite is
			// hidden in both branches.
			this.GameObject_RewardType.SetActive(false);
			
			this.Sprite_Challenges.gameObject.SetActive( true );
			
			this.Sprite_Revenge.gameObject.SetActive( false );
		}
	}

	public void OnClick_Slot()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON, 0 );
		
		// The row marks itself selected before notifying the parent.
		this.SetStatus( true );
		
		if( m_parent )
		{
			m_parent.SelectedSlot( this );
		}
	}
	
	public void SetStatus(bool isSelected)
	{

		if (isSelected)
		{
			this.Sprite_Background.spriteName = "npvp_20";
		}
		else
		{
			this.Sprite_Background.spriteName = "npvp_19";
		}
			
	}

}
