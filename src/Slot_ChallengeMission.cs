/*
 * Shows a step's essential mission and its reward. SetMission looks the step up in the stage
 * table, and SetReward draws the reward icon and formats its text.
 */
using UnityEngine;

public class Slot_ChallengeMission : MonoBehaviour 
{
	public UILabel Text_MissionDesc;
	public UISprite Sprite_RewardIcon;
	public UILabel Text_RewardNum;


	public void SetMission(int step_index)
	{
		Shared.StageStepInfo stepInfo = Shared.Global_StageTable.Instance.GetStepInfo(step_index);
		if (stepInfo == null)
		{
			return;
		}

		// If several missions are essential, the last one wins; with none, or with an unknown
		// step, the labels keep their old text.
		for (int i = 0; i < stepInfo.mission.Count; i++) 
		{
			Shared.StageMissionInfo missionInfo = stepInfo.mission[i];
			if (missionInfo.is_Essential == true)
			{				
				Text_MissionDesc.text = Localization.Get(missionInfo.desc);

				SetReward(missionInfo.itemIndex, missionInfo.itemQty);
			}
		}
	}

	private void SetReward(int reward_index, int reward_qty)
	{
		Sprite_RewardIcon.spriteName = NSUtils.GetSpriteName_TypeIconBig(reward_index);
		Sprite_RewardIcon.MakePixelPerfect();
		// The icon is sized to its sprite, then scaled to 65 %.
		Sprite_RewardIcon.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
		Shared.ItemInfo itemInfo = Shared.Global_ItemTable.GetItemInfo(reward_index);

		// Buff, cash, gold and play-token rewards show the amount plainly, such as "name 100";
		// other items show "name X 3".
		switch (reward_index) 
		{
			case (int)Shared.eGlobal_ItemType.BUFF:
			case (int)Shared.eGlobal_ItemType.CASH:
			case (int)Shared.eGlobal_ItemType.GOLD:
			case (int)Shared.eGlobal_ItemType.PLAY_TOKEN:
				Text_RewardNum.text = string.Format("{0}[FFF000] {1}[-]", Localization.Get(itemInfo.item_name), reward_qty);
				break;

			default:
				Text_RewardNum.text = string.Format("{0} [FFF000]X {1}[-]", Localization.Get(itemInfo.item_name), reward_qty);
				break;
		}
	}
}
