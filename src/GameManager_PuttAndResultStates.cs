/*
 * Runs the putting and shot-result part of the in-game state machine. Each state has OnEnter,
 * OnUpdate and OnExit handlers, and they hand off in this order: PUTT_STEP_2 reads the gauge,
 * PUTT_STEP_3 sends the shot and waits, BEFORE_PUTT_ROLLING plays the swing up to the hit frame,
 * PUTT_ROLLING runs ball physics with an optional slow motion near the cup, PUTT_ROLLING_END
 * classifies where the ball stopped and reports it, then SHOT_RESULT and HOLE_RESULT run the
 * results. Server replies are polled from the PacketResult array, indexed by process type. Fields
 * such as shot_result, shot_result_packet, bIsPastShotPutt and Time.timeScale carry data between
 * these states.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    /// <summary>
    /// Polls the shot gauge every frame. A gauge stopped at a value of exactly 0 goes back to
    /// PUTT_STEP_1. A gauge in the End state moves on to PUTT_STEP_3. Any other gauge state keeps
    /// the game here.
    /// </summary>
    void OnUpdate_PUTT_STEP_2()
    {
        // Unity's global bounce threshold means contacts slower than 0.1 do not bounce. It is set
        // again here and in most handlers below, so the putt uses this value whatever other code
        // set before.
        Physics.bounceThreshold = 0.1f;

        if ((InGameUI.ShotGauge.gaugeValue == 0) && (InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Stop))
        {
            SetState(InGameState.PUTT_STEP_1);
        }
        else if (InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.End)
        {
            SetState(InGameState.PUTT_STEP_3);
        }
    }

    /// <summary>
    /// Clears the putting guide when either the predictor object is active or the isPuttingGuide
    /// flag is set. This keeps the flag and the object in step even if only one of them was on.
    /// </summary>
    void OnExit_PUTT_STEP_2()
    {
        Physics.bounceThreshold = 0.1f;
        InGameUI.ShotGauge.Deactivate();
        if (PuttingBallPredictor.gameObject.activeSelf || isPuttingGuide)
        {
            PuttingBallPredictor.Deactivate();
            isPuttingGuide = false;
        }
    }

    /// <summary>
    /// Has three paths. In an auto game type without auto putting, it returns and sends nothing.
    /// When m_shot_progressed is false, it replays a stored shot locally through ProcessDoShot.
    /// Otherwise it computes power and timing from the gauge and sends CS_DO_SHOT.
    /// </summary>
    void OnEnter_PUTT_STEP_3()
    {
        Physics.bounceThreshold = 0.1f;

        // For every auto game type other than MANUAL, nothing is sent unless isRunAutoPutting is
        // set. OnUpdate_PUTT_STEP_3 then keeps polling the DO_SHOT slot for a reply that this path
        // did not request.
        if (AutoGameManager.Instance.GetAutoGameType() != eAutoGameType.MANUAL)
        {
            if (isRunAutoPutting == false)
            {
                return;
            }
        }

        if (!CommonDataCenter.m_shot_progressed)
        {
            // The new instance is replaced on the next statement by what SecureToOrigin returns
            // from m_progressGameInfo.
            Shared.ShotProgress refinedProgress = new Shared.ShotProgress();

            // 0. secure 값 검증.
            refinedProgress = ShotProgress_Secure.SecureToOrigin(CommonDataCenter.m_progressGameInfo);

            // 1. 정상 상황이면 값 대입.
            GARVEDEX.SC_DoShot refinedData = new GARVEDEX.SC_DoShot();
            // The reply is built locally and marked ERR_SUCCEED. Every shot field comes from the
            // restored progress values, not from the current gauge.
            refinedData.error_info.error_code = Shared.eErrorCode.ERR_SUCCEED;
            refinedData.shot_angle = refinedProgress.shot_angle;
            refinedData.power_gauge_amount = refinedProgress.power_gauge_amount;
            refinedData.timing_value = refinedProgress.timing_value;
            refinedData.hit_value = refinedProgress.hit_value;
            refinedData.decided_shot_distance = refinedProgress.decided_shot_distance;
            refinedData.is_perfect_shot = refinedProgress.is_perfect_shot;
            refinedData.shot_club_number = refinedProgress.shot_club_number;
            refinedData.landing_area_value = refinedProgress.landing_area_value;

            // 2. 핵 검증된 정상값을 대입해주어, 핵 방지한다.
            ProcessDoShot(refinedData);
            // Setting the flag after ProcessDoShot means a later entry into this state takes the
            // gauge path and sends a real request instead of replaying again.
            CommonDataCenter.m_shot_progressed = true;
            return;
        }
        // Power grows linearly with the gauge. For example, a shot_max_distance of 20 and a
        // gaugeValue of 0.5 give a power of 10.
        float power = shot_max_distance * InGameUI.ShotGauge.gaugeValue;
        float timing = 0.0f;
        int timingMaxValue = 12;
        float timingValue = InGameUI.ShotGauge.timingValue;
        // Timing values inside [-1, 1] are a dead zone and give a timing of 0. Outside that range,
        // the value is first pulled 1 toward zero, then scaled to at most 12 degrees per unit and
        // converted to radians. For example, 1.5 becomes 0.5, which gives 6 degrees, about 0.105
        // rad. A value of -2 becomes -1, which gives -12 degrees, about -0.209 rad.
        if (timingValue < -1.0f || timingValue > 1.0f)
        {
            // A value outside [-1, 1] is never 0, so exactly one of these two branches always
            // runs.
            if (timingValue < 0.0f)
            {
                timingValue += 1.0f;
            }
            else if (timingValue > 0.0f)
            {
                timingValue -= 1.0f;
            }

            timing = timingMaxValue * timingValue * Mathf.Deg2Rad;
        }
        else
        {
            timing = 0.0f;
        }
        // The raw gauge timingValue is sent alongside the derived timing angle and the power. The
        // ground under the ball and the selected club are narrowed to bytes for the packet.
        SendPK_CS_DO_SHOT((byte)Ball.RayCastGroundTagEnum_Static(), current_angle, InGameUI.ShotGauge.gaugeValue, InGameUI.ShotGauge.timingValue, timing, power, false, (byte)selected_club_kind_detail, 0);
    }

    /// <summary>
    /// Handles the DO_SHOT reply. SUCCESS starts the swing. Any other non-WAIT result is consumed
    /// and the game stays in PUTT_STEP_3.
    /// </summary>
    void OnUpdate_PUTT_STEP_3()
    {
        Physics.bounceThreshold = 0.1f;

        if (PacketResult[(int)eInGameProcessType.DO_SHOT] != (int)eInGameProcessResult.WAIT)
        {
            switch (PacketResult[(int)eInGameProcessType.DO_SHOT])
            {
                case (int)eInGameProcessResult.SUCCESS:
                    SetState(InGameState.BEFORE_PUTT_ROLLING);
                    break;
                default:
                    break;
            }

            // The slot goes back to WAIT after every reply, so a later reply is read fresh. A
            // failed reply therefore leaves this state waiting without sending a new request.
            PacketResult[(int)eInGameProcessType.DO_SHOT] = (int)eInGameProcessResult.WAIT;
        }
    }

    /// <summary>
    /// Does the same guide cleanup as OnExit_PUTT_STEP_2, in case the guide was turned back on
    /// during the wait.
    /// </summary>
    void OnExit_PUTT_STEP_3()
    {
        if (PuttingBallPredictor.gameObject.activeSelf || isPuttingGuide)
        {
            PuttingBallPredictor.Deactivate();
            isPuttingGuide = false;
        }
    }

    /// <summary>
    /// Prepares the swing. The ball's collider is made solid and its rigidbody is put to sleep so
    /// the ball stays still until rolling starts. The grid, the predictor and the cup effect are
    /// hidden, and the putt animation starts.
    /// </summary>
    void OnEnter_BEFORE_PUTT_ROLLING()
    {
        Physics.bounceThreshold = 0.1f;
        RepositionClub();

        InGameUI.OnMsg_BeforePuttRolling();

        ball.collider.isTrigger = false;
        ball.rigidbody.Sleep();

        character.SetTransparency(1);

        PuttingGrid.gameObject.SetActive(false);
        PuttingBallPredictor.Deactivate();
        isPuttingGuide = false;

        HoleCupEffect.Deactivate();
        // The hit timing of the chosen animation is used twice: as the delay for the putt sound,
        // and as the length of this state in OnUpdate. This keeps the sound and the ball launch on
        // the club's hit frame.
        hit_anim = DecideShotAnim(0);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
        character.PlayAnimation(hit_anim, false);

        // A used_skill_idx of 0 or below means no skill was used, so no skill effect is spawned.
        int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
        if (used_skill_idx > 0)
        {
            EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles);
        }
        SoundManager.PlayEffectSound(eEffectSound.SHOT_PUTTING, hit_timing);
    }
    /// <summary>
    /// Leaves the state once the elapsed time reaches hit_timing, so rolling begins when the club
    /// strikes in the animation.
    /// </summary>
    void OnUpdate_BEFORE_PUTT_ROLLING()
    {
        if (GetElapsedTimeInState() >= hit_timing)
        {
            SetState(InGameState.PUTT_ROLLING);
        }
    }
    void OnExit_BEFORE_PUTT_ROLLING()
    {
    }

    void OnEnter_PUTT_ROLLING()
    {
        // Resets the slow-motion timer so OnUpdate_PUTT_ROLLING starts counting from zero for this
        // roll.
        fElapsedTime_SLOMO = 0.0f;
        Physics.bounceThreshold = 0.1f;
        InGameUI.OnMsg_PuttRolling();
        InGameUI.OnMsg_ShowShotText(Shared.eShotType.MAX);

        // The ball and the camera are each switched to rolling through their own message handlers,
        // so both change mode on the same frame.
        ball.SendMessage(eBallMessage.Transit_Put_Rolling);
        CameraManager.SendMessage(eCameraMessage.Transit_Put_Rolling);
    }
    /// <summary>
    /// Does two jobs each frame: it detects the end of the roll, and it runs a one-time slow motion
    /// when the ball heads straight for the cup.
    /// </summary>
    void OnUpdate_PUTT_ROLLING()
    {
        // The 0.5 s grace gives the ball time to start moving. The ball was put to sleep in
        // BEFORE_PUTT_ROLLING, so checking IsSleeping at once could end the state before any roll.
        // After the grace, a sleeping ball, a kinematic ball or a hole-in all end the roll.
        if (GetElapsedTimeInState() > 0.5f)
        {
            if (ball.rigidbody.IsSleeping() || ball.rigidbody.isKinematic || ball.isHoleIn)
            {
                SetState(InGameState.PUTT_ROLLING_END);
            }
        }

        // Uses the horizontal distance to the cup and keeps it squared. AUTOZOOM_DIST,
        // saveDistance and the 0.1 limit below are all compared against this squared value.
        Vector3 objDiff = ball.transform.position - Ground.HOLECUP_POSITION;
        objDiff.y = 0f;
        float objDir = objDiff.sqrMagnitude;

        // Slow motion runs only for manual putts, not for auto putting.
        if (!GameManager.instance.isRunAutoPutting)
        {
            #region 임펙트 timeScale
            // startSlowMo stays true after the slow motion ends and is cleared only in OnExit, so
            // the effect can start at most once per roll.
            if (!startSlowMo && !isSlowMo && objDir < CameraManager.AUTOZOOM_DIST)
            {
                fElapsedTime_SLOMO = 0.0f;

                //원반의 면적당 공이 들어갈 영역을 벡터 형태로 변경
                Vector3 ballVel = ball.rigidbody.velocity;
                ballVel.y = 0f;
                ballVel.Normalize();

                Vector3 work = ball.transform.position - Ground.HOLECUP_POSITION;
                work.y = 0f;
                work.Normalize();
                // The cosine is 1 minus the absolute dot product of two unit vectors: the
                // cup-to-ball direction and the ball's velocity direction. It is 0 when the ball
                // moves along that line. The 0.025 limit means the absolute dot product must be at
                // least 0.975, which is within about 12.8 degrees. A zero velocity normalizes to a
                // zero vector, which gives a cosine of 1, so the check fails.
                float cosine = 1f - System.Math.Abs(Vector3.Dot(work, ballVel));

                // Returning early here also skips the saveDistance update at the end, so on such
                // frames the stored distance keeps its older value.
                if (cosine > 0.025)
                {
                    return;
                }

                float playerTimeScale = 1.0f;
                // A time scale of 0.30 slows physics and Time.deltaTime to 30 percent of normal
                // speed.
                playerTimeScale = 0.30f;

                isSlowMo = true;
                startSlowMo = true;
                Time.timeScale = playerTimeScale;

                InGameUI.ShowSlowMotionLabel.gameObject.SetActive(false);
                InGameUI.Effect_SlowMotion.SetActive(true);
            }
            else if (startSlowMo && isSlowMo)
            {
                // Time.deltaTime is already scaled, so 0.5 of scaled time takes about 1.67 real
                // seconds at a scale of 0.3.
                fElapsedTime_SLOMO += Time.deltaTime;

                // Slow motion ends on any of three conditions. The distance stops shrinking,
                // judged against last frame's saveDistance. The ball comes within about 0.316 of
                // the cup, because the limit is 0.1 squared. Or the scaled timer passes 0.5.
                if (saveDistance <= objDir || objDir < 0.1f || 0.5f < fElapsedTime_SLOMO)
                {
                    fElapsedTime_SLOMO = 0f;
                    const float defaultTimeScale = 1.0f;
                    Time.timeScale = defaultTimeScale;
                    isSlowMo = false;

                    InGameUI.ShowSlowMotionLabel.gameObject.SetActive(false);
                    InGameUI.Effect_SlowMotion.GetComponent<InGameUI_SlowEffect>().ScreenEffectOff();
                }
            }
            // Stores this frame's squared distance so the next frame can tell whether the ball is
            // still closing in on the cup.
            saveDistance = objDir;
            #endregion
        }
    }

    void OnExit_PUTT_ROLLING()
    {
        // Restores the normal time scale and resets all slow-motion flags no matter how the state
        // ends, so leaving mid-effect never keeps the game slowed.
        fElapsedTime_SLOMO = 0.0f;
        isSlowMo = false;
        startSlowMo = false;
        Time.timeScale = 1.0f;

        InGameUI.ShowSlowMotionLabel.gameObject.SetActive(false);
        InGameUI.Effect_SlowMotion.SetActive(false);

        // The comparePar value is the shot number minus par, so a negative value is under par. For
        // example, 2 shots on a par 4 gives -2. Only under par and on the green does this restart
        // the theme music and fade out the birdie loop.
        int comparePar = shot_number - mapinfo_par;
        if (comparePar < 0 && is_in_green == true)
        {
            SoundManager.StartBGM(m_ThemeSound);
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP);
        }
    }

    /// <summary>
    /// Classifies where the ball stopped and reports it to the server. The result starts as
    /// STILL_MOVING and stays that way if no rule or ground tag below matches.
    /// </summary>
    void OnEnter_PUTT_ROLLING_END()
    {
        Physics.bounceThreshold = 0.1f;
        Shared.eShotResultType result = Shared.eShotResultType.STILL_MOVING;
        ball.CheckHolein();
        InGameUI.OnMsg_PuttRollingEnd();
        bIsPastShotPutt = true;
        // A ball that reports a hole-in is dropped 0.3 below the cup and frozen. Only this path
        // sets bIsHoleInEffectNeeded, which OnEnter_SHOT_RESULT reads.
        if (ball.isHoleIn)
        {
            ball.transform.position = Ground.HOLECUP_POSITION - new Vector3(0f, 0.3f, 0f);
            ball.rigidbody.isKinematic = true;
            result = Shared.eShotResultType.HOLE_IN;
            bIsHoleInEffectNeeded = true;
        }
        else
        {
            string hitGroundTag = ball.GetGroundTag();

            // Counts a hole-in by distance to the cup alone. This applies when the ball is within
            // 0.1 in 3D, or within 0.3 and lower than the cup. For example, a ball 0.2 away and
            // below the cup counts as holed. The same ball level with or above the cup falls
            // through to the ground-tag checks.
            if ((Ball.GetBallPos() - Ground.HOLECUP_POSITION).magnitude < 0.1f ||
           ((Ball.GetBallPos() - Ground.HOLECUP_POSITION).magnitude < 0.3f && Ground.HOLECUP_POSITION.y > Ball.GetBallPos().y))
            {
                ball.transform.position = Ground.HOLECUP_POSITION - new Vector3(0f, 0.3f, 0f);
                ball.rigidbody.isKinematic = true;
                result = Shared.eShotResultType.HOLE_IN;
            }
            else if (hitGroundTag == "HoleCup")
            {
                result = Shared.eShotResultType.HOLE_IN;
            }
            else if (hitGroundTag == "Fairway")
            {
                result = Shared.eShotResultType.FAIRWAY;
            }
            else if (hitGroundTag == "Rough")
            {
                result = Shared.eShotResultType.ROUGH;
            }
            else if (hitGroundTag == "OB")
            {
                result = Shared.eShotResultType.OB;
            }
            else if (hitGroundTag == "Green")
            {
                result = Shared.eShotResultType.GREEN;
            }
            else if (hitGroundTag == "Bunker")
            {
                result = Shared.eShotResultType.BUNKER;
            }
            else if (hitGroundTag == "WaterHazard")
            {
                result = Shared.eShotResultType.WATER_HAZARD;
            }
        }

        // Picks a reaction from the hole-in result against par: a birdie voice under par, a par
        // voice at par, and a different animation over par. Any non-hole-in result plays one of
        // three miss animations chosen at random, because the integer Range(0, 3) yields 0, 1 or
        // 2.
        int comparePar = shot_number - mapinfo_par;
        if (result == Shared.eShotResultType.HOLE_IN && comparePar < 0)
        {
            SoundManager.PlayEffectSound(eEffectSound.HOLE_IN);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.HOLE_IN_BIRDIE);
            character.CrossFadeAnimation(Shared.eAnimation.SHOT_HOLE_IN);
        }
        else if (result == Shared.eShotResultType.HOLE_IN && comparePar == 0)
        {
            SoundManager.PlayEffectSound(eEffectSound.HOLE_IN);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.HOLE_IN_PAR);
            character.CrossFadeAnimation(Shared.eAnimation.SHOT_HOLE_IN);
        }
        else if (result == Shared.eShotResultType.HOLE_IN && comparePar > 0)
        {
            SoundManager.PlayEffectSound(eEffectSound.HOLE_IN);
            character.CrossFadeAnimation(Shared.eAnimation.SHOT_HOLE_IN_BAD);
        }
        else
        {
            int miss_count = UnityEngine.Random.Range(0, 3);

            if (miss_count == 0)
                character.CrossFadeAnimation(Shared.eAnimation.SHOT_MISS_1);
            else if (miss_count == 1)
                character.CrossFadeAnimation(Shared.eAnimation.SHOT_MISS_2);
            else
                character.CrossFadeAnimation(Shared.eAnimation.SHOT_MISS_3);
        }

        if (Tutorial_Manager.Instance.is_tutorial)
        {
            eTutorialState_Global state = Tutorial_Processor.instance.GetState();
            // Advances the tutorial only when it is waiting on this putt's end, so other tutorial
            // states are left alone.
            if (state == eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_ROLLING)
            {
                Tutorial_Processor.instance.Process_Step();
            }
        }

        // Stores the result in shot_result for SHOT_RESULT to read, and a byte copy in ShotInfo.
        shot_result = result;

        ShotInfo.shot_result = (byte)shot_result;

        // Only the bunker, fairway, green and rough results update ShotLandType. OB, water,
        // hole-in and still-moving results leave the previous land type in place.
        switch (shot_result)
        {
            case Shared.eShotResultType.BUNKER:
                GameManager.instance.ShotLandType = Shared.eShotLandType.BUNKER;
                break;
            case Shared.eShotResultType.FAIRWAY:
                GameManager.instance.ShotLandType = Shared.eShotLandType.FAIRWAY;
                break;
            case Shared.eShotResultType.GREEN:
                GameManager.instance.ShotLandType = Shared.eShotLandType.GREEN;
                break;
            case Shared.eShotResultType.ROUGH:
                GameManager.instance.ShotLandType = Shared.eShotLandType.ROUGH;
                break;
        }

        // Item hits are checked before sending, so the eaten list in the packet includes this
        // putt. The isDoCheatEnable flag is sent once and then cleared.
        Flying_ItemManager.CheckTargetPoint_All();
        SendPK_CS_SHOT_RESULT(Ball.GetBallPos(), result, Flying_ItemManager.GetEatList(), isDoCheatEnable);
        if (isDoCheatEnable)
        {
            isDoCheatEnable = false;
        }
    }
    /// <summary>
    /// Waits for the SHOT_RESULT reply. A hole-end reply and a normal result reply both lead to
    /// SHOT_RESULT. Social games also wait until isShotNotiRecv is set. This slot is not reset to
    /// WAIT, because SHOT_RESULT reads it again later.
    /// </summary>
    void OnUpdate_PUTT_ROLLING_END()
    {
        if (PacketResult[(int)eInGameProcessType.SHOT_RESULT] != (int)eInGameProcessResult.WAIT)
        {
            switch (PacketResult[(int)eInGameProcessType.SHOT_RESULT])
            {
                case (int)eInGameProcessResult.HOLE_IN_RECV:     // 홀 종료도 결과 화면으로 (GameManager_AI 와 같음)
                case (int)eInGameProcessResult.SHOT_RESULT_RECV:
                    if (CommonDataCenter.m_BattleGameType == Shared.BattleGameType.SOCIAL)
                    {
                        if (isShotNotiRecv == false)
                        {
                            return;
                        }
                    }
                    SetState(InGameState.SHOT_RESULT);
                    break;
                default:
                    break;
            }
        }
    }
    void OnExit_PUTT_ROLLING_END()
    {
        // Each line effect is deactivated only if it exists, since any of them may be null here.
        if (digdugLineEF != null)
        { digdugLineEF.Deactivate(); }
        if (blackholeRingEF != null)
        { blackholeRingEF.Deactivate(); }
        if (backspinLineEF != null)
        { backspinLineEF.Deactivate(); }
    }
    /// <summary>
    /// Shows the immediate outcome of the shot. A null packet returns before anything is shown, and
    /// OnUpdate_SHOT_RESULT returns too, so the state waits. The comparePar value here uses the
    /// server's shot count for the hole.
    /// </summary>
    void OnEnter_SHOT_RESULT()
    {
        if (shot_result_packet == null)
        { return; }

        isSeeHoleInResult = false;

        PuttingGrid.gameObject.SetActive(false);
        int comparePar = shot_result_packet.current_hole_score.shot_count - mapinfo_par;

        //결과 연출 표시
        InGameUI.HoleResult.Init();      //초기화

        // A hole-in picks both crowd sound and effect by tier. A first-shot hole-in, or 2 or more
        // under par, gets a cheer. Par or 1 under gets applause. Over par gets no crowd sound. For
        // effects, a first shot is a hole-in-one, -3 or lower is an albatross, -2 an eagle, -1 a
        // birdie and 0 a par. For example, par 5 holed in 2 gives -3, an albatross.
        if (shot_result == Shared.eShotResultType.HOLE_IN)
        {
            CameraManager.SendMessage(eCameraMessage.Transit_Hole_In);
            if (shot_result_packet.current_hole_score.shot_count == 1)
            {
                //원샷홀인 어플 짝짝짝
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE_CHEER, 0.2f);
            }
            else if (comparePar <= -2)
            {
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE_CHEER, 0.2f);
            }
            else if (comparePar <= 0)
            {
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE, 0.2f);
            }

            if (shot_result_packet.current_hole_score.shot_count == 1)
            {
                HoleCupEffect.HoleInActivate(0);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_BATTER_THAN_BIRDIE, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_ONE, Ground.HOLECUP_POSITION, Vector3.zero);
            }
            else if (comparePar <= -3)
            {
                HoleCupEffect.HoleInActivate(1);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_BATTER_THAN_BIRDIE, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_ALBATROSS, Ground.HOLECUP_POSITION, Vector3.zero);
            }
            else if (comparePar <= -2)
            {
                HoleCupEffect.HoleInActivate(1);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_BATTER_THAN_BIRDIE, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_EAGLE, Ground.HOLECUP_POSITION, Vector3.zero);
            }
            else if (comparePar <= -1)
            {
                HoleCupEffect.HoleInActivate(1);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_BATTER_THAN_BIRDIE, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_BIRDIE, Ground.HOLECUP_POSITION, Vector3.zero);
            }
            else if (comparePar <= 0)
            {
                HoleCupEffect.HoleInActivate(2);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_PAR, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_PAR, Ground.HOLECUP_POSITION, Vector3.zero);
            }

            // In PVP, the first-shot check uses the PVP mode's own shot count, while the icon
            // choice uses comparePar from the packet. Each case sends a fixed chat string to the
            // other players.
            if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP)
            {
                if(CommonDataCenter.m_PVPModeData.m_ShotCount == 1)
                {
                    SendCS_SendChat("play_icon04\t");
                }
                else
                {
                    if (comparePar == -3)
                    {
                        SendCS_SendChat("play_icon05\t");
                    }
                    else if (comparePar == -2)
                    {
                        SendCS_SendChat("play_icon06\t");
                    }
                    else if (comparePar == -1)
                    {
                        SendCS_SendChat("play_icon07\t");
                    }
                }
            }

            InGameUI.OnMsg_HoleResult();

            //홀인시 다른 유저들은 큰절 or 트위스트 댄스
            for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
            {
                // Only other players with loaded user data react. Each one plays one of two
                // animations, chosen at random.
                if (CommonDataCenter.m_PVPUserInfoUI_ItemList[j].self == false)
                {
                    int PVPUserSlotNum = CommonDataCenter.m_PVPUserInfoUI_ItemList[j].slotNum;

                    if( GetUserData(PVPUserSlotNum) != null )
                    {
                        GetUserData(PVPUserSlotNum).character.PvpArrangementCheck(false);
                        GetUserData(PVPUserSlotNum).character.PlayAnimation
                            ( UnityEngine.Random.Range(0, 2) == 0 ? Shared.eAnimation.CEREMONY_RESULT_1 : Shared.eAnimation.SOCIAL_APPEARANCE
                            , true
                        );
                    }
                }
            }
        }
        else
        {
            // The par effect here is gated by bIsHoleInEffectNeeded, which only the ball hole-in
            // path in OnEnter_PUTT_ROLLING_END sets.
            if (shot_result == Shared.eShotResultType.SUCCESS && bIsHoleInEffectNeeded == true)
            {
                bIsHoleInEffectNeeded = false;
                HoleCupEffect.HoleInActivate(2);
                SoundManager.PlayEffectSound(eEffectSound.GOLD_PAR, 0.2f);
                EffectGenerator.GenerateEffectPrefab(eInGameEffect.HOLEIN_PAR, Ground.HOLECUP_POSITION, Vector3.zero);
            }
            else if (bIsPastShotPutt == true && (shot_result == Shared.eShotResultType.SUCCESS || shot_result == Shared.eShotResultType.FAILED))
            {
                //퍼팅은 쇼트 결과를 띄우지 않음
            }
            else
            {
                InGameUI.OnMsg_ShotResult(shot_result);
                bIsPastShotPutt = false;
            }
            // Skips the score list when the reply was a plain SHOT_RESULT_RECV, so the list is
            // filled here only for other reply kinds.
            if (PacketResult[(int)eInGameProcessType.SHOT_RESULT] != (int)eInGameProcessResult.SHOT_RESULT_RECV)
            {
                InGameUI.InstantScoreList.Init(shot_result_packet.scores.ToArray(), comparePar, shot_result_packet.current_hole_score.shot_count);
            }
        }

        // Both flags are cleared on every entry, so they only last from OnEnter_PUTT_ROLLING_END
        // to this point.
        bIsHoleInEffectNeeded = false;
        bIsPastShotPutt = false;

        switch (shot_result)
        {
            case Shared.eShotResultType.OB:
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_OB, 1.0f);
                if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP)
                {
                    SendCS_SendChat("play_icon09\t");
                }
                break;
            case Shared.eShotResultType.BUNKER:
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_BUNKER, 1.0f);
                break;
            case Shared.eShotResultType.WATER_HAZARD:
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_SIGH, 0.2f);
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_WATERHAZARD, 1.0f);
                break;
            case Shared.eShotResultType.FAIRWAY:
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE_LITTLE);
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_FAIRWAY, 1.0f);
                break;
            case Shared.eShotResultType.ROUGH:
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_SIGH_LITTLE);
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_ROUGH, 1.0f);
                break;
            // On the green, a set isGallerySoundEnable flag skips the applause this one time and
            // is then cleared.
            case Shared.eShotResultType.GREEN:
                if (BallManager.cur_ball.isGallerySoundEnable == false)
                {
                    SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE_LITTLE);
                }
                else
                {
                    BallManager.cur_ball.isGallerySoundEnable = false;
                }
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.LANDING_GREEN, 1.0f);
                break;
        }
    }
    /// <summary>
    /// For a hole-in, shown either by the local result or by a HOLE_IN_RECV reply, the hole result
    /// is shown once after 0.5 s and HOLE_RESULT follows after 3 s. Any other result waits 2 s and
    /// then picks the next turn.
    /// </summary>
    void OnUpdate_SHOT_RESULT()
    {
        if (shot_result_packet == null)
        { return; }

        if (shot_result == Shared.eShotResultType.HOLE_IN || PacketResult[(int)eInGameProcessType.SHOT_RESULT] == (int)eInGameProcessResult.HOLE_IN_RECV)
        {
            float time = 3.0f;  //feedback

            if (isSeeHoleInResult == false && GetElapsedTimeInState() > 0.5f)
            {
                isSeeHoleInResult = true;
                // Only a holeResult of GIVE_UP is recomputed here. Any other value set before this
                // state is shown unchanged.
                if (holeResult == Shared.eHoleResultType.GIVE_UP)
                {
                    #region 스테이지 모드 퍼팅 미션 결과
                    if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
                    {
                        if (StageModeProcessor.IsPuttingMission() || CommonDataCenter.m_GlobalStageModeData.isToturial)
                        {
                            // In stage mode, a putting mission or the tutorial expects the packet
                            // to be the stage-mode result type, because the cast needs that type
                            // to read mission_complete.
                            GARVEDEX.SC_StageModeShotResult stage_mode_shot_result_packet = (GARVEDEX.SC_StageModeShotResult)shot_result_packet;
                            holeResult = NSUtils.CalcMissionResult(stage_mode_shot_result_packet.mission_complete);
                        }
                        else
                        {
                            holeResult = NSUtils.CalcHoleResult(mapinfo_par, shot_result_packet.current_hole_score.shot_count, shot_result);
                        }
                    }
                    #endregion
                    else
                    {
                        holeResult = NSUtils.CalcHoleResult(mapinfo_par, shot_result_packet.current_hole_score.shot_count, shot_result);
                    }
                }

                InGameUI.HoleResult.ShowResult(holeResult);
                // For GIVE_UP, COMPLETE and FAIL, the shot result object is hidden so only the
                // hole result stays on screen.
                if (holeResult == Shared.eHoleResultType.GIVE_UP || holeResult == Shared.eHoleResultType.COMPLETE || holeResult == Shared.eHoleResultType.FAIL)
                {
                    InGameUI.ShotResultObj.gameObject.SetActive(false);
                }
            }

            if (GetElapsedTimeInState() > time)
            {
                SetState(InGameState.HOLE_RESULT);
            }
        }
        else
        {
            //isTimePass 미스샷 다른 유저 홀인 기다림
            if (GetElapsedTimeInState() > 2.0f)
            {
                // The wait ends once any other player (by nickname) has at least as many shot
                // notifications as this player's shot count. For example, a shot count of 3 needs
                // 3 or more queued notifications. Social games always count as ready.
                bool isTimePass = false;

                for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
                {
                    if (CommonDataCenter.m_userInfo.gameNick != CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userNickname)
                    {
                        List<Shared.SC_UserShotResultNotify> shotNotifies = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].shotResultNotifyQueue;

                        if (shotNotifies.Count > CommonDataCenter.m_progressHoleScore.shot_count - 1)
                        {
                            isTimePass = true;
                            break;
                        }
                    }
                }

                if (isTimePass == false)
                {
                    if(CommonDataCenter.m_BattleGameType == Shared.BattleGameType.SOCIAL)
                    {
                        isTimePass = true;
                    }
                }

                // In PVP once ready, or in vs mode, the turn passes to the next user's shot scene,
                // unless bot data is being edited. Every other case, including PVP not yet ready,
                // goes to GAME_SETTING.
                if ((CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP && isTimePass == true) || isVsMode)
                {
                    if (CommonDataCenter.isEditingBotData == false)
                    {
                        cur_pvp_user_order++;
                        SetState(InGameState.PVP_USER_SHOT_SCENE);
                    }
                    else
                    {
                        SetState(InGameState.GAME_SETTING);
                    }
                }
                else
                {
                    SetState(InGameState.GAME_SETTING);
                }
            }
        }
    }
    void OnExit_SHOT_RESULT()
    {
        InGameUI.ShotResultObj.gameObject.SetActive(false);
        InGameUI.HoleResult.gameObject.SetActive(false);
        InGameUI.InstantScoreList.gameObject.SetActive(false);
        InGameUI.DistanceMeter.gameObject.SetActive(false);

        // Item and skill use are reset when leaving the result, so they do not carry into the next
        // shot.
        InGame_Popup_Item.instance.Reset_ItemUse();
        InGameUI_SkillChanger.instance.Reset_Skill();
    }
    /// <summary>
    /// Starts the hole-end ceremony and the score list. In PVP, comparePar uses the PVP mode's own
    /// shot count. Elsewhere it uses the packet's shot count.
    /// </summary>
    void OnEnter_HOLE_RESULT()
    {
        if (shot_result_packet == null)
        { return; }

        int currPar = mapinfo_par;
        int comparePar = 0;

        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP)
        {
            comparePar = (CommonDataCenter.m_PVPModeData.m_ShotCount - currPar);
        }
        else
        {
            comparePar = shot_result_packet.current_hole_score.shot_count - currPar;
        }

        InGameUI.InstantScoreList.Init(shot_result_packet.scores.ToArray(), comparePar, shot_result_packet.current_hole_score.shot_count);

        //BGM
        SoundManager.StopBGMFadeOut();

        #region 스테이지모드 
        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
        {
            // The cast assumes that every stage-mode result packet is the stage-mode shot result
            // type.
            Shared.StageMissionProgressList stageMissionProgress = ((GARVEDEX.SC_StageModeShotResult)shot_result_packet).missionProgress;

            if (stageMissionProgress != null)
            {
                // Scores the stage missions. A cleared essential mission sets Success_Clear. The
                // first uncleared essential one sets Failed and stops the loop. Each cleared
                // optional mission steps the enum to its next numeric value. statgeClearReulst is
                // a field and is not reset in this method, so it starts from its earlier value. An
                // essential clear overwrites any steps counted before it.
                for (int i = 0; i < stageMissionProgress.missions.Count; i++)
                {
                    Shared.StageMissionUnitProgress item = stageMissionProgress.missions[i];

                    if (item != null)
                    {
                        if (item.isEssential)
                        {
                            if (item.isClear)
                            {
                                statgeClearReulst = eStageMissionClear.Success_Clear;
                            }
                            else
                            {
                                statgeClearReulst = eStageMissionClear.Failed;
                                break;
                            }
                        }
                        else
                        {
                            if (item.isClear)
                            {
                                statgeClearReulst++;
                            }
                        }
                    }
                }

                //전체클리어갯수 == eStageMissionClear만큼 : 만점
                if (stageMissionProgress.missions.Count == (int)statgeClearReulst)
                {
                    statgeClearReulst = eStageMissionClear.Success_All;
                }
            }

            // Holes before the last play the normal par-based ceremony. The last hole plays a
            // ceremony chosen by the clear result, and an enum value not listed in the switch
            // plays none.
            if (CommonDataCenter.Provider.CurrentHoleOrder < CommonDataCenter.Provider.TotalHoleCount)
            {
                //진행홀수(all이랑 클리어일때만 진행)
                Ceremony_Par(comparePar);
            }
            else
            {
                switch (statgeClearReulst)
                {
                    case eStageMissionClear.Success_Clear:
                        Ceremony_Par(0);    //1개클리어
                        break;
                    case eStageMissionClear.Success_Clear1:
                        Ceremony_Birdie();  //2개
                        break;
                    case eStageMissionClear.Success_Clear2:
                    case eStageMissionClear.Success_All:
                        Ceremony_Eagle();   //3개
                        break;
                    case eStageMissionClear.Failed:
                        Ceremony_Bogey();    //실패
                        break;
                }
            }
        }
        #endregion
        else
        {
            // Picks the ceremony by score against par: -2 or better is an eagle, -1 a birdie, 0 a
            // par and +1 a bogey. Anything worse is a double bogey, and the last two branches do
            // the same thing.
            if (comparePar <= -2)
            {
                Ceremony_Eagle();
            }
            else if (comparePar <= -1)
            {
                Ceremony_Birdie();
            }
            else if (comparePar <= 0)
            {
                Ceremony_Par();
            }
            else if (comparePar <= 1)
            {
                Ceremony_Bogey();
            }
            else if (comparePar > currPar)
            {
                Ceremony_DBogey();
            }
            else
            {
                Ceremony_DBogey();
            }
        }


        // The face value is set by the ceremony that just ran, such as SMILE in Ceremony_Eagle.
        if (character != null && character.face != null)
        {
            character.face.isLobby = false;
            character.face.mkFace(face);
        }

        // At game end, stage mode picks one of four story scripts from two flags: whether the
        // mission is complete and whether a gift box was collected. Other modes always show
        // HOLE_END, still using the stage data's game_idx.
        if (shot_result_packet.isGameEnd == 1)
        {
            if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
            {
                bool is_clear = ((GARVEDEX.SC_StageModeShotResult)shot_result_packet).mission_complete;
                bool is_gift = Flying_ItemManager.instance.isGetGiftBox();
                eStoryScriptShowType script_show_type = eStoryScriptShowType.MAX;

                if (is_clear && is_gift)
                {
                    script_show_type = eStoryScriptShowType.HOLE_END_GIFT_CLEAR;
                }
                else if (is_clear && !is_gift)
                {
                    script_show_type = eStoryScriptShowType.HOLE_END_CLEAR;
                }
                else if (!is_clear && is_gift)
                {
                    script_show_type = eStoryScriptShowType.HOLE_END_GIFT_FAIL;
                }
                else if (!is_clear && !is_gift)
                {
                    script_show_type = eStoryScriptShowType.HOLE_END_FAIL;
                }

                StoryScriptManager.Instance.InitStory(script_show_type, CommonDataCenter.m_GlobalStageModeData.game_idx);
                StoryScriptManager.Instance.ShowStory(script_show_type, CommonDataCenter.m_GlobalStageModeData.game_idx);
            }
            else
            {
                StoryScriptManager.Instance.InitStory(eStoryScriptShowType.HOLE_END, CommonDataCenter.m_GlobalStageModeData.game_idx);
                StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.HOLE_END, CommonDataCenter.m_GlobalStageModeData.game_idx);
            }

        }

        HoleCupEffect.Deactivate();
        CameraManager.SendMessage(eCameraMessage.Transit_Hole_Result);



        if (ball_trail_obj != null)
        {
            ball_trail_obj.SetActive(false);
        }
    }

    /// <summary>
    /// Waits until at least 3.5 s have passed and the game is 0.5 s past both the sequencer's
    /// animation time and the character's animation length. An open popup stops all progress.
    /// </summary>
    void OnUpdate_HOLE_RESULT()
    {
        if (isPopupOepn == true)
        {
            return;
        }

        if (GetElapsedTimeInState () >= 3.5f && GetElapsedTimeInState() >= characterSequencer.GetCurrentAnimationTime() + 0.5f)
        {
            if (GetElapsedTimeInState() <= character.GetAnimationLength() + 0.5f)
            {
                return;
            }

            // In PVP, progress waits for isReservePVP_UserEndGameNotify_PK. After 30 s, a popup
            // leading to the login scene is shown once, and the popup flag then blocks further
            // updates.
            if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP && isReservePVP_UserEndGameNotify_PK == false)
            {
                if (GetElapsedTimeInState() > 30.0f && isPopupOepn == false)
                {
                    isPopupOepn = true;
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_44"), SceneChanger.instance.GoToLoginScene, PopupColorType.Yellow, false);
                }
                return;
            }

            // In PVP outside bot editing, the next user's shot scene runs while scene shots
            // remain. Once none remain, control falls through to SCOREBOARD.
            if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP && CommonDataCenter.isEditingBotData == false)
            {
                if (is_my_current_hole_end == false)
                {
                    is_my_current_hole_end = true;
                }

                if (cur_pvp_scene_shot_count < cur_pvp_scene_shot_max_count)
                {
                    CameraManager.Hide_Birdie_Effect();
                    cur_pvp_user_order++;
                    SetState(InGameState.PVP_USER_SHOT_SCENE);
                    return;
                }                
            }
            else
            {
                // Outside PVP, the state waits while a story script is showing. A single-map game
                // outside vs mode goes straight to SCOREBOARD_RESULT.
                if (StoryScriptManager.Instance.IsStoryActive())
                {
                    return;
                }

                List<int> mapList = CommonDataCenter.Provider.GetMapIndices(0, -1);
                if (mapList.Count == 1 && isVsMode == false)
                {
                    SetState(InGameState.SCOREBOARD_RESULT);
                    return;
                }
            }
            characterSequencer.CurrentAnimationStop();
            SetState(InGameState.SCOREBOARD);
        }
    }
    void OnExit_HOLE_RESULT()
    {
        InGameUI.ShotResultObj.gameObject.SetActive(false);
        InGameUI.HoleResult.gameObject.SetActive(false);
        InGameUI.InstantScoreList.gameObject.SetActive(false);
        InGameUI.DistanceMeter.gameObject.SetActive(false);
    }
    /// <summary>
    /// Plays one of three eagle ceremonies at random, with a smile face and the birdie camera
    /// effect. Poses 0 and 2 always hide the tool, and pose 1 hides it only for DEFAULT_GUY. The
    /// animation is chosen by adding rnd to CEREMONY_EAGLE_1, so the three ceremony values must be
    /// consecutive. The sequencer gets the same animation, and its timing decides when HOLE_RESULT
    /// can leave.
    /// </summary>
    void Ceremony_Eagle()
    {
        CameraManager.Show_Birdie_Effect();
        face = FaceMaker.Face.SMILE;
        int rnd = UnityEngine.Random.Range(0, 3);
        if (rnd == 0)
        {
            mainChar.DeactiveTool();
        }
        else if (rnd == 1)
        {
            if (character.character_code == Shared.CharacterCode.DEFAULT_GUY)
            {
                mainChar.DeactiveTool();
            }
        }
        else
        {
            mainChar.DeactiveTool();
        }
        character.PlayAnimation(Shared.eAnimation.CEREMONY_EAGLE_1 + rnd, false);
        characterSequencer.PlaySequencer(Shared.eAnimation.CEREMONY_EAGLE_1 + rnd);
    }
}
