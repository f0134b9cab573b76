using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using NetLib;
using BelmeLia;
using PVPServer;
using UnityEngine;
using Shared;

/// <summary>
/// Mode processor for online head-to-head play: registers handlers for server notices, keeps the
/// shared scoreboard list in step and sends shot results and game-end analytics.
/// </summary>
public class PvpModeProcessor : ModeProcessor
{
	public delegate void PacketProcessFunc(string message);
	/// <summary>
	/// Handler table indexed by packet sub-code; slots without a handler stay null and those
	/// packets are ignored. Being static, the table is shared by every instance and rewritten on
	/// each ProcessHoleMetaInfo.
	/// </summary>
	public static PvpModeProcessor.PacketProcessFunc[] m_ProcessFunc = new PvpModeProcessor.PacketProcessFunc[100];
	public static bool toogleFriendPos = true;
	public static bool isOverTimePopupShow = false;
	private GlobalMapInfo map_info;

	/// <summary>
	/// Registers the notice handlers and loads the current map; PacketResult[0] becomes -1 when
	/// there is no map info and 1 on success.
	/// </summary>
	public override void ProcessHoleMetaInfo()
	{
		modeName = "PvpMode";
		m_ProcessFunc[37] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_RetireGame);
		m_ProcessFunc[40] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_UserEndGameNotify);
		m_ProcessFunc[39] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_UserEndHoleNotify);
		m_ProcessFunc[43] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_UserShotResultNotify);
		m_ProcessFunc[44] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_NextHole);
		m_ProcessFunc[46] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_GameRoomLimitTime);
		this.map_info = CommonDataCenter.Provider.CurrentMapInfo();
		if (this.map_info == null)
		{
			GameManager.instance.PacketResult[0] = -1;
		}
		else
		{
			// Keeps one digit band of the theme code, reduced modulo 11; for example 230000 /
			// 10000 = 23, and 23 % 11 = 1.
			GameManager.instance.m_ThemeSound = CommonDataCenter.Provider.GetThemeCode() / 10000 % 11;
			GameManager.instance.HoleNumber = 0;
			GameManager.instance.HoleIndex = 0;
			GameManager.instance.characterInfo = CommonDataCenter.GetCharacterDetail();
			GameManager.instance.CurrentAbilities = new int[4];
			GameManager.instance.PacketResult[0] = 1;
			int[] userStats = CommonDataCenter.GetUserStats();
			// Copies at most four stats; slots the user stats do not cover, or all of them when
			// the stats are null, stay 0.
			for (int i = 0; i < 4; i++)
			{
				if (userStats != null && userStats.Length > i)
				{
					GameManager.instance.CurrentAbilities[i] = userStats[i];
				}
			}
		}
	}

	/// <summary>
	/// Places the ball for the next shot and returns the shot count kept in the PvP mode data.
	/// </summary>
	public override byte GameSetting()
	{
		GameManager.instance.isPVPHoleEnd = false;
		Flying_ItemManager.SetObtainedCoinList(CommonDataCenter.m_obtained_object_list.ToArray());
		// A shot number of 0 is treated as 1, so a fresh game counts as the first shot.
		byte b = Math.Max(CommonDataCenter.m_progressGameInfo.shot_init.shot_number, (byte)1);
		// The tee is used only for the first shot of a hole that is neither rewound nor already
		// finished by this player; every other case resumes from the last recorded shot position.
		// PacketResult[2] records which one was used (1 for the tee, 2 for resume).
		if (b <= 1 && !GameManager.bRewindFlag && !GameManager.instance.is_my_current_hole_end)
		{
			GameManager.shot_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
			CommonDataCenter.m_LastShotInfo.Set(GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z);
			GameManager.instance.PacketResult[2] = 1;
		}
		else
		{
			GameManager.shot_start_pos.Set(CommonDataCenter.m_LastShotInfo.last_shot_x, CommonDataCenter.m_LastShotInfo.last_shot_y, CommonDataCenter.m_LastShotInfo.last_shot_z);
			GameManager.instance.PacketResult[2] = 2;
		}
		BallManager.instance.Change_Ball(0);
		Ball.SetBallPos(GameManager.shot_start_pos);
		// The hole start is always the tee, whichever position the shot starts from.
		GameManager.hole_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
		return CommonDataCenter.m_PVPModeData.m_ShotCount;
	}

	public override void SendCS_GetFriendInfoList()
	{
		GARVEDEX.CS_GetFriendInfoList cS_GetFriendInfoList = new GARVEDEX.CS_GetFriendInfoList();
		cS_GetFriendInfoList.channeling_type = 1;
		bool flag = true;
		// The start of the interval is read from the PVP timestamp but the elapsed time is
		// measured from the PRO timestamp. The score-mode filter is added only when no cooldown
		// applies.
		if (CommonDataCenter.m_LastTimeWhenFriendInfo_PVP > -1f && Time.realtimeSinceStartup - CommonDataCenter.m_LastTimeWhenFriendInfo_PRO < Time_Handler.Instance.m_Frnd_Chargetime)
		{
			flag = false;
		}
		else
		{
			cS_GetFriendInfoList.score_mode_cd.Add(eScoreCode.PvpMode);
		}
		GameManager.instance.isFriendInit = true;
	}

	/// <summary>
	/// Saves the server's hole score and reports this shot to the PvP server. PacketResult[4] is 1
	/// while the hole continues and 2 once it has ended, when exp, gold and last-shot state are
	/// also recorded.
	/// </summary>
	public override void ShotResult(GARVEDEX.SC_ShotResult packet)
	{
		CommonDataCenter.m_progressHoleScore = packet.current_hole_score.Clone();
		int num = CommonDataCenter.Provider.CurrentMapID();
		CommonDataCenter.m_PVPModeData.m_ShotCount = CommonDataCenter.m_progressHoleScore.shot_count;
		if (packet.is_hole_ended == 0)
		{
			GameManager.instance.PacketResult[4] = 1;
			CommonDataCenter.m_PVPModeData.m_SumShotScore = CommonDataCenter.m_progressHoleScore.shot_score;
			CommonDataCenter.m_PVPModeData.m_SumShotCount = CommonDataCenter.m_progressHoleScore.shot_count;
			Global_BaseClubItemInfo selectedToolInfo = GameManager.instance.InGameUI.ClubChanger.GetSelectedToolInfo();
			int num2 = 0;
			int num3 = 0;
			if (selectedToolInfo != null)
			{
				num2 = selectedToolInfo.club_detail_kind_cd;
				num3 = selectedToolInfo.item_index;
			}
			byte skill_lv = 1;
			// Skill level defaults to 1 when no skill changer exists or no skill is selected; a
			// club of 0 and item 0 are sent when no club is selected.
			if (InGameUI_SkillChanger.instance && InGameUI_SkillChanger.instance.m_selected_skill != null)
			{
				skill_lv = (byte)InGameUI_SkillChanger.instance.m_selected_skill.skill_lv;
			}
			PVPConnector.Instance.SendUserShotResult(GameManager.shot_start_pos, Ball.GetBallPos(), packet.ground_before, (eShotResultType)packet.shot_info.shot_result, (eShotType)CommonDataCenter.m_progressGameInfo.cs_shot_type.Get(), GameManager.instance.ShotInfo.shot_init.used_buff_idx, GameManager.instance.ShotInfo.shot_init.used_skill_idx, skill_lv, num3, num2, CommonDataCenter.GetCharacterDetail().ball_instance.item_index, 0, packet.is_hole_ended, packet.scores, packet.use_cheat);
		}
		else
		{
			CommonDataCenter.m_PVPModeData.m_ShotCount = CommonDataCenter.m_progressHoleScore.shot_count;
			CommonDataCenter.m_PVPModeData.m_HoleScore = CommonDataCenter.m_progressHoleScore.shot_score;
			CommonDataCenter.m_PVPModeData.m_SumGainExp = packet.bonus_exp;
			// Only the first bonus gold value is kept.
			CommonDataCenter.m_PVPModeData.m_SumGainGold = packet.bonus_gold.values[0];
			CommonDataCenter.m_userInfo.picked_random_box = 0;
			CommonDataCenter.m_LastShotInfo.last_shot_result = 0;
			GameManager.instance.PacketResult[4] = 2;
			CommonDataCenter.m_PVPModeData.m_SumShotScore = CommonDataCenter.m_progressHoleScore.shot_score;
			CommonDataCenter.m_PVPModeData.m_SumShotCount = CommonDataCenter.m_progressHoleScore.shot_count;
			Global_BaseClubItemInfo selectedToolInfo2 = GameManager.instance.InGameUI.ClubChanger.GetSelectedToolInfo();
			int num4 = 0;
			int num5 = 0;
			if (selectedToolInfo2 != null)
			{
				num4 = selectedToolInfo2.club_detail_kind_cd;
				num5 = selectedToolInfo2.item_index;
			}
			byte skill_lv = 1;
			if (InGameUI_SkillChanger.instance && InGameUI_SkillChanger.instance.m_selected_skill != null)
			{
				skill_lv = (byte)InGameUI_SkillChanger.instance.m_selected_skill.skill_lv;
			}
			PVPConnector.Instance.SendUserShotResult(GameManager.shot_start_pos, Ball.GetBallPos(), packet.ground_before, (eShotResultType)packet.shot_info.shot_result, (eShotType)CommonDataCenter.m_progressGameInfo.cs_shot_type.Get(), GameManager.instance.ShotInfo.shot_init.used_buff_idx, GameManager.instance.ShotInfo.shot_init.used_skill_idx, skill_lv, num5, num4, CommonDataCenter.GetCharacterDetail().ball_instance.item_index, 0, packet.is_hole_ended, packet.scores, packet.use_cheat);
		}
		// Reset after sending, so a buff is reported for one shot only.
		GameManager.instance.ShotInfo.shot_init.used_buff_idx = 0;
	}

	/// <summary>
	/// Sub-codes at or beyond the table length are dropped without error.
	/// </summary>
	public override void ProcessPacket(Packet packet)
	{
		if (packet.m_SUB >= PvpModeProcessor.m_ProcessFunc.Length)
		{
			return;
		}
		if (PvpModeProcessor.m_ProcessFunc[packet.m_SUB] != null)
		{
			PvpModeProcessor.m_ProcessFunc[packet.m_SUB](packet.m_Message);
		}
	}

	/// <summary>
	/// Records a player's finished hole. For the local player it also collects the hole result,
	/// reserves the end-hole and end-game steps, and adds the enchant stones won.
	/// </summary>
	public void ProcessSC_UserEndHoleNotify(string message)
	{
		SC_UserEndHoleNotiAll sC_UserEndHoleNotiAll = null;
		sC_UserEndHoleNotiAll = JsonMapper.ToPacketObject<SC_UserEndHoleNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		if (sC_UserEndHoleNotiAll.m_EndHoleUserCode == PacketManager.Instance.userCode.Get())
		{
			// A finish count of 0 means a new game, so earlier games' hole results are discarded
			// before this one is added.
			if (CommonDataCenter.Provider.FinishHoleCount == 0)
			{
				CommonDataCenter.arrMyEndHoleScore.Clear();
			}
			CommonDataCenter.arrMyEndHoleScore.Add(sC_UserEndHoleNotiAll);
			NSUtils.Log(string.Format("ProcessSC_UserEndHoleNotify : arrMyEndHoleScore({0})", CommonDataCenter.arrMyEndHoleScore.Count), eHTMLColor.red, 15);
			GameManager.instance.isReservePVP_UserEndHole_PK = true;
			if (CommonDataCenter.arrMyEndHoleScore.Count <= CommonDataCenter.m_TotalHoleCount)
			{
				GameManager.instance.isReservePVP_UserEndGameNotify_PK = true;
			}
			for (int i = 0; i < sC_UserEndHoleNotiAll.enchant_stones.Count; i++)
			{
				ItemInstance itemInstance = sC_UserEndHoleNotiAll.enchant_stones[i];
				if (itemInstance != null)
				{
					CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance(itemInstance, true);
				}
			}
			// Only bonus index 400 is counted in the level-1 stone log.
			if (sC_UserEndHoleNotiAll.m_BonusIndex == 400)
			{
				CommonDataCenter.m_slog_GetStoneLv1.Add(sC_UserEndHoleNotiAll.m_BonusQty);
			}
		}
		for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
		{
			PVPUserInfoUI_Item pVPUserInfoUI_Item = CommonDataCenter.m_PVPUserInfoUI_ItemList[j];
			if (pVPUserInfoUI_Item.userCode == sC_UserEndHoleNotiAll.m_EndHoleUserCode)
			{
				// Hole numbers are 1-based, so hole 3 writes to index 2.
				pVPUserInfoUI_Item.score[sC_UserEndHoleNotiAll.m_CurrentHoleCount - 1] = sC_UserEndHoleNotiAll.m_HoleScore;
				pVPUserInfoUI_Item.count[sC_UserEndHoleNotiAll.m_CurrentHoleCount - 1] = sC_UserEndHoleNotiAll.m_ShotScore;
				pVPUserInfoUI_Item.exp = sC_UserEndHoleNotiAll.m_CurrExp;
				pVPUserInfoUI_Item.playHoleCount = sC_UserEndHoleNotiAll.m_CurrentHoleCount;
				break;
			}
		}
	}

	/// <summary>
	/// Marks a player's game as finished, updates the progress popup and, for the local player,
	/// releases the game and room indexes. It then sends the game-end log. Any exception is
	/// reported to the server instead of being thrown.
	/// </summary>
	public void ProcessSC_UserEndGameNotify(string message)
	{
		try
		{
			SC_UserEndGameNotiAll sC_UserEndGameNotiAll = JsonMapper.ToPacketObject<SC_UserEndGameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
			if (sC_UserEndGameNotiAll == null)
			{
				return;
			}
			PVPUserInfoUI_Item pVPUserInfoUI_Item = null;
			int num = -1;
			for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
			{
				if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userCode == sC_UserEndGameNotiAll.m_EndGameUserCode)
				{
					pVPUserInfoUI_Item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
					num = i;
					break;
				}
			}
			// Throws when no list entry matches the user code; the outer catch reports it.
			pVPUserInfoUI_Item.statistics_handler.OverwriteStatistics(sC_UserEndGameNotiAll.m_Statistics);
			pVPUserInfoUI_Item.exp = sC_UserEndGameNotiAll.m_Exp;
			pVPUserInfoUI_Item.playHoleCount = CommonDataCenter.m_TotalHoleCount;
			pVPUserInfoUI_Item.is_playing = false;
			pVPUserInfoUI_Item.game_clear = true;
			// Ending with fewer holes played than the total counts as giving up.
			if (sC_UserEndGameNotiAll.m_PlayHoleCount != CommonDataCenter.m_TotalHoleCount)
			{
				pVPUserInfoUI_Item.is_give_up = true;
			}
			if (pVPUserInfoUI_Item.userCode == PacketManager.Instance.userCode.Get())
			{
				GameManager.instance.isReservePVP_UserEndGameNotify_PK = true;
				CommonDataCenter.m_ConnectedGameIndex = 0L;
				CommonDataCenter.m_ConnectedRoomIndex = 0L;
			}
			if (PVP_Friendly.instance != null)
			{
				PVP_Friendly.instance.SetUserInfo(pVPUserInfoUI_Item);
			}
			// True only when every entry in the list has cleared its game; an empty list leaves it
			// false.
			bool flag = false;
			for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
			{
				if (CommonDataCenter.m_PVPUserInfoUI_ItemList[j].game_clear)
				{
					flag = true;
				}
				else
				{
					flag = false;
					break;
				}
			}
			UIPanel panel = PanelManager.GetPanel("InGame_PVPProgress");
			if (panel != null)
			{
				InGame_Popup_PVPProgress component = panel.GetComponent<InGame_Popup_PVPProgress>();
				if (component != null && component.gameObject.activeSelf)
				{
					component.PVPUserSlotUpdate(pVPUserInfoUI_Item, flag);
				}
			}
			CommonDataCenter.m_slog_TopClear = sC_UserEndGameNotiAll.m_TopStageClear;
			CommonDataCenter.m_slog_RecentlyStage = sC_UserEndGameNotiAll.m_ResentlyStageIndex;
			CommonDataCenter.m_slog_RStageResult = (sC_UserEndGameNotiAll.m_ResentlyStageResult ? "S" : "F");
			CommonDataCenter.m_slog_TotalPlayCnt = sC_UserEndGameNotiAll.m_TotalPlayCount;
			if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
			{
				// Sorts a copy, so the shared list keeps its order; the rank is 1-based.
				List<PVPUserInfoUI_Item> list = new List<PVPUserInfoUI_Item>(CommonDataCenter.m_PVPUserInfoUI_ItemList);
				list.Sort(new PVPUserInfoUI_Score_Comparer());
				for (int k = 0; k < list.Count; k++)
				{
					if (list[k].self)
					{
						CommonDataCenter.m_slog_GameRank = k + 1;
						break;
					}
				}
			}
			StringBuilder stringBuilder = new StringBuilder();
			LOG_GAME_GAMEEND lOG_GAME_GAMEEND = new LOG_GAME_GAMEEND();
			lOG_GAME_GAMEEND.PlayKey = CommonDataCenter.m_slog_GameSeq;
			lOG_GAME_GAMEEND.PlayMode = ((int)sC_UserEndGameNotiAll.m_PlayMode).ToString();
			lOG_GAME_GAMEEND.Stage = GameManager.gameIndex;
			lOG_GAME_GAMEEND.Result = "F";
			lOG_GAME_GAMEEND.AutoPlay = "N";
			lOG_GAME_GAMEEND.Playtime = sC_UserEndGameNotiAll.m_PlayTime;
			lOG_GAME_GAMEEND.GameRank = CommonDataCenter.m_slog_GameRank;
			lOG_GAME_GAMEEND.Level = CommonDataCenter.m_userInfo.GetLevel();
			lOG_GAME_GAMEEND.Grade = CommonDataCenter.m_userInfo.GetGrade();
			lOG_GAME_GAMEEND.TopClear = CommonDataCenter.m_slog_TopClear;
			lOG_GAME_GAMEEND.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
			lOG_GAME_GAMEEND.RStageResult = CommonDataCenter.m_slog_RStageResult;
			lOG_GAME_GAMEEND.EquipSkin = CommonDataCenter.m_slog_EquipSkin;
			stringBuilder.Length = 0;
			for (int l = 0; l < sC_UserEndGameNotiAll.m_UsedSkills.Count; l++)
			{
				UsedSkillInfo usedSkillInfo = sC_UserEndGameNotiAll.m_UsedSkills[l];
				if (usedSkillInfo != null)
				{
					// Entries look like "order-skill", for example "2-1050,3-1050". A null final
					// entry can leave a trailing comma.
					stringBuilder.AppendFormat("{0}-{1}", usedSkillInfo.play_order, usedSkillInfo.skill_index);
					if (l != sC_UserEndGameNotiAll.m_UsedSkills.Count - 1)
					{
						stringBuilder.Append(",");
					}
				}
			}
			lOG_GAME_GAMEEND.UseSkillList = stringBuilder.ToString();
			stringBuilder.Length = 0;
			for (int m = 0; m < sC_UserEndGameNotiAll.m_UserItems.Count; m++)
			{
				GenericItemInfo genericItemInfo = sC_UserEndGameNotiAll.m_UserItems[m];
				if (genericItemInfo != null)
				{
					stringBuilder.AppendFormat("{0}:{1}", genericItemInfo.index, genericItemInfo.count);
					if (m != sC_UserEndGameNotiAll.m_UserItems.Count - 1)
					{
						stringBuilder.Append(",");
					}
				}
			}
			lOG_GAME_GAMEEND.UesItmeList = stringBuilder.ToString();
			lOG_GAME_GAMEEND.GetItemIDX = string.Empty;
			lOG_GAME_GAMEEND.UseGold = 0;
			lOG_GAME_GAMEEND.UseCash = sC_UserEndGameNotiAll.m_UsedCash;
			lOG_GAME_GAMEEND.GetGold = CommonDataCenter.m_PVPModeData.m_SumGainGold;
			lOG_GAME_GAMEEND.GetCash = 0;
			lOG_GAME_GAMEEND.GetTee = 0;
			lOG_GAME_GAMEEND.GetStoneLv1 = CommonDataCenter.m_slog_GetStoneLv1.Sum();
			lOG_GAME_GAMEEND.MyTee = CommonDataCenter.GetTEEPEG();
			lOG_GAME_GAMEEND.MyGold = CommonDataCenter.GetGOLD();
			lOG_GAME_GAMEEND.MyCash = CommonDataCenter.GetCASH();
			// If the hole-end step has not yet run, this hole's stones are assumed to be missing
			// from the inventory count, so the last gained amount is added.
			if (GameManager.instance.isPVPHoleEnd)
			{
				lOG_GAME_GAMEEND.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
			}
			else
			{
				lOG_GAME_GAMEEND.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount() + CommonDataCenter.m_slog_GetStoneLv1.GetLastValue();
			}
			lOG_GAME_GAMEEND.ModeTeeUsage = sC_UserEndGameNotiAll.m_UsedTeeAtThisMode;
			lOG_GAME_GAMEEND.ModePlayCnt = sC_UserEndGameNotiAll.m_PlayCountAtThisMode;
			lOG_GAME_GAMEEND.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
			lOG_GAME_GAMEEND.FirstClear = "2";
			lOG_GAME_GAMEEND.FirstFail = "2";
			stringBuilder.Length = 0;
			if (CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Bonus != null)
			{
				// The "NONE" key is skipped; the trailing comma is trimmed after the loop, giving
				// for example "3+1.5,7+2".
				foreach (string current in CommonDataCenter.abilityData.Bonus.Keys)
				{
					if (!(current == "NONE"))
					{
						int abilityType = CommonDataCenter.abilityData.Bonus[current].abilityType;
						float abilityValue = CommonDataCenter.abilityData.Bonus[current].abilityValue;
						stringBuilder.AppendFormat("{0}+{1},", abilityType, abilityValue);
					}
				}
				if (stringBuilder.Length >= 1)
				{
					stringBuilder.Remove(stringBuilder.Length - 1, 1);
				}
			}
			lOG_GAME_GAMEEND.Abilities = stringBuilder.ToString();
			stringBuilder.Length = 0;
			if (CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Stats != null)
			{
				foreach (string current2 in CommonDataCenter.abilityData.Stats.Keys)
				{
					if (!(current2 == "NONE"))
					{
						int abilityType2 = CommonDataCenter.abilityData.Stats[current2].abilityType;
						float abilityValue2 = CommonDataCenter.abilityData.Stats[current2].abilityValue;
						stringBuilder.AppendFormat("{0}+{1},", abilityType2, abilityValue2);
					}
				}
				if (stringBuilder.Length >= 1)
				{
					stringBuilder.Remove(stringBuilder.Length - 1, 1);
				}
			}
			lOG_GAME_GAMEEND.Stat = stringBuilder.ToString();
			lOG_GAME_GAMEEND.ClearMission = string.Empty;
			BelmeLiaManager.Instance.SendLog_GAME_GAMEEND(lOG_GAME_GAMEEND);
			// Cleared so the next game's log starts from the not-yet-ended state.
			GameManager.instance.isPVPHoleEnd = false;
		}
		catch (Exception ex)
		{
			string msg = string.Format("ProcessPacket Exception: {0}, asy: {1}", ex.Message, PacketManager.Instance.asy);
			PacketManager.Instance.SendErrorReport("PVPServer.ProcessSC_UserEndGameNotify", msg);
		}
	}

	/// <summary>
	/// Applies another player's or the local player's shot to the scoreboard. Only shots on the
	/// current hole go to the per-hole queue, while every shot goes to the full history.
	/// </summary>
	public void ProcessSC_UserShotResultNotify(string message)
	{
		SC_UserShotResultNotify sC_UserShotResultNotify = JsonMapper.ToPacketObject<SC_UserShotResultNotify>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			PVPUserInfoUI_Item pVPUserInfoUI_Item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
			try
			{
				if (pVPUserInfoUI_Item.userCode == sC_UserShotResultNotify.uc)
				{
					pVPUserInfoUI_Item.score[sC_UserShotResultNotify.holenum - 1] = sC_UserShotResultNotify.sumscore;
					pVPUserInfoUI_Item.count[sC_UserShotResultNotify.holenum - 1] = sC_UserShotResultNotify.shotcnt;
					if (CommonDataCenter.Provider.CurrentHoleOrder == sC_UserShotResultNotify.holenum)
					{
						pVPUserInfoUI_Item.shotResultNotifyQueue.Add(sC_UserShotResultNotify);
					}
					pVPUserInfoUI_Item.shotResultNotifyQueueAll.Add(sC_UserShotResultNotify);
					if (pVPUserInfoUI_Item.self)
					{
						CommonDataCenter.m_PVPShotCount = sC_UserShotResultNotify.shotnum;
						if (GameManager.instance)
						{
							GameManager.instance.isShotNotiRecv = true;
						}
					}
					else if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
					{
						// In social games another player's shot makes the shot order be
						// recomputed.
						GameManager.instance.GetUsersShotOrder(true);
					}
					if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
					{
						UIPanel panel = PanelManager.GetPanel("InGame_PVPProgress");
						if (panel != null)
						{
							InGame_Popup_PVPProgress component = panel.GetComponent<InGame_Popup_PVPProgress>();
							if (component)
							{
								component.PVPUserSlotUpdate(pVPUserInfoUI_Item, false);
							}
						}
					}
					break;
				}
			}
			catch (IndexOutOfRangeException ex)
			{
				string text = string.Format("pui.userCode={0}, packet.holenum={1}, packet.shotcnt={2}, pui.shotResultNotifyQueue.Length={3}, ex={4}", new object[]
				{
					pVPUserInfoUI_Item.userCode,
					sC_UserShotResultNotify.holenum,
					sC_UserShotResultNotify.shotcnt,
					pVPUserInfoUI_Item.shotResultNotifyQueue.Count,
					ex.Message
				});
			}
		}
	}

	public void ProcessSC_NextHole(string message)
	{
		SC_NextHoleNoti sC_NextHoleNoti = JsonMapper.ToPacketObject<SC_NextHoleNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		if (sC_NextHoleNoti != null)
		{
			CommonDataCenter.m_PVPNextHoleData = sC_NextHoleNoti;
			return;
		}
	}

	public void ProcessSC_RetireGame(string message)
	{
		SC_RetireGameRes sC_RetireGameRes = JsonMapper.ToPacketObject<SC_RetireGameRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		// Clears PvP state and returns to the lobby only when the retire request succeeded with
		// error code 0.
		if (sC_RetireGameRes != null && sC_RetireGameRes.m_ErrorCode == 0)
		{
			CommonDataCenter.m_PVPModeData.Init();
			CommonDataCenter.m_LastShotInfo.Init();
			CommonDataCenter.ClearChatList();
			CommonDataCenter.m_PVPModeData.roomIndex = 0L;
			CommonDataCenter.m_PVPModeData.gameIndex = 0L;
			SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
			if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
			{
				CommonDataCenter.m_IsFriendlyInvite = false;
				if (PVP_MainGlobal.instance != null)
				{
					PVP_MainGlobal.instance.CallBack_Friendly(false);
				}
			}
			AppManager.Instance.ReportClearedAchievements(sC_RetireGameRes.m_ClearedMissionIDs);
		}
	}

	public void ProcessSC_GameRoomLimitTime(string message)
	{
		SC_GameRoomLimitTimeNotiAll sC_GameRoomLimitTimeNotiAll = JsonMapper.ToPacketObject<SC_GameRoomLimitTimeNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		if (sC_GameRoomLimitTimeNotiAll != null)
		{
			CommonDataCenter.m_ConnectedGameIndex = 0L;
			CommonDataCenter.m_ConnectedRoomIndex = 0L;
			GameManager.SendMessageStatic(InGameMessage.PVP_TIMEOUT);
		}
	}

	/// <summary>
	/// packet_result_retire_hole of 1 retires the game. Otherwise a completed game, a timeout and
	/// every other case each take their own path. With no network the method returns early and
	/// skips the rank-point update below.
	/// </summary>
	public override void ExitGame(string nextScene, int packet_result_retire_hole)
	{
		if (packet_result_retire_hole == 1)
		{
			if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
			{
				PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null);
				return;
			}
			PVPConnector.Instance.SendRetireGame();
			SoundManager.StartBGMLobby(0f);
		}
		else if (CommonDataCenter.Provider.FinishHoleCount == CommonDataCenter.m_TotalHoleCount)
		{
			CommonDataCenter.m_PVPModeData.Init();
			CommonDataCenter.m_LastShotInfo.Init();
			CommonDataCenter.ClearChatList();
			SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
			// Asking for the lobby itself skips the leave-room request; the scene load has already
			// been issued.
			if (nextScene != null && nextScene.CompareTo("Scene_PVPMainGlobal") == 0)
			{
				return;
			}
			if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
			{
				PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null);
				return;
			}
			PVPConnector.Instance.SendLeaveRoom();
		}
		else if (nextScene != null && nextScene.CompareTo("TimeOut") == 0)
		{
			SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
			SoundManager.StartBGMLobby(0f);
			CommonDataCenter.m_IsFriendlyInvite = false;
			if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
			{
				if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null);
					return;
				}
				PVPConnector.Instance.SendLeaveRoom();
			}
		}
		else
		{
			CommonDataCenter.m_PVPModeData.Init();
			CommonDataCenter.m_LastShotInfo.Init();
			SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
		}
		if (CommonDataCenter.m_PVPEndGame != null)
		{
			SC_EndGameNotiAll pVPEndGame = CommonDataCenter.m_PVPEndGame;
			UserGameResult userGameResult = null;
			// Every entry is checked without breaking out, so the last entry matching the user
			// code wins.
			for (int i = 0; i < pVPEndGame.m_ListGameResults.Count; i++)
			{
				if (pVPEndGame.m_ListGameResults[i].m_UserCode == PacketManager.Instance.userCode.Get())
				{
					userGameResult = pVPEndGame.m_ListGameResults[i];
				}
			}
			if (userGameResult != null)
			{
				CommonDataCenter.m_userInfo.rankPoint = userGameResult.m_PrizeMoney;
			}
		}
	}

	public void SetPvpUserBallPosition(PVPUserInfoUI_Item pui)
	{
		GameManager.GetInGameUI().SetPVPUserLabel();
	}

	public override void SendPK_CS_SHOT_RESULT_SUB(GARVEDEX.CS_ShotResult spacket)
	{
		string sendjson = JsonMapper.ToPacketJson<GARVEDEX.CS_ShotResult>(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/BattleShotResult.aspx", sendjson, new PacketManager.ResponseFunc(this.ShotResultResponseFunc), false, true);
		if (GameManager.instance)
		{
			GameManager.instance.isShotNotiRecv = false;
		}
	}

	/// <summary>
	/// Coroutine for the shot-result reply. Memcached and missing-game errors show a popup and stop
	/// here, while other nonzero errors are reported and the result is still processed. A transport
	/// error leads to no processing at all.
	/// </summary>
	public override IEnumerator ShotResultResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
            GARVEDEX.SC_ShotResult responseShotResultPacket = JsonMapper.ToPacketObject<GARVEDEX.SC_ShotResult>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if (responseShotResultPacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
			}
			if (responseShotResultPacket.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
			{
				PacketManager.Instance.ShowNotExistsProgressGame();
                yield break;
			}
			if (responseShotResultPacket.error_info.error_code != 0)
			{
				PacketManager.Instance.SendErrorReport(responseShotResultPacket.error_info);
			}
			GameManager.ProcessShotResult_Static(responseShotResultPacket);
			Flying_ItemManager.CalcObtainCoin();
		}
		yield break;
	}
}
