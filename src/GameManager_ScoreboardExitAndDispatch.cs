/*
 * Drives the end of a hole for GameManager: it plays a score ceremony, shows the scoreboard and
 * result panels, handles retirement, and leaves the game scene. OnEnter, OnExit and OnUpdate look
 * up per-state delegates in dictionaries, and the scoreboard states poll each frame, moving on
 * once their panel's GameObject is no longer active. Retirement in stage mode sends a request to
 * the server; the response exits the game and then builds a game-end log. Other modes exit at
 * once. PacketResult[5] is shared across these steps: it is set to 0 before a retire and to 1 once
 * it completes, and it is passed into m_Processor.ExitGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO.Compression;
using LitJson;
using System.Text;
using Shared;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    /// <summary>
    /// Picks one of three birdie animations. The tool handling depends on the roll: 0 hides the
    /// tool, 1 hides it for DEFAULT_GIRL and shows the driver for other characters, and 2 hides it
    /// only for DEFAULT_GIRL.
    /// </summary>
    private void Ceremony_Birdie()
    {
        CameraManager.Show_Birdie_Effect();
        face = FaceMaker.Face.SMILE;

        // The integer overload of Random.Range excludes the upper bound, so rnd is 0, 1 or 2. It
        // is added to the first ceremony enum value, so the three animation enum values must be
        // consecutive.
        int rnd = UnityEngine.Random.Range(0, 3);

        if (rnd == 0)
        {
            mainChar.DeactiveTool();
        }
        else if (rnd == 1)
        {
            if (character.character_code == CharacterCode.DEFAULT_GIRL)
            {
				mainChar.DeactiveTool();
            }
			else if (mainChar != null)
            {
            	mainChar.ActiveTool(eClubDetailType.DRIVER, false);
            }
        }
        else if (character.character_code == CharacterCode.DEFAULT_GIRL)
        {
            mainChar.DeactiveTool();
        }
        if (Tutorial_Manager.Instance.is_tutorial)
        {
            if (Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY)
            {
                // The tutorial bunker step forces the third animation. The tool was already set
                // from the original roll, so, for example, a roll of 0 hides the tool and still
                // plays CEREMONY_BIRDIE_3.
                rnd = 2;
            }
        }
        // The animation and the sequencer use the same offset, which keeps the body animation and
        // its sequenced effects on the same variant.
        character.PlayAnimation(eAnimation.CEREMONY_BIRDIE_1 + rnd);
        characterSequencer.PlaySequencer(eAnimation.CEREMONY_BIRDIE_1 + rnd);
    }

    /// <summary>
    /// Sets the face from result: a negative value gives SMILE, 0 (the default) gives NORMAL, and
    /// any positive value gives ANGRY. For example, -1 gives SMILE and 2 gives ANGRY.
    /// </summary>
    private void Ceremony_Par(int result = 0)
    {
        if (result < 0)
        {
            face = FaceMaker.Face.SMILE;
        }
        else if (result < 1)
        {
            face = FaceMaker.Face.NORMAL;
        }
        else
        {
            face = FaceMaker.Face.ANGRY;
        }

        int rnd = UnityEngine.Random.Range(0, 3);

        // A roll of 0 gives DEFAULT_GIRL the 7 iron and leaves other characters as they are. A
        // roll of 1 hides the tool for everyone. A roll of 2 leaves the tool unchanged.
        if (rnd == 0)
        {
            if (character.character_code == CharacterCode.DEFAULT_GIRL && mainChar != null)
            {
                mainChar.ActiveTool(eClubDetailType.IRON_7, false);
            }
        }
        else if (rnd == 1)
        {
            mainChar.DeactiveTool();
        }

        character.PlayAnimation(eAnimation.CEREMONY_PAR_1 + rnd);
        characterSequencer.PlaySequencer(eAnimation.CEREMONY_PAR_1 + rnd);
    }

    /// <summary>
    /// The face is always ANGRY here. Only a roll of 1 for DEFAULT_GIRL changes the tool, by hiding
    /// it.
    /// </summary>
    private void Ceremony_Bogey()
    {
        face = FaceMaker.Face.ANGRY;

        int rnd = UnityEngine.Random.Range(0, 3);

        if (rnd == 1)
        {
            if (character.character_code == CharacterCode.DEFAULT_GIRL)
            {
                mainChar.DeactiveTool();
            }
        }

        character.PlayAnimation(eAnimation.CEREMONY_BOGEY_1 + rnd);
        characterSequencer.PlaySequencer(eAnimation.CEREMONY_BOGEY_1 + rnd);
    }

    /// <summary>
    /// Both branches set ANGRY. The branch only decides whether DEFAULT_GIRL hides her tool, which
    /// happens on rolls 1 and 2.
    /// </summary>
    private void Ceremony_DBogey()
    {
        int rnd = UnityEngine.Random.Range(0, 3);

        if (rnd == 0)
        {
            face = FaceMaker.Face.ANGRY;
        }
        else
        {
            if (character.character_code == CharacterCode.DEFAULT_GIRL)
            {
                mainChar.DeactiveTool();
            }
            face = FaceMaker.Face.ANGRY;
        }

        character.PlayAnimation(eAnimation.CEREMONY_DOUBLE_BOGEY_1 + rnd);
        characterSequencer.PlaySequencer(eAnimation.CEREMONY_DOUBLE_BOGEY_1 + rnd);
    }

    /// <summary>
    /// Chooses the 3-hole scoreboard when the map list for index 0 has at most three entries, and
    /// the 9-hole board otherwise. m_is_Scoreboard3 records the choice so that OnUpdate_SCOREBOARD
    /// polls the same panel.
    /// </summary>
    void OnEnter_SCOREBOARD()
    {
        UIPanel panel = null;
        if (CommonDataCenter.Provider.GetMapIndices(0, -1).Count <= 3)
        {
            m_is_Scoreboard3 = true;
            panel = PanelManager.GetPanel("InGame_Scoreboard3");
        }
        else
        {
            m_is_Scoreboard3 = false;
            panel = PanelManager.GetPanel("InGame_Scoreboard9");
        }

        Panel_Scoreboard scoreboard = panel.GetComponent<Panel_Scoreboard>();
        if (scoreboard != null)
        {
            if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
            {
                // The as-cast passes null to SetData when shot_result_packet is not a stage shot
                // result.
                scoreboard.SetData(shot_result_packet as GARVEDEX.SC_StageModeShotResult);
            }
            else
            {
                scoreboard.SetData();
            }
        }

        SoundManager.PlayEffectSound(eEffectSound.STAMP, 0.0f);
        // The panel is activated only after its data is set. Its later deactivation is the signal
        // that OnUpdate_SCOREBOARD waits for.
        panel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Polls every frame and does nothing while the replay loading panel is up. Once the scoreboard
    /// panel is inactive, PVP or vs mode always goes to PVP_USER_TOTAL_SHOT_SCENE. In that case
    /// isNeedToShowResult only matters for other modes, where it chooses between the result screen
    /// and an immediate exit.
    /// </summary>
    void OnUpdate_SCOREBOARD()
    {
        UIPanel panel = null;
        if (m_is_Scoreboard3)
        {
            panel = PanelManager.GetPanel("InGame_Scoreboard3");
        }
        else
        {
            panel = PanelManager.GetPanel("InGame_Scoreboard9");
        }
        if (panel == null)
            return;

		if(on_replay_loading_panel){
			return;
		}

        if (panel.gameObject.activeSelf == false)
        {
            if (isNeedToShowResult)
            {
                if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
                {
                    SetState(InGameState.PVP_USER_TOTAL_SHOT_SCENE);
                }
                else if (isVsMode == true)
                {
                    SetState(InGameState.PVP_USER_TOTAL_SHOT_SCENE);
                }
                else
                {
                    SetState(InGameState.SCOREBOARD_RESULT);
                }
            }
            else
            {
                if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
                {
                    SetState(InGameState.PVP_USER_TOTAL_SHOT_SCENE);
                }
                else if (isVsMode == true)
                {
                    SetState(InGameState.PVP_USER_TOTAL_SHOT_SCENE);
                }
                else
                {
                    // ExitGame runs before the move to NONE, so the scene or processor exit has
                    // started before the state machine goes idle.
                    ExitGame(null);
                    SetState(InGameState.NONE);
                }
            }
        }
    }

    void OnExit_SCOREBOARD()
    {
    }

    /// <summary>
    /// First finds the local player's slot. The value -1 means no entry is marked self, and in that
    /// case no character swap happens. The result character is switched only when the slot differs
    /// from cur_pvp_user_order.
    /// </summary>
    void OnEnter_SCOREBOARD_RESULT()
    {
        InGameUI.OnMsg_Scoreboard();
        int slot_number = -1;

        for(int i=0;i<CommonDataCenter.m_PVPUserInfoUI_ItemList.Count;i++)
        {
            if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].self == true)
            {
				slot_number = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
                break;
            }
        }
        if (slot_number >= 0)
        {
            if (cur_pvp_user_order != slot_number)
            {
				SetResultCharacter(slot_number);
			}
		}

        UIPanel panel = null;
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
        {
            // A failed stage mission shows the failure feedback popup. Otherwise, if the end
            // packet lists cleared stages, a reward popup is shown for the first cleared stage
            // only.
            if (shot_result_packet != null && (shot_result_packet as GARVEDEX.SC_StageModeShotResult).mission_complete == false)
            {
                panel = PanelManager.GetPanel("InGame_Feedback");
                if (panel != null)
                {
                    InGame_Popup_FailFeedBack fb = panel.GetComponent<InGame_Popup_FailFeedBack>();
                    fb.Activate();
                }
            }
            else if (end_game_packet != null && end_game_packet.cleared_stages.Count > 0)
            {
                EventInfoStageClear info = CommonDataCenter.FindStageEventByID(end_game_packet.cleared_stages[0]);
                if (info != null)
                {
                    UIPanel reward_panel = PanelManager.GetPanel("Popup_EventReward");
                    if (reward_panel != null)
                    {
                        Popup_EventReward ev_rw_popup = reward_panel.GetComponent<Popup_EventReward>();
                        if (ev_rw_popup != null)
                        {
                            ev_rw_popup.InitPopup(info.m_ItemIndex, info.m_ItemQty);
                            ev_rw_popup.Show();
                        }
                    }
                }
                // Every cleared stage's event is removed, including ones with no reward popup, so
                // a notice for them is not shown again.
                for (int i = 0; i < end_game_packet.cleared_stages.Count; i++)
                {
                    CommonDataCenter.RemoveStageEventByID(end_game_packet.cleared_stages[i]);
                }
            }

            panel = null;
            panel = PanelManager.GetPanel("InGameUI_StageResult");
            if (panel != null)
            {
                SoundManager.PlayEffectSound(eEffectSound.RESULT_BGM, 0.0f);
                InGameUI_StageResult stageResult = panel.GetComponent<InGameUI_StageResult>();
                stageResult.SetData(shot_result_packet as GARVEDEX.SC_StageModeShotResult);
                stageResult.InitStageResult();
            }
            
        }
        else
        {
			// The feedback popup appears only when cur_pvp_user_order equals the user count, that
			// is, after the last user's turn.
			if(cur_pvp_user_order == CommonDataCenter.m_PVPUserInfoUI_ItemList.Count){
				panel = PanelManager.GetPanel("InGame_Feedback");
				if (panel != null)
				{
					InGame_Popup_FailFeedBack fb = panel.GetComponent<InGame_Popup_FailFeedBack>();
					fb.Activate();
				}				
			}

            panel = null;
            panel = PanelManager.GetPanel("InGameUI_PVPResult");
            if (panel != null)
            {
                SoundManager.PlayEffectSound(eEffectSound.RESULT_BGM, 0.0f);
                InGameUI_PVPResult pvpResult = panel.GetComponent<InGameUI_PVPResult>();
                pvpResult.SetData();
            }
			
			// Stores the local player's slot in cur_pvp_user_slot before SetOnceProduction runs
			// for it. If no entry is marked self, the previous value is used.
			for(int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
			{
				if(CommonDataCenter.m_PVPUserInfoUI_ItemList[i].self == true)
				{
					cur_pvp_user_slot = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
					break;
				}
			}
			
			SetOnceProduction(cur_pvp_user_slot,true);
        }

        // By this point panel holds the stage or PVP result panel, because it was reassigned after
        // the feedback popup. The popup is shown through Activate instead.
        if (panel != null)
        {
            panel.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Waits for the result panel to be closed. Stage mode then exits the game and goes idle, while
    /// the other modes continue to the PVP podium.
    /// </summary>
    void OnUpdate_SCOREBOARD_RESULT()
    {
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
        {
            UIPanel panel = PanelManager.GetPanel("InGameUI_StageResult");
            if (panel == null)
                return;

			if(on_replay_loading_panel){
				return;
			}

            if (panel.gameObject.activeSelf == false)
            {
                ExitGame(null);
                SetState(InGameState.NONE);
            }
        }
        else
        {
            UIPanel panel = PanelManager.GetPanel("InGameUI_PVPResult");
            if (panel == null)
                return;

			if(on_replay_loading_panel){
				return;
			}

            if (panel.gameObject.activeSelf == false)
            {
                SetState(InGameState.PVP_PODIUM);
            }
        }

    }

    void OnExit_SCOREBOARD_RESULT()
    {
    }

    /// <summary>
    /// In PVP or vs mode, sorts a copy of the user list so the shared list keeps its order. The
    /// local player's 1-based position becomes m_slog_GameRank, which the game-end log reads later.
    /// For example, sorted index 2 gives rank 3.
    /// </summary>
    void OnEnter_RETIRE()
    {
        InGameUI.OnMsg_Retire();
        if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
        {
            List<PVPUserInfoUI_Item> rankedUsers = new List<PVPUserInfoUI_Item>(CommonDataCenter.m_PVPUserInfoUI_ItemList);
            rankedUsers.Sort(new PVPUserInfoUI_Score_Comparer());
            for (int i = 0; i < rankedUsers.Count; ++i)
            {
                if( rankedUsers[i].self == true)
                {
                    CommonDataCenter.m_slog_GameRank = i + 1;
                    break;
                }
            }
        }
        Send_PK_CS_RETIRE_HOLE();
    }
    /// <summary>
    /// PacketResult[5] is 0 while a retire is pending. Stage mode waits for the server before
    /// exiting. Other modes mark the retire done and exit immediately.
    /// </summary>
    private void Send_PK_CS_RETIRE_HOLE()
    {
        PacketResult[5] = 0;
        if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE )
        {
            GARVEDEX.CS_RetireStageGame packet = new GARVEDEX.CS_RetireStageGame();
            string sendstr = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
            PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/RetireGame.aspx", sendstr, RetireHoleResponseFunc);
        }
        else
        {
            PacketResult[5] = 1;
            GameManager.instance.ShotInfo.picked_random_skill = 0;
            ExitGame();
        }
    }

    IEnumerator RetireHoleResponseFunc(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            GARVEDEX.SC_RetireStageGame packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_RetireStageGame>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
            // new_reward is cleared before the error check, so it is emptied even when the handler
            // stops early.
            CommonDataCenter.new_reward.Clear();
            // Only the memcached and missing-game errors stop here. Any other failure code falls
            // through and exits and logs as if the retire succeeded.
            if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
                {
                    PacketManager.Instance.ShowNotExistsProgressGame();
                    yield break;
                }
            }

            PacketResult[5] = 1;
            CommonDataCenter.m_userInfo.picked_random_box = 0;
            GameManager.instance.ShotInfo.picked_random_skill = 0;
            // In stage mode ExitGame goes through ExitScene to m_Processor.ExitGame with
            // PacketResult[5] now 1. The logging below still runs afterwards in the same
            // coroutine.
            ExitGame();

			CommonDataCenter.m_slog_TopClear = packet.topStageClear;
			CommonDataCenter.m_slog_RecentlyStage = packet.resentlyStageIndex;
			// The server's boolean becomes the log's S (success) or F (fail) code.
			CommonDataCenter.m_slog_RStageResult = packet.resentlyStageResult ? "S" : "F";
			CommonDataCenter.m_slog_TotalPlayCnt = packet.totalPlayCount;

			StringBuilder sb = new StringBuilder();

			BelmeLia.LOG_GAME_GAMEEND logbody = new BelmeLia.LOG_GAME_GAMEEND();
			logbody.PlayKey = packet.gameSeq; // 게임플레이KEY(게임서버 일련번호)
			logbody.PlayMode = ((int)packet.playMode).ToString(); // 게임 플레이 모드(global)
			logbody.Stage = gameIndex; // Stage 정보(PVP 일 경우 Empty 처리)
			// A retire is always logged as a failure.
			logbody.Result = "F"; // S(성공),F(실패)
			logbody.AutoPlay = "N"; // Y:자동플레이 사용, N:자동플레이 미사용
			logbody.Playtime = packet.playTime; // 실제 게임시간(타임아웃 시 정보 없음)
			logbody.GameRank = CommonDataCenter.m_slog_GameRank; // 경쟁에서의 랭킹
			logbody.Level = CommonDataCenter.m_userInfo.GetLevel(); // ex. 1
			logbody.Grade = CommonDataCenter.m_userInfo.GetGrade(); // ex. 11
			logbody.TopClear = CommonDataCenter.m_slog_TopClear; // 지금까지 가장 높은 스테이지 클리어
			logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
			logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
			logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin; // ex. 2050;3050;5001;6001
			// 스킬 정보
			sb.Length = 0;
			// Builds the comma-separated order-index list and skips null entries.
			for(int i=0; i<packet.usedSkills.Count; ++i)
			{
				Shared.UsedSkillInfo skillInfo = packet.usedSkills[i];
				if(skillInfo == null)
					continue;

				sb.AppendFormat("{0}-{1}", skillInfo.play_order, skillInfo.skill_index);
				
				if(i != packet.usedSkills.Count-1)
					sb.Append(",");
			}
			logbody.UseSkillList = sb.ToString(); // ex. 1-7007,2-20007
			// 아이템 정보
			sb.Length = 0;
			for(int i=0; i<packet.usedItems.Count; ++i)
			{
				Shared.GenericItemInfo itemInfo = packet.usedItems[i];
				if(itemInfo == null)
					continue;
				sb.AppendFormat("{0}:{1}", itemInfo.index, itemInfo.count);

				if(i != packet.usedItems.Count-1)
					sb.Append(",");
			}
			logbody.UesItmeList = sb.ToString();// ex. 110001:3
			logbody.GetItemIDX = string.Empty; // 획득한 스킬+아이템
			logbody.UseGold = 0; // 일회성 사용량
			logbody.UseCash = packet.usedCash;
			logbody.GetGold = 0; // 게임중 획득량
			logbody.GetCash = 0;
			logbody.GetTee = 0; // 재화 테이블 참고
			logbody.GetStoneLv1 = CommonDataCenter.m_slog_GetStoneLv1.Sum();
			logbody.MyTee = CommonDataCenter.GetTEEPEG();			// 재화 테이블 참고
			logbody.MyGold = CommonDataCenter.GetGOLD();
			logbody.MyCash = CommonDataCenter.GetCASH();
			logbody.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
			logbody.ModeTeeUsage = packet.usedTeeAtThisMode; // 해당모드에서 사용한 TEE양(누적치)
			logbody.ModePlayCnt = packet.playCountAtThisMode; // 해당모드플레이 횟수
			logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;

			logbody.FirstClear = "2";
			logbody.FirstFail = "2";
			// 능력치 정보
			sb.Length = 0;
			// Each bonus except the one keyed NONE is appended as type+value followed by a comma,
			// and the final comma is then removed. For example, types 3 and 7 with values 1.5 and
			// 2 give "3+1.5,7+2".
			if(CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Bonus != null)
			{
				using(Dictionary<string, AbilityHelper.AbilityBonus>.Enumerator bonusEnumerator = CommonDataCenter.abilityData.Bonus.GetEnumerator())
				{
					while(bonusEnumerator.MoveNext())
					{
						string bonusName = bonusEnumerator.Current.Key;

						if(bonusName == "NONE")
							continue;

						int bonusType = bonusEnumerator.Current.Value.abilityType;
						float bonusValue = bonusEnumerator.Current.Value.abilityValue;
						
						sb.AppendFormat("{0}+{1},", bonusType, bonusValue);
					}
				}

				if(sb.Length >= 1)
					sb.Remove(sb.Length-1, 1);
			}
			logbody.Abilities = sb.ToString(); // 능력세션 정보(사용중인 능력+수치)
			// 스텟 정보
			sb.Length = 0;
			// Uses the same format as the abilities above, built from the stats dictionary.
			if(CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Stats != null)
			{
				using(Dictionary<string, AbilityHelper.AbilityStat>.Enumerator statsEnumerator = CommonDataCenter.abilityData.Stats.GetEnumerator())
				{
					while(statsEnumerator.MoveNext())
					{
						string statsName = statsEnumerator.Current.Key;

						if(statsName == "NONE")
							continue;

						int statsType = statsEnumerator.Current.Value.abilityType;
						float statsValue = statsEnumerator.Current.Value.abilityValue;

						sb.AppendFormat("{0}+{1},", statsType, statsValue);
					}
				}

				if(sb.Length >= 1)
					sb.Remove(sb.Length-1, 1);
			}
			logbody.Stat = sb.ToString(); // 유저스텟 (사용중인 스텟+수치)
			logbody.ClearMission = string.Empty; // 전체미션정보
			
			BelmeLiaManager.Instance.SendLog_GAME_GAMEEND(logbody);

			// After the log is sent, the recent stage and result are overwritten with the local
			// gameIndex and F, replacing the server values stored above.
			CommonDataCenter.m_slog_RecentlyStage = gameIndex;
			CommonDataCenter.m_slog_RStageResult = "F";
		}
    }

    void OnUpdate_RETIRE()
    {
    }

    void OnExit_RETIRE()
    {
    }

    /// <summary>
    /// Marks the shot as progressed, clears flying items, stops the BGM and ends any running
    /// tutorial. In PVP with no scene or with "TimeOut", it counts the hole as finished, resets the
    /// hole score and hands off to the processor without storing _nextScene. For any other PVP
    /// scene it stores _nextScene but does not call ExitScene.
    /// </summary>
    public void ExitGame(string nextScene = null)
    {
        CommonDataCenter.m_shot_progressed = true;

        Flying_ItemManager.Clear();
        SoundManager.StopBGM();

        if (Tutorial_Manager.Instance.is_tutorial == true)
        {
            Tutorial_Processor.instance.Deactivate();
            Tutorial_Manager.Instance.is_tutorial = false;
        }

        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
        {
            if (nextScene == null || nextScene.CompareTo("TimeOut") == 0)
            {
                ++CommonDataCenter.Provider.FinishHoleCount;
                CommonDataCenter.m_progressHoleScore.Reset();
                m_Processor.ExitGame(nextScene , PacketResult[5]);
                return;
            }
        }

        _nextScene = nextScene;

        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP)
        {
            ExitScene();
        }
    }

    /// <summary>
    /// With no scene named, stage mode hands off to the processor and other modes load
    /// Scene_MainGlobal. Otherwise it loads the stored scene. Both paths then reset the sound list.
    /// </summary>
    private void ExitScene()
    {
        if (_nextScene == null)
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
            {
                m_Processor.ExitGame(null, PacketResult[5]);
            }
            else
            {
                SceneChanger.instance.LoadLevel("Scene_MainGlobal");
            }
        }
        else
        {
            SceneChanger.instance.LoadLevel(_nextScene);
        }

        SoundManager.InitSoundList();
    }

    /// <summary>
    /// Maps scores 10, 9, 8 and 7 to target numbers 1 to 4. The numbers 10 and 9 play the good
    /// sound, while 8 and 7 play the normal sound. Any other score still updates target_score but
    /// keeps the previous target_number and plays no sound. The flying object is then looked up
    /// from the current map of the stage step and passed to the UI.
    /// </summary>
    public void SetTargetScore(int score, int idx)
    {
        target_score = score;
        switch (score)
        {
            case 10:
                target_number = 1;
                SoundManager.PlayEffectSound(eEffectSound.STAGE_HIT_TARGET_GOOD);
                break;
            case 9:
                target_number = 2;
                SoundManager.PlayEffectSound(eEffectSound.STAGE_HIT_TARGET_GOOD);
                break;
            case 8:
                target_number = 3;
                SoundManager.PlayEffectSound(eEffectSound.STAGE_HIT_TARGET_NORMAL);
                break;
            case 7:
                target_number = 4;
                SoundManager.PlayEffectSound(eEffectSound.STAGE_HIT_TARGET_NORMAL);
                break;
        }
        Shared.StageStepInfo info = Global_StageTable.Instance.GetStepInfo(gameIndex);
        Shared.FlyingObj flyObj = FlyingObjTable.GetFlyingObject(info.map[CommonDataCenter.m_GlobalStageModeData.maplist_idx], idx);
        InGameUI.OnMsg_TargetScore(score, flyObj);
    }

    /// <summary>
    /// Dispatches through an array indexed by the message's enum value, so the array must have an
    /// entry for every message. RepositionClub runs after each message.
    /// </summary>
    protected override void OnMessage(InGameMessage message)
    {
        m_InGameMsgFunc[(int)message]();
        RepositionClub();
    }

    protected override void OnEnter(InGameState state)
    {
        if (m_OnEnterFunc.ContainsKey(state))
        {
            // The physics bounce threshold is reset only for states that have an enter handler,
            // and it is set before that handler runs.
            Physics.bounceThreshold = 2.0f;
            m_OnEnterFunc[state]();
        }
    }

    protected override void OnExit(InGameState state)
    {
        if (m_OnExitFunc.ContainsKey(state))
        {
            m_OnExitFunc[state]();
        }
    }

    // 치트는 CameraManager 의 키 입력이 켜고 끈다 (GameManager_AI 와 같이 매 프레임 여기서는 할 일 없음)
    protected void DoCheat()
    {
    }

    /// <summary>
    /// Runs DoCheat, then the current state's update handler. States without a registered handler
    /// do nothing each frame.
    /// </summary>
    protected override void OnUpdate()
    {
		DoCheat();

        InGameState state = GetState();

        if (m_OnUpdateFunc.ContainsKey(state))
        {
            m_OnUpdateFunc[state]();
        }
    }

    private void RetirePVPGameOverTime()
    {
        // Passing "TimeOut" sends PVP through the processor branch of ExitGame, which counts the
        // hole as finished.
        ExitGame("TimeOut");
    }
    /// <summary>
    /// Only acts in stage mode. It builds a localized notice from the first clear event for the
    /// current step, filling in the goal result text, the item name (empty when the item is not in
    /// the table) and the quantity.
    /// </summary>
    private void NoticeStageEvent()
    {
        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.STAGE)
            return;

        // This local variable hides the gameIndex field and reads the index from the stage mode
        // data instead.
        int gameIndex = CommonDataCenter.m_GlobalStageModeData.game_idx;
        List<EventInfoStageClear> list_clear_event_info = CommonDataCenter.FindStageEventByStepIndex(gameIndex);
        if (list_clear_event_info.Count <= 0)
            return;
        EventInfoStageClear clearEvent = list_clear_event_info[0];
        string result = NSUtils.ToStringHoleResultType(clearEvent.m_GoalResult);
        string itemName = string.Empty;
        ItemInfo itemInfo = Global_ItemTable.GetItemInfo(clearEvent.m_ItemIndex);
        if (itemInfo != null)
        {
            itemName = Localization.Get(itemInfo.item_name);
        }

        string comment = string.Format(Localization.Get("EVENT_INGAME_NOTICE"), result, itemName, clearEvent.m_ItemQty);
        PopupManager.ViewInGameNotify(comment);
    }

	private void SendBelmeLia(int gameResult)
	{

	}
}
