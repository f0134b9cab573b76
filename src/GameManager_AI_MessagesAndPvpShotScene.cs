/*
 * Routes the AI match's input and UI messages into state changes and runs the PvP shot scene,
 * which plays back other players' recorded shot results. Rotate, map, view, shot and cancel
 * handlers mostly check GetState() and ShotInfo.is_shot before calling SetState or sending a
 * camera message. In the PvP scene, OnEnter picks a starting pvpProduction, and OnUpdate then
 * steps cur_pvp_user_order through the users, taking each user's shot at cur_pvp_scene_shot_count
 * from shotResultNotifyQueue into cur_playing_notify. Spectators are placed around the ball from
 * pvpArrangement offsets. OnExit and the replay handler reset the shared cursors (slot -1, order
 * 0, notify null).
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager_AI : StateMachine<InGameState, InGameMessage>
{
	/// <summary>
	/// Reads through the singleton, so it is null whenever no recorded shot is playing; exit,
	/// replay and the total scene all clear it.
	/// </summary>
	public static Shared.SC_UserShotResultNotify _cur_playing_notify
	{
		get { return instance.cur_playing_notify; }
	}

	/// <summary>
	/// Clears m_rotate_amount so each press starts a fresh rotation. The turn animation and putting
	/// grid flag are set only in the two step-1 aiming states.
	/// </summary>
	private void OnPressBtn_Rotate(bool isLeft)
	{
		m_drag_pressed = true;
		m_is_left = isLeft;
		m_rotate_amount = 0f;
		if (GetState() == InGameState.PUTT_STEP_1 || GetState() == InGameState.SHOT_STEP_1)
		{
			character.PlayAnimation(Shared.eAnimation.SHOT_TURN);
			puttingGridFlag = true;
		}
	}

	/// <summary>
	/// A non-putter club gets a random drive idle only in SHOT_STEP_1; Random.Range(0, 2) on ints
	/// yields 0 or 1. A putter returns to putting idle and turns off the grid flag and putting
	/// predictor in any state, so the putting guide must be shown again after each release.
	/// </summary>
	private void OnReleaseBtn_Rotate(bool isLeft)
	{
		m_drag_pressed = false;
		m_is_left = isLeft;
		if (GetState() == InGameState.SHOT_STEP_1 && selected_club.model_type != Shared.eClubModelType.PUTTER)
		{
			int idleIndex = Random.Range(0, 2);
			if (idleIndex == 0)
				character.PlayAnimation(Shared.eAnimation.SHOT_IDLE_DRIVE_1);
			else
				character.PlayAnimation(Shared.eAnimation.SHOT_IDLE_DRIVE_2);
		}
		else if (selected_club.model_type == Shared.eClubModelType.PUTTER)
		{
			character.PlayAnimation(Shared.eAnimation.SHOT_IDLE_PUTTING_1);
			puttingGridFlag = false;
			PuttingBallPredictor.Deactivate();
			isPuttingGuide = false;
		}
	}

	/// <summary>
	/// The four rotate message handlers only bind the direction flag: left passes true, right
	/// passes false.
	/// </summary>
	private void MsgFunc_ON_PRESS_BTN_ROTATE_LEFT()
	{
		OnPressBtn_Rotate(true);
	}

	private void MsgFunc_ON_RELEASE_BTN_ROTATE_LEFT()
	{
		OnReleaseBtn_Rotate(true);
	}

	private void MsgFunc_ON_PRESS_BTN_ROTATE_RIGHT()
	{
		OnPressBtn_Rotate(false);
	}

	private void MsgFunc_ON_RELEASE_BTN_ROTATE_RIGHT()
	{
		OnReleaseBtn_Rotate(false);
	}

	/// <summary>
	/// Clears m_topview_Putt, which the map zoom and reduction handlers check, and shows the
	/// ceiling objects again before the camera returns to the normal putting view.
	/// </summary>
	private void MsgFunc_ON_CLICK_BTN_PUTT_NORMAL_VIEW()
	{
		m_topview_Putt = false;
		for (int i = 0; i < Ground.CeilingList.Count; i++)
			Ground.CeilingList[i].gameObject.SetActive(true);
		CameraManager_AI.SendMessage(eCameraMessage.Transit_ReadyToPut);
	}

	/// <summary>
	/// Setting m_topview_Putt lets zoom and reduction work outside map view; the ceiling objects
	/// stay hidden until normal view or leaving map view re-enables them.
	/// </summary>
	private void MsgFunc_ON_CLICK_BTN_PUTT_TOP_VIEW()
	{
		m_topview_Putt = true;
		for (int i = 0; i < Ground.CeilingList.Count; i++)
			Ground.CeilingList[i].gameObject.SetActive(false);
		CameraManager_AI.SendMessage(eCameraMessage.Transit_TopViewPut);
	}

	/// <summary>
	/// Ignored once a shot is in flight. The same Transit_MapView camera message is sent when
	/// entering and when leaving, so the camera side toggles as well.
	/// </summary>
	private void MsgFunc_ON_BTN_MAP()
	{
		if (ShotInfo.is_shot != 0)
			return;

		if (m_is_in_mapview)
		{
			m_is_in_mapview = false;
			InGameUI.OnMsg_MapView_Out();
			// Leaving map view restores the putt gauge only for a putter, and the indicators are
			// flagged to take fresh data.
			if (selected_club.model_type == Shared.eClubModelType.PUTTER)
			{
				InGameUI.ShotGauge.gameObject.SetActive(true);
				InGameUI.ShotGauge.Init(ShotGauge_Type.PUTT);
			}
			InGameUI.HoleCupIndicator.readySetData = true;
			InGameUI.LandingPointIndicator.readySetData = true;
			for (int i = 0; i < Ground.CeilingList.Count; i++)
				Ground.CeilingList[i].gameObject.SetActive(true);
		}
		else
		{
			m_is_in_mapview = true;
			InGameUI.OnMsg_MapView_In();
			// Only the extreme wind speeds, 0 and 9, trigger a voice line; other speeds stay
			// silent.
			if (wind_speed == 0)
				SoundManager.PlayCharacterVoiceSoundNoDup(eCharacterVoiceSound.WIND_0, 1f);
			else if (wind_speed == 9)
				SoundManager.PlayCharacterVoiceSoundNoDup(eCharacterVoiceSound.WIND_9, 1f);
			for (int i = 0; i < Ground.CeilingList.Count; i++)
				Ground.CeilingList[i].gameObject.SetActive(false);
		}
		global::CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_MapView);
	}

	private void MsgFunc_ON_BTN_MAP_ZOOM()
	{
		if (ShotInfo.is_shot != 0)
			return;
		// Zoom works only in map view or the top-down putting view.
		if (!m_is_in_mapview && !m_topview_Putt)
			return;
		global::CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_Map_Zoom);
	}

	private void MsgFunc_ON_BTN_MAP_REDUCTION()
	{
		if (ShotInfo.is_shot != 0)
			return;
		// Same guard as zoom, so reduction is a no-op in the normal aiming view.
		if (!m_is_in_mapview && !m_topview_Putt)
			return;
		global::CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_Map_Reduction);
	}

	private void MsgFunc_ON_BTN_ROTATE_TOOL()
	{
		if (ShotInfo.is_shot != 0)
			return;
		// Hides the tool and reapplies the stance for the current club, only while aiming in step
		// 1.
		if (GetState() == InGameState.SHOT_STEP_1 || GetState() == InGameState.PUTT_STEP_1)
		{
			mainChar.ActiveTool(false);
			SetCharStanceByClubModel(selected_club.model_type);
		}
	}

	/// <summary>
	/// Advances the shot flow one step per press. Step 1 goes to the matching step-2 state, and
	/// step 2 feeds the gauge: the first press fixes power, the next fixes accuracy. The camera
	/// Shot message is sent for any state once the in-flight check passes.
	/// </summary>
	private void MsgFunc_ON_BTN_SHOT()
	{
		if (ShotInfo.is_shot != 0)
			return;

		InGameState state = GetState();
		if (state == InGameState.SHOT_STEP_1)
		{
			if (selected_club.model_type == Shared.eClubModelType.PUTTER)
				SetState(InGameState.PUTT_STEP_2);
			else
				SetState(InGameState.SHOT_STEP_2);
		}
		else if (state == InGameState.SHOT_STEP_2 || state == InGameState.PUTT_STEP_2)
		{
			if (InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Decide_Power)
				InGameUI.ShotGauge.HitPowerPoint();
			else if (InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Decide_Accuracy)
				InGameUI.ShotGauge.HitTimingPoint();
		}
		else if (state == InGameState.PUTT_STEP_1)
		{
			SetState(InGameState.PUTT_STEP_2);
		}
		global::CameraManager_AI.StaticSendMessage(eCameraMessage.Shot);
	}

	private void MsgFunc_ON_BTN_SHOT_CANCEL()
	{
		// && binds tighter than ||, so this reads SHOT_STEP_2 or (PUTT_STEP_2 off the green).
		// Putting off the green returns to SHOT_STEP_1, while putting on the green falls to the
		// branch below.
		if (GetState() == InGameState.SHOT_STEP_2 || GetState() == InGameState.PUTT_STEP_2 && ball.GetGroundTag() != "Green")
		{
			SetState(InGameState.SHOT_STEP_1);
		}
		else if (GetState() == InGameState.PUTT_STEP_2)
		{
			// Marks that PUTT_STEP_1 was reached by cancelling rather than by a fresh approach.
			puttCancelFlag = true;
			SetState(InGameState.PUTT_STEP_1);
		}
	}

	private void MsgFunc_ON_BTN_BACK()
	{
		SetState(InGameState.RETIRE);
		SoundManager.InitSoundList();
	}

	private void MsgFunc_ON_REFRESH_SHOT_STATE()
	{
		SetState(InGameState.GAME_SETTING);
		SoundManager.StopEffectSoundLoop(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP);
		SoundManager.StartBGM(instance.m_ThemeSound);
	}

	private void MsgFunc_ON_ITEM_OR_SKILL_USED()
	{
		InGameUI.OnMsg_ItemOrSkillUsed();
	}

	/// <summary>
	/// Resets the run for another attempt. Stage-vs mode restores every PvP scene cursor to its
	/// initial value and hides the other users' characters. StageModeProcessor.ReplayGame runs
	/// last, after the state is already GAME_SETTING.
	/// </summary>
	private void MsgFunc_ON_BTN_REPLAY_GAME()
	{
		replayFlag = true;
		CommonDataCenter.m_progressHoleScore.Reset();
		CommonDataCenter.m_obtained_object_list.Clear();
		if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP)
		{
			CommonDataCenter.m_PVPModeData.m_ShotCount = 0;
		}
		else if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE && isVsMode)
		{
			is_order_draw_pass = false;
			cur_pvp_user_slot = -1;
			cur_pvp_user_order = 0;
			cur_pvp_scene_shot_count = -1;
			cur_pvp_user_slot_index = -1;
			cur_playing_notify = null;
			for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
			{
				InGameUserMeta_AI meta = GetUserData(i, false);
				if (meta != null)
				{
					meta.character.gameObject.SetActive(false);
					meta.character.PvpArrangementCheck(false);
				}
			}
		}
		RepositionClub(null);
		Flying_ItemManager.Clear();
		bCoinLoaded = false;
		global::CameraManager_AI.Hide_Birdie_Effect();
		ball.SendMessage(eBallMessage.Transit_Stop);
		userData.SetMetaActive(false);
		MissionDataCenter.InitMissionInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);
		InGame_Popup_Item.instance.Reset_ItemUse();
		SetState(InGameState.GAME_SETTING);
		shot_result = Shared.eShotResultType.FAIRWAY;
		SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP);
		SoundManager.InitSoundList();
		SoundManager.StartBGM(instance.m_ThemeSound);
		StageModeProcessor.ReplayGame();
	}

	/// <summary>
	/// The gauge and animation reset only when the current animation does not already match the
	/// club's idle, so repeating a club change skips that re-initialisation. The gauge is not shown
	/// while the camera is in ReadyToShot_Landing.
	/// </summary>
	private void MsgFunc_ON_CHANGE_CLUB()
	{
		if (selected_club.model_type == Shared.eClubModelType.PUTTER && character.GetCurrentAnimation() != Shared.eAnimation.SHOT_IDLE_PUTTING_1)
		{
			if (global::CameraManager_AI.GetCurrentState() != eCameraState.ReadyToShot_Landing)
			{
				InGameUI.ShotGauge.gameObject.SetActive(true);
				InGameUI.ShotGauge.Init(ShotGauge_Type.PUTT);
			}
			character.PlayAnimation(Shared.eAnimation.SHOT_IDLE_PUTTING_1);
			PuttingGrid.gameObject.SetActive(true);
			// Requests a grid mesh rebuild and records Time.time as the update time.
			PuttingGrid.NeedToUpdateMesh();
			PuttingGrid.meshUpdatedTime = Time.time;
			puttingGridFlag = false;
		}
		else if (selected_club.model_type != Shared.eClubModelType.PUTTER && character.GetCurrentAnimation() != Shared.eAnimation.SHOT_IDLE_DRIVE_1 && character.GetCurrentAnimation() != Shared.eAnimation.SHOT_IDLE_DRIVE_2)
		{
			if (global::CameraManager_AI.GetCurrentState() != eCameraState.ReadyToShot_Landing)
			{
				InGameUI.ShotGauge.gameObject.SetActive(true);
				InGameUI.ShotGauge.Init(ShotGauge_Type.SHOT);
			}
			int idleIndex = Random.Range(0, 2);
			if (idleIndex == 0)
				character.PlayAnimation(Shared.eAnimation.SHOT_IDLE_DRIVE_1);
			else
				character.PlayAnimation(Shared.eAnimation.SHOT_IDLE_DRIVE_2);
			PuttingGrid.gameObject.SetActive(false);
		}
		// These refreshes run on every club change, whichever branch was taken or skipped.
		InGameUI.CheckDangerMessage();
		InGameUI.MiniMap.miniMap.UpdateMiniMap();
		ShotPredictor.UpdatePredictor();
		InGameUI.ShotGauge.UpdateShotGaugeValue();
	}

	private void MsgFunc_DELETE_BLACKHOLE_EFFECT()
	{
		blackholeRingEF.Deactivate();
	}

	private void MsgFunc_DELETE_BACKSPIN_EFFECT()
	{
		backspinLineEF.Deactivate();
	}

	// 치트로 옮긴 공 자리에서 다시 준비한다 (GameManager 와 같음; AI 게임은 서버에 보낼 것이 없다)
	private void MsgFunc_ON_CHEAT_SET_BALL_POSITION()
	{
		shot_start_pos = Ball_AI.GetBallPos();

		if (is_in_green)
		{
			ball.SendMessage(eBallMessage.Transit_ReadyToPut);
			SetState(InGameState.READY_TO_PUTT);
		}
		else
		{
			ball.SendMessage(eBallMessage.Transit_ReadyToShot);
			SetState(InGameState.READY_TO_SHOT);
		}
	}

	private void MsgFunc_ON_CHEAT_SET_BALL_SHOT()
	{
		MsgFunc_ON_CHEAT_SET_BALL_POSITION();
	}

	/// <summary>
	/// Rebuilds the PvP user list from the bot table entry at maplist_idx; an out-of-range index
	/// leaves the list empty. Score and count lists are zero-filled to TotalHoleCount entries.
	/// </summary>
	private void MsgFunc_STAGE_REPLAY_SHOT_SETTING()
	{
		CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
		if (CommonDataCenter.m_GlobalStageModeData.maplist_idx < CommonDataCenter.m_BotDataList.Count)
		{
			List<Shared.RoomUserInfo> bots = CommonDataCenter.m_BotDataList[CommonDataCenter.m_GlobalStageModeData.maplist_idx];
			for (int i = 0; i < bots.Count; i++)
			{
				Shared.RoomUserInfo roomUser = bots[i];
				Shared.PVPUserInfoUI_Item item = new Shared.PVPUserInfoUI_Item();
				item.slotNum = roomUser.slotnum;
				item.userCode = roomUser.ucode;
				item.exp = roomUser.exp;
				item.userNickname = roomUser.nick;
				item.profileImageUrl = roomUser.profile;
				item.prizeMoney = roomUser.prizemoney;
				item.rank_grade = roomUser.prizegrade;
				item.score = new List<int>(new int[CommonDataCenter.Provider.TotalHoleCount]);
				item.count = new List<int>(new int[CommonDataCenter.Provider.TotalHoleCount]);
				item.bot = roomUser.bot;
				item.self = roomUser.self;
				item.character_info = roomUser.equips;
				item.shotResultNotifyQueue.Clear();
				// Bots arrive already finished: their totals go into index 0 and their recorded
				// shots become the queue that the PvP scene plays back. Non-bot users keep the
				// empty queue.
				if (roomUser.bot)
				{
					item.game_clear = true;
					item.is_give_up = false;
					item.score[0] = roomUser.sumscore;
					item.count[0] = roomUser.sumshotcount;
					item.ball_item_indics = roomUser.balls;
					item.club_item_indics = roomUser.clubs;
					item.shotResultNotifyQueue = roomUser.shots;
				}
				else
				{
					item.ball_item_indics = roomUser.balls;
					item.club_item_indics = roomUser.clubs;
				}
				CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(item);
				// Restores the tool on the character already loaded for this slot, if one exists.
				if (GetUserData(item.slotNum, false) != null)
					GetUserData(item.slotNum, false).mainChar.ActiveTool(true);
			}
		}
	}

	/// <summary>
	/// Acts only from the total shot scene; otherwise the message is ignored.
	/// </summary>
	private void MsgFunc_SKIP_PVP_USER_SHOT_SCENE()
	{
		if (GetState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
			SetState(InGameState.SCOREBOARD_RESULT);
	}

	private void MsgFunc_SKIP_PVP_SHOT()
	{
		// Only sets a request; OnUpdate_PVP_USER_SHOT_SCENE consumes it when the production is far
		// enough along.
		is_skip_pvp_shot = true;
	}

	private void MsgFunc_PVP_PODIUM()
	{
		SetState(InGameState.PVP_PODIUM);
	}

	private void MsgFunc_ON_BTN_PVP_GOTOROOM()
	{
		ExitGame(null);
	}

	private void MsgFunc_ON_BTN_PVP_GOTOMAIN()
	{
	}

	private void MsgFunc_ON_BTN_PVP_GOTORESULT()
	{
		SetState(InGameState.SCOREBOARD_RESULT);
	}

	private void MsgFunc_SHOW_PUTTING_GUIDE()
	{
		if (GetState() == InGameState.PUTT_STEP_1)
			PuttingBallPredictor.Activate();
	}

	private void MsgFunc_PVP_TIMEOUT()
	{
		// The flag makes the popup appear once per match even if timeouts keep arriving. The
		// localized text is formatted with the limit in minutes, and confirming calls
		// RetirePVPGameOverTime.
		if (!isOverTimePopupShow)
		{
			isOverTimePopupShow = true;
			string message = string.Format(Localization.Get("POPUP1_PVP_TIME_OUT"), CommonDataCenter.m_PVPModeData.m_LimitTimeMins);
			PopupManager.ViewPopup1(message, new System.Action(RetirePVPGameOverTime), PopupColorType.Yellow, false);
		}
	}

	private void MsgFunc_PVP_NEXT_SHOT()
	{
		SetState(InGameState.GAME_SETTING);
	}

	private void MsgFunc_ON_CHANGE_BALL()
	{
		InGameUI.Btn_Hit.Set_Sprite();
		BallManager_AI.instance.Change_Ball(0);
	}

	/// <summary>
	/// Jumps the playback to its result stage with a fresh timer.
	/// </summary>
	private void MsgFunc_PVP_REPLAYBALL_STOP()
	{
		pvp_scene_elapsed_time = 0f;
		pvpProduction = ePVPShotProduction.SHOT_RESULT;
	}

	/// <summary>
	/// Skips the rest of this playback to NEXT with a fresh timer.
	/// </summary>
	private void MsgFunc_PVP_REPLAYBALL_SKIP()
	{
		pvp_scene_elapsed_time = 0f;
		pvpProduction = ePVPShotProduction.NEXT;
	}

	/// <summary>
	/// Unlike MsgFunc_ON_BTN_SHOT, this has no in-flight guard and does nothing to the gauge in
	/// step 2; the gauge reacts on release instead.
	/// </summary>
	private void OnPressBtn_Shot()
	{
		InGameState state = GetState();
		if (state == InGameState.SHOT_STEP_1)
		{
			if (selected_club.model_type == Shared.eClubModelType.PUTTER)
				SetState(InGameState.PUTT_STEP_2);
			else
				SetState(InGameState.SHOT_STEP_2);
		}
		else if (state == InGameState.PUTT_STEP_1)
		{
			SetState(InGameState.PUTT_STEP_2);
		}
		global::CameraManager_AI.StaticSendMessage(eCameraMessage.Shot);
	}

	private void OnReleaseBtn_Shot()
	{
		// Under the same precedence, both branches call HitTimingPoint_Press, so any step-2 state
		// gets it whatever the ground tag.
		if (GetState() == InGameState.SHOT_STEP_2 || GetState() == InGameState.PUTT_STEP_2 && ball.GetGroundTag() != "Green")
			InGameUI.ShotGauge.HitTimingPoint_Press();
		else if (GetState() == InGameState.PUTT_STEP_2)
			InGameUI.ShotGauge.HitTimingPoint_Press();
	}

	private void MsgFunc_ON_PRESS_BTN_SHOT()
	{
		OnPressBtn_Shot();
	}

	private void MsgFunc_ON_RELEASE_BTN_SHOT()
	{
		OnReleaseBtn_Shot();
	}

	/// <summary>
	/// Picks a random spectator layout, 0–2 for the local player and 0–1 otherwise. For a recorded
	/// shot, the angle comes from the direction from curPos to the notify's end position. For
	/// example, an end point straight along +x gives Atan2(0, 1) = 0, so the angle is π/2.
	/// </summary>
	private void PvpCharacterArrangement(bool isMe, Vector3 curPos)
	{
		int slot = 0;
		float angle = 0f;
		if (isMe)
		{
			arrangementValue = Random.Range(0, 3);
			angle = current_angle;
		}
		else
		{
			arrangementValue = Random.Range(0, 2);
			Vector3 endPos = new Vector3(cur_playing_notify.epos.x, cur_playing_notify.epos.y, cur_playing_notify.epos.z);
			Vector3 dir = endPos - curPos;
			angle = Mathf.Atan2(dir.z, dir.x) + Mathf.PI * 0.5f;
		}
		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			InGameUserMeta_AI meta = GetUserData(i, false);
			if (meta == null)
				continue;

			meta.SetMetaActive(true);
			meta.character.SetTransparency(1f);
			// Everyone except the user whose order is playing is placed. slot advances only for
			// placed users, so the layout offsets are used in order without gaps.
			if (meta.currentOrder != cur_pvp_user_order)
			{
				Vector3 pos = curPos + NSUtils.RotateVectorYAxis(pvpArrangement[arrangementValue][slot], angle);
				// Snaps the rotated offset onto the terrain, then lifts it by the body type's
				// height correction so characters stand on the ground.
				pos = Ground.IntersectPoint(pos.x, pos.z);
				pos.y += CorrectionValueDict[meta.mainChar.body_index].fHeight;
				slot++;
				meta.character.transform.localPosition = pos;
				meta.character.PlayPvpAnimation(Shared.eAnimation.SOCIAL_IDLE_1);
				meta.character.mkFace(FaceMaker.Face.NORMAL);
				meta.mainChar.DeactiveTool();
				meta.character.PvpArrangementCheck(true);
			}
			else
			{
				meta.character.PvpArrangementCheck(false);
			}
		}
	}

	/// <summary>
	/// Keeps spectators following the moving ball, rotating by current_angle whatever layout was
	/// chosen. It stops after three placements or when arrangementValue is 3 or more.
	/// </summary>
	private void ArrangementMoveUpdate()
	{
		int slot = 0;
		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			if (arrangementValue >= 3 || slot >= 3)
				break;

			InGameUserMeta_AI meta = GetUserData(i, false);
			if (meta != null && meta.currentOrder != cur_pvp_user_order && BallManager_AI.cur_ball != null)
			{
				Vector3 pos = BallManager_AI.cur_ball.transform.position + NSUtils.RotateVectorYAxis(pvpArrangement[arrangementValue][slot], current_angle);
				pos = Ground.IntersectPoint(pos.x, pos.z);
				pos.y += CorrectionValueDict[meta.mainChar.body_index].fHeight;
				slot++;
				meta.character.transform.localPosition = pos;
			}
		}
	}

	/// <summary>
	/// Resolves the slot for the current order and loads the pars, returning before any production
	/// choice if there are no map indices. If the order is past the last one, it wraps to 0 with
	/// ONE_PASS_END.
	/// </summary>
	private void OnEnter_PVP_USER_SHOT_SCENE()
	{
		panel_black = PanelManager.GetPanel("InGame_Black").GetComponent<Panel_Black>();
		panel_black.FadeInAndOut();
		InGameUI.OnMsg_PVPShotScene(false);
		is_playing_pvp_scene = false;
		if (GetUserData(cur_pvp_user_order, true) != null)
			cur_pvp_user_slot = GetUserData(cur_pvp_user_order, true).slotNum;

		List<int> mapIndices = CommonDataCenter.Provider.GetMapIndices(0, -1);
		if (mapIndices == null)
			return;
		map_pars = Shared.Global_MapTable.GetMapPars(mapIndices);

		if (progress_popup == null)
		{
			UIPanel panel = PanelManager.GetPanel("InGame_PVPProgress");
			progress_popup = panel.GetComponent<InGame_Popup_PVPProgress>();
		}
		progress_popup.gameObject.SetActive(false);
		InGameUI.sprite_PVPShotSkip.gameObject.SetActive(true);

		if (cur_pvp_user_order > cur_pvp_user_max_order)
		{
			cur_pvp_user_slot = -1;
			cur_pvp_user_order = 0;
			pvpProduction = ePVPShotProduction.ONE_PASS_END;
		}
		else
		{
			// When index 0 is the local player at order 0, the playback is skipped straight to
			// NEXT. Otherwise production starts at SHOT_INIT.
			InGameUserMeta_AI first = GetUserData(0, false);
			if (first.isMe && first.currentOrder == 0)
			{
				pvp_scene_elapsed_time = 0f;
				is_playing_pvp_scene = true;
				panel_black.FadeInAndOut();
				ball.Stop_PVP_Replay(true);
				global::CameraManager_AI.Hide_Birdie_Effect();
				pvpProduction = ePVPShotProduction.NEXT;
			}
			else
			{
				pvpProduction = ePVPShotProduction.SHOT_INIT;
			}
		}
	}

	/// <summary>
	/// Waits while the splash effect is visible. PRODUCTION_END idles here, and MAX leaves to
	/// GAME_SETTING on the next frame.
	/// </summary>
	private void OnUpdate_PVP_USER_SHOT_SCENE()
	{
		if (splash_EF != null && splash_EF.activeSelf)
			return;

		if (pvpProduction == ePVPShotProduction.PRODUCTION_END || pvpProduction == ePVPShotProduction.MAX)
		{
			if (pvpProduction == ePVPShotProduction.MAX)
				SetState(InGameState.GAME_SETTING);
			return;
		}

		// A skip request is honoured only once a recorded shot is actually under way, meaning a
		// nonzero order, a hidden progress popup, and production beyond its start states. Before
		// that, the flag stays pending.
		if (cur_pvp_user_order != 0 && progress_popup != null && !progress_popup.gameObject.activeSelf
			&& pvpProduction != ePVPShotProduction.NEXT && pvpProduction != ePVPShotProduction.ONE_PASS_END
			&& pvpProduction != ePVPShotProduction.SHOT_INIT && is_skip_pvp_shot)
		{
			is_skip_pvp_shot = false;
			is_skip_production = true;
			if (GetUserData(cur_pvp_user_order, true) != null)
				GetUserData(cur_pvp_user_order, true).SetMetaActive(false);
			pvp_scene_elapsed_time = 0f;
			is_playing_pvp_scene = true;
			panel_black.FadeInAndOut();
			ball.Stop_PVP_Replay(true);
			global::CameraManager_AI.Hide_Birdie_Effect();
			pvpProduction = ePVPShotProduction.NEXT;
			return;
		}

		// With no playback running, this branch finds the next thing to show; while one runs,
		// SetPVPShotProduction drives it instead.
		if (cur_pvp_user_order != 0 && !is_playing_pvp_scene)
		{
			if (cur_pvp_user_order > cur_pvp_user_max_order)
			{
				cur_pvp_user_slot = -1;
				cur_pvp_user_order = 0;
				pvpProduction = ePVPShotProduction.MAX;
				return;
			}

			Shared.PVPUserInfoUI_Item userItem = null;
			for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
			{
				// Finds the list entry for the slot and stores its index. A slot with no entry
				// ends the pass through MAX.
				if (cur_pvp_user_slot == CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum)
				{
					userItem = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
					cur_pvp_user_slot_index = i;
					break;
				}
			}
			if (userItem == null)
			{
				cur_pvp_user_slot = -1;
				cur_pvp_user_order = 0;
				pvpProduction = ePVPShotProduction.MAX;
				return;
			}

			// The local user's turn hands control back to live play. Shot count 0 starts the
			// character intro; otherwise the ball's green flag chooses putting or shooting.
			if (CommonDataCenter.m_userInfo.gameNick == userItem.userNickname)
			{
				if (splash_EF != null && !splash_EF.activeSelf)
					splash_EF.SetActive(true);

				if (cur_pvp_scene_shot_count == 0)
					SetState(InGameState.INTRO_CHARACTER_ENTER);
				else if (is_in_green)
					SetState(InGameState.READY_TO_PUTT);
				else
					SetState(InGameState.READY_TO_SHOT);
				return;
			}

			List<Shared.SC_UserShotResultNotify> shots = userItem.shotResultNotifyQueue;
			// Plays the recorded shot only if the index is within the queue and the user's order
			// is positive. The spectators are then arranged around that shot's start position.
			if (cur_pvp_scene_shot_count >= 0 && cur_pvp_scene_shot_count < shots.Count)
			{
				cur_playing_notify = shots[cur_pvp_scene_shot_count];
				InGameUserMeta_AI meta = GetUserData(cur_pvp_user_slot, false);
				if (meta == null)
					return;

				if (meta.currentOrder > 0)
				{
					InitPVPShotProduction(meta, userItem);
					is_playing_pvp_scene = true;
					pvpProduction = ePVPShotProduction.SHOT_IDLE;
					PvpCharacterArrangement(false, new Vector3(cur_playing_notify.spos.x, cur_playing_notify.spos.y, cur_playing_notify.spos.z));
					return;
				}
			}

			// No shot to show for this user, so the order moves on. For example, order 2 with an
			// exhausted queue becomes 3, and the next frame tries that user's slot.
			cur_pvp_user_order++;
			if (GetUserData(cur_pvp_user_order, true) != null)
				cur_pvp_user_slot = GetUserData(cur_pvp_user_order, true).slotNum;
		}
		else
		{
			SetPVPShotProduction(false);
		}
	}

	private void OnExit_PVP_USER_SHOT_SCENE()
	{
		// Each user's ball_pos ends as the end position of the last notify in its queue; an empty
		// queue leaves ball_pos unchanged.
		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			Shared.PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
			for (int j = 0; j < item.shotResultNotifyQueue.Count; j++)
				item.ball_pos = item.shotResultNotifyQueue[j].epos;
		}
		if (cur_pvp_user_slot >= 0)
			GetUserData(cur_pvp_user_slot, false).SetMetaActive(false);
		cur_pvp_user_slot = -1;
		cur_playing_notify = null;
		pvp_scene_elapsed_time = 0f;
	}

	/// <summary>
	/// Shows only the local player's character at the hole start for the result view. The ball and
	/// all other users are hidden, and the progress popup opens as Result.
	/// </summary>
	private void OnEnter_PVP_USER_TOTAL_SHOT_SCENE()
	{
		for (int i = 0; i < aiUserData.Count; i++)
			aiUserData[i].SetMetaActive(false);
		userData.SetMetaActive(false);

		face = FaceMaker.Face.NORMAL;
		if (character != null && character.face != null)
			character.face.mkFace(face);

		List<int> mapIndices = CommonDataCenter.Provider.GetMapIndices(0, -1);
		if (mapIndices == null)
			return;
		map_pars = Shared.Global_MapTable.GetMapPars(mapIndices);

		global::CameraManager_AI.Hide_Birdie_Effect();
		panel_black = PanelManager.GetPanel("InGame_Black").GetComponent<Panel_Black>();
		panel_black.FadeInAndOut();
		InGameUI.OnMsg_PVPShotScene(true);
		InGameUI.OnMsg_PVPProgress();
		if (progress_popup == null)
		{
			UIPanel panel = PanelManager.GetPanel("InGame_PVPProgress");
			progress_popup = panel.GetComponent<InGame_Popup_PVPProgress>();
		}
		progress_popup.Activate(null, InGame_Popup_PVPProgress.Popup_Type.Result);
		ball.gameObject.SetActive(false);
		is_playing_pvp_scene = true;
		pvp_scene_elapsed_time = 0f;
		cur_pvp_scene_shot_count = 0;
		cur_playing_notify = null;

		// The local player's slot is found by matching the game nickname. If there is no match,
		// cur_pvp_user_slot keeps its previous value.
		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			if (CommonDataCenter.m_userInfo.gameNick == CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userNickname)
			{
				cur_pvp_user_slot = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
				break;
			}
		}

		InGameUserMeta_AI meta = GetUserData(cur_pvp_user_slot, false);
		meta.SetMetaActive(true);
		meta.character.PvpArrangementCheck(false);
		Vector3 pos = hole_start_pos;
		if (CorrectionValueDict.ContainsKey(meta.mainChar.body_index))
			pos.y += CorrectionValueDict[meta.mainChar.body_index].fHeight;
		meta.character.transform.localPosition = pos;
		// Converts current_angle from radians to a negated yaw in degrees; for example, π/2 gives
		// -90°.
		meta.character.transform.localEulerAngles = -Vector3.up * current_angle * Mathf.Rad2Deg;
		meta.character.PlayPvpAnimation(Shared.eAnimation.SOCIAL_IDLE_1);
		meta.character.mkFace(FaceMaker.Face.NORMAL);
		meta.mainChar.DeactiveTool();
		global::CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_Character_Result_View);
		// PRODUCTION_END is the value OnUpdate_PVP_USER_SHOT_SCENE treats as idle, so nothing
		// advances here until a message changes state.
		pvpProduction = ePVPShotProduction.PRODUCTION_END;
	}
}
