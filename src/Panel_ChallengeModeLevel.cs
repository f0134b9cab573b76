/*
 * Shows the difficulty levels of one challenge and the chosen level's title, mission, recommended
 * skill and play cost, then starts a challenge game on the server. InitMain fills the level slots
 * sorted by level and selects the first one. After that, level slots call SetChallengeInfo, which
 * stores the chosen level in m_level_info. The start button copies that level's index into
 * m_game_idx, checks the remaining play count, may show a one-time costume notice, and sends the
 * start request. StartStageResponseFunc reads m_game_idx, so it must be set before the request
 * goes out; on success it fills the shared game state in CommonDataCenter and loads the in-game
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class Panel_ChallengeModeLevel : MonoBehaviour 
{
	public Slot_ChallengeTitle Slot_ChallengeTitle;
	public Slot_ChallengeMission Slot_Mission;
	public Slot_RecommendSkill Slot_Skill;

	public UISprite Sprite_TokenIcon;
	public UILabel Text_TokenName;
	public UILabel Text_TokenNum;

	public Slot_ChallengeModeLevel[] Slot_Levels;

	public UISprite Sprite_ThemeImg;
	public GameObject Obj_Background;
	private GameObject Img_Background;
	private string pre_theme_background_img = string.Empty;

	public QualityButtonGroup ButtonGroup;

	public Slot_RemainTime RemainTime;

	/// <summary>
	/// Step index of the game being started. Both start paths write it, and the response coroutine
	/// reads it back to set up the round, look up its maps and fill the start log.
	/// </summary>
	private int m_game_idx; 

	/// <summary>
	/// Challenge passed to InitMain; on a successful start its index becomes the licence index of
	/// the game.
	/// </summary>
	private Shared.ChallengeInfo m_challenge_info;
	/// <summary>
	/// Level currently shown. It stays null until InitMain or a level slot selects one, and
	/// OnBtn_GameStart does nothing while it is null.
	/// </summary>
	private Shared.ChallengeLevelInfo m_level_info;


	public GameObject Btn_EditBotData;
	public Popup_InputBotSeq PopUp_InputBotSeq;


	/// <summary>
	/// challenge_info.levelInfos is read before any null check, so both must be set. SetLevelSlot
	/// sorts the caller's list in place, so index 0 below is the lowest level.
	/// </summary>
	public void InitMain(Shared.ChallengeInfo challenge_info)
	{
		m_challenge_info = challenge_info;
		SetLevelSlot(challenge_info.levelInfos);

		// Selects and shows the lowest level, so when levels exist the panel never opens with
		// nothing chosen.
		if (challenge_info != null && challenge_info.levelInfos.Count > 0)
		{
			ButtonGroup.SetButton(0);
			SetChallengeInfo(challenge_info.levelInfos[0]);
		}

		// The countdown uses the shared challenge end time, not this challenge's own. Its callback
		// sends the player back to the challenge list through ShowEndTimePopup.
		RemainTime.SetRemainTime(CommonDataCenter.m_ChallengeInfo.endTime);
		RemainTime.SetCallback(ShowEndTimePopup);

		// The key joins the nickname, the story type name and the challenge index, so the intro
		// story plays once per player per challenge. The stored byte reads 0 until it is set to 1
		// below.
		string key = CommonDataCenter.m_userInfo.gameNick + eStoryScriptShowType.FIRST_CHALLENGE_LEVEL.ToString() + challenge_info.index;
		bool isFirstShow = DataManager.GetData_Byte(key, 0) == 0;
		if (isFirstShow)
		{
			StoryScriptManager.Instance.InitStory(eStoryScriptShowType.FIRST_CHALLENGE_LEVEL, challenge_info.index, null);
			StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.FIRST_CHALLENGE_LEVEL, challenge_info.index);

			DataManager.PutData_Byte(key, 1);
			DataManager.Save();
		}
	}


	/// <summary>
	/// Also used for ERR_REQUEST_MODE_DOES_NOT_OPENED replies. Confirming the popup hides this
	/// panel and shows the challenge list.
	/// </summary>
	private void ShowEndTimePopup()
	{
		PopupManager.ViewPopup1(Localization.Get("ERR_REQUEST_MODE_DOES_NOT_OPENED"), ShowChallengePopup, PopupColorType.Blue, false);
	}

	private void ShowChallengePopup()
	{
		this.gameObject.SetActive(false);
		PanelManager.ShowPanel("Panel_ChallengeMode", true);
	}


	/// <summary>
	/// Sorts in place by ascending level, then fills slot i with level i. Slots beyond the level
	/// count are hidden, levels beyond the slot count get no slot, and every shown slot is opened.
	/// </summary>
	private void SetLevelSlot(List<Shared.ChallengeLevelInfo> levelInfos)
	{
		levelInfos.Sort(delegate(Shared.ChallengeLevelInfo level_info_a, Shared.ChallengeLevelInfo level_info_b)
		                {
			return level_info_a.level.CompareTo(level_info_b.level);
		});
		
		for (int i = 0; i < Slot_Levels.Length; i++)
		{
			if (i < levelInfos.Count)
			{
				Slot_Levels[i].gameObject.SetActive(true);
				
				Shared.ChallengeLevelInfo level_info = levelInfos[i];
				if (i > 0)
				{
					Slot_Levels[i].SetLevelSlot(level_info, true);
				}
				else
				{
					Slot_Levels[i].SetLevelSlot(level_info, true);
				}
			}
			else
			{
				Slot_Levels[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Entry point for a level slot's button. m_level_info is stored first because
	/// SetRecommendSkill and the start and bot-edit buttons read it.
	/// </summary>
	public void SetChallengeInfo(Shared.ChallengeLevelInfo level_info)
	{
		m_level_info = level_info;

		SetBackground(level_info.index);
		Slot_ChallengeTitle.SetTitle(level_info);
		Slot_ChallengeTitle.SetChallengeLevel(level_info.level, true);
		SetMissionInfo(level_info.index);
		SetRecommendSkill(level_info.recommendSkills);
		SetTokenNum();
	}

	private void SetBackground(int step_index)
	{
		// transfer_gameidx extracts the theme digit of the step index; an unknown theme leaves the
		// images untouched.
		int threme_code = Shared.GlobalStageModeData.transfer_gameidx(step_index, Shared.GlobalStageModeData.StageGameDigit.THEME);
		Shared.StageThemeInfo themeInfo = Shared.Global_StageTable.Instance.GetThemeInfo(threme_code);
		if (themeInfo == null)
		{
			return;
		}
		
		Sprite_ThemeImg.spriteName = themeInfo.themeImg_square;

		string backgroundImg = themeInfo.backgroundImg;
		// Rebuilds the background only when the image name changes, and destroys the previous
		// object so a single background stays under Obj_Background. Switching between levels of
		// the same theme keeps the existing one.
		if (pre_theme_background_img.CompareTo(backgroundImg) != 0)
		{
			this.pre_theme_background_img = backgroundImg;

			if (this.Img_Background != null)
			{
				Destroy(this.Img_Background);
			}
			
			Img_Background = CDNImageDrawer.instance.MakeStageImageObject(backgroundImg,
			                                                              CDNImageDrawer.eStageImageDrawerType.BACKGROUND,
			                                                              this.Obj_Background, 
			                                                              Color.white, 
			                                                              -1);
		}
	}

	private void SetMissionInfo(int step_index)
	{
		this.Slot_Mission.SetMission(step_index);
	}
	
	private void SetRecommendSkill(List<int> recommendSkills)
	{
		// A null list leaves the skill slot as it was, and an empty one hides it. Only the first
		// recommended skill is shown.
		if (recommendSkills == null)
		{
			return;
		}

		if (recommendSkills.Count > 0)
		{
			Slot_Skill.gameObject.SetActive(true);
			Slot_Skill.SetSkill(m_level_info.recommendSkills[0]);
		}
		else 
		{
			Slot_Skill.gameObject.SetActive(false);
		}
	}
	 
	/// <summary>
	/// While free plays remain, shows the count: 2 of 5 left reads "(2 / 5)" with the 2 in yellow.
	/// At zero it shows the cost item's icon, its name (empty if the item is unknown) and the
	/// quantity charged, such as "-1".
	/// </summary>
	public void SetTokenNum()
	{
		int max_count = CommonDataCenter.m_ChallengeInfo.maxPlayCount;
		int cur_count = CommonDataCenter.m_ChallengeInfo.remainPlayCount;

		if (cur_count > 0)
		{
			Sprite_TokenIcon.enabled = false;
			Text_TokenName.text = Localization.Get("CHALLENGE_LEVEL_CHANCE_NAME");
			Text_TokenNum.text = string.Format("([FFF000]{0}[-] / {1})", cur_count, max_count);
		}
		else 
		{
			Sprite_TokenIcon.enabled = true;

			string item_name = string.Empty;
			Shared.ItemInfo itemInfo = Shared.Global_ItemTable.GetItemInfo(CommonDataCenter.m_ChallengeInfo.costItemIndex);
			if (itemInfo != null)
			{
				item_name = Localization.Get(itemInfo.item_name);
			}

			Text_TokenName.text = item_name;
			Text_TokenNum.text = string.Format("[FFF000]-{0}[-]", CommonDataCenter.m_ChallengeInfo.costItemQty);
		}
	}

	public void OnBtn_GameStart()
	{
		if (m_level_info == null)
		{
			return;
		}
		
		m_game_idx = m_level_info.index;

		// With no plays left, the recharge popup opens instead and refreshes the token display
		// through SetTokenNum.
		if (CommonDataCenter.m_ChallengeInfo.remainPlayCount <= 0)
		{
			PopupManager.ViewChallengeRecharge(SetTokenNum, null);
			return;
		}

		// The costume notice appears once per nickname. If the stored flag is still 0 and
		// CheckDefaultCostume finds a match, the popup's confirm sends the request and the flag is
		// set to 1, so later starts skip the notice.
		bool isOpenDefaultItemNotice = DataManager.GetData_Byte("DEFAULT_ITEM_NOTICE" + CommonDataCenter.m_userInfo.gameNick, 0) == 1;
		if (!isOpenDefaultItemNotice && CheckDefaultCostume())
		{
			PopupManager.ViewPopup2(Localization.Get("NOTIFY_STAGE_DEFAULT_ITEM"), SendPKS_CS_START_GAME, null, PopupColorType.Yellow);
			DataManager.PutData_Byte("DEFAULT_ITEM_NOTICE" + CommonDataCenter.m_userInfo.gameNick, 1);
		}
		else
		{
			SendPKS_CS_START_GAME();
		}
	}
	
	/// <summary>
	/// Returns true when any inventory clothes item shares a clothes type with an equipped base
	/// item, for example a base top worn while another top sits in the inventory. Returns false
	/// when there is no character or costume list.
	/// </summary>
	private bool CheckDefaultCostume()
	{
		Shared.CharacterInstanceDetail character_instance = CommonDataCenter.GetCharacterDetail();
		if (character_instance == null)
		{
			return false;
		}
		
		List<Shared.Global_ClothesItemInstance> my_costume_list = character_instance.costume_item_list;
		if (my_costume_list == null)
		{
			return false;
		}
		
		// Clothes types of the equipped items flagged as base clothes.
		List<byte> my_clothkind_list = new List<byte>();
		
		for (int i = 0; i < my_costume_list.Count; i++)
		{
			Shared.Global_ClothesItemInfo itemInfo = Shared.Global_ClothesItemTable.GetItemInfo(my_costume_list[i].item_index);
			if (itemInfo != null && itemInfo.is_base_clothes == 1)
			{
				my_clothkind_list.Add(itemInfo.clothes_type_cd);
			}
		}
		
		List<long> inventory_costume_list = CommonDataCenter.m_Inventory.GetPlayerClothesItems();
		for (int i = 0; i < inventory_costume_list.Count; i++)
		{
			Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> inventoryItem = CommonDataCenter.m_Inventory.GetClothesItem(inventory_costume_list[i]);
			for (int n = 0; n < my_clothkind_list.Count; n++)
			{
				if (inventoryItem.info.clothes_type_cd == my_clothkind_list[n])
				{
					return true;
				}
			}
		}
		
		return false;
	}

	private void BuyTeepin()
	{
		Panel_CashShop.Buy_Item(1, Shared.eGlobal_ItemType.PLAY_TOKEN);
	}

	/// <summary>
	/// Normal start. A zero step index sends nothing. It clears the bot-editing flag and the last
	/// shot info before building the request.
	/// </summary>
	private void SendPKS_CS_START_GAME()
	{
		if (m_game_idx == 0)
		{
			return;
		}

		CommonDataCenter.isEditingBotData = false;

		GARVEDEX.CS_StartStageGlobal SendData = new GARVEDEX.CS_StartStageGlobal();
		SendData.gameId = m_game_idx;
		SendData.mode = Shared.eGameModeGlobal.CHALLENGE;
		CommonDataCenter.m_LastShotInfo.Set(0, 0, 0, 0);
		
		// The packet is serialized with PacketManager's asy and compressCD settings, and
		// StartStageResponseFunc reads the reply with the same settings.
		string msg = LitJson.JsonMapper.ToPacketJson<GARVEDEX.CS_StartStageGlobal>(SendData, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/StartStage.aspx",
		                                              msg, (StartStageResponseFunc), true, false);
	}

	/// <summary>
	/// Bot-editing start from the bot-sequence popup. It sets m_game_idx itself, turns bot editing
	/// on and sends the chosen bot list with the request; the reply goes to the same handler.
	/// </summary>
	private void SendPKS_CS_START_GAME(int game_idx, List<Shared.LoadStageBotDataInfo> loadBotList)
	{
		m_game_idx = game_idx;
		CommonDataCenter.isEditingBotData = true;

		GARVEDEX.CS_StartStageGlobal SendData = new GARVEDEX.CS_StartStageGlobal();
		SendData.gameId = m_game_idx;
		SendData.mode = Shared.eGameModeGlobal.CHALLENGE;
		SendData.loadBotSeqs = loadBotList;
		CommonDataCenter.m_LastShotInfo.Set(0, 0, 0, 0);

		string msg = LitJson.JsonMapper.ToPacketJson<GARVEDEX.CS_StartStageGlobal>(SendData, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/StartStage.aspx",
		                                              msg, (StartStageResponseFunc), true, false);
	}


	/// <summary>
	/// Yields the request, then stops silently on a transport error or when the packet or its
	/// error_info is null. A parse exception is reported with its first stack frame and ends the
	/// coroutine.
	/// </summary>
	private IEnumerator StartStageResponseFunc(WWW www)
	{ 
		yield return www;

		if (www.error == null)
		{
			GARVEDEX.SC_StartStageGlobal packet = null;
			try
			{
				packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_StartStageGlobal>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			}
			catch(Exception e)
			{
				string error = string.Format("Exception: {0}, Stack: {1}, asy: {2}", e.Message,
				                             new System.Diagnostics.StackTrace(e, true).GetFrame(0) != null ?
				                             new System.Diagnostics.StackTrace(e, true).GetFrame(0).ToString() : string.Empty,
				                             PacketManager.Instance.asy);
				PacketManager.Instance.SendErrorReport("StartStageResponseFunc", error);
				yield break;
			}
			
			if ((packet == null) || (packet.error_info == null))
			{
				yield break;
			}
			
			// Each known error code gets its own popup or recharge offer; any other code is
			// reported and shown through its localized name.
			if (packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
			{
				if (packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
				}
				else if (packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
				{
					PacketManager.Instance.ShowNotExistsProgressGame();
				}
				else if (packet.error_info.error_code == Shared.eErrorCode.ERR_YOU_HAVE_ALREADY_JOIN_IN_GAME)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_69"), null, PopupColorType.Blue, false);
				}
				else if (packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_EXISTS_GAME_INDEX)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_70"), null, PopupColorType.Blue, false);
				}
				else if (packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_ENOUGH_PLAY_TOKEN)
				{
					PopupManager.ViewPopup2(Localization.Get("ERR_NOT_ENOUGH_PLAY_TOKEN"), BuyTeepin, null, PopupColorType.Yellow);
				}
				else if (packet.error_info.error_code == Shared.eErrorCode.ERR_USE_PLAY_COUNT_UP)
				{
					PopupManager.ViewChallengeRecharge(SetTokenNum, null);
				}
				else if (packet.error_info.error_code == Shared.eErrorCode.ERR_REQUEST_MODE_DOES_NOT_OPENED)
				{
					ShowEndTimePopup();
				}
				else 
				{
					PacketManager.Instance.SendErrorReport(packet.error_info);
					PopupManager.ViewPopup1(Localization.Get(packet.error_info.error_code.ToString()), null, PopupColorType.Blue, false);
				}
				
				yield break;
			}
			
			// Success path: copies bots, player order, mode, hole and wind data into
			// CommonDataCenter before the in-game scene load is requested.
			SoundManager.PlayEffectSound(eEffectSound.BUTTON_GO);
			
			CommonDataCenter.m_BotDataList = packet.botDatas.Values.ToList();
			CommonDataCenter.m_PlayerOrder = packet.playerOrder;
			
			// Challenge games run as stage-mode games, and the challenge index is stored as the
			// licence index below.
			CommonDataCenter.GameMode = Shared.eGameMode.StageModeGame;
			CommonDataCenter.GameModeGlobal = Shared.eGameModeGlobal.STAGE;
			CommonDataCenter.m_GlobalStageModeData.game_idx = m_game_idx;
			CommonDataCenter.m_progressGameInfo.shot_init.Reset();
			CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count = packet.usableSkillCount;
			CommonDataCenter.m_progressHoleScore.Reset(CommonDataCenter.m_StageModeData.current_hole_idx);
			CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
			CommonDataCenter.m_GlobalStageModeData.SetMapIndices(Shared.Global_StageTable.Instance.GetStepInfo(m_game_idx).map);	// the holes, which the loading screen shows before the round reads them
			CommonDataCenter.m_licence_idx = m_challenge_info.index;
			
			CommonDataCenter.game_environment.wind_dir = packet.gameEnvironment.wind_dir;
			CommonDataCenter.game_environment.wind_speed = packet.gameEnvironment.wind_speed;
			CommonDataCenter.game_environment.events = packet.gameEnvironment.events;
			
			CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = packet.gameEnvironment.wind_dir;
			CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = packet.gameEnvironment.wind_speed;
			CommonDataCenter.m_userInfo.picked_random_box = 0;
			
			// VS_MODE_CHECK holds a JSON list of step indices, and the skip flag is set only if
			// that list contains this game. Outside VS mode the flag keeps its previous value.
			if (CommonDataCenter.m_GlobalStageModeData.isVSMode == true)
			{
				string vs_mode_check = DataManager.GetData_String("VS_MODE_CHECK", null);
				if (vs_mode_check != null)
				{
					List<int> check_list = LitJson.JsonMapper.ToObject<List<int>>(vs_mode_check);
					if (check_list.Contains(m_game_idx))
					{
						CommonDataCenter.m_IsVsModeSkip = true;
					}
					else 
					{
						CommonDataCenter.m_IsVsModeSkip = false;
					}
				}
				else 
				{
					CommonDataCenter.m_IsVsModeSkip = false;
				}
			}
			
			SoundManager.StopBGMStageMain();
			
			CommonDataCenter.SetTEEPEG(packet.token);
			CommonDataCenter.SetGOLD(packet.money);
			CommonTopMenuGlobal.UpdateTopMenu();
			
			CommonDataCenter.m_GlobalStageModeData.aquired_star = packet.star;

			// Server counts replace the local ones, which SetTokenNum reads.
			CommonDataCenter.m_ChallengeInfo.remainPlayCount = packet.remainPlayCount;
			CommonDataCenter.m_ChallengeInfo.rechargeCount = packet.rechargeCount;
			
			SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
			
			// The start log is built after the scene load is requested, with UseTee fixed at 1 and
			// gold and cash at 0.
			BelmeLia.LOG_GAME_GAMESTART logbody = new BelmeLia.LOG_GAME_GAMESTART();
			logbody.PlayKey = packet.gameSeq;
			logbody.PlayMode = ((int)packet.playMode).ToString();
			logbody.Stage = m_game_idx;
			logbody.Level = CommonDataCenter.m_userInfo.GetLevel();
			logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
			logbody.TopClear = CommonDataCenter.m_slog_TopClear;
			logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
			logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
			logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
			logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin;
			logbody.AutoPlay = "N";
			logbody.UseTee = 1;
			logbody.UseGold = 0;
			logbody.UseCash = 0;
			logbody.MyTee = CommonDataCenter.GetTEEPEG();
			logbody.MyGold = CommonDataCenter.GetGOLD();
			logbody.MyCash = CommonDataCenter.GetCASH();
			CommonDataCenter.m_slog_GetStoneLv1.Init();
			BelmeLiaManager.Instance.SendLog_GAME_GAMESTART(logbody);
			
			CommonDataCenter.m_slog_GameSeq = packet.gameSeq;
		}
	}
	

	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		this.gameObject.SetActive(false);
		PanelManager.ShowPanel("Panel_ChallengeMode", true);
	}

	public void OnBtn_Home()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		SceneChanger.instance.LoadLevel("Scene_MainGlobal");
		SoundManager.StopBGMStageMain();
		SoundManager.StartBGMLobby();
	}


	public void OnBtn_EditBotData()
	{
		// Opens the bot-sequence popup only for a non-zero step index; m_level_info must already
		// be set.
		if(m_level_info.index != 0)
		{
			PopUp_InputBotSeq.SetStepIndex(m_level_info.index);
			PopUp_InputBotSeq.gameObject.SetActive(true);
		}
	}

	public void OnBtn_InputBotSeqCancel()
	{
		PopUp_InputBotSeq.gameObject.SetActive(false);
	}

	public void OnBtn_StartEditingBotData()
	{
		List<Shared.LoadStageBotDataInfo> loadBotList = PopUp_InputBotSeq.LoadBotInfoList;
		// Starts only when a level is chosen and the popup has produced a bot list.
		if(m_level_info.index != 0 && loadBotList != null)
		{
			SendPKS_CS_START_GAME(m_level_info.index, loadBotList);
		}
	}
}
