/*
 * Shows the caddie character who speaks tutorial and stage script lines, one line per Set_Caddy
 * call. Each call picks a script list from the tutorial state, shows the caddie object for that
 * entry's image type, fills its sprite and label, and starts the typewriter text. script_seq
 * advances after each shown line, so repeated calls step through the list. Is_Finish_Script
 * reports when the last line is passed, IsTypeWritingScript and FinishTypeWriting let a caller
 * wait for or skip the typing, and Hide closes the view.
 */
using System;
using Shared;
using UnityEngine;

public class Tutorial_Caddy : MonoBehaviour
{
	public bool IsTypeWritingScript()
	{
		// Before any script line has been shown there is no label, so nothing is typing.
		if (this.cur_label == null)
		{
			return false;
		}
		return this.cur_label.gameObject.GetComponent<DSTypewriterEffect>().isActive;
	}

	public void FinishTypeWriting()
	{
		// Needs a line shown first, because cur_label is only set by Set_Caddy.
		this.cur_label.gameObject.GetComponent<DSTypewriterEffect>().Finish();
	}

	private void OnEnable()
	{
		// Replaces the default names with localized ones on each enable, so "_CADDIE" substitution
		// uses the current language; index 0 stays empty.
		this.caddy_name[1] = Localization.Get("TUTO_ALL_CADDIE_MAN");
		this.caddy_name[2] = Localization.Get("TUTO_ALL_CADDIE_GIRL");
	}

	private void HideAllCaddie()
	{
		// Every caddie object is switched off.
		for (int i = 0; i < this.obCaddy.Length; i++)
		{
			this.obCaddy[i].SetActive(false);
		}
	}

	public void Set_Caddy(eTutorialState_Global state)
	{
		if (base.gameObject.activeSelf)
		{
			SoundManager.PlayEffectSound(eEffectSound.STAGE_NEXT_SCRIPT, 0f);
		}
		switch (state)
		{
		case eTutorialState_Global.INTRO_MAIN_INTRO:
			this.script_list = Shared.Global_StageScriptTable.GetScriptList(0);
			this.is_update = true;
			this.script_seq = 1;
			break;
		case eTutorialState_Global.INTRO_THEME:
			this.script_list = Shared.Global_StageScriptTable.GetScriptList(0);
			this.is_update = true;
			this.script_seq = 3;
			break;
		case eTutorialState_Global.INGAME_STEP1_SHOT_INTRO:
		case eTutorialState_Global.INGAME_STEP2_LANDING_INTRO:
		case eTutorialState_Global.INGAME_STEP3_BUNKER_INTRO:
		case eTutorialState_Global.INGAME_STEP4_PUTTING_INTRO:
		case eTutorialState_Global.STAGE_THEME_EFFECT_DESC_START:
			this.script_list = Shared.Global_StageScriptTable.GetScriptList(CommonDataCenter.m_GlobalStageModeData.game_idx);
			this.is_update = true;
			this.script_seq = 1;
			break;
		case eTutorialState_Global.LOCKER_CLUB_INTRO:
			this.script_list = Shared.Global_StageScriptTable.GetScriptList(100);
			this.is_update = true;
			this.script_seq = 1;
			break;
		case eTutorialState_Global.TUTO_LOCKER_COSTUME_INTRO:
			this.script_list = Shared.Global_StageScriptTable.GetScriptList(200);
			this.is_update = true;
			this.script_seq = 1;
			break;
		case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_INTRO:
			this.script_list = Shared.Global_StageScriptTable.GetScriptList(300);
			this.is_update = true;
			this.script_seq = 1;
			break;
		case eTutorialState_Global.CLUB_SKIN_CHANGE_INTRO:
			this.script_list = Shared.Global_StageScriptTable.GetScriptList(400);
			this.is_update = true;
			this.script_seq = 1;
			break;
		// script_list and script_seq are kept here, so an unlisted state shows the next line of
		// the list already in use.
		default:
			this.is_update = false;
			break;
		}
		if (this.script_list == null)
		{
			return;
		}
		GlobalStageUnitScript globalStageUnitScript;
		if (!this.script_list.script.TryGetValue(this.script_seq, out globalStageUnitScript))
		{
			return;
		}
		base.gameObject.SetActive(true);
		// Even without a new list, a change of image type forces the caddie view to be swapped.
		this.is_update = (this.cur_type != globalStageUnitScript.imgType || this.is_update);
		if (this.is_update)
		{
			this.cur_type = globalStageUnitScript.imgType;
			if (this.cur_Caddy != null)
			{
				this.cur_Caddy.gameObject.SetActive(false);
			}
			// imgType indexes obCaddy, sprite_caddy and label_text in parallel, so all three
			// arrays need matching order and length.
			this.cur_Caddy = this.obCaddy[this.cur_type];
			this.cur_Caddy.gameObject.SetActive(true);
			this.cur_sprite = this.sprite_caddy[this.cur_type];
			this.cur_label = this.label_text[this.cur_type];
		}
		int caddieCode = CommonDataCenter.m_userInfo.caddieCode;
		int character = globalStageUnitScript.character;
		// The caddie code picks the sprite prefix and the entry's character number is padded to
		// two digits; for example code 1 and character 5 give "caddie_m05".
		this.cur_sprite.spriteName = this.caddy_sprite_name[caddieCode] + string.Format("{0:D2}", character);
		this.cur_text = Localization.Get(globalStageUnitScript.localStrSeq);
		// Placeholders are replaced with the nickname, gear score and star count, both numbers
		// formatted with group separators.
		this.cur_text = this.cur_text.Replace(StoryScriptUI.STR_STORY_USER_NICKNAME, CommonDataCenter.m_userInfo.gameNick);
		this.cur_text = this.cur_text.Replace(StoryScriptUI.STR_STORY_USER_CURRENT_GEAR_SCORE, string.Format("{0:N0}", CommonDataCenter.m_Inventory.GetGearScore()));
		this.cur_text = this.cur_text.Replace(StoryScriptUI.STR_STORY_USER_CURRENT_STAGE_STAR, string.Format("{0:N0}", CommonDataCenter.m_GlobalStageModeData.aquired_star));
		this.cur_text = this.cur_text.Replace("_CADDIE", this.caddy_name[caddieCode]);
		this.cur_label.text = this.cur_text;
		// The typewriter gets the full new text and restarts, so every line types out from its
		// start.
		this.cur_label.gameObject.GetComponent<DSTypewriterEffect>().SetFullText(this.cur_label.text);
		this.cur_label.gameObject.GetComponent<DSTypewriterEffect>().ResetToBeginning();
		this.cur_label.gameObject.GetComponent<CheckDescriptor>().Reset();
		// Moves to the next key, so the next call shows the following line.
		this.script_seq += 1;
	}

	public bool Is_Finish_Script()
	{
		// True once script_seq is one past the entry count; a list of 3 entries read from key 1
		// finishes when script_seq reaches 4. With no list it counts as finished.
		return this.script_list == null || this.script_list.script.Count + 1 == this.script_seq;
	}

	public void Hide()
	{
		if (base.gameObject.activeSelf)
		{
			SoundManager.PlayEffectSound(eEffectSound.STAGE_NEXT_SCRIPT, 0f);
		}
		base.gameObject.SetActive(false);
	}

	public GameObject[] obCaddy;

	public UISprite[] sprite_caddy;

	public UILabel[] label_text;

	private GlobalStageStepScript script_list;

	private bool is_update;

	private byte script_seq;

	private byte cur_type;

	private GameObject cur_Caddy;

	private UISprite cur_sprite;

	private UILabel cur_label;

	private string cur_text = string.Empty;

	/// <summary>
	/// Sprite name prefixes indexed by the user's caddie code; index 0 is empty.
	/// </summary>
	private readonly string[] caddy_sprite_name = new string[]
	{
		string.Empty,
		"caddie_m",
		"caddie_g"
	};

	private string[] caddy_name = new string[]
	{
		string.Empty,
		"James",
		"Bonnie"
	};
}
