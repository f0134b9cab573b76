/*
 * Fills the skill popup with a skill's name, description and icon from SkillTable.GetInfo. An
 * inactive skill uses the icon name with "_g" appended, e.g. "icon" becomes "icon_g".
 */
using UnityEngine;
using Shared;

public class Popup_Skill : PopupAnimation {

	public UILabel label_Name;
	public UILabel label_Description;
	public UISprite sprite_Skill;

	protected override void Update ()
	{
		base.Update ();
	}

	public void SetContents (int skill_idx, bool is_activated)
	{
		BaseSkillInfo _info = SkillTable.GetInfo(skill_idx);

		label_Name.text = _info.name;
        label_Description.text = _info.desc;

		if(is_activated)
		{
			sprite_Skill.spriteName = _info.img;
		}
		else
		{
			sprite_Skill.spriteName = _info.img + "_g";
		}
		
		// Resizes the sprite to match whichever icon was just set.
		sprite_Skill.MakePixelPerfect();
	}
}
