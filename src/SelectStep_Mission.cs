/*
 * Fills a step's mission panel. Essential missions go to the main slot with their reward, and the
 * other missions go in order onto numbered buttons. Each mission's clear state comes from the
 * saved step progress, and the clear effect plays only the first time a cleared mission is shown,
 * tracked by a stored per-mission flag. The data is saved after the flags may have changed.
 */
using UnityEngine;
using System.Collections.Generic;

using Shared;

public class SelectStep_Mission : MonoBehaviour
{
	public UILabel Text_MainMissionDesc;
	public UILabel Text_MainReward;
	public UISprite Sprite_MainRewardIcon;
	public UISprite Sprite_MainClear;
	public GameObject MainClear_EF;

	public UILabel Text_SubMissionDesc;
	public Btn_Mission[] Btns_Mission;

	public QualityButtonGroup ButtonGroup;

	int m_step_idx;
//─────────────────────────────────────────────────────────────

	public void SetMissionGroup ( StageStepInfo step_info )
	{
		m_step_idx = step_info.index;

		List<StageMissionInfo> list_selectedMission = new List<StageMissionInfo>();

		for ( int i=0; i<step_info.mission.Count; i++ )
		{	
			StageMissionInfo mission_info = step_info.mission [i];

			if ( mission_info.is_Essential )
			{
				// Each essential mission adds a fresh Btn_Mission component wired to the main
				// slot's clear sprite and effect; with several, the main text ends up showing the
				// last one.
				Btn_Mission newBtn = this.gameObject.AddComponent< Btn_Mission > ();
				newBtn.Sprite_Clear = Sprite_MainClear;
				newBtn.Clear_EF = MainClear_EF;

				SetRequiredMission ( mission_info );
				SetMissionClear ( mission_info, newBtn );
			}
			else
			{
				list_selectedMission.Add ( mission_info );
			}
		}

		SetSelectedMissions ( list_selectedMission );

		// Saves the first-seen effect flags that SetMissionClear may have written.
		DataManager.Save ();
	}

	void SetRequiredMission ( StageMissionInfo mission_info )
	{
		ItemInfo itemInfo = Global_ItemTable.GetItemInfo ( mission_info.itemIndex );

		Text_MainMissionDesc.text = Localization.Get ( mission_info.desc );
		eGlobal_ItemType type = (eGlobal_ItemType)itemInfo.item_type_cd;
		switch ( type )
		{
		case eGlobal_ItemType.CASH:
		case eGlobal_ItemType.GOLD:
		case eGlobal_ItemType.PLAY_TOKEN:
		case eGlobal_ItemType.ENCHANT_STONE:
			// Currency-like rewards show a quantity, e.g. "name X 100"; other items show only
			// their name.
			Text_MainReward.text = string.Format ( "{0} X {1}", Localization.Get ( itemInfo.item_name ), mission_info.itemQty );
			break;
		default:
			Text_MainReward.text =  Localization.Get ( itemInfo.item_name );
			break;
		}
		Sprite_MainRewardIcon.spriteName = NSUtils.GetSpriteName_TypeIconBig ( mission_info.itemIndex );
		Sprite_MainRewardIcon.MakePixelPerfect ();
		Sprite_MainRewardIcon.transform.localScale = new Vector3 ( 0.55F, 0.55F, 1.0F );
	}

	void SetSelectedMissions ( List<StageMissionInfo > list_selectedMission )
	{
		for ( int i=0; i<Btns_Mission.Length; i++ )
		{
			// Missions beyond the button count are dropped; unused buttons are emptied.
			if ( i < list_selectedMission.Count )
			{
				// Button numbers start at 1.
				Btns_Mission [i].SetButtonNum ( i+1 );
				Btns_Mission [i].SetMission ( list_selectedMission [i] );				
				SetMissionClear ( list_selectedMission [i], Btns_Mission [i] );
			}
			else
			{
				Btns_Mission [i].SetEmpty ();
			}
		}

		DataManager.Save ();

		if ( list_selectedMission.Count > 0 )
			ButtonGroup.SetButton ( 0 );
		else
			Text_SubMissionDesc.text = string.Empty;
	}

	public void SetSelectedMission ( StageMissionInfo mission_info )
	{			
		Text_SubMissionDesc.text = Localization.Get ( mission_info.desc );
	}

	void SetMissionClear ( StageMissionInfo mission_info, Btn_Mission Btn_Mission )
	{
		Global_StageStep step_info = CommonDataCenter.m_GlobalStageModeData.get_step_info ( m_step_idx );

		// Without saved progress for the step, every mission shows as not cleared; this check also
		// keeps GetMissionClearInfo from reaching null data.
		if ( step_info == null || step_info.missions == null )
		{
			Btn_Mission.SetClear ( false, false );
			return;
		}
		
		Global_StageMission globalMissionInfo = GetMissionClearInfo ( mission_info.index );
		
		if ( globalMissionInfo != null && globalMissionInfo.isClear )
		{
			// The first time a cleared mission is shown, the flag goes from 0 to 1 and the effect
			// plays; later displays show it cleared without the effect.
			if ( 0 == DataManager.GetData_Byte ( "MissionEF_" + globalMissionInfo.id.ToString (), 0 ) )
			{
				DataManager.PutData_Byte ( "MissionEF_" + globalMissionInfo.id.ToString (), 1 );
				Btn_Mission.SetClear ( true, true );
			}
			else
			{
				Btn_Mission.SetClear ( true, false );
			}
		}
		else
		{
			Btn_Mission.SetClear ( false, false );
		}
	}

	Global_StageMission GetMissionClearInfo ( int mission_index )
	{
		Global_StageStep step_info = CommonDataCenter.m_GlobalStageModeData.get_step_info ( m_step_idx );

		// Assumes the step and its mission list exist, which SetMissionClear checks before
		// calling; missions are matched by id with a linear search, and null means no saved
		// record.
		for ( int i=0; i<step_info.missions.Count; i++ )
		{
			Global_StageMission missionInfo = step_info.missions [i];
			if ( missionInfo.id == mission_index )
			{
				return missionInfo;
			}
		}

		return null;
	}
}
