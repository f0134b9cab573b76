/*
 * Handles the server's shot-result packet and the game states from the end of the ball's flight to
 * the start of putting. ProcessShotResult copies the new wind and progress data into
 * CommonDataCenter, works out holeResult, and at hole end sends a hole-result request; at the end
 * of a stage game it also sends an end-game request. That request's response updates licence
 * progress and currency and sends a game-end log. PacketResult[4] is shared with
 * OnUpdate_FLYING_END, which waits until the value is 1 or 2 before moving to SHOT_RESULT.
 * READY_TO_PUTT sets up the ball, character and camera, then hands over to PUTT_STEP_1, which
 * picks auto putting or manual aiming.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Shared;


using LitJson;


public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
	/// <summary>
	/// On a failed packet only PacketResult[4] changes and nothing else is touched. On success the
	/// order matters: wind first, then m_Processor.ShotResult, then abilities, then
	/// m_progressGameInfo is replaced, and only after that is the hole result worked out.
	/// </summary>
	private void ProcessShotResult(GARVEDEX.SC_ShotResult packet)
	{
		if(packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
		{
			// OnUpdate_FLYING_END moves on only for 1 or 2, so -1 falls into its default branch
			// and the state machine stays in FLYING_END.
			PacketResult[4] = -1;
			return;
		}
		
		#region set environment information

		// A new GameEnvironment replaces the old one, so every field other than the two wind
		// values gets what GameEnvironment's initializer gives. That includes the events later
		// passed to Activate_Skill.
		CommonDataCenter.game_environment = new GameEnvironment()
		{
			wind_dir = packet.shot_info.shot_init.FinalWindDir,
			wind_speed = packet.shot_info.shot_init.wind_speed,
		};
		InGameUI.OnNextShotStartEffect(0);


		#region 환경변수 업데이트
		CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = packet.shot_info.shot_init.FinalWindDir;
		CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = packet.shot_info.shot_init.wind_speed;
		// GameManager's own wind fields are read back from the environment just built, so they
		// match the packet's values.
		wind_dir = (eWindDir)CommonDataCenter.game_environment.wind_dir;
		wind_speed = CommonDataCenter.game_environment.wind_speed;
		#endregion

		// Runs after the shared wind values are set and before m_progressGameInfo is replaced
		// below.
		m_Processor.ShotResult(packet);
		#endregion

		#region Ability 환경변수  업데이트
		// The collected config gets the current theme code as a string under FIELD_THEME before
		// the abilities are recalculated.
		AbilityHelper.AbilityConfig cfg = CommonDataCenter.CollectAbilityConfig(-1);
		cfg.Set(eClothesProperties.FIELD_THEME, CommonDataCenter.Provider.GetThemeCode().ToString());
		CommonDataCenter.UpdateAbilities(cfg);
		#endregion
		
		// The whole progress object is replaced by the converted shot_info, and the hole-end reset
		// below works on this new object.
		CommonDataCenter.m_progressGameInfo = ShotProgress_Secure.OriginToSecure(packet.shot_info);
		
		// GIVE_UP is the default and stays unless a branch below computes something else. For
		// example, in stage mode a packet that is not an SC_StageModeShotResult leaves it as
		// GIVE_UP.
		holeResult = eHoleResultType.GIVE_UP;
		// 'as' gives null when the packet is a plain SC_ShotResult and not the stage subtype.
		GARVEDEX.SC_StageModeShotResult packetStage = packet as GARVEDEX.SC_StageModeShotResult;
		if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
		{
			if (packetStage != null)
			{
				if (packetStage.missionProgress != null)
				{
					MissionDataCenter.UpdateMissionProgress(packetStage.missionProgress);
					InGameUI.Menu.MissionInfo.SetMissionProgress();
				}
				
				// Putting missions and tutorial stages are scored by mission completion, not by
				// shot count against par.
				if (StageModeProcessor.IsPuttingMission() || CommonDataCenter.m_GlobalStageModeData.isToturial)
				{
					holeResult = NSUtils.CalcMissionResult(packetStage.mission_complete);
				}
				else if (shot_result_packet != null)
				{
					// The shot count comes from the shot_result_packet field, not from the packet
					// argument of this method.
					holeResult = NSUtils.CalcHoleResult(mapinfo_par, shot_result_packet.current_hole_score.shot_count, shot_result);
				}
			}
		}
		else if (shot_result_packet != null)
		{
			holeResult = NSUtils.CalcHoleResult(mapinfo_par, shot_result_packet.current_hole_score.shot_count, shot_result);
		}

		// 다음 홀을 위해서 스테이지 진행 정보 초기화
		
		if (packet.is_hole_ended == 1)
		{
			// old shotinit값이 이전 값으로 남아있는 문제가 있어서 추가 
			CommonDataCenter.m_progressGameInfo.shot_init.Reset();
			// After Reset, remain_skill_count is the only value carried over from the packet into
			// the cleared shot_init.
			CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count = packet.shot_info.shot_init.remain_skill_count;

						
			// Sent at every hole end, whatever the game mode; the response is handled by
			// GetHoleResult.
			SENDPK_CS_GET_HOLE_RESULT();
	
			// The end-game request is sent only in stage mode, when the server flags the game as
			// ended, and when bot data is not being edited.
			if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE
				&& packetStage.isGameEnd == 1
				&& !CommonDataCenter.isEditingBotData)
			{
				// Inside this branch the mode is already STAGE, so the rank is computed only when
				// isVsMode is set.
				if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
				{
					// Sorting a copy leaves the shared list's order unchanged. The rank is the
					// self entry's index plus one, so self at index 1 gives rank 2. If no entry is
					// self, m_slog_GameRank keeps its previous value.
					List<PVPUserInfoUI_Item> userInfoUI_list = new List<PVPUserInfoUI_Item>(CommonDataCenter.m_PVPUserInfoUI_ItemList);
					userInfoUI_list.Sort(new PVPUserInfoUI_Score_Comparer());
					for (int i = 0; i < userInfoUI_list.Count; i++)
					{
						if (userInfoUI_list[i].self == true)
						{
							CommonDataCenter.m_slog_GameRank = i + 1;
							break;
						}
					}
				}
				SendPK_CS_END_STAGE_GAME(packetStage);
			}
		}
	}
	
	/// <summary>
	/// Builds the request from the current mode and hole order and serialises it with
	/// PacketManager's asy and compressCD settings. The server's reply is passed to the
	/// GetHoleResult coroutine.
	/// </summary>
	public static void SENDPK_CS_GET_HOLE_RESULT()
	{
		GARVEDEX.CS_GetHoleResult cspacket = new GARVEDEX.CS_GetHoleResult();
		cspacket.gameMode = CommonDataCenter.GameModeGlobal;
		cspacket.order = CommonDataCenter.Provider.CurrentHoleOrder;
		
		string json = JsonMapper.ToPacketJson(cspacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/GetHoleResult.aspx", json, GetHoleResult);
	}
	
	/// <summary>
	/// Does nothing if there is a transport error or the reply fails to parse. Only a successful
	/// error code sets isPVPHoleEnd and sends the hole-end log.
	/// </summary>
	static IEnumerator GetHoleResult(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			GARVEDEX.SC_GetHoleResult spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_GetHoleResult>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			
			if (spacket == null)
				yield break;
			
			if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				instance.isPVPHoleEnd = true;
				BelmeLia.LOG_GAME_HOLEEND logbody = new BelmeLia.LOG_GAME_HOLEEND();
				
				logbody.PlayKey = CommonDataCenter.m_slog_GameSeq;
				logbody.Order = CommonDataCenter.Provider.CurrentHoleOrder;
				logbody.DriveClubIdx = spacket.driveClubIndex;
				logbody.DriveClubGearScore = spacket.driveClubGearScore;
				logbody.DriveMaxDistance = spacket.driveMaxDistance;
				logbody.DriveRecordDistance = spacket.dirveRecordDistance;
				logbody.PenaltyCnt = spacket.panaltyCount;
				logbody.PuttingCnt = spacket.puttingCount;
				// Builds comma-separated "index+count" pairs. For example, items (101,2) and
				// (205,1) give "101+2,205+1", and an empty list gives an empty string.
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Length = 0;
				for (int i = 0; i < spacket.usedBuffItemCount.Count; i++)
				{
					GenericItemInfo info = spacket.usedBuffItemCount[i];
					sb.AppendFormat("{0}+{1}", info.index, info.count);
					if (i != spacket.usedBuffItemCount.Count - 1)
						sb.Append(",");
				}
				logbody.UseBuffItemCnt = sb.ToString();
				logbody.Playtime = spacket.playTime;
				logbody.PlayMode = ((int)spacket.playMode).ToString();
				logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
				// A game_idx of -1 is logged as stage 0.
				logbody.Stage = CommonDataCenter.m_GlobalStageModeData.game_idx == -1 ? 0 : CommonDataCenter.m_GlobalStageModeData.game_idx;
				// This reads holeResult as it stands when the response arrives.
				logbody.HoleResult = ((int)instance.holeResult).ToString();
				
				BelmeLiaManager.Instance.SendLog_GAME_HOLEEND(logbody);
			}
		}
	}

	/// <summary>
	/// Stage 모드 종료
	/// </summary>
	public void SendPK_CS_END_STAGE_GAME(GARVEDEX.SC_StageModeShotResult gameResult)
	{
		// end_game_packet is cleared first, so it stays null until a successful
		// EndStageGameResponse sets it. No request is sent when the stage table has no step for
		// globalScore.id, and any exception ends the method without a request.
		try
		{
			end_game_packet = null;

			GARVEDEX.CS_EndGame packet = new GARVEDEX.CS_EndGame();
			packet.isClear = gameResult.mission_complete;

			Shared.StageStepInfo stepInfo = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetStepInfo(gameResult.globalScore.id);
			if (stepInfo == null)
				return;

			string json = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			
			PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/EndGame.aspx", json, EndStageGameResponse);
		}
		catch(Exception e)
		{
		}
	}
	/// <summary>
	/// Stage 모드 이퀩 저장후 종료
	/// </summary>
	public void SendPK_CS_END_STAGE_GAME(GARVEDEX.SC_StageModeShotResult gameResult, List<SaveStageBotDataInfo> saveList)
	{
		// Same flow as the other overload, but the request also carries saveList in
		// modifyDataInfo.
		try
		{
			end_game_packet = null;

			GARVEDEX.CS_EndGame packet = new GARVEDEX.CS_EndGame();
			packet.isClear = gameResult.mission_complete;
			packet.modifyDataInfo = saveList;

			Shared.StageStepInfo stepInfo = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetStepInfo(gameResult.globalScore.id);
			if (stepInfo == null)
				return;
			
			string json = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			
			PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/EndGame.aspx", json, EndStageGameResponse);
		}
		catch(Exception e)
		{
		}
	}

	/// <summary>
	/// On a successful reply this stores end_game_packet, updates the stage licence data, balances
	/// and log fields, sends the game-end log, and then overwrites the recent-stage fields.
	/// </summary>
	IEnumerator EndStageGameResponse(WWW www)
	{	
		yield return www;
				
		if (www.error == null)
		{
			GARVEDEX.SC_EndGame spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_EndGame>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);			
			
			if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				end_game_packet = spacket;
					
				// Stage 정보 갱신
				GlobalStageModeData stage_data = CommonDataCenter.m_GlobalStageModeData;

				// A missing step or licence is replaced with a fresh default object, so the code
				// below can read both without null checks.
				Global_StageStep step_info = stage_data.get_cur_step_info();
				if (step_info == null)
					step_info = new Global_StageStep();
				// Takes the tens-and-hundreds digits of step_idx. For example, 123450 / 10 =
				// 12345, and 12345 % 100 = 45.
				int step_num = CommonDataCenter.m_GlobalStageModeData.step_idx / 10 % 100;

				Global_StageLicence license_info = stage_data.get_cur_license_info();
				if (license_info == null)
					license_info = new Global_StageLicence();


				{
					if (license_info != null)
					{
						// The completion effect plays only for a step not yet cleared when this
						// game's mission completed. When that step number equals the licence
						// progress, the lock-open effect also plays and the licence is marked
						// clear.
						if (!step_info.isClear && StageModeProcessor.instance.mission_complete)
						{
							Panel_SelectStep.SetCompleteEffect(step_num);

							if (step_num == license_info.progress)
							{
								Panel_SelectStep.SetLockOpenEffect();
								license_info.isClear = true;
							}
							// For promotions this scans the buy items for the first whose
							// limit_licence_cnt equals the licence count the server returned, and
							// that match sets isNewShop.
							if (CommonDataCenter.m_GlobalStageModeData.isPromotion)
							{
								StageGlobal_Main.SetLicensePopup(true);
								StageGlobal_Main.New_Theme_Open(true);
								
								List<int> list_buyItemIndex = Shared.Global_BuyItemTable.GetBuyItemIndexesList();
								for (int i = 0; i < list_buyItemIndex.Count; i++)
								{
									int item_index = list_buyItemIndex[i];
									Shared.BuyItemInfo buyItem = Shared.Global_BuyItemTable.GetBuyItemInfo(item_index);
									if (buyItem.limit_licence_cnt == spacket.ownedLicence)
									{
										CommonDataCenter.isNewShop = true;
										break;
									}
								}
							}
							else
							{
								StageGlobal_Main.SetLicensePopup(false);
								StageGlobal_Main.New_Theme_Open(false);
							}
							
							// One fixed step_idx value also sets a fixed open-theme index.
							if (CommonDataCenter.m_GlobalStageModeData.step_idx == 901010)
							{
								StageGlobal_Main.Set_Open_Theme_Index(110000);
							}
						}
						// Progress is always taken from the response, whether or not the clear
						// effects ran.
						license_info.progress = spacket.progress;
					}

					CommonDataCenter.m_GlobalStageModeData.set_license_info(license_info);
					CommonDataCenter.m_GlobalStageModeData.aquired_license = spacket.ownedLicence;
					CommonDataCenter.m_GlobalStageModeData.aquired_star = spacket.star;
					CommonDataCenter.m_GlobalStageModeData.reward_max = spacket.licenceMaxReward;
					CommonDataCenter.m_GlobalStageModeData.reward_standard_time = spacket.standardTime;
				}
				
				#region Stage 결과 창
				// Stage 결과 표시 - 준비
				StageReesult_MissionInfo.SetStageStep(spacket.score);
				#endregion
				// Balances are read before the server values overwrite them, so the log can report
				// gains as differences. For example, gold of 1000 before and spacket.money of 1250
				// gives GetGold 250.
				int preGold = CommonDataCenter.GetGOLD();
				int preCash = CommonDataCenter.GetCASH();
				int preTee = CommonDataCenter.GetTEEPEG();
				
				CommonDataCenter.SetGOLD(spacket.money);
				CommonDataCenter.SetCASH(spacket.cash);
				CommonDataCenter.SetTEEPEG(spacket.token);
				
				// The missions the server reports as cleared are passed on to
				// AppManager.ReportClearedAchievements.
				AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);
				
				CommonDataCenter.m_slog_TopClear = spacket.topStageClear;	
					
				CommonDataCenter.m_slog_RecentlyStage = spacket.resentlyStageIndex;	
				
				// "S" when the server's recent stage result is true, otherwise "F".
				CommonDataCenter.m_slog_RStageResult = spacket.resentlyStageResult == true? "S" : "F";
				
				CommonDataCenter.m_slog_TotalPlayCnt = spacket.totalPlayCount;
				
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				BelmeLia.LOG_GAME_GAMEEND logbody = new BelmeLia.LOG_GAME_GAMEEND();
				
				logbody.PlayKey = spacket.gameSeq;
				logbody.PlayMode = ((int)spacket.playMode).ToString();
				logbody.Stage = gameIndex;
				logbody.Result = StageModeProcessor.instance.mission_complete == true? "S" : "F";
				logbody.AutoPlay = "N";
				logbody.Playtime = spacket.playTime;
				logbody.GameRank = CommonDataCenter.m_slog_GameRank;
				logbody.Level = CommonDataCenter.m_userInfo.GetLevel();
				logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
				logbody.TopClear = CommonDataCenter.m_slog_TopClear;
				logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
				logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
				logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin;
				
				sb.Length = 0;
				// Each skill is written as "play_order-skill_index" and null entries are skipped.
				// Used items and rewards below use "index:count" instead.
				for (int i = 0; i < spacket.usedSkills.Count; i++)
				{
					UsedSkillInfo info = spacket.usedSkills[i];
					if (info == null)
						continue;
					sb.AppendFormat("{0}-{1}", info.play_order, info.skill_index);
					if (i != spacket.usedSkills.Count - 1)
						sb.Append(",");
				}
				logbody.UseSkillList = sb.ToString();
				
				sb.Length = 0;
				for (int i = 0; i < spacket.usedItems.Count; i++)
				{
					GenericItemInfo info = spacket.usedItems[i];
					if (info == null)
						continue;
					sb.AppendFormat("{0}:{1}", info.index, info.count);
					if (i != spacket.usedItems.Count - 1)
						sb.Append(",");
				}
				logbody.UesItmeList = sb.ToString();
				
				sb.Length = 0;
				for (int i = 0; i < spacket.rewardItems.Count; i++)
				{
					GenericItemInfo info = spacket.rewardItems[i];
					if (info == null)
						continue;
					sb.AppendFormat("{0}:{1}", info.index, info.count);
					if (i != spacket.rewardItems.Count - 1)
						sb.Append(",");
				}
				logbody.GetItemIDX = sb.ToString();
			
				logbody.UseGold = 0;
				logbody.UseCash = spacket.usedCash;
				logbody.GetGold = CommonDataCenter.GetGOLD() - preGold;
				logbody.GetCash = CommonDataCenter.GetCASH() - preCash;
				logbody.GetTee = CommonDataCenter.GetTEEPEG() - preTee;
				// LINQ Sum over the stones collected during this session.
				logbody.GetStoneLv1 = CommonDataCenter.m_slog_GetStoneLv1.Sum();
				logbody.MyTee = CommonDataCenter.GetTEEPEG();
				logbody.MyGold = CommonDataCenter.GetGOLD();
				logbody.MyCash = CommonDataCenter.GetCASH();			
				logbody.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
				logbody.ModeTeeUsage = spacket.usedTeeAtThisMode;
				logbody.ModePlayCnt = spacket.playCountAtThisMode;
				logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
				// "1" means true and "2" means false, for both first-clear and first-fail.
				logbody.FirstClear = spacket.firstClear == true ? "1" : "2";
				logbody.FirstFail = spacket.firstFail == true ? "1" : "2";
				
				sb.Length = 0;
				// Every bonus except the one keyed "NONE" is written as "type+value,", then the
				// last comma is removed. For example, bonuses (3, 1.5) and (7, 2) give
				// "3+1.5,7+2". The order follows the dictionary's enumeration.
				if (CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Bonus != null)
				{
					System.Collections.Generic.Dictionary<string, AbilityHelper.AbilityBonus>.Enumerator bonusEnumerator = CommonDataCenter.abilityData.Bonus.GetEnumerator();
					while (bonusEnumerator.MoveNext())
					{
						string strKey = bonusEnumerator.Current.Key;
						switch (strKey)
						{
							case "NONE":
								break;
							default:
								int abilityBonusType = bonusEnumerator.Current.Value.abilityType;
								float abilityBonusValue = bonusEnumerator.Current.Value.abilityValue;
								sb.AppendFormat("{0}+{1},", abilityBonusType, abilityBonusValue);
								break;
						}
					}
					if (sb.Length >= 1) sb.Remove(sb.Length - 1, 1);
				}
				logbody.Abilities = sb.ToString();	
					
				// 스테이스 어빌리티 로그추가
				sb.Length = 0;
				// Same format and "NONE" rule as the bonus string, applied to the stat dictionary.
				if (CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Stats != null)
				{
					System.Collections.Generic.Dictionary<string, AbilityHelper.AbilityStat>.Enumerator statsEnumerator = CommonDataCenter.abilityData.Stats.GetEnumerator();
					while (statsEnumerator.MoveNext())
					{
						string strKey = statsEnumerator.Current.Key;
						switch (strKey)
						{
							case "NONE":
								break;
							default:
								int abilityBonusType = statsEnumerator.Current.Value.abilityType;
								float abilityBonusValue = statsEnumerator.Current.Value.abilityValue;
								sb.AppendFormat("{0}+{1},", abilityBonusType, abilityBonusValue);
								break;
						}
					}
					if (sb.Length >= 1) sb.Remove(sb.Length - 1, 1);
				}
				logbody.Stat = sb.ToString();

		
				if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
				{
					// Missions come from the stored shot_result_packet. Each is written "id-1" if
					// cleared and "id-0" if not. If that packet has no missions, this code does
					// not set ClearMission.
					GARVEDEX.SC_StageModeShotResult stage_packet = shot_result_packet as GARVEDEX.SC_StageModeShotResult;
					if (stage_packet != null && stage_packet.missionProgress != null && stage_packet.missionProgress.missions != null)
					{
						sb.Length = 0;
						int length = stage_packet.missionProgress.missions.Count;
						for (int i = 0; i < length; i++)
						{
							StageMissionUnitProgress progress = stage_packet.missionProgress.missions[i];
							if (progress != null)
							{
								sb.AppendFormat("{0}-{1}", progress.id, progress.isClear ? 1 : 0);
								if (i != length - 1)
									sb.Append(",");
							}
						}
						
						logbody.ClearMission = sb.ToString();
					}
				}
				else logbody.ClearMission = String.Empty;
				
				BelmeLiaManager.Instance.SendLog_GAME_GAMEEND(logbody);
				
				// 정보 업데이트
				CommonDataCenter.m_slog_RecentlyStage = step_info.id;
				CommonDataCenter.m_slog_RStageResult = StageModeProcessor.instance.mission_complete == true? "S" : "F";
			}
		}
	}

	#region FLYING_END
	/// <summary>
	/// Polled every frame: 0 means the shot result is still pending.
	/// </summary>
	void OnUpdate_FLYING_END()
	{
		if (PacketResult[4] == 0)
			return;

		switch (PacketResult[4])
		{
		case 1:
		case 2:
			#region SOCIAL 오류 대응 - SOCIAL 이라면 상대 서버에 샷 정보가 넘어올 때까지 기다려준다.
			// For SOCIAL battles a successful result still waits until isShotNotiRecv is set.
			if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL && isShotNotiRecv == false)
			{
				return;	
			}
			#endregion
			SetState(InGameState.SHOT_RESULT);
			break;
		// Any other value, including the -1 set on a failed shot result, leaves the state
		// unchanged.
		default:
			string log = string.Format("hull.... {0}", PacketResult[4]);
			break;
		}
	}
	/// <summary>
	/// The tutorial advances only from the listed loading and flight states. The PVP user effect is
	/// hidden on every exit.
	/// </summary>
	void OnExit_FLYING_END()
	{
		if (Tutorial_Manager.Instance.is_tutorial)
		{
			eTutorialState_Global tutorialState = Tutorial_Processor.instance.GetState();
			if (tutorialState == eTutorialState_Global.INGAME_STEP1_SHOT_LOADING
				|| tutorialState == eTutorialState_Global.INGAME_STEP1_USERPLAY_FLY
				|| tutorialState == eTutorialState_Global.INGAME_STEP2_USERPLAY_FLY
				|| tutorialState == eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING
				|| tutorialState == eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING
				|| tutorialState == eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY_FLY
				|| tutorialState == eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING)
			{
				Tutorial_Processor.instance.Process_Step();
			}
		}
		
		pvpUserEffectManager.Hide();
	}
	#endregion

	#region READY_TO_PUTT
	void OnEnter_READY_TO_PUTT()
	{
		Physics.bounceThreshold = 0.1f;

		m_ball_ready = true;

		string landing_zone = string.Empty;		
		// Ground fills landing_zone with the name of the surface at the start position; the
		// position's height becomes the next shot's start_y.
		Vector3 shot_ended_pos = Ground.IntersectPoint(shot_start_pos.x, shot_start_pos.z, out landing_zone);
				
		ShotInfo.shot_init.start_y = shot_ended_pos.y;

		RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);

		// Without a stored shot, the aim faces recommended_dest: atan2 of the direction plus π/2.
		// For example, a direction of (x 0, z 1) gives π/2 + π/2 = π.
		if (ShotInfo.is_shot == 0)
		{
			Vector3 diff = recommended_dest - shot_start_pos;
			ShotInfo.shot_angle = (float)Math.Atan2(diff.z, diff.x) + (float)(Math.PI / 2f);

		}

		// The tee zone is checked first and wins over the surface name. A name matching none of
		// the cases leaves ShotLandType unchanged.
		bool isTeeShotZone = Ground.IsInTeeShotZone(shot_start_pos.x, shot_start_pos.z);
		if (isTeeShotZone)
		{
			ShotLandType = eShotLandType.TEESHOT;
		}
		else if (landing_zone == "Fairway")
		{
			ShotLandType = eShotLandType.FAIRWAY;
		}
		else if (landing_zone == "Rough")
		{
			ShotLandType = eShotLandType.ROUGH;
		}
		else if (landing_zone == "Bunker")
		{
			ShotLandType = eShotLandType.BUNKER;
		}
		else if (landing_zone == "Green")
		{
			ShotLandType = eShotLandType.GREEN;
		}

		m_is_in_mapview = false;
		CameraManager.map_view_size = 20f;
		
		CameraManager.delta_exploring = Vector2.zero;

		InGameUI.OnMsg_ReadyToPutt();
		// When a stored shot exists, its club is selected again.
		if (ShotInfo.is_shot != 0)
		{
			InGameUI.ClubChanger.SelectTool(ShotInfo.shot_club_number, true);
		}

		ball.gameObject.SetActive(true);
		ball.SendMessage(eBallMessage.Transit_ReadyToPut);

		mainChar.gameObject.SetActive(true);
		mainChar.ActiveTool(false);
		mainChar.ActiveClubEffect(false);
		mainChar.ActiveClubTrailEffect(false);

		// is_character_enter set means the characters were already placed; the flag is just reset.
		// Otherwise PVP and vs games arrange them here.
		if (is_character_enter == false)
		{
			if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
			{
				PvpCharacterArrangement(true, shot_start_pos);
			}
		}
		else
			is_character_enter = false;

		character.PlayAnimation(eAnimation.SHOT_IDLE_PUTTING_1, false);
		character.SetTransparency(1f);

		this.PuttingGrid.gameObject.SetActive(false);
		this.PuttingBallPredictor.gameObject.SetActive(false);

		CameraManager.SendMessage(eCameraMessage.Transit_ReadyToPut);

		// Gravity is set back to the standard downward value before putting.
		Physics.gravity = new Vector3(0.0f, -9.8f, 0.0f);
		// The transform of the child named Bone_Putter_L is stored. If several children share that
		// name, the last one wins; if none does, the fields keep their old values.
		Transform[] trans_arr = mainChar.GetComponentsInChildren<Transform>();
		for (int i=0; i<trans_arr.Length; i++)
		{
			if (trans_arr[i].name == "Bone_Putter_L")
			{
				bone_putter_position = trans_arr[i].localPosition;
				bone_putter_eulerAngle = trans_arr[i].localEulerAngles;
				bone_putter_scale = trans_arr[i].localScale;
			}
		}

		// In the tutorial the processor may change ShotInfo's angle, which is then applied.
		if (Tutorial_Manager.Instance.is_tutorial == true)
		{
			Tutorial_Processor.instance.Process_ShotAngle(ref ShotInfo);
			SetReadyToShotAngle();
		}

		ShotPredictor.Deactivate(false);

		// 스테이지 UI 출력	
		byte shotNumber = Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);
		if (shotNumber == 1 && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
		{
			// 인트로 스토리 출력
			bool isViewStory = StoryScriptManager.Instance.InitStory(eStoryScriptShowType.START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx, InGameUI.WindMeter.Effect_Set_On);

			// ShowStory is called whether or not InitStory reported a story. The wind meter effect
			// is switched off only when it did.
			StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx);
			
			if (isViewStory)
				InGameUI.WindMeter.Effect_Set_Off();
		}

		Activate_Skill(ref CommonDataCenter.game_environment.events);

		CameraDrag.delta = Vector2.zero;
		// Resetting this makes PUTT_STEP_1's PVP gate run again for this putt.
		bPVPUpdateCheck = false;

		NoticeStageEvent();
	}

	/// <summary>
	/// Moves to PUTT_STEP_1 on the first update after entering.
	/// </summary>
	void OnUpdate_READY_TO_PUTT()
	{
		SetState(InGameState.PUTT_STEP_1);
	}

	void OnExit_READY_TO_PUTT()
	{
	}
	#endregion

	#region PUTT_STEP_1
	/// <summary>
	/// The tutorial advances only from the listed putting states.
	/// </summary>
	void OnEnter_PUTT_STEP_1()
	{
		Physics.bounceThreshold = 0.1f;
		
		if (Tutorial_Manager.Instance.is_tutorial)
		{
			eTutorialState_Global tutorialState = Tutorial_Processor.instance.GetState();
			if (tutorialState == eTutorialState_Global.INGAME_STEP4_PUTTING_LOADING
				|| tutorialState == eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_ROLLING
				|| tutorialState == eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_ROLLING
				|| tutorialState == eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_ROLLING
				|| tutorialState == eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING)
			{
				Tutorial_Processor.instance.Process_Step();
			}
		}
		
		// With no stored shot, auto putting is off for stage putting missions and otherwise
		// depends on ball.CheckAutoPutting. With a stored shot, its is_autoputt flag decides.
		if (ShotInfo.is_shot == 0)
		{
			if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE
				&& StageModeProcessor.IsPuttingMission())
			{
				isRunAutoPutting = false;
			}
			else
				isRunAutoPutting = ball.CheckAutoPutting();
		}
		else
		{
			if (ShotInfo.shot_init.is_autoputt == 1)
				isRunAutoPutting = true;
			else
				isRunAutoPutting = false;
		}
		
		if (isRunAutoPutting == true)
		{
			InGameUI.AutoPutting.SetActive(true);
		}
		else
		{
			// After a cancelled putt, the slope, grid and sound setup is skipped and the flag is
			// cleared at the end.
			if (puttCancelFlag == false)
			{
				Vector3 ball_pos = shot_start_pos;
				Vector3 hole_pos = Ground.HOLECUP_POSITION;
				
				normal_avg = Vector3.zero;
				
				// Samples 100 ground normals along the straight line from ball to hole at
				// fractions 0, 0.01 … 0.99, averages them, then rotates the result by
				// -current_angle.
				for (int i=0; i<100; i++)		//화살표 방향 Normal 구하기
				{
					Vector3 pos = ball_pos + (hole_pos-ball_pos)*(i/100f);
					Vector3 normal = Vector3.zero;
					
					normal = Ground.IntersectNormal(pos.x, pos.z);
					normal_avg += normal;
				}
				normal_avg /= 100f;
				normal_avg = NSUtils.RotateVectorYAxis(normal_avg, -current_angle);
				
				m_drag_pressed = false;
				m_rotate_amount = 0f;
				m_topview_Putt = false;
				
				ball.collider.isTrigger = true;

				this.PuttingGrid.gameObject.SetActive(true);
				this.PuttingGrid.NeedToUpdateMesh();
				this.PuttingGrid.meshUpdatedTime = Time.time;
				puttingGridFlag = false;

				character.SetTransparency(0.2f);

				// shot_number minus par is negative when the ball is under par. For example, shot
				// 3 on a par 4 gives -1, which plays the birdie voice.
				int target = shot_number - mapinfo_par;
				if (target < 0)
				{
					if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE
						&& StageModeProcessor.IsPuttingMission())
					{
						// do nothing
					}
					else
					{
						if (is_in_green)
						{
							SoundManager.StopBGMFadeOut();
							SoundManager.PlayEffectSoundLoop(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP, 0f);
						}
					}
					SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_PUTTING_BIRDIE, 0.5f);
				}
				else
					SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_PUTTING, 0.5f);
			}

			InGameUI.OnMsg_PuttStep1(puttCancelFlag);
			HoleCupEffect.Activate();
			puttCancelFlag = false;
		}
	}
	
	void OnUpdate_PUTT_STEP_1()
	{
		// PVP 일 경우 특정 시점까지 Put을 하지 못하게 막는다.
		if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
		{
			if (bPVPUpdateCheck == false)
			{
				if (UpdateReturnCheck() == true)
				{
					return;
				}

				if (splash_EF != null && !splash_EF.activeSelf)
					splash_EF.SetActive(true);

				bPVPUpdateCheck = true;
			}
		}

		if (isRunAutoPutting)
		{
			// Gauge = 2×flat distance / shot_max_distance − 0.1×height. For example, distance 3,
			// max 20 and height 1 give 6/20 − 0.1 = 0.2.
			float distance = NSUtils.GetDistance2D(ball.transform.position, Ground.HOLECUP_POSITION) * 2f;
			float height = NSUtils.GetHeight2D(ball.transform.position, Ground.HOLECUP_POSITION);
			height *= 0.1f;
			InGameUI.ShotGauge.gaugeValue = distance / shot_max_distance - height;
			
			SetState(InGameState.PUTT_STEP_3);
		}
		else if (CommonDataCenter.m_shot_progressed == false)
		{
			SetState(InGameState.PUTT_STEP_3);
		}
		else
		{
			if (isPuttingGuide == false)
			{
				isPuttingGuide = true;
				PuttingBallPredictor.Activate();
			}

			//기본 어드레스 일경우 UI연출 이펙을 제외하기 위한 강제 SetState
			if (ShotInfo.is_shot != 0)
			{
				if (InGameUIGlobal.instance.SkillProduction.gameObject.activeSelf == true)
				{
					return;
				}
				SetState(InGameState.BEFORE_PUTT_ROLLING);
				return;
			}

			#region Grid Generation
			if (puttingGridFlag)
			{
				PuttingGrid.NeedToUpdateMesh();
			}
			#endregion

			if (m_drag_pressed)
			{
				PuttingBallPredictor.Deactivate();

				// m_rotate_amount grows every frame the button is held, faster in top view where
				// it is scaled by ROTATE_ACCEL and orthographicSize/35. It is capped at
				// PUTT_ROTATE_AMOUNT and turned into radians, positive for left and negative for
				// right.
				float addAngle = 0f;
				if (m_is_left)
				{
					#region Rotate level Setting
					if (CameraManager.GetState() ==  eCameraState.TopViewPutt)
					{
						m_rotate_amount += Time.deltaTime * ROTATE_ACCEL * CameraManager.camera.orthographicSize / 35f;
					}
					else
						m_rotate_amount += Time.deltaTime;
					#endregion

					addAngle = Mathf.Min(m_rotate_amount, PUTT_ROTATE_AMOUNT) * Mathf.Deg2Rad;
				}
				else
				{
					#region Rotate level Setting
					if (CameraManager.GetState() == eCameraState.TopViewPutt)
					{
						m_rotate_amount += Time.deltaTime * ROTATE_ACCEL * CameraManager.camera.orthographicSize / 35f;
					}
					else
						m_rotate_amount += Time.deltaTime;
					#endregion

					addAngle = -Mathf.Min(m_rotate_amount, PUTT_ROTATE_AMOUNT) * Mathf.Deg2Rad;
				}
				
				if (Mathf.Abs(addAngle) > 0f)
				{
					// The step is scaled by 60×deltaTime, so the turn speed per second does not
					// depend on frame rate.
					ShotInfo.shot_angle += addAngle * 60f * Time.deltaTime;
					ArrangementMoveUpdate();

					// In the tutorial's left-move step the angle is held at 3.315 and the button
					// is released, which advances the tutorial.
					if (Tutorial_Manager.Instance.is_tutorial
						&& Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE
						&& ShotInfo.shot_angle >= 3.315f)
					{
						ShotInfo.shot_angle = 3.315f;
						OnReleaseBtn_Rotate(true);
						Tutorial_Processor.instance.Process_Step();
					}
				}
			}

			if (is_rotbtn_pressed == true)
			{
				SetReadyToShotAngle();
			}
		}
	}

	void OnExit_PUTT_STEP_1()
	{
		// The predictor is shut down and the guide flag cleared, so the next PUTT_STEP_1 can show
		// the guide again.
		if (PuttingBallPredictor.gameObject.activeSelf == true || isPuttingGuide == true)
		{
			PuttingBallPredictor.Deactivate();
			isPuttingGuide = false;
		}
	}
	#endregion

	#region PUTT_STEP_2
	void OnEnter_PUTT_STEP_2()
	{
		Physics.bounceThreshold = 0.1f;

		// The shot gauge is shown only when the camera drag's vertical delta is zero or negative.
		if (CameraDrag.delta.y <= 0)
		{
			InGameUI.ShotGauge.Activate();
		}

		InGameUI.OnMsg_PuttStep2();

		CameraManager.SendMessage(eCameraMessage.Transit_ReadyToPut);
	}
	#endregion
}
