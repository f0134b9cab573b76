/*
 * Shows how many missions of one licence the player has cleared, as a fill bar and a whole
 * percent, and offers the all-clear reward. SetAllClearInfo sums table missions and the player's
 * matching cleared missions over every step. It then enables the reward button only when all
 * missions are cleared and the reward has not been received.
 */
using UnityEngine;

public class Slot_AllClear : MonoBehaviour 
{
	public UISprite Slider_Star;
	public UILabel Text_ClearPercent;
	public GameObject Clear_EF;

	public UISprite Sprite_Reward;
	public UILabel Text_RewardNum;

	public UIButton Button_AllClear;
	private bool m_isAllClear;

	public void SetAllClearInfo(int license_index)
	{
		Shared.StageLicenceInfo licenseInfo = Shared.Global_StageTable.Instance.GetLicenceInfo(license_index);

		int total_mission = 0;
		int clear_mission = 0;
		foreach (Shared.StageStepInfo step_info in licenseInfo.step.Values)
		{
			total_mission += step_info.mission.Count;
			clear_mission += CountClearMission(step_info);
		}

		// Example: 3 of 8 missions cleared gives a fill of 0.375 and shows 37 %, because the
		// percent is truncated.
		Slider_Star.fillAmount = clear_mission / (float)total_mission;

		int clearPercent = (int)((clear_mission / (float)total_mission) * 100.0f);
		Text_ClearPercent.text = string.Format("{0:D} %", clearPercent);

		if (clear_mission >= total_mission)
		{
			m_isAllClear = true;
		}
		else 
		{
			m_isAllClear = false;
		}

		Shared.Global_StageLicence licenseData = CommonDataCenter.m_GlobalStageModeData.get_license_info(license_index);
		SetButton(m_isAllClear && licenseData.isReceiveAllClearReward == false);
		Clear_EF.SetActive(m_isAllClear);

		// The female reward item is used only when it is set and the character is the default
		// girl.
		if (licenseInfo.clearRewardItemIndexFemale != 0 && CommonDataCenter.m_characterCustomize.char_cd == Shared.CharacterCode.DEFAULT_GIRL)
		{
			SetReward(licenseInfo.clearRewardItemIndexFemale, licenseInfo.clearRewardItemQty);
		}
		else 
		{
			SetReward(licenseInfo.clearRewardItemIndex, licenseInfo.clearRewardItemQty);
		}
	}

	public void SetButton(bool isActive)
	{
		// An active button uses bt_02 and is enabled; otherwise it uses bt_04 and is disabled.
		if (isActive)
		{
			Button_AllClear.normalSprite = "bt_02";
		}
		else 
		{
			Button_AllClear.normalSprite = "bt_04";
		}

		Button_AllClear.enabled = isActive;
	}

	public void ShowClearEffect()
	{
		// Deactivates first, so the effect object is re-enabled even when it is already showing.
		Clear_EF.SetActive(false);
		Clear_EF.SetActive(true);
	}

	/// <summary>
	/// Counts table missions whose index matches a cleared mission in the player's record for this
	/// step. A step with no player record counts as zero.
	/// </summary>
	private int CountClearMission(Shared.StageStepInfo step_info)
	{
		int clear_mission = 0;
		for (int i = 0; i < step_info.mission.Count; i++) 
		{
			Shared.Global_StageStep myStepInfo = CommonDataCenter.m_GlobalStageModeData.get_step_info(step_info.index);
			if (myStepInfo != null)
			{
				Shared.Global_StageMission mission = myStepInfo.missions.Find(x => x.id == step_info.mission[i].index);
				if (mission != null)
				{
					if (mission.isClear)
					{
						clear_mission++;
					}
				}
			}
		}

		return clear_mission;
	}

	private void SetReward(int reward_index, int rewardNum)
	{
		Sprite_Reward.spriteName = NSUtils.GetSpriteName_TypeIconSmall(reward_index);
		Sprite_Reward.MakePixelPerfect();
		Text_RewardNum.text = string.Format("X {0}", rewardNum);
	}

	public bool isAllClear()
	{
		return m_isAllClear;
	}
}
