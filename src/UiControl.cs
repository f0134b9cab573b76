/*
 * Drives several in-game UI panels for a golf round. A skill picker lists the equipped club skin's
 * active skills and dims those whose lie condition fails. Choosing one sends a request to the game
 * server, and a successful reply records the skill in the shot info. Apply_Skill adds the skill's
 * ability bonus and Reset_Skill removes it. The picker is a static singleton that its items and
 * the banner read. Other classes handle the sliding skill banner, a fading screen tint, a stage
 * result panel that reveals stars one by one, a timed caddie tip and a viewpoint slider.
 */
using Shared;
using System.Collections.Generic;
using UnityEngine;

// Skill Changer

public class InGameUI_SkillChanger : MonoBehaviour
{
	/// <summary>
	/// Set by OnBtn_Open and cleared by Update once the panel's clip width is within 1 unit of
	/// target_size.
	/// </summary>
	private bool is_moving;
	/// <summary>
	/// True while the list is open or opening; OnBtn_Open flips it, and Init calls OnBtn_Open when
	/// it is already true, which toggles it back off.
	/// </summary>
	public bool is_going_out;
	/// <summary>
	/// Width the clip region eases toward: child count times cell width plus 10 when opening, 0
	/// when closing.
	/// </summary>
	private float target_size;
	public InGameUI_SkillChangerItem selected_skill_item;
	public UIGrid parent;
	public InGameUI_SkillChangerItem item;
	public UIPanel grid_panel;
	public UISprite sprite_SkillActive;
	public UIButton Btn_SkillList;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; items and the production banner reach the picker
	/// through it.
	/// </summary>
	public static InGameUI_SkillChanger instance;
	/// <summary>
	/// Once true, Init only re-tints the existing items; Reset_Init destroys them and clears it so
	/// the next Init rebuilds from the skin.
	/// </summary>
	private bool is_init;//버튼 리셋시 초기화 하기 위해 체크.

	/// <summary>
	/// True between a completed Apply_Skill and Reset_Skill; while set, Apply_Skill does nothing
	/// and Select_Skill first resets the previous skill.
	/// </summary>
	public bool is_used;
	/// <summary>
	/// Chosen by Select_Skill or resolved by Apply_Skill from the skin; the server response and
	/// Reset_Skill both read it.
	/// </summary>
	private Global_SkillInfo selected_skill;
	private List<InGameUI_SkillChangerItem> skill_list;
	public Global_SkillInfo m_selected_skill
	{
		get { return selected_skill; }
	}
	// Use this for initialization
	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	// Update is called once per frame
	void Update()
	{
		// The width lerps toward target_size at deltaTime*10 and the x offset toward
		// -target_size/2 at deltaTime*3. Example: width 0 toward 200 at deltaTime 0.016 uses t
		// 0.16, so the first frame gives 32.
		if (is_moving)
		{
			Vector4 get_clip_region = grid_panel.baseClipRegion;
			grid_panel.baseClipRegion = new Vector4(-Mathf.Lerp(get_clip_region.z / 2, target_size / 2, Time.deltaTime * 3), get_clip_region.y, Mathf.Lerp(get_clip_region.z, target_size, Time.deltaTime * 10), parent.cellHeight);
			// The test uses the width read before this frame's lerp; once close enough the region
			// snaps exactly, with cell height when open and zero height when closed.
			if (System.Math.Abs(get_clip_region.z - target_size) < 1.0f)
			{
				if (is_going_out)
					grid_panel.baseClipRegion = new Vector4(-target_size / 2, get_clip_region.y, target_size, parent.cellHeight);
				else
					grid_panel.baseClipRegion = new Vector4(-target_size / 2, get_clip_region.y, target_size, 0);
				is_moving = false;
			}
		}
	}

	/** @brief
	* @param skill_idx : 어빌리티에 추가된 액티브 스킬
	*/
	public void Init(int skill_idx = 0)
	{
		// Later calls skip the rebuild and only refresh each item's tint for the current lie;
		// skill_idx is not used on this path.
		if (is_init)
		{
			for (int i = 0; i < skill_list.Count; i++)
				skill_list[i].Update_Sprite(0, true);
			return;
		}

		skill_list = new List<InGameUI_SkillChangerItem>();
		var skin_info = CommonDataCenter.GetCharacterDetail().club_skin_instance;
		// One item per skin skill; a skill missing from the table or with a stored level above the
		// table's row count is skipped. Level n uses row n-1, so level 3 with 5 rows takes index
		// 2.
		for (int i = 0; i < skin_info.skill_index.Count; i++)
		{
			List<Global_SkillInfo> info_list = Global_SkillTable.GetInfo(skin_info.skill_index[i]);
			if (info_list == null) continue;
			if (info_list.Count < skin_info.skill_level[i]) continue;
			Global_SkillInfo current_info = info_list[skin_info.skill_level[i] - 1];

			// Each clone is parented under the grid with unit scale and zero position so
			// Reposition can lay it out.
			InGameUI_SkillChangerItem new_item = Instantiate(item) as InGameUI_SkillChangerItem;
			new_item.transform.parent = parent.transform;
			new_item.transform.localScale = Vector3.one;
			new_item.transform.localPosition = Vector3.zero;

			new_item.Set_Info(current_info);
			skill_list.Add(new_item);
		}
		// With skill_idx 0 the selected slot shows the empty icon and the remaining skill count.
		selected_skill_item.Update_Sprite(skill_idx, false);

		parent.repositionNow = true;
		parent.Reposition();

		// A rebuild while the list was open toggles it, closing it.
		if (is_going_out)
		{
			OnBtn_Open();
		}
		is_init = true;
	}

	/// <summary>
	/// Skills failing their lie condition are ignored. selected_skill is set before the request so
	/// Response_Use_Skill can record its index.
	/// </summary>
	public void Select_Skill(Global_SkillInfo skill)
	{
		if (!Check_Condition(skill))
			return;

		if (is_used)
		{
			Reset_Skill();
		}
		selected_skill = skill;
		SendPK_CS_USE_SKILL(selected_skill.skill_index);
	}

	/// <summary>
	/// Maps the skill's condition code to a test on the current lie or the club changer's putter
	/// check; any other code passes. Example: a NOT_ON_GREEN skill fails when shot_land_type is
	/// GREEN.
	/// </summary>
	public bool Check_Condition(Global_SkillInfo skill_info)
	{
		switch ((eSkillRestrictionType)skill_info.condition)
		{
			case eSkillRestrictionType.ON_ROUGH_BUNKER:
				return GameManager.shot_land_type == eShotLandType.ROUGH || GameManager.shot_land_type == eShotLandType.BUNKER;
			case eSkillRestrictionType.NOT_ON_GREEN:
				return GameManager.shot_land_type != eShotLandType.GREEN;
			case eSkillRestrictionType.CAN_USE_PUTTER:
				return InGameUI_ClubChanger.instance.can_use_putter();

			default:
				return true;
		}
	}

	/// <summary>
	/// Packs the skill index with the ball's ground tag and the selected club detail, serializes
	/// with the packet manager's settings and posts to UseSkill.aspx, with Response_Use_Skill
	/// handling the reply.
	/// </summary>
	private void SendPK_CS_USE_SKILL(int idx)
	{
		GARVEDEX.CS_UseSkillGlobal spacket = new GARVEDEX.CS_UseSkillGlobal();

		spacket.skillIndex = idx;
		spacket.currentGround = Ball.GetGroundTagEnum_Static();
		spacket.clubType = (eClubDetailType)GameManager.selected_club_kind_detail;

		string strJson = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "/GAME/UseSkill.aspx", strJson,
			Response_Use_Skill, true, false);
	}

	private System.Collections.IEnumerator Response_Use_Skill(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			GARVEDEX.SC_UseSkillGlobal rpacket =
				LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_UseSkillGlobal>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

			// The memcached error shows its own popup and ends handling before the generic report
			// below.
			if (rpacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			// Only the missing-game code gets a popup here; the other listed codes, like any
			// unlisted failure, reach the error report below.
			switch (rpacket.error_info.error_code)
			{
				case eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME: PacketManager.Instance.ShowNotExistsProgressGame(); break;
				// 서버에 등록된 샷 정보가 없음.
				case eErrorCode.ERR_CAN_NOT_FOUND_CURRENT_SHOT_INFO: break;
				// 샷 수행후 레디샷 상태에서만 스킬을 쓸수 있음.	
				case eErrorCode.ERR_CAN_NOT_USE_SKILL_AFTER_DO_SHOT: break;
				// 사용 가능한 스킬 갯수보다 많이 사용했음.
				case eErrorCode.ERR_EXCEED_AVAILABLE_SKILL_COUNT: break;
				// 이미 사용된 스킬이 있을때 보낼수 있다.
				case eErrorCode.ERR_ALREADY_EXISTS_APPLY_SKILL: break;
				// 장착한 클럽 스킨이 존재하지 않습니다
				case eErrorCode.ERR_EQUIP_CLUB_SKIN_NOT_FOUND: break;
				// 현재 장착하고 있는 클럽 스킨에는 요청받은 스킬이 포함되어있지 않습니다.
				case eErrorCode.ERR_CLUB_SKIN_DO_NOT_INCLUDED_REQUEST_SKILL: break;
			}
			// On success the shot info stores the skill and the server's remaining count,
			// listeners are told a skill was used, and OnBtn_Open toggles the list.
			if (rpacket.error_info.error_code == eErrorCode.ERR_SUCCEED) // 성공
			{
				GameManager.instance.ShotInfo.shot_init.used_skill_idx = selected_skill.skill_index;
				GameManager.instance.ShotInfo.shot_init.remain_skill_count = rpacket.usableSkillCount;
				GameManager.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);
				OnBtn_Open();

			}
			else
			{
				PacketManager.Instance.SendErrorReport(rpacket.error_info);
			}
		}
	}

	/** @brief
	* @param skill_idx : 어빌리티에 추가된 액티브 스킬
	*/
	public void Apply_Skill(int skill_idx)
	{
		// Index 0 means no skill, and an already applied skill blocks a second one.
		if (is_used || skill_idx == 0)
			return;

		//이벤트. 코스 모드에서 스킬과 이벤트 사용하면 !!!터짐!!!
		if (CommonDataCenter.game_environment.events != null && CommonDataCenter.game_environment.events.Count > 0)
		{
			return;
		}

		// With nothing chosen through the list, the skill is looked up on the equipped skin by
		// index, using the same level-to-row rule as Init.
		if (selected_skill == null)
		{
			var skin_info = CommonDataCenter.GetCharacterDetail().club_skin_instance;
			for (int i = 0; i < skin_info.skill_index.Count; i++)
			{
				if (skin_info.skill_index[i] != skill_idx)
					continue;
				List<Global_SkillInfo> info_list = Global_SkillTable.GetInfo(skin_info.skill_index[i]);
				if (info_list == null) continue;
				if (info_list.Count < skin_info.skill_level[i]) continue;
				selected_skill = info_list[skin_info.skill_level[i] - 1];
			}
		}

		if (selected_skill == null)
		{
			return;
		}
		// A selected skill that differs from the requested index is not applied.
		if (selected_skill.skill_index != skill_idx)
		{
			return;
		}

		//스킬타입에 따라서 적용하는 어빌리티를 다르게 한다.
		switch ((eActiveSkill)selected_skill.skill_index)
		{
			//def skill
			case eActiveSkill.SAFETY:
			case eActiveSkill.WIND:
			case eActiveSkill.RCURVE:
			case eActiveSkill.LCURVE:
			case eActiveSkill.POWER:
			case eActiveSkill.SHOTZONEINC:
			case eActiveSkill.SLOWGAUGE:
			case eActiveSkill.GUIDEINC:
			case eActiveSkill.AREADEC:
				// The option code and value become an ability bonus; Reset_Skill removes the same
				// pair. Skill indices outside this list get no bonus but still run the visual
				// steps below.
				CommonDataCenter.AddAbility(new AbilityHelper.AbilityBonus((eEnchantBonusType)selected_skill.option_cd, selected_skill.option_value));
				if (selected_skill.skill_index == 516)
					GameManager.instance.isPuttingGuide = false;
				break;
			default:
				break;
		}

		// The slot shows the skill, the active sprite appears and the banner starts before the
		// camera moves.
		selected_skill_item.Update_Sprite(selected_skill.skill_index, false);
		sprite_SkillActive.gameObject.SetActive(true);

		// 스킬 연출
		InGameUIGlobal.instance.SkillProductionStart();

		// Club group 4 clears the drag delta before the ReadyToPut transition; any other group
		// uses the normal ready-to-shot transition.
		if (GameManager.select_club_group == 4) {
			CameraDrag.delta = Vector2.zero;
			CameraManager.StaticSendMessage(eCameraMessage.Transit_ReadyToPut);
		} else
			CameraManager.StaticSendMessage(eCameraMessage.Transit_ReadyToShot_Normal);

		// Set last, so every early return above leaves is_used false.
		is_used = true;
	}
	/// <summary>
	/// Destroys every item under the grid, inactive ones included, and clears is_init.
	/// DestroyImmediate removes them at once, so a rebuild in the same frame does not count stale
	/// children.
	/// </summary>
	public void Reset_Init() {
		InGameUI_SkillChangerItem[] skill_object_list = parent.GetComponentsInChildren<InGameUI_SkillChangerItem>(true);
		for (int i = 0; i < skill_object_list.Length; ++i) {
			DestroyImmediate(skill_object_list[i].gameObject);
		}
		is_init = false;
	}

	/// <summary>
	/// Undoes Apply_Skill: removes the same bonus, clears the recorded skill and destroys all
	/// effects when one was recorded, and returns the slot and sprite to the empty state. Does
	/// nothing unless a skill is applied and still selected.
	/// </summary>
	public void Reset_Skill()
	{
		if (!is_used)
			return;

		if (selected_skill == null)
		{
			return;
		}

		CommonDataCenter.RemoveAbility(new AbilityHelper.AbilityBonus((eEnchantBonusType)selected_skill.option_cd, selected_skill.option_value));
		if (GameManager.instance.ShotInfo.shot_init.used_skill_idx > 0)
		{
			GameManager.instance.ShotInfo.shot_init.used_skill_idx = 0;
			EffectGenerator.DestroyAllEffect();
		}

		selected_skill = null;
		selected_skill_item.Reset_Skill();
		sprite_SkillActive.gameObject.SetActive(false);
		is_used = false;

		//클럽 변경/스킬시전으로 인한 스킬 연출 초기화.
		InGameUIGlobal.instance.SkillProduction.gameObject.SetActive(false);
	}

	/// <summary>
	/// During the tutorial only a popup shows. Opening is refused when no skill uses remain, while
	/// closing is always allowed. Example: 4 items with cellWidth 80 give a target width of 330.
	/// </summary>
	public void OnBtn_Open()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if (Tutorial_Manager.Instance.is_tutorial)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue, false);
			return;
		}
		else
		{

			//열린채로 닫는 거라면 모든 스킬이 사용 불가할때 닫을수 있게
			bool is_block = false;
			if (!is_going_out)// 열때
			{
				//스킬 카운트가 0이면 무조건 벽돌
				is_block |= GameManager.instance.ShotInfo.shot_init.remain_skill_count < 1;
			}
			if (is_block)
				return;
		}

		is_moving = true;
		is_going_out = !is_going_out;
		if (is_going_out)
		{
			target_size = parent.GetChildList().Count * parent.cellWidth + 10;
			Btn_SkillList.normalSprite = "ob_16";
		}
		else
		{
			target_size = 0;
			Btn_SkillList.normalSprite = "ob_17";
		}
		// The grid returns to the origin so the clip animation measures from a fixed place.
		parent.transform.localPosition = Vector3.zero;
	}
}

/// <summary>
/// One entry of the skill list, or the selected-skill slot when no skill is stored; it shows icon,
/// name and level, dims itself when the lie condition fails, and forwards clicks to the picker.
/// </summary>
public class InGameUI_SkillChangerItem : MonoBehaviour
{
	public UIButton Skill_Bg;
	public UISprite Sprite_Skill;
	public UILabel Label_Name;
	public UILabel Label_Num;
	public UILabel Label_Level;
	private Global_SkillInfo m_skill_info;

	private readonly string[] bg_sprite_name =
	{
		"club_bt01", // back<기본색>
		"club_bt02_03",
		"club_bt02_01",
		"club_bt02_04",
		"club_bt02_02",
		"club_bt02_05",
    };
	private readonly string[] club_sprite_name =
	{
		"club_bt_wood",
		"club_bt_iron",
		"club_bt_wedge",
		"club_bt_putter",
	};

	/// <summary>
	/// active_skill is not read; the item shows the skill it was given.
	/// </summary>
	public void Set_Info(Global_SkillInfo skill_info, int active_skill = 0)
	{
		m_skill_info = skill_info;
		Update_Sprite(m_skill_info.skill_index);
	}

	/// <summary>
	/// With is_update only the tint is refreshed. A positive index shows that skill, resolving it
	/// from the skin first when none is stored; zero or less shows the empty icon with the
	/// remaining skill count and hides the name.
	/// </summary>
	public void Update_Sprite(int active_skill, bool is_update = false)
	{
		if (is_update)
		{
			Check_Condi();
			return;
		}

		if (active_skill > 0)
		{
			if (m_skill_info == null)
			{
				var skin_info = CommonDataCenter.GetCharacterDetail().club_skin_instance;
				for (int i = 0; i < skin_info.skill_index.Count; i++)
				{
					if (skin_info.skill_index[i] != active_skill)
						continue;
					List<Global_SkillInfo> info_list = Global_SkillTable.GetInfo(skin_info.skill_index[i]);
					if (info_list == null) continue;
					if (info_list.Count < skin_info.skill_level[i]) continue;
					m_skill_info = info_list[skin_info.skill_level[i] - 1];
				}
			}

			Sprite_Skill.spriteName = m_skill_info.skill_icon;
			Sprite_Skill.MakePixelPerfect();
			// The icon is sized pixel-perfect and then halved.
			Sprite_Skill.transform.localScale = Vector3.one * 0.5f;
			Label_Name.text = Localization.Get(m_skill_info.skill_name);

			Label_Num.gameObject.SetActive(false);

			Label_Level.text = string.Format("Lv.{0}", m_skill_info.skill_lv);

			Check_Condi();
		}
		else
		{
			Sprite_Skill.spriteName = "bt_icon05";
			Sprite_Skill.MakePixelPerfect();
			Sprite_Skill.color = Color.white;

			Label_Num.gameObject.SetActive(true);
			Label_Num.text = GameManager.instance.ShotInfo.shot_init.remain_skill_count.ToString();

			Label_Name.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Full white when the picker's Check_Condition passes; otherwise Color.white*0.5, which halves
	/// the alpha as well as the colour.
	/// </summary>
	private void Check_Condi()
	{
		if (m_skill_info == null)
			return;

		if (InGameUI_SkillChanger.instance.Check_Condition(m_skill_info))
		{
			Sprite_Skill.color = Color.white;
		}
		else
		{
			Sprite_Skill.color = Color.white * 0.5f;
		}
	}

	/// <summary>
	/// Clears the stored skill and redraws the empty state.
	/// </summary>
	public void Reset_Skill()
	{
		m_skill_info = null;
		Update_Sprite(0);
	}

	public void OnBtn_Select()
	{
		// The picker validates the skill and sends the request.
		InGameUI_SkillChanger.instance.Select_Skill(m_skill_info);
	}
}

// Skill Production
public class InGameUI_SkillProduction : MonoBehaviour
{
	public UISprite sprite_SkillIcon;
	public UILabel label_SkillName;
	public TweenPosition tweenPosition;
	public TweenAlpha tweenAlpha;

	public GameObject blockObj;

	/// <summary>
	/// Banner phases, one second each: In slides and fades in, Stay holds, Out slides off and
	/// fades, End hides the object.
	/// </summary>
	public enum eSkillProduction
	{
		In = 0,
		Stay,
		Out,
		End,
	}

	/// <summary>
	/// Starts at End so the banner is idle until ProductionSetting sets In.
	/// </summary>
	private eSkillProduction skillProduction = eSkillProduction.End;	//연출 상태
	/// <summary>
	/// X positions: off-screen start, resting point, off-screen end; In tweens index 0 to 1 and Out
	/// tweens 1 to 2.
	/// </summary>
	private readonly float[] productionPosition = { -1000.0f, -1.0f, 999.0f };
	private float fDelta;

	void Start()
	{
		tweenPosition.enabled = false;
		tweenAlpha.enabled = false;
	}

	/// <summary>
	/// The blocker is hidden whenever the banner is disabled, including the self-disable at End.
	/// </summary>
	void OnDisable()
	{
		blockObj.SetActive(false);
	}

	void Update()
	{
		if (skillProduction == eSkillProduction.End)
		{
			if (blockObj.activeSelf)
				blockObj.SetActive(false);

			return;
		}

		// Each full second advances the phase by one, so a run from In reaches End after about
		// three seconds; Out starts the exit tweens and End hides the blocker and the object.
		fDelta += Time.deltaTime;
		if (fDelta >= 1.0f)
		{
			fDelta = 0.0f;
			skillProduction++;

			if (skillProduction == eSkillProduction.Out)
			{
				tweenPosition.from.x = productionPosition[1];
				tweenPosition.to.x = productionPosition[2];
				tweenPosition.ResetToBeginning();
				tweenPosition.enabled = true;
				tweenPosition.PlayForward();

				tweenAlpha.from = 1.0f;
				tweenAlpha.to = 0.0f;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;
				tweenAlpha.PlayForward();
			}
			else if (skillProduction == eSkillProduction.End)
			{
				blockObj.SetActive(false);
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Index 0 uses the picker's selected skill if there is one, 507 uses a fixed icon and name at
	/// level 1, and any other index uses the first table row. A nonzero skillLevel overrides the
	/// row's level.
	/// </summary>
	public void StartProduction(int skillIndex = 0, int skillLevel = 0)
	{
		string skillIcon = string.Empty;
		string skillName = string.Empty;
		int skillLv = 1;
		Global_SkillInfo tempSkill = null;

		//인게임에서 선택된 스킬.
		if (skillIndex == 0)
		{
			// With no picker or no selection, the icon and name stay empty but the banner still
			// plays.
			if (InGameUI_SkillChanger.instance && InGameUI_SkillChanger.instance.m_selected_skill != null)
				tempSkill = InGameUI_SkillChanger.instance.m_selected_skill;
		}
		//샷 연출 처리(디로드 스킬)
		else if (skillIndex == 507)//(int)eDelRowSkill.BOOMSHOT
		{
			skillIcon = "skill_10";
			skillName = "ALL_NAME_SKILL_BOOM_SHOT";
			skillLv = 1;
		}
		else
		{
			tempSkill = Global_SkillTable.GetInfo(skillIndex)[0];
		}

		if (tempSkill != null)
		{
			skillIcon = tempSkill.skill_icon;
			skillName = tempSkill.skill_name;
			if (skillLevel == 0)
				skillLv = tempSkill.skill_lv;
			else
				skillLv = skillLevel;
		}

		ProductionSetting(skillIcon, skillName, skillLv);
	}

	/// <summary>
	/// Shows the input blocker and restarts both tweens for the In phase. The label joins the
	/// localized name and level, so level 3 reads "Lv.3".
	/// </summary>
	private void ProductionSetting(string skillIcon, string skillName, int skillLevel)
	{
		blockObj.SetActive(true);

		skillProduction = eSkillProduction.In;
		tweenPosition.from.x = productionPosition[0];
		tweenPosition.to.x = productionPosition[1];
		tweenPosition.ResetToBeginning();
		tweenPosition.enabled = true;
		tweenPosition.PlayForward();

		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;
		tweenAlpha.PlayForward();

		sprite_SkillIcon.spriteName = skillIcon;
		label_SkillName.text = string.Format("{0} Lv.{1}", Localization.Get(skillName), skillLevel);
	}
}

public class InGameUI_SlowEffect : MonoBehaviour
{
	public GameObject effectObject;

	/// <summary>
	/// Only ScreenEffectOff sets this, so enabling the object alone shows a steady full tint.
	/// </summary>
	private bool isProduction;
	private float fDelta;
	private Material effectMaterial;
	private float fValue = 1.0f;

	/// <summary>
	/// Each enable resets timers and full tint and caches the shared material on first use; being
	/// shared, tint changes reach every renderer that uses it.
	/// </summary>
	void OnEnable()
	{
		fDelta = 0.0f;
		fValue = 1.0f;
		isProduction = false;

		if(effectMaterial == null)
			effectMaterial = effectObject.renderer.sharedMaterial;

		if (effectMaterial != null)
			effectMaterial.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
	}

	/// <summary>
	/// Fades the tint alpha by 2.5 per second and disables the object after 0.5 s. Example: alpha
	/// reaches 0 at 0.4 s and keeps falling until the cutoff.
	/// </summary>
	void Update()
	{
		if (isProduction == false)
			return;

		if (effectMaterial != null)
		{
			fValue -= Time.deltaTime * 2.5f;
			effectMaterial.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, fValue));
		}

		fDelta += Time.deltaTime;
		if (fDelta >= 0.5f)
		{
			fDelta = 0.0f;
			fValue = 1.0f;
			isProduction = false;
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Starts the fade from full tint; Update only runs it while the object is active.
	/// </summary>
	public void ScreenEffectOff()
	{
		isProduction = true;
		if (effectMaterial == null)
			effectMaterial = effectObject.renderer.sharedMaterial;

		if (effectMaterial != null)
			effectMaterial.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
	}
}

/// <summary>
/// Carries the star total that the mission info returns, which the result panel reveals.
/// </summary>
public class StageResultState
{
	public int starTotalCount = 0;
	public bool isClear = false;
}

/// <summary>
/// SetData stores the shot-result packet and hides content; InitStageResult fills the title, level,
/// mission and clear state; ChildProductionEnd starts the star reveal in Update, which then places
/// the buttons.
/// </summary>
public class InGameUI_StageResult : MonoBehaviour
{
	public GameObject ObjContent;
	public UISprite sprite_StageState;
	public GameObject stageState_Clear;
	public GameObject stageState_Failed;
	public GameObject[] starObjs;
	public UILabel text_StageTitle;
	public InGameUI_ResultLevelProduction resultLevel;
	public StageReesult_MissionInfo missionInfo;
	public GameObject[] btnObj;
	public TweenRotation tremorTween;
	public UILabel[] labelTexts;

	private StageResultState resultState = null;
	/// <summary>
	/// Index 0 is the x for the second button shown alone; indices 1 and 2 place the first and
	/// second buttons side by side.
	/// </summary>
	private float[] btnPositions = { -67.0f, -168.0f, 32.0f } ;
	private bool is_replay_pressed = false;

	private bool isInitResult = false;
	private bool isProduction = false;
	private bool isTutorial = false;

	private int starCount = 0;
	private int currentStarCount = 0;
	private float fTimeDelta = 0.0f;
	private GARVEDEX.SC_StageModeShotResult _packet;
    public SavePlayDataBox savePlayDataBox;

	/// <summary>
	/// Starts empty so the first OnEnable always fills the labels.
	/// </summary>
	private string currentLanguage = string.Empty;

	/// <summary>
	/// Relabels only when the language changed; labelTexts may hold at most two entries, matching
	/// the two strings. Buttons and stars are hidden for a fresh reveal.
	/// </summary>
	void OnEnable()
	{
		if(Localization.language.CompareTo(currentLanguage) != 0)
		{
			currentLanguage = Localization.language;
			string[] labels = { Localization.Get("SCOREBOARD_BUTTON_AGAIN"), Localization.Get("INGAME_EXITGAME_EXIT") };
			for(int i = 0; i < labelTexts.Length; i++)
			{
				labelTexts[i].text = labels[i];
			}
		}

		is_replay_pressed = false;
		isProduction = false;
		btnObj[0].SetActive(false);
		btnObj[1].SetActive(false);
		for (int i = 0; i < starObjs.Length; i++)
		{
			starObjs[i].SetActive(false);
		}

		// If InitStageResult already ran, the mission info continues its production.
		if (isInitResult)
		{
			missionInfo.NextProduction();
		}
	}

	/// <summary>
	/// Reveals one star every 0.5 s until starCount runs out, then shows the buttons. Example: 3
	/// stars appear at about 0.5, 1.0 and 1.5 s; with 0 stars the buttons appear on the first
	/// frame.
	/// </summary>
	void Update()
	{
		if (isProduction && resultState != null)
		{
			if (starCount > 0)
			{
				fTimeDelta += Time.deltaTime;
				if (fTimeDelta >= 0.5f)
				{
					fTimeDelta = 0.0f;
					starCount--;
					starObjs[currentStarCount].SetActive(true);
					currentStarCount++;
				}
			}
			else
			{
				isProduction = false;
				isInitResult = false;

				currentStarCount = 0;
				btnObj[0].SetActive(!isTutorial);
				btnObj[1].SetActive(true);

				// Outside the tutorial both buttons show side by side; in the tutorial only the
				// second shows, at the single position.
				if (!isTutorial)
				{
					Vector3 buttonPos = btnObj[0].transform.localPosition;
					buttonPos.x = btnPositions[1];
					btnObj[0].transform.localPosition = buttonPos;
					buttonPos = btnObj[1].transform.localPosition;
					buttonPos.x = btnPositions[2];
					btnObj[1].transform.localPosition = buttonPos;
				}
				else
				{
					Vector3 buttonPos = btnObj[1].transform.localPosition;
					buttonPos.x = btnPositions[0];
					btnObj[1].transform.localPosition = buttonPos;
				}
			}
		}
	}

	/// <summary>
	/// In bot-data editing the save box opens with the current game id as its step index.
	/// </summary>
	public void SetData(GARVEDEX.SC_StageModeShotResult packet)
	{
		this._packet = packet;
		ObjContent.SetActive(false);
        if (CommonDataCenter.isEditingBotData)
        {
            this.savePlayDataBox.SetStepIndex((int)CommonDataCenter.Provider.CurrentGameID());
            this.savePlayDataBox.gameObject.SetActive(true);
        }
	}

	public void InitStageResult()
	{
        // Without a packet from SetData nothing is shown.
        if (_packet == null) return;
        if (CommonDataCenter.isEditingBotData)
        {
            this.savePlayDataBox.gameObject.SetActive(true);
        }
        else
        {
            this.savePlayDataBox.gameObject.SetActive(false);
        }
        
		ObjContent.SetActive(true);

		int theme_code = CommonDataCenter.Provider.GetThemeCode();
		StageThemeInfo current_theme = ThreadSafeSingleton<Global_StageTable>.Instance.GetThemeInfo(theme_code);
		// An unknown theme leaves the content visible but unfilled.
		if (current_theme == null) return;

		long current_game_id = CommonDataCenter.Provider.CurrentGameID();
		// The thousands digit gives difficulty and the tens and hundreds digits the step. Example:
		// id 12345 gives difficulty 2, shown as "Normal", and step 34; difficultyStr covers digits
		// 0 to 3.
		int difficulty = (int)(current_game_id / 1000) % 10;
		int step_idx = (int)(current_game_id / 10) % 100;
		string[] difficultyStr = new string [4]{"", "Easy", "Normal", "Hard"};

		text_StageTitle.text = string.Format("[ffff00]{0}[ffffff] / {1} / STEP {2}", Localization.Get(current_theme.name_key), difficultyStr[difficulty], step_idx);

		resultLevel.SetData(CommonDataCenter.m_userInfo.gameNick, _packet.bonus_exp);

		resultState = null;
        resultState = this.missionInfo.InitMissionInfo((int)current_game_id, _packet.missionProgress);

        starCount = resultState.starTotalCount;

		if(_packet.mission_complete)
		{
			sprite_StageState.spriteName = "ob_21";
			stageState_Clear.SetActive(true);
			stageState_Failed.SetActive(false);
		}
		else
		{
			sprite_StageState.spriteName = "ob_21_g";
			stageState_Failed.SetActive(true);
			stageState_Clear.SetActive(false);
		}

		//궤적 슛 끔.
		GameManager.instance.ShotPredictor.Deactivate(false);        

        // When no step info is found, isTutorial keeps its previous value.
        StageStepInfo step_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);
		if (step_info != null)
            isTutorial = step_info.isTutorial;

		// Tells OnEnable to resume mission production; Update clears it when the reveal ends.
		isInitResult = true;
	}

	public void ChildProductionEnd()
	{
		// Starts the star reveal in Update together with the level production.
		isProduction = true;
		resultLevel.ProductionStart();
	}

	public void TremorProduction()
	{
		tremorTween.ResetToBeginning();
		tremorTween.enabled = true;
		tremorTween.PlayForward();
	}

	/// <summary>
	/// is_replay_pressed blocks repeated taps until OnEnable clears it; the restart callback runs
	/// before exp is computed and the panel hides.
	/// </summary>
	public void OnClick_Replay()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        if (!is_replay_pressed)
        {
            LoadingPanelManager.ShowTransparent("popupExitGame");
            GameManager.on_replay_loading_panel = true;
            is_replay_pressed = true;

            InGameUIGlobal.instance.ReStartBtnCallback();

            resultLevel.CalcExp();

            gameObject.SetActive(false);
        }
	}

	public void OnClick_OK()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		resultLevel.CalcExp();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Same as OnClick_OK without the button sound.
	/// </summary>
	public void Hide()
	{
		resultLevel.CalcExp();
		gameObject.SetActive(false);
	}

    public void OnBtn_SaveBotData()
    {
        // With no saved list nothing happens and the box stays open.
        List<SaveStageBotDataInfo> saveBotInfoList = this.savePlayDataBox.SaveBotInfoList;
        if (saveBotInfoList != null)
        {
            this.savePlayDataBox.gameObject.SetActive(false);
            GameManager.instance.SendPK_CS_END_STAGE_GAME(this._packet, saveBotInfoList);
        }
    }

    public void OnBtn_CancelSavingBotData()
    {
        this.savePlayDataBox.gameObject.SetActive(false);
        // Ends the stage without bot data.
        GameManager.instance.SendPK_CS_END_STAGE_GAME(this._packet);
    }
}

// Tip
public class InGameUI_Tip : MonoBehaviour
{
	/// <summary>
	/// Indexes Array_CaddieSpriteName; NONE maps to an empty sprite name.
	/// </summary>
	public enum eCaddieStatus
	{
		NONE = 0,
		MALE,
		FEMALE,
		MAX,
	}

	public UISprite Sprite_Background;
	private eCaddieStatus Enum_CaddieStatus = eCaddieStatus.MALE;
	public UISprite Sprite_Character;
	public UILabel Label_Description;

	public TweenPosition Animation_Tip;

	private readonly string[] Array_CaddieSpriteName =
	{
		string.Empty,
		"caddie_m01",	// 남캐디
		"caddie_g01",   // 여캐디

	};

	/// <summary>
	/// Measured on real time, so the tip lifetime ignores time scale.
	/// </summary>
	readonly float LIMIT_SHOW_TIP_TIME = 5.0f;

	float showingTipTime = 0.0f;

	void LateUpdate()
	{
		//얼마 지난후 자동으로 사라지기.
		if (gameObject.activeSelf)
		{
			// Example: a tip shown at 100 s hides once real time passes 105 s.
			if (showingTipTime + LIMIT_SHOW_TIP_TIME < Time.realtimeSinceStartup)
				Hide();
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ChangeText(string description)
	{
		Label_Description.text = description;
	}

	public void Show(string tipStr)
	{
		// The timer restarts even when the tip is then skipped for a start story.
		showingTipTime = Time.realtimeSinceStartup;

		//첫시합이면 
		byte shot_number = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);
		// A shot number of 0 is treated as 1, so both count as the first shot of the first map.
		if (shot_number == 1 && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
		{
			//시작 스토리 여부 확인
			bool storyExist = StoryScriptManager.Instance.isStoryExist(eStoryScriptShowType.START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx);
			if (storyExist)
			{
				//스토리 있으면 팁 메세지 뿌리지 않음.
				return;
			}
		}

		gameObject.SetActive(true);
		Animation_Tip.ResetToBeginning();
		Animation_Tip.enabled = true;
		Animation_Tip.PlayForward();

		// Uses the caddie last stored by the two-argument Show, male by default.
		Sprite_Character.spriteName = Array_CaddieSpriteName[(int)Enum_CaddieStatus];

		ChangeText(tipStr);
	}

	public void Show(string tipStr, eCaddieStatus caddie)
	{
		//첫시합이면 
		byte shot_number = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);
		if (shot_number == 1 && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
		{
			//시작 스토리 여부 확인
			bool storyExist = StoryScriptManager.Instance.isStoryExist(eStoryScriptShowType.START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx);
			if (storyExist)
			{
				//스토리 있으면 팁 메세지 뿌리지 않음.
				return;
			}
		}

		// Only reached when the tip will show, so a blocked tip keeps the earlier caddie; Show
		// repeats the story check.
		Enum_CaddieStatus = caddie;
		Show(tipStr);
	}

	public void OnClick_TipWindow()
	{
		Hide();
	}

	public void OnPress_Background()
	{
		Hide();
	}

}

// 스텟 Viewpoint
public class InGameUI_ViewPoint : MonoBehaviour
{
	public UISlider slider;
	public UIButton button;

	/// <summary>
	/// Copied from the slider every frame while both references are set, so it follows the slider
	/// even while hidden.
	/// </summary>
	public float angleValue = 0.0f;

	// Use this for initialization
	void Start()
	{
		button.gameObject.SetActive(false);
		slider.gameObject.SetActive(false);

		slider.value = 0.0f;
		angleValue = 0.0f;
	}

	/// <summary>
	/// Hides both controls but keeps the slider value and angleValue.
	/// </summary>
	public void Reset()
	{
		button.gameObject.SetActive(false);
		slider.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		if (slider != null && button != null)
		{
			angleValue = slider.value;
		}
	}

	/// <summary>
	/// Swaps the button for the slider and starts the angle at 0.
	/// </summary>
	public void OnBtn_LandingCamera()
	{
		button.gameObject.SetActive(false);

		slider.gameObject.SetActive(true);
		slider.value = 0.0f;
		angleValue = 0.0f;
	}
}
