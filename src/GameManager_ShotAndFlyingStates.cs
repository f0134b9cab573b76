/*
 * Runs the shot and ball-flight part of a round as enter, update and exit handlers of the
 * GameManager state machine. SHOT_STEP_2 polls the shot gauge each frame until it cancels or ends.
 * SHOT_STEP_3 then either replays a stored shot progress or computes distance, timing and hit
 * values and sends them to the game server; the reply fills ShotInfo and sets PacketResult[3],
 * which the update handler turns into the next state. The presentation states pick an animation,
 * time sounds against its hit moment and hand over to FLYING or NICE_SHOT_FLYING, which wait for
 * the ball to rest before FLYING_END classifies the landing ground and sends the shot result.
 * Fields such as hit_anim, hit_timing, niceshot_state and the PacketResult slots carry data from
 * each enter handler to its update handler, so enter must run first.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Shared;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    //------------------------------------------------------------------------
    #region SHOT_STEP_2

    void OnUpdate_SHOT_STEP_2()
    {
        // A gauge stopped at zero means the shot was released with no power, so the cancel
        // animation plays and the flow returns to SHOT_STEP_1 instead of sending anything.
        if (this.InGameUI.ShotGauge.gaugeValue == 0f &&
            this.InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Stop)
        {
            character.PlayShotAnimation(ShotState.SHOT_CANCEL);
            this.SetState(InGameState.SHOT_STEP_1);
            return;
        }

        // Once the gauge reports End, the shot is committed and SHOT_STEP_3 takes over to replay
        // or send it.
        if (this.InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.End)
        {
            this.SetState(InGameState.SHOT_STEP_3);
            return;
        }

        // Time accumulates only while power is being decided on a rising gauge. m_is_shot_update
        // stays set after the first trigger and nothing in this state clears it, so the decreasing
        // animation cannot fire again on later frames.
        if (this.InGameUI.ShotGauge.gaugeValue > 0f &&
            this.InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Decide_Power &&
            this.InGameUI.ShotGauge.IsInDecreasing() == false &&
            m_is_shot_update == false)
        {
            m_deincreasing_time += Time.deltaTime;

            // Trigger point is the full gauge time minus the gauge's shot_time. For example,
            // gauge_full_time 1.0 and shot_time 0.3 fire the animation after 0.7 s of accumulated
            // rising time.
            if (m_deincreasing_time >= gauge_full_time - GetInGameUI().ShotGauge.shot_time)
            {
                m_is_shot_update = true;
                // The accumulator is reset together with setting the flag, so the next gauge cycle
                // starts counting from zero.
                this.m_deincreasing_time = 0;
                character.PlayShotAnimation(ShotState.SHOT_DEINCREASING);
            }
        }
    }

    void OnExit_SHOT_STEP_2()
    {
        // Runs on every exit, whether the gauge was cancelled or ended, so no path leaves the
        // gauge active.
        this.InGameUI.ShotGauge.Deactivate();
    }
    #endregion

    //------------------------------------------------------------------------
    #region SHOT_STEP_3

    void OnEnter_SHOT_STEP_3()
    {
        // A nonzero auto game type skips the whole handler. No request is sent and PacketResult[3]
        // is not set here, so OnUpdate_SHOT_STEP_3 has no result to act on from this path.
        if (AutoGameManager.Instance.GetAutoGameType() != 0)
            return;

        mainChar.ActiveClubEffect(false);

        // While m_shot_progressed is false, the shot is rebuilt from the stored progress info
        // rather than from the gauge. It is then fed to ProcessDoShot as if the server had
        // answered. Setting the flag afterwards sends later shots down the gauge path.
        if (!CommonDataCenter.m_shot_progressed)
        {
            // This instance is replaced by the conversion result on the next statement.
            ShotProgress shot = new ShotProgress();

            shot = ShotProgress_Secure.SecureToOrigin(CommonDataCenter.m_progressGameInfo);

            // The synthetic reply is marked ERR_SUCCEED so that ProcessDoShot copies every field
            // into ShotInfo and sets PacketResult[3] to 1, exactly as a real success would.
            GARVEDEX.SC_DoShot doShotResultPacket = new GARVEDEX.SC_DoShot();
            doShotResultPacket.error_info.error_code = eErrorCode.ERR_SUCCEED;
            doShotResultPacket.shot_angle = shot.shot_angle;
            doShotResultPacket.power_gauge_amount = shot.power_gauge_amount;
            doShotResultPacket.timing_value = shot.timing_value;
            doShotResultPacket.hit_value = shot.hit_value;
            doShotResultPacket.decided_shot_distance = shot.decided_shot_distance;
            doShotResultPacket.is_perfect_shot = shot.is_perfect_shot;
            doShotResultPacket.shot_club_number = shot.shot_club_number;
            doShotResultPacket.landing_area_value = shot.landing_area_value;
            ProcessDoShot(doShotResultPacket);

            CommonDataCenter.m_shot_progressed = true;
            // Object animations stop here and start again in OnEnter_FLYING and NICE_SHOT_FLYING
            // through PlayAllObjectAnimation.
            Ground.StopAllObjectAnimation();
        }
        else
        {
            // STEP 1 -------------------------------------
            float decidedDistance = GameManager.shot_max_distance_full * this.InGameUI.ShotGauge.gaugeValue;
            // hitValue stays 0 when the wrapped timing is exactly zero, because neither branch
            // below matches.
            float hitValue = 0f;

            // Only this local copy is adjusted. The raw gauge timingValue is still what gets sent
            // in the request.
            float timingValue = this.InGameUI.ShotGauge.timingValue;

            // Values outside [-1, 1] move one unit toward zero. For example, 1.4 becomes 0.4 and
            // -1.3 becomes -0.3. Values inside the range are left as they are.
            if (timingValue < -1.0f || timingValue > 1.0f)
            {
                if (timingValue < 0.0f)
                    timingValue = timingValue + 1.0f;
                else if (timingValue > 0.0f)
                    timingValue = timingValue - 1.0f;
            }

            // Positive timing picks a random angle from 90 to 180 degrees and negative timing one
            // from 180 to 270, converted to radians (about 1.571 to 3.142, and 3.142 to 4.712).
            if (timingValue > 0.0f)
                hitValue = UnityEngine.Random.Range(90f, 180f) * Mathf.Deg2Rad;
            else if (timingValue < 0.0f)
                hitValue = UnityEngine.Random.Range(180f, 270f) * Mathf.Deg2Rad;

            // STEP 2 -------------------------------------
            if (!isShotSend)
            {
                // isShotSend keeps a second request from being sent while one is pending. It is
                // set inside the sender and cleared only when a reply arrives without a transport
                // error.
                SendPK_CS_DO_SHOT(
                                    (byte)Ball.RayCastGroundTagEnum_Static(),
                                    GameManager.current_angle,
                                    this.InGameUI.ShotGauge.gaugeValue,
                                    this.InGameUI.ShotGauge.timingValue,
                                    hitValue,
                                    decidedDistance,
                                    this.InGameUI.ShotGauge.isPerfectShot,
                                    (byte)selected_club_kind_detail,
                                    this.ShotPredictor.landingAreaValue
                                );
            }
        }
    }

    /// <summary>
    /// Builds the do-shot request from the arguments plus current hole, shot number, start position
    /// and equipped item indices. The reply goes to DoShotResponseFunc.
    /// </summary>
    public void SendPK_CS_DO_SHOT(byte ground, float angle, float gauge, float timing,
        float hit_value, float decided_distance, bool is_perfect_shot, byte club_number, float landing_value)
    {
        // The flag is raised before anything is built, so a re-entry of SHOT_STEP_3 during this
        // call will not send again.
        isShotSend = true;
        PacketResult[2] = 0;

        GARVEDEX.CS_DoShot packet = new GARVEDEX.CS_DoShot();
        // Hole order is narrowed to a byte, so only orders up to 255 survive unchanged.
        packet.hole_number = (byte)CommonDataCenter.Provider.CurrentHoleOrder;
        packet.shot_number = CommonDataCenter.m_progressHoleScore.shot_number;
        packet.shot_ground = ground;
        packet.shot_angle = angle;
        packet.power_gauge_amount = gauge;
        packet.timing_value = timing;
        packet.hit_value = hit_value;
        packet.decided_shot_distance = decided_distance;
        // Booleans travel as bytes, 1 for true and 0 for false; is_autoputt below uses the same
        // encoding.
        packet.is_perfect_shot = is_perfect_shot == true ? (byte)1 : (byte)0;
        packet.shot_club_number = club_number;
        packet.landing_area_value = landing_value;
        packet.is_autoputt = (byte)(isRunAutoPutting == true ? 1 : 0);
        packet.start_x = shot_start_pos.x;
        packet.start_y = shot_start_pos.y;
        packet.start_z = shot_start_pos.z;

        // The skill index comes from ShotInfo's shot_init, while the ball and club indices come
        // from the current character detail.
        packet.skill_item_index = ShotInfo.shot_init.used_skill_idx;
        packet.ball_index = CommonDataCenter.GetCharacterDetail().ball_instance.item_index;
        packet.club_index = CommonDataCenter.GetCharacterDetail().base_club_instance.item_index;

        // Only STAGE and PVP send the packet. In any other global mode the packet is built but
        // nothing is sent, so no reply reaches DoShotResponseFunc.
        switch (CommonDataCenter.GameModeGlobal)
        {
            case eGameModeGlobal.STAGE:
                {
                    // Serialization uses PacketManager's asy and compressCD settings. The two
                    // cases differ only in the endpoint they post to.
                    string jsonString = JsonMapper.ToPacketJson<GARVEDEX.CS_DoShot>(
                        packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

                    PacketManager.Instance.SendMsgAndWaitResponse(
                        GameServerInfo.ServerAddress + "GAME/StageDoShot.aspx",
                        jsonString,
                        DoShotResponseFunc,
                        false,
                        true
                    );
                    break;
                }
            case eGameModeGlobal.PVP:
                {
                    string jsonString = JsonMapper.ToPacketJson<GARVEDEX.CS_DoShot>(
                        packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

                    PacketManager.Instance.SendMsgAndWaitResponse(
                        GameServerInfo.ServerAddress + "GAME/BattleDoShot.aspx",
                        jsonString,
                        DoShotResponseFunc,
                        false,
                        true
                    );
                    break;
                }
        }

        // In versus mode a fresh notify entry is appended for each item flagged self, holding the
        // shot's start data. shotnum is 1-based from the queue length, so a queue of 2 entries
        // gets a third with shotnum 3. SendPK_CS_SHOT_RESULT later fills the end data into this
        // same last entry.
        if (isVsMode)
        {
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                PVPUserInfoUI_Item pvp_user = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                if (!pvp_user.self)
                    continue;

                pvp_user.shotResultNotifyQueue.Add(new SC_UserShotResultNotify());
                int last_shot_notify = pvp_user.shotResultNotifyQueue.Count - 1;
                pvp_user.shotResultNotifyQueue[last_shot_notify].shotnum = last_shot_notify + 1;
                pvp_user.shotResultNotifyQueue[last_shot_notify].spos = TypeCast.Cast(shot_start_pos);
                pvp_user.shotResultNotifyQueue[last_shot_notify].club = selected_club_kind_detail;
                pvp_user.shotResultNotifyQueue[last_shot_notify].clubIndex = packet.club_index;
                pvp_user.shotResultNotifyQueue[last_shot_notify].ballIndex = packet.ball_index;
                // The ground byte passed in is cast back to eShotResultType for the notify entry.
                pvp_user.shotResultNotifyQueue[last_shot_notify].groundbefore = (eShotResultType)ground;
            }
        }
    }

    /// <summary>
    /// Coroutine that waits for the WWW request to finish before reading its text.
    /// </summary>
    System.Collections.IEnumerator DoShotResponseFunc(WWW www)
    {
        yield return www;

        // On a transport error nothing happens. isShotSend stays true and PacketResult[3] stays 0,
        // so OnUpdate_SHOT_STEP_3 keeps waiting.
        if (www.error == null)
        {
            isShotSend = false;

            GARVEDEX.SC_DoShot responseDoShotPacket = JsonMapper.ToPacketObject<GARVEDEX.SC_DoShot>(www.text, 
                PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            // A memcached error shows its popup and ends the coroutine before ProcessDoShot, so
            // PacketResult[3] is not touched.
            if (responseDoShotPacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }

            // Other error codes are reported but still passed on. ProcessDoShot then sets
            // PacketResult[3] to -1.
            if (responseDoShotPacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                PacketManager.Instance.SendErrorReport(responseDoShotPacket.error_info);
            }

            ProcessDoShot(responseDoShotPacket);
        }
    }

    /// <summary>
    /// Shared by the server reply path and the replay path in OnEnter_SHOT_STEP_3. It stores the
    /// confirmed shot values and signals the outcome through PacketResult[3].
    /// </summary>
    void ProcessDoShot(GARVEDEX.SC_DoShot packet)
    {
        // These timing flags are updated before the error check, so a failed reply still clears
        // m_isSendDoShot.
        Time_Handler.Instance.m_isSendDoShot = false;
        Time_Handler.Instance.m_isDoShotResponseSucceed = true;

        if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
        {
            // The update handler's switch has no case for -1, so it only resets the slot to 0 and
            // the state does not change.
            PacketResult[3] = -1;
            return;
        }

        // ShotInfo now holds the server's values, which may differ from what the client sent.
        this.ShotInfo.shot_angle = packet.shot_angle;
        this.ShotInfo.power_gauge_amount = packet.power_gauge_amount;
        this.ShotInfo.timing_value = packet.timing_value;
        this.ShotInfo.hit_value = packet.hit_value;
        this.ShotInfo.decided_shot_distance = packet.decided_shot_distance;
        this.ShotInfo.is_perfect_shot = packet.is_perfect_shot;
        this.ShotInfo.shot_club_number = packet.shot_club_number;
        this.ShotInfo.landing_area_value = packet.landing_area_value;

        PacketResult[3] = 1;
    }
    
    void OnUpdate_SHOT_STEP_3()
    {
        // STEP 3 -------------------------------------
        if (PacketResult[3] != 0)
        {
            // Any nonzero value is consumed once. Only 1 (success) leads to a state change.
            int result = PacketResult[3];

            switch (result)
            {
                // do shot success
                case 1:
                    {
                        // The next state, a camera or shot presentation state, is chosen by
                        // DecideShotCamState.
                        this.SetState(DecideShotCamState());
                        break;
                    }
            }

            // Clearing the slot keeps the same result from being handled again on later frames.
            PacketResult[3] = 0;
        }
    }

    void OnExit_SHOT_STEP_3()
    {
        // PVP user effects are shown whenever SHOT_STEP_3 is left, whatever the result was.
        pvpUserEffectManager.Show();
    }

    #endregion

    //------------------------------------------------------------------------
    eAnimation DecideShotAnim(int shotType = 0)
    {
        // Putters pick one of three putting animations with equal chance (Random.Range with an int
        // upper bound excludes 3). Wedges and every other model use variant 2 only when shotType
        // is 1.
        if (selected_club.model_type == eClubModelType.PUTTER)
        {
            int randomValue = Random.Range(0, 3);

            if (randomValue == 0)
                return eAnimation.SHOT_PUTTING_1;
            else if (randomValue == 1)
                return eAnimation.SHOT_PUTTING_2;
            else
                return eAnimation.SHOT_PUTTING_3;
        }
        else if (selected_club.model_type == eClubModelType.WEDGE)
        {
            if (shotType == 1)
                return eAnimation.SHOT_APPROACH_2;
            else
                return eAnimation.SHOT_APPROACH;
        }
        else
        {
            if (shotType == 1)
                return eAnimation.SHOT_DRIVE_2;
            else
                return eAnimation.SHOT_DRIVE;
        }
    }

    /// <summary>
    /// Overload keyed on the club detail type instead of the selected club's model type. It ignores
    /// skill_idx and has no variant choice. Wedge details map to the approach animation and all
    /// unlisted details map to drive.
    /// </summary>
    eAnimation DecideShotAnim(int skill_idx, int club_idx)
    {
        switch ((eClubDetailType)club_idx)
        {
            case eClubDetailType.PUTT_LONG:
            case eClubDetailType.PUTT_SHORT:
                {
                    int randomValue = Random.Range(0, 3);

                    if (randomValue == 0)
                        return eAnimation.SHOT_PUTTING_1;
                    else if (randomValue == 1)
                        return eAnimation.SHOT_PUTTING_2;
                    else
                        return eAnimation.SHOT_PUTTING_3;
                }
            case eClubDetailType.WEDGE_PITCHING:
            case eClubDetailType.WEDGE_APPROACH:
            case eClubDetailType.WEDGE_SAND:
            case eClubDetailType.WEDGE_LOB:
                {
                    return eAnimation.SHOT_APPROACH;
                }
            default:
                {
                    return eAnimation.SHOT_DRIVE;
                }
        }
    }


    #region BEFORE_FLYING

    void OnEnter_BEFORE_FLYING()
    {
        // hit_timing is the moment in the chosen animation where the club meets the ball. The
        // sound delays below and the switch to FLYING are all measured from it.
        hit_anim = DecideShotAnim(1);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
        character.PlayShotAnimation(ShotState.SHOT_PLAY);

        // Sound priority is nice-or-perfect first, then bunker lie, then club model. Each sound
        // leads the hit by 0.165 s, except bunker (0.2 s) and other models (0.15 s). For example,
        // hit_timing 0.8 plays the wood sound 0.635 s in.
        if (NSUtils.IsNiceShotTiming(timing_value) || is_perfect_shot)
        {
            SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - 0.165f);
        }
        else if (GameManager.shot_land_type == eShotLandType.BUNKER)
        {
            SoundManager.PlayEffectSound(eEffectSound.SHOT_BUNKER, hit_timing - 0.2f);
        }
        else
        {
            if (selected_club.model_type == eClubModelType.WOOD)
            {
                SoundManager.PlayEffectSound(eEffectSound.SHOT_WOOD, hit_timing - 0.165f);
            }
            else if (selected_club.model_type == eClubModelType.IRON)
            {
                SoundManager.PlayEffectSound(eEffectSound.SHOT_IRON, hit_timing - 0.165f);
            }
            else if (selected_club.model_type == eClubModelType.WEDGE)
            {
                SoundManager.PlayEffectSound(eEffectSound.SHOT_WEDGE, hit_timing - 0.165f);
            }
            else
            {
                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, hit_timing - 0.15f);
            }
        }

        // Skill effects appear only for a positive skill index. Zero or negative means no skill
        // was used.
        int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
        if (used_skill_idx > 0)
        {
            EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles, null, GameManager.is_perfect_shot);
        }

        this.CameraManager.SendMessage(eCameraMessage.Transit_Before_Fly);

        this.ShotPredictor.Deactivate(true);
    }

    void OnUpdate_BEFORE_FLYING()
    {
        // The flying loop is picked with perfect checked before nice, the same order OnExit_FLYING
        // uses to stop it, so the loop started here is the one faded out there.
        if (this.GetElapsedTimeInState() >= hit_timing)
        {
            this.SetState(InGameState.FLYING);

            if (is_perfect_shot)
            {
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_PERFECT, 0.1f, false);
            }
            else if (NSUtils.IsNiceShotTiming(timing_value))
            {
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);
            }
            else
            {
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NORMAL, 0.1f, false);
            }
        }
    }

    void OnExit_BEFORE_FLYING()
    {

    }
    #endregion

    // GOOD_SHOT
    #region GOOD_SHOT
    void OnEnter_GOOD_SHOT()
    {
    }

    void OnUpdate_GOOD_SHOT()
    {
    }

    void OnExit_GOOD_SHOT()
    {
    }
    #endregion

    // NICESHOT
    #region NICESHOT
    void OnEnter_NICESHOT()
    {
        // niceshot_state is the step counter for this state's update handler and must start at 0.
        niceshot_state = 0;
        hit_anim = DecideShotAnim(0);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
        // PlayAnimation is called directly here, while BEFORE_FLYING goes through
        // PlayShotAnimation.
        character.PlayAnimation(hit_anim, false);
        SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, hit_timing - 0.165f);

        int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
        if (used_skill_idx > 0)
        {
            EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);
        }

        this.ShotPredictor.Deactivate(true);

        hit_anim = DecideShotAnim(0);
    }

    void OnUpdate_NICESHOT()
    {
        // Step 0 runs only on the first update and sends the ball and camera messages once. Step 1
        // then waits for the hit moment.
        if (niceshot_state == 0)
        {
            niceshot_state = 1;
            ball.SendMessage(eBallMessage.Transit_ReadyToShot);
            this.CameraManager.SendMessage(eCameraMessage.Transit_NiceShot);
        }

        else if (niceshot_state == 1)
        {
            // The nice flying loop starts in the same frame as the switch, and
            // OnExit_NICE_SHOT_FLYING stops it.
            if (this.GetElapsedTimeInState() >= hit_timing)
            {
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);
                this.SetState(InGameState.NICE_SHOT_FLYING);
            }
        }
    }

    void OnExit_NICESHOT()
    {

    }
    #endregion

    // NICESHOT_STOP
    #region NICESHOT_STOP
    void OnEnter_NICESHOT_STOP()
    {
        // Uses variant 1 like BEFORE_FLYING. Its update handler pauses the swing at contact before
        // letting the ball fly.
        niceshot_state = 0;
        hit_anim = DecideShotAnim(1);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
        character.PlayShotAnimation(ShotState.SHOT_PLAY);
        SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, hit_timing - 0.165f);

        int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
        if (used_skill_idx > 0)
        {
            EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);
        }
    }

    void OnUpdate_NICESHOT_STOP()
    {
        if (niceshot_state == 0)
        {
            // At the hit moment the animation stops and the camera moves to the nice-shot-stop
            // view.
            if (this.GetElapsedTimeInState() > hit_timing)
            {
                this.CameraManager.SendMessage(eCameraMessage.Transit_NiceShot_Stop);
                character.animation.Stop();
                niceshot_state = 1;
            }
        }
        else if (niceshot_state == 1)
        {
            // Steps 1 and 2 run on consecutive frames. They restart the animation at the hit
            // offset and stop it at once, which holds the pose at contact.
            character.PlayAnimationWithOffset(hit_anim, hit_timing);
            niceshot_state = 2;
        }
        else if (niceshot_state == 2)
        {
            character.animation.Stop();
            niceshot_state = 3;
        }
        else if (niceshot_state == 3)
        {
            // The freeze lasts until hit_timing plus 1.6 s. For example, hit_timing 0.8 resumes
            // the swing 2.4 s after entering the state.
            if (this.GetElapsedTimeInState() > hit_timing + 0.35f + 1.25f)
            {
                character.PlayAnimationWithOffset(hit_anim, hit_timing);
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);
                niceshot_state = 4;
            }
        }
        else if (niceshot_state == 4)
        {
            // One frame after the swing resumes, the state goes straight to FLYING without passing
            // through BEFORE_FLYING.
            SetState(InGameState.FLYING);
        }
    }

    void OnExit_NICESHOT_STOP()
    {

    }
    #endregion

    // PERFECT_SHOT
    #region PERFECT_SHOT
    void OnEnter_PERFECT_SHOT()
    {
        niceshot_state = 0;
        hit_anim = DecideShotAnim(1);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
        character.PlayShotAnimation(ShotState.SHOT_PLAY);
        SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - 0.165f);

        int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
        if (used_skill_idx > 0)
        {
            EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);
        }

        // Narrows the field of view to 45 for the perfect-shot sequence.
        global::CameraManager.SetCameraFOV(45f, false);
        this.ShotPredictor.Deactivate(true);

        // The variant 0 animation chosen here is the one replayed by the slow-motion steps in the
        // update handler.
        hit_anim = DecideShotAnim(0);
    }

    void OnUpdate_PERFECT_SHOT()
    {
        // The timeline runs in windows checked from the latest one down, so only one branch runs
        // per frame. The windows start at slow_time1 = 1.04 s, slow_time2 = 1.6 s and
        // total_slow_time = 2.16 s. niceshot_state advances 0 to 1 to 2 to 3 as each window is
        // reached.
        const float offset = 0.4f;
        float time = this.GetElapsedTimeInState();
        const float slow_time1 = 1.28f - 0.24f;
        const float slow_time2 = 2.0f - 0.4f;
        const float total_slow_time = 2.7f - 0.54f;


        if (time >= total_slow_time)
        {
            // Step 2 to 3 replays the full animation from the start and recomputes the full
            // hit_timing. Step 3 then waits until total_slow_time plus that timing before moving
            // to NICE_SHOT_FLYING.
            if (niceshot_state == 2)
            {
                niceshot_state = 3;
                ball.SendMessage(eBallMessage.Transit_ReadyToShot);
                this.CameraManager.SendMessage(eCameraMessage.Transit_PerfectShot);

                character.animation.Stop();
                character.PlayAnimation(hit_anim, false);
                hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - 0.165f);

                int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
                if (used_skill_idx > 0)
                {
                    EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);
                }
            }
            else if (niceshot_state == 3)
            {
                if (time >= total_slow_time + hit_timing)
                {
                    SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);
                    SetState(InGameState.NICE_SHOT_FLYING);
                }
            }
        }
        else if (time >= slow_time2)
        {
            if (niceshot_state == 1)
            {
                niceshot_state = 2;
                ball.SendMessage(eBallMessage.Transit_ReadyToShot);
                this.CameraManager.SendMessage(eCameraMessage.Transit_PerfectShot);

                // hit_timing is halved, and the clip starts 0.4 s past that half. For example, a
                // full hit timing of 1.0 gives hit_timing 0.5 and a start offset of 0.9.
                hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code) / 2.0f;
                character.PlayAnimationWithOffset(hit_anim, hit_timing + offset);

                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - offset - 0.165f);
            }
            else if (time >= slow_time2 + hit_timing / 2.0f - offset)
            {
                // The ball state check makes the fake-fly message go out once per window. With
                // hit_timing 0.5 the bound is 1.6 + 0.25 - 0.4 = 1.45 s, already behind
                // slow_time2, so it holds on the next frame of this window.
                if (ball.GetState() != eBallState.Fake_Fly)
                    ball.SendMessage(eBallMessage.Transit_Fake_Fly);
            }
        }

        else if (time >= slow_time1)
        {
            // The first slow-motion replay has the same steps as the slow_time2 window, one step
            // earlier in niceshot_state.
            if (niceshot_state == 0)
            {
                niceshot_state = 1;
                ball.SendMessage(eBallMessage.Transit_ReadyToShot);
                this.CameraManager.SendMessage(eCameraMessage.Transit_PerfectShot);

                hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code) / 2.0f;
                character.PlayAnimationWithOffset(hit_anim, hit_timing + offset);

                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - offset - 0.165f);
            }
            else if (time >= slow_time1 + hit_timing / 2.0f - offset)
            {
                if (ball.GetState() != eBallState.Fake_Fly)
                    ball.SendMessage(eBallMessage.Transit_Fake_Fly);
            }
        }

        else if (this.GetElapsedTimeInState() >= hit_timing)
        {
            // Before the first slow window, fake flight begins once the hit moment from
            // OnEnter_PERFECT_SHOT has passed.
            if (ball.GetState() != eBallState.Fake_Fly)
                ball.SendMessage(eBallMessage.Transit_Fake_Fly);
        }
    }

    void OnExit_PERFECT_SHOT()
    {

    }
    #endregion

    //------------------------------------------------------------------------
    #region FLYING
    void OnEnter_FLYING()
    {
        // Starts the real flight by switching the UI and ball to flying, starting the ball shot,
        // moving the camera and resuming object animations.
        this.InGameUI.OnMsg_Flying(isDoCheatEnable);
        this.InGameUI.OnMsg_ShowShotText(eShotType.MAX);
        ball.SendMessage(eBallMessage.Transit_Fly);
        ball.ShotStart();
        this.CameraManager.SendMessage(eCameraMessage.Transit_StartShot);
        Ground.PlayAllObjectAnimation();
    }

    void OnUpdate_FLYING()
    {
        // 치면 바로 정지 판정을 내리면 오류가 있은 가능성이 있기 때문에 0.5 초 후에 판정을 한다
        if (this.GetElapsedTimeInState() > 0.5f)
        {
            // The ball counts as finished when its rigidbody sleeps or is kinematic, but never
            // while the robot hand flag is set.
            if (ball.rigidbody.IsSleeping() || ball.rigidbody.isKinematic)
            {
                if (ball.isRobotHandWarking == false)
                {
                    this.SetState(InGameState.FLYING_END);
                }
            }
        }
    }

    void OnExit_FLYING()
    {
        // Chooses which loop to stop with the same perfect-then-nice priority used to start it in
        // OnUpdate_BEFORE_FLYING.
        if (is_perfect_shot)
        {
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_PERFECT);
        }
        else if (NSUtils.IsNiceShotTiming(timing_value))
        {
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_NICE);
        }
        else
        {
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_NORMAL);
        }
    }
    #endregion

    // NICE_SHOT_FLYING
    #region NICE_SHOT_FLYING

    void OnEnter_NICE_SHOT_FLYING()
    {
        // Runs a fake flight first. At 2.9 s the ball is reset to ready, at 3.0 s the real flight
        // starts, and from 3.5 s rest is checked. Each step runs once because
        // niceshot_flying_state advances.
        this.InGameUI.OnMsg_Flying(true);
        this.InGameUI.OnMsg_ShowShotText(eShotType.MAX);
        ball.SendMessage(eBallMessage.Transit_Fake_Fly);
        this.CameraManager.SendMessage(eCameraMessage.Transit_StartShot);

        niceshot_flying_state = 0;
    }

    void OnUpdate_NICE_SHOT_FLYING()
    {
        if (niceshot_flying_state == 0 && this.GetElapsedTimeInState() > 2.90f)
        {
            ball.SendMessage(eBallMessage.Transit_ReadyToShot);
            Ground.PlayAllObjectAnimation();
            niceshot_flying_state = 1;
        }
        else if (niceshot_flying_state == 1 && this.GetElapsedTimeInState() > 3.00f)
        {
            // The UI flag switches from forced true to isDoCheatEnable once the real flight
            // begins.
            this.InGameUI.OnMsg_Flying(isDoCheatEnable);
            ball.SendMessage(eBallMessage.Transit_Fly);

            niceshot_flying_state = 2;
        }
        else if (niceshot_flying_state == 2 && this.GetElapsedTimeInState() > 3.50f)
        {
            // 치면 바로 정지 판정을 내리면 오류가 있은 가능성이 있기 때문에 0.5 초 후에 판정을 한다
            if (ball.rigidbody.IsSleeping() || ball.rigidbody.isKinematic)
            {
                if (ball.isRobotHandWarking == false && this.GetElapsedTimeInState() > 0.0f)
                {
                    this.SetState(InGameState.FLYING_END);
                }
            }
        }
    }

    void OnExit_NICE_SHOT_FLYING()
    {
        SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_NICE);
    }
    #endregion
    //------------------------------------------------------------------------


    #region FLYING_END
    // FLYING_END
    void OnEnter_FLYING_END()
    {
        // STILL_MOVING remains the result when the ground tag matches none of the checks below.
        eShotResultType shot_result = eShotResultType.STILL_MOVING;

        if (ball.isHoleIn)
        {
            // A hole-in sinks the ball 0.3 units below the cup position. No hole-in sound is
            // played on this branch.
            ball.transform.position = Ground.HOLECUP_POSITION - new Vector3(0f, 0.3f, 0f);
            shot_result = eShotResultType.HOLE_IN;
        }
        else
        {
            string ground = ball.GetGroundTag();

            // A ball within 0.3 units of the cup and lower than it counts as a hole-in whatever
            // its tag. For example, a ball 0.2 away and below the cup scores HOLE_IN even on a
            // Fairway tag.
            if ((Ball.GetBallPos() - Ground.HOLECUP_POSITION).magnitude < 0.3f
                && Ground.HOLECUP_POSITION.y > Ball.GetBallPos().y)
            {
                // GROUND가 Hit되지 않았더라도 홀에 충분히 근접하고 넘어갔다면 강제로 홀 인 시키는 조치 (치팅/스킬의 영향으로 중력의 중심이 많이 움직이는 경우 버그 발생)
                ball.transform.position = Ground.HOLECUP_POSITION - new Vector3(0f, 0.3f, 0f);
                shot_result = eShotResultType.HOLE_IN;
            }
            else if (ground == "HoleCup")
            {
                shot_result = eShotResultType.HOLE_IN;
            }
            else if (ground == "Fairway")
            {
                shot_result = eShotResultType.FAIRWAY;
            }
            else if (ground == "Rough")
            {
                shot_result = eShotResultType.ROUGH;
            }
            else if (ground == "OB")
            {
                shot_result = eShotResultType.OB;
            }
            else if (ground == "Green")
            {
                shot_result = eShotResultType.GREEN;
            }
            else if (ground == "Bunker")
            {
                shot_result = eShotResultType.BUNKER;
            }
            else if (ground == "WaterHazard")
            {
                shot_result = eShotResultType.WATER_HAZARD;
            }

            // Only the tag-based branch plays the hole-in sound, including the proximity case.
            if (shot_result == eShotResultType.HOLE_IN)
            {
                SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0.0f);
            }
        }

        GameManager.shot_result = shot_result;

        // The result is stored both in the static shot_result and in ShotInfo as a byte.
        ShotInfo.shot_result = (byte)shot_result;
        // Only bunker, fairway, green and rough update ShotLandType. OB, water hazard, hole-in and
        // still-moving keep the previous land type.
        switch(shot_result)
        {
            case eShotResultType.BUNKER:
                instance.ShotLandType = eShotLandType.BUNKER;
                break;
            case eShotResultType.FAIRWAY:
                instance.ShotLandType = eShotLandType.FAIRWAY;
                break;
            case eShotResultType.GREEN:
                instance.ShotLandType = eShotLandType.GREEN;
                break;
            case eShotResultType.ROUGH:
                instance.ShotLandType = eShotLandType.ROUGH;
                break;
        }

        ball.SendMessage(eBallMessage.Transit_Stop);
        // The effects are optional and are deactivated only when present.
        if (blackholeRingEF != null)
            blackholeRingEF.Deactivate();

        if (backspinLineEF != null)
            backspinLineEF.Deactivate();

        // 먹은 모든 것들을 탐색한다.
		Flying_ItemManager.CheckTargetPoint_All();

        // Collected items are gathered before the send so the eat list is complete. The cheat flag
        // is consumed once, so the next shot starts with it off.
        SendPK_CS_SHOT_RESULT(Ball.GetBallPos(), shot_result, Flying_ItemManager.GetEatList(), isDoCheatEnable);

        if (isDoCheatEnable)
            isDoCheatEnable = false;
    }

    void SendPK_CS_SHOT_RESULT(Vector3 ball_stop_pos, eShotResultType shot_result, List<byte> eat_list, bool use_cheat = false)
    {
        // Once a result has ended the hole, later calls send nothing until shot_result_packet is
        // replaced. Otherwise the previous result and PacketResult[4] are cleared so the reply
        // handlers can set them fresh.
        if (shot_result_packet != null && shot_result_packet.is_hole_ended == 1)
        {
            return;
        }

        MissionDataCenter.UpdateMaxDistance();
        shot_result_packet = null;
        PacketResult[4] = 0;

        GARVEDEX.CS_ShotResult packet = new GARVEDEX.CS_ShotResult();

        packet.ball_stop_pos.x = ball_stop_pos.x;
        packet.ball_stop_pos.y = ball_stop_pos.y;
        packet.ball_stop_pos.z = ball_stop_pos.z;
        packet.holecup_pos.x = Ground.HOLECUP_POSITION.x;
        packet.holecup_pos.y = Ground.HOLECUP_POSITION.y;
        packet.holecup_pos.z = Ground.HOLECUP_POSITION.z;
        packet.shot_result = (byte)shot_result;
        packet.use_cheat = use_cheat;

        CommonDataCenter.m_LastShotInfo.last_shot_result = (byte)shot_result;
        // For OB and water hazard only last_shot_result changes, and the stored last position is
        // left as it was.
        if (shot_result != eShotResultType.OB && shot_result != eShotResultType.WATER_HAZARD)
        {
            CommonDataCenter.m_LastShotInfo.Set(ball_stop_pos.x, ball_stop_pos.y, ball_stop_pos.z);
        }

        // The packet gets its own list, so clearing the item manager's eat list further down
        // cannot change what is sent.
        List<byte> obtain_object_list = new List<byte>();

        for (int i = 0; i < eat_list.Count; i++)
        {
            obtain_object_list.Add(eat_list[i]);
        }

        packet.obtained_object_list = obtain_object_list;

        // shot_type is 3 for perfect, 2 for nice and 1 otherwise. Perfect wins when both gauge
        // flags are set.
        if (InGameUI.ShotGauge.isPerfectShot)
        {
            packet.shot_type = 3;
        }
        else if (InGameUI.ShotGauge.isNiceShot)
        {
            packet.shot_type = 2;
        }
        else
        {
            packet.shot_type = 1;
        }

        CommonDataCenter.m_progressGameInfo.cs_shot_type.Set(packet.shot_type);

        // The actual send and reply handling are delegated to m_Processor.
        m_Processor.SendPK_CS_SHOT_RESULT_SUB(packet);

        Flying_ItemManager.ClearEatList();

        // In versus mode the end data goes into the last queue entry, the one added when the shot
        // was sent. If the queue is empty, a new entry with only end data is added instead.
        if (isVsMode)
        {
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                PVPUserInfoUI_Item pvp_user = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                if (!pvp_user.self)
                    continue;

                int last_shot_notify = pvp_user.shotResultNotifyQueue.Count - 1;

                eShotResultType ground_type = shot_result;

                if (last_shot_notify == -1)
                {
                    SC_UserShotResultNotify notify = new SC_UserShotResultNotify();
                    notify.epos = TypeCast.Cast(ball_stop_pos);
                    notify.shottype = (Shared.eShotType)packet.shot_type;
                    notify.ground = ground_type;
                    pvp_user.shotResultNotifyQueue.Add(notify);
                }
                else
                {
                    int shot_cnt = 0;
                    // shotcnt is cumulative. It takes the previous entry's count and adds 2 for OB
                    // or water hazard, 1 otherwise. For example, a previous count of 3 followed by
                    // an OB gives 5. The first entry starts from 0.
                    if (last_shot_notify > 0)
                    {
                        shot_cnt = pvp_user.shotResultNotifyQueue[last_shot_notify - 1].shotcnt;
                    }

                    shot_cnt += (ground_type == eShotResultType.OB || ground_type == eShotResultType.WATER_HAZARD) ? 2 : 1;

                    pvp_user.shotResultNotifyQueue[last_shot_notify].shotcnt = shot_cnt;
                    pvp_user.shotResultNotifyQueue[last_shot_notify].holenum = CommonDataCenter.Provider.CurrentHoleOrder;
                    pvp_user.shotResultNotifyQueue[last_shot_notify].epos = TypeCast.Cast(ball_stop_pos);
                    pvp_user.shotResultNotifyQueue[last_shot_notify].shottype = (Shared.eShotType)packet.shot_type;
                    pvp_user.shotResultNotifyQueue[last_shot_notify].ground = ground_type;
                }
            }
        }
    }

    /// <summary>
    /// Sends one packet describing a whole shot from start position and ground to stop position and
    /// ground. It is sent without waiting for a reply. shot_type is 3 when cheat_is_perfect is set
    /// and 2 otherwise, and the flag is cleared after sending.
    /// </summary>
    void SendPK_CS_CheatData(Vector3 end_pos)
    {
        GARVEDEX.CS_StackWholeShot packet = new GARVEDEX.CS_StackWholeShot();

        packet.start_pos = new float3(shot_start_pos.x, shot_start_pos.y, shot_start_pos.z);
        packet.start_shot_ground = (byte)shot_land_type;
        packet.shot_club_number = (byte)selected_club_kind_detail;
        packet.skill_item_index = ShotInfo.shot_init.used_skill_idx;
        packet.ball_index = CommonDataCenter.GetCharacterDetail().ball_instance.item_index;
        packet.club_index = CommonDataCenter.GetCharacterDetail().base_club_instance.item_index;
        packet.is_autoputt = (byte)(isRunAutoPutting == true ? 1 : 0);

        packet.buff_item_index = ShotInfo.shot_init.used_buff_idx;

        packet.shot_type = cheat_is_perfect == true ? (byte)3 : (byte)2;
        packet.stop_shot_ground = (byte)Ball.GetGroundTagEnum_Static();
        packet.stop_pos = new float3(end_pos.x, end_pos.y, end_pos.z);

        string jsonString = JsonMapper.ToPacketJson<GARVEDEX.CS_StackWholeShot>(
            packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

        PacketManager.Instance.SendMsgAsync(GameServerInfo.ServerAddress + "/GAME/StackWholeShot.aspx", jsonString);

        cheat_is_perfect = false;
    }

    #endregion

    /// <summary>
    /// Stores the result packet and signals through PacketResult[4]: 1 when the hole continues and
    /// 2 when it has ended.
    /// </summary>
    void ProcessTutorialResult(GARVEDEX.SC_ShotResult packet)
    {
        GameManager.shot_result_packet = packet;

        if (packet.is_hole_ended == 0)
        {
            PacketResult[4] = 1;
        }
        else
        {
            PacketResult[4] = 2;
        }   
    }

    /// <summary>
    /// Static entry point for results arriving outside the instance. It does nothing when either
    /// the packet or the instance is null.
    /// </summary>
    public static void ProcessShotResult_Static(GARVEDEX.SC_ShotResult packet)
    {
        if (packet != null && instance != null)
        {
            GameManager.shot_result_packet = packet;
            instance.ProcessShotResult(packet);
        }
    }
}
