/*
 * Replays each PVP player's queued shots frame by frame inside the game manager's state machine.
 * OnUpdate_PVP_USER_TOTAL_SHOT_SCENE resolves the current slot and its next shot notification, and
 * InitPVPShotProduction stages the character, club, ball, trail, camera and intro panel for it.
 * SetPVPShotProduction then advances the pvpProduction phase each frame, from idle through
 * playing, result, ceremony, next and pass end to production end. The phases share
 * pvp_scene_elapsed_time as a timer; most of them treat exactly 0 as their first frame and reset
 * it to 0 when they hand over, so entry work runs once. is_playing_pvp_scene decides whether the
 * update loads a new shot or keeps stepping the current one, and SetOnceProduction and
 * SwitchUser_PVP restart the replay for a chosen slot by resetting that shared state.
 */
using UnityEngine;
using Shared;
using GARVEDEX;


/// <summary>
/// Holeのための処理を統括するクラス
/// </summary>


public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    /// <summary>
    /// Runs every frame in this state and takes one of four paths. After PRODUCTION_END it only
    /// updates the progress popup. A pending skip request cuts the current shot short. With a slot
    /// set and no scene playing, it loads the next notification for that slot. In every other case
    /// it steps SetPVPShotProduction with isAllReplay true.
    /// </summary>
    void OnUpdate_PVP_USER_TOTAL_SHOT_SCENE()
    {

        if (pvpProduction == ePVPShotProduction.PRODUCTION_END)
        {
            if (progress_popup != null)
            {
                // Starts true, so the AND over an empty list stays true. A user counts as done
                // when game_clear is set or playHoleCount has reached m_TotalHoleCount; for
                // example, one cleared user plus one user at 17 of 18 holes gives false.
                bool userAllWardResult = true;

                for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
                {
                    userAllWardResult = userAllWardResult && (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].game_clear
                                    || CommonDataCenter.m_PVPUserInfoUI_ItemList[i].playHoleCount >= CommonDataCenter.m_TotalHoleCount);
                }

                // In the PVP global mode the popup also requires is_all_user_current_hole_end;
                // other modes use the per-user result alone.
                if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
                {
                    progress_popup.SetPVPEnd(userAllWardResult && is_all_user_current_hole_end);
                }
                else
                {
                    progress_popup.SetPVPEnd(userAllWardResult);
                }
            }
            // Returning here keeps every production phase frozen once PRODUCTION_END is reached.
            return;
        }

        // The skip fires only while the popup is hidden, a list index is resolved, the shot
        // counter still points into that user's queue, a skip was requested and the phase is not
        // already a transition phase. The index is tested for >= 0 before it is used to read the
        // list.
        if (progress_popup != null && progress_popup.gameObject.activeSelf == false
                    && cur_pvp_user_slot_index >= 0
                    && cur_pvp_scene_shot_count < CommonDataCenter.m_PVPUserInfoUI_ItemList[cur_pvp_user_slot_index].shotResultNotifyQueue.Count
                    && pvpProduction != ePVPShotProduction.NEXT
                    && pvpProduction != ePVPShotProduction.ONE_PASS_END
                    && pvpProduction != ePVPShotProduction.PRODUCTION_END
                    && is_skip_pvp_shot == true)
        {
            // Cleared at once, so one request skips only one shot.
            is_skip_pvp_shot = false;

            ball.Stop_PVP_Replay(true);
            CameraManager.Hide_Birdie_Effect();
            // A zero timer makes NEXT run its entry block on the next frame, and
            // is_playing_pvp_scene keeps the update routing frames to SetPVPShotProduction.
            pvp_scene_elapsed_time = 0.0f;

            is_playing_pvp_scene = true;

            panel_black.FadeInAndOut();
            pvpProduction = ePVPShotProduction.NEXT;
        }
        else if (cur_pvp_user_slot >= 0 && is_playing_pvp_scene == false)
        {
            // Looked up by slot with false; NEXT instead looks users up by cur_pvp_user_order with
            // true.
            InGameUserMeta curUserData = GetUserData(cur_pvp_user_slot, false);

            // Finds the UI item whose slotNum matches and caches its list position in
            // cur_pvp_user_slot_index, which the skip check and NEXT later use to index the same
            // list.
            Shared.PVPUserInfoUI_Item pui = null;
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
            {
                if (cur_pvp_user_slot == CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum)
                {
                    pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                    cur_pvp_user_slot_index = i;
                    break;
                }
            }

            // cur_playing_notify is replaced only when the counter is in range; otherwise it keeps
            // its old value, which NEXT, OnExit and SwitchUser_PVP set to null.
            if (pui != null && cur_pvp_scene_shot_count >= 0 && cur_pvp_scene_shot_count < pui.shotResultNotifyQueue.Count)
            {
                cur_playing_notify = pui.shotResultNotifyQueue[cur_pvp_scene_shot_count];
            }

            // If any piece is missing, this user's pass ends: the index and counter are reset and
            // ONE_PASS_END shows the progress popup, while is_playing_pvp_scene keeps later frames
            // out of this loading branch.
            if (curUserData == null || pui == null || cur_playing_notify == null)
            {
                if (curUserData != null) { curUserData.SetMetaActive(false); }
                is_playing_pvp_scene = true;
                pvp_scene_elapsed_time = 0.0f;
                cur_pvp_user_slot_index = -1;
                cur_pvp_scene_shot_count = 0;
                pvpProduction = ePVPShotProduction.ONE_PASS_END;
            }
            else
            {
                curUserData.SetMetaActive(true);
                // InitPVPShotProduction must run before the green test below, because it assigns
                // the trailer when missing and moves it to the shot's start position.
                InitPVPShotProduction(curUserData, pui);
                is_playing_pvp_scene = true;
                if (Ground.IsInGreen(curUserData.ballTrailer.transform.localPosition) == true)
                {
                    InGameUI.MiniMap.miniMap.SetMinimapImg(true);
                }
                else
                {
                    InGameUI.MiniMap.miniMap.SetMinimapImg(false);
                }

                InGameUI.sprite_PVPShotSkip.gameObject.SetActive(true);
                // InitPVPShotProduction left the timer at 0, so SHOT_IDLE runs its entry block on
                // the next frame.
                pvpProduction = ePVPShotProduction.SHOT_IDLE;
            }
        }
        else
        {
            SetPVPShotProduction(true);
        }
    }

    /// <summary>
    /// Leaving the state clears the current slot and notification, destroys effects and hides every
    /// user's trail and the intro info panel, so a later entry starts from a clean replay state.
    /// </summary>
    void OnExit_PVP_USER_TOTAL_SHOT_SCENE()
    {
        cur_pvp_user_slot = -1;
        cur_playing_notify = null;
        pvp_scene_elapsed_time = 0;
        is_playing_pvp_scene = false;
        EffectGenerator.DestroyAllEffect();

        for (int i = 0; i < pvpUserData.Count; ++i)
        {
            if (pvpUserData[i].ballTrailer)
                pvpUserData[i].ballTrailer.gameObject.SetActive(false);
        }

        if (InGameUI.pvpIntro_UserInfo_instance != null)
        {
            InGameUI.pvpIntro_UserInfo_instance.gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// Hides every user, then shows only the given slot's character at the hole start, facing
    /// current_angle, in a social idle pose with a normal face and its tool put away.
    /// </summary>
    public void SetResultCharacter(int slot, bool change_camera = false)
    {

        for (int i = 0; i < pvpUserData.Count; ++i)
        {
            pvpUserData[i].SetMetaActive(false);
        }
        InGameUserMeta curUserData = GetUserData(slot, false);
        curUserData.SetMetaActive(true);
        curUserData.character.PvpArrangementCheck(false, -1);

        // Height correction per body index: a body with an fHeight of 0.1 stands 0.1 above
        // hole_start_pos.y, and bodies with no entry use the start height unchanged.
        Vector3 vPosition = hole_start_pos;
        if (CorrectionValueDict.ContainsKey(curUserData.mainChar.body_index))
        {
            vPosition.y += CorrectionValueDict[curUserData.mainChar.body_index].fHeight;
        }
        curUserData.character.transform.localPosition = vPosition;
        // current_angle is in radians and turned into a negative yaw; for example, π/2 gives a Y
        // euler angle of -90 degrees.
        curUserData.character.transform.localEulerAngles = -Vector3.up * current_angle * Mathf.Rad2Deg;
        curUserData.character.PlayAnimation(eAnimation.SOCIAL_IDLE_1, false);
        curUserData.character.mkFace(FaceMaker.Face.NORMAL);
        curUserData.mainChar.DeactiveTool();
        // The camera moves to the result view only when asked; SetOnceProduction calls this
        // without the flag.
        if (change_camera) { CameraManager.StaticSendMessage(eCameraMessage.Transit_Character_Result_View); }

    }

    /// <summary>
    /// Stages cur_playing_notify, which must be non-null, and sets the phase timings.
    /// pvp_scene_shot_time is the swing's hit moment; the target time is three times that, plus the
    /// trail's Init result plus 2 seconds, all scaled by 0.3. With a 1.0 s hit and an Init result
    /// of 4.0, that gives (3 + 4 + 2) × 0.3 = 2.7 s.
    /// </summary>
    void InitPVPShotProduction(InGameUserMeta curUserData, PVPUserInfoUI_Item pui)
    {
        // The shot's end point becomes this user's recorded ball position.
        pui.ball_pos = cur_playing_notify.epos;
        curUserData.SetReadyToShotAngle(cur_playing_notify.club,
                                        new Vector3(cur_playing_notify.spos.x, cur_playing_notify.spos.y, cur_playing_notify.spos.z),
                                        new Vector3(cur_playing_notify.epos.x, cur_playing_notify.epos.y, cur_playing_notify.epos.z),
                                        pui.character_info.body.index);


        cur_pvp_scene_shot_anim = DecideShotAnim(cur_playing_notify.buff, cur_playing_notify.club);
        int skillCode = cur_playing_notify.skill;
        if (skillCode > 0)
        {
            EffectGenerator.GenerateEffectByAnimation(skillCode, curUserData.mainChar.transform.position, curUserData.mainChar.transform.eulerAngles, curUserData.mainChar, false);
        }


        // Resetting the timer makes SHOT_IDLE's first-frame check fire.
        pvp_scene_shot_time = NSUtils.GetAnimationHitTiming(cur_pvp_scene_shot_anim, curUserData.character.character_code);
        pvp_scene_target_time = pvp_scene_shot_time * 3.0f;
        pvp_scene_elapsed_time = 0.0f;

        Global_BaseClubItemInfo clubBaseInfo = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(cur_playing_notify.clubIndex);
        curUserData.mainChar.ActiveTool((eClubDetailType)clubBaseInfo.club_detail_kind_cd);

        curUserData.ball = BallManager.instance.GetBall_ForReplay(cur_playing_notify.ballIndex);
        ball.Activate_PVP_Replay(cur_playing_notify);

        // Reuses the shared BallTrailObjPvp object as the trailer, adding the BallTrailer
        // component only if the object lacks it.
        if (curUserData.ballTrailer == null)
        {
            BallTrailer trail = BallTrailObjPvp.GetComponent<BallTrailer>();
            if (trail == null)
            {
                trail = BallTrailObjPvp.AddComponent<BallTrailer>();
            }

            curUserData.ballTrailer = trail;
        }

        if (curUserData.ballTrailer != null)
        {
            if (curUserData.ball != null)
            {
                // Instantiate makes a new material copy for every staged shot, so the trail takes
                // the ball's look without sharing the ball's material.
                Material trailMaterial = Object.Instantiate(curUserData.ball.renderer.sharedMaterial) as Material;
                curUserData.ballTrailer.renderer.sharedMaterial = trailMaterial;
            }

            curUserData.ballTrailer.transform.localPosition = new Vector3(cur_playing_notify.spos.x, cur_playing_notify.spos.y, cur_playing_notify.spos.z);
            // Both putt clubs and the left or right curve buffs are passed to the trailer as
            // flags, and Init's return value plus 2 seconds lengthens the target time.
            pvp_scene_target_time += curUserData.ballTrailer.Init(new Vector3(cur_playing_notify.spos.x, cur_playing_notify.spos.y, cur_playing_notify.spos.z),
                                                                            new Vector3(cur_playing_notify.epos.x, cur_playing_notify.epos.y, cur_playing_notify.epos.z),
                                                                            cur_playing_notify.club,
                                                                            (cur_playing_notify.club == (int)eClubDetailType.PUTT_LONG) || (cur_playing_notify.club == (int)eClubDetailType.PUTT_SHORT),
                                                                            (cur_playing_notify.buff == (int)eActiveSkill.LCURVE),
                                                                            (cur_playing_notify.buff == (int)eActiveSkill.RCURVE)) + 2.0f;

            curUserData.ballTrailer.gameObject.SetActive(false);
            curUserData.ballTrailer.pvpUserEffect.Deactivate();
        }
        else
        {
            Debug.Log("Ball Sample Exception. ball item index is  " + cur_playing_notify.ballIndex);
        }
        CameraManager.StaticSendMessage(eCameraMessage.Transit_PVP_User_Shot_Scene);
        // The intro panel's last flag is true only while the total shot scene is the current
        // state.
        if (GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
        {
            InGameUI.OnMsg_PlayPVPIntro_UserInfo(cur_pvp_user_slot, false, true, cur_playing_notify.shotnum, pvp_scene_target_time);
        }
        else
        {
            InGameUI.OnMsg_PlayPVPIntro_UserInfo(cur_pvp_user_slot, false, false, cur_playing_notify.shotnum, pvp_scene_target_time);
        }
        // Cleared so SHOT_PLAYING launches the ball exactly once for this shot.
        is_playing_trail = false;
        //minimap scale
        pvp_scene_target_time *= 0.3f;
    }

    /// <summary>
    /// Advances the production phase by one frame. isAllReplay decides how NEXT moves on: through
    /// the current user's queued shots, or from user to user by cur_pvp_user_order. SHOT_INIT and
    /// SHOT_END_CAMERA do nothing here; in the replay flow SHOT_INIT waits for the update to load
    /// the next shot, and this method never moves out of SHOT_END_CAMERA.
    /// </summary>
    void SetPVPShotProduction(bool isAllReplay = false)
    {
        switch (pvpProduction)
        {
            case ePVPShotProduction.SHOT_INIT:

                break;
            case ePVPShotProduction.SHOT_IDLE:
                if (cur_playing_notify == null)
                {
                    break;
                }

                // Entry block, run when the timer is exactly 0 as left by InitPVPShotProduction or
                // SetOnceProduction.
                if (pvp_scene_elapsed_time == 0.0f)
                {
                    if (splash_EF)
                    {
                        if (!splash_EF.activeSelf) splash_EF.SetActive(true);
                    }
                    panel_black.FadeInAndOut();

                    // Wakes the rigidbody, which NEXT puts to sleep on the per-user path.
                    BallManager.cur_ball.GetComponent<Rigidbody>().WakeUp();

                    eClubModelType clubType = NSUtils.GetClubModelTypeByDetailType((eClubDetailType)cur_playing_notify.club);

                    if (clubType == eClubModelType.PUTTER)
                    {
                        InGameUI.MiniMap.miniMap.SetMinimapImg(true);
                    }
                    else
                    {
                        InGameUI.MiniMap.miniMap.SetMinimapImg(false);
                    }

                    pvp_scene_idle_time = 0.0f;
                    // With a skill, one of three activation animations plays and the idle wait is
                    // its length minus 0.5 s, so a 2.5 s animation waits 2.0 s. Without a skill
                    // the wait stays 0 and the fade-time branch below runs instead.
                    if (cur_playing_notify.skill > 0)
                    {
                        if (GetUserData(cur_pvp_user_slot, false) != null)
                        {
                            GetUserData(cur_pvp_user_slot, false).character.PlayAnimation(eAnimation.SKILL_ACTIVE_1 + Random.Range(0, 3), false);
                        }
                        pvp_scene_idle_time = GetUserData(cur_pvp_user_slot, false).character.GetAnimationLength() - 0.5f;

                        InGameUIGlobal.instance.SkillProductionStart(cur_playing_notify.skill, cur_playing_notify.skill_level);
                    }
                    else
                    {
                        // idleAnimation index 2 is used for putters and index 0 for every other
                        // club.
                        int animIdx = 0;

                        if (clubType == eClubModelType.PUTTER)
                        {
                            animIdx = 2;
                        }
                        else
                        {
                            animIdx = 0;
                        }
                        if (GetUserData(cur_pvp_user_slot, false) != null)
                        {
                            GetUserData(cur_pvp_user_slot, false).character.PlayAnimation(idleAnimation[animIdx], false);
                        };
                    }
                }

                // One timer serves two waits in turn: first any skill idle time, after which the
                // idle pose plays and the wait is cleared, then the fade time before the swing
                // starts.
                if (pvp_scene_idle_time > 0)
                {
                    pvp_scene_elapsed_time += Time.deltaTime;

                    if (pvp_scene_elapsed_time >= pvp_scene_idle_time)
                    {
                        int animIdx = 0;

                        eClubModelType clubType = NSUtils.GetClubModelTypeByDetailType((eClubDetailType)cur_playing_notify.club);
                        if (clubType == eClubModelType.PUTTER)
                        {
                            animIdx = 2;
                        }
                        else
                        {
                            animIdx = 0;
                        }
                        if (GetUserData(cur_pvp_user_slot, false) != null)
                        {
                            GetUserData(cur_pvp_user_slot, false).character.PlayAnimation(idleAnimation[animIdx], true);
                        }

                        pvp_scene_idle_time = 0.0f;
                        // Setting the timer to deltaTime instead of 0 stops the entry block above
                        // from running a second time.
                        pvp_scene_elapsed_time = Time.deltaTime;
                    }
                }
                else
                {
                    pvp_scene_elapsed_time += Time.deltaTime;
                    if (pvp_scene_elapsed_time >= Panel_Black.fading_time)
                    {
                        pvp_scene_elapsed_time = 0.0f;

                        if (GetUserData(cur_pvp_user_slot, false) != null)
                        {
                            GetUserData(cur_pvp_user_slot, false).character.PlayAnimation(cur_pvp_scene_shot_anim, true);
                        }

                        // Clubs are tested as ordered ranges (DRIVER exactly, then up to WOOD_5,
                        // IRON_9, WEDGE_LOB and PUTT_SHORT), so this relies on the order of
                        // eClubDetailType. The timing argument is the hit time minus 0.15 s for
                        // the driver, minus 0.165 s for woods, irons and wedges, and unchanged for
                        // putts; codes above PUTT_SHORT play no sound.
                        if (cur_playing_notify.club == (int)eClubDetailType.DRIVER)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, pvp_scene_shot_time - 0.15f);
                        }
                        else if (cur_playing_notify.club <= (int)eClubDetailType.WOOD_5)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.SHOT_WOOD, pvp_scene_shot_time - 0.165f);
                        }
                        else if (cur_playing_notify.club <= (int)eClubDetailType.IRON_9)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.SHOT_IRON, pvp_scene_shot_time - 0.165f);
                        }
                        else if (cur_playing_notify.club <= (int)eClubDetailType.WEDGE_LOB)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.SHOT_WEDGE, pvp_scene_shot_time - 0.165f);
                        }
                        else if (cur_playing_notify.club <= (int)eClubDetailType.PUTT_SHORT)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.SHOT_PUTTING, pvp_scene_shot_time);
                        }

                        pvpProduction = ePVPShotProduction.SHOT_PLAYING;
                    }
                }


                break;
            // The timer counts up from 0. At the hit time it shows the shot text for non-putters
            // and sends the ball flying or rolling, once, because of is_playing_trail. At the
            // target time non-putters move to SHOT_END_CAMERA; for putters this method only
            // restarts the timer and stays in SHOT_PLAYING.
            case ePVPShotProduction.SHOT_PLAYING:
                if (cur_pvp_user_slot >= 0 && cur_playing_notify != null)
                {
                    pvp_scene_elapsed_time += Time.deltaTime;

                    if (pvp_scene_elapsed_time >= pvp_scene_shot_time
                    && is_playing_trail == false)
                    {
                        is_playing_trail = true;
                        eClubModelType modelType = NSUtils.GetClubModelTypeByDetailType((eClubDetailType)cur_playing_notify.club);
                        if (modelType != eClubModelType.PUTTER)
                        {
                            InGameUI.OnMsg_ShowShotText(cur_playing_notify.shottype);
                        }

                        if (NSUtils.GetClubModelTypeByDetailType((eClubDetailType)cur_playing_notify.club) != eClubModelType.PUTTER)
                        {
                            BallManager.cur_ball.SendMessage(eBallMessage.TRANSIT_PVP_FLY);
                        }
                        else
                        {
                            BallManager.cur_ball.SendMessage(eBallMessage.TRANSIT_PVP_ROLLING_PUTT);
                        }

                        // 모든 유저들의 리플레이 상황에서 볼 Position을 찾음
                        if (isAllReplay)
                        {
                            // The index is -1 when the update could not resolve a user, and the
                            // check keeps that value out of the list access.
                            if (cur_pvp_user_slot_index != -1)
                            {
                                CommonDataCenter.m_PVPUserInfoUI_ItemList[cur_pvp_user_slot_index].ball_pos = cur_playing_notify.epos;
                            }
                        }

                        BallManager.cur_ball.BallWakeUp();
                    }

                    if (pvp_scene_elapsed_time >= pvp_scene_target_time)
                    {
                        pvp_scene_elapsed_time = 0.0f;

                        eClubModelType modelType = NSUtils.GetClubModelTypeByDetailType((eClubDetailType)cur_playing_notify.club);
                        if (modelType != eClubModelType.PUTTER)
                        {
                            pvpProduction = ePVPShotProduction.SHOT_END_CAMERA;
                            CameraManager.StaticSendMessage(eCameraMessage.Transit_PVP_Shot_End);
                            BallManager.cur_ball.Drop_ReplayBall();
                        }
                    }

                }
                else
                {
                    // Without a slot or a notification, the phase falls back to SHOT_INIT.
                    pvpProduction = ePVPShotProduction.SHOT_INIT;
                }

                break;

            case ePVPShotProduction.SHOT_END_CAMERA:
                break;
            case ePVPShotProduction.SHOT_RESULT:
                if (cur_playing_notify == null)
                {
                    break;
                }

                // First frame: a holed shot shows the hole result from par, shot count and
                // shot_result, and every other listed user plays a bogey ceremony pose; any other
                // shot shows the generic ground result.
                if (pvp_scene_elapsed_time == 0.0f)
                {
                    if (cur_playing_notify.ground == eShotResultType.HOLE_IN)
                    {
                        InGameUI.HoleResult.Init();
                        eHoleResultType holeResult = NSUtils.CalcHoleResult(mapinfo_par, (byte)cur_playing_notify.shotcnt, shot_result);
                        InGameUI.HoleResult.ShowResult(holeResult);

                        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
                        {
                            int slotNum = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
                            if (cur_pvp_user_slot != slotNum && GetUserData(slotNum, false) != null)
                            {
                                GetUserData(slotNum, false).character.PvpArrangementCheck(false, -1);
                                // Random.Range(0, 2) returns 0 or 1, choosing between the two
                                // bogey poses.
                                GetUserData(slotNum, false).character.PlayAnimation(Random.Range(0, 2) == 0 ? eAnimation.CEREMONY_BOGEY_1 : eAnimation.CEREMONY_BOGEY_2, true);
                            }
                        }
                    }
                    else
                    {
                        InGameUI.OnMsg_ShotResult(cur_playing_notify.ground);
                    }
                }

                pvp_scene_elapsed_time += Time.deltaTime;

                // After one second a holed shot moves to the ceremony and any other shot moves to
                // NEXT. The replay ball is stopped unless it is already in PVP_STOP, and effects
                // are cleared only when a skill was used.
                if (pvp_scene_elapsed_time >= 1.0f)
                {
                    pvp_scene_elapsed_time = 0.0f;

                    if (cur_playing_notify.ground == eShotResultType.HOLE_IN)
                    {
                        pvpProduction = ePVPShotProduction.SHOT_CEREMONY;
                    }
                    else
                    {
                        pvpProduction = ePVPShotProduction.NEXT;
                    }

                    if (BallManager.cur_ball.GetState() != eBallState.PVP_STOP)
                    {
                        BallManager.cur_ball.Stop_PVP_Replay(false);
                    }

                    if (cur_playing_notify.skill > 0)
                    {
                        EffectGenerator.DestroyAllEffect();
                    }
                }
                break;

            case ePVPShotProduction.SHOT_CEREMONY:
                if (cur_playing_notify == null)
                {
                    break;
                }

                if (pvp_scene_elapsed_time == 0.0f)
                {
                    // Score against par: sumshotcnt minus the par of the current hole.
                    // CurrentHoleOrder counts from 1, so hole 1 reads map_pars[0]; 3 strokes on a
                    // par 4 gives -1, a birdie.
                    int result = cur_playing_notify.sumshotcnt - map_pars[CommonDataCenter.Provider.CurrentHoleOrder - 1];
                    PVPUser_Ceremony(result);
                    CameraManager.SendMessage(eCameraMessage.Transit_Hole_Result);

                    NSUtils.LOOOG("SHOT_CEREMONY");
                }

                pvp_scene_elapsed_time += Time.deltaTime;

                // pvp_scene_ceremony_time holds the ceremony animation's length, set by
                // PVPUser_Ceremony. When it runs out, the camera is detached from any parent and
                // its animation stopped before NEXT.
                if (pvp_scene_elapsed_time >= pvp_scene_ceremony_time)
                {
                    pvp_scene_elapsed_time = 0.0f;
                    CameraManager.Hide_Birdie_Effect();

                    if (CameraManager.instance.transform.parent != null)
                    {
                        CameraManager.instance.transform.parent = null;
                    }


                    pvpProduction = ePVPShotProduction.NEXT;
                    CameraManager.instance.StopCameraAnimation();
                }
                break;

            case ePVPShotProduction.NEXT:
                // First frame: hides the result UI, fades, and moves the camera back to the shot
                // scene. After the fade the notification is cleared and the current ball is reset
                // to the replay ball for character_info's ball item, placed at the shot-init start
                // point.
                if (pvp_scene_elapsed_time == 0.0f)
                {
                    InGameUI.ShotResultObj.gameObject.SetActive(false);
                    InGameUI.HoleResult.gameObject.SetActive(false);
                    panel_black.FadeInAndOut();
                    CameraManager.StaticSendMessage(eCameraMessage.Transit_PVP_User_Shot_Scene);
                }

                pvp_scene_elapsed_time += Time.deltaTime;
                if (pvp_scene_elapsed_time >= Panel_Black.fading_time)
                {
                    pvp_scene_elapsed_time = 0.0f;
                    cur_playing_notify = null;

                    if(InGameUI.pvpIntro_UserInfo_instance != null)
                    {
                        InGameUI.pvpIntro_UserInfo_instance.gameObject.SetActive(false);
                    }

                    BallManager.cur_ball = BallManager.instance.GetBall_ForReplay(character_info.ball_instance.item_index);
                    Ball.SetBallPos(new Vector3(ShotInfo.shot_init.start_x, ShotInfo.shot_init.start_y, ShotInfo.shot_init.start_z));

                    // All-replay mode moves to the same user's next queued shot. With a queue of
                    // 3, counts 0, 1 and 2 replay, and 3 ends the pass.
                    if (isAllReplay)
                    {
                        cur_pvp_scene_shot_count++;
                        if (cur_pvp_scene_shot_count >= CommonDataCenter.m_PVPUserInfoUI_ItemList[cur_pvp_user_slot_index].shotResultNotifyQueue.Count)
                        {
                            pvpProduction = ePVPShotProduction.ONE_PASS_END;
                        }
                        else
                        {
                            is_playing_pvp_scene = false;
                            pvpProduction = ePVPShotProduction.SHOT_INIT;
                        }
                    }
                    else
                    {
                        is_playing_pvp_scene = false;
                        BallManager.cur_ball.GetComponent<Rigidbody>().Sleep();

                        InGameUserMeta curUserData = GetUserData(cur_pvp_user_order, true);
                        if (curUserData != null)
                        {
                            curUserData.SetMetaActive(false);
                        }
                       
                        // With a skip pending, user orders are tried one by one, at most as many
                        // as the list holds, until an isMe user is found or a lookup returns null.
                        // For example, starting at order 1 with the own user at order 3, orders 2
                        // and 3 are tried and the own slot is taken.
                        if(is_skip_production)
                        {
                            is_skip_production = false;
                            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
                            {
                                ++cur_pvp_user_order;
                                curUserData = GetUserData(cur_pvp_user_order, true);

                                if (curUserData == null)
                                {
                                    break;
                                }
                                else
                                {
                                    if (curUserData.isMe)
                                    {
                                        cur_pvp_user_slot = curUserData.slotNum;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            ++cur_pvp_user_order;
                            curUserData = GetUserData(cur_pvp_user_order, true);
                            if (curUserData != null)
                            {
                                cur_pvp_user_slot = curUserData.slotNum;
                            }
                        }

                        // The pass ends once the slot reaches MAX_SLOT_COUNT or the order passes
                        // cur_pvp_user_max_order; the slot and order are reset for the next pass.
                        if (cur_pvp_user_slot >= MAX_SLOT_COUNT || cur_pvp_user_order > cur_pvp_user_max_order)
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
                }

                break;
            case ePVPShotProduction.ONE_PASS_END:
                if (pvp_scene_elapsed_time == 0.0f)
                {
                    // With a max count of 4, the counter must have reached at least 3. The break
                    // leaves the switch with the timer still at 0, after CurrentUserShotEnd has
                    // switched to SCOREBOARD.
                    if (isAllReplay == false && cur_pvp_scene_shot_count >= cur_pvp_scene_shot_max_count - 1 && is_my_current_hole_end == true)
                    {
                        
                        CurrentUserShotEnd(is_my_current_hole_end);
                        break;
                    }
                    else
                    {
                        if (progress_popup)
                        {

                            InGame_Popup_PVPProgress.Popup_Type type;
                            type = InGame_Popup_PVPProgress.Popup_Type.None;

                            // Btn_Ranking is used after a replay started by SetOnceProduction and
                            // Middle otherwise. In PVP mode the popup gets shot_result_packet
                            // through an as-cast, which yields null if the packet is another type.
                            if (is_once_playing == true)
                                type = InGame_Popup_PVPProgress.Popup_Type.Btn_Ranking;
                            else
                                type = InGame_Popup_PVPProgress.Popup_Type.Middle;

                            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
                            {
                                progress_popup.Activate(shot_result_packet as SC_StageModeShotResult, type);
                            }
                            else
                            {
                                progress_popup.Activate(null, type);
                            }
                        }

                        InGameUI.OnMsg_PVPProgress();
                        ball.gameObject.SetActive(false);
                    }

                    // is_playing_pvp_scene stays true so the update loads no further shot, and
                    // is_once_playing is cleared so it affects only one pass.
                    is_playing_pvp_scene = true;

                    if (is_once_playing == true)
                    {
                        is_once_playing = false;
                    }

                    // With no current slot, the UI item marked self supplies the slot to present.
                    if (cur_pvp_user_slot == -1)
                    {
                        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
                        {
                            if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].self == true)
                            {
                                cur_pvp_user_slot = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
                                break;
                            }
                        }
                    }

                    if (GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
                        progress_popup.miniMap.SetPvpUserSlot(cur_pvp_user_slot, true);
                    else
                        progress_popup.miniMap.SetPvpUserSlot(cur_pvp_user_slot, false);

                    // Poses the chosen character with a camera change and fades. After the fade,
                    // the skip button hides and PRODUCTION_END hands control back to the update's
                    // popup branch.
                    SetResultCharacter(cur_pvp_user_slot, true);

                    panel_black.FadeInAndOut();
                }

                pvp_scene_elapsed_time += Time.deltaTime;
                if (pvp_scene_elapsed_time >= Panel_Black.fading_time)
                {
                    InGameUI.sprite_PVPShotSkip.gameObject.SetActive(false);
                    pvp_scene_elapsed_time = 0.0f;
                    pvpProduction = ePVPShotProduction.PRODUCTION_END;
                }
                break;
        }
    }

    /// <summary>
    /// Hides all users, shows the progress UI and hides the skip button. Only when isEndResult is
    /// true does it set is_all_user_current_hole_end, hide the intro panel and switch to
    /// SCOREBOARD.
    /// </summary>
    void CurrentUserShotEnd(bool isEndResult = false)
    {
        for (int i = 0; i < pvpUserData.Count; ++i)
        {
            pvpUserData[i].SetMetaActive(false);
        }
        InGameUI.OnMsg_PVPProgress();
        InGameUI.sprite_PVPShotSkip.gameObject.SetActive(false);

        if (isEndResult == true)
        {
            if (is_all_user_current_hole_end == false)
            {
                is_all_user_current_hole_end = true;
            }

            if (InGameUI.pvpIntro_UserInfo_instance != null)
            {
                InGameUI.pvpIntro_UserInfo_instance.gameObject.SetActive(false);
            }

            SetState(InGameState.SCOREBOARD);
        }
    }


    /// <summary>
    /// Plays a ceremony picked from the strokes against par: -2 or less is eagle, -1 birdie, 0 par,
    /// 1 bogey, 2 or more double bogey. Each band adds a random variant to its first animation and
    /// sets the voice and face; some variants hide or show the tool by variant and character code.
    /// The animation length goes into pvp_scene_ceremony_time, and the method returns with no
    /// effect if the character, main character or CharacterSequencer is missing.
    /// </summary>
    void PVPUser_Ceremony(int result)
    {
        Character curUserCharacter = GetUserData(cur_pvp_user_slot, false).character;
        MainChar curUserMainChar = GetUserData(cur_pvp_user_slot, false).mainChar;

        CharacterSequencer curCharacterSequencer = curUserCharacter.gameObject.GetComponent<CharacterSequencer>();
        if (curUserCharacter == null || curUserMainChar == null || curCharacterSequencer == null)
        {
            return;
        }

        eAnimation animation = eAnimation.MAX;
        // ran is 0, 1 or 2 and is added to each band's first animation, so each band uses three
        // consecutive eAnimation entries.
        int ran = Random.Range(0, 3);
        // Any result at or below -2 lands here, including -3.
        if (result <= -2)   // eagle out
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_EAGLE, 0.5f);
            CameraManager.Show_Birdie_Effect();
            animation = eAnimation.CEREMONY_EAGLE_1 + ran;
            curUserCharacter.face.face_type = FaceMaker.Face.SMILE;

            if (ran == 1)
            {
                if (curUserCharacter.character_code == CharacterCode.DEFAULT_GUY)
                    curUserMainChar.DeactiveTool();
            }
            else
            {
                curUserMainChar.DeactiveTool();

            }
        }
        else if (result <= -1)  // birdie out
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_BIRDIE, 0.5f);
            CameraManager.Show_Birdie_Effect();
            animation = eAnimation.CEREMONY_BIRDIE_1 + ran;
            curUserCharacter.face.face_type = FaceMaker.Face.SMILE;


            if (ran == 0)
            {
                curUserMainChar.DeactiveTool();
            }
            else
            {
                if (curUserCharacter.character_code == CharacterCode.DEFAULT_GIRL)
                    curUserMainChar.DeactiveTool();

                else if (ran == 1 && curUserMainChar != null)
                {
                    curUserMainChar.ActiveTool(eClubDetailType.DRIVER);
                }
            }
        }
        else if (result <= 0)   // par out
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_PAR, 0.5f);

            animation = eAnimation.CEREMONY_PAR_1 + ran;
            curUserCharacter.face.face_type = FaceMaker.Face.SMILE;

            if (animation == eAnimation.CEREMONY_PAR_1 && curUserCharacter.character_code == CharacterCode.DEFAULT_GIRL && curUserMainChar != null)
            {
                curUserMainChar.ActiveTool(eClubDetailType.DRIVER);
            }
            if (ran == 1)
            {
                curUserMainChar.DeactiveTool();
            }
        }
        else if (result <= 1)   // bogey out
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_BOGEY, 0.5f);

            animation = eAnimation.CEREMONY_BOGEY_1 + ran;
            curUserCharacter.face.face_type = FaceMaker.Face.ANGRY;

            if (ran == 1 && curUserCharacter.character_code == CharacterCode.DEFAULT_GIRL)
            {
                curUserMainChar.DeactiveTool();
            }
        }
        else    // double-bogey out
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_DBOGEY, 0.5f);

            animation = eAnimation.CEREMONY_DOUBLE_BOGEY_1 + ran;
            curUserCharacter.face.face_type = FaceMaker.Face.ANGRY;

            if (ran != 0)
            {
                if (curUserCharacter.character_code == CharacterCode.DEFAULT_GIRL)
                {
                    curUserMainChar.DeactiveTool();
                }
            }
        }

        // The character and the sequencer are driven with the same animation value, so the two
        // stay in step.
        curUserCharacter.PlayAnimation(animation);
        curCharacterSequencer.PlaySequencer(animation);

        pvp_scene_ceremony_time = curUserCharacter.GetAnimationLength();
    }

    /// <summary>
    /// Restarts presentation for slotNum. A character-change request for the slot already shown
    /// with an active character does nothing. In the total shot scene, and when not a character
    /// change, it hides the progress panel, flags a one-off replay and resets the counter and
    /// timer; otherwise it only poses the result character.
    /// </summary>
    public void SetOnceProduction(int slotNum, bool is_character_change = false)
    {
        if (is_character_change == true && cur_pvp_user_slot == slotNum && GetUserData(slotNum, false).character.gameObject.activeSelf == true)
        {
            return;
        }
        else
        {
            cur_pvp_user_slot = slotNum;

            if (GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE && is_character_change == false)
            {
                UIPanel panel = PanelManager.GetPanel("InGame_PVPProgress");
                panel.gameObject.SetActive(false);

                InGameUI.OnMsg_PVPShotScene(true);
                is_once_playing = true;
                // With is_playing_pvp_scene false, the next update takes the loading branch and
                // stages shot 0 for this slot.
                is_playing_pvp_scene = false;
                cur_pvp_scene_shot_count = 0;
                pvp_scene_elapsed_time = 0.0f;
                pvpProduction = ePVPShotProduction.SHOT_IDLE;
            }
            else
            {
                SetResultCharacter(cur_pvp_user_slot);
            }
        }
    }

    /// <summary>
    /// Acts only in the total shot scene: it switches the slot, hides that user's meta, shows its
    /// trail and clears the counter, notification and timer. The next update then loads that user's
    /// first shot.
    /// </summary>
    public static void SwitchUser_PVP(int slotNum)
    {
        if (GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
        {
            cur_pvp_user_slot = slotNum;
            InGameUserMeta curUserData = GetUserData(cur_pvp_user_slot, false);
            curUserData.SetMetaActive(false);
            curUserData.ballTrailer.gameObject.SetActive(true);
            instance.cur_pvp_scene_shot_count = 0;
            instance.cur_playing_notify = null;
            instance.pvp_scene_elapsed_time = 0.0f;
            instance.is_playing_pvp_scene = false;
        }
    }
}
