/*
 * Shows a player's nickname, level, experience progress within the current level, and grade icon
 * and name on whichever widgets are assigned. Any widget left unassigned is skipped.
 */
using UnityEngine;
using Shared;

public class LevelBox : MonoBehaviour 
{
	public UILabel Text_NickName;
	public UILabel Text_Level;
	public UISprite Sprite_LevelIcon;
	public UISprite Sprite_NumberIcon;
	public UILabel Text_Grade;
	public UISprite Sprite_ExpPercentage;
	public UISlider Slider_Exp;
	public UILabel Text_Exp;				// "123/234"
	public UILabel Text_ExpPercent;			// "12%"
	public float Icon_Scale = 1.0f;

	public Grade Grade_LevelIcon;
	/// <summary>
	/// Localized grade names indexed by the Grade value.
	/// </summary>
	string[] grade_names;

	// Filled on waking, before the owning panel's Start calls SetLevelBox
	void Awake()
	{
		grade_names = new string[] { 
			Localization.Get("ALL_NAME_PVP_GRADE_NAME_BIGINNER"), 
			Localization.Get("ALL_NAME_PVP_GRADE_NAME_AMATEUR"),
			Localization.Get("ALL_NAME_PVP_GRADE_NAME_SEMIPRO"),
			Localization.Get("ALL_NAME_PVP_GRADE_NAME_PRO"),
			Localization.Get("ALL_NAME_PVP_GRADE_NAME_TOURPRO"),
			Localization.Get("ALL_NAME_PVP_GRADE_NAME_MASTER") 
		};
	}

	/// <summary>
	/// grades must hold at least two entries: the grade at index 0 and the grade level at index 1.
	/// </summary>
	public void SetLevelBox(string nickName, int level, int exp, int[] grades)
	{
		// 닉네임
		if (Text_NickName != null)
		{
			Text_NickName.text = nickName;
		}

		// 레벨
		if (Text_Level != null)
		{
			Text_Level.text = string.Format(Localization.Get("MAIN_DESC_LEVEL"), level);
		}

		int curExp = exp;
		int nextLevelExp = UserInfo.GetNextLevelExpByExp(curExp);
		int prevLevelExp = UserInfo.GetPrevLevelExpByExp(curExp);

		// 경험치
		if (Text_Exp != null)
		{
			Text_Exp.text = string.Format("{0} / {1}", curExp - prevLevelExp, nextLevelExp - prevLevelExp);
		}

		// Progress is measured from the previous level threshold. With prev 100, next 200 and exp
		// 150, the label shows 50 / 100 and percent is 0.5, which the p format shows as a
		// percentage.
		float percent = ((float)curExp - prevLevelExp) / ((float)nextLevelExp - prevLevelExp);
		if (Sprite_ExpPercentage != null)
		{
			Sprite_ExpPercentage.fillAmount = percent;
		}

		if (Text_ExpPercent != null)
		{
			Text_ExpPercent.text = string.Format("{0:p}", percent);
		}

		if (Slider_Exp != null)
		{
			Slider_Exp.value = percent;
		}

		// 그레이드 아이콘
		SetIcon((Grade)grades[0], grades[1]);
		SetGradeText((Grade)grades[0]);
	}

	/// <summary>
	/// Grade.MAX hides the icon instead of looking up a sprite. The size is first reset to the
	/// sprite's native size and then scaled by Icon_Scale, so repeated calls do not compound the
	/// scale.
	/// </summary>
	public void SetIcon(Grade grade, int gradeLevel)
	{
		if (Sprite_LevelIcon == null)
		{
			return;
		}

		if (grade == Grade.MAX)
		{
			Sprite_LevelIcon.enabled = false;
		}
		else
		{
			Sprite_LevelIcon.enabled = true;
			Sprite_LevelIcon.spriteName = CommonDataCenter.gradeIconNames[(int)grade];
		}

		Grade_LevelIcon = grade;

		Sprite_LevelIcon.MakePixelPerfect();
		Sprite_LevelIcon.width = (int)(Sprite_LevelIcon.width * Icon_Scale);
		Sprite_LevelIcon.height = (int)(Sprite_LevelIcon.height * Icon_Scale);

		if (Sprite_NumberIcon != null)
		{
			// gradeLevel is used directly as the index into the number sprite names.
			Sprite_NumberIcon.spriteName = CommonDataCenter.gradeLevelNames[gradeLevel];

			Sprite_NumberIcon.MakePixelPerfect();
			Sprite_NumberIcon.width = (int)(Sprite_NumberIcon.width * Icon_Scale);
			Sprite_NumberIcon.height = (int)(Sprite_NumberIcon.height * Icon_Scale);
		}
	}

	public void SetGradeText(Grade grade)
	{
		if (Text_Grade == null)
		{
			return;
		}

		Grade_LevelIcon = grade;
		// Grade.MAX hides the text. Any other grade indexes grade_names, which holds six names.
		if (grade == Grade.MAX)
		{
			Text_Grade.enabled = false;
		}
		else
		{
			Text_Grade.enabled = true;
			Text_Grade.text = grade_names[(int)grade];
		}
	}
}
