/*
 * Builds and runs the in-game club picker for this mode: each InGameUI_ClubChangerItem_AI is one
 * club button, and InGameUI_ClubChanger_AI, reached through its static instance, owns the list of
 * owned base clubs and the current choice. Init must run before any selection call; it reads the
 * inventory, hides clubs that can't be used from the current lie, picks a starting club and sorts
 * the buttons. SelectTool and the prev/next steppers move selectedIdx, a position in
 * club_item_list. Each of them pushes the chosen club instance into the character detail so
 * abilities are recomputed, then updates the shot predictor's landing area. Update animates the
 * list's clip width after OnBtn_Open toggles it.
 */
using UnityEngine;
using System;
using Shared;
using System.Collections.Generic;

public class InGameUI_ClubChangerItem_AI : MonoBehaviour
{
	public UIButton Club_Bg;
	public UISprite Club_Sprite;
	public UILabel Club_Label;
	/// <summary>
	/// Set by Set_Info; every other member reads it, so Set_Info must run before Update_Sprite,
	/// get_club_index or OnBtn_Select.
	/// </summary>
	Club info;

	//배경
	readonly string[] bg_sprite_name =
	{
		"club_bt01",
		"club_bt02_03",
		"club_bt02_01",
		"club_bt02_04",
		"club_bt02_02",
		"club_bt02_05",
	};

	//타입
	readonly string[] club_sprite_name =
	{
		"club_bt_wood",
		"club_bt_iron",
		"club_bt_wedge",
		"club_bt_putter",
	};

	public void Set_Info(Club c_info, bool is_selected = false)
	{
		info = c_info;
		Update_Sprite(is_selected);
	}

	/// <summary>
	/// An active button takes the background whose array position equals its model type value,
	/// except club index 1, which always takes the WOOD entry; an inactive button takes entry 0 at
	/// half alpha. The icon array is offset by one, so model type value 1 uses its first entry.
	/// </summary>
	public void Update_Sprite(bool is_active)
	{
		if (is_active)
		{
			if (info.index == 1)
			{
				Club_Bg.normalSprite = bg_sprite_name[(int)Shared.eClubModelType.WOOD];
			}
			else
			{
				Club_Bg.normalSprite = bg_sprite_name[(int)info.model_type];
			}
			GetComponent<UIWidget>().alpha = 1.0f;
		}
		else
		{
			Club_Bg.normalSprite = bg_sprite_name[0];
			GetComponent<UIWidget>().alpha = 0.5f;
		}

		Club_Sprite.spriteName = club_sprite_name[(int)info.model_type - 1];
		Club_Label.text = info.short_name;
		return;
	}

	public int get_club_index()
	{
		return info.index;
	}

	public void OnBtn_Select()
	{
		// Hands the club's table index to the picker, which matches it against each owned club's
		// table index.
		InGameUI_ClubChanger_AI.instance.SelectTool((byte)info.index);
	}

}

public class InGameUI_ClubChanger_AI : MonoBehaviour
{
	List<Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>> club_item_list = new List<Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance>>();

	/// <summary>
	/// A position in club_item_list, not a club index; it is -1 until Init selects something, and
	/// SelectTool and UpdateClubAbilities index the list with it directly.
	/// </summary>
	int selectedIdx = -1;// for server
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null while no picker exists.
	/// </summary>
	public static InGameUI_ClubChanger_AI instance;

	public InGameUI_ClubChangerItem_AI selected_club;

	public UIGrid parent;
	public InGameUI_ClubChangerItem_AI item;
	public UIPanel grid_panel;
	public UIButton Btn_ClubList;

	// 스크롤 바 연출
	bool is_moving;
	bool is_going_out;
	float target_size;
	public float spare_distance = 5.0f;

	bool wait_setting;
	bool isInitialize;

	// 인덱스 저장
	Dictionary<int, InGameUI_ClubChangerItem_AI> club_obj_list = new Dictionary<int, InGameUI_ClubChangerItem_AI>();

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
		if (is_moving)
		{
			Vector4 clipRegion = grid_panel.baseClipRegion;
			float pre = clipRegion.z;
			// Centre x is minus half the width, so the region spans from minus width to zero and
			// the list grows leftward. Each frame the width closes 10 times deltaTime of its gap
			// and the centre 3 times, so at 60 fps the width moves about a sixth of the way.
			grid_panel.baseClipRegion = new Vector4(
				-Mathf.Lerp(pre / 2.0f, target_size / 2.0f, Time.deltaTime * 3.0f), 0, Mathf.Lerp(pre, target_size, Time.deltaTime * 10.0f), parent.cellHeight);

			// The test uses the width from before this frame's step; once that is within one unit,
			// the region snaps exactly to the target and the animation stops.
			if (Math.Abs(pre - target_size) < 1.0f)
			{
				grid_panel.baseClipRegion = new Vector4(-target_size / 2.0f, 0, target_size, parent.cellHeight);
				is_moving = false;
			}
		}
	}

	void UpdateClubAbilities()
	{
		Shared.CharacterInstanceDetail equippedItem = CommonDataCenter.GetCharacterDetail();
		// Writes the chosen club's instance into the character detail before recomputing
		// abilities, so the totals include that club; selectedIdx must be a valid position.
		equippedItem.base_club_instance = club_item_list[selectedIdx].instance;
		CommonDataCenter.UpdateAbilities(CommonDataCenter.CollectAbilityConfig());
	}

	public void Init(bool isPutt = false)
	{
		club_item_list.Clear();
		List<long> ownedClubs = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
		for(int i = 0; i < ownedClubs.Count; i++)
		{
			long instanceId = ownedClubs[i];
			Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> basicItem = CommonDataCenter.m_Inventory.GetBaseClub(instanceId);
			if (null != basicItem)
			{
				club_item_list.Add(basicItem);
			}
		}

		// The tutorial may rewrite the owned list through the ref before any choice is made.
		if(Tutorial_Manager.Instance.is_tutorial)
		{
			Tutorial_Processor.instance.Process_Init_ClubBag(ref club_item_list);
		}

		int selected_idx = -1;
		//club_inventory info process
		if(selectedIdx >= 0 && club_obj_list.ContainsKey(club_item_list[selectedIdx].info.club_detail_kind_cd))
		{
			// Turns off the highlight left from the previous Init or selection before the choices
			// are rebuilt.
			club_obj_list[club_item_list[selectedIdx].info.club_detail_kind_cd].Update_Sprite(false);
		}

		Shared.eClubModelType min_type = Shared.eClubModelType.MAX;
		
		// A zero recommended destination means none has been set yet for this shot, so the best
		// view point from the start position is used.
		if (GameManager_AI.recommended_dest == Vector3.zero)
		{			
			GameManager_AI.recommended_dest = Ground.GetBestViewPoint(GameManager_AI.shot_start_pos);
		}

		// Flat distance from the shot start to the recommended point, converted from metres to
		// yards.
		float pin_distance = NSUtils.GetDistance2D(GameManager_AI.recommended_dest, GameManager_AI.shot_start_pos) * Shared.constants.METER_TO_YARD;

		for (int i = 0; i < club_item_list.Count; ++i)
		{
			Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> equippedItem = club_item_list[i];

			int _index = equippedItem.info.club_detail_kind_cd;
			Shared.Club info = Shared.ClubListTable.GetClubByTableIndex(_index);

			// 임시
			if(null == info)
			{
				continue;
			}

			// Copies the owned item's driving distance into the table club, which the putter range
			// check and FindMaxDistanceClub read later.
			info.shot_max_distance = equippedItem.info.driving_distance;

			// A button is created once per club index and reused on later Inits, where it is only
			// reactivated.
			if (club_obj_list.ContainsKey(info.index) == false)
			{				
				InGameUI_ClubChangerItem_AI club = (InGameUI_ClubChangerItem_AI)Instantiate(item);
				club.name = info.index.ToString();
				club.transform.parent = parent.transform;
				club.transform.localPosition = Vector3.zero;
				club.GetComponent<UIWidget>().alpha = 0.5f;
				
				club.Set_Info(info);
				club_obj_list.Add(info.index, club);				
			}
			else
			{
				club_obj_list[info.index].gameObject.SetActive(true);
			}

			// Clubs marked UNUSABLE or MAX for the current lie are hidden and take no part in the
			// selection.
			if (info.usable_type[(int)GameManager_AI.shot_land_type] == Shared.eClubUsableType.UNUSABLE || info.usable_type[(int)GameManager_AI.shot_land_type] == Shared.eClubUsableType.MAX)
			{
				club_obj_list[info.index].gameObject.SetActive(false);
			}
			else
			{
				
				if (info.model_type == Shared.eClubModelType.PUTTER)
				{
					bool button_active = can_Putter_Use(info, pin_distance);
					club_obj_list[info.index].gameObject.SetActive(button_active);
				}

				// On the green only a putter is shown in selected_club, in a bunker only a wedge,
				// and on other lies every usable club, so the last usable one in list order ends
				// up shown.
				if (GameManager_AI.shot_land_type == Shared.eShotLandType.GREEN)
				{					
					if (info.model_type == Shared.eClubModelType.PUTTER)
					{
						selected_club.Set_Info(info, true);
					}
				}
				else if(GameManager_AI.shot_land_type == Shared.eShotLandType.BUNKER)
				{
					if (info.model_type == Shared.eClubModelType.WEDGE)
					{
						selected_club.Set_Info(info, true);
					}
				}
				else
				{
					selected_club.Set_Info(info, true);
				}
				
				// Set for every usable club, so after the loop it holds the last usable position,
				// which keeps it valid for the SelectTool calls below.
				selectedIdx = i;
				
				// A putter reaches its own range plus spare_distance; any other club uses 95
				// percent of the shot's max distance, the same figure for all. With a shot max of
				// 200 and a pin at 120, 190 > 120, so every usable non-putter qualifies and the
				// last one in the list wins.
				float target_distance = info.model_type == Shared.eClubModelType.PUTTER ? info.shot_max_distance + spare_distance : GameManager_AI.shot_max_distance * 0.95f; // ** 이부분 퍼팅일시.

				if (target_distance > pin_distance)
				{
					selected_idx = info.index;
					min_type = info.model_type;
				}
			}
		}

		// In a stage putting mission a non-putter pick is dropped so the fallback search runs.
		if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE && StageModeProcessor.IsPuttingMission() && min_type != Shared.eClubModelType.PUTTER)
			selected_idx = -1;

		if (selected_idx >= 0)
		{
			SelectTool((byte)selected_idx, false);
		}
		else
		{
			Shared.Club select_club = null;
			// select_club stays null if no club passes the filters; the fallback below handles that.
			selectedIdx = FindMaxDistanceClub(GameManager_AI.shot_land_type, ref select_club);
			if (null != select_club)
			{
				SelectTool((byte)select_club.index, false);
			}
		}

		// When nothing was found, the first owned club is used; this assumes the list isn't empty,
		// and Init stops here if that club has no table entry.
		if (selectedIdx < 0)
		{
			selectedIdx = 0;
			Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> equippedItem = club_item_list[0];
			Shared.Club info = Shared.ClubListTable.GetClubByTableIndex(equippedItem.info.club_detail_kind_cd);
			if (null == info)
			{
				return;
			}

			SelectTool((byte)info.index, false);
		}

		//tutorial process
		if (Tutorial_Manager.Instance.is_tutorial)
		{
			Shared.Club _club = null;
			Tutorial_Processor.instance.Process_ClubSelect(ref _club);
			if(null != _club)
			{
				SelectTool((byte)_club.index, false);
			}
		}

		//setting default
		parent.onCustomSort = ClubSort;
		// Buttons are ordered by club index through ClubSort before repositioning.
		parent.repositionNow = true;
		parent.Reposition();

		//updating select info
		club_obj_list[club_item_list[selectedIdx].info.club_detail_kind_cd].Update_Sprite(true);
		GameManager_AI.instance.ShotPredictor.SetLandingArea(selectedIdx);
		UpdateClubAbilities();
		
		// OnBtn_Open toggles, so a list that was open is closed here and shrinks back to zero
		// width.
		if (is_going_out)
		{
			OnBtn_Open();
		}

		isInitialize = true;
	}

	private bool can_Putter_Use(Shared.Club club_info, float distance)
	{
		// True when the pin is within the putter's range plus spare; a range of 30 and a spare of
		// 5 allow up to 35.
		return distance <= club_info.shot_max_distance + spare_distance ? true : false;
	}

	public void SelectTool(byte club_index, bool uiChange = true)
	{	
		// Clears the highlight at the current position first; this reads
		// club_item_list[selectedIdx], so selectedIdx must already be valid.
		if (club_obj_list.ContainsKey(club_item_list[selectedIdx].info.club_detail_kind_cd))
		{
			club_obj_list[club_item_list[selectedIdx].info.club_detail_kind_cd].Update_Sprite(false);
		}		

		for (int i=0 ; i < club_item_list.Count; ++i)
		{
			int _index = club_item_list[i].info.club_detail_kind_cd;
			Shared.Club info = Shared.ClubListTable.GetClubByTableIndex(_index);
			if(null == info)
			{
				continue;
			}

			// Matches by table club index; if no owned club matches, selectedIdx stays unchanged
			// and the old club is highlighted again below.
			if (info.index == club_index)
			{
				selectedIdx = i;
				UpdateClubAbilities();
				GameManager_AI.instance.ShotPredictor.SetLandingArea(club_index, uiChange);
				selected_club.Set_Info(info, true);
				break;
			}
		}

		club_obj_list[club_item_list[selectedIdx].info.club_detail_kind_cd].Update_Sprite(true);

		GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_ROTATE_TOOL);

		// 관전 카메라에서 툴 선택시 예측 카메라로 변경
		CameraManager_AI.instance.isViewCameraMoving = false;
		GameManager_AI.instance.ShotPredictor.isSelectlandingArea = false;
		GameManager_AI.GetInGameUI().ViewSlider.value = 0.0f;
		CameraManager_AI.instance.SetLandingAreaCamera(false);
		GameManager_AI.SetReadyToShotAngle();
		GameManager_AI.GetInGameUI().ShotGauge.UpdateShotGaugeValue();
	}

	public void SelectPrevTool()
	{
		// Steps stop at the list's ends without wrapping, and neither stepper changes the button
		// highlights or selected_club.
		if (selectedIdx > 0)
			selectedIdx--;

		UpdateClubAbilities();
		int clubIdx = club_item_list[selectedIdx].info.club_detail_kind_cd;
		GameManager_AI.instance.ShotPredictor.SetLandingArea(clubIdx);
		GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_ROTATE_TOOL);
	}

	public void SelectNextTool()
	{
		if (selectedIdx < club_item_list.Count - 1)
			selectedIdx++;
		UpdateClubAbilities();
		int clubIdx = club_item_list[selectedIdx].info.club_detail_kind_cd;
		GameManager_AI.instance.ShotPredictor.SetLandingArea(clubIdx);
		GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_ROTATE_TOOL);
	}

	public Shared.Global_BaseClubItemInfo GetSelectedToolInfo()
	{
		// Returns null before the first selection or when the position is out of range.
		if (selectedIdx < 0 || selectedIdx >= club_item_list.Count)
			return null;

		return club_item_list[selectedIdx].info;
	}

	public Club GetSelectedClub()
	{
		int selected_idx = 0;
		if (club_item_list.Count == 0)
		{
			return null;
		}
		else
		{
			// An out-of-range position falls back to the first owned club instead of null; only an
			// empty list returns null.
			if(selectedIdx < 0 || selectedIdx >= club_item_list.Count)
			{				
				selected_idx = 0;				
			}
			else
			{				
				selected_idx = selectedIdx;
			}
		}

		Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> invenInfo;
		Shared.Global_BaseClubItemInfo equippedItem;
		invenInfo = club_item_list[selected_idx];
		equippedItem = invenInfo.info;
		
		Shared.Club info = Shared.ClubListTable.GetClubByTableIndex(equippedItem.club_detail_kind_cd);
		return info;
	}

	public Club GetSelectedClub(int index)
	{
		if (index < 0 || index >= club_item_list.Count)
		{
			return null;
		}
		Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> invenInfo;
		Shared.Global_BaseClubItemInfo equippedItem;
		invenInfo = club_item_list[index];
		equippedItem = invenInfo.info;

		Shared.Club info = Shared.ClubListTable.GetClubByTableIndex(equippedItem.club_detail_kind_cd);
		return info;
	}

	public int ClubSort(Transform a, Transform b)
	{
		InGameUI_ClubChangerItem_AI ia = a.GetComponent<InGameUI_ClubChangerItem_AI>();
		InGameUI_ClubChangerItem_AI ib = b.GetComponent<InGameUI_ClubChangerItem_AI>();

		// Ascending by club table index.
		return ia.get_club_index().CompareTo(ib.get_club_index());
	}

	public void OnBtn_Open()
	{
		is_moving = true;
		is_going_out = ! is_going_out;

		if (is_going_out)
		{
			// The width fits every grid child plus 10 units, so 5 children with a cellWidth of 80
			// give 410.
			target_size = (parent.GetChildList().Count * parent.cellWidth) + 10.0f;
			Btn_ClubList.normalSprite = "club_bt03";
		}
		else
		{
			target_size = 0;
			Btn_ClubList.normalSprite = "club_bt04";
		}

		parent.transform.localPosition = Vector3.zero;
	}

	int FindMaxDistanceClub(Shared.eShotLandType landType, ref Shared.Club info)
	{
		int found_idx = -1;
		// Starting at zero means a club with no positive range is never picked.
		float max_distance = 0.0f;

		for (int i = 0; i < club_item_list.Count; ++i)
		{
			Shared.Club equippedItem = Shared.ClubListTable.GetClubByTableIndex(club_item_list[i].info.club_detail_kind_cd);
			if(null == equippedItem)
			{
				continue;
			}

			// On the green only putters pass; away from the tee any club whose short name maps to
			// eClubDetailType.DRIVER is skipped; in a bunker only wedges pass.
			if (landType == Shared.eShotLandType.GREEN && equippedItem.model_type != Shared.eClubModelType.PUTTER)
			{
				continue;
			}
			else if (landType != Shared.eShotLandType.TEESHOT && NSUtils.GetClubDetailTypeByShortName(equippedItem.short_name) == Shared.eClubDetailType.DRIVER)
			{
				continue;
			}
			else if (landType == Shared.eShotLandType.BUNKER && equippedItem.model_type != Shared.eClubModelType.WEDGE)
			{
				continue;
			}

			if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE && StageModeProcessor.IsPuttingMission() && equippedItem.model_type != Shared.eClubModelType.PUTTER)
			{
				continue;
			}

			// The strict comparison keeps the earlier club in the list on ties.
			if (max_distance < equippedItem.shot_max_distance)
			{
				info = equippedItem;
				max_distance = equippedItem.shot_max_distance;
				found_idx = i;
			}
		}

		// Returns -1 and leaves info untouched when no club passed the filters.
		return found_idx;
	}

	void OnToolSelected(int club_index)
	{
		SoundManager.PlayEffectSound(eEffectSound.CHANGE_EQUIP);
		// The button handlers below pass fixed club table indices and select with uiChange set to
		// true, after the change sound.
		SelectTool((byte)club_index, true);
	}

	public void OnBtn_ToolSelected_DR()
	{
		OnToolSelected(1);
	}

	public void OnBtn_ToolSelected_W3()
	{
		OnToolSelected(2);
	}

	public void OnBtn_ToolSelected_W5()
	{
		OnToolSelected(3);
	}

	public void OnBtn_ToolSelected_I4()
	{
		OnToolSelected(4);
	}

	public void OnBtn_ToolSelected_I5()
	{
		OnToolSelected(5);
	}

	public void OnBtn_ToolSelected_I6()
	{
		OnToolSelected(6);
	}

	public void OnBtn_ToolSelected_I7()
	{
		OnToolSelected(7);
	}

	public void OnBtn_ToolSelected_I8()
	{
		OnToolSelected(8);
	}

	public void OnBtn_ToolSelected_I9()
	{
		OnToolSelected(9);
	}

	public void OnBtn_ToolSelected_PW()
	{
		OnToolSelected(10);
	}

	public void OnBtn_ToolSelected_AW()
	{
		OnToolSelected(11);
	}

	public void OnBtn_ToolSelected_SW()
	{
		OnToolSelected(12);
	}

	public void OnBtn_ToolSelected_LW()
	{
		OnToolSelected(13);
	}

	public void OnBtn_ToolSelected_SP()
	{
		OnToolSelected(14);
	}

	public void OnBtn_ToolSelected_LP()
	{
		OnToolSelected(15);
	}

}
