/*
 * Runs the AI player's shot as per-state enter, update and exit handlers: a timed perfect-shot
 * replay, normal and nice-shot ball flight, classifying where the ball stopped, recording the shot
 * result, a stage end-of-game request, and setting up putts. The handlers move the game on by
 * calling SetState. PERFECT_SHOT leads to NICE_SHOT_FLYING. FLYING and NICE_SHOT_FLYING lead to
 * FLYING_END once the ball's rigidbody sleeps or is kinematic. FLYING_END waits until
 * PacketResult[4] is nonzero before going to SHOT_RESULT. Putting runs READY_TO_PUTT, then
 * PUTT_STEP_1, and PUTT_STEP_2 either returns to step 1 or goes on to PUTT_STEP_3. Progress is
 * kept in shared fields such as niceshot_state, hit_timing, ShotInfo, PacketResult and the static
 * CommonDataCenter lists.
 */
using UnityEngine;
using System.Collections;
using Shared;
using System;

using System.Collections.Generic;
using LitJson;
using GARVEDEX;

public partial class GameManager_AI : StateMachine<InGameState, InGameMessage>
{
    /// <summary>
    /// Replays the swing in three timed phases keyed on the time spent in this state.
    /// niceshot_state moves 0→1 at 1.04 s, 1→2 at 1.6 s and 2→3 at 2.16 s. Each step resets the
    /// ball and camera and plays the hit animation again. The handler relies on niceshot_state
    /// being 0 when the state is entered.
    /// </summary>
    void OnUpdate_PERFECT_SHOT()
    {
        // niceshot_timing (0.4 s) is how far the two partial replays start the animation past half
        // the hit time, and also how much earlier their shot sound plays.
        float niceshot_timing = 0.4f, t = GetElapsedTimeInState();
        float first_flight_start = 1.04f;
        // Phase boundaries are in seconds since the state began. The first replay window runs from
        // 1.04 to 1.6 s, the second from 1.6 to 2.16 s, and the full swing starts at 2.16 s.
        float next_flight_start = 1.6f, next_flight_end = 2.16f;

        // The branches test the latest boundary first. Once several boundaries have passed, only
        // the latest phase acts, and an earlier phase never shadows it.
        if (t >= next_flight_end)
        {
            // In the final phase the animation plays from its start, and hit_timing becomes the
            // full hit time rather than half of it.
            if (niceshot_state == 2)
            {
                niceshot_state = 3;

                ball.SendMessage(eBallMessage.Transit_ReadyToShot);
                CameraManager_AI.SendMessage(eCameraMessage.Transit_PerfectShot);

                character.animation.Stop();
                character.PlayAnimation(hit_anim);

                // This full hit time is what the state-3 check adds to 2.16 s to decide when the
                // ball has been struck.
                hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
                // The sound is delayed until 0.165 s before the animation's hit moment.
                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - 0.165f);

                EffectGenerator.GenerateEffectByAnimation_AI(hit_anim, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);
            }
            else if (niceshot_state == 3)
            {
                // For example, with a hit time of 0.8 s the flight loop starts and the state moves
                // to NICE_SHOT_FLYING once 2.16 + 0.8 = 2.96 s have elapsed.
                if (t >= next_flight_end + hit_timing)
                {
                    // Starts the nice-shot flight loop that OnExit_NICE_SHOT_FLYING fades out.
                    SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f);
                    SetState(InGameState.NICE_SHOT_FLYING);
                }
            }
        }
        else if (t >= next_flight_start)
        {
            if (niceshot_state == 1)
            {
                niceshot_state = 2;

                ball.SendMessage(eBallMessage.Transit_ReadyToShot);
                CameraManager_AI.SendMessage(eCameraMessage.Transit_PerfectShot);

                // Worked example: a hit time of 1.0 s gives hit_timing 0.5. The animation then
                // starts 0.9 s in, and the sound delay is 0.5 − 0.4 − 0.165 = −0.065.
                hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code) / 2f;
                character.PlayAnimationWithOffset(hit_anim, hit_timing + niceshot_timing);
                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - niceshot_timing - 0.165f);
            }
            else if (t >= next_flight_start + (hit_timing / 2f) - niceshot_timing && ball.GetState() != eBallState.Fake_Fly)
            {
                // The ball is switched to fake flight once elapsed time passes 1.6 + hit_timing/2
                // − 0.4. With hit_timing 0.5 the threshold is 1.45 s, which has already passed, so
                // the switch comes on the frame after the phase setup. The state check keeps the
                // message from being sent every frame.
                ball.SendMessage(eBallMessage.Transit_Fake_Fly);
            }
        }
        else if (t >= first_flight_start)
        {
            if (niceshot_state == 0)
            {
                // This first replay uses exactly the same setup as the second phase, only starting
                // at 1.04 s.
                niceshot_state = 1;

                ball.SendMessage(eBallMessage.Transit_ReadyToShot);
                CameraManager_AI.SendMessage(eCameraMessage.Transit_PerfectShot);

                hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code) / 2f;
                character.PlayAnimationWithOffset(hit_anim, hit_timing + niceshot_timing);
                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - niceshot_timing - 0.165f);
            }
            else if (t >= first_flight_start + (hit_timing / 2f) - niceshot_timing && ball.GetState() != eBallState.Fake_Fly)
            {
                // The threshold here is 1.04 + hit_timing/2 − 0.4 seconds. The fake-flight state
                // check again limits the message to a single send.
                ball.SendMessage(eBallMessage.Transit_Fake_Fly);
            }
        }
        else if (GetElapsedTimeInState() >= hit_timing)
        {
            if (ball.GetState() != eBallState.Fake_Fly)
                ball.SendMessage(eBallMessage.Transit_Fake_Fly);
        }
    }

    void OnExit_PERFECT_SHOT()
    {
    }

    /// <summary>
    /// Starts the real physics flight. It tells the ball to fly and start the shot, switches the
    /// camera to shot tracking, and starts the ground objects' animations.
    /// </summary>
    void OnEnter_FLYING()
    {
        InGameUI.OnMsg_Flying(false);
        InGameUI.OnMsg_ShowShotText(eShotType.MAX);

        ball.SendMessage(eBallMessage.Transit_Fly);
        ball.ShotStart();
        CameraManager_AI.SendMessage(eCameraMessage.Transit_StartShot);

        Ground.PlayAllObjectAnimation();
    }

    void OnUpdate_FLYING()
    {
        // The 0.5 s grace period keeps the stop check from firing before the launch takes effect,
        // while the rigidbody may still be asleep or kinematic.
        if (GetElapsedTimeInState() > 0.5f)
        {
            if (ball.rigidbody.IsSleeping() || ball.rigidbody.isKinematic)
            {
                // Also waits while ball.isRobotHandWarking is true.
                if (ball.isRobotHandWarking == false)
                {
                    SetState(InGameState.FLYING_END);
                }
            }
        }
    }

    void OnExit_FLYING()
    {
        // Stops one of three flight loops, chosen in this order: is_perfect_shot, then
        // NSUtils.IsNiceShotTiming(timing_value), then the normal loop.
        if (is_perfect_shot)
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_PERFECT);
        else if (NSUtils.IsNiceShotTiming(timing_value))
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_NICE);
        else
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_NORMAL);
    }

    void OnEnter_NICE_SHOT_FLYING()
    {
        InGameUI.OnMsg_Flying(true);
        InGameUI.OnMsg_ShowShotText(eShotType.MAX);
        ball.SendMessage(eBallMessage.Transit_Fake_Fly);
        CameraManager_AI.SendMessage(eCameraMessage.Transit_StartShot);
        // Resetting niceshot_flying_state makes OnUpdate_NICE_SHOT_FLYING run its sequence from
        // the first step.
        niceshot_flying_state = 0;
    }
    void OnUpdate_NICE_SHOT_FLYING()
    {
        // This is a three-step timer. At 2.9 s the ball is reset and the ground animates; at 3.0 s
        // real flight starts; after 3.5 s the handler waits for the ball to stop. Each step sets
        // the next niceshot_flying_state value, so each step runs once.
        if (niceshot_flying_state == 0 && GetElapsedTimeInState() > 2.9f)
        {
            ball.SendMessage(eBallMessage.Transit_ReadyToShot);
            Ground.PlayAllObjectAnimation();
            niceshot_flying_state = 1;
        }
        else if (niceshot_flying_state == 1 && GetElapsedTimeInState() > 3.0f)
        {
            InGameUI.OnMsg_Flying(false);
            ball.SendMessage(eBallMessage.Transit_Fly);
            niceshot_flying_state = 2;
        }
        else if (niceshot_flying_state == 2 && GetElapsedTimeInState() > 3.5f)
        {
            if (ball.rigidbody.IsSleeping() || ball.rigidbody.isKinematic)
            {
                if (ball.isRobotHandWarking == false && GetElapsedTimeInState() > 0f)
                {
                    SetState(InGameState.FLYING_END);
                }
            }
        }
    }

    void OnExit_NICE_SHOT_FLYING()
    {
        SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_NICE);
    }

    /// <summary>
    /// Classifies where the ball stopped and adds to the stroke count. It then stores the result,
    /// turns off the shot effects, checks items and hands everything to SendPK_CS_SHOT_RESULT. A
    /// ground tag that matches none of the names leaves the result as STILL_MOVING.
    /// </summary>
    void OnEnter_FLYING_END()
    {
        eShotResultType ground = eShotResultType.STILL_MOVING;

        if (ball.isHoleIn)
        {
            // Places the ball 0.3 units below the cup position so it sits inside the cup.
            ball.transform.position = Ground.HOLECUP_POSITION - new Vector3(0.0f, 0.30f, 0.0f);
            ground = eShotResultType.HOLE_IN;
        }
        else
        {
            string ground_name = ball.GetGroundTag();
            Vector3 diffToHole = Ball_AI.GetBallPos() - Ground.HOLECUP_POSITION;
            // A ball within 0.3 of the cup and lower than it also counts as holed. For example, an
            // offset of (0.2, −0.1, 0.1) has a length of about 0.245, which is below the cup, so
            // the result is HOLE_IN.
            if (diffToHole.magnitude < 0.3f && Ground.HOLECUP_POSITION.y > Ball_AI.GetBallPos().y)
            {
                ball.transform.position = Ground.HOLECUP_POSITION - new Vector3(0.0f, 0.30f, 0.0f);
                ground = eShotResultType.HOLE_IN;
            }
            else if (ground_name == "HoleCup")
                ground = eShotResultType.HOLE_IN;
            else if (ground_name == "Fairway")
                ground = eShotResultType.FAIRWAY;
            else if (ground_name == "Rough")
                ground = eShotResultType.ROUGH;
            else if (ground_name == "OB")
                ground = eShotResultType.OB;
            else if (ground_name == "Green")
                ground = eShotResultType.GREEN;
            else if (ground_name == "Bunker")
                ground = eShotResultType.BUNKER;
            else if (ground_name == "WaterHazard")
                ground = eShotResultType.WATER_HAZARD;

            // The hole-in sound is played only in this branch. The ball.isHoleIn branch above
            // plays no sound.
            if (ground == eShotResultType.HOLE_IN)
                SoundManager.PlayEffectSound(eEffectSound.HOLE_IN);
        }

        // Every shot adds one stroke to the AI user's count[0]. Out-of-bounds and water-hazard
        // results add a second stroke.
        CommonDataCenter.m_AIUserInfoList[aiUserOrder].count[0]++;
        if (ground == eShotResultType.OB || ground == eShotResultType.WATER_HAZARD)
            CommonDataCenter.m_AIUserInfoList[aiUserOrder].count[0]++;

        // The result is kept on the manager and also written into ShotInfo as a byte.
        shot_result = ground;
        ShotInfo.shot_result = (byte)ground;

        ball.SendMessage(eBallMessage.Transit_Stop);

        // Both effects are null-checked because they exist only when they have been created.
        if (blackholeRingEF != null)
        {
            blackholeRingEF.Deactivate();
        }

        if (backspinLineEF != null)
        {
            backspinLineEF.Deactivate();
        }

        // Target points are checked before GetEatList is read for the result.
        // SendPK_CS_SHOT_RESULT then computes coins and clears that list.
        Flying_ItemManager.CheckTargetPoint_All();

        SendPK_CS_SHOT_RESULT(Ball_AI.GetBallPos(), ground, Flying_ItemManager.GetEatList());
    }

    /// <summary>
    /// Records the shot result locally. It sets PacketResult[4] to 0, then to 1 or 2 at the end,
    /// and OnUpdate_FLYING_END polls that value. Along the way it updates the stored ball position,
    /// the latest shot notification and the hole outcome.
    /// </summary>
    void SendPK_CS_SHOT_RESULT(Vector3 ball_stop_pos, eShotResultType shot_result, List<byte> eat_list, bool use_cheat = false)
    {
        // PacketResult[4] = 0 means pending; OnUpdate_FLYING_END does nothing until it changes.
        PacketResult[4] = 0;
        CommonDataCenter.m_LastShotInfo.last_shot_result = (byte)shot_result;

        // For out-of-bounds or water-hazard results, the stored ball position keeps its previous
        // value.
        if (shot_result != eShotResultType.OB && shot_result != eShotResultType.WATER_HAZARD)
        {
            CommonDataCenter.m_AIUserInfoList[aiUserOrder].ball_pos.x = ball_stop_pos.x;
            CommonDataCenter.m_AIUserInfoList[aiUserOrder].ball_pos.y = ball_stop_pos.y;
            CommonDataCenter.m_AIUserInfoList[aiUserOrder].ball_pos.z = ball_stop_pos.z;
            CommonDataCenter.m_LastShotInfo.Set(ball_stop_pos.x, ball_stop_pos.y, ball_stop_pos.z);
        }

        // shot_type is 3 for a perfect gauge result, 2 for a nice one and 1 otherwise. It is cast
        // to eShotType when written into the notification.
        byte shot_type;
        if (InGameUI.ShotGauge.isPerfectShot)
            shot_type = 3;
        else if (InGameUI.ShotGauge.isNiceShot)
            shot_type = 2;
        else
            shot_type = 1;

        CommonDataCenter.m_LastShotInfo.Set(0f, 0f, 0f, 0);

        // Coins are computed before the eat list is cleared.
        Flying_ItemManager.CalcObtainCoin();
        Flying_ItemManager.ClearEatList();

        // Finds the entry whose userCode matches this client and fills its most recent queued
        // notification with the stop position, shot type and ground. That queue must hold at least
        // one entry, because the index is Count − 1.
        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            PVPUserInfoUI_Item user_info = CommonDataCenter.m_AIUserInfoList[i];
            if (user_info.userCode == PacketManager.Instance.userCode.Get())
            {
                int last = user_info.shotResultNotifyQueue.Count - 1;
                user_info.shotResultNotifyQueue[last].epos = TypeCast.Cast(ball_stop_pos);
                user_info.shotResultNotifyQueue[last].shottype = (eShotType)shot_type;
                user_info.shotResultNotifyQueue[last].ground = shot_result;
            }
        }

        // The hole result comes from par, the stroke count cast to byte, and the shot result. The
        // value 2 marks the hole as over (give-up or holed) and 1 means play continues;
        // OnUpdate_FLYING_END moves to SHOT_RESULT for either value.
        eHoleResultType hole_result = NSUtils.CalcHoleResult(mapinfo_par, (byte)CommonDataCenter.m_AIUserInfoList[aiUserOrder].count[0], shot_result);
        if (hole_result == eHoleResultType.GIVE_UP || shot_result == eShotResultType.HOLE_IN)
            instance.PacketResult[4] = 2;
        else
            instance.PacketResult[4] = 1;
    }

    void ProcessShotResult(SC_ShotResult packet)
    {
        // A failed response sets PacketResult[4] to −1 and skips every update below.
        if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
        {
            PacketResult[4] = -1;
            return;
        }

        // The server's final wind is copied into game_environment, the progress info and the
        // manager's wind_dir and wind_speed fields.
        CommonDataCenter.game_environment = new GameEnvironment()
        {
            wind_dir = packet.shot_info.shot_init.FinalWindDir,
            wind_speed = packet.shot_info.shot_init.FinalWindSpeed
        };

        InGameUI.OnNextShotStartEffect(0);

        CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = packet.shot_info.shot_init.FinalWindDir;
        CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = packet.shot_info.shot_init.FinalWindSpeed;

        wind_dir = (eWindDir)CommonDataCenter.game_environment.wind_dir;
        wind_speed = CommonDataCenter.game_environment.wind_speed;

        // After the processor handles the packet, abilities are rebuilt with the current field
        // theme. m_progressGameInfo is then replaced by a secure copy of packet.shot_info, which
        // supersedes the wind values written into it above.
        m_Processor.ShotResult(packet);
        {
            AbilityHelper.AbilityConfig abilities = CommonDataCenter.CollectAbilityConfig();
            abilities.Set(eClothesProperties.FIELD_THEME, CommonDataCenter.Provider.GetThemeCode().ToString());
            CommonDataCenter.UpdateAbilities(abilities);
        }
        CommonDataCenter.m_progressGameInfo = ShotProgress_Secure.OriginToSecure(packet.shot_info);
        // When the hole has ended, shot_init is reset.
        if (packet.is_hole_ended == 1)
            CommonDataCenter.m_progressGameInfo.shot_init.Reset();
    }

    /// <summary>
    /// Builds a CS_EndGame request carrying the clear flag and posts it to GAME/EndGame.aspx, with
    /// EndStageGameResponse handling the reply. Nothing is sent when no step info exists for
    /// gameResult.globalScore.id.
    /// </summary>
    public void SendPK_CS_END_STAGE_GAME(SC_StageModeShotResult gameResult)
    {
        try
        {
            CS_EndGame packet = new CS_EndGame();
            packet.isClear = gameResult.mission_complete;

            StageStepInfo step = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(gameResult.globalScore.id);
            if (step == null)
                return;

            string json = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
            PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/EndGame.aspx", json, EndStageGameResponse);
        }
        catch (Exception exception)
        {
        }
    }
    /// <summary>
    /// Same as the overload above, except that saveList is also sent as modifyDataInfo.
    /// </summary>
    public void SendPK_CS_END_STAGE_GAME(SC_StageModeShotResult gameResult, List<SaveStageBotDataInfo> saveList)
    {
        try
        {
            CS_EndGame packet = new CS_EndGame();
            packet.isClear = gameResult.mission_complete;
            packet.modifyDataInfo = saveList;

            StageStepInfo step = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(gameResult.globalScore.id);
            if (step == null)
                return;
            
            string json = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
            PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/EndGame.aspx", json, EndStageGameResponse);
        }
        catch (Exception exception)
        {
            
        }
    }

    /// <summary>
    /// A coroutine that waits for the request to finish and parses SC_EndGame. On success it shows
    /// first-clear and license effects, sets up the promotion popups and new-shop flag, then stores
    /// license progress, rewards and standard time, and reports cleared achievements. A transport
    /// error or a failure code changes nothing.
    /// </summary>
    private IEnumerator EndStageGameResponse(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            SC_EndGame spacket = JsonMapper.ToPacketObject<SC_EndGame>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
            if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
            {
                GlobalStageModeData stage_data = CommonDataCenter.m_GlobalStageModeData;
                Global_StageStep step_info = stage_data.get_cur_step_info();

                // Missing step or license info is replaced with new default objects so that the
                // fields below can be read.
                if (step_info == null)
                    step_info = new Global_StageStep();

                // Drops the last digit of step_idx and keeps the next two. For example, 901010 /
                // 10 = 90101, and 90101 % 100 = 1.
                int step_num = (CommonDataCenter.m_GlobalStageModeData.step_idx / 10) % 100;

                Global_StageLicence license_info = stage_data.get_cur_license_info();

                if (license_info == null)
                    license_info = new Global_StageLicence();

                if (license_info != null)
                {
                    // The effects play only on a first clear: the step was not cleared before and
                    // StageModeProcessor reports the mission complete.
                    if (!step_info.isClear && StageModeProcessor.instance.mission_complete)
                    {
                        Panel_SelectStep.SetCompleteEffect(step_num);
                        // If the cleared step equals the license's progress, the license is marked
                        // clear and the lock-open effect plays.
                        if (step_num == license_info.progress)
                        {
                            Panel_SelectStep.SetLockOpenEffect();
                            license_info.isClear = true;
                        }
                        
                        {
                            // 프로모션 여부를 체크해서 활성/비활성을 설정한다. 
                            if (CommonDataCenter.m_GlobalStageModeData.isPromotion)
                            {
                                StageGlobal_Main.SetLicensePopup(true);
                                // 프로모션에 의해 개방된 테마를 표시한다.
                                StageGlobal_Main.New_Theme_Open(true);
                                // New샵아이템 체크
                                List<int> list_buyItemIndex = Global_BuyItemTable.GetBuyItemIndexesList();
                                // Sets isNewShop when any buy item's limit_licence_cnt equals the
                                // owned-licence count in the response. The loop stops at the first
                                // match.
                                for (int i = 0; i < list_buyItemIndex.Count; i++)
                                {
                                    int item_index = list_buyItemIndex[i];
                                    BuyItemInfo buyItem = Global_BuyItemTable.GetBuyItemInfo(item_index);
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

                            if (CommonDataCenter.m_GlobalStageModeData.step_idx == 901010)
                            {
                                 StageGlobal_Main.Set_Open_Theme_Index(110000);
                            }
                        }
                    }

                    // The server's progress is applied whether or not this was a first clear.
                    license_info.progress = spacket.progress;
                }

                CommonDataCenter.m_GlobalStageModeData.set_license_info(license_info);
                CommonDataCenter.m_GlobalStageModeData.aquired_license = spacket.ownedLicence;
                CommonDataCenter.m_GlobalStageModeData.reward_max = spacket.licenceMaxReward;
                CommonDataCenter.m_GlobalStageModeData.reward_standard_time = spacket.standardTime;

                StageReesult_MissionInfo.SetStageStep(spacket.score);
                AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);
            }
        }
    }

    void OnUpdate_FLYING_END()
    {
        // 0 means the result is still pending. Both 1 and 2 lead to SHOT_RESULT, and any other
        // value leaves the state unchanged.
        if (PacketResult[4] != 0)
        {
            switch (PacketResult[4])
            {
                case 1: SetState(InGameState.SHOT_RESULT); break;
                case 2: SetState(InGameState.SHOT_RESULT); break;
            }
        }
    }

    void OnExit_FLYING_END()
    {
        // When leaving FLYING_END during the tutorial, the tutorial advances only from one of
        // these four loading states.
        if (Tutorial_Manager_AI.Instance.is_tutorial == true)
        {
            eTutorialState_Global state = Tutorial_Processor_AI.instance.GetState();
            if (state == eTutorialState_Global.INGAME_STEP1_SHOT_LOADING ||
                state == eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING ||
                state == eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING ||
                state == eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING)
            {
                Tutorial_Processor_AI.instance.Process_Step();
            }
        }

        pvpUserEffectManager.Hide();
    }

    void OnEnter_READY_TO_PUTT()
    {
        // The label shows a turn message for AI user 0 and a "calculating" message for any other
        // AI user.
        GetInGameUI().AITip.SetActive(true);
        if (aiUserOrder == 0)
            GetInGameUI().aiLabel.text = CommonDataCenter.m_AIUserInfoList[aiUserOrder].userNickname + " 님의 차례에요!";
        else
            GetInGameUI().aiLabel.text = "상대방 " + CommonDataCenter.m_AIUserInfoList[aiUserOrder].userNickname + " 님\n계산 중!";
        
        UnityEngine.Physics.bounceThreshold = 0.1f;
        m_ball_ready = true;
        // Snaps the start height to the ground under the start x and z.
        Vector3 position = Ground.IntersectPoint(ShotInfo.shot_init.start_x, ShotInfo.shot_init.start_z);
        ShotInfo.shot_init.start_y = position.y;

        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);

        // If no shot has been taken yet, the aim points at recommended_dest as atan2(dz, dx) +
        // π/2. For example, a destination straight along +x gives 0 + π/2 ≈ 1.571.
        if (ShotInfo.is_shot == 0)
        {
            Vector3 ball_to_dest = recommended_dest - shot_start_pos;
            ShotInfo.shot_angle = Mathf.Atan2(ball_to_dest.z, ball_to_dest.x) + Mathf.PI/2;
        }

        ShotLandType = eShotLandType.GREEN;
        m_is_in_mapview = false;
        CameraManager_AI.map_view_size = 20f;
        CameraManager_AI.delta_exploring = Vector2.zero;

        InGameUI.OnMsg_ReadyToPutt();

        // 다른사람이 투샷이후 퍼팅 들어갈때 공에 잡혀있어야함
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

        // is_character_enter is consumed here. When it is set, it is cleared and the arrangement
        // is skipped once; otherwise PVP or versus mode rearranges the characters at the shot
        // start.
        if (is_character_enter == false)
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
                PvpCharacterArrangement(true, shot_start_pos);
        }
        else
        {
            is_character_enter = false;
        }

        character.PlayAnimation(eAnimation.SHOT_IDLE_PUTTING_1);
        character.SetTransparency(1f);

        PuttingGrid.gameObject.SetActive(false);
        PuttingBallPredictor.gameObject.SetActive(false);
        CameraManager_AI.SendMessage(eCameraMessage.Transit_ReadyToPut);

        Physics.gravity = new Vector3(0.0f, -9.8f, 0.0f);  // 중력 리셋
        // Caches the local transform of the child named Bone_Putter_L. If several children match,
        // the last one wins; if none match, the previous values are kept.
        foreach(Transform t in mainChar.GetComponentsInChildren<Transform>())
        {
            if (t.name == "Bone_Putter_L")
            {
                bone_putter_position = t.localPosition;
                bone_putter_eulerAngle = t.localEulerAngles;
                bone_putter_scale = t.localScale;
            }
        }

        if (Tutorial_Manager_AI.Instance.is_tutorial == true)
        {
            Tutorial_Processor_AI.instance.Process_ShotAngle(ref ShotInfo);
            SetReadyToShotAngle();
        }

        ShotPredictor.Deactivate(false);

        // The shot number is clamped to at least 1. The start-of-game story is considered only on
        // the first shot of map index 0.
        byte shot_number = Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);
        if (shot_number == 1 && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
        {
            bool is_story_script = StoryScriptManager.Instance.InitStory(eStoryScriptShowType.START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx, InGameUI.WindMeter.Effect_Set_On);
            StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx);

            // When a story script exists, the wind meter effect is switched off.
            if (is_story_script)
                InGameUI.WindMeter.Effect_Set_Off();
        }

        Activate_Skill(ref CommonDataCenter.game_environment.events);

        CameraDrag.delta = Vector2.zero;
    }

    void OnUpdate_READY_TO_PUTT()
    {
        // READY_TO_PUTT lasts one update before moving to PUTT_STEP_1.
        SetState(InGameState.PUTT_STEP_1);
    }

    void OnExit_READY_TO_PUTT()
    {

    }

    /// <summary>
    /// Advances the tutorial if it is in a putting-loading state, then checks for auto putting.
    /// Otherwise it prepares a manual putt. A fresh entry computes the slope, shows the grid and
    /// plays a voice line, while an entry with puttCancelFlag set skips that work. Finally it
    /// updates the UI and hole effect and, when appointGameIndex is 0, triggers the AI putt.
    /// </summary>
    void OnEnter_PUTT_STEP_1()
    {
        UnityEngine.Physics.bounceThreshold = 0.1f;

        if (Tutorial_Manager_AI.Instance.is_tutorial == true)
        {
            eTutorialState_Global state = Tutorial_Processor_AI.instance.GetState();
            if (state == eTutorialState_Global.INGAME_STEP4_PUTTING_LOADING ||
                state == eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_ROLLING ||
                state == eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_ROLLING ||
                state == eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_ROLLING ||
                state == eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING)
            {
                Tutorial_Processor_AI.instance.Process_Step();
            }
        }

        isRunAutoPutting = ball.CheckAutoPutting();

        if (isRunAutoPutting)
        {
            InGameUI.AutoPutting.SetActive(true);
        }
        else
        {

            if (!puttCancelFlag)
            {
                Vector3 center = shot_start_pos;
                Vector3 aim = Ground.HOLECUP_POSITION;

                //normal
                normal_avg = Vector3.zero;

                // Samples 100 ground normals along the straight line from the ball toward the cup,
                // at fractions 0 to 0.99, so the cup itself is not sampled. The average is then
                // rotated by −current_angle into the aim frame.
                for (int i = 0; i < 100; i++)
                {
                    Vector3 pos = center + ((aim - center) * (i / 100f));

                    Vector3 normal = Vector3.zero;
                    normal = Ground.IntersectNormal(pos.x, pos.z);

                    normal_avg += normal;
                }
                normal_avg = normal_avg / 100;

                normal_avg = NSUtils.RotateVectorYAxis(normal_avg, -current_angle);

                m_drag_pressed = false;
                m_rotate_amount = 0;

                m_topview_Putt = false; //[폭발미션]에서 topview물리 적용을 위해 제어 해주는 목적으로추가됨.

                ball.collider.isTrigger = true;
                PuttingGrid.gameObject.SetActive(true);
                PuttingGrid.NeedToUpdateMesh();
                PuttingGrid.meshUpdatedTime = Time.time;
                puttingGridFlag = false;

                character.SetTransparency(0.2f);

                {
                    // For example, with par 4 on shot 3, under_par is −1. That plays the birdie
                    // voice and, outside stage putting missions and on the green, replaces the
                    // background music with the birdie loop.
                    int under_par = shot_number - mapinfo_par;
                    if (under_par < 0)
                    {
                        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.STAGE || StageModeProcessor.IsPuttingMission() == false)
                        {
                            if (is_in_green)
                            {
                                SoundManager.StopBGMFadeOut();
                                SoundManager.PlayEffectSoundLoop(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP, 0f, true);
                            }
                        }
                        SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_PUTTING_BIRDIE, 0.5f);
                    }
                    else
                    {
                        SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_PUTTING, 0.5f);
                    }
                }
            }

            InGameUI.OnMsg_PuttStep1(puttCancelFlag);

            HoleCupEffect_AI.Activate();

            // Clearing the flag means the next entry performs the full setup again.
            puttCancelFlag = false;

            if (CommonDataCenter.appointGameIndex == 0)
                AIGameManager.Instance.Putt();
        }
    }

    void OnUpdate_PUTT_STEP_1()
    {
        // Checks run in order and each one returns. An unprogressed shot goes straight to step 3,
        // auto putting sets the gauge then goes to step 3, and a shot already taken goes to
        // BEFORE_PUTT_ROLLING. Only after these does drag rotation apply.
        if (CommonDataCenter.m_shot_progressed == false)
        {
            SetState(InGameState.PUTT_STEP_3);
            return;
        }

        if (isRunAutoPutting)
        {
            // Gauge value = 2 × flat distance / shot_max_distance − 0.1 × height. For example, a
            // distance of 3, a maximum of 30 and a height of 1 give 6/30 − 0.1 = 0.1.
            float dist = NSUtils.GetDistance2D(ball.transform.position, Ground.HOLECUP_POSITION) * 2f;
            float height = NSUtils.GetHeight2D(ball.transform.position, Ground.HOLECUP_POSITION);
            height *= 0.1f;
            InGameUI.ShotGauge.gaugeValue = (dist) / shot_max_distance - height;
            SetState(InGameState.PUTT_STEP_3);
            return;
            
        }

        // isPuttingGuide makes the predictor activate only once per stay in this state; the exit
        // handlers reset it.
        if (isPuttingGuide == false)
        {
            isPuttingGuide = true;
            PuttingBallPredictor.Activate();
        }

        if (ShotInfo.is_shot != 0)
        {
            SetState(InGameState.BEFORE_PUTT_ROLLING);
            return;
        }

        if (puttingGridFlag == true)
        {
            PuttingGrid.NeedToUpdateMesh();
        }

        // While a drag is held, m_rotate_amount grows with time, faster in top view where it is
        // scaled by ROTATE_ACCEL and the orthographic size divided by 35. It is capped at
        // PUTT_ROTATE_AMOUNT degrees and converted to radians, positive for left and negative for
        // right.
        if (m_drag_pressed == true)
        {
            PuttingBallPredictor.Deactivate();

            float rotation = 0f;
            if (m_is_left == true)
            {
                if (CameraManager_AI.GetState() == eCameraState.TopViewPutt)
                {
                    m_rotate_amount += Time.deltaTime * ROTATE_ACCEL  * (CameraManager_AI.camera.orthographicSize / 35f );
                }
                else
                {
                    m_rotate_amount += Time.deltaTime;
                }
                rotation = Mathf.Min(m_rotate_amount, PUTT_ROTATE_AMOUNT) * Mathf.Deg2Rad;
            }
            else
            {
                if (CameraManager_AI.GetState() == eCameraState.TopViewPutt)
                {
                    m_rotate_amount += Time.deltaTime * ROTATE_ACCEL * (CameraManager_AI.camera.orthographicSize / 35f );
                }
                else
                {
                    m_rotate_amount += Time.deltaTime;
                }
                rotation = -Mathf.Min(m_rotate_amount, PUTT_ROTATE_AMOUNT) * Mathf.Deg2Rad;
            }

            if (Mathf.Abs(rotation) > 0)
            {
                // Each frame the angle changes by rotation × 60 × deltaTime, so it turns more
                // smoothly at higher frame rates.
                ShotInfo.shot_angle += rotation * 60f * Time.deltaTime;
                ArrangementMoveUpdate();

                if (Tutorial_Manager_AI.Instance.is_tutorial == true && Tutorial_Processor_AI.instance.GetState() == eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE)
                {
                    // In the tutorial's left-move step, the angle is clamped at 3.315, the rotate
                    // button is released and the tutorial advances.
                    if (ShotInfo.shot_angle >= 3.315f)
                    {
                        ShotInfo.shot_angle = 3.315f;
                        OnReleaseBtn_Rotate(true);
                        Tutorial_Processor_AI.instance.Process_Step();
                    }
                }
            }
        }

        if (is_rotbtn_pressed == true)
        {
            SetReadyToShotAngle();
        }

        // 디그 더그의 중력장
        if (digdugLineEF != null)
        {
            // The effect is shown only while used_skill_idx is 503 and hidden otherwise.
            if (used_skill_idx == 503)
            {
                digdugLineEF.Activate();
            }
            else
            {
                digdugLineEF.Deactivate();
            }
        }


    }

    void OnExit_PUTT_STEP_1()
    {
        // Turns the predictor off and clears isPuttingGuide, so step 1 activates the predictor
        // again on its next entry.
        if (PuttingBallPredictor.gameObject.activeSelf || isPuttingGuide)
        {
            PuttingBallPredictor.Deactivate();
            isPuttingGuide = false;
        }
    }

    void OnEnter_PUTT_STEP_2()
    {
        UnityEngine.Physics.bounceThreshold = 0.1f;
        // The shot gauge is activated only when the camera drag's vertical delta is not positive.
        if (CameraDrag.delta.y <= 0f)
        {
            InGameUI.ShotGauge.Activate();
        }
        InGameUI.OnMsg_PuttStep2();
        CameraManager_AI.SendMessage(eCameraMessage.Transit_ReadyToPut);
    }

    void OnUpdate_PUTT_STEP_2()
    {
        UnityEngine.Physics.bounceThreshold = 0.1f;
        // A gauge that stopped at zero goes back to aiming in step 1. A gauge that reached its End
        // state moves on to step 3.
        if (InGameUI.ShotGauge.gaugeValue == 0f && InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Stop)
        {
            SetState(InGameState.PUTT_STEP_1);
            return;
        }
        if (InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.End)
        {
            SetState(InGameState.PUTT_STEP_3);
            return;
        }
    }

    void OnExit_PUTT_STEP_2()
    {
        UnityEngine.Physics.bounceThreshold = 0.1f;
        // Besides the same predictor cleanup as step 1's exit, this also deactivates the shot
        // gauge.
        InGameUI.ShotGauge.Deactivate();

        if (PuttingBallPredictor.gameObject.activeSelf || isPuttingGuide)
        {
            PuttingBallPredictor.Deactivate();
            isPuttingGuide = false;
        }
    }
}
