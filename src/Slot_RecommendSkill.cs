/*
 * Fills a slot with one skill's localized name and icon, using the first table entry for the
 * index; a null or empty lookup leaves the slot unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot_RecommendSkill: MonoBehaviour
{
	public UISprite Sprite_Skill;
	public UILabel Text_SkillName;
		
	public void SetSkill( int skill_index )
	{
		List<Shared.Global_SkillInfo> skill_info_list = Shared.Global_SkillTable.GetInfo( skill_index );
		if( skill_info_list == null || skill_info_list.Count <= 0 )
		{
			return;
		}
		
		Shared.Global_SkillInfo skill_info = skill_info_list[0];
		
		Text_SkillName.text = Localization.Get(skill_info.skill_name);
		Sprite_Skill.spriteName = skill_info.skill_icon;
		Sprite_Skill.MakePixelPerfect();
		// Set after MakePixelPerfect so the 0.6 shrink applies to the sprite's native size.
		Sprite_Skill.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
	}
}
