/*
 * Fills a challenge-mission HUD panel and a countdown bar from progress data held elsewhere. Each
 * Init method writes the localized header to Text_TargetMission and then calls its Set twin. The
 * Set methods can also be called alone to refresh the score. Every Set method follows the same
 * path: it picks the target, colors the current count with GetColorCode, formats "current /
 * target" into Text_TargetScore and sizes the sliders through SetProgressBar.
 * ChallengeMissionInfo_TimeLimit polls MissionDataCenter every frame, draws the remaining minutes
 * and seconds plus a bar, and calls TimeOver once no time remains.
 */
using UnityEngine;
using Shared;

public class ChallengeMissionInfo_Common : MonoBehaviour
{
	public UILabel Text_TargetMission;

	public UILabel Text_TargetScore;
	public UISlider Slider_Progress;
	/// <summary>
	/// Fills only after the count passes the target; SetProgressBar holds it at zero otherwise.
	/// </summary>
	public UISlider Slider_ProgressOver;

	/// <summary>
	/// The putting format here is a default that InitScorePutting replaces with the localized text.
	/// </summary>
	string strFormatPoint	= "{0} pt";
	string strFormatDistance	= "{0} [m]";
	string strFormatPutting	= "{0} 회";

	public void InitScoreUpper( StageMissionMinUnitProgress mission_progress_min_unit )
	{
		Text_TargetMission.text = string.Format( "{0} / {1}", Localization.Get("CHALLENGE_MISSION_SCORE"), Localization.Get("CHALLENGE_MISSION_TARGET") );

		SetScoreUpper( mission_progress_min_unit );
	}
	public void SetScoreUpper( StageMissionMinUnitProgress mission_progress_min_unit )
	{
		StageMission mission	= mission_progress_min_unit.mission;
		int		target_score	= MissionDataCenter.MissionTargetNum(mission);
		int		cur_score		= mission_progress_min_unit.progressCnt;
		
		string	color_code		= GetColorCode( cur_score, target_score );
		
		// The color tag opens before the current count and "[-]" closes it in NGUI label markup,
		// so only the count is tinted. The target goes through strFormatPoint.
		string	score_text			= string.Format( "{0}{1}[-] / {2}", color_code, cur_score, string.Format( strFormatPoint, target_score ) );
		
		Text_TargetScore.text = score_text;
		
		SetProgressBar( cur_score, target_score );
	}

	public void InitScoreTarget( StageMissionMinUnitProgress mission_progress_min_unit )
	{
		Text_TargetMission.text = string.Format( "{0} / {1}", Localization.Get("CHALLENGE_MISSION_SCORE"), Localization.Get("CHALLENGE_MISSION_TARGET") );

		SetScoreTarget( mission_progress_min_unit );
	}
	public void SetScoreTarget( StageMissionMinUnitProgress mission_progress_min_unit )
	{

		StageMission mission	= mission_progress_min_unit.mission;
		// Unlike SetScoreUpper, the target here is read straight from the mission's arg1 rather
		// than from MissionDataCenter.MissionTargetNum.
		int		target_score	= mission.arg1;
		int		cur_score		= mission_progress_min_unit.progressCnt;
		
		string	color_code		= GetColorCode( cur_score, target_score );
		
		string	score_text			= string.Format( "{0}{1}[-] / {2}", color_code, cur_score, string.Format( strFormatPoint, target_score ) );
		
		Text_TargetScore.text = score_text;
		
		SetProgressBar( cur_score, target_score );
	}
	public void InitScoreDistanceCompare( StageMissionMinUnitProgress mission_progress_min_unit )
	{
		Text_TargetMission.text = string.Format( "{0} / {1}", Localization.Get("CHALLENGE_MISSION_DISTANCE"), Localization.Get("CHALLENGE_MISSION_VS") );

		SetScoreDistanceCompare( mission_progress_min_unit );
	}
	public void SetScoreDistanceCompare( StageMissionMinUnitProgress mission_progress_min_unit )
	{
		
		StageMission mission	= mission_progress_min_unit.mission;
		int		target_score	= mission.arg1;
		int		cur_score		= mission_progress_min_unit.progressCnt;
		
		string	color_code		= GetColorCode( cur_score, target_score );
		
		string	score_text			= string.Format( "{0}{1}[-] / {2}", color_code, cur_score, string.Format( strFormatDistance, target_score ) );
		
		Text_TargetScore.text = score_text;
		
		SetProgressBar( cur_score, target_score );
	}
	public void InitScorePutting( StageMissionMinUnitProgress mission_progress_min_unit )
	{
		strFormatPutting	= Localization.Get("CHALLENGE_MISSION_PUTTING_FORMAT");
		Text_TargetMission.text = string.Format( "{0} / {1}", Localization.Get("CHALLENGE_MISSION_SUCCESS"), Localization.Get("CHALLENGE_MISSION_TARGET") );

		SetScorePutting( mission_progress_min_unit );
	}
	public void SetScorePutting( StageMissionMinUnitProgress mission_progress_min_unit )
	{
		StageMission mission	= mission_progress_min_unit.mission;
		int		target_score	= MissionDataCenter.MissionTargetNum(mission);
		int		cur_score		= mission_progress_min_unit.progressCnt;
		
		string	color_code		= GetColorCode( cur_score, target_score );
		
		string	score_text			= string.Format( "{0}{1}[-] / {2}", color_code, cur_score, string.Format( strFormatPutting, target_score ) );
		
		Text_TargetScore.text = score_text;
		
		SetProgressBar( cur_score, target_score );
	}
	string GetColorCode( int curProgress, int targetProgress )
	{
		// Uses one color below the target and another once the target is met or exceeded.
		if ( targetProgress > curProgress )
		{
			return "[F2EF10]";
		}
		// Equality counts as met, so a count of 100 against a target of 100 already gets this
		// second color.
		return "[FF8F00]";
	}
	void SetProgressBar( int curProgress, int targetProgress )
	{
		// 割る数が0の場合バグが発生するので
		if(targetProgress == 0) {
			// Both bars are emptied rather than left at their previous values.
			Slider_Progress.value = 0.0f;
			Slider_ProgressOver.value = 0.0f;
			return;
		}
		// The cast comes before the division, so 50 of 200 gives 0.25 instead of the integer
		// result 0.
		Slider_Progress.value = (float)curProgress / targetProgress;
		if ( curProgress > targetProgress )
		{
			//17パーセント以上だと上限に達している
			float	progress	= (curProgress - targetProgress) / (targetProgress*0.17f);
			// With a count of 117 and a target of 100, 17 / (100 × 0.17 = 17) gives 1.0. A count
			// of 108 gives 8 / 17, about 0.47.
			Slider_ProgressOver.value = progress;
		}
		else
		{
			Slider_ProgressOver.value = 0.0f;
		}
	}
	public void Show()
	{
		gameObject.SetActive(true);
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
public class ChallengeMissionInfo_TimeLimit : MonoBehaviour
{
	public UILabel Text_TimeLimit;
	
	public UISlider Slider_RemainTime;
	public UISprite Sprite_RemainTimeBar;

	System.TimeSpan limitTime = new System.TimeSpan();

	void Update()
	{
		// Runs every frame while the object is active; Hide stops it, because an inactive
		// GameObject gets no Update calls.
		UpdateTimeLimit();
	}
	public void UpdateTimeLimit()
	{
		// While time is stopped, neither the label nor the bar changes, so both keep the values
		// from the last frame that ran.
		if ( MissionDataCenter.isTimeStop )
		{
			return;
		}
		// Remaining ticks are in 100 ns units, so a TimeSpan is built straight from them.
		System.TimeSpan	remain_time	= new System.TimeSpan( MissionDataCenter.GetRemainTick() );

		if ( remain_time.TotalSeconds > 0.0 )
		{
			// Minutes are shown without hours, so a remaining time of one hour or more wraps
			// around.
			Text_TimeLimit.text = string.Format( "{0:D2}:{1:D2}", remain_time.Minutes, remain_time.Seconds );
		}
		else
		{
			// Once time runs out, TimeOver is called on every Update until isTimeStop is set.
			MissionDataCenter.TimeOver();
			Text_TimeLimit.text = string.Format( "[FF0000]{0:D2}:{1:D2}[-]", 0, 0 );
		}
		SetProgressBar();
	}
	void SetProgressBar()
	{
		// This is the fraction of the limit still left. For example, 180,000,000 of 600,000,000
		// ticks gives 0.3, which gets the second sprite because the test below is strictly
		// greater.
		Slider_RemainTime.value	= (float)MissionDataCenter.GetRemainTick() / MissionDataCenter.GetLimitTick();

		// The bar switches sprite once 30% or less of the time remains.
		if ( Slider_RemainTime.value > 0.3f )
		{
			Sprite_RemainTimeBar.spriteName	= "gage08";
		}
		else
		{
			Sprite_RemainTimeBar.spriteName	= "gage06";
		}
	}
    
	public void SetTimeLimit( int limit_second, bool is_update )
	{
		if ( is_update )
		{
			// Converts seconds to 100 ns ticks, e.g. 60 s becomes 600,000,000.
			MissionDataCenter.SetLimitTick( limit_second*10000000L );
		}
		else
		{
			// Without a new limit, the existing one is kept and CheckTime is called instead.
			MissionDataCenter.CheckTime();
		}
		// In both cases the label and bar are redrawn at once instead of waiting for the next
		// Update.
		UpdateTimeLimit();
	}
    
	public void Show()
	{
		gameObject.SetActive(true);
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
