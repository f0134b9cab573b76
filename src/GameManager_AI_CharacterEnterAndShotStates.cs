/*
 * Runs the AI player's turn in the in-game state machine, from the character's entrance until the
 * ball is struck. Each state has enter, update and exit handlers, and the update handlers poll
 * time in state, the shot gauge or a packet status slot, then call SetState to advance: roughly
 * intro, then ready to shot or putt, then SHOT_STEP_1, then SHOT_STEP_3, then whichever state
 * DecideShotCamState picks. Shot values reach ShotInfo through ProcessDoShot, which also flags the
 * SC_DO_SHOT slot that OnUpdate_SHOT_STEP_3 consumes. Fields such as state_update_time, hit_anim,
 * hit_timing and niceshot_state are set on enter and read on update, so the enter handler must run
 * first.
 */
using System;
using System.Linq;
using UnityEngine;
using Shared;
using NetClientLib;
using ICSharpCode.SharpZipLib.Zip;
using GARVEDEX;

public partial class GameManager_AI : StateMachine<InGameState, InGameMessage>
{
    //------------------------------------------------------------------------ 인트로

    private void OnEnter_INTRO_CHARACTER_ENTER()
    {
        // Resets the face to neutral before the entrance; the null checks let this run for a
        // character without a face component.
        face = FaceMaker.Face.NORMAL;
        if(character != null && character.face != null)
            character.face.mkFace(face);
        
        RecommendedDestination = Ground.GetBestViewPoint( shot_start_pos );
        
        Vector3 shot_direction = recommended_dest - shot_start_pos;
        // The angle is the XZ heading of the vector toward the recommended point plus a quarter
        // turn; e.g. a direction of (0, 0, 1) gives Atan2(1, 0) = π/2, so the stored angle is π,
        // while (1, 0, 0) gives 0 + π/2 = π/2.
        ShotInfo.shot_angle = Mathf.Atan2( shot_direction.z, shot_direction.x ) + Mathf.PI / 2f;

        mainChar.gameObject.SetActive( true );
        // The ball stays hidden during the entrance; OnEnter_READY_TO_SHOT turns it back on.
        ball.gameObject.SetActive( false );

        mainChar.ActiveTool( true ); //캐릭터가 클럽을 들고있도록 한다.       
        PuttingGrid.gameObject.SetActive( false );

        RepositionClub(null);
        
        is_character_enter = true;

        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
            PvpCharacterArrangement(true, shot_start_pos);
        
        // Random.Range with ints excludes the upper bound, so idx is 0, 1 or 2 with equal chance,
        // one per entrance animation.
        int idx = UnityEngine.Random.Range(0, 3);

        if(idx == 0)
        {
            character.PlayAnimation(eAnimation.SHOT_ENTER_1);
            // state_update_time is how long OnUpdate_INTRO_CHARACTER_ENTER waits before leaving
            // the state; the first two animations get 4 seconds.
            state_update_time = 4.0f;
        }
        else if(idx == 1)
        {
            character.PlayAnimation(eAnimation.SHOT_ENTER_2);
            state_update_time = 4.0f;
        }
        else
        {
            character.PlayAnimation(eAnimation.SHOT_ENTER_3);
            // The third animation gets 1.75 + 3.75 = 5.5 seconds.
            state_update_time = 1.75f + 3.75f;
        }

        character.SetTransparency( 1.0f );

        // On the first hole there is no earlier score, so a fixed first-hole greeting plays
        // instead of a judgement on the score so far.
        if(hole_number == 1)
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.ENTER_1ST, 0.5f);
        }
        else
        {
            // Totals par and strokes over every hole already recorded as valid, checking holes 1
            // up to MAX_HOLE_SINGLE_GAME; shot_score_array is indexed from zero, hence i-1.
            int sum_par = 0;
            int sum_result = 0;
            for(int i=1; i<=constants.MAX_HOLE_SINGLE_GAME; i++)
            {
                if(score_list_before_this_hole.IsValidHole(i))
                {
                    sum_par += course_info.GetHoleInfo(i).Par;
                    sum_result += score_list_before_this_hole.shot_score_array[i-1];
                }
            }

            // Level with or under par picks the good voice line and over par the bad one; e.g.
            // pars 4 + 3 = 7 against scores 5 + 3 = 8 gives ENTER_BAD.
            if(sum_par >= sum_result)
            {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.ENTER_GOOD, 0.5f);
            }
            else if(sum_par < sum_result)
            {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.ENTER_BAD, 0.5f);
            }
        }

        ///* 이벤트 effect 관련 *///
        
        if ((eventObject != null) && (ball.name.Contains("ball12")))    // 이벤트 공을 사용했을 경우
        {
            eventObject.SetActive(true);
            // The event object sits at a fixed offset from the shot start, rotated about Y by
            // current_angle so it keeps the same place relative to the aim, and it is yawed by the
            // same angle in degrees.
            Vector3 offset = NSUtils.RotateVectorYAxis(new Vector3(-0.0125f, 0f, -0.45f), current_angle);
            eventObject.transform.localPosition = shot_start_pos + offset;
            eventObject.transform.localEulerAngles = -Vector3.up * (current_angle * Mathf.Rad2Deg);
            // Clearing genEventEffect arms the one-time burst in OnUpdate_INTRO_CHARACTER_ENTER.
            genEventEffect = false;
        }
        
        
        CameraManager_AI.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);

        // The predictor stays off during the entrance; OnEnter_READY_TO_SHOT activates it again.
        ShotPredictor.Deactivate(false);
    }
    
    private void OnUpdate_INTRO_CHARACTER_ENTER()
    {
        // Once the entrance time set on enter has passed, a ball that starts on the green goes to
        // putting and any other ball goes to the normal shot setup; the return skips the aiming
        // update for that frame.
        if (GetElapsedTimeInState() >= state_update_time)
        {
            if(is_start_green)
                SetState(InGameState.READY_TO_PUTT);
            else
                SetState(InGameState.READY_TO_SHOT);
            return;
        }
            
        SetReadyToShotAngle();

        // When the event object's first child has finished its legacy animation, a stress effect
        // spawns at the object's position and the object is hidden; setting genEventEffect keeps
        // this from firing again on later frames.
        if((bool)eventObject && (eventObject.activeSelf == true) && ((eventObject.transform.GetChild(0).animation.isPlaying) == false) && (genEventEffect == false))
        {
            ParticleEffectManager effect = EffectGenerator.GenerateEffectPrefab(eInGameEffect.EVENT_STRESS, eventObject.transform.position, Vector3.zero, this.gameObject, false).GetComponent<ParticleEffectManager>();
            eventObject.SetActive(false);
            genEventEffect = true;
        }
    }
    
    private void OnExit_INTRO_CHARACTER_ENTER()
    {
        
    }


    //------------------------------------------------------------------------ 샷 입력 대기

    private void OnEnter_READY_TO_SHOT()
    {
        // The tip label greets the AI user at order 0 as taking its turn and shows any other order
        // as the opponent calculating; both read the nickname from m_AIUserInfoList by
        // aiUserOrder, so that index must exist.
        GetInGameUI().AITip.SetActive(true);

        if(aiUserOrder == 0)
        {
            GetInGameUI().aiLabel.text = CommonDataCenter.m_AIUserInfoList[aiUserOrder].userNickname + "님의 차례에요!";
        }
        else
        {
            GetInGameUI().aiLabel.text = "상대방" + " " + CommonDataCenter.m_AIUserInfoList[aiUserOrder].userNickname + " " + "계산 중!";
        }

        m_ball_ready = true;

        AIGameManager.Instance.SetGameEnvironment();

        // Wind is read from the environment that SetGameEnvironment has just set, so these steps
        // must stay in this order.
        ShotInfo.shot_init.wind_dir = CommonDataCenter.game_environment.wind_dir;
        ShotInfo.shot_init.wind_speed = CommonDataCenter.game_environment.wind_speed;

        string ground_tag = string.Empty;
        // The ball is dropped onto the terrain at the start XZ; IntersectPoint also reports the
        // surface tag used below to classify the lie, and the ground height becomes the shot's
        // start_y.
        Vector3 ball_local_pos = Ground.IntersectPoint(shot_start_pos.x, shot_start_pos.z, out ground_tag);

        ball.transform.localPosition = ball_local_pos;
        ShotInfo.shot_init.start_y = ball_local_pos.y;

        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);

        // A nonzero is_shot means a shot result is already held, so its angle is kept and its club
        // is reselected further down; only a fresh turn aims at the recommended point.
        if(ShotInfo.is_shot == 0)
        {
            Vector3 shot_direction = recommended_dest - shot_start_pos;
            ShotInfo.shot_angle = Mathf.Atan2( shot_direction.z, shot_direction.x ) + Mathf.PI / 2f;
        }

        // The tee zone outranks the surface tag, and a tag not listed here leaves ShotLandType at
        // its previous value.
        bool IsInTeeShotZone = Ground.IsInTeeShotZone( shot_start_pos.x, shot_start_pos.z );
        if(IsInTeeShotZone)
        {
            ShotLandType = eShotLandType.TEESHOT;
        }
        else if(ground_tag == "Fairway")
        {
            ShotLandType = eShotLandType.FAIRWAY;
        }
        else if(ground_tag == "Rough")
        {
            ShotLandType = eShotLandType.ROUGH;
        }
        else if(ground_tag == "Bunker")
        {
            ShotLandType = eShotLandType.BUNKER;
        }
        else if(ground_tag == "Green")
        {
            ShotLandType = eShotLandType.GREEN;
        }
        
        // Leaves map view and resets the map size to 60 and the exploration offset to zero, so
        // each turn starts from the default camera framing.
        m_is_in_mapview = false;
        CameraManager_AI.map_view_size = 60f;
        CameraManager_AI.delta_exploring = Vector2.zero;

        InGameUI.OnMsg_ReadyToShot();
        
        if(ShotInfo.is_shot != 0)
        {
            InGameUI.ClubChanger.SelectTool(ShotInfo.shot_club_number, true);
        }
        
        ball.gameObject.SetActive( true );
        ball.SendMessage(eBallMessage.Transit_ReadyToShot);
        ball.rigidbody.useGravity = true;

        mainChar.gameObject.SetActive( true );
        mainChar.ActiveTool( false );
        mainChar.ActiveClubEffect( true );
        mainChar.ActiveClubTrailEffect(false);        

        // Picks one of two idle swing poses with equal chance; the int upper bound 2 is excluded.
        int idx = UnityEngine.Random.Range(0,2);

        if(idx == 0)
            character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_1);
        else
            character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_2);

        character.SetTransparency( 1.0f );

        RepositionClub(null);

        PuttingGrid.gameObject.SetActive( false );
        PuttingBallPredictor.gameObject.SetActive( false );

        CameraManager_AI.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);

        // Physics.gravity is global in Unity, so this sets gravity to 10 units per second squared
        // downward for every rigidbody, not only the ball.
        Physics.gravity = new Vector3(0, -10f, 0);

        ShotPredictor.Activate();
        CameraDrag.delta = Vector2.zero;

        // The setup state lasts only 0.2 seconds before OnUpdate_READY_TO_SHOT moves on to
        // SHOT_STEP_1.
        state_update_time = 0.2f;
    }

    private void OnUpdate_READY_TO_SHOT()
    {
        if(GetElapsedTimeInState() >= state_update_time)
            SetState(InGameState.SHOT_STEP_1);
    }
    
    private void OnExit_READY_TO_SHOT()
    {
        bRewindFlag = false;
        // DontRequireReceiver lets the message pass silently when no component on the UI object
        // handles it.
        InGameUI.gameObject.SendMessage("onMsg_READY_TO_SHOT_EXIT", SendMessageOptions.DontRequireReceiver);
    }

    //------------------------------------------------------------------------ 샷 입력 1
    
    private void SetCharStanceByClubModel( eClubModelType model )
    {
        // Both branches set the gauge type, idle pose, putting grid and predictor, but the state
        // changes only between SHOT_STEP_1 and PUTT_STEP_1, so a call in any other state changes
        // visuals without a transition.
        if (model == eClubModelType.PUTTER)
        {
            InGameUI.ShotGauge.gameObject.SetActive( true );
            InGameUI.ShotGauge.Init(ShotGauge_Type.PUTT);

            character.PlayAnimation(eAnimation.SHOT_IDLE_PUTTING_1);
            PuttingGrid.gameObject.SetActive( true );
            PuttingGrid.NeedToUpdateMesh();
            PuttingGrid.meshUpdatedTime = Time.time;
            // A false puttingGridFlag stops OnUpdate_SHOT_STEP_1 from requesting a grid mesh
            // update each frame.
            puttingGridFlag = false;
            if( GetState() == InGameState.SHOT_STEP_1 )
            {
                SetState( InGameState.PUTT_STEP_1 );

                CameraManager_AI.SendMessage( eCameraMessage.Transit_ReadyToPut );
            }

            shotPredictor.Deactivate( false );
        }
        else
        {
            InGameUI.ShotGauge.gameObject.SetActive( true );
            InGameUI.ShotGauge.Init(ShotGauge_Type.SHOT);

            character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_1);
            PuttingGrid.gameObject.SetActive( false );
            // A true puttingGridFlag makes OnUpdate_SHOT_STEP_1 request a grid mesh update on
            // every frame.
            puttingGridFlag = true;
            if( GetState() == InGameState.PUTT_STEP_1 )
            {
                SetState( InGameState.SHOT_STEP_1 );

                CameraManager_AI.SendMessage( eCameraMessage.Transit_ReadyToShot_Normal );
            }

            shotPredictor.Activate();
        }
    }

    private void OnEnter_SHOT_STEP_1()
    {
        // Clears the rotation, drag and top-view input flags and the idle voice counter, so each
        // entry into step 1 starts fresh, including a return after a cancelled swing.
        m_is_rotating = false;
        m_drag_pressed = false;
        m_topview_Putt = false;
        m_rotate_amount = 0f;
        voiceState = 0;

        InGameUI.OnMsg_ShotStep1();
        
        // With a putter this hands over to SetCharStanceByClubModel, which moves to PUTT_STEP_1
        // when GetState already reports SHOT_STEP_1.
        if(selected_club.model_type == eClubModelType.PUTTER)
        {            
            SetCharStanceByClubModel(selected_club.model_type);
        }
        
        if(Tutorial_Manager_AI.Instance.is_tutorial)
        {
            eTutorialState_Global tutorial_state = Tutorial_Processor_AI.instance.GetState();
            // Entering step 1 advances the tutorial only from these loading states; other tutorial
            // states are not advanced here.
            if(tutorial_state == eTutorialState_Global.INGAME_STEP1_SHOT_LOADING ||
               tutorial_state == eTutorialState_Global.INGAME_STEP1_SHOT_FLY ||
               tutorial_state == eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING ||
               tutorial_state == eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING ||
               tutorial_state == eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING)
            {
                Tutorial_Processor_AI.instance.Process_Step();
            }
        }
        
        HoleCupEffect_AI.Activate();
        Ground.PlayAllObjectAnimation();

        character.SetTransparency( 1.0f );

        SetReadyToShotAngle();
        
        bShotPosCheatMode = false;
        
        // With appointGameIndex 0 the AI takes its shot as soon as the state is entered.
        if(CommonDataCenter.appointGameIndex == 0)
        {
            AIGameManager.Instance.Shot();
            return;
        }
    }

    private void OnUpdate_SHOT_STEP_1()
    {
        // While the stored shot progress has not been applied, step 1 goes straight to
        // SHOT_STEP_3, which rebuilds the shot from CommonDataCenter.m_progressGameInfo.
        if(CommonDataCenter.m_shot_progressed == false)
        {
                SetState(InGameState.SHOT_STEP_3);
                return;
        }

        if (puttingGridFlag == true)
        {
            PuttingGrid.NeedToUpdateMesh();
        }

        if (ShotInfo.is_shot != 0) //is_shot 이 클 경우는 샷이 끝난 상태이다.
        {
            SetState(DecideShotCamState() );
            return;
        }

        // Yaw for the backspin line comes from the hole-to-ball direction on the XZ plane: minus
        // the arcsine of the x part in degrees, mirrored to 180 minus that when z is zero or
        // positive. E.g. a ball due +x of the hole gives (1, 0), so -90 and then 270; due -z gives
        // (0, -1) and stays 0.
        Vector2 vDir2D = new Vector2(Ball_AI.GetBallPos().x - Ground.HOLECUP_POSITION.x, Ball_AI.GetBallPos().z - Ground.HOLECUP_POSITION.z).normalized;

        float angle = -Mathf.Rad2Deg * Mathf.Asin(vDir2D.x);

        if(vDir2D.y >= 0) angle = 180f - angle;

        if(backspinLineEF != null)
            backspinLineEF.transform.localEulerAngles = new Vector3(0, angle, 0);
            
        // Idle voice lines come at 1, 10 and 20 seconds in the state, once each as voiceState goes
        // from 0 to 3; in map view the line is skipped but the counter still advances, so a
        // skipped line never plays later.
        if(GetElapsedTimeInState() > 1.0f && voiceState == 0)
        {
            voiceState = 1;
            if(m_is_in_mapview == false)
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_SHOT, 0.5f);
        }
        else if(GetElapsedTimeInState() > 10.0f && voiceState == 1)
        {
            if(m_is_in_mapview == false)
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_SHOT, 0f);
                
            voiceState = 2;
        }
        else if(GetElapsedTimeInState() > 20.0f && voiceState == 2)
        {
            if(m_is_in_mapview == false)
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_SHOT, 0f);
            voiceState = 3;
        }

        // Aim, danger message and arrangement follow input only while a drag is held.
        if(m_drag_pressed == true)
        {
            SetReadyToShotAngle();
            InGameUI.CheckDangerMessage();
            ArrangementMoveUpdate();
        }
                
        if( blackholeRingEF != null )
        {
            // The black hole ring and backspin line show only while used_skill_idx equals their
            // own skill index and are hidden otherwise, so a skill change toggles them on the next
            // frame.
            if( used_skill_idx == 509 ) //스킬 사용
                blackholeRingEF.Activate();
            else
                blackholeRingEF.Deactivate();
        }
        
        if( backspinLineEF != null )
        {
            if( used_skill_idx == 508 ) //스킬 사용
                backspinLineEF.Activate();
            else
                backspinLineEF.Deactivate();
        }
        
        // The player effect shows only when the camera is more than 8 units from the ball and in
        // one of the two ready-to-shot camera states; any other camera state hides it.
        float distance = (Ball_AI.GetBallPos() - CameraManager_AI.GetCameraPosition()).magnitude;
        
        if(distance > 8f &&
            (CameraManager_AI.GetState() == eCameraState.ReadyToShot_Normal ||
            CameraManager_AI.GetState() == eCameraState.ReadyToShot_Landing))
        {
            pvpUserEffectManager.Show();
        }
        else
        {
            pvpUserEffectManager.Hide();
        }
    }

    private void OnUpdate_SHOT_STEP_1_CheatMode()
    {
        // Moves ball and camera together by one world unit per frame; keys are checked in W, S, A,
        // D order and each overwrites the last, so D wins over A and S over W when held together.
        // The two cross products point to opposite sides of the aim.
        Vector3 delta_char_pos = Vector3.zero;
        if( Input.GetKey( KeyCode.W ) )
            delta_char_pos = shot_direction.normalized;
        if( Input.GetKey( KeyCode.S ) )
            delta_char_pos = -shot_direction.normalized;
        if( Input.GetKey( KeyCode.A ) )
            delta_char_pos = Vector3.Cross( Vector3.up, shot_direction ).normalized;
        if( Input.GetKey( KeyCode.D ) )
            delta_char_pos = Vector3.Cross( shot_direction, Vector3.up ).normalized;

        userData.ball.transform.position += delta_char_pos;

        CameraManager_AI.transform.position += delta_char_pos;
    }

    private void OnExit_SHOT_STEP_1()
    {
        InGameUI.OnMsg_ShotStep1_Exit();        
    }

    //------------------------------------------------------------------------ 파워 게이지

    private void OnEnter_SHOT_STEP_2()
    {
        // m_deincreasing_time and m_is_shot_update drive the one-time switch to the downswing
        // animation in OnUpdate_SHOT_STEP_2.
        m_deincreasing_time = 0f;
        m_is_shot_update = false;

        m_is_rotating = false;
        Ground.StopAllObjectAnimation();

        InGameUI.ShotGauge.Activate();        
        InGameUI.OnMsg_ShotStep2();

        character.PlayShotAnimation(ShotState.SHOT_INCREASING);
        
        CameraManager_AI.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
    }

    private void OnUpdate_SHOT_STEP_2()
    {
        // A gauge released back to zero (stopped) counts as a cancelled swing and returns to
        // step 1.
        if(InGameUI.ShotGauge.gaugeValue == 0.0f && InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Stop)
        {
            character.PlayShotAnimation(ShotState.SHOT_CANCEL);
            SetState(InGameState.SHOT_STEP_1);
        }
        else if(InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.End)
        {
            SetState(InGameState.SHOT_STEP_3);
        }
        else if(InGameUI.ShotGauge.gaugeValue > 0.0f && InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Decide_Power && InGameUI.ShotGauge.IsInDecreasing() == false)
        {
            if(m_is_shot_update == false)
            {
                m_deincreasing_time += UnityEngine.Time.deltaTime;
                if(m_deincreasing_time >= (gauge_full_time - GetInGameUI().ShotGauge.shot_time))
                {
                    m_is_shot_update = true;
                    m_deincreasing_time = 0f;
                    
                    character.PlayShotAnimation(ShotState.SHOT_DEINCREASING);
                }
            }
        }
    }

    private void OnExit_SHOT_STEP_2()
    {
        InGameUI.ShotGauge.Deactivate();
    }


    //------------------------------------------------------------------------ 샷 입력 3

    private void OnEnter_SHOT_STEP_3()
    {
        // Only the manual auto-game type builds a shot here; other types enter the state without
        // one.
        if( AutoGameManager.Instance.GetAutoGameType() != eAutoGameType.MANUAL )
            return;

        mainChar.ActiveClubEffect( false );
        
        //CS_DO_SHOT을 보내지 않은 상태
        if(CommonDataCenter.m_shot_progressed == false)
        {
            Shared.ShotProgress shotInfoFromPacket;

            //SC_DO_SHOT로 보낸 넘들은 다 디코딩 되서 원래 값으로 돌아오는데
            //잔디관련 값들은 암호화가 되있지 않아서 여기서 다시 복구해줘야함.
            shotInfoFromPacket = ShotProgress_Secure.SecureToOrigin(CommonDataCenter.m_progressGameInfo);

            GARVEDEX.SC_DoShot sc_doshot_packet = new GARVEDEX.SC_DoShot();
            sc_doshot_packet.error_info.error_code = Shared.eErrorCode.ERR_SUCCEED;
            sc_doshot_packet.shot_angle = shotInfoFromPacket.shot_angle;
            sc_doshot_packet.power_gauge_amount = shotInfoFromPacket.power_gauge_amount;
            sc_doshot_packet.timing_value = shotInfoFromPacket.timing_value;
            sc_doshot_packet.hit_value = shotInfoFromPacket.hit_value;
            sc_doshot_packet.decided_shot_distance = shotInfoFromPacket.decided_shot_distance;
            sc_doshot_packet.is_perfect_shot = shotInfoFromPacket.is_perfect_shot;
            sc_doshot_packet.shot_club_number = shotInfoFromPacket.shot_club_number;
            sc_doshot_packet.landing_area_value = shotInfoFromPacket.landing_area_value;
            ProcessDoShot(sc_doshot_packet);

            // Marking the progress as applied keeps OnUpdate_SHOT_STEP_1 from sending the turn
            // back here.
            CommonDataCenter.m_shot_progressed = true;

            Ground.StopAllObjectAnimation();
        }
        else
        {
            // Power scales the full shot distance by the gauge fill; e.g. 250 × 0.8 = 200.
            float power = shot_max_distance_full * InGameUI.ShotGauge.gaugeValue;
            
            // timing stays 0 when x is exactly zero after the adjustment below.
            float timing = 0.0f;
            float x = InGameUI.ShotGauge.timingValue; // 원본 x값을 x로 받아서 쓴다.
            // x값을 손대며 처리하는 코드
            if ( x < -1.0f || x > 1.0f )
            {
                // Values beyond ±1 are pulled one unit toward zero, e.g. 1.4 becomes 0.4 and -1.3
                // becomes -0.3; values within ±1 are left as they are.
                if(x < 0.0f)
                {
                    x += 1.0f;
                }
                else if(x > 0.0f)
                {
                    x -= 1.0f;
                }
            }

            if(x > 0.0f) // 오른쪽으로 회전함 -> 오른쪽으로 날아가는 공에 해당하는 값 생성
            {
                // Random.Range with floats includes both ends, so a positive x yields 90 to 180
                // degrees and a negative x 180 to 270 degrees, converted to radians.
                timing = (float)UnityEngine.Random.Range(90f, 180f) * Mathf.Deg2Rad;
            }
            else if(x < 0.0f) // 왼쪽으로 회전함 -> 왼쪽으로 날아가는 공에 해당하는 값 생성
            {
                timing = (float)UnityEngine.Random.Range(180f, 270f) * Mathf.Deg2Rad;
            }
            
            // The raw gauge timingValue goes out as the timing argument and the random angle above
            // as hit_value, followed by the distance computed from power.
            SendPK_CS_DO_SHOT((byte)Ball_AI.RayCastGroundTagEnum_Static(), current_angle, InGameUI.ShotGauge.gaugeValue, InGameUI.ShotGauge.timingValue, timing, power, InGameUI.ShotGauge.isPerfectShot, (byte)selected_club_kind_detail, ShotPredictor.landingAreaValue);
        }
    }
    
    /// <summary>
    /// Fills a client shot packet from the arguments plus the start position, skill index and the
    /// current ball and club item indices.
    /// </summary>
    public void SendPK_CS_DO_SHOT(byte ground, float angle, float gauge, float timing, float hit_value, float decided_distance, bool is_perfect_shot, byte club_number, float landing_value)
    {     
        PacketResult[(int)ePACKET_INDEX.PACKET_CS_DO_SHOT] = (int)ePacketStatus.Idle;

        CS_DoShot cs_packet = new CS_DoShot();
        cs_packet.shot_ground = ground;
        cs_packet.shot_angle = angle; 
        cs_packet.power_gauge_amount = gauge;    
        cs_packet.timing_value = timing;
        cs_packet.hit_value = hit_value;
        cs_packet.decided_shot_distance = decided_distance;
        // The perfect flag travels as a byte, 1 for perfect and 0 otherwise.
        cs_packet.is_perfect_shot = (byte)(is_perfect_shot?1:0);
        cs_packet.shot_club_number = club_number;
        cs_packet.landing_area_value = landing_value; 
        cs_packet.start_x = shot_start_pos.x;
        cs_packet.start_y = shot_start_pos.y;
        cs_packet.start_z = shot_start_pos.z;
        cs_packet.skill_item_index = ShotInfo.shot_init.used_skill_idx;
        cs_packet.ball_index = CommonDataCenter.GetCharacterDetail().ball_instance.item_index;
        cs_packet.club_index = CommonDataCenter.GetCharacterDetail().base_club_instance.item_index;
               
        // The same values are mirrored into an SC_DoShot and handed to ProcessDoShot at once, so
        // ShotInfo holds the shot and the SC_DO_SHOT slot reads Success before the next update.
        SC_DoShot sc_doshot_packet = new SC_DoShot();
        sc_doshot_packet.shot_angle= angle;
        sc_doshot_packet.power_gauge_amount = gauge;
        sc_doshot_packet.timing_value = timing;
        sc_doshot_packet.hit_value = hit_value;
        sc_doshot_packet.decided_shot_distance = decided_distance;
        sc_doshot_packet.is_perfect_shot = (byte)(is_perfect_shot?1:0);
        sc_doshot_packet.shot_club_number = club_number;
        sc_doshot_packet.landing_area_value = landing_value;
                     
        ProcessDoShot(sc_doshot_packet);
    }

    /// <summary>
    /// Both the stored-progress path and SendPK_CS_DO_SHOT deliver a shot through here, copying the
    /// packet into ShotInfo.
    /// </summary>
    private void ProcessDoShot(GARVEDEX.SC_DoShot packet)
    {
        // Hides the AI tip shown on entering READY_TO_SHOT, so the label goes away once the shot's
        // values are in.
        GetInGameUI().AITip.SetActive(false);

        // Records on the time handler that no do-shot request is pending and that the response
        // succeeded.
        Time_Handler.Instance.m_isSendDoShot = false;
        Time_Handler.Instance.m_isDoShotResponseSucceed = true;

        ShotInfo.shot_angle = packet.shot_angle;
        ShotInfo.power_gauge_amount = packet.power_gauge_amount;
        ShotInfo.timing_value = packet.timing_value;
        ShotInfo.hit_value = packet.hit_value;
        ShotInfo.decided_shot_distance = packet.decided_shot_distance;
        ShotInfo.is_perfect_shot = packet.is_perfect_shot;
        ShotInfo.shot_club_number = packet.shot_club_number;
        ShotInfo.landing_area_value = packet.landing_area_value;

        // OnUpdate_SHOT_STEP_3 polls this slot, and Success there moves on to the shot camera
        // state.
        PacketResult[(int)ePACKET_INDEX.PACKET_SC_DO_SHOT] = (int)ePacketStatus.Success;
    }
    
    private void OnUpdate_SHOT_STEP_3()
    {
        // Any non-idle status is consumed and reset to Idle; only Success changes state, so any
        // other status leaves the state waiting for a later result.
        if(PacketResult[(int)ePACKET_INDEX.PACKET_SC_DO_SHOT] != (int)ePacketStatus.Idle)
        {
            switch(PacketResult[(int)ePACKET_INDEX.PACKET_SC_DO_SHOT])
            {
            case (int)ePacketStatus.Success:
                SetState(DecideShotCamState() );
                break;
            default:
                break;
            }

            PacketResult[(int)ePACKET_INDEX.PACKET_SC_DO_SHOT] = (int)ePacketStatus.Idle;
        }
    }
    
    private void OnExit_SHOT_STEP_3()
    {
        pvpUserEffectManager.Show();
    }

    //------------------------------------------------------------------------ 비우호시 공을 쳤을 때의 연출

    private Shared.eAnimation DecideShotAnim(int shotType = 0)
    {
        // Starts from the animation tied to the used skill; a putter without skill 503 is forced
        // to LOBBY_IDLE_1.
        Shared.eAnimation anim = NSUtils.GetAnimationBySkill(used_skill_idx);

        if(selected_club.model_type == eClubModelType.PUTTER && used_skill_idx != 503)
            anim = Shared.eAnimation.LOBBY_IDLE_1;

        // The club-based choice applies only when the animation so far has underlying value 0;
        // putters pick one of three putting swings at random, while wedges and other clubs take
        // the second variant when shotType is 1.
        if(anim == 0)
        {
            if(selected_club.model_type == eClubModelType.PUTTER)
            {
                int idx = UnityEngine.Random.Range(0, 3);
                if(idx == 0)
                    return Shared.eAnimation.SHOT_PUTTING_1;
                else if(idx == 1)
                    return Shared.eAnimation.SHOT_PUTTING_2;
                else
                    return Shared.eAnimation.SHOT_PUTTING_3;
            }
            else if(selected_club.model_type == eClubModelType.WEDGE)
            {
                if(shotType == 1)
                    return Shared.eAnimation.SHOT_APPROACH_2;
                else
                    return Shared.eAnimation.SHOT_APPROACH;
            }
            else
            {
                if(shotType == 1)
                    return Shared.eAnimation.SHOT_DRIVE_2;
                else
                    return Shared.eAnimation.SHOT_DRIVE;
            }
        }
        return anim;
    }
    
    private Shared.eAnimation DecideShotAnim(int skill_idx, int club_idx)
    {
        Shared.eAnimation anim = NSUtils.GetAnimationBySkill(skill_idx);

        // As in the other overload, club indices 14 and 15 force LOBBY_IDLE_1 unless the skill is
        // 503.
        if((club_idx == 14 ||
            club_idx == 15) && skill_idx != 503)
            anim = Shared.eAnimation.LOBBY_IDLE_1;

        if(anim == 0)
        {
            // No shotType variant exists here: putt detail types get a random putting swing, wedge
            // detail types always get SHOT_APPROACH, and anything not listed gets SHOT_DRIVE.
            switch(club_idx)
            {
            case (int)Shared.eClubDetailType.PUTT_LONG:
            case (int)Shared.eClubDetailType.PUTT_SHORT:
                int idx = UnityEngine.Random.Range(0, 3);
                    
                if(idx == 0)
                    return Shared.eAnimation.SHOT_PUTTING_1;
                else if(idx == 1)
                    return Shared.eAnimation.SHOT_PUTTING_2;
                else
                    return Shared.eAnimation.SHOT_PUTTING_3;
            case (int)Shared.eClubDetailType.WEDGE_PITCHING:
            case (int)Shared.eClubDetailType.WEDGE_APPROACH:
            case (int)Shared.eClubDetailType.WEDGE_SAND:
            case (int)Shared.eClubDetailType.WEDGE_LOB:
                return Shared.eAnimation.SHOT_APPROACH;
            default:
                return Shared.eAnimation.SHOT_DRIVE;
            }
        }
        return anim;
    }

    private void OnEnter_BEFORE_FLYING()
    {
        // hit_timing, taken from the chosen animation and character, is both the base for the
        // impact sound delay and the moment OnUpdate_BEFORE_FLYING moves to FLYING.
        hit_anim = DecideShotAnim(1);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);

        character.PlayShotAnimation(ShotState.SHOT_PLAY);
        
        // Sound priority is nice timing or perfect first, then a bunker lie, then wood, iron and
        // wedge, with a generic drive sound for other clubs; the bunker sound leads the hit by 0.2
        // s and the generic one by 0.15 s instead of 0.165 s.
        if(NSUtils.IsNiceShotTiming(timing_value) || is_perfect_shot)
        {
            //0.165f는 이펙트를 맞추기 위한것.
            SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - 0.165f);
        }
        else if(shot_land_type == eShotLandType.BUNKER)
        {
            SoundManager.PlayEffectSound(eEffectSound.SHOT_BUNKER, hit_timing - 0.2f);
        }
        else if(selected_club.model_type == eClubModelType.WOOD)
        {
            SoundManager.PlayEffectSound(eEffectSound.SHOT_WOOD, hit_timing - 0.165f);
        }
        else if(selected_club.model_type == eClubModelType.IRON)
        {
            SoundManager.PlayEffectSound(eEffectSound.SHOT_IRON, hit_timing - 0.165f);
        }
        else if(selected_club.model_type == eClubModelType.WEDGE)
        {
            SoundManager.PlayEffectSound(eEffectSound.SHOT_WEDGE, hit_timing - 0.165f);
        }
        else
        {
            SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, hit_timing - 0.15f);
        }

        EffectGenerator.GenerateEffectByAnimation_AI(hit_anim, mainChar.transform.position, mainChar.transform.eulerAngles, null, is_perfect_shot);

        CameraManager_AI.SendMessage(eCameraMessage.Transit_Before_Fly);

        ShotPredictor.Deactivate(true);
    }

    private void OnUpdate_BEFORE_FLYING()
    {

        // At the hit moment the state switches to FLYING, then the looping flight sound is chosen,
        // with perfect outranking nice timing and nice timing outranking normal.
        if(GetElapsedTimeInState ()>= hit_timing)
        {
            SetState(InGameState.FLYING);
            
            if(is_perfect_shot)
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_PERFECT, 0.1f, false);

            else if(NSUtils.IsNiceShotTiming(timing_value))
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);

            else
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NORMAL, 0.1f, false);
        }
    }

    private void OnExit_BEFORE_FLYING()
    {

    }

    //------------------------------------------------------------------------ 우호샷일 경우 출발 확인후 shot

    private void OnEnter_GOOD_SHOT()
    {
    }
    private void OnUpdate_GOOD_SHOT()
    {
    }
    private void OnExit_GOOD_SHOT()
    {
    }


    //------------------------------------------------------------------------ 나이스 샷일 경우
    
    private void OnEnter_NICESHOT()
    {
        // niceshot_state sequences OnUpdate_NICESHOT: at 0 the first frame sends the ball and
        // camera transitions, and at 1 it waits for hit_timing.
        niceshot_state = 0;

        // shotType 0 here selects the first variant for wedges and other clubs, unlike the
        // shotType 1 used by the other swing states.
        hit_anim = DecideShotAnim(0);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);

        character.PlayAnimation(hit_anim);
        
        SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, hit_timing - 0.165f);

        EffectGenerator.GenerateEffectByAnimation_AI(hit_anim, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);

        ShotPredictor.Deactivate(true);
    }

    private void OnUpdate_NICESHOT()
    {
        if(niceshot_state == 0)
        {
            niceshot_state = 1;
            ball.SendMessage(eBallMessage.Transit_ReadyToShot);
            CameraManager_AI.SendMessage(eCameraMessage.Transit_NiceShot);
        }
        else if(niceshot_state == 1)
        {
            if(GetElapsedTimeInState() >= hit_timing)
            {
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);
                SetState(InGameState.NICE_SHOT_FLYING);
            }
        }
    }

    private void OnExit_NICESHOT()
    {
    }


    //------------------------------------------------------------------------ 나이스샷 STOP

    private void OnEnter_NICESHOT_STOP()
    {
        // niceshot_state drives a five-step sequence in OnUpdate_NICESHOT_STOP.
        niceshot_state = 0;

        hit_anim = DecideShotAnim(1);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);

        character.PlayShotAnimation(ShotState.SHOT_PLAY);
        
        SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, hit_timing - 0.165f);

        EffectGenerator.GenerateEffectByAnimation_AI(hit_anim, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);        
    }

    private void OnUpdate_NICESHOT_STOP()
    {
        if(niceshot_state == 0)
        {
            // After the hit moment the camera starts its stop transition and the animation halts.
            if(GetElapsedTimeInState() > hit_timing)
            {
                CameraManager_AI.SendMessage(eCameraMessage.Transit_NiceShot_Stop);
                character.animation.Stop();
                niceshot_state = 1;
            }
        }
        else if(niceshot_state == 1)
        {
            // One frame later the swing is replayed from the hit offset, and on the frame after
            // that it is stopped again.
            character.PlayAnimationWithOffset(hit_anim, hit_timing);
            niceshot_state = 2;
        }
        else if(niceshot_state == 2)
        {
            character.animation.Stop();
            niceshot_state = 3;
        }
        else if(niceshot_state == 3)
        {
            // The pause lasts until 0.35 + 1.25 = 1.6 seconds past the hit moment; e.g. with
            // hit_timing 0.8 the swing resumes after 2.4 seconds in the state, and the next frame
            // moves to FLYING.
            if(GetElapsedTimeInState() > hit_timing + 0.35f + 1.25f)
            {                
                character.PlayAnimationWithOffset(hit_anim, hit_timing);

                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);
                niceshot_state = 4;
            }
        }
        else if(niceshot_state == 4)
        {
            SetState(InGameState.FLYING);
        }
    }

    private void OnExit_NICESHOT_STOP()
    {
    }

    //------------------------------------------------------------------------ PERFECT SHOT

    private void OnEnter_PERFECT_SHOT()
    {
        niceshot_state = 0;

        hit_anim = DecideShotAnim(1);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);

        character.PlayShotAnimation(ShotState.SHOT_PLAY);

        SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - 0.165f);

        EffectGenerator.GenerateEffectByAnimation_AI(hit_anim, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);

        // Narrows the camera field of view to 45 degrees for the perfect shot.
        CameraManager_AI.SetCameraFOV(45f, false);

        ShotPredictor.Deactivate(true);

        // hit_timing stays based on the shotType 1 animation chosen above, while hit_anim is
        // replaced by the shotType 0 choice; for putters each call makes its own random pick.
        hit_anim = DecideShotAnim(0);
    }
}
