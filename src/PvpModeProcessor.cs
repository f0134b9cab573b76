/*
 * Drives the client side of a PVP round. ProcessHoleMetaInfo fills a static table that maps PVP
 * sub-codes to handler methods, and ProcessPacket later sends each incoming message through that
 * table. The handlers parse JSON notifications and write into shared CommonDataCenter and
 * GameManager state, mainly the PVPUserInfoUI_Item list that holds each player's hole scores.
 * GameSetting places the ball for the next shot, ShotResult reports the player's own shot to the
 * PVP connector, and SendPK_CS_SHOT_RESULT_SUB posts shot data whose reply ShotResultResponseFunc
 * passes back to GameManager. ExitGame chooses how to leave the round, and for a retirement the
 * scene change waits for ProcessSC_RetireGame.
 */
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

public class PvpModeProcessor : ModeProcessor
{
	/// <summary>
	/// Handler signature: it receives the raw message string of a packet and does its own parsing.
	/// </summary>
	public delegate void PacketProcessFunc(string message);
	/// <summary>
	/// Static, so every instance shares one dispatch table, indexed by PVP sub-code. ProcessPacket
	/// drops a sub-code of 100 or more, and unregistered slots stay null.
	/// </summary>
	public static PvpModeProcessor.PacketProcessFunc[] m_ProcessFunc = new PvpModeProcessor.PacketProcessFunc[100];
	public static bool toogleFriendPos = true;
	public static bool isOverTimePopupShow = false;
	/// <summary>
	/// Map info of the current course, read in ProcessHoleMetaInfo. A null value there marks setup
	/// as failed.
	/// </summary>
	private GlobalMapInfo map_info;

	/// <summary>
	/// Must run before ProcessPacket can dispatch anything, because this is what fills
	/// m_ProcessFunc. Calling it again just overwrites the same slots.
	/// </summary>
	public override void ProcessHoleMetaInfo()
	{
		modeName = "PvpMode";
		m_ProcessFunc[(int)PVPPacket.SUB.SC_RetireGameRes] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_RetireGame);
		m_ProcessFunc[(int)PVPPacket.SUB.SC_UserEndGameNotiAll] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_UserEndGameNotify);
		m_ProcessFunc[(int)PVPPacket.SUB.SC_UserEndHoleNotiAll] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_UserEndHoleNotify);
		m_ProcessFunc[(int)PVPPacket.SUB.SC_UserShotResultNotiAll] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_UserShotResultNotify);
		m_ProcessFunc[(int)PVPPacket.SUB.SC_NextHoleNoti] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_NextHole);
		m_ProcessFunc[(int)PVPPacket.SUB.SC_GameRoomLimitTimeNotiAll] = new PvpModeProcessor.PacketProcessFunc(ProcessSC_GameRoomLimitTime);
		this.map_info = CommonDataCenter.Provider.CurrentMapInfo();
		if (this.map_info == null)
		{
			// PacketResult[0] carries the setup outcome: -1 when no map info exists, or 1 after
			// the game state below is reset.
			GameManager.instance.PacketResult[0] = -1;
		}
		else
		{
			// Takes the theme code's digits above the last four, modulo 11. For example, a code of
			// 123456 gives 12 % 11 = 1.
			GameManager.instance.m_ThemeSound = CommonDataCenter.Provider.GetThemeCode() / 10000 % 11;
			GameManager.instance.HoleNumber = 0;
			GameManager.instance.HoleIndex = 0;
			GameManager.instance.characterInfo = CommonDataCenter.GetCharacterDetail();
			GameManager.instance.CurrentAbilities = new int[(int)eAbility.MAX];
			GameManager.instance.PacketResult[0] = 1;
			int[] userStats = CommonDataCenter.GetUserStats();
			// Copies at most the first four user stats into the ability array. Missing or null
			// stats leave those slots at 0 from the new array.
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
	/// Prepares the ball for the coming shot and returns the stored PVP shot count.
	/// </summary>
	public override byte GameSetting()
	{
		GameManager.instance.isPVPHoleEnd = false;
		Flying_ItemManager.SetObtainedCoinList(CommonDataCenter.m_obtained_object_list.ToArray());
		// Clamps the server's shot number to at least 1, so a 0 is treated like the first shot.
		byte shotNumber = Math.Max(CommonDataCenter.m_progressGameInfo.shot_init.shot_number, (byte)1);
		// Only a real first shot starts at the tee: not a rewind, and this player's hole has not
		// ended. That case records PacketResult[2] = 1. Every other case restores the last saved
		// shot position and records 2.
		if (shotNumber <= 1 && !GameManager.bRewindFlag && !GameManager.instance.is_my_current_hole_end)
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
		// The hole start is always the tee, whatever the shot start was.
		GameManager.hole_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
		return CommonDataCenter.m_PVPModeData.m_ShotCount;
	}

	public override void SendCS_GetFriendInfoList()
	{
		GARVEDEX.CS_GetFriendInfoList packet = new GARVEDEX.CS_GetFriendInfoList();
		packet.channeling_type = 1;
		bool noCooldown = true;
		if (CommonDataCenter.m_LastTimeWhenFriendInfo_PVP > -1f && Time.realtimeSinceStartup - CommonDataCenter.m_LastTimeWhenFriendInfo_PRO < Time_Handler.Instance.m_Frnd_Chargetime)
		{
			noCooldown = false;
		}
		else
		{
			packet.score_mode_cd.Add(eScoreCode.PvpMode);
		}
		GameManager.instance.isFriendInit = true;
	}

	/// <summary>
	/// Stores the hole score from the server's shot result and forwards the shot to the PVP
	/// connector. Both branches send the same report. The hole-ended branch also records the hole
	/// score, bonus exp and first bonus gold value, and resets the random box pick and last shot
	/// result. PacketResult[4] is 1 while the hole continues and 2 once it has ended.
	/// </summary>
	public override void ShotResult(GARVEDEX.SC_ShotResult packet)
	{
		CommonDataCenter.m_progressHoleScore = packet.current_hole_score.Clone();
		int mapId = CommonDataCenter.Provider.CurrentMapID();
		CommonDataCenter.m_PVPModeData.m_ShotCount = CommonDataCenter.m_progressHoleScore.shot_count;
		if (packet.is_hole_ended == 0)
		{
			GameManager.instance.PacketResult[4] = 1;
			CommonDataCenter.m_PVPModeData.m_SumShotScore = CommonDataCenter.m_progressHoleScore.shot_score;
			CommonDataCenter.m_PVPModeData.m_SumShotCount = CommonDataCenter.m_progressHoleScore.shot_count;
			Global_BaseClubItemInfo selectedToolInfo = GameManager.instance.InGameUI.ClubChanger.GetSelectedToolInfo();
			// Club fields fall back to 0 when no club is selected, and the skill level falls back
			// to 1 when no skill is selected.
			int clubDetailType = 0;
			int clubIndex = 0;
			if (selectedToolInfo != null)
			{
				clubDetailType = selectedToolInfo.club_detail_kind_cd;
				clubIndex = selectedToolInfo.item_index;
			}
			byte skill_lv = 1;
			if (InGameUI_SkillChanger.instance && InGameUI_SkillChanger.instance.m_selected_skill != null)
			{
				skill_lv = (byte)InGameUI_SkillChanger.instance.m_selected_skill.skill_lv;
			}
			// The start position is the shot start saved by GameSetting, and the end position is
			// where the ball is now.
			PVPConnector.Instance.SendUserShotResult(GameManager.shot_start_pos, Ball.GetBallPos(), packet.ground_before, (eShotResultType)packet.shot_info.shot_result, (eShotType)CommonDataCenter.m_progressGameInfo.cs_shot_type.Get(), GameManager.instance.ShotInfo.shot_init.used_buff_idx, GameManager.instance.ShotInfo.shot_init.used_skill_idx, skill_lv, clubIndex, clubDetailType, CommonDataCenter.GetCharacterDetail().ball_instance.item_index, 0, packet.is_hole_ended, packet.scores, packet.use_cheat);
		}
		else
		{
			CommonDataCenter.m_PVPModeData.m_ShotCount = CommonDataCenter.m_progressHoleScore.shot_count;
			CommonDataCenter.m_PVPModeData.m_HoleScore = CommonDataCenter.m_progressHoleScore.shot_score;
			CommonDataCenter.m_PVPModeData.m_SumGainExp = packet.bonus_exp;
			// Only the first entry of bonus_gold is kept as the gained gold.
			CommonDataCenter.m_PVPModeData.m_SumGainGold = packet.bonus_gold.values[0];
			CommonDataCenter.m_userInfo.picked_random_box = 0;
			CommonDataCenter.m_LastShotInfo.last_shot_result = 0;
			GameManager.instance.PacketResult[4] = 2;
			CommonDataCenter.m_PVPModeData.m_SumShotScore = CommonDataCenter.m_progressHoleScore.shot_score;
			CommonDataCenter.m_PVPModeData.m_SumShotCount = CommonDataCenter.m_progressHoleScore.shot_count;
			Global_BaseClubItemInfo selectedToolInfo = GameManager.instance.InGameUI.ClubChanger.GetSelectedToolInfo();
			int clubDetailType = 0;
			int clubIndex = 0;
			if (selectedToolInfo != null)
			{
				clubDetailType = selectedToolInfo.club_detail_kind_cd;
				clubIndex = selectedToolInfo.item_index;
			}
			byte skill_lv = 1;
			if (InGameUI_SkillChanger.instance && InGameUI_SkillChanger.instance.m_selected_skill != null)
			{
				skill_lv = (byte)InGameUI_SkillChanger.instance.m_selected_skill.skill_lv;
			}
			PVPConnector.Instance.SendUserShotResult(GameManager.shot_start_pos, Ball.GetBallPos(), packet.ground_before, (eShotResultType)packet.shot_info.shot_result, (eShotType)CommonDataCenter.m_progressGameInfo.cs_shot_type.Get(), GameManager.instance.ShotInfo.shot_init.used_buff_idx, GameManager.instance.ShotInfo.shot_init.used_skill_idx, skill_lv, clubIndex, clubDetailType, CommonDataCenter.GetCharacterDetail().ball_instance.item_index, 0, packet.is_hole_ended, packet.scores, packet.use_cheat);
		}
		// Cleared after the report so the same buff index is not sent again with the next shot.
		GameManager.instance.ShotInfo.shot_init.used_buff_idx = 0;
	}

	public override void ProcessPacket(Packet packet)
	{
		// Sub-codes past the end of the 100-slot table are ignored, and so are codes whose slot
		// was never registered.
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
	/// Handles a player finishing a hole. For the local player it keeps the notification in
	/// arrMyEndHoleScore, starting a new list when no hole is finished yet. It also sets the
	/// reserve flags that GameManager reads later, adds received enchant stones to the inventory,
	/// and logs the bonus quantity when the bonus index is 400. Then it updates the matching
	/// player's row.
	/// </summary>
	public void ProcessSC_UserEndHoleNotify(string message)
	{
		SC_UserEndHoleNotiAll packet = JsonMapper.ToPacketObject<SC_UserEndHoleNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		if (packet.m_EndHoleUserCode == PacketManager.Instance.userCode.Get())
		{
			if (CommonDataCenter.Provider.FinishHoleCount == 0)
			{
				CommonDataCenter.arrMyEndHoleScore.Clear();
			}
			CommonDataCenter.arrMyEndHoleScore.Add(packet);
			NSUtils.Log(string.Format("ProcessSC_UserEndHoleNotify : arrMyEndHoleScore({0})", CommonDataCenter.arrMyEndHoleScore.Count), eHTMLColor.red, 15);
			GameManager.instance.isReservePVP_UserEndHole_PK = true;
			if (CommonDataCenter.arrMyEndHoleScore.Count <= CommonDataCenter.m_TotalHoleCount)
			{
				GameManager.instance.isReservePVP_UserEndGameNotify_PK = true;
			}
			for (int i = 0; i < packet.enchant_stones.Count; i++)
			{
				ItemInstance itemInstance = packet.enchant_stones[i];
				if (itemInstance != null)
				{
					CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance(itemInstance, true);
				}
			}
			if (packet.m_BonusIndex == 400)
			{
				CommonDataCenter.m_slog_GetStoneLv1.Add(packet.m_BonusQty);
			}
		}
		for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
		{
			PVPUserInfoUI_Item pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[j];
			if (pui.userCode == packet.m_EndHoleUserCode)
			{
				// Hole counts start at 1 while the score arrays start at 0, so hole 3 writes slot
				// 2.
				pui.score[packet.m_CurrentHoleCount - 1] = packet.m_HoleScore;
				pui.count[packet.m_CurrentHoleCount - 1] = packet.m_ShotScore;
				pui.exp = packet.m_CurrExp;
				pui.playHoleCount = packet.m_CurrentHoleCount;
				break;
			}
		}
	}

	/// <summary>
	/// Handles a player finishing the whole game. It marks that player's row as cleared, and as
	/// given up when the played hole count differs from the total. It refreshes the friendly and
	/// progress UI, works out the local rank, and sends a game-end log built from the packet and
	/// stored session data. Exceptions are caught and sent as an error report instead of reaching
	/// ProcessPacket.
	/// </summary>
	public void ProcessSC_UserEndGameNotify(string message)
	{
		try
		{
			SC_UserEndGameNotiAll packet = JsonMapper.ToPacketObject<SC_UserEndGameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
			if (packet == null)
			{
				return;
			}
			PVPUserInfoUI_Item pui = null;
			int userIndex = -1;
			for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
			{
				if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userCode == packet.m_EndGameUserCode)
				{
					pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
					userIndex = i;
					break;
				}
			}
			pui.statistics_handler.OverwriteStatistics(packet.m_Statistics);
			pui.exp = packet.m_Exp;
			pui.playHoleCount = CommonDataCenter.m_TotalHoleCount;
			pui.is_playing = false;
			pui.game_clear = true;
			if (packet.m_PlayHoleCount != CommonDataCenter.m_TotalHoleCount)
			{
				pui.is_give_up = true;
			}
			if (pui.userCode == PacketManager.Instance.userCode.Get())
			{
				GameManager.instance.isReservePVP_UserEndGameNotify_PK = true;
				CommonDataCenter.m_ConnectedGameIndex = 0L;
				CommonDataCenter.m_ConnectedRoomIndex = 0L;
			}
			if (PVP_Friendly.instance != null)
			{
				PVP_Friendly.instance.SetUserInfo(pui);
			}
			// True only when every row has game_clear set. It stays false for an empty list and
			// becomes false at the first row still playing.
			bool allCleared = false;
			for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
			{
				if (CommonDataCenter.m_PVPUserInfoUI_ItemList[j].game_clear)
				{
					allCleared = true;
				}
				else
				{
					allCleared = false;
					break;
				}
			}
			UIPanel panel = PanelManager.GetPanel("InGame_PVPProgress");
			if (panel != null)
			{
				InGame_Popup_PVPProgress progressPopup = panel.GetComponent<InGame_Popup_PVPProgress>();
				if (progressPopup != null && progressPopup.gameObject.activeSelf)
				{
					progressPopup.PVPUserSlotUpdate(pui, allCleared);
				}
			}
			CommonDataCenter.m_slog_TopClear = packet.m_TopStageClear;
			CommonDataCenter.m_slog_RecentlyStage = packet.m_ResentlyStageIndex;
			CommonDataCenter.m_slog_RStageResult = (packet.m_ResentlyStageResult ? "S" : "F");
			CommonDataCenter.m_slog_TotalPlayCnt = packet.m_TotalPlayCount;
			if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
			{
				// Ranks a sorted copy so the shared list keeps its order. The local player's
				// position, counting from 1, becomes the logged rank: third in sort order gives 3.
				// Outside PVP mode the earlier rank value is logged.
				List<PVPUserInfoUI_Item> sortedUsers = new List<PVPUserInfoUI_Item>(CommonDataCenter.m_PVPUserInfoUI_ItemList);
				sortedUsers.Sort(new PVPUserInfoUI_Score_Comparer());
				for (int k = 0; k < sortedUsers.Count; k++)
				{
					if (sortedUsers[k].self)
					{
						CommonDataCenter.m_slog_GameRank = k + 1;
						break;
					}
				}
			}
			StringBuilder stringBuilder = new StringBuilder();
			LOG_GAME_GAMEEND gameEndLog = new LOG_GAME_GAMEEND();
			gameEndLog.PlayKey = CommonDataCenter.m_slog_GameSeq;
			gameEndLog.PlayMode = ((int)packet.m_PlayMode).ToString();
			gameEndLog.Stage = GameManager.gameIndex;
			gameEndLog.Result = "F";
			gameEndLog.AutoPlay = "N";
			gameEndLog.Playtime = packet.m_PlayTime;
			gameEndLog.GameRank = CommonDataCenter.m_slog_GameRank;
			gameEndLog.Level = CommonDataCenter.m_userInfo.GetLevel();
			gameEndLog.Grade = CommonDataCenter.m_userInfo.GetGrade();
			gameEndLog.TopClear = CommonDataCenter.m_slog_TopClear;
			gameEndLog.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
			gameEndLog.RStageResult = CommonDataCenter.m_slog_RStageResult;
			gameEndLog.EquipSkin = CommonDataCenter.m_slog_EquipSkin;
			stringBuilder.Length = 0;
			// Builds 'order-index' pairs joined by commas and skips null entries. For example,
			// skills (1,10) and (2,20) give "1-10,2-20".
			for (int l = 0; l < packet.m_UsedSkills.Count; l++)
			{
				UsedSkillInfo usedSkillInfo = packet.m_UsedSkills[l];
				if (usedSkillInfo != null)
				{
					stringBuilder.AppendFormat("{0}-{1}", usedSkillInfo.play_order, usedSkillInfo.skill_index);
					if (l != packet.m_UsedSkills.Count - 1)
					{
						stringBuilder.Append(",");
					}
				}
			}
			gameEndLog.UseSkillList = stringBuilder.ToString();
			stringBuilder.Length = 0;
			// Items use the same scheme as 'index:count', for example "5:2,9:1".
			for (int m = 0; m < packet.m_UserItems.Count; m++)
			{
				GenericItemInfo genericItemInfo = packet.m_UserItems[m];
				if (genericItemInfo != null)
				{
					stringBuilder.AppendFormat("{0}:{1}", genericItemInfo.index, genericItemInfo.count);
					if (m != packet.m_UserItems.Count - 1)
					{
						stringBuilder.Append(",");
					}
				}
			}
			gameEndLog.UesItmeList = stringBuilder.ToString();
			gameEndLog.GetItemIDX = string.Empty;
			gameEndLog.UseGold = 0;
			gameEndLog.UseCash = packet.m_UsedCash;
			gameEndLog.GetGold = CommonDataCenter.m_PVPModeData.m_SumGainGold;
			gameEndLog.GetCash = 0;
			gameEndLog.GetTee = 0;
			gameEndLog.GetStoneLv1 = CommonDataCenter.m_slog_GetStoneLv1.Sum();
			gameEndLog.MyTee = CommonDataCenter.GetTEEPEG();
			gameEndLog.MyGold = CommonDataCenter.GetGOLD();
			gameEndLog.MyCash = CommonDataCenter.GetCASH();
			// If the hole-end step has already run, the remaining stone count is used alone.
			// Otherwise the latest entry of the stone gain log is added to it.
			if (GameManager.instance.isPVPHoleEnd)
			{
				gameEndLog.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
			}
			else
			{
				gameEndLog.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount() + CommonDataCenter.m_slog_GetStoneLv1.GetLastValue();
			}
			gameEndLog.ModeTeeUsage = packet.m_UsedTeeAtThisMode;
			gameEndLog.ModePlayCnt = packet.m_PlayCountAtThisMode;
			gameEndLog.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
			gameEndLog.FirstClear = "2";
			gameEndLog.FirstFail = "2";
			stringBuilder.Length = 0;
			if (CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Bonus != null)
			{
				// Each bonus except NONE is written as 'type+value,' and the trailing comma is
				// removed afterwards. Two bonuses give, for example, "3+1.5,7+2", and no bonuses
				// leave the string empty.
				foreach (string abilityKey in CommonDataCenter.abilityData.Bonus.Keys)
				{
					if (!(abilityKey == "NONE"))
					{
						int abilityType = CommonDataCenter.abilityData.Bonus[abilityKey].abilityType;
						float abilityValue = CommonDataCenter.abilityData.Bonus[abilityKey].abilityValue;
						stringBuilder.AppendFormat("{0}+{1},", abilityType, abilityValue);
					}
				}
				if (stringBuilder.Length >= 1)
				{
					stringBuilder.Remove(stringBuilder.Length - 1, 1);
				}
			}
			gameEndLog.Abilities = stringBuilder.ToString();
			stringBuilder.Length = 0;
			if (CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Stats != null)
			{
				// Stats use the same format as the bonuses above.
				foreach (string statKey in CommonDataCenter.abilityData.Stats.Keys)
				{
					if (!(statKey == "NONE"))
					{
						int statType = CommonDataCenter.abilityData.Stats[statKey].abilityType;
						float statValue = CommonDataCenter.abilityData.Stats[statKey].abilityValue;
						stringBuilder.AppendFormat("{0}+{1},", statType, statValue);
					}
				}
				if (stringBuilder.Length >= 1)
				{
					stringBuilder.Remove(stringBuilder.Length - 1, 1);
				}
			}
			gameEndLog.Stat = stringBuilder.ToString();
			gameEndLog.ClearMission = string.Empty;
			BelmeLiaManager.Instance.SendLog_GAME_GAMEEND(gameEndLog);
			GameManager.instance.isPVPHoleEnd = false;
		}
		catch (Exception ex)
		{
			string msg = string.Format("ProcessPacket Exception: {0}, asy: {1}", ex.Message, PacketManager.Instance.asy);
			PacketManager.Instance.SendErrorReport("PVPServer.ProcessSC_UserEndGameNotify", msg);
		}
	}

	/// <summary>
	/// Handles a shot notification for any player. It stores the running score and shot count in
	/// the hole's slot, which is the hole number minus 1. It queues the packet for the current hole
	/// only when its hole number matches the current hole order, and always adds it to the
	/// all-holes queue. The local player's shot number and shot-received flag are updated. In
	/// social games, another player's shot refreshes the shot order, and the matched player's
	/// progress slot is refreshed.
	/// </summary>
	public void ProcessSC_UserShotResultNotify(string message)
	{
		SC_UserShotResultNotify packet = JsonMapper.ToPacketObject<SC_UserShotResultNotify>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			PVPUserInfoUI_Item pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
			try
			{
				if (pui.userCode == packet.uc)
				{
					pui.score[packet.holenum - 1] = packet.sumscore;
					pui.count[packet.holenum - 1] = packet.shotcnt;
					if (CommonDataCenter.Provider.CurrentHoleOrder == packet.holenum)
					{
						pui.shotResultNotifyQueue.Add(packet);
					}
					pui.shotResultNotifyQueueAll.Add(packet);
					if (pui.self)
					{
						CommonDataCenter.m_PVPShotCount = packet.shotnum;
						if (GameManager.instance)
						{
							GameManager.instance.isShotNotiRecv = true;
						}
					}
					else if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
					{
						GameManager.instance.GetUsersShotOrder(true);
					}
					if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
					{
						UIPanel panel = PanelManager.GetPanel("InGame_PVPProgress");
						if (panel != null)
						{
							InGame_Popup_PVPProgress progressPopup = panel.GetComponent<InGame_Popup_PVPProgress>();
							if (progressPopup)
							{
								progressPopup.PVPUserSlotUpdate(pui, false);
							}
						}
					}
					break;
				}
			}
			catch (IndexOutOfRangeException ex)
			{
				// An out-of-range hole number is caught here, so the loop goes on to the remaining
				// rows.
				string errorDetail = string.Format("pui.userCode={0}, packet.holenum={1}, packet.shotcnt={2}, pui.shotResultNotifyQueue.Length={3}, ex={4}", new object[]
				{
					pui.userCode,
					packet.holenum,
					packet.shotcnt,
					pui.shotResultNotifyQueue.Count,
					ex.Message
				});
			}
		}
	}

	public void ProcessSC_NextHole(string message)
	{
		SC_NextHoleNoti packet = JsonMapper.ToPacketObject<SC_NextHoleNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		// The packet is only stored. A null parse leaves the previous next-hole data in place.
		if (packet != null)
		{
			CommonDataCenter.m_PVPNextHoleData = packet;
			return;
		}
	}

	/// <summary>
	/// Runs when the server answers a retirement requested through ExitGame. Only a SUCCESS reply
	/// resets the PVP session data, clears the chat, returns to the PVP lobby scene and reports
	/// cleared missions. Any other reply leaves the state as it is.
	/// </summary>
	public void ProcessSC_RetireGame(string message)
	{
		SC_RetireGameRes packet = JsonMapper.ToPacketObject<SC_RetireGameRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		if (packet != null && packet.m_ErrorCode == ePVPErrorCode.SUCCESS)
		{
			CommonDataCenter.m_PVPModeData.Init();
			CommonDataCenter.m_LastShotInfo.Init();
			CommonDataCenter.ClearChatList();
			CommonDataCenter.m_PVPModeData.roomIndex = 0L;
			CommonDataCenter.m_PVPModeData.gameIndex = 0L;
			SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
			// Social games also clear the friendly invite flag and call CallBack_Friendly(false)
			// on the lobby screen when it exists.
			if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
			{
				CommonDataCenter.m_IsFriendlyInvite = false;
				if (PVP_MainGlobal.instance != null)
				{
					PVP_MainGlobal.instance.CallBack_Friendly(false);
				}
			}
			AppManager.Instance.ReportClearedAchievements(packet.m_ClearedMissionIDs);
		}
	}

	/// <summary>
	/// On the room time-limit notice, this resets the connected game and room indices and raises
	/// PVP_TIMEOUT through GameManager.
	/// </summary>
	public void ProcessSC_GameRoomLimitTime(string message)
	{
		SC_GameRoomLimitTimeNotiAll packet = JsonMapper.ToPacketObject<SC_GameRoomLimitTimeNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		if (packet != null)
		{
			CommonDataCenter.m_ConnectedGameIndex = 0L;
			CommonDataCenter.m_ConnectedRoomIndex = 0L;
			GameManager.SendMessageStatic(InGameMessage.PVP_TIMEOUT);
		}
	}

	/// <summary>
	/// Chooses how to leave the round. A retirement (packet_result_retire_hole 1) sends a retire
	/// request and leaves the scene change to ProcessSC_RetireGame. After the last hole it resets
	/// and returns to the PVP lobby, then leaves the room unless nextScene is already the lobby.
	/// "TimeOut" returns to the lobby and, in social games, leaves the room. Any other case resets
	/// and reloads the in-game scene.
	/// </summary>
	public override void ExitGame(string nextScene, int packet_result_retire_hole)
	{
		if (packet_result_retire_hole == 1)
		{
			// Without a network the retire request cannot be sent, so only a popup is shown and
			// the rest of this method does not run.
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
			// The lobby load is requested before the network check, so an offline player still
			// returns to the lobby but sends no leave-room request.
			SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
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
		// Reached only when no early return happened. Copies the local player's prize money from
		// the stored end-game result into the rank point. If several entries match, the last one
		// wins; if none match, the rank point is unchanged.
		if (CommonDataCenter.m_PVPEndGame != null)
		{
			SC_EndGameNotiAll endGame = CommonDataCenter.m_PVPEndGame;
			UserGameResult userGameResult = null;
			for (int i = 0; i < endGame.m_ListGameResults.Count; i++)
			{
				if (endGame.m_ListGameResults[i].m_UserCode == PacketManager.Instance.userCode.Get())
				{
					userGameResult = endGame.m_ListGameResults[i];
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
		// Refreshes the PVP user labels on the in-game UI.
		GameManager.GetInGameUI().SetPVPUserLabel();
	}

	public override void SendPK_CS_SHOT_RESULT_SUB(GARVEDEX.CS_ShotResult spacket)
	{
		// Serializes the shot packet and posts it to the game server's battle shot result page,
		// with ShotResultResponseFunc handling the reply.
		string sendjson = JsonMapper.ToPacketJson<GARVEDEX.CS_ShotResult>(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/BattleShotResult.aspx", sendjson, new PacketManager.ResponseFunc(this.ShotResultResponseFunc), false, true);
		if (GameManager.instance)
		{
			GameManager.instance.isShotNotiRecv = false;
		}
	}

	public override IEnumerator ShotResultResponseFunc(WWW www)
	{
		// Waits for the request to finish. A transport error skips all processing.
		yield return www;
		if (www.error == null)
		{
            GARVEDEX.SC_ShotResult responseShotResultPacket = JsonMapper.ToPacketObject<GARVEDEX.SC_ShotResult>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			// Memcached and missing-game errors show their popup and stop here. Any other error is
			// reported, but the packet is still processed below.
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
			if (responseShotResultPacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				PacketManager.Instance.SendErrorReport(responseShotResultPacket.error_info);
			}
			GameManager.ProcessShotResult_Static(responseShotResultPacket);
			Flying_ItemManager.CalcObtainCoin();
		}
		yield break;
	}
}
