/*
 * Fills the challenge title area: a difficulty icon, a title colored by difficulty, and the
 * level's name. The int overload finds the level from a step index and uses black text, while
 * Panel_ChallengeModeLevel passes a level directly and asks for white text.
 */
using UnityEngine;

public class Slot_ChallengeTitle : MonoBehaviour 
{
	public UILabel Text_ChallengeTitle;
	public UISprite Sprite_ChallengeIcon;
	public UILabel Text_ChallengeLevelTitle;


	public void SetTitle(int step_idx)
	{
		// The licence digit of the step index selects the challenge, and its level with the same
		// index supplies the name and difficulty. If no level matches, the labels stay unchanged.
		int licence_code = Shared.GlobalStageModeData.transfer_gameidx(step_idx, Shared.GlobalStageModeData.StageGameDigit.LICENSE);

		Shared.ChallengeInfo challenge_info = Shared.Global_ChallengeTable.Instance.GetChallengeInfo(licence_code);
		Shared.ChallengeLevelInfo level_info = challenge_info.levelInfos.Find(x => x.index == step_idx);
		
		if (level_info != null)
		{
			SetTitle(level_info);
			SetChallengeLevel(level_info.level, false);
		}
	}

	public void SetTitle(Shared.ChallengeLevelInfo level_info)
	{
		Text_ChallengeLevelTitle.text = Localization.Get(level_info.name);
	}

	public void SetChallengeLevel(byte level, bool isWhite)
	{
		// Example: level 2 with isWhite true gives "[FFFFFF]<challenge> - [FFF000]<normal>". Easy
		// uses green, hard uses red, and any other level changes nothing.
		string color = isWhite ? "[FFFFFF]" : "[000000]";

		switch (level) 
		{
			case 1:
				Sprite_ChallengeIcon.spriteName = "cm_05";
				Text_ChallengeTitle.text = string.Format("{0}{1} - [00FF00]{2}", color, Localization.Get("CHALLENGE_BUTTON"), Localization.Get("CHALLENGE_LEVEL_EASY"));
				break;
				
			case 2:
				Sprite_ChallengeIcon.spriteName = "cm_06";
				Text_ChallengeTitle.text = string.Format("{0}{1} - [FFF000]{2}", color, Localization.Get("CHALLENGE_BUTTON"), Localization.Get("CHALLENGE_LEVEL_NORMAL"));
				break;
				
			case 3:
				Sprite_ChallengeIcon.spriteName = "cm_07";
				Text_ChallengeTitle.text = string.Format("{0}{1} - [FF0000]{2}", color, Localization.Get("CHALLENGE_BUTTON"), Localization.Get("CHALLENGE_LEVEL_HARD"));
				break;
		}
	}
}
