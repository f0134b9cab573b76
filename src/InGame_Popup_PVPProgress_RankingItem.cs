/*
 * Fills one row of an in-game progress ranking from the values passed to Set_Info. It sets the
 * nickname and a background and name color that depend on whether the row is the local player,
 * plus a color icon picked by slot number. It then shows either a medal or a grade badge,
 * depending on the global game mode, followed by the par, point and shot-result labels. The slot
 * number is stored so GetSlotNum can report it later. Set_BgLine_OnOff toggles a separate line
 * sprite independently of Set_Info.
 */
using UnityEngine;

public class InGame_Popup_PVPProgress_RankingItem : MonoBehaviour
{
	public UISprite Sprite_Bg;
	public UISprite Sprite_BgLine;
	public UISprite Sprite_RankColor;
	public UISprite Sprite_Medal;
	public UISprite Sprite_Grade;
	public UISprite Sprite_GradeLevel;
	public UILabel Label_Nick;
	public UILabel Label_Par;
	public UILabel Label_Point;
	public UILabel Label_Result;

	private int m_slotNum;

	/// <summary>
	/// Indexed directly by slotNum, so slotNum must be 0 to 3; any other value throws
	/// IndexOutOfRangeException.
	/// </summary>
	private readonly string[] sprite_rankcolors = {
		"bt_15",
		"bt_17",
		"bt_03",
		"bt_25",
	};

	/// <summary>
	/// Indexed by rank-1 in stage mode, so rank must be 1 to 4: rank 1 picks the first entry, while
	/// rank 0 or 5 throws.
	/// </summary>
	private readonly string[] sprite_medals = {
		"vs_01",
		"vs_02",
		"vs_03",
		"vs_04",
	};

	public void Set_Info(int slotNum, int rank, string nick, int shotCount, int point, Shared.eShotResultType result, bool is_me, bool is_giveUp, bool is_holeOut, Shared.ePVPRank pvpRank=Shared.ePVPRank.NONE)
	{
		m_slotNum	= slotNum;

		Label_Nick.text = nick;

		// 배경
		if (is_me)
		{
			Sprite_Bg.spriteName = "bt_02";
			// The button's normalSprite is changed as well, so when the button returns to its
			// normal state it shows this background and not the one it had before.
			Sprite_Bg.GetComponent<UIButton>().normalSprite = "bt_02";
			// Opaque color with components 160, 215 and 37 out of 255.
			Label_Nick.color = new Color(160f/255f, 215f/255f, 37f/255f, 255f/255f);
		}
		else
		{
			Sprite_Bg.spriteName = "box_02";
			Sprite_Bg.GetComponent<UIButton>().normalSprite = "box_02";
			Label_Nick.color = Color.white;
		}

		// 아이콘 이미지
		Sprite_RankColor.spriteName = sprite_rankcolors[slotNum];

		// 일반/파티 메달 또는 매치 등급
		if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
		{
			Sprite_Grade.gameObject.SetActive(false);
			Sprite_Medal.gameObject.SetActive(true);
			Sprite_Medal.spriteName = sprite_medals[rank-1];
		}
		else
		{
			Sprite_Medal.gameObject.SetActive(false);
			Sprite_Grade.gameObject.SetActive(true);

			// Below BEGINNER_Lv1, including the default NONE, the grade object is still activated
			// but its sprites are left as they were.
			if (pvpRank >= Shared.ePVPRank.BEGINNER_Lv1)
			{
				// The rank value packs the grade in its tens digit and the level in its units
				// digit: a value of 23 gives grade_index 2, read from gradeIconNames[1] because
				// that table is used one-based, and level index 3, read from gradeLevelNames[3].
				int grade_index			= (int)pvpRank/10;
				int grade_level_index	= (int)pvpRank%10;

				Sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[grade_index - 1];
				Sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[grade_level_index];
			}
		}

		// Par
		if (shotCount == -1)
		{
			Label_Par.text = "-";
		}
		else
		{
			Label_Par.text = string.Format(Localization.Get("INGAME_POPUP_PVP_PROGRESS_PAR"), shotCount);
		}

		// 점수
		if (point == -1)
		{
			Label_Point.text = "-";
		}
		else
		{
			Label_Point.text = string.Format(Localization.Get("INGAME_POPUP_PVP_PROGRESS_POINT"), point);
		}

		// 샷 결과
		if (is_giveUp)
		{
			Label_Result.text = Localization.Get("ALL_TITLE_GIVE_UP");
		}
		else if (is_holeOut)
		{
			Label_Result.text = Localization.Get("INGAME_POPUP_PVP_PROGRESS_RESULT_OUT");
		}
		else
		{
			// A result value not listed below leaves Label_Result with whatever text it already
			// had.
			switch (result)
			{
			case Shared.eShotResultType.FAIRWAY:
				Label_Result.text = Localization.Get("INGAME_POPUP_PVP_PROGRESS_RESULT_FAIRWAY");
				break;
			case Shared.eShotResultType.ROUGH:
				Label_Result.text = Localization.Get("INGAME_POPUP_PVP_PROGRESS_RESULT_ROUGH");
				break;
			case Shared.eShotResultType.BUNKER:
				Label_Result.text = Localization.Get("INGAME_POPUP_PVP_PROGRESS_RESULT_BUNKER");
				break;
			case Shared.eShotResultType.WATER_HAZARD:
				Label_Result.text = Localization.Get("INGAME_POPUP_PVP_PROGRESS_RESULT_WATER");
				break;
			case Shared.eShotResultType.OB:
				Label_Result.text = Localization.Get("INGAME_POPUP_PVP_PROGRESS_RESULT_OB");
				break;
			case Shared.eShotResultType.GREEN:
				Label_Result.text = Localization.Get("INGAME_POPUP_PVP_PROGRESS_RESULT_GREEN");
				break;
			case Shared.eShotResultType.HOLE_IN:
				Label_Result.text = Localization.Get("INGAME_POPUP_PVP_PROGRESS_RESULT_OUT");
				break;
			case Shared.eShotResultType.MAX:
				Label_Result.text = "-";
				break;
			}
		}

	}

	/// <summary>
	/// Returns the slot number from the last Set_Info call, or 0 if it has never been called.
	/// </summary>
	public int GetSlotNum()
	{
		return	m_slotNum;
	}

	public void Set_BgLine_OnOff(bool is_active)
	{
		Sprite_BgLine.gameObject.SetActive(is_active);
	}
}
