/*
 * Runs the AI-match golf state machine from the final putt step through rolling, landing
 * classification, shot and hole feedback, the scoreboard and scene exit. The overridden OnEnter,
 * OnUpdate and OnExit look up per-state handlers in dictionaries, and each handler moves on by
 * calling SetState. The usual path is PUTT_STEP_3, BEFORE_PUTT_ROLLING, PUTT_ROLLING,
 * PUTT_ROLLING_END and SHOT_RESULT, then either HOLE_RESULT and SCOREBOARD, or GAME_SETTING for
 * the next AI user. Server replies arrive in PacketResult slots, which update handlers poll until
 * they leave WAIT. The stroke count in CommonDataCenter.m_AIUserInfoList[aiUserOrder].count[0] and
 * the shared shot_result field carry the outcome from one state to the next.
 */
using UnityEngine;
using Shared;
using System;
using System.Net.Sockets;
using System.Xml.Serialization;

using static FaceMaker;




public partial class GameManager_AI : StateMachine<InGameState, InGameMessage>
{
    #region PUTT_STEP_3

    /// <summary>
    /// Enters the final putt step. Outside MANUAL mode it does nothing unless auto-putting is
    /// running. On the first pass it replays the stored shot locally. On later passes it sends a
    /// new CS_DO_SHOT built from the gauge.
    /// </summary>
    private void OnEnter_PUTT_STEP_3()
    {
        // OnEnter has just set bounceThreshold to 2.0, so this lowers it again; slower contacts
        // then still bounce instead of coming to rest.
        Physics.bounceThreshold = 0.1f;

        if (AutoGameManager.Instance.GetAutoGameType() != eAutoGameType.MANUAL &&
            isRunAutoPutting == false)
            return;

        // m_shot_progressed decides which path runs: while it is false the stored progress shot is
        // applied, and after that every entry sends a fresh shot.
        if (!CommonDataCenter.m_shot_progressed)
        {
            ShotProgress shotInfo = new ShotProgress();
            // The secure stored progress info is converted before the packet is built; shotInfo
            // holds the converted result, so the packet fields come from the stored shot.
            shotInfo = ShotProgress_Secure.SecureToOrigin(CommonDataCenter.m_progressGameInfo);
            // Builds a server-style SC_DoShot packet marked ERR_SUCCEED from the stored fields and
            // passes it straight to ProcessDoShot, so this branch sends no CS_DO_SHOT request.
            GARVEDEX.SC_DoShot packet = new GARVEDEX.SC_DoShot();

            packet.error_info.error_code = eErrorCode.ERR_SUCCEED;
            packet.shot_angle = shotInfo.shot_angle;
            packet.power_gauge_amount = shotInfo.power_gauge_amount;
            packet.timing_value = shotInfo.timing_value;
            packet.hit_value = shotInfo.hit_value;
            packet.decided_shot_distance = shotInfo.decided_shot_distance;
            packet.is_perfect_shot = shotInfo.is_perfect_shot;
            packet.shot_club_number = shotInfo.shot_club_number;
            packet.landing_area_value = shotInfo.landing_area_value;

            ProcessDoShot(packet);
            // Set only after ProcessDoShot returns, so the stored shot is applied exactly once and
            // the next entry takes the send path.
            CommonDataCenter.m_shot_progressed = true;
            return;
        }

        //회전 받아오는 부분
        float _gaugeValue = shot_max_distance * InGameUI.ShotGauge.gaugeValue;
        float _spinRate = 0.0f;
        // 12 is the largest spin in degrees; multiplying by 0.017453292 (pi/180) converts it to
        // radians.
        int _initialMaxPower = 12;
        float _timingValue = InGameUI.ShotGauge.timingValue;

        // Spin applies only when the timing falls outside [-1, 1]; the value is then pulled one
        // unit toward zero. For example, 1.5 becomes 0.5, giving 12 * 0.5 * 0.017453292 ≈ 0.105
        // rad, and -1.25 becomes -0.25, giving ≈ -0.052. Exactly ±1 or anything inside the range
        // gives no spin.
        if (_timingValue < -1 || _timingValue > 1)
        {
            if (_timingValue < 0) _timingValue += 1;
            else if (_timingValue > 0) _timingValue -= 1;

            _spinRate = _initialMaxPower * _timingValue * 0.017453292f;
        }
        else
        {
            _spinRate = 0.0f;
        }
        // Sends the raw gauge and the unadjusted timing together with the derived spin and
        // distance; the ground type under the ball and the club are sent as bytes.
        SendPK_CS_DO_SHOT((byte)Ball_AI.RayCastGroundTagEnum_Static(),
                   current_angle,
                   InGameUI.ShotGauge.gaugeValue,
                   InGameUI.ShotGauge.timingValue,
                   _spinRate,
                   _gaugeValue,
                   false,
                   (byte)selected_club_kind_detail,
                   0.0f);
    }

    /// <summary>
    /// Polls the DO_SHOT reply slot. SUCCESS starts the putt animation state, and any other result
    /// leaves the state unchanged. In both cases the slot is reset to WAIT, so each reply is
    /// handled only once.
    /// </summary>
    private void OnUpdate_PUTT_STEP_3()
    {
        Physics.bounceThreshold = 0.1f;

        if (PacketResult[(int)eInGameProcessType.DO_SHOT] != (int)eInGameProcessResult.WAIT)
        {
            int shotConfirmResult = PacketResult[(int)eInGameProcessType.DO_SHOT];
            switch (shotConfirmResult)
            {
                // 정상
                case (int)eInGameProcessResult.SUCCESS:
                    SetState(InGameState.BEFORE_PUTT_ROLLING);
                    break;
                // 에러 핸들링
                default:
                    break;
            }
            PacketResult[(int)eInGameProcessType.DO_SHOT] = (int)eInGameProcessResult.WAIT;
        }
    }

    /// <summary>
    /// Hides the putting predictor if it is visible or the guide flag is still set, so neither
    /// carries over into the swing.
    /// </summary>
    private void OnExit_PUTT_STEP_3()
    {
        if (PuttingBallPredictor.gameObject.activeSelf || isPuttingGuide == true)
        {
            PuttingBallPredictor.Deactivate();
            isPuttingGuide = false;
        }
    }
    #endregion PUTT_STEP_3

    #region BEFORE_PUTT_ROLLING

    /// <summary>
    /// Readies the ball for the stroke: the collider becomes solid, the rigidbody rests, and the
    /// guides and cup effect are hidden. It then starts the putt animation and records hit_timing,
    /// the moment the club meets the ball.
    /// </summary>
    void OnEnter_BEFORE_PUTT_ROLLING()
    {
        Physics.bounceThreshold = 0.1f;

        RepositionClub(null);
        ball.collider.isTrigger = false;
        ball.rigidbody.Sleep();
        character.SetTransparency(1);
        PuttingGrid.gameObject.SetActive(false);
        PuttingBallPredictor.Deactivate();
        isPuttingGuide = false;
        HoleCupEffect_AI.Deactivate();

        // hit_timing comes from the chosen animation and character, and OnUpdate waits for it
        // before rolling starts, so the ball leaves on the animation's hit frame.
        hit_anim = DecideShotAnim(0);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
        character.PlayAnimation(hit_anim);
        EffectGenerator.GenerateEffectByAnimation_AI(hit_anim, mainChar.transform.position, mainChar.transform.eulerAngles);
        // The putt sound is delayed by the same hit_timing so it lines up with the contact.
        SoundManager.PlayEffectSound(eEffectSound.SHOT_PUTTING, hit_timing);
    }

    void OnUpdate_BEFORE_PUTT_ROLLING()
    {
        // The rolling state begins only once the time spent in this state reaches the hit moment
        // of the animation.
        if (GetElapsedTimeInState() >= hit_timing)
        {
            SetState(InGameState.PUTT_ROLLING);
        }
    }

    void OnExit_BEFORE_PUTT_ROLLING()
    {
    }
    #endregion BEFOER_PUTT_ROLLING

    #region PUTT_ROLLING
    /// <summary>
    /// Tells the UI, the ball and the camera that the putt is now rolling; the ball and the camera
    /// each get their own transit message.
    /// </summary>
    void OnEnter_PUTT_ROLLING()
    {
        Physics.bounceThreshold = 0.1f;

        InGameUI.OnMsg_PuttRolling();
        InGameUI.OnMsg_ShowShotText(eShotType.MAX);
        ball.SendMessage(eBallMessage.Transit_Put_Rolling);
        CameraManager_AI.SendMessage(eCameraMessage.Transit_Put_Rolling);
    }

    void OnUpdate_PUTT_ROLLING()
    {

        // The 2D ball-to-cup distance is doubled, so the thresholds below of 2.0 and 0.7 match
        // real distances of 1.0 and 0.35.
        float distance = NSUtils.GetDistance2D(ball.transform.position, Ground.HOLECUP_POSITION) * 2.0f;

        // Slow motion is used only when testSlowMo is on and the putt is not an auto putt.
        if (testSlowMo && instance.isRunAutoPutting == false)
        {
            // Starts slow motion at 0.3 time scale the first time the ball comes within range.
            // Both flags are set, and startSlowMo stays true for the rest of the roll, so slow
            // motion cannot start a second time during this putt.
            if (startSlowMo == false && isSlowMo == false && distance < 2.0f)
            {
                float timeLimit = 0.3f;
                isSlowMo = true;
                startSlowMo = true;
                Time.timeScale = timeLimit;
                InGameUI.ShowSlowMotionLabel.gameObject.SetActive(false);
            }
            else if (startSlowMo && isSlowMo)
            {
                // Ends slow motion once the ball stops getting closer (the distance did not shrink
                // since last frame) or comes very near the cup.
                if (saveDistance <= distance || distance < 0.7f)
                {
                    float timeLimit = 1.0f;

                    Time.timeScale = timeLimit;
                    isSlowMo = false;
                    InGameUI.ShowSlowMotionLabel.gameObject.SetActive(false);
                }
            }
            // Saved every frame so the next frame can tell whether the ball is still approaching.
            saveDistance = distance;
        }
        // The ball counts as stopped only after half a second in this state, which keeps the
        // rigidbody that was put to sleep before the stroke from ending the roll at once.
        if( GetElapsedTimeInState() > 0.5f)
        {
            // The roll ends when the ball sleeps, when it has been made kinematic, or when it is
            // flagged as holed.
            if(ball.rigidbody.IsSleeping() || ball.rigidbody.isKinematic || ball.isHoleIn)
            {
                SetState(InGameState.PUTT_ROLLING_END);
            }
        }
    }

    /// <summary>
    /// Always restores normal time and clears both slow-motion flags, whichever way the state is
    /// left.
    /// </summary>
    void OnExit_PUTT_ROLLING()
    {
        isSlowMo = false;
        startSlowMo = false;

        //슬로우모션 초기화시기 세팅
        Time.timeScale = 1.0F;
        InGameUI.ShowSlowMotionLabel.gameObject.SetActive(false);

        // score is strokes minus par; for example, shot 3 on a par 4 gives -1. An under-par ball
        // on the green restarts the theme music and fades out the birdie-chance loop.
        int score = shot_number - mapinfo_par;
        if (score < 0 && is_in_green)
        {
            SoundManager.StartBGM(m_ThemeSound);
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP);

        }
    }

    #endregion

    #region PUTT_ROLLING_END
    /// <summary>
    /// Classifies where the ball stopped, adds the stroke (plus a penalty stroke where due), plays
    /// a matching reaction and sends the result with the eaten items.
    /// </summary>
    void OnEnter_PUTT_ROLLING_END()
    {
        Physics.bounceThreshold = 0.1f;

        // STILL_MOVING remains the result if no hole-in test passes and the ground tag matches
        // none of the listed strings.
        Shared.eShotResultType shot_result = eShotResultType.STILL_MOVING;
        // CheckHolein runs first so that isHoleIn is up to date when it is read.
        ball.CheckHolein();

        InGameUI.OnMsg_PuttRollingEnd();

        if (ball.isHoleIn == true)
        {
            // Drops the ball 0.3 below the cup position and makes it kinematic, so physics cannot
            // move it out again.
            ball.transform.position = Ground.HOLECUP_POSITION - new Vector3(0, 0.3f, 0);
            ball.rigidbody.isKinematic = true;
            shot_result = eShotResultType.HOLE_IN;
        }
        else
        {
            String TempGroundTag = ball.GetGroundTag();
            // Because && binds tighter than ||, this reads as within 0.1 of the cup, or within 0.3
            // and lower than the cup. For example, a ball 0.25 away and 0.05 below the cup counts
            // as holed, while the same ball above the cup does not.
            if (Vector3.Magnitude(Ball_AI.GetBallPos() - Ground.HOLECUP_POSITION) < 0.1f || Vector3.Magnitude(Ball_AI.GetBallPos() - Ground.HOLECUP_POSITION) < 0.3f && Ground.HOLECUP_POSITION.y > Ball_AI.GetBallPos().y)
            {
                ball.transform.position = Ground.HOLECUP_POSITION - new Vector3(0, 0.3f, 0);
                ball.rigidbody.isKinematic = true;
                shot_result = eShotResultType.HOLE_IN;
            }
            else if (TempGroundTag == "HoleCup")
            {
                shot_result = eShotResultType.HOLE_IN;
            }

            else if (TempGroundTag == "Fairway")
            {
                shot_result = eShotResultType.FAIRWAY;
            }
            else if (TempGroundTag == "Rough")
            {
                shot_result = eShotResultType.ROUGH;
            }
            else if (TempGroundTag == "OB")
            {
                shot_result = eShotResultType.OB;
            }
            else if (TempGroundTag == "Green")
            {
                shot_result = eShotResultType.GREEN;
            }
            else if (TempGroundTag == "Bunker")
            {
                shot_result = eShotResultType.BUNKER;
            }
            else if (TempGroundTag == "WaterHazard")
            {
                shot_result = eShotResultType.WATER_HAZARD;
            }
        }

        // count[0] is the AI user's stroke total: one per shot, plus one penalty for OB or water.
        // For example, 2 becomes 3, or 4 after an OB.
        CommonDataCenter.m_AIUserInfoList[aiUserOrder].count[0]++;
        if (shot_result == eShotResultType.OB || shot_result == eShotResultType.WATER_HAZARD)
            CommonDataCenter.m_AIUserInfoList[aiUserOrder].count[0]++;

        // This score uses shot_number, while SHOT_RESULT works from count[0]. Hole-ins under par,
        // at par and over par each get their own voice and animation.
        int score = shot_number - mapinfo_par;
        if (shot_result == eShotResultType.HOLE_IN && score < 0)
        {
            SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0f);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.HOLE_IN_BIRDIE, 0f);
            character.CrossFadeAnimation(eAnimation.SHOT_HOLE_IN);
        }
        else if (shot_result == eShotResultType.HOLE_IN && score == 0)
        {
            SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0f);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.HOLE_IN_PAR, 0f);
            character.CrossFadeAnimation(eAnimation.SHOT_HOLE_IN);
        }
        else if (shot_result == eShotResultType.HOLE_IN && score > 0)
        {
            SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0f);
            character.CrossFadeAnimation(eAnimation.SHOT_HOLE_IN_BAD);
        }
        else
        {
            // Random.Range with int bounds excludes the upper bound, so 0, 1 and 2 each pick one
            // of the three miss animations with equal chance.
            int ran = UnityEngine.Random.Range(0, 3);
            if (ran == 0)
            {
                character.CrossFadeAnimation(eAnimation.SHOT_MISS_1);
            }
            else if (ran == 1)
            {
                character.CrossFadeAnimation(eAnimation.SHOT_MISS_2);
            }
            else
            {
                character.CrossFadeAnimation(eAnimation.SHOT_MISS_3);
            }
        }
        // Stored in the shared field that SHOT_RESULT reads, and as a byte in ShotInfo.
        GameManager_AI.shot_result = shot_result;
        ShotInfo.shot_result = (byte)shot_result;

        // Target points are checked before GetEatList is read, so the items collected on this shot
        // go out with the result.
        Flying_ItemManager.CheckTargetPoint_All();
        SendPK_CS_SHOT_RESULT(Ball_AI.GetBallPos(), shot_result, Flying_ItemManager.GetEatList(), false);
    }

    /// <summary>
    /// Waits for the SHOT_RESULT reply. SUCCESS or HOLE_IN_RECV moves on. The slot is not reset
    /// here because OnUpdate_SHOT_RESULT checks it again for HOLE_IN_RECV.
    /// </summary>
    void OnUpdate_PUTT_ROLLING_END()
    {
        if (PacketResult[(int)eInGameProcessType.SHOT_RESULT] != (int)eInGameProcessResult.WAIT)
        {
            int shotResultResult = PacketResult[(int)eInGameProcessType.SHOT_RESULT];

            switch (shotResultResult)
            {
                // 정상
                case (int)eInGameProcessResult.SUCCESS:
                case (int)eInGameProcessResult.HOLE_IN_RECV:
                    SetState(InGameState.SHOT_RESULT);
                    break;
                // 에러 핸들링
                default:
                    break;

            }
        }
    }

    /// <summary>
    /// Each trail effect is deactivated only if it exists.
    /// </summary>
    void OnExit_PUTT_ROLLING_END()
    {
        if (digdugLineEF != null)
            digdugLineEF.Deactivate();
        if (blackholeRingEF != null)
            blackholeRingEF.Deactivate();
        if (backspinLineEF != null)
            backspinLineEF.Deactivate();
    }
    #endregion PUYY_ROLLING_END

    #region SHOT_RESULT

    /// <summary>
    /// Shows the result of the shot. A hole-in gets a camera move, a crowd sound and a cup effect
    /// graded by score, plus chat icons in PVP; any other landing shows the shot-result UI. Both
    /// cases then play the voice line for the landing type.
    /// </summary>
    void OnEnter_SHOT_RESULT()
    {
        // Cleared on every entry so the hole result panel is shown once per visit in OnUpdate.
        isSeeHoleInResult = false;

        PuttingGrid.gameObject.SetActive(false);

        // Here the score comes from count[0], which includes penalty strokes; for example, count 2
        // on a par 4 gives -2.
        int score = CommonDataCenter.m_AIUserInfoList[aiUserOrder].count[0] - mapinfo_par;

        InGameUI.HoleResult.Init();

        if (shot_result == eShotResultType.HOLE_IN)
        {
            CameraManager_AI.SendMessage(eCameraMessage.Transit_Hole_In);

            // A one-stroke hole is tested first, so an ace on a par 3 (score -2) gets the cheer
            // and the hole-in-one effect rather than the eagle ones. Scores above par match none
            // of these branches and get no crowd sound or cup effect.
            if (CommonDataCenter.m_AIUserInfoList[aiUserOrder].count[0] == 1)
            {
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE_CHEER, 0.2f);
            }
            else if (score <= -2)
            {
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE_CHEER, 0.2f);
            }
            else if (score <= 0)
            {
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE, 0.2f);
            }


            if (CommonDataCenter.m_AIUserInfoList[aiUserOrder].count[0] == 1)
            {
                HoleCupEffect_AI.HoleInActivate(0);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_BATTER_THAN_BIRDIE, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_ONE, Ground.HOLECUP_POSITION, Vector3.zero);
            }
            else if (score <= -3)
            {
                HoleCupEffect_AI.HoleInActivate(1);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_BATTER_THAN_BIRDIE, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_ALBATROSS, Ground.HOLECUP_POSITION, Vector3.zero);
            }
            else if (score <= -2)
            {
                HoleCupEffect_AI.HoleInActivate(1);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_BATTER_THAN_BIRDIE, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_EAGLE, Ground.HOLECUP_POSITION, Vector3.zero);
            }
            else if (score <= -1)
            {
                HoleCupEffect_AI.HoleInActivate(1);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_BATTER_THAN_BIRDIE, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_BIRDIE, Ground.HOLECUP_POSITION, Vector3.zero);
            }
            else if (score <= 0)
            {
                HoleCupEffect_AI.HoleInActivate(2);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_PAR, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_PAR, Ground.HOLECUP_POSITION, Vector3.zero);
            }

            // In PVP the ace check uses m_PVPModeData.m_ShotCount rather than count[0], and the
            // other icons match exact scores of -3, -2 and -1 only.
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
            {
                if (CommonDataCenter.m_PVPModeData.m_ShotCount == 1)
                    SendCS_SendChat("play_icon04" + "\t");
                else if (score == -3)
                    SendCS_SendChat("play_icon05" + "\t");
                else if (score == -2)
                    SendCS_SendChat("play_icon06" + "\t");
                else if (score ==-1)
                    SendCS_SendChat("play_icon07" + "\t");
            }

            InGameUI.OnMsg_HoleResult();

        }
        else
        {
            InGameUI.OnMsg_ShotResult(shot_result);
        }

        // HOLE_IN and STILL_MOVING have no case here, so they get no landing voice.
        switch (shot_result)
        {
            case eShotResultType.OB:
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_OB, 1f);
                if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
                    SendCS_SendChat("play_icon09" + "\t");
                break;
            case eShotResultType.BUNKER:
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_BUNKER, 1f);
                break;
            case eShotResultType.WATER_HAZARD:
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_SIGH, 0.2f);
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_WATERHAZARD, 1f);
                break;
            case eShotResultType.FAIRWAY:
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE_LITTLE, 0f);
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_FAIRWAY, 1f);
                break;
            case eShotResultType.ROUGH:
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_SIGH_LITTLE, 0f);
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_ROUGH, 1f);
                break;
            case eShotResultType.GREEN:
                // On the green, applause plays only when isGallerySoundEnable is false; when it is
                // true, the flag is cleared instead and the applause is skipped this time.
                if (BallManager_AI.cur_ball.isGallerySoundEnable == false)
                    SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE_LITTLE, 0f);
                else
                    BallManager_AI.cur_ball.isGallerySoundEnable = false;
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_GREEN, 1f);
                break;
        }
    }

    /// <summary>
    /// A hole-in, whether found locally or reported by the server through HOLE_IN_RECV, shows the
    /// hole result once after 0.5 s and moves to HOLE_RESULT after 3 s. Any other landing passes
    /// the turn to the next AI user after 2 s.
    /// </summary>
    void OnUpdate_SHOT_RESULT()
    {
        if (shot_result == eShotResultType.HOLE_IN || PacketResult[(int)eInGameProcessType.SHOT_RESULT] == (int)eInGameProcessResult.HOLE_IN_RECV)
        {
            float time = 3f;
            if (!isSeeHoleInResult)
            {
                if (GetElapsedTimeInState() > 0.5f)
                {
                    isSeeHoleInResult = true;

                    eHoleResultType holeResult = eHoleResultType.GIVE_UP;
                    // The stroke count is cast to byte for CalcHoleResult.
                    holeResult = NSUtils.CalcHoleResult(mapinfo_par, (byte)CommonDataCenter.m_AIUserInfoList[aiUserOrder].count[0], shot_result);

                    InGameUI.HoleResult.ShowResult(holeResult);
                    // For GIVE_UP, COMPLETE and FAIL the shot-result panel is hidden, leaving only
                    // the hole result on screen.
                    if (holeResult == eHoleResultType.GIVE_UP ||
                        holeResult == eHoleResultType.COMPLETE ||
                        holeResult == eHoleResultType.FAIL)
                    {
                        InGameUI.ShotResultObj.gameObject.SetActive(false);
                    }
                }
            }
            if (GetElapsedTimeInState() > time)
            {
                SetState(InGameState.HOLE_RESULT);
            }
        }
        else
        {
            if (GetElapsedTimeInState() > 2f)
            {
                // The turn wraps through aiUserData; for example, with 2 users, order 1 becomes 2
                // % 2 = 0. It advances only on this path, so on a hole-in aiUserOrder still points
                // at the user who holed out.
                aiUserOrder++;
                aiUserOrder %= aiUserData.Count;
                SetState(InGameState.GAME_SETTING);
            }
        }
    }

    /// <summary>
    /// Hides the three result panels and resets item use before the next state.
    /// </summary>
    void OnExit_SHOT_RESULT()
    {
        InGameUI.ShotResultObj.gameObject.SetActive(false);
        InGameUI.HoleResult.gameObject.SetActive(false);
        InGameUI.InstantScoreList.gameObject.SetActive(false);

        InGame_Popup_Item.instance.Reset_ItemUse();
    }
    #endregion SHOT_RESULT

    #region HOLE_RESULT


    /// <summary>
    /// Stops the music and plays the ceremony, then applies the face the ceremony chose before the
    /// camera moves to the hole result view.
    /// </summary>
    void OnEnter_HOLE_RESULT()
    {
        SoundManager.StopBGMFadeOut();

        // Has to run before mkFace, because it sets the face field that mkFace reads.
        Ceremony_Eagle();

        if (character != null && character.face != null)
        {
            character.face.isLobby = false;
            character.face.mkFace(face);
        }

        HoleCupEffect_AI.Deactivate();

        CameraManager_AI.SendMessage(eCameraMessage.Transit_Hole_Result);
    }

    void OnUpdate_HOLE_RESULT()
    {
        // Leaves after at least 2.5 s and only once the ceremony animation plus 0.5 s has played;
        // for example, a 3 s animation moves on at 3.5 s and a 1 s animation at 2.5 s.
        if (GetElapsedTimeInState() >= 2.5f)
        {
            if (GetElapsedTimeInState() >= character.GetAnimationLength() + 0.5f)
            {
                SetState(InGameState.SCOREBOARD);
            }
        }
    }

    void OnExit_HOLE_RESULT()
    {
        InGameUI.InstantScoreList.gameObject.SetActive(false);
    }

    #region [Random Ceremony]
    /// <summary>
    /// Shows the birdie camera effect, sets a smiling face and plays one of three eagle ceremonies
    /// at random. The tool is hidden in variants 0 and 2, and in variant 1 only for DEFAULT_GUY.
    /// The sequencer is used only when it is present.
    /// </summary>
    private void Ceremony_Eagle()
    {
        CameraManager_AI.Show_Birdie_Effect();
        face = Face.SMILE;

        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            mainChar.DeactiveTool();
            character.PlayAnimation(Shared.eAnimation.CEREMONY_EAGLE_1);
            if (characterSequencer != null)
                characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_EAGLE_1);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_EAGLE, 0.5f);
        }
        else if (rand == 1)
        {
            if (character.character_code == Shared.CharacterCode.DEFAULT_GUY)
                mainChar.DeactiveTool();
            character.PlayAnimation(Shared.eAnimation.CEREMONY_EAGLE_2);
            if (characterSequencer != null)
                characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_EAGLE_2);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_EAGLE, 0.5f);
        }
        else
        {
            mainChar.DeactiveTool();
            character.PlayAnimation(Shared.eAnimation.CEREMONY_EAGLE_3);
            if (characterSequencer != null)
                characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_EAGLE_3);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_EAGLE, 0.5f);
        }
    }

    /// <summary>
    /// Smiling face plus one of three birdie ceremonies. The tool is always hidden in variant 0,
    /// and in variants 1 and 2 only for DEFAULT_GIRL.
    /// </summary>
    private void Ceremony_Birdie()
    {
        CameraManager_AI.Show_Birdie_Effect();
        face = Face.SMILE;

        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            mainChar.DeactiveTool();
            character.PlayAnimation(Shared.eAnimation.CEREMONY_BIRDIE_1);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_BIRDIE_1);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_BIRDIE, 0.5f);
        }
        else if (rand == 1)
        {

            if (character.character_code == Shared.CharacterCode.DEFAULT_GIRL)
                mainChar.DeactiveTool();
            character.PlayAnimation(Shared.eAnimation.CEREMONY_BIRDIE_2);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_BIRDIE_2);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_BIRDIE, 0.5f);
        }
        else
        {
            if (character.character_code == Shared.CharacterCode.DEFAULT_GIRL)
                mainChar.DeactiveTool();
            character.PlayAnimation(Shared.eAnimation.CEREMONY_BIRDIE_3);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_BIRDIE_3);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_BIRDIE, 0.5f);
        }
    }

    /// <summary>
    /// Smiling face with no camera effect; the tool is hidden only in variant 1 of the three par
    /// ceremonies.
    /// </summary>
    private void Ceremony_Par()
    {
        face = Face.SMILE;

        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            character.PlayAnimation(Shared.eAnimation.CEREMONY_PAR_1);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_PAR_1);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_PAR, 0.5f);
        }
        else if (rand == 1)
        {
            mainChar.DeactiveTool();
            character.PlayAnimation(Shared.eAnimation.CEREMONY_PAR_2);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_PAR_2);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_PAR, 0.5f);
        }
        else
        {
            character.PlayAnimation(Shared.eAnimation.CEREMONY_PAR_3);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_PAR_3);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_PAR, 0.5f);
        }
    }

    /// <summary>
    /// Angry face in every variant; only variant 1 hides the tool, and only for DEFAULT_GIRL.
    /// </summary>
    private void Ceremony_Bogey()
    {
        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            face = Face.ANGRY;
            character.PlayAnimation(Shared.eAnimation.CEREMONY_BOGEY_1);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_BOGEY_1);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_BOGEY, 0.5f);
        }
        else if (rand == 1)
        {
            face = Face.ANGRY;
            if (character.character_code == Shared.CharacterCode.DEFAULT_GIRL)
                mainChar.DeactiveTool();
            character.PlayAnimation(Shared.eAnimation.CEREMONY_BOGEY_2);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_BOGEY_2);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_BOGEY, 0.5f);
        }
        else
        {
            face = Face.ANGRY;
            character.PlayAnimation(Shared.eAnimation.CEREMONY_BOGEY_3);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_BOGEY_3);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_BOGEY, 0.5f);
        }
    }

    /// <summary>
    /// Angry face in every variant; variants 1 and 2 hide the tool for DEFAULT_GIRL.
    /// </summary>
    private void Ceremony_DBogey()
    {
        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            face = Face.ANGRY;
            character.PlayAnimation(Shared.eAnimation.CEREMONY_DOUBLE_BOGEY_1);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_DOUBLE_BOGEY_1);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_DBOGEY, 0.5f);
        }
        else if (rand == 1)
        {

            if (character.character_code == Shared.CharacterCode.DEFAULT_GIRL)
                mainChar.DeactiveTool();
            face = Face.ANGRY;
            character.PlayAnimation(Shared.eAnimation.CEREMONY_DOUBLE_BOGEY_2);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_DOUBLE_BOGEY_2);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_DBOGEY, 0.5f);
        }
        else
        {
            if (character.character_code == Shared.CharacterCode.DEFAULT_GIRL)
                mainChar.DeactiveTool();
            face = Face.ANGRY;
            character.PlayAnimation(Shared.eAnimation.CEREMONY_DOUBLE_BOGEY_3);
            characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_DOUBLE_BOGEY_3);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_DBOGEY, 0.5f);
        }
    }
    #endregion [Random Ceremony]
    #endregion HOLE_RESULT



    #region SCOREBOARD
    /// <summary>
    /// Resets the win streak and the result history and keeps aiContinue set before returning to
    /// the main scene.
    /// </summary>
    public void ReAiGame()
    {
        CommonDataCenter.aiContinuesWinCount = 0;
        CommonDataCenter.aiResultList.Clear();
        CommonDataCenter.aiContinue = true;

        SceneChanger.instance.LoadLevel("Scene_MainGlobal");
    }


    /// <summary>
    /// aiUserOrder is still the user who holed out, since SHOT_RESULT does not advance it on a
    /// hole-in. Index 0 records a win entry, raises the streak and returns to the main scene at
    /// once. Any other index records a loss entry and shows the result popup.
    /// </summary>
    void OnEnter_SCOREBOARD()
    {
        if (aiUserOrder == 0)
        {
            CommonDataCenter.aiContinuesWinCount++;
            CommonDataCenter.aiResultList.Add("상대 : " + CommonDataCenter.oppenentAiData.nick + ", 결과 : 승리");
            CommonDataCenter.aiContinue = true;
            SceneChanger.instance.LoadLevel("Scene_MainGlobal");
            return;
        }

        CommonDataCenter.aiResultList.Add("상대 : " + CommonDataCenter.oppenentAiData.nick + ", 결과 : 패배");

        GetInGameUI().resultContinueWinLabel.text = CommonDataCenter.aiContinuesWinCount.ToString() + " 연승!";
        // Joins the entries with a newline between each pair and none before the first; for
        // example, two entries become "A\nB".
        int idx = 0;
        GetInGameUI().resultSubLabel.text = string.Empty;
        foreach (var item in CommonDataCenter.aiResultList)
        {
            if (idx != 0)
            {
                GetInGameUI().resultSubLabel.text += "\n";
            }

            GetInGameUI().resultSubLabel.text += item;
            idx++;
        }
        GetInGameUI().popupResult.SetActive(true);
    }

    void OnUpdate_SCOREBOARD()
    {
    }

    void OnExit_SCOREBOARD()
    {
    }
    #endregion SCOREBOARD

    #region SCOREBOARD_RESULT
    void OnEnter_SCOREBOARD_RESULT()
    {
    }

    void OnUpdate_SCOREBOARD_RESULT()
    {
    }

    void OnExit_SCOREBOARD_RESULT()
    {
    }
    #endregion SCOREBOARD_RESULT

    #region RETIRE
    /// <summary>
    /// Entering RETIRE goes straight back to the main scene.
    /// </summary>
    void OnEnter_RETIRE()
    {
        SceneChanger.instance.LoadLevel("Scene_MainGlobal");
    }

    void OnUpdate_RETIRE()
    {
    }

    void OnExit_RETIRE()
    {
    }
    #endregion RETIRE

    /// <summary>
    /// Stores the target scene for ExitScene; with no argument, null selects the main scene.
    /// </summary>
    public void ExitGame(string nextScene = null)
    {
        _nextScene = nextScene;
        ExitScene();
    }

    void ExitScene()
    {
        if (_nextScene == null)
            SceneChanger.instance.LoadLevel("Scene_MainGlobal");
        else
            SceneChanger.instance.LoadLevel(_nextScene);
        // The sound list is reset after the scene load has been requested.
        SoundManager.InitSoundList();
    }

    public void SetTargetScore(int score, int idx)
    {

    }

    /// <summary>
    /// The message's enum value is used as an index into m_InGameMsgFunc, and the club is
    /// repositioned after every message.
    /// </summary>
    protected override void OnMessage(InGameMessage message)
    {
        m_InGameMsgFunc[(int)message]();
        RepositionClub(null);
    }

    /// <summary>
    /// Only registered states run a handler. bounceThreshold is set to 2.0 just before the handler,
    /// so a state keeps 2.0 unless its handler lowers it, as the putt states here do with 0.1.
    /// </summary>
    protected override void OnEnter(InGameState state)
    {
        if (m_OnEnterFunc.ContainsKey(state))
        {
            Physics.bounceThreshold = 2.0f;
            m_OnEnterFunc[state]();
        }
    }

    /// <summary>
    /// States with no registered exit handler are skipped.
    /// </summary>
    protected override void OnExit(InGameState state)
    {
        if (m_OnExitFunc.ContainsKey(state))
            m_OnExitFunc[state]();
    }

    protected void DoCheat()
    {

    }

    /// <summary>
    /// Runs DoCheat every frame, then the update handler of the current state if one is registered.
    /// </summary>
    protected override void OnUpdate()
    {
        DoCheat();
        InGameState inGameState = GetState();
        if (m_OnUpdateFunc.ContainsKey(inGameState))
            m_OnUpdateFunc[inGameState]();
    }

    /// <summary>
    /// PVP 경기 강종시 사용하는 함수 
    /// </summary>
    private void RetirePVPGameOverTime()
    {
        // Passes "TimeOut" as the scene name, so ExitScene loads a scene by that name rather than
        // the main scene.
        ExitGame("TimeOut");
    }

    private void SendBelmeLia(int gameResult)
    {
    }


}
