/*
 * Drives an in-game golf tutorial as a state machine over eTutorialState_Global, with one static
 * instance that gameplay and UI code call into. Activate starts at a given state or picks one from
 * saved progress and the stage's step number. Entering each state shows the caddy text, places a
 * guide button and background, and toggles blockers, indicators and gauges, while OnExit undoes
 * those per-state changes. Process_Step usually moves to the next enum value, but a few final
 * states jump to MAX, which turns the tutorial off. The other Process_ hooks let gameplay code
 * change power targets, shot angles, clubs and club lists while the tutorial runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Shared;

public class Tutorial_Processor_AI : StateMachine<eTutorialState_Global, eTutorialMessage_Global>
{
    #region xxxxxxxxxxx InGame Step1 xxxxxxxxxxx
    /// <summary>
    /// Full-screen collider behind the tutorial, tapped through OnBtn_Blur; OnEnter disables it for
    /// free-play and drag states and OnExit enables it again.
    /// </summary>
    public BoxCollider blur;

    public Tutorial_Caddy obCaddy;
    public Tutorial_BtnAction obBtn;
    public Tutorial_Background obBackground;

    /// <summary>
    /// Process_ShotGauge_Shot moves it along x to the recommended power; OnEnter shows it for the
    /// putting gauge-up states and OnExit hides it again.
    /// </summary>
    public GameObject power_indicator;        // 조작툴 - 파워
    /// <summary>
    /// Shown on entering INGAME_STEP1_SHOT_STOP and hidden when that state exits.
    /// </summary>
    public GameObject accuracy_indicator;	// 조작툴 - 정확도

    public GameObject point_drag;
    public GameObject step2_point;
    public Tutorial_ShotGauge step3_gauge;

    /// <summary>
    /// Set to the shot hit point on entering INGAME_STEP2_LANDING_DRAG.
    /// </summary>
    public Vector3 landing_start_pos = Vector3.zero;
    public readonly Vector3 landing_end_pos = new Vector3(-2.6f, 7.4f, -65.1f);

    /// <summary>
    /// When true, taps on the blur collider are ignored. Set_Btn writes it on every state entry,
    /// and OnEnter's switch may then override it.
    /// </summary>
    bool is_blockBlur;
    bool is_drag;
    Vector3 drag_start_pos = new Vector3();

    #endregion
    #region xxxxxxxxxxx 공용 함수 xxxxxxxxxxx

    System.Action btn_action;

    //파워게이지에 대한 밸류 프로세스 함수
    public void Process_ShotGauge_Shot(bool is_Increasing, ref float power_value, System.Action func)
    {
        // Runs only while the tutorial flag is on and the gauge is rising. A target ratio is
        // chosen by state, the power indicator is placed at that ratio, and once power_value
        // reaches the target the callback runs, power is capped at the target and the step
        // advances. States with no case return before the indicator moves.
        if (Tutorial_Manager.Instance.is_tutorial == false) return;

        if (is_Increasing == false) return;

        // Default target for the press states, which only advance the step here and keep this
        // value.
        float recommanded_ratio = 2f;

        eTutorialState_Global state = instance.GetState();
        switch (state)
        {
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_PRESS:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_PRESS:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_PRESS:
            case eTutorialState_Global.INGAME_STEP1_SHOT_BTN_PRESS:
                instance.Process_Step();
                break;
            case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:
                // Matches the 0.9 of max distance used for the recommended landing point in
                // Process_ShotAngle.
                recommanded_ratio = 0.9f;
                break;
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_STOP:
                // Target is the flat distance from ball to hole as a fraction of max shot
                // distance, for example 6 over 20 gives 0.3.
                recommanded_ratio = Mathf.Clamp01(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager_AI.shot_start_pos) / GameManager_AI.shot_max_distance);
                recommanded_ratio = Mathf.Clamp01(recommanded_ratio);
                break;
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_STOP:
                recommanded_ratio = Mathf.Clamp01(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager_AI.shot_start_pos) / GameManager_AI.shot_max_distance);
                // Uphill adds one distance unit, so with the same numbers 0.3 becomes 0.35.
                recommanded_ratio += 1f / GameManager_AI.shot_max_distance;
                recommanded_ratio = Mathf.Clamp01(recommanded_ratio);
                break;
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_STOP:
                recommanded_ratio = Mathf.Clamp01(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager_AI.shot_start_pos) / GameManager_AI.shot_max_distance);
                // Downhill removes two distance units, so 0.3 becomes 0.2.
                recommanded_ratio -= 2f / GameManager_AI.shot_max_distance;
                recommanded_ratio = Mathf.Clamp01(recommanded_ratio);
                break;
            default:
                return;
        }

        Vector3 temp = power_indicator.transform.localPosition;
        temp.x = InGameUIGlobal_AI.instance.ShotGauge.Get_RecommandPos(recommanded_ratio);
        power_indicator.transform.localPosition = temp;

        // Capping power_value through ref makes the shot use exactly the recommended power even if
        // the gauge overshot in that frame.
        if (power_value >= recommanded_ratio)
        {
            func.Invoke();

            power_value = recommanded_ratio;
            Process_Step();
        }
    }

    //정확도 게이지에 대한 밸류 프로세스 함수
    public void Process_ShotGauge_Accuracy(float timingzone_center, ref float center_x, System.Action func)
    {
        if (center_x <= timingzone_center)
            return;

        eTutorialState_Global state = instance.GetState();
        switch (state)
        {
            default: break;
        }

    }

    //가이드:이번시즌 보급 캐디가 추천하는, 잡히는 골프채들
    //튜토리얼에서 가져가져함.
    public void Process_Init_ClubBag(ref List<InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>> club_item_list)
    {
        // Empties the caller's list and refills it, in the order given here, with one inventory
        // item per listed club id. Each item gets a new instance that carries only the table
        // entry's item index.
        int[] tuto_clubs = {
                                 40001
                               , 40002
                               , 40003
                               , 40004
                               , 40005
                               , 40006
                               , 40007
                               , 40008
                               , 40009
                           };

        club_item_list.Clear();

        for (int i = 0; i < tuto_clubs.Length; i++)
        {
            int club_index = tuto_clubs[i];
            Global_BaseClubItemInfo base_info = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(club_index);

            Global_BaseClubItemInstance new_instance = new Global_BaseClubItemInstance();
            new_instance.item_index = base_info.item_index;

            InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> new_inv_item = new InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>(base_info, new_instance);

            club_item_list.Add(new_inv_item);
        }
    }

    [Obsolete("Process_Resource_ClubSkin를 사용하세요.")]
    public void Process_Resource_ClubBag(ref List<UserResourceRequest.ResourceLoadStatus> club_item_list)
    {
        // Empties the list and adds one resource load request per listed club id.
        int[] tuto_clubs = {
                                 40001
                               , 40002
                               , 40003
                               , 40004
                               , 40005
                               , 40006
                               , 40007
                               , 40008
                               , 40009
                           };

        club_item_list.Clear();

        for (int i = 0; i < tuto_clubs.Length; i++)
        {
            int club_index = tuto_clubs[i];
            club_item_list.Add(new UserResourceRequest.ResourceLoadStatus(club_index));
        }

    }

    /// <summary>
    /// Empties the list and adds one skin load request per club type, in the order listed, each
    /// built from the fixed first argument 1000 and the club type's integer value.
    /// </summary>
    public void Process_Resource_ClubSkin(ref List<UserResourceRequest.ResourceLoadStatus> club_skin_list)
    {
        eClubDetailType[] tuto_clubs = {
                                 eClubDetailType.DRIVER
                               , eClubDetailType.WOOD_3
                               , eClubDetailType.WOOD_5
                               , eClubDetailType.IRON_5
                               , eClubDetailType.IRON_7
                               , eClubDetailType.IRON_9
                               , eClubDetailType.WEDGE_PITCHING
                               , eClubDetailType.WEDGE_SAND
                               , eClubDetailType.PUTT_LONG
                           };

        club_skin_list.Clear();

        for (int i = 0; i < tuto_clubs.Length; i++)
        {
            eClubDetailType club_index = tuto_clubs[i];

            club_skin_list.Add(new UserResourceRequest.ResourceLoadStatus
                (
                      1000
                    , (int)club_index
                ));
        }
    }

    //샷 취소처리
    public void Process_ShotCancle()
    {
        // Cancelling a shot during the bunker gauge states turns the shot gauge back on, so the
        // guided bunker shot can be tried again.
        eTutorialState_Global state = instance.GetState();
        switch (state)
        {
            case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_SHOTGAUGE:
                InGameUIGlobal_AI.instance.ShotGauge.Activate();
                break;

        }
    }

    // 샷의 각도를 만들때 사용하기때문에, 바뀌면 안됨
    //값을 임의로 땡겨 사용함
    public void Process_ShotAngle(ref ShotProgress_Secure shot_info)
    {
        // Overrides shot aim data only in the listed states. For the first shot it aims at the
        // point 0.9 of max distance along the current angle, and the landing and putting states
        // use fixed destinations or angles. Any other state leaves the values unchanged.
        eTutorialState_Global state = instance.GetState();
        switch (state)
        {
            case eTutorialState_Global.INGAME_STEP1_SHOT_LOADING:
                Vector3 recommanded_pos = NSUtils.CalcLandingPosFromDistance(
                                                  GameManager_AI.shot_start_pos
                                                , GameManager_AI.shot_max_distance * 0.9f
                                                , GameManager_AI.current_angle);
                GameManager_AI.recommended_dest = recommanded_pos;
                break;

            // Both landing states get the same fixed target and angle.
            case eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING:
            case eTutorialState_Global.INGAME_STEP2_LANDING_INTRO:
                //doggle point
                GameManager_AI.recommended_dest = new Vector3(-26.5f, 7.2f, -62.2f);
                GameManager_AI.shot_info.shot_angle = -0.15f;
                break;
            case eTutorialState_Global.INGAME_STEP4_PUTTING_LOADING:
                GameManager_AI.shot_info.shot_angle = 3f;
                break;
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_ROLLING:
                GameManager_AI.shot_info.shot_angle = 1.84f;
                break;
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_ROLLING:
                GameManager_AI.shot_info.shot_angle = 4.472f;
                break;
        }
    }

    /// <summary>
    /// In the bunker loading and intro states, replaces the caller's club with the one the table
    /// returns for short name "9I"; in other states the club is left as it was.
    /// </summary>
    public void Process_ClubSelect(ref Club club_info)
    {
        eTutorialState_Global state = instance.GetState();
        switch (state)
        {
            case eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING: //벙커
            case eTutorialState_Global.INGAME_STEP3_BUNKER_INTRO: //벙커
                club_info = ClubListTable.GetClubByShortname("9I");
                break;
        }
    }

    #endregion
    #region xxxxxxxxxxx 공용 함수와 연관된 prefix 함수 xxxxxxxxxxx
    /// <summary>
    /// Passed by Set_Btn as the second action of the step-one hit button; it has no body.
    /// </summary>
    public void ReadyShot()
    {
    }


    //블럭버튼에 연결된 함수
    public void OnBtn_Blur()
    {
        // Taps are ignored while is_blockBlur is set. In the effect-description loop, a tap
        // advances only after the caddy script has finished; otherwise it calls Set_Caddy again
        // for the current state. In every other state a tap advances one step.
        if (is_blockBlur)
            return;

        eTutorialState_Global state = instance.GetState();
        if (state == eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOOP)
        {
            if (obCaddy.Is_Finish_Script())
            {
                instance.Process_Step();
            }
            else
            {
                Set_Caddy();
            }
        }
        else
        {
            instance.Process_Step();
        }
    }

    //버튼의 액션에 연결된 함수
    public static void OnBtn_BtnAction(List<System.Action> callbacks = null)
    {
        // A null list does nothing. An empty list advances the tutorial one step. Otherwise each
        // callback runs in list order, and this method does not advance the step itself.
        if (callbacks == null)
            return;

        if (callbacks.Count == 0)
        {
            instance.Process_Step();
            return;
        }

        for (int i = 0; i < callbacks.Count; i++)
        {
            callbacks[i].Invoke();
        }
    }

    #endregion
    #region x - x - x - 코드 분리된 것 x - x - x - 

    /// <summary>
    /// Returns true only during the bunker gauge-compare state.
    /// </summary>
    public bool Process_Check()
    {
        switch (instance.GetState())
        {
            case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
                return true;
        }
        return false;


    }


    #endregion
    #region xxxxxxxxxxx Static xxxxxxxxxxx

    /// <summary>
    /// Assigned when the component is constructed and cleared in OnDestroy. Most methods here read
    /// and change state through it, and Process_Step returns at once while it is null.
    /// </summary>
    public static Tutorial_Processor_AI instance = null;
    private Tutorial_Processor_AI()
    {
        instance = this;
    }

    /// <summary>
    /// Starts the state machine in NONE, which OnEnter handles by returning at once.
    /// </summary>
    void Awake()
    {
        Initialize(eTutorialState_Global.NONE);
    }
    void OnDestroy()
    {
        instance = null;
    }
    /// <summary>
    /// The object is activated before Tutorial_Init so the state change that follows runs on an
    /// active component.
    /// </summary>
    public void Activate(eTutorialState_Global state)
    {
        gameObject.SetActive(true);

        Tutorial_Init(state);
    }

    /// <summary>
    /// Entering MAX is what ends the tutorial; see OnEnter.
    /// </summary>
    public void Deactivate()
    {
        SetState(eTutorialState_Global.MAX);
    }
    #endregion
    #region xxxxxxxxxxx OnEnter xxxxxxxxxxx
    /// <summary>
    /// NONE does nothing, and MAX resets to NONE, clears the global tutorial flag and hides this
    /// object. Every other state first refreshes the caddy, guide button and background, then
    /// applies the switch below. Order matters: Set_Btn writes is_blockBlur and the button's
    /// visibility, and the switch then overrides them.
    /// </summary>
    protected override void OnEnter(eTutorialState_Global state)
    {
        NSUtils.Log("Tutorial OnEnter] -> " + state.ToString(), eHTMLColor.lightblue);

        if (state == eTutorialState_Global.NONE)
        {
            return;
        }


        if (state == eTutorialState_Global.MAX)
        {


            //맥스가 걸리면 튜토리얼 off
            instance.SetState(eTutorialState_Global.NONE);
            Tutorial_Manager.Instance.is_tutorial = false;
            gameObject.SetActive(false);

            return;
        }

        Set_Caddy();
        Set_Btn();
        obBackground.Set_Background(state);

        switch (state)
        {
            //OnEnter -> 블락주임
            case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:
            case eTutorialState_Global.INGAME_STEP1_SHOT_FLY:
            case eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_ROLLING:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_ROLLING:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_LOADING:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_ROLLING:
            case eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING:
            case eTutorialState_Global.INTRO_SCENE_CHANGE:
            case eTutorialState_Global.INGAME_STEP1_SHOT_LOADING:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE:
                is_blockBlur = true;
                break;

            case eTutorialState_Global.INGAME_STEP2_LANDING_DRAG:
                // The blur collider is turned off so the drag pointer can receive input; OnExit
                // turns it back on and hides both pointers.
                blur.enabled = false;
                point_drag.gameObject.SetActive(true);
                point_drag.GetComponent<Tutorial_BtnDrag>().SetLandingDrag(Vector3.zero, new Vector3(-265, 0, 0));

                step2_point.gameObject.SetActive(true);
                landing_start_pos = GameManager_AI.shot_hit_point;
                break;

            case eTutorialState_Global.INGAME_STEP1_USERPLAY:
            case eTutorialState_Global.INGAME_STEP2_USERPLAY:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY:
                blur.enabled = false;
                break;

            case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:
                // Set_Btn blocked blur taps for this button state; unblocking them lets a tap on
                // the blur advance past the stop step.
                is_blockBlur = false;
                accuracy_indicator.gameObject.SetActive(true);
                break;

            case eTutorialState_Global.INGAME_STEP2_WIND_INTRO:
                // Set_Btn's default case hid the button for this state, so it is shown again here
                // at a fixed spot with its hand sprite hidden; OnExit shows the hand again.
                obBtn.gameObject.SetActive(true);
                obBtn.sprite_hand.gameObject.SetActive(false);
                obBtn.transform.localPosition = new Vector3(490, 248, 0);
                break;

            case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
                // The demo gauge plays next to the real shot gauge, and the hit button is pressed
                // automatically.
                step3_gauge.gameObject.SetActive(true);
                step3_gauge.Play_ShotGauge();
                InGameUIGlobal_AI.instance.OnPress_Btn_Hit();
                break;

            case eTutorialState_Global.INGAME_STEP3_BUNKER_SHOTGAUGE:
                InGameUIGlobal_AI.instance.OnPress_Btn_Hit();
                break;

            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_UP:
                // Unlike the other putting button states, blur taps stay blocked here.
                // Process_ShotGauge_Shot advances the step once power reaches the target.
                is_blockBlur = true;
                power_indicator.gameObject.SetActive(true);
                break;
        }
    }

    #endregion
    #region xxxxxxxxxxx OnUpdate xxxxxxxxxxx
    protected override void OnUpdate()
    {
        eTutorialState_Global state = instance.GetState();

        switch (state)
        {

        }
    }
    #endregion
    #region xxxxxxxxxxx OnExit xxxxxxxxxxx
    /// <summary>
    /// Undoes what OnEnter or Set_Btn set up for the state being left; states without a case need
    /// no cleanup.
    /// </summary>
    protected override void OnExit(eTutorialState_Global state)
    {
        switch (state)
        {
            case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:
                accuracy_indicator.gameObject.SetActive(false);
                // Releases the hit button pressed by the step-one guide button.
                InGameUIGlobal_AI.instance.OnRelease_Btn_Hit();
                break;

            case eTutorialState_Global.INGAME_STEP2_LANDING_DRAG:
                blur.enabled = true;
                point_drag.gameObject.SetActive(false);
                step2_point.gameObject.SetActive(false);
                break;

            case eTutorialState_Global.INGAME_STEP1_USERPLAY:
            case eTutorialState_Global.INGAME_STEP2_USERPLAY:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY:
                blur.enabled = true;
                break;

            case eTutorialState_Global.INGAME_STEP2_LANDING_ENDDRAG:
                // Returns the camera from the landing view chosen by the top-view button to the
                // normal ready view, and refreshes the shot predictor.
                CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
                GameManager_AI.shotPredictor.UpdatePredictor();
                break;

            case eTutorialState_Global.INGAME_STEP2_WIND_INTRO:
                obBtn.sprite_hand.gameObject.SetActive(true);
                break;

            case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_SHOTGAUGE:
                step3_gauge.gameObject.SetActive(false);
                // Hides the demo gauge and resets the real shot gauge to type NONE for both bunker
                // gauge states.
                InGameUIGlobal_AI.instance.ShotGauge.Init(ShotGauge_Type.NONE);
                break;

            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_UP:
                power_indicator.gameObject.SetActive(false);
                break;

            default: break;
        }
    }
    #endregion

    #region xxxxxxxxxxx OnMessage xxxxxxxxxxx

    protected override void OnMessage(eTutorialMessage_Global message)
    {
    }

    #endregion

    #region x - x - x - 시작 단계 세팅 x - x - x - 


    //시작 처리
    void Tutorial_Init(eTutorialState_Global state)
    {
        #region 1. 특정 스테이지로 시작하도록 처리된 경우

        // A state other than NONE forces the tutorial to begin there. Otherwise a first-time
        // player gets the intro, and a returning one starts at the loading state of the stage's
        // current step.
        if (state != eTutorialState_Global.NONE)
        {
            instance.SetState(state);
            return;
        }

        #endregion
        #region 2. 스테이지 진행에 따른 자동처리

        string name = CommonDataCenter.m_userInfo.gameNick;
        // The player counts as started when the byte stored under their nickname is 1 or they have
        // any stars. Otherwise the byte is set to 1 and saved before the intro starts, so the
        // intro is shown only once per nickname.
        bool is_starting = (DataManager.GetData_Byte(name, 0) == 1) || (CommonDataCenter.m_GlobalStageModeData.aquired_star != 0);

        if (is_starting == false)
        {
            DataManager.PutData_Byte(name, 1);
            DataManager.Save();

            instance.SetState(eTutorialState_Global.INTRO_MAIN_INTRO);
            return;
        }

        //STEP 에 따른 분기
        int step_idx = Shared.GlobalStageModeData.get_gameidx_number(
                           CommonDataCenter.m_GlobalStageModeData.game_idx,
                           Shared.GlobalStageModeData.StageGameDigit.STEP);

        // Only steps 1 to 4 are mapped; any other step value sets no state here.
        switch (step_idx)
        {
            case 1:
                instance.SetState(eTutorialState_Global.INGAME_STEP1_SHOT_LOADING);
                break;

            case 2:
                instance.SetState(eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING);
                break;

            case 3:
                instance.SetState(eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING);
                break;

            case 4:
                instance.SetState(eTutorialState_Global.INGAME_STEP4_PUTTING_LOADING);
                break;
        }

        #endregion

    }

    #endregion
    #region x - x - x - Process_Step x - x - x - 

    /// <summary>
    /// The final state of each section enters MAX, which ends the tutorial. Any other state first
    /// finishes an unfinished caddy typewriter line and stops there, so it takes a second call to
    /// advance. The next state is the enum value one above, so the enum's declaration order is the
    /// tutorial's step sequence.
    /// </summary>
    public void Process_Step()
    {
        if (instance == null)
            return;

        eTutorialState_Global state = instance.GetState();
        NSUtils.Log("Tutorial Process_Step] -> " + state.ToString(), eHTMLColor.lime);

        bool is_normal_process = false;

        switch (state)
        {
            //강제 MAX이동
            case eTutorialState_Global.INGAME_STEP4_PUTTING_OUTRO:
            case eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOOP:
            case eTutorialState_Global.INTRO_STEP_STEP1GOBTNCLICK:
            case eTutorialState_Global.INGAME_STEP1_USERPLAY:
            case eTutorialState_Global.INGAME_STEP2_ONGREEN:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY:
                instance.SetState(eTutorialState_Global.MAX);
                break;

            //그외
            default:
                is_normal_process = true;
                break;
        }

        if (is_normal_process)
        {
            if (obCaddy.IsTypeWritingScript())
            {
                obCaddy.FinishTypeWriting();
                return;
            }

            instance.SetState(state + 1);
        }
    }


    #endregion
    #region x - x - x - Set_Caddy x - x - x - 

    /// <summary>
    /// Listed states show the caddy with that state's script; every other state hides the caddy.
    /// </summary>
    void Set_Caddy()
    {
        eTutorialState_Global state = instance.GetState();
        switch (state)
        {
            case eTutorialState_Global.INTRO_MAIN_INTRO:
            case eTutorialState_Global.INTRO_MAIN_STARTBTN:
            case eTutorialState_Global.INTRO_THEME:
            case eTutorialState_Global.INTRO_THEME_THEMEBTN:
            case eTutorialState_Global.INTRO_STEP_INTRO:
            case eTutorialState_Global.INTRO_STEP_OUTRO:
            case eTutorialState_Global.INTRO_STEP_STEP1GOBTNCLICK:
            case eTutorialState_Global.INGAME_STEP1_SHOT_INTRO:
            case eTutorialState_Global.INGAME_STEP1_SHOT_BTN_READY:
            case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:
            case eTutorialState_Global.INGAME_STEP1_USERPLAY_INTRO:
            case eTutorialState_Global.INGAME_STEP2_LANDING_INTRO:
            case eTutorialState_Global.INGAME_STEP2_LANDING_AREA:
            case eTutorialState_Global.INGAME_STEP2_LANDING_ENDDRAG:
            case eTutorialState_Global.INGAME_STEP2_WIND_INTRO:
            case eTutorialState_Global.INGAME_STEP2_ONGREEN:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_INTRO:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_QUESTION:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_CLUB_BTN:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_SELECTBTN:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_SHOTGAUGE:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_OUTRO:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INTRO:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DESC0:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DESC1:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLATSHOT:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_OUTRO:
            case eTutorialState_Global.STAGE_THEME_EFFECT_DESC_START:
            case eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOOP:
                obCaddy.Set_Caddy(state);
                break;

            default:
                obCaddy.Hide();
                break;
        }
    }

    #endregion
    #region x - x - x - Set_Btn x - x - x - 

    /// <summary>
    /// Places and wires the guide button for the current state, blocking blur taps by default. In
    /// the menu states, if the target panel cannot be found, the button is hidden and blur taps are
    /// unblocked, so tapping the blur can still advance. States without a case also hide the button
    /// and unblock the blur.
    /// </summary>
    void Set_Btn()
    {
        is_blockBlur = true;
        UIPanel panel;

        eTutorialState_Global state = instance.GetState();
        switch (state)
        {
            //메인버튼
            case eTutorialState_Global.INTRO_MAIN_STARTBTNCLICK:
                panel = PanelManager.GetPanel("Main_Main");
                if (panel == null)
                {
                    is_blockBlur = false;
                    obBtn.gameObject.SetActive(false);
                    break;
                }

                obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(367, -217, 0),
                    new System.Action(panel.GetComponent<Panel_MainGlobal>().OnBtn_GameStart));

                break;

            //테마버튼
            case eTutorialState_Global.INTRO_THEME_THEMEBTNCLICK:
                panel = PanelManager.GetPanel("Panel_StageGlobal_Main");
                if (panel == null)
                {
                    is_blockBlur = false;
                    obBtn.gameObject.SetActive(false);
                    break;
                }

                // The theme button targets the hole item whose id is 900000 on the stage panel.
                StageGlobal_HoleItemNew holeitem = panel.GetComponent<StageGlobal_Main>().get_holeitem(900000);
                obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(-347, -6, 0),
                    new System.Action(holeitem.OnBtn_Stage));

                break;

            //스텝 시작버튼
            case eTutorialState_Global.INTRO_STEP_STEP1GOBTNCLICK:
                panel = PanelManager.GetPanel("Panel_ClassicMode");
                if (panel == null)
                {
                    is_blockBlur = false;
                    obBtn.gameObject.SetActive(false);
                    break;
                }

                obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(373, -171, 0),
                    new System.Action(panel.GetComponent<Panel_SelectStep>().OnBtn_GameStart));
                break;

            //인게임 스텝 1
            case eTutorialState_Global.INGAME_STEP1_SHOT_BTN_PRESS:
            case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:
            case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:
                // Passes true and a second action; in the rotate and putting cases below, that
                // second action is the matching release handler.
                obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(476, -227, 0)
                    , new System.Action(InGameUIGlobal_AI.instance.OnPress_Btn_Hit), true
                    , new System.Action(ReadyShot));
                break;

            //인게임 스텝 2 랜딩구간을 볼수있도록 설정
            case eTutorialState_Global.INGAME_STEP2_LANDING_TOPVIEWBTN:
                // The action moves the camera to the landing view and refreshes the predictor;
                // OnExit of the end-drag state moves it back.
                obBtn.Set_BtnAction(UIAnchor.Side.Center, Vector3.zero, new System.Action(() =>
                {
                    CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_ReadyToShot_Landing);
                    GameManager_AI.shotPredictor.UpdatePredictor();
                }));
                break;

            //인게임 스텝 3
            case eTutorialState_Global.INGAME_STEP3_BUNKER_CLUB_BTN:
                obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(520, -90, 0),
                    new System.Action(InGameUIGlobal_AI.instance.ClubChanger.OnBtn_Open));

                break;

            case eTutorialState_Global.INGAME_STEP3_BUNKER_SELECTBTN:
                // Selects the sand wedge, then calls the club changer's open handler again.
                obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(405, -90, 0), new System.Action(() =>
                    {
                        InGameUIGlobal_AI.instance.ClubChanger.OnBtn_ToolSelected_SW();
                        InGameUIGlobal_AI.instance.ClubChanger.OnBtn_Open();
                    }));
                break;

            // Left Rotate
            case eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE:
                obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(-319, -33, 0)
                    , new System.Action(InGameUIGlobal_AI.instance.PuttGauge.OnPress_Btn_RotateLeft), true
                    , new System.Action(InGameUIGlobal_AI.instance.PuttGauge.OnRelease_Btn_RotateLeft));
                break;
            // Right Rotate - Tutorial 없음.
            // 퍼팅 Shooting
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_PRESS:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_STOP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_PRESS:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_STOP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_PRESS:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_STOP:
                // All nine putting press and gauge states share the hit button at the same
                // position as step one, paired with its release handler.
                obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(476, -227, 0)
                    , new System.Action(InGameUIGlobal_AI.instance.OnPress_Btn_Hit), true
                    , new System.Action(InGameUIGlobal_AI.instance.OnRelease_Btn_Hit));
                break;

            default:
                is_blockBlur = false;
                obBtn.gameObject.SetActive(false);
                break;
        }
    }

    #endregion

}
