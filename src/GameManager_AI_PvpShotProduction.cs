/*
 * Plays back recorded PvP shots one at a time, driven by a frame-by-frame state machine kept in
 * pvpProduction. Each frame, OnUpdate_PVP_USER_TOTAL_SHOT_SCENE either reports whether the match
 * is over, handles a skip request, loads the next recorded shot notify through
 * InitPVPShotProduction, or advances SetPVPShotProduction. A shot normally moves through
 * SHOT_IDLE, SHOT_PLAYING, SHOT_END_CAMERA, SHOT_RESULT, optionally SHOT_CEREMONY, then NEXT, and
 * ends a pass with ONE_PASS_END and PRODUCTION_END. pvp_scene_elapsed_time is shared by every
 * stage: each stage resets it to 0 on exit and treats 0 as its first frame. is_playing_pvp_scene
 * gates loading, so setting it false makes the next frame load a shot.
 */
using UnityEngine;

using Shared;
using static FaceMaker;

public partial class GameManager_AI : StateMachine<InGameState, InGameMessage>
{
	/// <summary>
	/// Called every frame in this state, and only one branch runs per frame. A reset from
	/// SetOnceProduction or SwitchUser_PVP, or the end of a shot in NEXT, sets is_playing_pvp_scene
	/// to false, and that makes the third branch load the shot. Otherwise the current stage is
	/// advanced, always with isAllReplay true.
	/// </summary>
	private void OnUpdate_PVP_USER_TOTAL_SHOT_SCENE()
	{
		if (this.pvpProduction == ePVPShotProduction.PRODUCTION_END)
        {
            if (progress_popup != null)
            {
                // The match counts as ended only if every listed user has cleared or has played at
                // least m_TotalHoleCount holes. The &= over an empty list leaves is_end true.
                bool is_end = true;
                for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
                {
                    is_end &= (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].game_clear || CommonDataCenter.m_PVPUserInfoUI_ItemList[i].playHoleCount >= CommonDataCenter.m_TotalHoleCount);
                }
            	progress_popup.SetPVPEnd(is_end);
            }

		}
		else if (progress_popup != null && !this.progress_popup.gameObject.activeSelf && cur_pvp_user_slot_index >= 0 && cur_pvp_scene_shot_count < CommonDataCenter.m_PVPUserInfoUI_ItemList[cur_pvp_user_slot_index].shotResultNotifyQueue.Count
            && this.pvpProduction != ePVPShotProduction.NEXT
            && this.pvpProduction != ePVPShotProduction.ONE_PASS_END
            && this.pvpProduction != ePVPShotProduction.PRODUCTION_END
            && is_skip_pvp_shot)
        {
            // A skip skips to the fade in NEXT, not to the result stages. The flag is cleared
            // first so one request skips only one shot. Elapsed is reset so NEXT sees its first
            // frame, and is_playing_pvp_scene is set so the loading branch does not run during the
            // fade.
            is_skip_pvp_shot = false;
            ball.Stop_PVP_Replay(true);
            CameraManager_AI.Hide_Birdie_Effect();
            pvp_scene_elapsed_time = 0f;
            is_playing_pvp_scene = true;
            panel_black.FadeInAndOut();
            this.pvpProduction = ePVPShotProduction.NEXT;
		}
		else if( (cur_pvp_user_slot >= 0) && !is_playing_pvp_scene )
        {
			// Finds the UI item whose slotNum matches the current slot, and stores its list index
			// for later use by the skip check and by NEXT.
			InGameUserMeta_AI curUserData = GetUserData(cur_pvp_user_slot);
            PVPUserInfoUI_Item pui = null;
			for(int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
				if(cur_pvp_user_slot == CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum)
                {
                    pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                    cur_pvp_user_slot_index = i;
                    break;
				}
			}
            // cur_playing_notify is set only when the shot counter is inside the queue. NEXT and
            // SwitchUser_PVP set it to null between shots, so a counter past the end normally
            // leaves it null and falls into the end-of-pass path.
            if(pui != null &&
				( cur_pvp_scene_shot_count >= 0 ) &&
				( cur_pvp_scene_shot_count < pui.shotResultNotifyQueue.Count ))
            {
                cur_playing_notify = pui.shotResultNotifyQueue[cur_pvp_scene_shot_count];
            }
            
            // With no user data, item or shot to play, the pass ends right away. The flags are set
            // so that no further loading happens and ONE_PASS_END runs its first-frame setup.
            if(curUserData == null || pui == null || cur_playing_notify == null)
            {
				if(curUserData != null) {
					curUserData.SetMetaActive(false);
				}
                is_playing_pvp_scene = true;
                pvp_scene_elapsed_time = 0f;
                cur_pvp_user_slot_index = -1;
                cur_pvp_scene_shot_count = 0;
                this.pvpProduction = ePVPShotProduction.ONE_PASS_END;
				return;
            }
			// InitPVPShotProduction must run before the minimap check below, because it creates
			// the ball trailer if needed and moves it to the shot's start position.
			curUserData.SetMetaActive(true);
			this.InitPVPShotProduction(curUserData, pui);
			is_playing_pvp_scene = true;

            this.InGameUI.MiniMap.miniMap.SetMinimapImg(Ground.IsInGreen(curUserData.ballTrailer.transform.localPosition) ? true : false);
            this.InGameUI.sprite_PVPShotSkip.gameObject.SetActive(true);
            this.pvpProduction = ePVPShotProduction.SHOT_IDLE;
        }
        else {
            // Every other frame advances the current stage. Passing true selects the replay-all
            // path in NEXT, which steps through the same user's queued shots.
            SetPVPShotProduction(true);
        }
    }

    /// <summary>
    /// Poses the user and sets up the ball, club, trail and intro UI for cur_playing_notify, and
    /// computes the timings that the stages use. pvp_scene_target_time is built from three parts:
    /// three times the hit timing, plus the trail duration returned by BallTrailer.Init, plus 2.
    /// That full value goes to the intro UI, then it is scaled by 0.3. Example: a hit at 0.5s gives
    /// 1.5, and a trail Init of 3 gives 1.5+3+2=6.5 for the UI. SHOT_PLAYING then waits
    /// 6.5*0.3=1.95s.
    /// </summary>
    private void InitPVPShotProduction(InGameUserMeta_AI curUserData, PVPUserInfoUI_Item pui)
    {   
		// The item's ball position is set to the shot's end point before playback starts.
		pui.ball_pos = this.cur_playing_notify.epos;

		
		curUserData.SetReadyToShotAngle(this.cur_playing_notify.club,
            new Vector3(this.cur_playing_notify.spos.x, this.cur_playing_notify.spos.y, this.cur_playing_notify.spos.z),
			new Vector3(this.cur_playing_notify.epos.x, this.cur_playing_notify.epos.y, this.cur_playing_notify.epos.z),
			pui.character_info.body.index);
		// The animation chosen here is reused three times: for the effect, for the hit timing, and
		// later by SHOT_IDLE when the swing is played.
		this.cur_pvp_scene_shot_anim = this.DecideShotAnim(this.cur_playing_notify.buff, this.cur_playing_notify.club);

        EffectGenerator.GenerateEffectByAnimation_AI(this.cur_pvp_scene_shot_anim, curUserData.mainChar.transform.position, curUserData.mainChar.transform.eulerAngles, curUserData.mainChar, false);
		this.pvp_scene_shot_time = NSUtils.GetAnimationHitTiming(this.cur_pvp_scene_shot_anim, curUserData.character.character_code);
        // Reset to 0 so that SHOT_IDLE, which starts next, runs its first-frame block.
        this.pvp_scene_target_time = pvp_scene_shot_time * 3;
		this.pvp_scene_elapsed_time = 0f;

		Global_BaseClubItemInfo club_info = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(this.cur_playing_notify.clubIndex);
		curUserData.mainChar.ActiveTool((eClubDetailType)club_info.club_detail_kind_cd);

		// The replay ball is looked up by the index recorded in the notify, so the ball model
		// shown matches the shot.
		curUserData.ball = BallManager_AI.instance.GetBall_ForReplay(this.cur_playing_notify.ballIndex);

        ball.Activate_PVP_Replay(this.cur_playing_notify);

		// When the user has no trailer yet, it reuses the shared BallTrailObjPvp object and adds a
		// BallTrailer component only if there is none. So the trailer is non-null from here on.
		if(curUserData.ballTrailer == null)
        {
			BallTrailer bt = this.BallTrailObjPvp.GetComponent<BallTrailer>();
            if (bt == null)
            {
                bt = this.BallTrailObjPvp.AddComponent<BallTrailer>();
            }
			curUserData.ballTrailer = bt;
		}

		if( curUserData.ballTrailer != null ) {
			if(curUserData.ball != null) {
				// A new material instance is made from the ball's shared material. The trail then
				// matches the ball, and changing the trail material does not touch the ball's
				// shared material.
				Material trailMaterial = Instantiate(curUserData.ball.renderer.sharedMaterial) as Material;
				curUserData.ballTrailer.renderer.sharedMaterial = trailMaterial;
			}
			curUserData.ballTrailer.transform.localPosition = new Vector3(this.cur_playing_notify.spos.x, this.cur_playing_notify.spos.y, this.cur_playing_notify.spos.z);
            // The two buff checks against 504 and 505 are passed as plain booleans. The Init
            // result adds to the target time, as shown in the method's worked example.
            this.pvp_scene_target_time += curUserData.ballTrailer.Init(new Vector3(this.cur_playing_notify.spos.x, this.cur_playing_notify.spos.y, this.cur_playing_notify.spos.z),
				new Vector3(this.cur_playing_notify.epos.x, this.cur_playing_notify.epos.y, this.cur_playing_notify.epos.z),
				this.cur_playing_notify.club, 
				( this.cur_playing_notify.club == (int)eClubDetailType.PUTT_SHORT || this.cur_playing_notify.club == (int)eClubDetailType.PUTT_LONG),// skip up state region
				this.cur_playing_notify.buff == 505,
                this.cur_playing_notify.buff == 504)+2;
			// The trailer is hidden again after Init. The stages below start the flight with ball
			// messages and do not use this trailer object.
			curUserData.ballTrailer.gameObject.SetActive(false);
			curUserData.ballTrailer.pvpUserEffect.Deactivate();
		}


        CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_PVP_User_Shot_Scene);

        // The third argument to the intro UI is true only when the game is in the total shot scene
        // state.
        if (GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
        {
			this.InGameUI.OnMsg_PlayPVPIntro_UserInfo(cur_pvp_user_slot, false, true, this.cur_playing_notify.shotnum, this.pvp_scene_target_time);
		}
		else {
			this.InGameUI.OnMsg_PlayPVPIntro_UserInfo(cur_pvp_user_slot, false, false, this.cur_playing_notify.shotnum, this.pvp_scene_target_time);
		}
		is_playing_trail = false;
        // The scaling must come after the UI call above. The UI gets the full duration, and only
        // SHOT_PLAYING uses the shortened value.
        this.pvp_scene_target_time *= 0.3f;
    }


    // 연출
    private void SetPVPShotProduction(bool isAllReplay = false)
    {
        // Each case uses pvp_scene_elapsed_time == 0 to run its setup once, then adds deltaTime
        // each frame until its own limit is reached. It then resets the timer to 0 before changing
        // pvpProduction, so the next stage also starts with its setup.
        switch(this.pvpProduction)
        {
            case ePVPShotProduction.SHOT_IDLE:
                if(cur_playing_notify != null) {
                    if(pvp_scene_elapsed_time == 0f) {
						if(splash_EF != null) {

							//물보라 원래 꺼져있던거 리셋 & 보이게
							if(splash_EF && !splash_EF.activeSelf) {
								splash_EF.SetActive(true);
							}

						}

						// The ball's rigidbody is woken here because NEXT puts it to sleep when
						// moving to the next user.
						BallManager_AI.cur_ball.rigidbody.WakeUp();
                        int random_option = 0;
                      
                        if (NSUtils.GetClubModelTypeByDetailType((Shared.eClubDetailType)cur_playing_notify.club) == Shared.eClubModelType.PUTTER)
                        {
                            // UnityEngine.Random.Range with ints excludes the upper bound. So
                            // putts pick idle animation 2 or 3, and other clubs pick 0 or 1, from
                            // idleAnimation.
                            random_option = UnityEngine.Random.Range(2, 4);
                        }
                        else
                        {
                            random_option = UnityEngine.Random.Range(0, 2);
                        }
                        if (GetUserData(cur_pvp_user_slot) != null)
                        {
                            GetUserData(cur_pvp_user_slot).character.PlayAnimation(idleAnimation[random_option]);
                            // The length of the idle animation sets how long this stage waits
                            // before the swing starts.
                            pvp_scene_idle_time = GetUserData(cur_pvp_user_slot).character.GetAnimationLength();
                        }
                        if (NSUtils.GetClubModelTypeByDetailType((Shared.eClubDetailType)cur_playing_notify.club) == Shared.eClubModelType.PUTTER)
                        {
                            this.InGameUI.MiniMap.miniMap.SetMinimapImg(true);
                        }
                        else
                        {
                            this.InGameUI.MiniMap.miniMap.SetMinimapImg(false);
                        }
                    }
                    pvp_scene_elapsed_time += Time.deltaTime;
                    // When the idle animation ends, the swing starts and the timer is reset.
                    // SHOT_PLAYING then measures the hit and the target time from the start of the
                    // swing.
                    if(pvp_scene_elapsed_time >= pvp_scene_idle_time)
                    {
                        if (NSUtils.GetClubModelTypeByDetailType((Shared.eClubDetailType)cur_playing_notify.club) != Shared.eClubModelType.PUTTER)
                        {
                            InGameUI.OnMsg_ShowShotText(this.cur_playing_notify.shottype);
                        }
                        if (GetUserData(cur_pvp_user_slot) != null)
                        {
                            GetUserData(cur_pvp_user_slot).character.PlayAnimation(cur_pvp_scene_shot_anim);
                        }

                        // 샷 사운드
                        if(cur_playing_notify.club == (int)eClubDetailType.DRIVER)
                        {
                            // The sound is delayed by the hit timing minus a small lead, so it
                            // plays just before the impact frame. This chain depends on the
                            // numeric order of eClubDetailType: each else-if catches every club up
                            // to that bound. A club value above PUTT_SHORT plays no shot sound.
                            SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, pvp_scene_shot_time - 0.15f);
                        }
                        else if(cur_playing_notify.club <= (int)eClubDetailType.WOOD_5)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.SHOT_WOOD, pvp_scene_shot_time - 0.165f);
                        }
                        else if(cur_playing_notify.club <= (int)eClubDetailType.IRON_9)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.SHOT_IRON, pvp_scene_shot_time - 0.165f);
                        }
                        else if(cur_playing_notify.club <= (int)eClubDetailType.WEDGE_LOB)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.SHOT_WEDGE, pvp_scene_shot_time - 0.165f);
                        }
                        else if(cur_playing_notify.club <= (int)eClubDetailType.PUTT_SHORT)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.SHOT_PUTTING, pvp_scene_shot_time);
                        }

                        // 샷 사운드 끝
                        pvp_scene_elapsed_time = 0f;
                        this.pvpProduction = ePVPShotProduction.SHOT_PLAYING;
                    }
                }
                break;

            case ePVPShotProduction.SHOT_PLAYING:
                // At pvp_scene_shot_time the ball is started once, and is_playing_trail stops it
                // from starting again. It was cleared in InitPVPShotProduction.
                if(cur_pvp_user_slot >= 0 && cur_playing_notify != null) { 
				    pvp_scene_elapsed_time += Time.deltaTime;
                    if(pvp_scene_elapsed_time >= pvp_scene_shot_time && !is_playing_trail) {

                        is_playing_trail = true;
                        if(NSUtils.GetClubModelTypeByDetailType((eClubDetailType)cur_playing_notify.club) != eClubModelType.PUTTER)
                        {
                            // Full shots are sent into flight, and putts are sent into a rolling
                            // putt instead.
                            BallManager_AI.cur_ball.SendMessage(eBallMessage.TRANSIT_PVP_FLY);
                        }
                        else
                        {
                                BallManager_AI.cur_ball.SendMessage(eBallMessage.TRANSIT_PVP_ROLLING_PUTT);
                        }
                        if (isAllReplay && cur_pvp_user_slot_index != -1)
                        {
                                // In replay-all mode, the item's stored ball position is set again
                                // to this shot's end point when the ball launches.
                                CommonDataCenter.m_PVPUserInfoUI_ItemList[cur_pvp_user_slot_index].ball_pos = cur_playing_notify.epos;
                        }

                        BallManager_AI.cur_ball.BallWakeUp();

                    }

                    // Only full shots move on to SHOT_END_CAMERA here. For putts the state is left
                    // unchanged and only the timer restarts. is_playing_trail stays true, so the
                    // ball is not started again.
                    if(pvp_scene_elapsed_time >= pvp_scene_target_time) {
                        pvp_scene_elapsed_time = 0f;
                        if(NSUtils.GetClubModelTypeByDetailType((eClubDetailType)cur_playing_notify.club) != eClubModelType.PUTTER) {
						    this.pvpProduction = ePVPShotProduction.SHOT_END_CAMERA;
						    CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_PVP_Shot_End);
                            BallManager_AI.cur_ball.Drop_ReplayBall();
                        }
                    }
                }
                else {
                    // With no current slot or notify, the state becomes SHOT_INIT, which has no
                    // case in this switch. The loading branch of
                    // OnUpdate_PVP_USER_TOTAL_SHOT_SCENE then handles it when is_playing_pvp_scene
                    // is false.
                    this.pvpProduction = ePVPShotProduction.SHOT_INIT;
                }
			    break;

			case ePVPShotProduction.SHOT_END_CAMERA:
				// Nothing is done here. The stage stays in SHOT_END_CAMERA until pvpProduction is
				// set from outside this switch.
				break;

            case ePVPShotProduction.SHOT_RESULT:
                if (cur_playing_notify != null)
                {
                    if(pvp_scene_elapsed_time == 0f)
                    {
                        // A holed shot shows the hole result panel. Any other shot shows only the
                        // ground result of the shot.
                        if (cur_playing_notify.ground == eShotResultType.HOLE_IN)
                        {
                            InGameUI.HoleResult.Init();
                            eHoleResultType result_type = eHoleResultType.GIVE_UP;

                            // The hole result is worked out from the par and the recorded notify's
                            // shot count and result.
                            result_type = NSUtils.CalcHoleResult(mapinfo_par, (byte)cur_playing_notify.sumshotcnt, cur_playing_notify.ground);
                            InGameUI.HoleResult.ShowResult(result_type);
                        }
                        else
                        {
                            InGameUI.OnMsg_ShotResult(this.cur_playing_notify.ground);
                        }
                    }
                    pvp_scene_elapsed_time += Time.deltaTime;
                    if (pvp_scene_elapsed_time >= 1.0f)
                    {
						// 1초를 대기 후, (논의를 통해서 1초로 결정)
						pvp_scene_elapsed_time = 0f;
								
						// Only a holed shot gets a ceremony. Other shots go straight to the fade
						// and advance in NEXT.
						if (cur_playing_notify.ground == eShotResultType.HOLE_IN)
						{
							this.pvpProduction = ePVPShotProduction.SHOT_CEREMONY;
						}
						else
						{
							this.pvpProduction = ePVPShotProduction.NEXT;
						}
						//미리 idle 리셋
						if (BallManager_AI.cur_ball.GetState() != eBallState.PVP_STOP)
						{
							// The replay is stopped ahead of time unless the ball is already in
							// PVP_STOP, so the ball is idle before the fade.
							BallManager_AI.cur_ball.Stop_PVP_Replay(false);
						}
                        
						
                    }
                }

                break;

            case ePVPShotProduction.SHOT_CEREMONY:
                if(cur_playing_notify != null)
                {

                    //// 처음 상태라면
                    if(pvp_scene_elapsed_time == 0f)
                    {
                        // 이번홀 파수
                        int cur_hole_result = cur_playing_notify.sumshotcnt - map_pars[CommonDataCenter.Provider.CurrentHoleOrder- 1];
                        // This call also sets pvp_scene_ceremony_time to the length of the
                        // ceremony animation, which is the wait time checked below.
                        PVPUser_Ceremony(cur_hole_result);

                        CameraManager_AI.SendMessage(eCameraMessage.Transit_Hole_Result);

						NSUtils.LOOOG("SHOT_CEREMONY");
                    }
	                    

					pvp_scene_elapsed_time += Time.deltaTime;
					if(pvp_scene_elapsed_time >= this.pvp_scene_ceremony_time)
					{
                        pvp_scene_elapsed_time = 0f;
                        //// 끝난다면
                        // 버드,이글 이펙트 끄기
                        CameraManager_AI.Hide_Birdie_Effect();
                        // 기존 카메라 부모 있으면 떼주기
                        if (CameraManager_AI.instance.transform.parent != null)
                        {
                            // The camera is detached from any parent it may have been attached to
                            // during the ceremony. Without this, the next camera transition would
                            // move relative to that parent.
                            CameraManager_AI.instance.transform.parent = null;
                        }
                        this.pvpProduction = ePVPShotProduction.NEXT;
                        CameraManager_AI.instance.StopCameraAnimation();
                    }
                }
                break;

            case ePVPShotProduction.NEXT:
				if(pvp_scene_elapsed_time == 0f) {
                    // The result panels are hidden and the fade starts on the first frame. The
                    // shot data is only reset once the fade time has passed, so the change happens
                    // while the screen is dark.
                    InGameUI.ShotResultObj.gameObject.SetActive(false);
                    InGameUI.HoleResult.gameObject.SetActive(false);

                    panel_black.FadeInAndOut();
                    CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_PVP_User_Shot_Scene);
                }
				pvp_scene_elapsed_time += Time.deltaTime;
                if(pvp_scene_elapsed_time >= Panel_Black.fading_time)
                {
                    pvp_scene_elapsed_time = 0f;
                    cur_playing_notify = null;
					//인트로 UI를 종료해줍니다.
					if(InGameUI.pvpIntro_UserInfo_instance != null) {
						InGameUI.pvpIntro_UserInfo_instance.gameObject.SetActive(false);
					}
					// The current ball is switched back to the one from character_info and moved
					// to the initial shot start. This undoes the replay ball that
					// InitPVPShotProduction chose.
					BallManager_AI.cur_ball = BallManager_AI.instance.GetBall_ForReplay(character_info.ball_instance.item_index);
                    Ball_AI.SetBallPos(new Vector3(ShotInfo.shot_init.start_x, ShotInfo.shot_init.start_y, ShotInfo.shot_init.start_z));

					// 모두 보기 일 때
					if (isAllReplay) {
						// In replay-all mode the same user stays, and the shot counter moves to
						// the next queued notify. Once it reaches the queue length, the pass ends.
						// Otherwise clearing is_playing_pvp_scene lets
						// OnUpdate_PVP_USER_TOTAL_SHOT_SCENE load the next shot.
						cur_pvp_scene_shot_count++;
						if(cur_pvp_scene_shot_count >= CommonDataCenter.m_PVPUserInfoUI_ItemList[cur_pvp_user_slot_index].shotResultNotifyQueue.Count) {
							this.pvpProduction = ePVPShotProduction.ONE_PASS_END;
						}
						else {
							is_playing_pvp_scene = false;
							this.pvpProduction = ePVPShotProduction.SHOT_INIT;
						}
					}
					else {
                        is_playing_pvp_scene = false;
						// 다음 유저로 넘어가기
						BallManager_AI.cur_ball.rigidbody.Sleep();
						InGameUserMeta_AI prevUserData = GetUserData(cur_pvp_user_order, true);
						if(prevUserData != null) {
							prevUserData.SetMetaActive(false);
						}
                        // When skipping, the order is advanced at most once per listed user. It
                        // stops at the first user marked isMe, or at the first order with no user
                        // data. Without skipping, the order moves on by exactly one.
                        if (is_skip_production)
                        {

                            is_skip_production = false;
                            for (int inc = 0; inc < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; inc++)
                            {
                                cur_pvp_user_order++;
                                prevUserData = GetUserData(cur_pvp_user_order, true);
                                if (prevUserData == null)
                                {
                                    break;
                                }
                                else
                                {
                                    if(prevUserData.isMe)
                                    {
                                        cur_pvp_user_slot = prevUserData.slotNum;
                                        break;
                                    }
                                }
                            }
                        }
                        else {
                            cur_pvp_user_order++;
                            prevUserData = GetUserData(cur_pvp_user_order, true);
                            if (prevUserData != null)
                            {
                                cur_pvp_user_slot = prevUserData.slotNum;
                            }
                        }
                        
						// An order past the list count, or a slot outside the list, ends the pass.
						// The slot and order are reset to -1 and 0 for the next pass.
						if(cur_pvp_user_slot >= CommonDataCenter.m_PVPUserInfoUI_ItemList.Count || cur_pvp_user_order > CommonDataCenter.m_PVPUserInfoUI_ItemList.Count) {
							cur_pvp_user_slot = -1;
							cur_pvp_user_order = 0;
							this.pvpProduction = ePVPShotProduction.ONE_PASS_END;
						}
						else {
							this.pvpProduction = ePVPShotProduction.SHOT_INIT;
						}

					}
				}
                break;

            case ePVPShotProduction.ONE_PASS_END:
                if (pvp_scene_elapsed_time == 0f)
                {
                    // is_playing_pvp_scene is set to true here, so the loading branch stays idle
                    // after the pass is over.
                    ball.gameObject.SetActive(false);
                    is_playing_pvp_scene = true;
                    if (is_once_playing)
                    {
                        is_once_playing = false;
                    }
                    // With no current slot, the local player's slot is found by matching the game
                    // nickname against the AI user list. If no name matches, the slot stays -1.
                    if (cur_pvp_user_slot == -1)
                    {
                        for (int i = 0; i < CommonDataCenter.m_AIUserInfoList.Count; i++)
                        {
                            if (CommonDataCenter.m_userInfo.gameNick == CommonDataCenter.m_AIUserInfoList[i].userNickname)
                            {
                                cur_pvp_user_slot = CommonDataCenter.m_AIUserInfoList[i].slotNum;
                                break;
                            }
                        }
                    }
                    // The minimap flag is true only when the game is in the total shot scene
                    // state.
                    if (GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
                        progress_popup.miniMap.SetPvpUserSlot(cur_pvp_user_slot, true);
                    else
                        progress_popup.miniMap.SetPvpUserSlot(cur_pvp_user_slot, false);

                    for (int i = 0; i < aiUserData.Count; i++)
                    {
                        aiUserData[i].SetMetaActive(false);
                    }
					// 유저 메타 활성화
					InGameUserMeta_AI curUserData = GetUserData(cur_pvp_user_slot);
                    if (curUserData != null)
                    {
                        curUserData.SetMetaActive(true);
                        Vector3 pos = GameManager_AI.hole_start_pos;
                        // The height correction is applied only for body indices in the
                        // dictionary, as in SetOnceProduction.
                        if (CorrectionValueDict.ContainsKey(curUserData.mainChar.body_index))
                        {
                            pos.y += CorrectionValueDict[curUserData.mainChar.body_index].fHeight;
                        }
                        curUserData.character.transform.localPosition = pos;
                        // current_angle is in radians. The character is turned about the vertical
                        // axis by its negative in degrees. Example: π/2 gives local Euler angles
                        // (0, -90, 0).
                        curUserData.character.transform.localEulerAngles = -Vector3.up * current_angle * Mathf.Rad2Deg;
                        curUserData.character.PlayAnimation(eAnimation.CHARACTER_CREATE_IDLE_1);
                        curUserData.character.mkFace(Face.NORMAL);
                        curUserData.mainChar.DeactiveTool();
                    }
                    panel_black.FadeInAndOut();
                    CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_Character_Result_View);
				}

                pvp_scene_elapsed_time += Time.deltaTime;
                // After the fade time, the skip button is hidden and PRODUCTION_END is set.
                // OnUpdate_PVP_USER_TOTAL_SHOT_SCENE then only checks whether the match has ended.
                if (pvp_scene_elapsed_time >= Panel_Black.fading_time)
                {
                    InGameUI.sprite_PVPShotSkip.gameObject.SetActive(false);
					pvp_scene_elapsed_time = 0f;
                    this.pvpProduction = ePVPShotProduction.PRODUCTION_END;
                }
                break;
        }
    }

    /// <summary>
    /// Maps the strokes against par to a ceremony: -2 or less uses the eagle set, -1 birdie, 0 par,
    /// 1 bogey, and anything higher double bogey. Each set is three consecutive eAnimation values
    /// starting at its _1 entry, and a random offset of 0 to 2 picks one. The method also sets the
    /// face, the voice and whether the club is put away. It stores the animation length in
    /// pvp_scene_ceremony_time, which SHOT_CEREMONY waits on.
    /// </summary>
    private void PVPUser_Ceremony(int result)
    {
        Character_AI tempChar = GetUserData(cur_pvp_user_slot).character;
        MainChar_AI tempCharOrigin = GetUserData(cur_pvp_user_slot).mainChar;
        CharacterSequencer tempSequencer = tempChar.gameObject.GetComponent<CharacterSequencer>();
        // If the character, its main char or its CharacterSequencer is missing, no ceremony plays
        // and pvp_scene_ceremony_time keeps its previous value.
        if (tempChar == null || tempCharOrigin == null || tempSequencer == null) {
            return;
		}
		eAnimation anim = eAnimation.MAX;
        
        // Random.Range with ints excludes 3, so rand is 0, 1 or 2, and that stays within each set
        // of three animations.
        int rand = Random.Range(0, 3);

        if (result <= -2)
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_EAGLE, 0.5f);
			CameraManager_AI.Show_Birdie_Effect();

			anim = eAnimation.CEREMONY_EAGLE_1 + rand;
			tempChar.face.face_type = FaceMaker.Face.SMILE;
            // For eagles the club is put away in every case except rand 1 with a character whose
            // lower-cased name contains "arang".
            if (rand == 1)
            {
				if (!tempChar.name.ToLower().Contains("arang"))
				{
					tempCharOrigin.DeactiveTool();
				}
			}
			else
			{
				tempCharOrigin.DeactiveTool();
			}
		}
        else if (result <= -1)
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_BIRDIE, 0.5f);
			CameraManager_AI.Show_Birdie_Effect();

			anim = eAnimation.CEREMONY_BIRDIE_1 + rand;
			tempChar.face.face_type = FaceMaker.Face.SMILE;
            // For birdies the club is put away for rand 0, and for rand 1 or 2 unless the
            // lower-cased name contains "bagel".
            if (rand == 0)
            {
				tempCharOrigin.DeactiveTool();
			}
			else
			{
				if (!tempChar.name.ToLower().Contains("bagel"))
				{
					tempCharOrigin.DeactiveTool();
				}
			}
		}
        else if (result <= 0)
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_PAR, 0.5f);
			

			anim = eAnimation.CEREMONY_PAR_1 + rand;
			tempChar.face.face_type = FaceMaker.Face.SMILE;
            if (rand == 1)
            {
				tempCharOrigin.DeactiveTool();
			}
		}
        else if (result <= 1)
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_BOGEY, 0.5f);
            
			anim = eAnimation.CEREMONY_BOGEY_1 + rand;
			tempChar.face.face_type = FaceMaker.Face.ANGRY;
            // For bogeys the club is put away only for rand 1 with a name containing "arang".
            if (rand == 1 && tempChar.name.ToLower().Contains("arang"))
			{
				tempCharOrigin.DeactiveTool();
			}
		}
		else
		{
			SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.CEREMONY_DBOGEY, 0.5f);
			

			anim = eAnimation.CEREMONY_DOUBLE_BOGEY_1 + rand;
			tempChar.face.face_type = FaceMaker.Face.ANGRY;
			// Across both branches, a double bogey puts the club away only when the name contains
			// "arang" and rand is 1 or 2.
			if (rand == 1)
            {
				if (tempChar.name.ToLower().Contains("arang"))
				{
					tempCharOrigin.DeactiveTool();
				}
			}
			else
			{
				if (rand != 0 && tempChar.name.ToLower().Contains("arang"))
				{
					tempCharOrigin.DeactiveTool();
				}
			}
		}

        tempChar.PlayAnimation(anim);
        // The sequencer is given the same animation as the character, so its sequence runs
        // alongside the ceremony pose.
        tempSequencer.PlaySequencer(anim);
		pvp_scene_ceremony_time = tempChar.GetAnimationLength();
	}



	#region PVP에서 유저의 정보를 다시 활성화하고 각각의 객체로 보기
	/// <summary>
	/// Starts a single user's view. Every user meta is hidden first. In the total shot scene, the
	/// progress panel is hidden and the shot scene UI shown. Clearing is_playing_pvp_scene with the
	/// counter at 0 makes the next update load that user's first shot. Setting SHOT_IDLE also moves
	/// the state away from PRODUCTION_END, so the end check stops running. In any other state, the
	/// user is only posed at the hole start.
	/// </summary>
	public void SetOnceProduction(int slotNum)
	{
        cur_pvp_user_slot = slotNum;
		for(int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++) {
			// GetUserData is called with the loop indices 0 to count-1, so only users at those
			// slot numbers have their meta hidden.
			if(GetUserData(i) != null) {
				GetUserData(i).SetMetaActive(false);
			}
		}
        if (GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE)
        {
            UIPanel inGame_PVPProgress = PanelManager.GetPanel("InGame_PVPProgress");
            inGame_PVPProgress.gameObject.SetActive(false);
            InGameUI.OnMsg_PVPShotScene(true);
            is_once_playing = true;
            is_playing_pvp_scene = false;
            cur_pvp_scene_shot_count = 0;
            pvp_scene_elapsed_time = 0f;
			this.pvpProduction = ePVPShotProduction.SHOT_IDLE;
		}
        else
        {
			InGameUserMeta_AI curUserData = GetUserData(cur_pvp_user_slot);
			curUserData.SetMetaActive(true);
			Vector3 pos = GameManager_AI.hole_start_pos;
			if (CorrectionValueDict.ContainsKey(curUserData.mainChar.body_index))
			{
				pos.y += CorrectionValueDict[curUserData.mainChar.body_index].fHeight;
			}
			curUserData.character.transform.localPosition = pos;
			curUserData.character.transform.localEulerAngles = -Vector3.up * current_angle * Mathf.Rad2Deg;
            curUserData.character.PlayAnimation(eAnimation.CHARACTER_CREATE_IDLE_1);
			curUserData.character.mkFace(Face.NORMAL);
			curUserData.mainChar.DeactiveTool();
		}
	}

	/// <summary>
	/// As a static method, it assigns cur_pvp_user_slot and calls GetUserData without an instance,
	/// so both are static. The other fields are set through GameManager_AI.instance. This does
	/// nothing outside the total shot scene. The user's trailer is shown and its meta hidden.
	/// pvpProduction is not changed.
	/// </summary>
	public static void SwitchUser_PVP(int slotNum)
	{
		if(GameManager_AI.GetCurrentState() == InGameState.PVP_USER_TOTAL_SHOT_SCENE) {
			cur_pvp_user_slot = slotNum;
			InGameUserMeta_AI curUserData = GetUserData(cur_pvp_user_slot);
			curUserData.SetMetaActive(false);
			curUserData.ballTrailer.gameObject.SetActive(true);

			// The shot counter and notify are reset, so the new user's replay starts from the
			// first queued shot.
			GameManager_AI.instance.cur_pvp_scene_shot_count = 0;
			GameManager_AI.instance.cur_playing_notify = null;
            GameManager_AI.instance.pvp_scene_elapsed_time = 0f;
            // 연출중이 아니라고 하고, InitPVPShotProduction을 호출하도록 유도
            GameManager_AI.instance.is_playing_pvp_scene = false;
		}
	}

	#endregion

	// LOBBY 스테이트로 나가게 되었을 때,
	private void OnExit_PVP_USER_TOTAL_SHOT_SCENE()
	{
		// The slot is reset to -1 so the loading branch cannot run until a new slot is chosen.
		cur_pvp_user_slot = -1;
        
        cur_playing_notify = null;
        pvp_scene_elapsed_time = 0f;
        is_playing_pvp_scene = false;

		// All effects are destroyed and every user's ball trailer is hidden. The check skips users
		// who have no trailer.
		EffectGenerator.DestroyAllEffect();

		for(int i = 0; i < this.aiUserData.Count; i++) {
			if(this.aiUserData[i].ballTrailer) {
				this.aiUserData[i].ballTrailer.gameObject.SetActive(false);
			}
		}
		if(this.InGameUI.pvpIntro_UserInfo_instance != null) {
            this.InGameUI.pvpIntro_UserInfo_instance.gameObject.SetActive(false);
        }
    }
}
