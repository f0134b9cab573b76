/*
 * Handles the PVP side of a round, driven by the game manager and by server packets.
 * ProcessHoleMetaInfo fills a shared handler table keyed by packet sub code and sets up hole
 * state. ProcessPacket then sends each incoming message to its handler, which parses the JSON and
 * updates the per-player entries in CommonDataCenter. GameSetting places the ball before a shot,
 * ShotResult stores the outcome and reports it to the PVP server, and ExitGame picks the scene to
 * load when the player leaves.
 */
using System;
using LitJson;
using NetLib;
using PVPServer;
using Shared;

public class PvpModeProcessor_AI : ModeProcessor_AI
{
	private GlobalMapInfo map_info;
	/// <summary>
	/// Static, so every instance shares one table. Each slot holds the handler for one packet sub
	/// code, and ProcessPacket only reads slots below 100, which is the length of this array.
	/// </summary>
	public static PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];
	public delegate void PacketProcessFunc(string message);
	public static bool toogleFriendPos = true;
	public static bool isOverTimePopupShow = false;

	public PvpModeProcessor_AI()
	{
	}

	public override void ProcessHoleMetaInfo()
	{
		modeName = "PvpMode";
		// These six sub codes are the only ones given a handler here. Any other code below 100
		// finds a null slot and is dropped.
		m_ProcessFunc[(int)PVPPacket.SUB.SC_RetireGameRes]       = ProcessSC_RetireGame;
		m_ProcessFunc[(int)PVPPacket.SUB.SC_UserEndGameNotiAll]   = ProcessSC_UserEndGameNotify;
		m_ProcessFunc[(int)PVPPacket.SUB.SC_UserEndHoleNotiAll]      = ProcessSC_UserEndHoleNotify;
		m_ProcessFunc[(int)PVPPacket.SUB.SC_UserShotResultNotiAll]          = ProcessSC_UserShotResultNotify;
		m_ProcessFunc[(int)PVPPacket.SUB.SC_NextHoleNoti]        = ProcessSC_NextHole;
		m_ProcessFunc[(int)PVPPacket.SUB.SC_GameRoomLimitTimeNotiAll] = ProcessSC_GameRoomLimitTime;

		map_info = CommonDataCenter.Provider.CurrentMapInfo();
		// PacketResult[0] holds the outcome of setup: -1 when there is no current map, 1 when
		// setup succeeded.
		if (map_info == null)
		{
			GameManager_AI.instance.PacketResult[0] = -1;
		}
		else
		{
			// Integer division drops the lower four digits, then the modulo keeps the result in
			// 0..10 for non-negative codes. For example, 123456 / 10000 = 12, and 12 % 11 = 1.
			GameManager_AI.instance.m_ThemeSound = CommonDataCenter.Provider.GetThemeCode() / 10000 % 11;
			GameManager_AI.instance.HoleNumber = 0;
			GameManager_AI.instance.HoleIndex = 0;

			GameManager_AI.instance.characterInfo = CommonDataCenter.GetCharacterDetail();

			GameManager_AI.instance.CurrentAbilities = new byte[(int)Shared.eAbility.MAX];
			GameManager_AI.instance.PacketResult[0] = 1;

			int[] userStatsMaster = CommonDataCenter.GetUserStats();
			// Copies at most the first four stats into the ability bytes, casting each to byte.
			// Slots with no stat, or all slots when the stats are null, stay at zero.
			for (int i = 0; i < 4; ++i)
			{
				if (userStatsMaster != null && userStatsMaster.Length > i) GameManager_AI.instance.CurrentAbilities[i] = (byte)userStatsMaster[i];
			}
		}
	}

	public override byte GameSetting()
	{
		Flying_ItemManager.SetObtainedCoinList( CommonDataCenter.m_obtained_object_list.ToArray() );

		// The shot number is clamped to at least 1, so a shot number of 0 is treated as the first
		// shot.
		byte shot_count = System.Math.Max(CommonDataCenter.m_progressGameInfo.shot_init.shot_number, (byte) 1);
		// A first shot that is not a rewind starts from the tee, and the tee is also recorded as
		// the last shot position. Every other case resumes from the stored last shot position.
		// PacketResult[2] records which of these two paths ran.
		if (shot_count <= 1 && !GameManager_AI.bRewindFlag)
		{
			GameManager_AI.shot_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
			CommonDataCenter.m_LastShotInfo.Set(GameManager_AI.shot_start_pos.x, GameManager_AI.shot_start_pos.y, GameManager_AI.shot_start_pos.z);
			GameManager_AI.instance.PacketResult[2] = 1;
		}
		else
		{
			GameManager_AI.shot_start_pos.Set(CommonDataCenter.m_LastShotInfo.last_shot_x, CommonDataCenter.m_LastShotInfo.last_shot_y, CommonDataCenter.m_LastShotInfo.last_shot_z);
			GameManager_AI.instance.PacketResult[2] = 2;
		}

		BallManager.instance.Change_Ball(0);
		Ball_AI.SetBallPos(GameManager_AI.shot_start_pos);
		GameManager_AI.hole_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
		// Returns the shot count that ShotResult stored from the previous hole score.
		return CommonDataCenter.m_PVPModeData.m_ShotCount;
	}

	public override void ShotResult(GARVEDEX.SC_ShotResult packet)
	{
		CommonDataCenter.m_progressHoleScore = packet.current_hole_score.Clone();

		int currentMapID = CommonDataCenter.Provider.CurrentMapID();
		CommonDataCenter.m_PVPModeData.m_ShotCount = CommonDataCenter.m_progressHoleScore.shot_count;

		// Both branches send the same shot report. The hole-ended branch also stores the hole
		// score and the rewards, and clears the random box and the last shot result.
		// PacketResult[4] is 1 while the hole is still in progress and 2 once it has ended.
		if (packet.is_hole_ended == 0)
		{
			GameManager_AI.instance.PacketResult[4] = 1;
			CommonDataCenter.m_PVPModeData.m_SumShotScore = CommonDataCenter.m_progressHoleScore.shot_score;
			CommonDataCenter.m_PVPModeData.m_SumShotCount = CommonDataCenter.m_progressHoleScore.shot_count;

			Global_BaseClubItemInfo info = GameManager_AI.instance.InGameUI.ClubChanger.GetSelectedToolInfo();
			// With no club selected, index 0 and kind 0 are sent.
			int selectedClubKind = info == null ? 0 : info.club_detail_kind_cd;
			int selectedClubIndex = info == null ? 0 : info.item_index;

			// Skill level defaults to 1 when there is no skill changer or no skill is selected.
			byte iSkillLv = 1;
			if (InGameUI_SkillChanger.instance && InGameUI_SkillChanger.instance.m_selected_skill != null) iSkillLv = (byte) InGameUI_SkillChanger.instance.m_selected_skill.skill_lv;

			PVPConnector.Instance.SendUserShotResult(
				GameManager_AI.shot_start_pos,
				Ball_AI.GetBallPos(),
				packet.ground_before,
				(eShotResultType)packet.shot_info.shot_result,
				(eShotType)CommonDataCenter.m_progressGameInfo.cs_shot_type.Get(),
				GameManager_AI.instance.ShotInfo.shot_init.used_buff_idx,
				GameManager_AI.instance.ShotInfo.shot_init.used_skill_idx,
				iSkillLv,
				selectedClubIndex, selectedClubKind,
				CommonDataCenter.GetCharacterDetail().ball_instance.item_index,
				0, packet.is_hole_ended, packet.scores,
				packet.use_cheat);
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
			GameManager_AI.instance.PacketResult[4] = 2;
			CommonDataCenter.m_PVPModeData.m_SumShotScore = CommonDataCenter.m_progressHoleScore.shot_score;
			CommonDataCenter.m_PVPModeData.m_SumShotCount = CommonDataCenter.m_progressHoleScore.shot_count;

			Global_BaseClubItemInfo info = GameManager_AI.instance.InGameUI.ClubChanger.GetSelectedToolInfo();
			int selectedClubKind = info == null ? 0 : info.club_detail_kind_cd;
			int selectedClubIndex = info == null ? 0 : info.item_index;

			byte iSkillLv = 1;
			if (InGameUI_SkillChanger.instance && InGameUI_SkillChanger.instance.m_selected_skill != null) iSkillLv = (byte) InGameUI_SkillChanger.instance.m_selected_skill.skill_lv;

			PVPConnector.Instance.SendUserShotResult(
				GameManager_AI.shot_start_pos,
				Ball_AI.GetBallPos(),
				packet.ground_before,
				(eShotResultType)packet.shot_info.shot_result,
				(eShotType)CommonDataCenter.m_progressGameInfo.cs_shot_type.Get(),
				GameManager_AI.instance.ShotInfo.shot_init.used_buff_idx,
				GameManager_AI.instance.ShotInfo.shot_init.used_skill_idx,
				iSkillLv,
				selectedClubIndex, selectedClubKind,
				CommonDataCenter.GetCharacterDetail().ball_instance.item_index,
				0, packet.is_hole_ended, packet.scores,
				packet.use_cheat);
		}
		// Cleared after the report is sent, so the next shot starts without a buff index.
		GameManager_AI.instance.ShotInfo.shot_init.used_buff_idx = 0;
	}

	public override void ProcessPacket(Packet packet)
	{
		// Guards the fixed 100-slot table. Higher codes are ignored.
		if (packet.m_SUB >= 100)
		{
			return;
		}

		if (m_ProcessFunc[packet.m_SUB] != null)
		{
			m_ProcessFunc[packet.m_SUB](packet.m_Message);
		}
	}

	public void ProcessSC_UserEndHoleNotify(string message)
	{
		SC_UserEndHoleNotiAll packet = JsonMapper.ToPacketObject<SC_UserEndHoleNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		if (packet.m_EndHoleUserCode == PacketManager.Instance.userCode.Get()) //어떤 User가 홀컵했는지. HoleScore 홀스코어.
		{
			// A finished-hole count of 0 means a fresh game, so end-hole records left from an
			// earlier game are dropped first.
			if(CommonDataCenter.Provider.FinishHoleCount == 0) CommonDataCenter.arrMyEndHoleScore.Clear();
			CommonDataCenter.arrMyEndHoleScore.Add(packet);
			NSUtils.Log(string.Format("ProcessSC_UserEndHoleNotify : arrMyEndHoleScore({0})", CommonDataCenter.arrMyEndHoleScore.Count), eHTMLColor.red);

			GameManager_AI.instance.isReservePVP_UserEndHole_PK = true;

			// While the stored end-hole count is within the total hole count, the end-game flag is
			// also set.
			if(CommonDataCenter.arrMyEndHoleScore.Count <= CommonDataCenter.m_TotalHoleCount)
			{
				GameManager_AI.instance.isReservePVP_UserEndGameNotify_PK = true;
			}
		}

		// Whichever user finished the hole, that user's entry in the shared list gets the new hole
		// result.
		for (int m = 0; m < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; m++)
		{
			PVPUserInfoUI_Item pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[m];
			if (pui.userCode == packet.m_EndHoleUserCode)
			{
				// The hole count is 1-based. Hole 1 writes index 0.
				pui.score[packet.m_CurrentHoleCount - 1] = packet.m_HoleScore;
				pui.count[packet.m_CurrentHoleCount - 1] = packet.m_ShotScore;
				pui.exp = packet.m_CurrExp;
				pui.playHoleCount = packet.m_CurrentHoleCount;
				break;
			}
		}
	}

	public void ProcessSC_UserEndGameNotify(string message)
	{
		try
		{
			SC_UserEndGameNotiAll packet = JsonMapper.ToPacketObject<SC_UserEndGameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
			if (packet == null) return;
			
			PVPUserInfoUI_Item pui = null;
			int index = -1;
			for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
			{
				if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userCode == packet.m_EndGameUserCode) //어떤 User가 게임종료했는지
				{
					pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
					index = i;
					break;
				}
			}

			pui.statistics_handler.OverwriteStatistics(packet.m_Statistics); // 플레이어가 마지막에 쳤던 샷의 정보가 통계에 출력
			pui.exp = packet.m_Exp;
			pui.playHoleCount = CommonDataCenter.m_TotalHoleCount;
			pui.is_playing = false;
			pui.game_clear = true;
			// A player whose played-hole count differs from the course total is marked as having
			// given up.
			if (packet.m_PlayHoleCount != CommonDataCenter.m_TotalHoleCount)
			{
				// 포기함 표시 자료
				pui.is_give_up = true;
			}

			// When the finished player is the local user, the connected game and room indices are
			// reset to 0.
			if (pui.userCode == PacketManager.Instance.userCode.Get())
			{
				GameManager_AI.instance.isReservePVP_UserEndGameNotify_PK = true;
				CommonDataCenter.m_ConnectedGameIndex = 0;
				CommonDataCenter.m_ConnectedRoomIndex = 0;
			}

			if (PVP_Friendly.instance != null)
			{
				PVP_Friendly.instance.SetUserInfo(pui);
			}
		}
		catch (Exception ex)
		{
			// Any failure while applying the notice is sent as an error report, together with the
			// current asy value, and is not thrown.
			string reportMessage = string.Format("ProcessPacket Exception: {0}, asy: {1}", ex.Message, PacketManager.Instance.asy);
			PacketManager.Instance.SendErrorReport("PVPServer.ProcessSC_UserEndGameNotify", reportMessage);
		}
	}

	public void ProcessSC_UserShotResultNotify(string message)
	{
		SC_UserShotResultNotify packet = JsonMapper.ToPacketObject<SC_UserShotResultNotify>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		for (int m = 0; m < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; m++)
		{
			PVPUserInfoUI_Item pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[m];
			// An out-of-range hole number skips that user's score update and queue entry. The loop
			// then moves on to the next user.
			try
			{
				if (pui.userCode == packet.uc) //어떤 User가 샷(실제로 친것은 아님)했는지.
				{
					// The hole number is 1-based, as in the end-hole handler.
					pui.score[packet.holenum - 1] = packet.sumscore;
					pui.count[packet.holenum - 1] = packet.shotcnt;
					pui.shotResultNotifyQueue.Add(packet);
					
					// The local player is matched by nickname here, not by user code. The stored
					// shot number is then updated.
					if(pui.userNickname == CommonDataCenter.m_userInfo.gameNick)
						CommonDataCenter.m_PVPShotCount = packet.shotnum;
					break;
				}
			}
			catch(IndexOutOfRangeException ex)
			{
				string reportMessage = string.Format("pui.userCode={0}, packet.holenum={1}, packet.shotcnt={2}, pui.shotResultNotifyQueue.Length={3}, ex={4}",
					pui.userCode, packet.holenum, packet.shotcnt, pui.shotResultNotifyQueue.Count, ex.Message);
			}
		}
	}

	/// <summary>다음 홀로 넘어가는 정보</summary>
	public void ProcessSC_NextHole(string message)
	{
		SC_NextHoleNoti packet = JsonMapper.ToPacketObject<SC_NextHoleNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		if (packet != null)
		{
			//다음 홀로 넘어가는 정보
			CommonDataCenter.m_PVPNextHoleData = packet;

			return;
		}
	}

	public void ProcessSC_RetireGame(string message)
	{
		SC_RetireGameRes packet = JsonMapper.ToPacketObject<SC_RetireGameRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		// Only a successful retire clears PVP and last-shot state, clears chat and returns to the
		// PVP lobby. In social battles it also cancels the friendly invite.
		if (packet != null && packet.m_ErrorCode == ePVPErrorCode.SUCCESS)
		{
			CommonDataCenter.m_PVPModeData.Init();
			CommonDataCenter.m_LastShotInfo.Init();
			CommonDataCenter.ClearChatList();

			CommonDataCenter.m_PVPModeData.roomIndex = 0;
			CommonDataCenter.m_PVPModeData.gameIndex = 0;
			SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");

			if(CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
			{
				CommonDataCenter.m_IsFriendlyInvite = false;

				if(PVP_MainGlobal.instance != null) PVP_MainGlobal.instance.CallBack_Friendly(false);
			}
			AppManager.Instance.ReportClearedAchievements(packet.m_ClearedMissionIDs);
		}
	}

	public void ProcessSC_GameRoomLimitTime(string message) //타임오버
	{
		SC_GameRoomLimitTimeNotiAll packet = JsonMapper.ToPacketObject<SC_GameRoomLimitTimeNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		if (packet != null)
		{
			CommonDataCenter.m_ConnectedGameIndex = 0;
			CommonDataCenter.m_ConnectedRoomIndex = 0;
			// Timeout resets the connection indices and hands the rest to the game manager as a
			// PVP_TIMEOUT message.
			GameManager_AI.SendMessageStatic(InGameMessage.PVP_TIMEOUT);
		}
	}

	public override void ExitGame(string nextScene, int packet_result_retire_hole) // 게임에서 메인화면으로 돌아가는 동작.
	{
		// Retiring only sends the request. Once a successful response arrives,
		// ProcessSC_RetireGame resets state and loads the lobby.
		if (packet_result_retire_hole == 1) //게임화면에서 YES.
		{
			PVPConnector.Instance.SendRetireGame();
			SoundManager.StartBGMLobby(0);
		}
		else if (CommonDataCenter.Provider.FinishHoleCount == CommonDataCenter.m_TotalHoleCount)
		{
			CommonDataCenter.m_PVPModeData.Init();
			CommonDataCenter.m_LastShotInfo.Init();
			CommonDataCenter.ClearChatList();

			SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");

			if (nextScene != null && nextScene.CompareTo("Scene_PVPMainGlobal") == 0)
			{
				// This early return also skips the rank point update below.
				return;
			}

			PVPConnector.Instance.SendLeaveRoom();
		}
		else if(nextScene != null && nextScene.CompareTo("TimeOut") == 0) // 제한시간 초과로 게임에서 메인화면으로 돌아가는 동작.
		{
			SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
			SoundManager.StartBGMLobby(0);

			if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
			{
				PVPConnector.Instance.SendRetireGame();
			}
		}
		else
		{
			// Any other exit resets shot state and reloads the in-game scene.
			CommonDataCenter.m_PVPModeData.Init();
			CommonDataCenter.m_LastShotInfo.Init();

			SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
		}

		// 등록포인트, 등록거리
		if (CommonDataCenter.m_PVPEndGame != null)
		{
			SC_EndGameNotiAll packet = CommonDataCenter.m_PVPEndGame;
			UserGameResult myGameResult = null;
			// Scans every result without breaking, so if the user code appears more than once, the
			// last match wins.
			for (int i = 0; i < packet.m_ListGameResults.Count; i++)
			{
				if (packet.m_ListGameResults[i].m_UserCode == PacketManager.Instance.userCode.Get())
				{
					myGameResult = packet.m_ListGameResults[i];
				}
			}

			if (myGameResult != null)
			{
				// The rank point is taken from the prize money field of the player's result.
				CommonDataCenter.m_userInfo.rankPoint = myGameResult.m_PrizeMoney;
			}
		}
	}

	public void SetPvpUserBallPosition(PVPUserInfoUI_Item pui)
	{
		GameManager_AI.GetInGameUI().SetPVPUserLabel();
	}
}
