/*
 * Handles in-game button and system messages for the GameManager state machine and runs the PVP
 * replay scenes in which other users' recorded shots are played back. Most handlers first check
 * the current InGameState and ShotInfo.is_shot, then switch state, show or hide ceiling objects,
 * or send messages to the camera and ball. The PVP shot scene shares cursor fields across enter,
 * update and exit. cur_pvp_user_order and cur_pvp_user_slot pick whose turn is shown,
 * cur_pvp_scene_shot_count picks which queued shot notification plays, and pvpProduction with
 * is_playing_pvp_scene decides whether the update loop selects a user or hands playback to
 * SetPVPShotProduction. Users who are not shooting stand around the shooter, placed by the
 * arrangement helpers.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Shared;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    /// <summary>
    /// Clears the drag flag and records the rotation direction. For a non-putter club the idle
    /// drive animation is replayed only in SHOT_STEP_1. For a putter the second branch runs in any
    /// state and turns off the putting grid, the ball predictor and the guide flag.
    /// </summary>
    void OnReleaseBtn_Rotate(bool isLeft)
    {
        m_drag_pressed = false;
        m_is_left = isLeft;

        // 최초 드라이버인 경우에만
        if (GetState() == InGameState.SHOT_STEP_1 &&
           selected_club.model_type != eClubModelType.PUTTER)
        {
            // The int overload of Random.Range excludes its upper bound, so rand is 0 or 1 and the
            // two drive idle animations are equally likely.
            int rand = UnityEngine.Random.Range(0, 2);
            if (rand == 0)
                character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_1, false);
            else
                character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_2, false);
        }
        else if (selected_club.model_type == eClubModelType.PUTTER)
        {
            character.PlayAnimation(eAnimation.SHOT_IDLE_PUTTING_1, false);
            puttingGridFlag = false;
            PuttingBallPredictor.Deactivate();
            isPuttingGuide = false;
        }
    }

    /// <summary>
    /// The four handlers below map the left and right rotate button messages onto the press and
    /// release helpers; true means left.
    /// </summary>
    void MsgFunc_ON_PRESS_BTN_ROTATE_LEFT()
    {
        OnPressBtn_Rotate(true);
    }
    void MsgFunc_ON_RELEASE_BTN_ROTATE_LEFT()
    {
        OnReleaseBtn_Rotate(true);
    }
    void MsgFunc_ON_PRESS_BTN_ROTATE_RIGHT()
    {
        OnPressBtn_Rotate(false);
    }
    void MsgFunc_ON_RELEASE_BTN_ROTATE_RIGHT()
    {
        OnReleaseBtn_Rotate(false);
    }

    /// <summary>
    /// Leaves the putting top view. The ceiling objects hidden by the top view are shown again, and
    /// m_topview_Putt is cleared so the map zoom and reduction handlers stop accepting input unless
    /// map view is on.
    /// </summary>
    void MsgFunc_ON_CLICK_BTN_PUTT_NORMAL_VIEW()
    {
        m_topview_Putt = false;

        for (int i = 0; i < Ground.CeilingList.Count; i++)
        {
            Ground.CeilingList[i].gameObject.SetActive(true);
        }

        CameraManager.SendMessage(eCameraMessage.Transit_ReadyToPut);
    }
    void MsgFunc_ON_CLICK_BTN_PUTT_TOP_VIEW()
    {
        // Zoom and reduction are accepted while this flag is set, even outside map view.
        m_topview_Putt = true;

        for (int i = 0; i < Ground.CeilingList.Count; i++)
        {
            Ground.CeilingList[i].gameObject.SetActive(false);
        }

        CameraManager.SendMessage(eCameraMessage.Transit_TopViewPut);
    }

    /// <summary>
    /// Toggles map view, but only while no shot is in flight (is_shot is 0). The camera gets the
    /// same Transit_MapView message in both directions, so the camera side must tell entry from
    /// exit itself.
    /// </summary>
    void MsgFunc_ON_BTN_MAP()
    {
        if (ShotInfo.is_shot != 0) { return; }

        if (m_is_in_mapview)
        {
            m_is_in_mapview = false;

            InGameUI.OnMsg_MapView_Out();
            // On leaving map view with a putter, the shot gauge is re-enabled and reinitialised as
            // a putting gauge, and both indicators are flagged to refresh their data.
            if (selected_club.model_type == eClubModelType.PUTTER)
            {
                InGameUI.ShotGauge.gameObject.SetActive(true);
                InGameUI.ShotGauge.Init(ShotGauge_Type.PUTT);
            }

            InGameUI.HoleCupIndicator.readySetData = true;
            InGameUI.LandingPointIndicator.readySetData = true;

            for (int i = 0; i < Ground.CeilingList.Count; i++)
            {
                Ground.CeilingList[i].gameObject.SetActive(true);
            }
        }
        else
        {
            m_is_in_mapview = true;

            InGameUI.OnMsg_MapView_In();
            // Only wind speeds 0 and 9 play a voice line; any other speed plays nothing.
            if (wind_speed == 0)
                SoundManager.PlayCharacterVoiceSoundNoDup(eCharacterVoiceSound.WIND_0);
            else if (wind_speed == 9)
                SoundManager.PlayCharacterVoiceSoundNoDup(eCharacterVoiceSound.WIND_9);


            for (int i = 0; i < Ground.CeilingList.Count; i++)
            {
                Ground.CeilingList[i].gameObject.SetActive(false);
            }
        }


        CameraManager.StaticSendMessage(eCameraMessage.Transit_MapView);
    }

    void MsgFunc_ON_BTN_MAP_ZOOM()
    {
        if (ShotInfo.is_shot != 0) { return; }
        // Zoom works only in map view or in the putting top view; in any other view the message is
        // dropped.
        if (!m_is_in_mapview && !m_topview_Putt) { return; }

        CameraManager.StaticSendMessage(eCameraMessage.Transit_Map_Zoom);
    }

    void MsgFunc_ON_BTN_MAP_REDUCTION()
    {
        if (ShotInfo.is_shot != 0) { return; }
        // Same gate as zoom: map view or putting top view only.
        if (!m_is_in_mapview && !m_topview_Putt) { return; }

        CameraManager.StaticSendMessage(eCameraMessage.Transit_Map_Reduction);
    }

    void MsgFunc_ON_BTN_ROTATE_TOOL()
    {
        if (ShotInfo.is_shot != 0) { return; }
        // The tool is dropped and the stance reset only in the first step of a shot or putt. In
        // other states, or while a shot is flying, the message does nothing.
        if (GetState() == InGameState.SHOT_STEP_1 ||
            GetState() == InGameState.PUTT_STEP_1)
        {
            mainChar.ActiveTool(false);
            SetCharStanceByClubModel(selected_club.model_type);
        }
    }

    /// <summary>
    /// Advances the shot flow one step per press. From SHOT_STEP_1 it goes to PUTT_STEP_2 or
    /// SHOT_STEP_2 depending on the club, and from PUTT_STEP_1 to PUTT_STEP_2. In a step-2 state
    /// the press is passed to the gauge instead. The camera Shot message is sent whenever the early
    /// return is not taken, even if no state branch matched.
    /// </summary>
    void MsgFunc_ON_BTN_SHOT()
    {
        if (ShotInfo.is_shot != 0) { return; }

        InGameState state = GetState();
        if (state == InGameState.SHOT_STEP_1)
        {
            if (selected_club.model_type == eClubModelType.PUTTER)
            {
                SetState(InGameState.PUTT_STEP_2);
            }
            else
            {
                SetState(InGameState.SHOT_STEP_2);
            }
        }
        else if (state == InGameState.SHOT_STEP_2 || state == InGameState.PUTT_STEP_2)
        {
            // The gauge state picks the press meaning: the first hit fixes power, the next fixes
            // accuracy, and a press in any other gauge state is ignored.
            if (InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Decide_Power)
            {
                InGameUI.ShotGauge.HitPowerPoint();
            }
            else if (InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Decide_Accuracy)
            {
                InGameUI.ShotGauge.HitTimingPoint();
            }
        }
        else if (state == InGameState.PUTT_STEP_1)
        {
            SetState(InGameState.PUTT_STEP_2);
        }

        CameraManager.StaticSendMessage(eCameraMessage.Shot);
    }

    void MsgFunc_ON_BTN_SHOT_CANCEL()
    {
        // A putter used off the green (any ground tag other than "Green") sits in PUTT_STEP_2 but
        // is cancelled back to SHOT_STEP_1. Only a putt on the green returns to PUTT_STEP_1, with
        // puttCancelFlag set first.
        if (GetState() == InGameState.SHOT_STEP_2 ||
           (GetState() == InGameState.PUTT_STEP_2 && ball.GetGroundTag() != "Green"))
        {
            SetState(InGameState.SHOT_STEP_1);
        }
        else if (GetState() == InGameState.PUTT_STEP_2)
        {
            puttCancelFlag = true;
            SetState(InGameState.PUTT_STEP_1);
        }
    }

    /// <summary>
    /// Moves to RETIRE, then resets the sound list.
    /// </summary>
    void MsgFunc_ON_BTN_BACK()
    {
        SetState(InGameState.RETIRE);
        SoundManager.InitSoundList();
    }
    void MsgFunc_ON_REFRESH_SHOT_STATE()
    {
        // Restarts the turn from GAME_SETTING, stops the green loop effect sound and restarts the
        // theme BGM.
        SetState(InGameState.GAME_SETTING);
        SoundManager.StopEffectSoundLoop(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP);
        SoundManager.StartBGM(instance.m_ThemeSound);
    }
    void MsgFunc_ON_ITEM_OR_SKILL_USED()
    {
        InGameUI.OnMsg_ItemOrSkillUsed();

        // Skill index 0 or below means no skill animation. The callback reads the state when the
        // animation finishes, not when the message arrived, so the idle animation matches whatever
        // step is current by then.
        if (ShotInfo.shot_init.used_skill_idx > 0 && character != null)
        {
            character.PlaySkillAnimation(delegate
            {
                if (GetState() == InGameState.SHOT_STEP_1)
                {
                    int rand = UnityEngine.Random.Range(0, 2);
                    if (rand == 0)
                        character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_1, false);
                    else
                        character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_2, false);

                }
                else if (GetState() == InGameState.PUTT_STEP_1)
                {
                    character.PlayAnimation(eAnimation.SHOT_IDLE_PUTTING_1, false);
                }
            });
        }
    }

    /// <summary>
    /// Resets per-game data, then mode-specific shot cursors, then shared scene objects and UI,
    /// then enters GAME_SETTING. StageModeProcessor.ReplayGame runs last, after all local state is
    /// back to its starting values.
    /// </summary>
    void MsgFunc_ON_BTN_REPLAY_GAME()
    {
        replayFlag = true;

        // 0. data reset
        CommonDataCenter.m_progressHoleScore.Reset();
        CommonDataCenter.m_obtained_object_list.Clear();


        // 1. shot reset
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
        {
            CommonDataCenter.m_PVPModeData.m_ShotCount = 0;
        }

        else if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE && isVsMode)
        {
            // These are the same starting values the PVP shot scene compares against: slot -1
            // means no user, order 0 means no turn in progress, and shot count -1 means no
            // notification selected.
            is_order_draw_pass = false;
            cur_pvp_user_slot = -1;
            cur_pvp_user_order = 0;
            cur_pvp_scene_shot_count = -1;
            cur_pvp_user_slot_index = -1;

            cur_playing_notify = null;
            // Every listed user's character is made fully opaque, hidden and taken out of the
            // bystander arrangement, so the replayed game starts with no leftover spectators.
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                var user = GetUserData(i);
                if (user != null)
                {
                    user.character.SetTransparency(1f);
                    user.character.gameObject.SetActive(false);
                    user.character.PvpArrangementCheck(false);
                }
            }

            // StopAllCoroutines stops every coroutine started on this component, and it happens
            // only on this stage versus path.
            StopAllCoroutines();
        }

        shot_result_packet = null;
        RepositionClub();

        Flying_ItemManager.Clear();

        bCoinLoaded = false;

        CameraManager.Hide_Birdie_Effect();

        ball.SendMessage(eBallMessage.Transit_Stop);
        userData.SetMetaActive(false);

        // Mission data is rebuilt for the same stage game index.
        MissionDataCenter.InitMissionInfo(CommonDataCenter.m_GlobalStageModeData.game_idx);
        
        InGame_Popup_Item.instance.Reset_ItemUse();
        InGameUI_SkillChanger.instance.Reset_Skill();
        InGameUI_SkillChanger.instance.Reset_Init();
        
        SetState(InGameState.GAME_SETTING);

        shot_result = eShotResultType.FAIRWAY;

        SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP);
        SoundManager.InitSoundList();
        SoundManager.StartBGM(instance.m_ThemeSound);

        mainChar.DeactiveTool();

        // Called after GAME_SETTING has been entered and sounds reset.
        StageModeProcessor.ReplayGame();
    }
    void MsgFunc_ON_CHANGE_CLUB()
    {
    }
    void MsgFunc_DELETE_BLACKHOLE_EFFECT()
    {
        blackholeRingEF.Deactivate();
    }
    void MsgFunc_DELETE_BACKSPIN_EFFECT()
    {
        backspinLineEF.Deactivate();
    }
    /// <summary>
    /// Cheat placement: the ball's current position becomes the new shot start, and the ground tag
    /// under it decides whether the ball and state machine prepare for a putt or a full shot.
    /// </summary>
    void MsgFunc_ON_CHEAT_SET_BALL_POSITION()
    {
        shot_start_pos = Ball.GetBallPos();

        if (Ball.GetGroundTag_Static() == "Green")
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

    void MsgFunc_ON_CHEAT_SET_BALL_SHOT()
    {
        var end_pos = Ball.GetBallPos();
        var dist = (end_pos - shot_start_pos).magnitude;

        // The cheat end position is sent before shot_start_pos is overwritten, so the next cheat
        // shot is measured from where this one ended.
        SendPK_CS_CheatData(end_pos);

        shot_start_pos = Ball.GetBallPos();

        // 그린 위에서 샷이 끝난 경우
        if (Ball.GetGroundTag_Static() == "Green")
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

    /// <summary>
    /// Rebuilds the PVP user list for a stage replay from the bot data at maplist_idx. An index at
    /// or beyond the bot data count leaves the list empty.
    /// </summary>
    void MsgFunc_STAGE_REPLAY_SHOT_SETTING()
    {
        CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
        if (CommonDataCenter.m_GlobalStageModeData.maplist_idx < CommonDataCenter.m_BotDataList.Count)
        {
            for (int i = 0; i < CommonDataCenter.m_BotDataList[CommonDataCenter.m_GlobalStageModeData.maplist_idx].Count; i++)
            {


                RoomUserInfo item = CommonDataCenter.m_BotDataList[CommonDataCenter.m_GlobalStageModeData.maplist_idx][i];
                Shared.PVPUserInfoUI_Item itemui = new Shared.PVPUserInfoUI_Item();

                itemui.slotNum = item.slotnum;
                itemui.userCode = item.ucode;
                itemui.exp = item.exp;
                itemui.userNickname = item.nick;
                itemui.profileImageUrl = item.profile;

                itemui.prizeMoney = item.prizemoney;
                itemui.rank_grade = item.prizegrade;

                // Score and count lists are zero-filled to the total hole count; for example, 18
                // holes gives 18 zeros each. Only index 0 is written below.
                itemui.score = new List<int>(new int[CommonDataCenter.Provider.TotalHoleCount]);
                itemui.count = new List<int>(new int[CommonDataCenter.Provider.TotalHoleCount]);
                itemui.bot = item.bot;
                itemui.self = item.self;

                itemui.character_info = item.equips;

                //-------------------------------------
                itemui.shotResultNotifyQueue.Clear();
                // Bots are treated as having already finished: their summed score and shot count
                // go into hole 0, and their recorded shots become the queue the PVP shot scene
                // plays back. Non-bot entries keep an empty queue and only get ball and club item
                // lists.
                if (item.bot)
                {
                    itemui.game_clear = true;
                    itemui.is_give_up = false;
                    itemui.score[0] = item.sumscore;
                    itemui.count[0] = item.sumshotcount;
                    itemui.ball_item_indics = item.balls;
                    itemui.club_item_indics = item.clubs;
                    itemui.shotResultNotifyQueue = item.shots;
                }
                else
                {
                    itemui.ball_item_indics = item.balls;
                    itemui.club_item_indics = item.clubs;
                }
                //------------------------------



                CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(itemui);
                // If a user already exists in that slot, its tool is shown again.
                if (GetUserData(itemui.slotNum) != null)
                    GetUserData(itemui.slotNum).mainChar.ActiveTool(true);
            }
        }
    }

    /// <summary>
    /// Skipping is honoured only in the total shot scene, and it jumps straight to the scoreboard.
    /// </summary>
    void MsgFunc_SKIP_PVP_USER_SHOT_SCENE()
    {
        if (GetState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
        {
            SetState(InGameState.SCOREBOARD_RESULT);
        }
    }

    void MsgFunc_SKIP_PVP_SHOT()
    {
        // Only sets a flag. OnUpdate_PVP_USER_SHOT_SCENE consumes it on a later frame, and only in
        // a mid-playback production phase.
        is_skip_pvp_shot = true;
    }

    void MsgFunc_PVP_PODIUM()
    {
        SetState(InGameState.PVP_PODIUM);
    }

    void MsgFunc_ON_BTN_PVP_GOTOROOM()
    {
        ExitGame(null);
    }

    void MsgFunc_ON_BTN_PVP_GOTOMAIN()
    {
    }

    void MsgFunc_ON_BTN_PVP_GOTORESULT()
    {
        SetState(InGameState.SCOREBOARD_RESULT);
    }

    /// <summary>
    /// Static read-only access through the singleton instance to the notification currently being
    /// played.
    /// </summary>
    static public Shared.SC_UserShotResultNotify _cur_playing_notify { get { return instance.cur_playing_notify; } }

    #region RPCProcess

    /// <summary>
    /// Prepares a pass over all users' turns. The slot is taken from the user at the current order
    /// when one exists. If the provider returns no map indices the method returns before the popup,
    /// the skip button and pvpProduction are touched.
    /// </summary>
    void OnEnter_PVP_USER_SHOT_SCENE()
    {
        panel_black = PanelManager.GetPanel("InGame_Black").GetComponent<Panel_Black>();
        panel_black.FadeInAndOut();

        InGameUI.OnMsg_PVPShotScene();

        is_playing_pvp_scene = false;

        if (GetUserData(cur_pvp_user_order, true) != null)
        {
            cur_pvp_user_slot = GetUserData(cur_pvp_user_order, true).slotNum;
        }

        List<int> map_index_list = CommonDataCenter.Provider.GetMapIndices(0, -1);
        if (map_index_list == null)
            return;

        map_pars = Shared.Global_MapTable.GetMapPars(map_index_list);

        if (progress_popup == null)
        {
            UIPanel panel = PanelManager.GetPanel("InGame_PVPProgress");
            progress_popup = panel.GetComponent<InGame_Popup_PVPProgress>();
        }
        progress_popup.gameObject.SetActive(false);

        // The skip button appears only outside the tutorial and after the local user's hole has
        // ended.
        if (!Tutorial_Manager.Instance.is_tutorial && is_my_current_hole_end)
        {
            InGameUI.sprite_PVPShotSkip.gameObject.SetActive(true);

        }


        // The pass is already over when the order is past the last user or the shot index has
        // reached its maximum; for example, a shot count of 2 with a maximum of 2 ends it. The
        // cursors are then reset to slot -1 and order 0.
        if (cur_pvp_user_order > cur_pvp_user_max_order || cur_pvp_scene_shot_count >= cur_pvp_scene_shot_max_count)
        {
            cur_pvp_user_slot = -1;
            cur_pvp_user_order = 0;
            pvpProduction = ePVPShotProduction.ONE_PASS_END;
        }
        else
        {
            pvpProduction = ePVPShotProduction.SHOT_INIT;
        }
    }

    /// <summary>
    /// Each frame either selects the next user and shot to replay or, once a replay is running,
    /// advances it through SetPVPShotProduction. The frame is skipped while a story script, wind
    /// blur or splash effect is showing. PRODUCTION_END idles, and MAX leaves for GAME_SETTING.
    /// </summary>
    void OnUpdate_PVP_USER_SHOT_SCENE()
    {
        if (UpdateReturnCheck()) return;

        if (pvpProduction == ePVPShotProduction.PRODUCTION_END ||
            pvpProduction == ePVPShotProduction.MAX)
        {
            if(pvpProduction == ePVPShotProduction.MAX)
                SetState(InGameState.GAME_SETTING);
            return;
        }

        // A pending skip is acted on only during a user's turn, with the progress popup hidden and
        // the production in a playback phase rather than NEXT, ONE_PASS_END or NONE. The flag is
        // cleared at once, so one press skips exactly one replay.
        if (cur_pvp_user_order != 0 &&
            progress_popup != null &&
            !progress_popup.gameObject.activeSelf 
            && pvpProduction != ePVPShotProduction.NEXT
            && pvpProduction != ePVPShotProduction.ONE_PASS_END
            && pvpProduction != ePVPShotProduction.NONE
            && is_skip_pvp_shot)
        {
            is_skip_pvp_shot = false;
            is_skip_production = true;
            panel_black.FadeInAndOut();

            // Once the local user's hole is over, the skip ends the current user's shot directly.
            // Otherwise the replay ball is stopped and production jumps to NEXT.
            // is_playing_pvp_scene is set so the following frames go to SetPVPShotProduction
            // rather than the selection step.
            if (is_my_current_hole_end)
            {
                CurrentUserShotEnd(true);
            }
            else
            {
                pvp_scene_elapsed_time = 0f;
                is_playing_pvp_scene = true;
                ball.Stop_PVP_Replay(true);
                CameraManager.Hide_Birdie_Effect();

                if (GetUserData(cur_pvp_user_order, true) != null)
                {
                    GetUserData(cur_pvp_user_order, true).SetMetaActive(false);
                }

                pvpProduction = ePVPShotProduction.NEXT;
            }
            return;
        }

        // Selection step. A frame that finds nothing playable for the current order moves on by
        // one order, so users are walked one per frame until one plays or the order passes the
        // maximum.
        if (cur_pvp_user_order != 0 && !is_playing_pvp_scene)
        {
            if (cur_pvp_user_order > cur_pvp_user_max_order)
            {
                cur_pvp_user_slot = -1;
                cur_pvp_user_order = 0;
                pvpProduction = ePVPShotProduction.MAX;
                return;
            }

            Shared.PVPUserInfoUI_Item itemUI = null;

            // Linear search for the list entry whose slot matches the current slot; its list index
            // is kept in cur_pvp_user_slot_index.
            for (byte i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                if (cur_pvp_user_slot == CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum)
                {
                    itemUI = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                    cur_pvp_user_slot_index = i;
                    break;
                }
            }

            // No entry for the slot ends the pass; MAX sends the next update to GAME_SETTING.
            if (itemUI == null)
            {
                cur_pvp_user_slot = -1;
                cur_pvp_user_order = 0;
                pvpProduction = ePVPShotProduction.MAX;
                return;
            }

            // The local user is recognised by nickname. If their hole is over their turn is
            // skipped. Otherwise control leaves the replay scene for a live turn: the character
            // intro when no shot has been taken yet (count 0), else putt or shot readiness
            // depending on is_in_green.
            if (CommonDataCenter.m_userInfo.gameNick == itemUI.userNickname)
            {
                if (is_my_current_hole_end)
                {
                    cur_pvp_user_order++;

                    if (GetUserData(cur_pvp_user_order, true) != null)
                    {
                        cur_pvp_user_slot = GetUserData(cur_pvp_user_order, true).slotNum;
                    }

                    return;
                }
                else
                {
                    InGameUI.sprite_PVPShotSkip.gameObject.SetActive(false);
                    if (cur_pvp_scene_shot_count == 0)
                    {
                        SetState(InGameState.INTRO_CHARACTER_ENTER);
                        return;
                    }
                    else
                    {
                        if (is_in_green)
                        {
                            SetState(InGameState.READY_TO_PUTT);
                            return;
                        }
                        else
                        {

                            SetState(InGameState.READY_TO_SHOT);
                            return;
                        }
                    }
                }
            }

            var shot_result_notify_queue = itemUI.shotResultNotifyQueue;
            {
                // The shot index must fall inside this user's queue. For example, -1, or 2 with a
                // queue of two notifications, skips the user and falls through to the next order.
                if (cur_pvp_scene_shot_count >= 0 && cur_pvp_scene_shot_count < shot_result_notify_queue.Count)
                {
                    cur_playing_notify = shot_result_notify_queue[cur_pvp_scene_shot_count];

                    InGameUserMeta metaData = GetUserData(cur_pvp_user_slot);
                    /////////////////////////////////
                    if (metaData == null) return;
                    /////////////////////////////////
                    if (metaData.currentOrder > 0)
                    {
                        InitPVPShotProduction(metaData, itemUI);


                        is_playing_pvp_scene = true;
                        pvpProduction = ePVPShotProduction.SHOT_IDLE;
                        PvpCharacterArrangement(false, new Vector3(cur_playing_notify.spos.x, cur_playing_notify.spos.y, cur_playing_notify.spos.z));
                        return;
                    }
                }
            }

            // The slot changes only if a user exists at the new order; otherwise it keeps its
            // previous value.
            cur_pvp_user_order++;
            if (GetUserData(cur_pvp_user_order, true) != null)
            {
                cur_pvp_user_slot = GetUserData(cur_pvp_user_order, true).slotNum;
            }
        }
        else
        {
            SetPVPShotProduction();
        }
    }

    /// <summary>
    /// Each item's ball_pos ends up as the end position of the last notification in its queue,
    /// because every pass of the inner loop overwrites it. An empty queue leaves ball_pos
    /// unchanged. The current slot's meta is hidden and the scene cursors are cleared.
    /// </summary>
    void OnExit_PVP_USER_SHOT_SCENE()
    {
        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            var item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            for (int j = 0; j < item.shotResultNotifyQueue.Count; j++)
            {
                item.ball_pos = item.shotResultNotifyQueue[j].epos;
            }
        }

        if (cur_pvp_user_slot >= 0)
            GetUserData(cur_pvp_user_slot).SetMetaActive(false);

        cur_pvp_user_slot = -1;
        cur_playing_notify = null;
        pvp_scene_elapsed_time = 0;

        InGameUI.ShotResultObj.gameObject.SetActive(false);
        InGameUI.HoleResult.gameObject.SetActive(false);
        InGameUI.InstantScoreList.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the final progress result instead of replaying shots. A null map index list returns
    /// before the fade and popup. The current slot is set to the local (self) user, the ball is
    /// hidden, and production is set to PRODUCTION_END so the update loop only idles.
    /// </summary>
    void OnEnter_PVP_USER_TOTAL_SHOT_SCENE()
    {
        userData.SetMetaActive(false);
        face = FaceMaker.Face.NORMAL;
        if (character != null && character.face != null)
        {
            character.face.mkFace(face);
        }

        List<int> map_index_list = CommonDataCenter.Provider.GetMapIndices(0, -1);
        if (map_index_list == null)
            return;

        map_pars = Shared.Global_MapTable.GetMapPars(map_index_list);

        CameraManager.Hide_Birdie_Effect();

        panel_black = PanelManager.GetPanel("InGame_Black").GetComponent<Panel_Black>();
        panel_black.FadeInAndOut();

        InGameUI.OnMsg_PVPShotScene(true);
        InGameUI.OnMsg_PVPProgress();

        if (progress_popup == null)
        {
            UIPanel panel = PanelManager.GetPanel("InGame_PVPProgress");
            progress_popup = panel.GetComponent<InGame_Popup_PVPProgress>();
        }

        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].self)
            {
                cur_pvp_user_slot = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
                break;
            }
        }

        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
        {
            // In stage mode the stored result packet is cast through object to the stage result
            // type; other modes pass null.
            progress_popup.Activate((GARVEDEX.SC_StageModeShotResult)(object)shot_result_packet, InGame_Popup_PVPProgress.Popup_Type.Result);
        }
        else
        {
            progress_popup.Activate(null, InGame_Popup_PVPProgress.Popup_Type.Result);
        }

        ball.gameObject.SetActive(false);

        is_playing_pvp_scene = true;
        pvp_scene_elapsed_time = 0f;
        cur_pvp_scene_shot_count = 0;
        cur_playing_notify = null;

        SetResultCharacter(cur_pvp_user_slot, true);
        pvpProduction = ePVPShotProduction.PRODUCTION_END;
    }

    /// <summary>
    /// Places up to three non-shooting users around curPos. The facing angle is current_angle for
    /// the local user, or otherwise taken from the recorded shot direction from curPos to the
    /// notification's end position. Example: a shot along +z gives Atan2(1, 0) = π/2, plus π/2, so
    /// the angle is π.
    /// </summary>
    void PvpCharacterArrangement(bool isMe, Vector3 curPos)
    {
        int index = 0;
        float cur_angle = 0;
        if (isMe)
        {
            cur_angle = current_angle;
        }
        else
        {
            Vector3 cur_pos = new Vector3(cur_playing_notify.epos.x, cur_playing_notify.epos.y, cur_playing_notify.epos.z);
            Vector3 dir = cur_pos - curPos;
            cur_angle = Mathf.Atan2(dir.z, dir.x) + Mathf.PI * 0.5f;
        }

        for (int i = 0; i < MAX_SLOT_COUNT; ++i)
        {
            InGameUserMeta user = GetUserData(i);
            if (user == null)
                continue;
            user.SetMetaActive(true);
            user.character.SetTransparency(1f);

            // The shooter is the user whose currentOrder equals the current order; it is only
            // taken out of the arrangement and is not moved.
            if (user.currentOrder != cur_pvp_user_order)
            {
                // At the fourth non-shooter the method returns after that user's meta and
                // transparency are set but before it is positioned; later slots are not visited.
                if (index >= 3)
                    return;
                Vector3 pos = curPos + NSUtils.RotateVectorYAxis(pvpArrangement[index], cur_angle);
                // Each offset is rotated by the angle, snapped to the ground height at its x and
                // z, then raised by the body-type height correction.
                pos = Ground.IntersectPoint(pos.x, pos.z);
                pos.y += CorrectionValueDict[user.mainChar.body_index].fHeight;
                user.character.transform.localPosition = pos;
                user.character.PlayAnimation(eAnimation.SOCIAL_IDLE_1, true);
                user.character.mkFace(FaceMaker.Face.NORMAL);
                user.mainChar.DeactiveTool();
                user.character.PvpArrangementCheck(true, index);
                index++;
            }
            else
            {
                user.character.PvpArrangementCheck(false);
            }
        }
    }

    /// <summary>
    /// Only the bystander at arrangement index 1 reacts. Its looping animation is the enum value at
    /// a fixed base plus index.
    /// </summary>
    public void PvpCharacterInteraction(int index)
    {
        for (int i = 0; i < MAX_SLOT_COUNT; ++i)
        {
            InGameUserMeta user = GetUserData(i);
            if (user == null)
                continue;
            if (user.character.arrangementIndex == 1)
                user.character.PlayAnimation((eAnimation)(78 + index), true);
        }
    }

    /// <summary>
    /// Keeps bystanders around the current ball, using the same offsets and ground snapping as the
    /// arrangement. The placement index advances only while a ball exists, and at most three users
    /// are moved.
    /// </summary>
    void ArrangementMoveUpdate()
    {
        int index = 0;
        for (int i = 0; i < MAX_SLOT_COUNT; ++i)
        {
            if (index >= 3)
                break;
            InGameUserMeta user = GetUserData(i);
            if (user == null)
                continue;
            if (user.currentOrder != cur_pvp_user_order)
            {
                if (BallManager.cur_ball != null)
                {
                    Vector3 pos = BallManager.cur_ball.transform.position + NSUtils.RotateVectorYAxis(pvpArrangement[index], current_angle);
                    pos = Ground.IntersectPoint(pos.x, pos.z);
                    pos.y += CorrectionValueDict[user.mainChar.body_index].fHeight;
                    index++;
                    user.character.transform.localPosition = pos;
                }
            }
        }
    }

    /// <summary>
    /// Returns true while the story script panel is active, the wind meter blur is showing, or the
    /// splash effect is active; the PVP update returns early for that frame. A missing panel or
    /// component does not block.
    /// </summary>
    public bool UpdateReturnCheck()
    {
        UIPanel panel = PanelManager.GetPanel("Panel_StoryScript");
        if (panel != null)
        {
            Panel_StoryScript script = panel.GetComponent<Panel_StoryScript>();
            if (script != null)
            {
                if (script.gameObject.activeSelf)
                    return true;
            }
        }

        if (InGameUI.WindMeter != null && InGameUI.WindMeter.gameObject.activeSelf && InGameUI.WindMeter.Effect_Blur.activeSelf)
            return true;

        if (splash_EF != null && splash_EF.activeSelf)
            return true;

        return false;
    }
    #endregion

    void MsgFunc_SHOW_PUTTING_GUIDE()
    {
        // The putting predictor is enabled only in the first putting step.
        if (GetState() == InGameState.PUTT_STEP_1)
        {
            PuttingBallPredictor.Activate();
        }
    }

    void MsgFunc_PVP_TIMEOUT()
    {
        // isOverTimePopupShow is never cleared in this code, so the timeout popup is shown at most
        // once through this handler.
        if (isOverTimePopupShow == false)
        {
            isOverTimePopupShow = true;

            string localText = string.Format(Localization.Get("POPUP1_PVP_TIME_OUT"), CommonDataCenter.m_PVPLimitTime);
            PopupManager.ViewPopup1(localText, RetirePVPGameOverTime, PopupColorType.Yellow, false);
            return;
        }

    }

    void MsgFunc_PVP_NEXT_SHOT()
    {
        SetState(InGameState.GAME_SETTING);
    }
    void MsgFunc_ON_CHANGE_BALL()
    {
        InGameUI.Btn_Hit.Set_Sprite();
        BallManager.instance.Change_Ball();
    }

    /// <summary>
    /// A stopped replay ball moves production to the shot result phase and restarts its timer; a
    /// skipped one jumps to NEXT.
    /// </summary>
    void MsgFunc_PVP_REPLAYBALL_STOP()
    {
        pvp_scene_elapsed_time = 0f;
        pvpProduction = ePVPShotProduction.SHOT_RESULT;
    }
    void MsgFunc_PVP_REPLAYBALL_SKIP()
    {
        pvp_scene_elapsed_time = 0f;
        pvpProduction = ePVPShotProduction.NEXT;
    }

    /// <summary>
    /// Same state progression as the shot button handler, minus the gauge handling in step 2. In
    /// PUTT_STEP_1 under the top-view putting camera, the first press only clears the drag delta
    /// and returns to the normal putting camera; a second press then starts the putt.
    /// </summary>
    void OnPressBtn_Shot()
    {
        if (ShotInfo.is_shot != 0) { return; }

        InGameState state = GetState();
        if (state == InGameState.SHOT_STEP_1)
        {
            if (selected_club.model_type == eClubModelType.PUTTER)
            {
                SetState(InGameState.PUTT_STEP_2);
            }
            else
            {
                SetState(InGameState.SHOT_STEP_2);
            }
        }
        else if (state == InGameState.PUTT_STEP_1)
        {
            if (CameraManager.GetCurrentState() == eCameraState.TopViewPutt)
            {
                CameraDrag.delta = Vector2.zero;
                CameraManager.StaticSendMessage(eCameraMessage.Transit_ReadyToPut);
            }
            else
            {
                SetState(InGameState.PUTT_STEP_2);
            }
        }

        CameraManager.StaticSendMessage(eCameraMessage.Shot);
    }

    void OnReleaseBtn_Shot()
    {
        // Both branches make the same call, so a release in either step-2 state, on or off the
        // green, registers a timing press. A release in any other state does nothing.
        if (GetState() == InGameState.SHOT_STEP_2 ||
           (GetState() == InGameState.PUTT_STEP_2 && ball.GetGroundTag() != "Green"))
        {
            InGameUI.ShotGauge.HitTimingPoint_Press();
        }
        else if (GetState() == InGameState.PUTT_STEP_2)
        {
            InGameUI.ShotGauge.HitTimingPoint_Press();
        }
    }

    void MsgFunc_ON_PRESS_BTN_SHOT()
    {
        OnPressBtn_Shot();
    }

    void MsgFunc_ON_RELEASE_BTN_SHOT()
    {
        OnReleaseBtn_Shot();

    }



    /// <summary>
    /// Unity calls this when the app is paused or resumed. A time scale of 0 halts time-scaled
    /// updates, and AudioListener.pause silences audio until the resume restores both.
    /// </summary>
    void OnApplicationPause(bool paused)
    {

        if (paused)
        {
            Time.timeScale = 0f;
            AudioListener.pause = true;
        }
        else
        {
            Time.timeScale = 1f;
            AudioListener.pause = false;
        }

        if (paused == false && CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
        {

            // DateTime.Compare returns a positive value when the local time is later than the PVP
            // limit, so resuming after the deadline shows the timeout popup with
            // RetirePVPGameOverTime as its callback.
            if (System.DateTime.Compare(System.DateTime.Now, CommonDataCenter.m_PVPLimitDateTime) > 0)
            {
                string localText = string.Format(Localization.Get("POPUP1_PVP_TIME_OUT"), CommonDataCenter.m_PVPLimitTime);
                PopupManager.ViewPopup1(localText, RetirePVPGameOverTime, PopupColorType.Yellow, false);
                return;
            }
        }
    }
}
