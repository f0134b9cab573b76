/*
 * Fills one mission slot from a StageMissionInfo: the localized description, reward icon and
 * count, then a state. SetMissionSlot folds the essential, clear and effect flags into one
 * eMissionSlotState, and SetMissionState unfolds that state into flag and effect visibility, so a
 * state can also be applied on its own.
 */
using UnityEngine;
using Shared;

/// <summary>
/// One mission slot of Panel_SelectStep: mission text, reward and the clear flags. The look of
/// each state (challenge, complete, essential, empty) is set by SetMissionState.
/// </summary>
public class MissionSlot : MonoBehaviour
{
	public GameObject Content;
	public UISprite Sprite_Background;
	public UISprite Sprite_RewardSlot;
	public UISprite Sprite_Flag;
	public UISprite Sprite_Flag2;
	public UISprite Sprite_RewardIcon;
	public UILabel Text_RewardNum;
	public UILabel Text_MissionDesc;
	public GameObject MissionClear_EF;

	protected StageMissionInfo m_mission_info;

	public virtual void SetMissionSlot(StageMissionInfo mission_info, bool isClear, bool isEffect)
	{
		m_mission_info = mission_info;

		if (Text_MissionDesc != null)
			Text_MissionDesc.text = Localization.Get(mission_info.desc);
		SetReward(mission_info.itemIndex, mission_info.itemQty);

		// isEffect matters only when the mission is cleared; an uncleared mission is ESSENTIAL or
		// CHALLENGE whatever it says.
		if (mission_info.is_Essential)
			SetMissionState(isClear ? (isEffect ? eMissionSlotState.ESSENTIAL_COMPLETE_EF : eMissionSlotState.ESSENTIAL_COMPLETE) : eMissionSlotState.ESSENTIAL);
		else
			SetMissionState(isClear ? (isEffect ? eMissionSlotState.COMPLETE_EF : eMissionSlotState.COMPLETE) : eMissionSlotState.CHALLENGE);
	}

	public virtual void SetMissionState(eMissionSlotState state)
	{
		// Clear and effect are derived from the state alone, so here essential and normal slots
		// differ only by which enum value they carry.
		bool isClear = state == eMissionSlotState.COMPLETE || state == eMissionSlotState.COMPLETE_EF
			|| state == eMissionSlotState.ESSENTIAL_COMPLETE || state == eMissionSlotState.ESSENTIAL_COMPLETE_EF;
		bool isEffect = state == eMissionSlotState.COMPLETE_EF || state == eMissionSlotState.ESSENTIAL_COMPLETE_EF;

		if (Content != null)
			Content.SetActive(state != eMissionSlotState.EMPTY);
		if (Sprite_Flag != null)
			Sprite_Flag.enabled = isClear;
		if (Sprite_Flag2 != null)
			Sprite_Flag2.enabled = isClear && !isEffect;
		if (MissionClear_EF != null)
			MissionClear_EF.SetActive(isEffect);
	}

	void SetReward(int rewardIndex, int rewardNum)
	{
		if (Sprite_RewardIcon != null)
			Sprite_RewardIcon.spriteName = NSUtils.GetSpriteName_TypeIconBig(rewardIndex);
		if (Text_RewardNum != null)
			Text_RewardNum.text = string.Format("X {0}", rewardNum);
	}
}
