/*
 * Extends MissionSlot with a progress slider and progress text. SetMissionSlot runs the base setup
 * and then fills progress from MissionDataCenter. SetMissionState applies its own background,
 * reward-slot sprite, flag and effect choices for each slot state.
 */
using UnityEngine;
using Shared;

public class MissionSlotDetail : MissionSlot
{
	public UISlider	Slider_Progress;
	public UILabel	Text_Progress;

	public override void SetMissionSlot( StageMissionInfo mission_info, bool isClear, bool isEffect )
	{
		base.SetMissionSlot( mission_info, isClear, isEffect );

		SetProgress(mission_info);
	}
	
	public override void SetMissionState( eMissionSlotState state )
	{
		// The clear effect is hidden first, so only the two _EF states end with it visible.
		if (MissionClear_EF != null)
		{
			MissionClear_EF.SetActive(false);
		}
		
		switch (state)
		{
		case eMissionSlotState.CHALLENGE :
			Sprite_Background.spriteName = "box_11";
			Sprite_RewardSlot.spriteName = "box_12";
			Sprite_Flag.enabled = false;
			Sprite_Flag2.enabled = false;
			Content.SetActive(true);
			break;
			
		// COMPLETE and COMPLETE_EF share their sprites; the plain state shows Sprite_Flag2, while
		// the _EF state hides it and shows the clear effect instead. The ESSENTIAL states below
		// follow the same pattern.
		case eMissionSlotState.COMPLETE :
			Sprite_Background.spriteName = "box_10";
			Sprite_RewardSlot.spriteName = "box_10_1";
			Sprite_Flag.enabled = true;
			Content.SetActive(true);
			Sprite_Flag2.enabled = true;
			break;
			
		case eMissionSlotState.COMPLETE_EF :
			Sprite_Background.spriteName = "box_10";
			Sprite_RewardSlot.spriteName = "box_10_1";
			Sprite_Flag.enabled = true;
			Content.SetActive(true);
			Sprite_Flag2.enabled = false;
			if (MissionClear_EF != null)
			{
				MissionClear_EF.SetActive(true);
			}
			break;
			
		case eMissionSlotState.ESSENTIAL:
			Sprite_Background.spriteName = "bt_02";
			Sprite_RewardSlot.spriteName = "box_25";
			Sprite_Flag.enabled = false;
			Sprite_Flag2.enabled = false;
			Content.SetActive(true);
			break;
			
		case eMissionSlotState.ESSENTIAL_COMPLETE:
			Sprite_Background.spriteName = "bt_02";
			Sprite_RewardSlot.spriteName = "box_25";
			Sprite_Flag.enabled = true;
			Content.SetActive(true);
			Sprite_Flag2.enabled = true;
			break;
			
		case eMissionSlotState.ESSENTIAL_COMPLETE_EF:
			Sprite_Background.spriteName = "bt_02";
			Sprite_RewardSlot.spriteName = "box_25";
			Sprite_Flag.enabled = true;
			Content.SetActive(true);
			Sprite_Flag2.enabled = false;
			if (MissionClear_EF != null)
			{
				MissionClear_EF.SetActive(true);
			}
			break;

		// EMPTY hides Content and leaves Sprite_RewardSlot with its previous sprite name. A state
		// not listed here only gets the effect hidden.
		case eMissionSlotState.EMPTY :
			Sprite_Background.spriteName = "box_07";
			Sprite_Flag.enabled = false;
			Sprite_Flag2.enabled = false;
			Content.SetActive(false);
			break;
		}
	}

	public void SetProgress( StageMissionInfo mission_info )
	{
		// Both values come from MissionDataCenter for the same mission info, so the slider and
		// text show the same progress.
		Slider_Progress.value = MissionDataCenter.GetMissionProgressPercent( mission_info );
		Text_Progress.text = MissionDataCenter.GetMissionProgressString( mission_info );
	}
}
