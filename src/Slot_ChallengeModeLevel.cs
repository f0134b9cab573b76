/*
 * A difficulty button on the level panel. It shows the level's sprite and name, plus an event icon
 * when stage-clear events exist for its step, and when pressed makes the parent panel show that
 * level.
 */
using UnityEngine;

public class Slot_ChallengeModeLevel : Btn_Base 
{
	public Panel_ChallengeModeLevel m_parent;

	public UISprite Sprite_Level;
	public UILabel Text_Level;
	public UISprite Sprite_Event;
	public UIButton Button;
	public GameObject Level_EF;

	private Shared.ChallengeLevelInfo m_level_info;

	/// <summary>
	/// Selection shows as the bt_01 sprite plus the level effect; deselection restores bt_02 and
	/// hides the effect.
	/// </summary>
	public override void SelectButton()
	{
		Button.normalSprite = "bt_01";
		Level_EF.SetActive(true);
	}

	public override void DeselectButton()
	{
		Button.normalSprite = "bt_02";
		Level_EF.SetActive(false);
	}

	public void SetLevelSlot(Shared.ChallengeLevelInfo level_info, bool isOpen)
	{
		m_level_info = level_info;

		SetLevel(level_info.level);
		SetOpen(isOpen);
		SetEventIcon(level_info.index);
	}

	private void SetLevel(byte level)
	{
		// Only levels 1 to 3 are mapped; any other value leaves the previous sprite and text.
		switch (level) 
		{
			case 1:
				Sprite_Level.spriteName = "cm_05";
				Text_Level.text = Localization.Get("CHALLENGE_LEVEL_EASY");
				break;

			case 2:
				Sprite_Level.spriteName = "cm_06";
				Text_Level.text = Localization.Get("CHALLENGE_LEVEL_NORMAL");
				break;

			case 3:
				Sprite_Level.spriteName = "cm_07";
				Text_Level.text = Localization.Get("CHALLENGE_LEVEL_HARD");
				break;
		}
	}

	private void SetOpen(bool isOpen)
	{
		// A closed slot is grayed out and its button disabled.
		if (isOpen)
		{
			Sprite_Level.color = Color.white;
			Button.enabled = true;
		}
		else 
		{
			Sprite_Level.color = Color.gray;
			Button.enabled = false;
		}
	}

	private void SetEventIcon(int step_index)
	{
		System.Collections.Generic.List<Shared.EventInfoStageClear> stageClearEvent = CommonDataCenter.FindStageEventByStepIndex(step_index);
		bool showEventIcon = false;
		if (stageClearEvent.Count > 0)
		{
			showEventIcon = true;
		}
		
		Sprite_Event.enabled = showEventIcon;
	}

	public void OnBtn_Level()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Passes the level stored by SetLevelSlot, so that must have run first.
		m_parent.SetChallengeInfo(m_level_info);
	}
}
