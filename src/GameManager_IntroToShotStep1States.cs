/*
 * Runs the GameManager states from leaving game setup through the hole intro, the PVP order draw,
 * the character's entrance and shot readiness, up to the start of the shot gauge. Each state has
 * enter, update and exit handlers. The update handlers poll elapsed time, touch input or UI flags,
 * then call SetState to move on. Shared fields connect the states: pointList is built on leaving
 * game setup and handed to the hole guide cone; state_update_time is set on entry and read by the
 * matching update; is_character_enter and is_order_draw_pass are set by one state and cleared by a
 * later one. GetUsersShotOrder assigns each PVP user's currentOrder, which decides whose shot
 * scene plays.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Shared;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    #region OnExit START : Game Setting
    /// <summary>
    /// Prepares the hole before the intro: spawns the waiting coins once, styles each PVP user's
    /// ball trail, and rebuilds pointList, the path that OnEnter_INTRO hands to the hole guide
    /// cone.
    /// </summary>
    private void OnExit_GAME_SETTING()
    {
        #region 대기 코인들 등장하기
        // bCoinLoaded makes coin creation happen only once, even if this exit runs again later.
        if(false == bCoinLoaded)
        {
            Flying_ItemManager.CreateRemainingCoins();
            bCoinLoaded = true;
        }
        #endregion

        Flying_ItemManager.EffectClear();

        // 트레일 효과 할당
        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
        {
            // Each user's slotNum indexes both BallTrailMat and Obj_UserEffect, so every slot
            // number must be a valid index into both.
            for (int i = 0; i < pvpUserData.Count; i++)
            {
                if (pvpUserData[i].ballTrailer != null)
                {
                    TrailRenderer trailComp = pvpUserData[i].ballTrailer.gameObject.GetComponent<TrailRenderer>();
                    if (trailComp != null)
                    {
                        #region 트레일 설정 값들
                        
                        trailComp.castShadows = true;
                        trailComp.receiveShadows = true;
                        trailComp.material = BallTrailMat[pvpUserData[i].slotNum];
                        trailComp.useLightProbes = false;
                        trailComp.time = 1.5f;  // 트레일 지속 시간
                        trailComp.startWidth = 2.0f;   // 시작 트레일 폭
                        trailComp.endWidth = 0.5f; // 끝 트레일 폭
                        // With autodestruct off, the trail object stays alive after its tail has
                        // faded and can be reused for the next shot.
                        trailComp.autodestruct = false; // 자동 삭제 시간 (꼬리를 모두 지우면 진행하지 않음 !)
                        #endregion
                    }
                    // The slot's effect object is attached to the trailer and initialized, whether
                    // or not a TrailRenderer was found.
                    pvpUserData[i].ballTrailer.pvpUserEffect = pvpUserEffectManager.Obj_UserEffect[pvpUserData[i].slotNum];
                    pvpUserData[i].ballTrailer.pvpUserEffect.Initialize();
                }
            }
        }

        /// Effect List 생성
        pointList.Clear();

        // The first path point is the shot start raised 0.05 units, so the cone's path starts just
        // above the ball's ground point.
        pointList.Add(shot_start_pos + Vector3.up * 0.05f);

        // nearPath holds the last accepted point. It starts at the tee, and every target is
        // measured against it, not against the previous target in the list.
        Vector3 nearPath = Ground.TEE_POSITION;

        for(int i = 0; i < Ground.TargetList.Count; i++)
        { 
            // A target is kept only if it is more than 100 units from the last kept point and not
            // on the green. For example, if the first three targets are 80, 150 and 230 units
            // along a straight line from the tee, the first is skipped at 80. The second is kept
            // at 150, and the third is skipped because it is only 80 from the second.
            if (NSUtils.GetDistance2D( nearPath , Ground.TargetList[i]) > 100f &&
                !Ground.IsInGreen(Ground.TargetList[i]))
            {
                nearPath = Ground.TargetList[i];
                // The stored point is the ground intersection at the target's x and z, so its
                // height follows the terrain.
                pointList.Add(Ground.IntersectPoint(nearPath.x, nearPath.z));
            }
        }

        // The hole cup always ends the path, so pointList has at least two points even when no
        // target passes the filter.
        pointList.Add(Ground.HOLECUP_POSITION);

        LoadingPanelManager.HideLoadingTip();

    }
    #endregion

    #region OnEnter INTRO_PVP
    /// <summary>
    /// Entry of the PVP intro: resets the face, puts the ball's start height on the ground, aims
    /// the shot and hides the ball, club, meta display, predictor and putting grid before the PVP
    /// intro camera runs.
    /// </summary>
    private void OnEnter_INTRO_PVP()
    {
        face = FaceMaker.Face.NORMAL;
        if (character != null && character.face != null)
        {
            character.face.mkFace(face);
        }

        // Ball에 편차가 생기지 않도록 지면의 Y값을 shot_init에 셋팅.
        Vector3 ball_ground = Ground.IntersectPoint(ShotInfo.shot_init.start_x, ShotInfo.shot_init.start_z);
        // Taking start_y from the ground under start_x and start_z means the shot starts on the
        // surface.
        ShotInfo.shot_init.start_y = ball_ground.y;

        // 다른 유저들도 셋팅해 줘야되니 현재 모든 유저들의 위치 정보도 알려줘야된다.
        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);
        // The angle is computed only while is_shot is 0. It is atan2(dz, dx) + π/2, so a direction
        // of (0,0,1) gives π/2 + π/2 = π and a direction of (1,0,0) gives 0 + π/2 = π/2. When
        // is_shot is nonzero, the stored angle is left as it was.
        if (ShotInfo.is_shot == 0)
        {
            Vector3 dir = recommended_dest - shot_start_pos;
            ShotInfo.shot_angle = Mathf.Atan2(dir.z, dir.x) + (float)Math.PI / 2.0f;
        }

        userData.mainChar.DeactiveTool();

        userData.SetMetaActive(false);

        ShotPredictor.Deactivate();

        m_is_in_mapview = false;

        ball.gameObject.SetActive(false);

        PuttingGrid.gameObject.SetActive(false);
        
        // 인 게임 시작전의 카메라 줌인은 inGameUI.PanelAniSetAlphaKey 에서 호출
        CameraManager.SendMessage(eCameraMessage.Transit_Intro_PVP);


    }

    #endregion

    #region OnUpdate INTRO_PVP
    private void OnUpdate_INTRO_PVP()
    {
        // Both conditions are required: at least 4 seconds in this state and is_pvp_intro_end set.
        // If the flag never comes, the state stays here.
        if (GetElapsedTimeInState() >= 4.0f && is_pvp_intro_end)
        {
            SetState(InGameState.INTRO);
            return;
        }
    }
    #endregion

    #region OnExit INTRO_PVP
    private void OnExit_INTRO_PVP()
    {

    }
    #endregion

    #region OnEnter INTRO
    /// <summary>
    /// Entry of the normal intro. It grounds and aims the shot like the PVP intro, but also hides
    /// the character and starts the hole guide cone along pointList. OnUpdate_INTRO waits for that
    /// cone to finish.
    /// </summary>
    private void OnEnter_INTRO()
    {
        RepositionClub(null);

        face = FaceMaker.Face.NORMAL;
        if (character != null && character.face != null)
        {
            character.face.mkFace(face);
        }

		// Ball에 편차가 생기지 않도록 지면의 Y값을 shot_init에 셋팅.
		Vector3 ball_ground = Ground.IntersectPoint(ShotInfo.shot_init.start_x, ShotInfo.shot_init.start_z);
		ShotInfo.shot_init.start_y = ball_ground.y;

		// 다른 유저들도 셋팅해 줘야되니 현재 모든 유저들의 위치 정보도 알려줘야된다.
		RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);
		if (ShotInfo.is_shot == 0)
        {
            Vector3 dir = recommended_dest - shot_start_pos;
            ShotInfo.shot_angle = Mathf.Atan2(dir.z, dir.x) + (float)Math.PI / 2.0f;
        }
        
        m_is_in_mapview = false;

        mainChar.DeactiveTool();
        ball.gameObject.SetActive(false);
        mainChar.gameObject.SetActive(false);
        PuttingGrid.gameObject.SetActive(false);

        // The cone uses whatever pointList holds now, so the list must already have been rebuilt
        // for this hole by OnExit_GAME_SETTING.
        holeGuideCone.Init(pointList);

        // 인 게임 시작전의 카메라 줌인은 inGameUI.PanelAniSetAlphaKey 에서 호출
        CameraManager.SendMessage(eCameraMessage.Transit_Intro);

        InGameUI.OnMsg_Intro();

        ShotPredictor.Deactivate();

        // Popup_Loading
        PanelManager.GetPanel("Popup_Loading").GetComponent<InGame_Popup_Loading>().Activate();
    }
    #endregion

    #region OnUpdate INTRO
    /// <summary>
    /// A click or touch skips the intro and goes straight to READY_TO_PUTT or READY_TO_SHOT,
    /// without the character entrance. Without input, the state waits for the guide cone to turn
    /// itself off and then goes to INTRO_CHARACTER_ENTER. In PVP, both paths may branch off first
    /// to the order draw or another user's shot scene.
    /// </summary>
    private void OnUpdate_INTRO()    
    {
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            #region [PVP] 선공격 순서 표시 씬 진행
            // PVP 경우 홀 첫 타구 시작시 선공격 시퀀스 춸면 진행
            if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
            {
                // The order draw runs only on the first hole before the draw has been passed, and
                // only outside social games with more than one user. On the first hole in a social
                // or single-user game, neither the draw nor the other-user check below runs, and
                // flow falls through to the normal ready state.
                if (is_order_draw_pass == false && CommonDataCenter.Provider.CurrentHoleOrder == 1)
                {
                    if (CommonDataCenter.m_BattleGameType != BattleGameType.SOCIAL &&
                        CommonDataCenter.m_PVPUserInfoUI_ItemList.Count > 1)
                    {
                        SetState(InGameState.PVP_ORDER_DRAW);
                        return;
                    }
                }
                else
                {
                    if (is_order_draw_pass)
                    {
                        // The pass flag is used up here, so it affects only one intro.
                        is_order_draw_pass = false;
                    }

                    // 진행할 유저가 아닌 유저가 당첨 되었다면 [샷 씬]으로 진행
                    if (GetUserData(cur_pvp_user_order, true) != null &&
                       !GetUserData(cur_pvp_user_order, true).isMe)
                    {
                        SetState(InGameState.PVP_USER_SHOT_SCENE);
                        return;
                    }
                }
            }
            #endregion

            // 퍼팅인 경우는 READY_TO_PUTT으로 넘어간다.
            if (is_start_green)
            {
                SetState(InGameState.READY_TO_PUTT);
            }
            else
            {
                SetState(InGameState.READY_TO_SHOT);
            }
        }
        else
        {
            // cone 이 사라지면 shot goto read to shot
            if(holeGuideCone.gameObject.activeSelf == false)
            {
                #region [PVP] 선공격 순서 표시 씬 진행
                // PVP 경우 홀 첫 타구 시작시 선공격 시퀀스 춸면 진행
                if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
                {
                    if (is_order_draw_pass == false && CommonDataCenter.Provider.CurrentHoleOrder == 1)
                    {
                        if (CommonDataCenter.m_BattleGameType != BattleGameType.SOCIAL &&
                            CommonDataCenter.m_PVPUserInfoUI_ItemList.Count > 1)
                        {
                            SetState(InGameState.PVP_ORDER_DRAW);
                            return;
                        }
                    }
                    else
                    {
                        if (is_order_draw_pass)
                        {
                            is_order_draw_pass = false;
                        }

                        // 진행할 유저가 아닌 유저가 당첨 되었다면 [샷 씬]으로 진행
                        if (GetUserData(cur_pvp_user_order, true) != null &&
                           !GetUserData(cur_pvp_user_order, true).isMe)
                        {
                            SetState(InGameState.PVP_USER_SHOT_SCENE);
                            return;
                        }
                    }
                }
                #endregion

                // Without a skip, the intro always goes through the character entrance before the
                // ready state.
                SetState(InGameState.INTRO_CHARACTER_ENTER);
            }
        }
    }
    #endregion

    #region OnExit INTRO
    /// <summary>
    /// Runs on every exit from INTRO, whichever state comes next, so the cone and the popup never
    /// outlive the intro.
    /// </summary>
    private void OnExit_INTRO()
    {
        holeGuideCone.Deactive();

        // Popup_Loading
        PanelManager.GetPanel("Popup_Loading").GetComponent<InGame_Popup_Loading>().Deactivate();
    }
    #endregion

    #region OnEnter PVP_ORDER_DRAW
    /// <summary>
    /// Shows the order-draw panel and seeds it with the user count and each user's current order.
    /// </summary>
    private void OnEnter_PVP_ORDER_DRAW()
    {
        // 페널 활성화
        UIPanel panel = PanelManager.GetPanel("InGameUI_PVPOrderDraw");

        panel.gameObject.SetActive(true);

        InGameUI_PVPOrderDraw pvpDraw = panel.GetComponent<InGameUI_PVPOrderDraw>();

        if (pvpDraw != null)
        {
            // prevOrder follows the order of pvpUserData, not slot numbers, so entry i is the
            // currentOrder of pvpUserData[i].
            int[] prevOrder = new int[pvpUserData.Count];
            for (int i = 0; i < pvpUserData.Count; i++)
            {
                prevOrder[i] = pvpUserData[i].currentOrder;
            }

            pvpDraw.PersonSetting(pvpUserData.Count);

            pvpDraw.GradeInit(prevOrder);
        }

        #region onMsg_INTRO_CHARACTER_ENTER ==> 히스토리 효과 => InGameUI_BottomButton 함수안에 있는 코드 이전
        // The same UI message as the character entrance is sent, because that state is skipped
        // when this draw runs.
        InGameUI.onMsg_INTRO_CHARACTER_ENTER();
        #endregion
    }
    #endregion

    #region OnUpdate PVP_ORDER_DRAW
    /// <summary>
    /// Polls the draw panel each frame until its isEndProduction flag is set. It then hides the
    /// panel and branches the same way OnUpdate_INTRO does after the draw.
    /// </summary>
    private void OnUpdate_PVP_ORDER_DRAW()
    {
        UIPanel panel = PanelManager.GetPanel("InGameUI_PVPOrderDraw");

        if (panel != null)
        {
            var pvpDraw = panel.GetComponent<InGameUI_PVPOrderDraw>();
            // The Unity object conversion makes a missing component count as false, so the state
            // just waits.
            if (pvpDraw && pvpDraw.isEndProduction == true)
            {
                panel.gameObject.SetActive(false);

                // 진행할 유저가 아닌 유저가 당첨 되었다면 [샷 씬]으로 진행
                if (GetUserData(cur_pvp_user_order, true) != null &&
                   !GetUserData(cur_pvp_user_order, true).isMe)
                {
                    SetState(InGameState.PVP_USER_SHOT_SCENE);
                    return;
                }

#region 20150702. 선공 팝업 창 끝나고 READY_TO_SHOT 관련 코드 이전
                // 퍼팅인 경우는 READY_TO_PUTT으로 넘어간다.
                if (is_start_green)
                {
                    SetState(InGameState.READY_TO_PUTT);
                }
                else
                {
                    SetState(InGameState.READY_TO_SHOT);
                }
                #endregion
            }
        }
    }
    #endregion

    #region OnExit PVP_ORDER_DRAW
    private void OnExit_PVP_ORDER_DRAW()
    {

    }
    #endregion

    #region cur_pvp_user_order 현재 플레이하는 유저 순번 정하는 함수
    /// <summary>
    /// cur_pvp_user_order 변수 값을 업데이트 합니다. 
    /// 샷 결과를 판단해 순위를 구할 수 있다고 판단되는 경우는 true를 리턴하고, 그렇지 않을 경우 false를 리턴합니다.
    /// </summary>
    /// <param name="isShotResult"></param>
    public bool GetUsersShotOrder(bool isShotResult = false)
    {
        // A call for a fresh turn resets the current turn to order 1. A call with isShotResult set
        // keeps cur_pvp_user_order as it is and only recomputes each user's currentOrder.
        if (false == isShotResult)
        {
            cur_pvp_user_order = 1;
        }

        // pvp_order counts the ranks handed out so far and starts at 0, so the first user ranked
        // gets 1. cur_pvp_user_max_order follows it and ends as the highest rank given.
        int pvp_order = 0;
        
        // 소셜 게임의 경우 클라이언트에서 PVP 순번을 구한다.
        if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
        {
            #region 소셜 게임 PVP 순번 구하기

            // follow 현 홀을 진행하고 있는지 여부로 현재 순번을 판단.
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                Shared.PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];

                // In social games, only the local user can get order 1 directly: when the hole is
                // not cleared and playHoleCount is exactly one less than the current hole number,
                // meaning this hole is about to start. Everyone else starts at 0.
                if (item.self)
                {
                    // 홀을 이제 막 진행할 준비를 하고 있는 경우라면 1번 순서로 설정해 주도록 한다.
                    if (false == item.game_clear &&
                        item.playHoleCount == CommonDataCenter.Provider.CurrentHoleOrder - 1)
                    {
                        pvp_order = 1;
                    }

                    GetUserData(item.slotNum, false).currentOrder = pvp_order;
                    cur_pvp_user_max_order = (byte)pvp_order;

                    #region 가장 많은 shot 결과값을 가진 유저의 slotNum 구하기
                    // cur_pvp_scene_shot_max_count only grows and is never reset here, so it keeps
                    // the largest count seen across calls.
                    if (item.shotResultNotifyQueue.Count > cur_pvp_scene_shot_max_count)
                    {
                        cur_pvp_scene_shot_max_count = item.shotResultNotifyQueue.Count;
                    }
                    #endregion
                }
                else
                {
                    GetUserData(item.slotNum, false).currentOrder = 0;
                }
            }

            // Second pass: each user still at 0, including the local user if they were not ready,
            // gets the next rank for each queued result on this hole whose shot number equals
            // shot_number. For example, with the local user at 1 and two others holding matching
            // results, the others get 2 and 3 in list order.
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                Shared.PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];

                // 현재 순번이 결정되지 않았을 경우
                if (GetUserData(item.slotNum, false).currentOrder == 0)
                {
                    // shot result 값 확인
                    for (int q = 0; q < item.shotResultNotifyQueue.Count; q++)
                    {
                        SC_UserShotResultNotify result = item.shotResultNotifyQueue[q];
                        if (result != null)
                        {
                            // 홀넘버 확인
                            if (result.holenum == CommonDataCenter.Provider.CurrentHoleOrder)
                            {
                                // 샷 넘버 확인
                                if (shot_number >= 1 && shot_number == (byte)result.shotnum)
                                {
                                    pvp_order++;

                                    GetUserData(item.slotNum, false).currentOrder = pvp_order;
                                    cur_pvp_user_max_order = (byte)pvp_order;
                                }

                                #region 가장 많은 shot 결과값을 가진 유저의 slotNum 구하기
                                if (result.shotnum > cur_pvp_scene_shot_max_count)
                                {
                                    cur_pvp_scene_shot_max_count = result.shotnum;
                                }
                                #endregion
                            }
                        }
                    }
                }
            }
            // The social branch always reports success, even when no user was ranked beyond the
            // initial values.
            return true;
            #endregion
        }

        var order_list = CommonDataCenter.m_PlayerOrder;

        // 비동기의 경우 상대가 없을 경우는 무조건 0번 슬롯을 넣어준다.
        if (CommonDataCenter.m_PVPUserInfoUI_ItemList.Count == 1)
        {
            order_list.Clear();
            order_list.Add(0);
        }

        // follow Tee Shot Zone 에서 토끼가 들어갔는지 검사. 들어갔으면 정 역방향이다.
        bool is_enter_rabbit = Ground.IsInTeeShotZone(shot_start_pos.x, shot_start_pos.z);

        // While the ball is in the tee shot zone and this player's hole is not over, ranks follow
        // a fixed order instead of shot results. The first hole uses m_PlayerOrder, and later
        // holes use the values of m_PVPPrevGradeList in their enumeration order.
        if (is_enter_rabbit && is_my_current_hole_end == false)
        {
            #region Tee Shot Zone 에서 진행하고 있다면 순번 정 역방향 순으로 만들어주기.
            if (CommonDataCenter.Provider.CurrentHoleOrder == 1)
            {
                for (int i = 0; i < order_list.Count; i++)
                {
                    InGameUserMeta usermeta = pvpUserData.Find(x => x.slotNum == order_list[i]);
                    if (usermeta != null)
                    {
                        // The rank is the list position plus one even when a slot has no user
                        // data. A missing slot at position 0 leaves the next user at 2.
                        pvp_order = i + 1;

                        usermeta.currentOrder = pvp_order;

                        cur_pvp_user_max_order = (byte)pvp_order;
                    }
                }
            }
            else
            {
                order_list = CommonDataCenter.m_PVPPrevGradeList.Values.ToList();

                for (int i = 0; i < order_list.Count; i++)
                {
                    pvp_order = i + 1;

                    GetUserData(order_list[i], false).currentOrder = pvp_order;

                    cur_pvp_user_max_order = (byte)pvp_order;
                }
            }

            return true;
            #endregion
        }

#region 첫 타구가 친 직후 유저들 중 모두 결과 값이 모두 없을 경우 false 리턴.
        // Shot number 1 keeps order_list as prepared above. Later shots rebuild it from where each
        // user's previous shot landed. A shot number of 0 ranks nobody and returns false.
        if (shot_number >= 1)
        {
            if (shot_number != 1)
            {
                // Keys are the distances of the previous shot's landing point from the cup. The
                // sorted dictionary orders them from nearest to farthest, and the reverse puts the
                // farthest first. For example, A at 30 and B at 5 sort as [B, A] and reverse to
                // [A, B], so A gets order 1.
                SortedDictionary<float, int> dictionarySort = new SortedDictionary<float, int>();

                for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
                {
                    Shared.PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];

                    for (int q = 0; q < item.shotResultNotifyQueue.Count; ++q)
                    {
                        // 해당 홀이 다를경우 그냥 타입 종료
                        if (item.shotResultNotifyQueue[q].holenum == CommonDataCenter.Provider.CurrentHoleOrder)
                        {
                            #region == 내가 결과를 도출하지 않았는데 타입에 도달했으면 가장 늦은 순위를 부여함. ==
                            // Once the local user's hole has ended, their results are skipped, so
                            // they stay out of order_list and are reset to 0 below.
                            if (item.self == true && is_my_current_hole_end == true)
                            {
                                break;
                            }
                            #endregion
                            
                            // shotResult 에 도달했을 경우
                            if (shot_number - 1 == (byte)item.shotResultNotifyQueue[q].shotnum)
                            {
                                Vector3 epos = new Vector3
                                    (
                                     item.shotResultNotifyQueue[q].epos.x, 
                                     item.shotResultNotifyQueue[q].epos.y, 
                                     item.shotResultNotifyQueue[q].epos.z
                                    );

                                // 이전 샷의 결과의 볼 landing position 과 핀 또는 컵 사이의 거리를 측정해 짧은 순으로 순위를 부여해 준다.
                                float key = NSUtils.GetDistance2D(epos, Ground.HOLECUP_POSITION);

                                // key 중복을 방지하기 위한 작업 ==> 아주 희박한 경우, 여러 유저가 홀컵이나 핀에 모두 들어가 순위를 결정짓지 못하는 경우
                                if (dictionarySort.ContainsKey(key))
                                {
                                    key += UnityEngine.Random.Range(-0.05f, 0.05f);
                                }

                                dictionarySort.Add(key, item.slotNum);

                                break;
                            }
                        }
                    }
                }

                order_list = dictionarySort.Values.ToList();

                order_list.Reverse();
            }

            // Ranks come from list positions. A slot without user data is skipped but still uses
            // up its position number.
            for (int i = 0; i < order_list.Count; i++)
            {
                if (null == GetUserData(order_list[i], false))
                {
                    continue;
                }

                pvp_order = i + 1;

                GetUserData(order_list[i], false).currentOrder = pvp_order;

                cur_pvp_user_max_order = (byte)pvp_order;
            }

            // The index i is checked as a slot number against order_list. Any slot not in the
            // list, including a skipped local user, gets order 0.
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                //리스트에 없는 유저는 순위 0으로 초기화
                if (!order_list.Contains(i))
                {
                    GetUserData(i, false).currentOrder = 0;
                }
            }

            return true;
        }
#endregion
        return false;
    }
    #endregion

    #region OnEnter INTRO_CHARACTER_ENTER ===> InGameUI [여러 기능/기타] 로직들 통합 본류
    /// <summary>
    /// Brings the character on screen for the hole: it picks one of three entrance animations,
    /// plays a voice line based on the score so far, sets up the event effect, points the camera at
    /// the ready-to-shot view and, in PVP, places the other users' characters.
    /// </summary>
    private void OnEnter_INTRO_CHARACTER_ENTER()
    {
        face = FaceMaker.Face.NORMAL;
        if (character != null && character.face != null)
        {
            character.face.mkFace(face);
        }

        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);

        if (ShotInfo.is_shot == 0)
        {
            Vector3 dir = recommended_dest - shot_start_pos;
            ShotInfo.shot_angle = Mathf.Atan2(dir.z, dir.x) + (float)Math.PI / 2.0f;
        }

        mainChar.gameObject.SetActive(true);

        ball.gameObject.SetActive(false);

        mainChar.ActiveTool(true);

        PuttingGrid.gameObject.SetActive(false);

        // Clubset Display Right place.
        RepositionClub();

        // Random.Range with int arguments excludes the upper bound, so anim is 0, 1 or 2. The
        // third animation is longer and gets 5.5 seconds in OnUpdate_INTRO_CHARACTER_ENTER instead
        // of 4.
        int anim = UnityEngine.Random.Range(0, 3);
        if (anim == 0)
        {
            character.PlayAnimation(eAnimation.SHOT_ENTER_1, false);
            state_update_time = 4f;
        }
        else if (anim == 1)
        {
            character.PlayAnimation(eAnimation.SHOT_ENTER_2, false);
            state_update_time = 4f;
        }
        else
        {
            character.PlayAnimation(eAnimation.SHOT_ENTER_3, false);
            state_update_time = 5.5f;
        }

        character.SetTransparency(1f);

        if (hole_number == 1)
        {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.ENTER_1ST, 0.5f);
        }
        else
        {
            #region 이전홀 까지의 스코어
            // Totals par and strokes over the valid holes before this one. A total at or under par
            // plays the good voice. For example, pars 4 and 3 (7) against scores 4 and 4 (8) give
            // 7 < 8 and play the bad voice.
            int pre_hole_par = 0;
            int pre_hole_score = 0;

            // Holes are numbered from 1, while shot_score_array is indexed from 0, hence i - 1.
            for (int i = 1; i <= constants.MAX_HOLE_SINGLE_GAME; ++i)
            {
                if (score_list_before_this_hole.IsValidHole(i))
                {
                    pre_hole_par += course_info.GetHoleInfo(i).Par;
                    pre_hole_score += score_list_before_this_hole.shot_score_array[i - 1];
                }
            }

            if (pre_hole_par >= pre_hole_score)
            {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.ENTER_GOOD, 0.5f);
            }
            else if (pre_hole_par < pre_hole_score)
            {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.ENTER_BAD, 0.5f);
            }
            #endregion
        }

        #region ForTest _ 이벤트 홀에서는 샷 이펙트 생성
        // The event object appears only for a ball whose name contains "ball12". It is placed at
        // the shot start, offset by a vector rotated by current_angle around the Y axis, and
        // turned to match that angle.
        if (eventObject != null)
        {
            // 이벤트 트레일
            if (ball.name.Contains("ball12"))
            {
                eventObject.SetActive(true);

                Vector3 resVec = NSUtils.RotateVectorYAxis(new Vector3(-0.0125f, 0, -0.45f), current_angle);

                eventObject.transform.localPosition = shot_start_pos + resVec;
                eventObject.transform.localEulerAngles = -Vector3.up * (current_angle * Mathf.Rad2Deg);
                // Clearing genEventEffect arms the one-time burst spawned in
                // OnUpdate_INTRO_CHARACTER_ENTER.
                genEventEffect = false;
            }
        }
        #endregion

        CameraManager.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);

        ShotPredictor.Deactivate();

        InGameUI.onMsg_INTRO_CHARACTER_ENTER();

        #region 롱 퍼팅 Down & 쇼트 퍼팅 Down
        if (is_start_green && mainChar != null)
        {
            mainChar.ActiveTool(eClubDetailType.PUTT_LONG, false);
        }
        #endregion
        
        // 인트로 캐릭터 등장 후 유저들 재배치
        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
        {
            #region 선공격 연출에서 선공격 유저가 아닌 경우 캐릭터 등장부터 바로 보이도록 설정
            // OnEnter_READY_TO_SHOT reads this flag so it skips a second character placement, then
            // clears the flag.
            is_character_enter = true;
            #endregion
            
            PvpCharacterArrangement(true, shot_start_pos);
        }
    }

    /// <summary>
    /// After the entrance time chosen on entry, moves to putting or shot preparation. Until then,
    /// it keeps the aim angle updated every frame and watches for the event object's animation to
    /// finish.
    /// </summary>
    private void OnUpdate_INTRO_CHARACTER_ENTER()
    {
        if (GetElapsedTimeInState() >= state_update_time)
        {
            if (is_start_green)
            {
                SetState(InGameState.READY_TO_PUTT);
            }
            else
            {
                SetState(InGameState.READY_TO_SHOT);
            }
            return;
        }

        SetReadyToShotAngle();

        // event effect
        if (eventObject &&
            eventObject.activeSelf &&
            !eventObject.transform.GetChild(0).animation.isPlaying &&
            genEventEffect == false)
        {
            GameObject trail = EffectGenerator.GenerateEffectPrefab
                (
                    eInGameEffect.EVENT_STRESS,
                    eventObject.transform.position,
                    Vector3.zero,
                    this.gameObject
                );
            ParticleEffectManager ef = trail.GetComponent<ParticleEffectManager>();
            eventObject.SetActive(false);
            genEventEffect = true;
        }
    }
    #endregion

    #region OnExit INTRO_CHARATCTER_ENTER
    private void OnExit_INTRO_CHARACTER_ENTER()
    {

    }
    #endregion

    #region OnEnter READY_TO_SHOT
    /// <summary>
    /// READY_TO_SHOT 状態に遷移する際に呼ばれるメソッド。
    /// </summary>
    private void OnEnter_READY_TO_SHOT()
    {
        // Sets up the ball for a stroke: clears old effects, copies the current wind into
        // shot_init, places the ball on the ground at the shot start and decides the lie type from
        // the ground it landed on.
        EffectGenerator.DestroyAllEffect();

        m_ball_ready = true;

        ShotInfo.shot_init.wind_dir = CommonDataCenter.game_environment.wind_dir;
        ShotInfo.shot_init.wind_speed = CommonDataCenter.game_environment.wind_speed;

        // Ball Location Setting
        string groundID = string.Empty;

        // IntersectPoint also reports which ground surface is under the point through groundID,
        // which is used to choose ShotLandType below.
        Vector3 ballPos = Ground.IntersectPoint(shot_start_pos.x, shot_start_pos.z, out groundID);

        ball.transform.localPosition = ballPos;

        // Ball에 편차가 생기지 않도록 지면의 Y값을 shot_init에 셋팅.
        ShotInfo.shot_init.start_y = ballPos.y;

        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);

        if (ShotInfo.is_shot == 0)
        {
            Vector3 dir = recommended_dest - shot_start_pos;

            // Unlike the intro states, the angle is recalculated here only when a shot has been
            // progressed as well as is_shot being 0.
            if (CommonDataCenter.m_shot_progressed)
            {
                ShotInfo.shot_angle = Mathf.Atan2(dir.z, dir.x) + (float)Math.PI / 2.0f;
            }
        }

        // 라이딩별 땅 감지
        bool isTeeZone = Ground.IsInTeeShotZone(shot_start_pos.x, shot_start_pos.z);

        // The tee shot zone takes priority over the surface type. A groundID outside the four
        // listed names leaves ShotLandType as it was.
        if (isTeeZone)
        {
            ShotLandType = eShotLandType.TEESHOT;
        }
        else
        {
            if (groundID == "Fairway")
            {
                ShotLandType = eShotLandType.FAIRWAY;
            }
            else if (groundID == "Rough")
            {
                ShotLandType = eShotLandType.ROUGH;
            }
            else if (groundID == "Bunker")
            {
                ShotLandType = eShotLandType.BUNKER;
            }
            else if (groundID == "Green")
            {
                ShotLandType = eShotLandType.GREEN;
            }
        }

        m_is_in_mapview = false;

        CameraManager.map_view_size = 60f;

        CameraManager.delta_exploring = Vector2.zero;

        InGameUI.OnMsg_ReadyToShot();

        // foursome 이나 스테이지 모드로 진입하여 외부 입력으로 치게 되는 경우의 첫 샷의 경우 ShotInfo.is_shot 값이 0이므로,
        // 이 경우에는 동작하지 않는다.
        // 선택이 되도록 하기 위해서는 TutorialProcessor.Process_ShotAngle 의 ShotInfo.is_shot 값 셋팅 조건을 
        // 동등한 비율(ratio)이 아닌 다른 조건으로 막도록 해야만 한다.
        // 최일선 인터페이스 개발자가 개발해본 바로는 ShotInfo.is_shot 의 사용 용도 및 특수성으로 볼 때 ShotInfo.is_shot 가 0인 경우에
        // 스킬 클럽 변경이 되도록 손대지 않는 것이 좋아 보임.
        if(ShotInfo.is_shot != 0)
            InGameUI.ClubChanger.SelectTool(ShotInfo.shot_club_number, true);

        ball.gameObject.SetActive(true);

        ball.SendMessage(eBallMessage.Transit_ReadyToShot);

        ball.rigidbody.useGravity = true;

        mainChar.gameObject.SetActive(true);

        mainChar.ActiveTool(false);

        mainChar.ActiveClubEffect(true);

        mainChar.ActiveClubTrailEffect(false);

        // In PVP, the characters are placed here only if the entrance state did not already do it.
        // Otherwise the flag from that state is cleared so the next ready state will place them.
        if( is_character_enter == false )
        {
            // PVP 캐릭터 배치는 각 state에서 진행
            if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
            {
                PvpCharacterArrangement(true, shot_start_pos);
            }
        }
        else
        {
            is_character_enter = false;
        }

        // Random.Range(0, 2) gives 0 or 1, so one of two idle drive animations plays, with equal
        // chance.
        int anim = UnityEngine.Random.Range(0, 2);
        if (anim == 0)
        {
            character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_1, false);
        }
        else
        {
            character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_2, false);
        }

        character.SetTransparency(1f);

        // Clubset Display Right place.
        RepositionClub();

        PuttingGrid.gameObject.SetActive(false);

        PuttingBallPredictor.gameObject.SetActive(false);

        CameraManager.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);

        // 왔다 갔다 하는 문제가 발생하여 gravity 설정을 한번만 하도록 변경
        Physics.gravity = new Vector3(0, -10, 0);

        if (Tutorial_Processor.instance != null)
        {
            Tutorial_Processor.instance.Process_ShotAngle(ref ShotInfo);
        }

        #region ShotPredictor
        ShotPredictor.Activate();
        #endregion

        #region Hole Start 시 Party Event
        // AI, 다인플 Mode에서는 Event 안뜸
        if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
        {
            // Math.Max makes a stored shot number of 0 count as shot 1.
            byte playShotNumber = Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);

            // 1. 내가 첫 홀 첫 샷에 있고, 2. 게임이 첫 게임 일때
            if (playShotNumber == 1 && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
            {
                bool readyToShowStory;

                if (CommonDataCenter.game_environment.events != null && CommonDataCenter.game_environment.events.Count > 0)
                {
                    readyToShowStory = StoryScriptManager.Instance.InitStory(eStoryScriptShowType.START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx, () => {
                        Activate_Skill(ref CommonDataCenter.game_environment.events);
                    });
                }
                else
                {
                    readyToShowStory = StoryScriptManager.Instance.InitStory(eStoryScriptShowType.START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx, InGameUI.WindMeter.Effect_Set_On);
                }

                StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx);

                if (readyToShowStory)
                {
                    InGameUI.WindMeter.Effect_Set_Off();
                }
            }
            else
            {
                Activate_Skill(ref CommonDataCenter.game_environment.events);
            }
        }
        #endregion

        // Map View 상태에서 샷이 시작된 경우...
        CameraDrag.delta = Vector2.zero;

        // OnUpdate_READY_TO_SHOT moves to SHOT_STEP_1 after this 0.2-second delay.
        state_update_time = 0.2f;

        InGameUI.onMsg_READY_TO_SHOT();

        // Clearing bPVPUpdateCheck lets OnUpdate_SHOT_STEP_1 run its one-time PVP check again for
        // this shot.
        bPVPUpdateCheck = false;

        NoticeStageEvent();
    }
    #endregion

    #region OnUpdate READY_TO_SHOT
    private void OnUpdate_READY_TO_SHOT()
    {
        if (GetElapsedTimeInState() >= state_update_time)
        {
            SetState(InGameState.SHOT_STEP_1);
        }
    }
    #endregion

    #region OnExit READY_TO_SHOT
    private void OnExit_READY_TO_SHOT()
    {
        bRewindFlag = false;
        // DontRequireReceiver means no error is raised if no component on the UI object handles
        // this message.
        InGameUI.gameObject.SendMessage("onMsg_READY_TO_SHOT_EXIT", SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region SetCharStanceByClubModel  유저가 클럽을 바꿀 경우 캐릭 스탠스 바꾸기 
    /// <summary>
    /// Switches the shot setup between putter and other clubs: gauge type, idle animation, putting
    /// grid, predictor and camera. It also moves between SHOT_STEP_1 and PUTT_STEP_1 when the
    /// current state is the opposite one.
    /// </summary>
    private void SetCharStanceByClubModel(eClubModelType model)
    {
        if (model == eClubModelType.PUTTER)
        {
            // 시작지점 윈도우 구해서 드래그 화살표 관련 Active 설정하기.
            bool cameraRangeFlag = (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing) ? false : true;
            InGameUI.ShotGauge.gameObject.SetActive(cameraRangeFlag);
            InGameUI.ShotGauge.Init(ShotGauge_Type.PUTT);

            character.PlayAnimation(eAnimation.SHOT_IDLE_PUTTING_1, false);

            PuttingGrid.gameObject.SetActive(true);
            PuttingGrid.NeedToUpdateMesh();
            PuttingGrid.meshUpdatedTime = Time.time;
            puttingGridFlag = false;

            // The state changes only from SHOT_STEP_1. Called in any other state, only the stance,
            // grid and gauge change.
            if (GetState() == InGameState.SHOT_STEP_1)
            {
                SetState(InGameState.PUTT_STEP_1);
                CameraManager.SendMessage(eCameraMessage.Transit_ReadyToPut);
            }

            shotPredictor.Deactivate();
        }
        else
        {
            // 시작지점 윈도우 구해서 드래그 화살표 관련 Active 설정하기.
            bool cameraRangeFlag = (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing) ? false : true;
            InGameUI.ShotGauge.gameObject.SetActive(cameraRangeFlag);
            InGameUI.ShotGauge.Init(ShotGauge_Type.SHOT);

            character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_1, false);

            PuttingGrid.gameObject.SetActive(false);
            puttingGridFlag = true;

            if (GetState() == InGameState.PUTT_STEP_1)
            {
                SetState(InGameState.SHOT_STEP_1);
                CameraManager.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
            }

            shotPredictor.Activate();
        }
    }
    #endregion

    #region OnEnter SHOT_STEP_1
    /// <summary>
    /// Resets the per-shot input flags, starts the cup spotlight and ground object animations and
    /// applies the aim. With a putter selected, the stance switch runs, which goes to PUTT_STEP_1
    /// if GetState already reports SHOT_STEP_1.
    /// </summary>
    private void OnEnter_SHOT_STEP_1()
    {
        m_is_rotating = false;
        m_drag_pressed = false;
        m_topview_Putt = false;

        m_rotate_amount = 0;

        voiceState = 0;

        InGameUI.OnMsg_ShotStep1();

        // If Current Club is Putter, SetState to PUT_STEM
        if (selected_club.model_type == eClubModelType.PUTTER)
        {
            SetCharStanceByClubModel(selected_club.model_type);
        }

        #region Tutorial
        if(Tutorial_Manager.Instance.is_tutorial)
        {
            eTutorialState_Global state = Tutorial_Processor.instance.GetState();

            // Only in these tutorial states does entering shot step 1 advance the tutorial.
            if (state == eTutorialState_Global.INGAME_STEP1_SHOT_LOADING ||
                state == eTutorialState_Global.INGAME_STEP1_SHOT_FLY ||
                state == eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING ||
                state == eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING ||
                state == eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING)
            {
                Tutorial_Processor.instance.Process_Step();
            }
        }
        #endregion

        #region 홀컵 이펙트 Spot Light 생성
        HoleCupEffect.Activate();
        #endregion

        #region 오브젝트 애니메이션 시작
        Ground.PlayAllObjectAnimation();
        #endregion

        character.SetTransparency(1f);

        SetReadyToShotAngle();

        bShotPosCheatMode = false;
    }
    #endregion

    #region OnUpdate SHOT_STEP_1
    private void OnUpdate_SHOT_STEP_1()
    {
        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
        {
            // While UpdateReturnCheck returns true, the frame ends early and bPVPUpdateCheck stays
            // false, so the check repeats on the next frame. Once it passes, the arrow effect is
            // shown and the check is not run again for this shot.
            if (!bPVPUpdateCheck)
            {
                if (UpdateReturnCheck())
                    return;

                #region Arrow Effect
                if(splash_EF && !splash_EF.activeSelf)
                {
                    splash_EF.SetActive(true);
                }
                #endregion

                bPVPUpdateCheck = true;
            } 
        }
        // Without a progressed shot, the frame skips aiming and goes straight to SHOT_STEP_3.
        if (CommonDataCenter.m_shot_progressed == false)
        {   
            SetState(InGameState.SHOT_STEP_3);
            return;
        }

        if (puttingGridFlag == true)
        {
            PuttingGrid.NeedToUpdateMesh();
        }

        // A nonzero is_shot means the stroke is already set. The state waits while the skill
        // production UI is showing, then hands off to the camera state chosen by
        // DecideShotCamState.
        if (ShotInfo.is_shot != 0)
        {
            if (InGameUIGlobal.instance.SkillProduction.gameObject.activeSelf)
            {
                return;
            }

            SetState( DecideShotCamState() );
            return;
        }
        else
        {
            // Builds the cup-to-ball direction on the ground plane and turns it into a Y rotation
            // for the backspin line. The angle is -asin(x) in degrees, and it becomes 180 minus
            // that when y ≥ 0. For example, a ball straight along +z gives 180, along -z gives 0,
            // and along +x gives 180 - (-90) = 270.
            Vector2 ballInScreen = new Vector2(Ball.GetBallPos().x - Ground.HOLECUP_POSITION.x, Ball.GetBallPos().z - Ground.HOLECUP_POSITION.z);

            Vector2 normalScreen = ballInScreen.normalized;

            float degree = (float)(-(Mathf.Rad2Deg) * Mathf.Asin(normalScreen.x));

            if (normalScreen.y >= 0)
            {
                degree = 180 - degree;
            }

            if (backspinLineEF != null)
                backspinLineEF.transform.localEulerAngles = new Vector3(0f, degree, 0f);
        }

        // Character voice animation for waiting ...
        if (GetElapsedTimeInState() > 1.0f && voiceState == 0)
        {
            voiceState = 1;
            if (m_is_in_mapview == false)
            {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_SHOT, 0.5f);
            }
        }
        else if (GetElapsedTimeInState() > 10.0f && voiceState == 1)
        {
            if (m_is_in_mapview == false)
            {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_SHOT, 0.0f);
            }
            voiceState = 2;
        }
        else if (GetElapsedTimeInState() > 20.0f && voiceState == 2)
        {
            if (m_is_in_mapview == false)
            {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_SHOT, 0.0f);
            }
            voiceState = 3;
        }

        // While the player is dragging, the aim, the danger warning and the character placement
        // follow the drag every frame.
        if (m_drag_pressed)
        {
            SetReadyToShotAngle();

            InGameUI.CheckDangerMessage();

            ArrangementMoveUpdate();
        }

        float camera_ball_dist = (Ball.GetBallPos() - CameraManager.GetCameraPosition()).magnitude;

        // User effects show only when the camera is more than 8 units from the ball and in one of
        // the two ready-to-shot views. Otherwise they are hidden.
        if (camera_ball_dist > 8.0f)
        {
            if ((CameraManager.GetState() == eCameraState.ReadyToShot_Normal) || 
                (CameraManager.GetState() == eCameraState.ReadyToShot_Landing))
            {
                pvpUserEffectManager.Show();
            }
            else
            {
                pvpUserEffectManager.Hide();
            }
        }
        else
        {
            pvpUserEffectManager.Hide();
        }
    }
    #endregion

    #region OnUpdate SHOT_STEP_1 _ Cheat Mode
    /// <summary>
    /// Moves the ball and the camera together by one unit per frame along or across the shot
    /// direction. Each key overwrites offset, so when several are held, the last checked key (D,
    /// then A, S, W) wins.
    /// </summary>
    private void OnUpdate_SHOT_STEP_1_CheatMode()
    {
        Vector3 offset = Vector3.zero;

        if (Input.GetKey(KeyCode.W))
        {
            offset = shot_direction.normalized;
        }
        if (Input.GetKey(KeyCode.S))
        {
            offset = -shot_direction.normalized;
        }
        if (Input.GetKey(KeyCode.A))
        {
            offset = Vector3.Cross(Vector3.up, shot_direction).normalized;
        }
        if (Input.GetKey(KeyCode.D))
        {
            offset = Vector3.Cross(shot_direction, Vector3.up).normalized;
        }

        userData.ball.transform.position = userData.ball.transform.position + offset;

        CameraManager.transform.position = CameraManager.transform.position + offset;
    }
    #endregion

    #region OnExit SHOT_STEP_1
    private void OnExit_SHOT_STEP_1()
    {
        InGameUI.OnMsg_ShotStep1_Exit();
    }
    #endregion

    // OnEnter SHOT_STEP_2
    private void OnEnter_SHOT_STEP_2()
    {
        // Starts the power phase: clears the timing fields, stops the ground object animations
        // started in SHOT_STEP_1, turns on the shot gauge and begins the swing's increasing
        // animation.
        m_deincreasing_time = 0;
        m_is_shot_update = false;
        m_is_rotating = false;

        #region 오브젝트 애니메이션 중지
        Ground.StopAllObjectAnimation();
        #endregion

        InGameUI.ShotGauge.Activate();
        InGameUI.OnMsg_ShotStep2();
        character.PlayShotAnimation(ShotState.SHOT_INCREASING);

        CameraManager.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
    }
}
