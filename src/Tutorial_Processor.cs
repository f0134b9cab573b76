/*
 * Runs a guided tutorial as a state machine over eTutorialState_Global. Each state change calls
 * OnEnter, which places the caddy dialog through Set_Caddy, binds the guided button through
 * Set_Btn, updates the background, and then turns indicators, the blur collider and panel hooks on
 * for that state. OnExit turns those off again and calls cleanup methods on any open UI panels.
 * Process_Step moves to the next enum member or ends at MAX; it is reached from blur taps,
 * guided-button callbacks and shot-gauge checks. The public Process_* methods read the current
 * state and, in tutorial states, override shot power, ball velocity, aim, club choice and club
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Shared;

#pragma warning disable CS0649
public partial class Tutorial_Processor : StateMachine<eTutorialState_Global, eTutorialMessage_Global>
{
    /// <summary>
    /// Static handle filled by the constructor. Most members go through it for GetState and
    /// SetState, and the static OnBtn_BtnAction depends on it being set.
    /// </summary>
    public static Tutorial_Processor instance = null;

    /// <summary>
    /// Full-screen blur collider. Its enabled flag is switched per state: off while the player must
    /// interact with the game or the drag hint, and back on when those states exit.
    /// </summary>
    public BoxCollider blur;
    /// <summary>
    /// Caddy dialog. Set_Caddy shows it with per-state text and position or hides it; Process_Step
    /// finishes its typewriter text before any step can advance.
    /// </summary>
    public Tutorial_Caddy obCaddy = null;
    /// <summary>
    /// Guided button. Set_Btn rebinds its anchor, offset and callbacks on every state entry and
    /// hides it when the state has no button.
    /// </summary>
    public Tutorial_BtnAction obBtn = null;
    public Tutorial_Background obBackground = null;
    /// <summary>
    /// Target-power marker on the shot gauge. Positioned in the putting PRESS states and hidden
    /// when the matching GAUGE_STOP state exits.
    /// </summary>
    public GameObject power_indicator;
    /// <summary>
    /// Target marker on the shot gauge for step 1. Positioned on entering STEP1_USERPLAY, and
    /// hidden on exit of that state and of SHOT_STOP.
    /// </summary>
    public GameObject accuracy_indicator;
    /// <summary>
    /// Drag hint for the landing step. Configured on entry to drag from zero to (-265, 0, 0) and
    /// hidden on exit.
    /// </summary>
    public GameObject point_drag;
    public GameObject step2_point;
    /// <summary>
    /// Comparison gauge. Played in BUNKER_GAUGECOMPARE and hidden when either bunker gauge state
    /// exits.
    /// </summary>
    public Tutorial_ShotGauge step3_gauge;
    // 코스튬 튜토리얼
    public GameObject Obj_Attribute;

    // 골프장 터치
    public GameObject touch_indicator;
    /// <summary>
    /// Small touch hint. Shown in the user-play states and hidden when each of them exits.
    /// </summary>
    public GameObject touch_indicator_s;
    /// <summary>
    /// Touch hint shown only while INGAME_STEP4_PUTTING_LEFTMOVE is active.
    /// </summary>
    public GameObject touch_indicator_PUTT;

    /// <summary>
    /// Filled from GameManager.shot_hit_point when INGAME_STEP2_LANDING_DRAG is entered; it stays
    /// at zero until then.
    /// </summary>
    public Vector3 landing_start_pos = Vector3.zero;
    /// <summary>
    /// Fixed world position. Being readonly, it cannot be changed after construction.
    /// </summary>
    public readonly Vector3 landing_end_pos = new Vector3(-2.6f, 7.4f, -65.1f);

    // Setted Variables
    private bool is_blockBlur = false;
    private bool is_drag = false;
    private Vector3 default_tween_to;
    private Vector3 drag_start_pos = new Vector3();

    /// <summary>
    /// Seconds spent in INGAME_STEP1_USERPLAY. It is reset on both entry and exit, so every visit
    /// counts from zero.
    /// </summary>
    private float timer = 0;

    // 인게임 롱퍼팅 처리용
    private System.Action btn_action = null;

    /// <summary>
    /// Each construction overwrites the static instance, so the most recently built processor is
    /// the one every caller reaches.
    /// </summary>
    private Tutorial_Processor()
    {
        instance = this;
    }

    /// <summary>
    /// Starts the machine at NONE. OnEnter returns early for NONE, so no UI changes until Activate
    /// moves to a real state.
    /// </summary>
    void Awake()
    {
        Initialize(eTutorialState_Global.NONE, false);
    }

    /// <summary>
    /// Unity does not call this method under this name, so the static instance stays set after
    /// destruction: the next scene's Tutorial_Manager.ProgressCheck_Tutorial resumes from its state.
    /// </summary>
    void OnDestory()
    {
        instance = null;
    }

    /// <summary>
    /// Activates the object before choosing a state. On a first activation this lets Unity run
    /// Awake, and so Initialize, before Tutorial_Init calls SetState. Passing NONE makes
    /// Tutorial_Init pick the start from saved progress.
    /// </summary>
    public void Activate(eTutorialState_Global state)
    {
        this.gameObject.SetActive(true);
        Tutorial_Init(state);
    }

    /// <summary>
    /// Ends the tutorial through MAX rather than by hiding the object, so OnEnter(MAX) also clears
    /// Tutorial_Manager.is_tutorial and returns the machine to NONE.
    /// </summary>
    public void Deactivate()
    {
        SetState(eTutorialState_Global.MAX);
    }

    /// <summary>
    /// Set_Caddy and Set_Btn read instance.GetState() instead of the parameter, so they rely on
    /// GetState already returning the entered state here.
    /// </summary>
    protected override void OnEnter(eTutorialState_Global state)
    {
        // State Enter Process
        NSUtils.Log("Tutorial OnEnter] -> " + state.ToString(), eHTMLColor.lightblue, 15);

        // NONE is the idle state with no UI work. The MAX branch relies on this when it switches
        // to NONE just before hiding the object.
        if (state == eTutorialState_Global.NONE)
            return;

        if (state == eTutorialState_Global.MAX)
        {
            // Returning to NONE leaves the machine idle, so a later Activate starts clean.
            // Clearing is_tutorial makes Process_ShotGauge_Shot stop intervening.
            instance.SetState(eTutorialState_Global.NONE);
            Tutorial_Manager.Instance.is_tutorial = false;
            this.gameObject.SetActive(false);
            return;
        }

        // Order matters here. Set_Btn first sets is_blockBlur to true, then sets it to false and
        // hides obBtn when the state has no guided button. The switch below can then raise
        // is_blockBlur again for loading, rolling and menu-click states.
        Set_Caddy();
        Set_Btn();

        obBackground.Set_Background(state);

        switch (state)
        {
            // In loading, flight and rolling states, blur taps are ignored so the step cannot be
            // skipped while the game works. Only landing loading re-enables the blur collider,
            // which earlier user-play states had switched off.
            case eTutorialState_Global.INGAME_STEP1_SHOT_LOADING:
            case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:
            case eTutorialState_Global.INGAME_STEP1_SHOT_FLY:
            case eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_LOADING:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_ROLLING:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_ROLLING:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_ROLLING:
            case eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING:
            case eTutorialState_Global.LOCKER_CLUB_LOADING:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_LOADING:
            case eTutorialState_Global.INTRO_SCENE_CHANGE:
                is_blockBlur = true;
                if (state == eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING)
                    blur.enabled = true;
                break;

            // Putting rotation step. Blur taps are ignored so only the guided rotate button
            // advances, and the putt hint is shown until exit.
            case eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE:
                is_blockBlur = true;
                touch_indicator_PUTT.gameObject.SetActive(true);
                break;

            // This indicator is hidden in OnExit of SHOT_STOP, not of BTN_READY, so it stays
            // visible through the press and gauge-up states that follow.
            case eTutorialState_Global.INGAME_STEP1_SHOT_BTN_READY:
                touch_indicator.gameObject.SetActive(true);
                break;

            #region Step 2 Landing
            // The blur is disabled so drags reach the hint object; OnExit turns it back on. The
            // hit point is stored as the landing start.
            case eTutorialState_Global.INGAME_STEP2_LANDING_DRAG:
                blur.enabled = false;
                point_drag.gameObject.SetActive(true);
                point_drag.GetComponent<Tutorial_BtnDrag>().SetLandingDrag(Vector3.zero, new Vector3(-265f, 0f, 0f));

                step2_point.gameObject.SetActive(true);

                landing_start_pos = GameManager.shot_hit_point;
                break;
            #endregion

            #region Step 1 UserPlay
            // Resets the timer so OnUpdate's three-second wait counts from entry. The marker sits
            // at the start-to-hole distance as a fraction of max shot distance. For example, 120 /
            // 200 = 0.6, and anything past max clamps to 1. Get_RecommandPos then turns that
            // fraction into a gauge-local x.
            case eTutorialState_Global.INGAME_STEP1_USERPLAY:
                {
                    blur.enabled = false;
                    timer = 0;
                    accuracy_indicator.gameObject.SetActive(true);
                    float pos_x = Mathf.Clamp01(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos) / GameManager.shot_max_distance);
                    pos_x = Mathf.Clamp01(pos_x);
                    Vector3 center = accuracy_indicator.transform.localPosition;
                    center.x = InGameUIGlobal.instance.ShotGauge.Get_RecommandPos(pos_x);

                    accuracy_indicator.transform.localPosition = center;
                    touch_indicator_s.gameObject.SetActive(true);
                }
                break;
            #endregion
            #region Step 2 UserPlay
            // Free play with the blur off so input reaches the game. On exit only the hint hides;
            // the blur stays off until the matching FLY state exits and turns it back on.
            case eTutorialState_Global.INGAME_STEP2_USERPLAY:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY:
                touch_indicator_s.gameObject.SetActive(true);
                blur.enabled = false;
                break;
            case eTutorialState_Global.INGAME_STEP2_USERPLAY_FLY:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY_FLY:
                blur.enabled = false;
                break;
            #endregion
            #region Step 1 UserPlay Ready
            // Here a blur tap may advance the step. Disabling the guided button's collider stops a
            // second press. OnExit releases the hit button that the guided button pressed.
            case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:
                is_blockBlur = false;
                accuracy_indicator.gameObject.SetActive(true);
                obBtn.collider.enabled = false;
                break;
            #endregion

            #region Step 3 Bunker Wind Explain
            // Shows the button at the top-right with no action and with the hand sprite hidden.
            // OnExit of this state makes the hand visible again.
            case eTutorialState_Global.INGAME_STEP2_WIND_INTRO:
                obBtn.gameObject.SetActive(true);
                obBtn.sprite_hand.gameObject.SetActive(false);
                obBtn.Set_BtnAction(UIAnchor.Side.TopRight, new Vector3(-78f, -72f, 0f), null, false, null);
                break;
            #endregion

            #region Step 3 Gauge Compare
            // Plays the comparison gauge and presses the in-game hit button from code so both
            // gauges run together. Process_Check reports true only in this state.
            case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
                step3_gauge.gameObject.SetActive(true);
                step3_gauge.Play_ShotGauge();
                InGameUIGlobal.instance.OnPress_Btn_Hit();
                break;
            #endregion

            #region Step 3 Bunker ShotGauge
            case eTutorialState_Global.INGAME_STEP3_BUNKER_SHOTGAUGE:
                InGameUIGlobal.instance.OnPress_Btn_Hit();
                break;
            #endregion

            #region Step 4 Flat
            // Stores the hand tween's target so OnExit of the same three states can restore it. A
            // looping pull to (200, 100, 0) replaces the usual motion until then. Each entry must
            // be paired with an exit, because a second entry would store the already-replaced
            // target.
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_STOP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_STOP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_STOP:
                {
                    TweenPosition tween = obBtn.sprite_hand.GetComponent<TweenPosition>();
                    default_tween_to = tween.to;
                    tween.to = new Vector3(200, 100, 0);
                    tween.style = UITweener.Style.Loop;
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }
                break;
            #endregion

            #region Step 4 Gauge Encourage
            // The target fraction uses the same slope offsets as Process_ShotGauge_Shot, so the
            // marker sits where the gauge will be stopped. Example with distance 6 and max 20:
            // flat 0.3, incline 0.3 + 0.5/20 = 0.325, decline 0.3 − 1.7/20 = 0.215. Each value is
            // clamped to 0..1.
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_PRESS:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_PRESS:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_PRESS:
                {
                    is_blockBlur = true;
                    power_indicator.gameObject.SetActive(true);
                    float pos_x = Mathf.Clamp01(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos) / GameManager.shot_max_distance);

                    if (state == eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_PRESS)
                        pos_x += (0.5f / GameManager.shot_max_distance);
                    if (state == eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_PRESS)
                        pos_x -= (1.7f / GameManager.shot_max_distance);

                    pos_x = Mathf.Clamp01(pos_x);
                    Vector3 pos = power_indicator.transform.localPosition;
                    pos.x = InGameUIGlobal.instance.ShotGauge.Get_RecommandPos(pos_x);

                    power_indicator.transform.localPosition = pos;
                }
                break;
            #endregion

            #region Club Upgrade
            // In these click states blur taps are ignored, so only the guided button bound in
            // Set_Btn advances the tutorial.
            case eTutorialState_Global.LOCKER_CLUB_CLICK_SHOW_UPGRADE_POPUP:
            case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_1:
            case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_2:
            case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_3:
            case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_4:
            case eTutorialState_Global.LOCKER_CLUB_CLICK_UPGRADE:
            case eTutorialState_Global.LOCKER_CLUB_CLICK_UPGRADE_CONFIRM_YES:
            case eTutorialState_Global.LOCKER_CLUB_CLICK_SHOW_CLUB_PASSIVE_POPUP:
                is_blockBlur = true;
                break;
            #endregion

            #region Customize
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_SELECT:
                is_blockBlur = true;
                break;
            // Attribute overlay shown for this step; the next step, PROPERTIES, hides it again.
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_ATTRIBUTE:
                Obj_Attribute.SetActive(true);
                break;
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_PROPERTIES:
                Obj_Attribute.SetActive(false);
                break;
            #endregion

            #region Enchant
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_EQUIP:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_TARGET:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_01:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_02:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_03:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_04:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_UPGRADE:
                is_blockBlur = true;
                break;
            #endregion

            #region ClubSkin
            case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_01:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_02:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_03:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_MORE_INFO:
                is_blockBlur = true;
                break;
            // Turns on the popup's skill-upgrade button only while this state lasts; OnExit turns
            // it off. If the panel is not open, nothing happens.
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SKILL_UPGRADE_POPUP_04:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_ClubSkinSkillInfo");
                    if (panel == null)
                        break;

                    Popup_ClubSkinSkillInfo popup = panel.GetComponent<Popup_ClubSkinSkillInfo>();
                    popup.Tutorial_SetActiveSkillUpgradeButton(true);
                }
                break;
            #endregion

            default: break;
        }
    }

    /// <summary>
    /// Only INGAME_STEP1_USERPLAY does per-frame work; every other state does nothing here.
    /// </summary>
    protected override void OnUpdate()
    {
        eTutorialState_Global state = instance.GetState();

        switch (state)
        {
            #region INGAME_STEP1_USERPLAY
            case eTutorialState_Global.INGAME_STEP1_USERPLAY:
                {
                    // The guided button appears only after more than 3 s and while the ball is
                    // ready to shoot. For example, at 3.2 s with a ready ball it shows. It hides
                    // again during flight even after the wait has passed.
                    timer += Time.deltaTime;
                    if (Ball.GetBallState() == eBallState.ReadyToShot && timer > 3f)
                        obBtn.gameObject.SetActive(true);
                    else
                        obBtn.gameObject.SetActive(false);
                }
                break;
            #endregion

            default: break;
        }
    }

    /// <summary>
    /// Undoes the state-specific effects of OnEnter and runs panel cleanup before the next state is
    /// entered.
    /// </summary>
    protected override void OnExit(eTutorialState_Global state)
    {
        // State Exit Process
        switch (state)
        {
            // Step1 Shot
            case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:
                // Ends step 1: hides both markers and releases the hit press that the guided
                // button began. In Set_Btn that button's second callback is the empty ReadyShot.
                accuracy_indicator.gameObject.SetActive(false);
                touch_indicator.gameObject.SetActive(false);
                InGameUIGlobal.instance.OnRelease_Btn_Hit();
                break;

            // Step1 Shot
            case eTutorialState_Global.INGAME_STEP1_USERPLAY:
                timer = 0f;
                accuracy_indicator.gameObject.SetActive(false);
                touch_indicator_s.gameObject.SetActive(false);
                break;

            // Step2 Landing
            case eTutorialState_Global.INGAME_STEP2_LANDING_DRAG:
                // Re-enables the blur that entry turned off and hides both drag hints.
                blur.enabled = true;
                point_drag.gameObject.SetActive(false);
                step2_point.gameObject.SetActive(false);
                break;
            case eTutorialState_Global.INGAME_STEP2_USERPLAY:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY:
                touch_indicator_s.gameObject.SetActive(false);
                break;
            case eTutorialState_Global.INGAME_STEP2_USERPLAY_FLY:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY_FLY:
                blur.enabled = true;
                break;
            // Returns the camera to the normal ready-to-shot view and refreshes the predictor.
            // This reverses the top-view transit that the LANDING_TOPVIEWBTN button triggered.
            case eTutorialState_Global.INGAME_STEP2_LANDING_ENDDRAG:
                CameraManager.StaticSendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
                GameManager.shotPredictor.UpdatePredictor();
                break;
            // Makes the hand sprite visible again after WIND_INTRO hid it.
            case eTutorialState_Global.INGAME_STEP2_WIND_INTRO:
                obBtn.sprite_hand.gameObject.SetActive(true);
                break;

            // Step3 Bunker
            case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
            // Both bunker gauge states hide the comparison gauge and reset the in-game ShotGauge
            // to the NONE type when they exit.
            case eTutorialState_Global.INGAME_STEP3_BUNKER_SHOTGAUGE:
                step3_gauge.gameObject.SetActive(false);
                InGameUIGlobal.instance.ShotGauge.Init(ShotGauge_Type.NONE);
                break;

            // Step4 Putting
            case eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE:
                touch_indicator_PUTT.gameObject.SetActive(false);
                break;
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_STOP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_STOP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_STOP:
                // Hides the power marker and restores the hand tween's target and ping-pong style
                // that GAUGE_STOP entry replaced.
                power_indicator.gameObject.SetActive(false);

                {
                    TweenPosition tween = obBtn.sprite_hand.GetComponent<TweenPosition>();
                    tween.to = default_tween_to;
                    tween.style = UITweener.Style.PingPong;
                }
                break;

            // Club_Upgrade
            case eTutorialState_Global.LOCKER_CLUB_INFO_LAST:
                {
                    // Tells the upgrade popup the tutorial is ending. If the panel is not open,
                    // the call is skipped and nothing is reset.
                    UIPanel panel = PanelManager.GetPanel("Popup_BaseClubUpgrade");
                    if (panel == null)
                        break;

                    Popup_BaseClubUpgrade popup = panel.GetComponent<Popup_BaseClubUpgrade>();
                    popup.Tutorial_EndTutorial();
                }
                break;

            // Customize
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_LAST:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_MainLockerRoom");
                    if (panel == null)
                        break;

                    // Searches the panel's children, because the costume component sits below the
                    // panel object rather than on it.
                    Panel_MainCostume lockerRoom = panel.gameObject.GetComponentInChildren<Panel_MainCostume>();
                    lockerRoom.Reset_Tuto();
                }
                break;
            // Enchant
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_OUTRO:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_CostumeEnchant");
                    if (panel == null)
                        break;

                    ShopCostume_Enchant enchant = panel.gameObject.GetComponent<ShopCostume_Enchant>();
                    enchant.ResetEnchant_Tuto();
                }
                break;

            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SKILL_UPGRADE_POPUP_04:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_ClubSkinSkillInfo");
                    if (panel == null)
                        break;

                    Popup_ClubSkinSkillInfo popup = panel.GetComponent<Popup_ClubSkinSkillInfo>();
                    popup.Tutorial_SetActiveSkillUpgradeButton(false);
                }
                break;

            case eTutorialState_Global.CLUB_SKIN_CHANGE_OUTRO:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_ClubSkinChange");
                    if (panel == null)
                        break;

                    Panel_ClubSkinChange clubSkinPanel = panel.GetComponent<Panel_ClubSkinChange>();
                    clubSkinPanel.Tutorial_OnExit();
                }
                break;

            default: break;
        }
    }

    /// <summary>
    /// Messages are accepted but have no effect in any state.
    /// </summary>
    protected override void OnMessage(eTutorialMessage_Global message)
    {
        // State OnMessage Process
    }

    /// <summary>
    /// With an explicit state it jumps straight there. With NONE it chooses between the intro and a
    /// step's loading state using saved data.
    /// </summary>
    private void Tutorial_Init(eTutorialState_Global state)
    {
        if (state != eTutorialState_Global.NONE)
        {
            instance.SetState(state);
            return;
        }

        // The player's nickname is the storage key. A stored byte of 1 means the intro was already
        // seen, and any acquired star also counts as a returning player.
        string key = CommonDataCenter.m_userInfo.gameNick;
        bool isNormalUser = ((DataManager.GetData_Byte(key, 0) == 1) || (CommonDataCenter.m_GlobalStageModeData.aquired_star != 0));

        if (isNormalUser == false)
        {
            // The flag is written and saved before the intro starts, so the intro runs only once
            // per nickname even if it is quit early.
            DataManager.PutData_Byte(key, 1);
            DataManager.Save();

            instance.SetState(eTutorialState_Global.INTRO_MAIN_INTRO);
        }
        else
        {
            // Reads the STEP digit of the current game index: 1–4 map to the four in-game loading
            // states. Any other value sets no state, and the machine keeps its current one.
            int stage_step = Shared.GlobalStageModeData.get_gameidx_number(CommonDataCenter.m_GlobalStageModeData.game_idx, Shared.GlobalStageModeData.StageGameDigit.STEP);
            switch (stage_step)
            {
                case 1: instance.SetState(eTutorialState_Global.INGAME_STEP1_SHOT_LOADING); break;
                case 2: instance.SetState(eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING); break;
                case 3: instance.SetState(eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING); break;
                case 4: instance.SetState(eTutorialState_Global.INGAME_STEP4_PUTTING_LOADING); break;
            }
        }
    }


    // Processing //////////////////////////////////////////////////////////////

    // 코드에서 대화창에 있는 버튼을 누르지 않고 튜토리얼 처리를 다음으로 넘어가게 만들고 싶을 때 유용하게 사용
    public void Process_Step()
    {
        // Returns without doing anything if no processor exists. If the caddy is still typing, the
        // first call only completes the text, so a second call is needed to advance.
        if (instance == null)
            return;

        eTutorialState_Global state = instance.GetState();
        NSUtils.Log("Tutorial Process_Step] -> " + state.ToString(), eHTMLColor.lime, 15);

        // 만약 타이핑 중이라면, 타이핑 강제 끝내기 후 리턴
        if (obCaddy.IsTypeWritingScript())
        {
            obCaddy.FinishTypeWriting();
            return;
        }

        // Set only when the state is not a terminal one; terminal states finish the tutorial
        // instead.
        bool process_step = false;

        switch (state)
        {
            // The last state of each tutorial flow ends the whole tutorial through MAX instead of
            // stepping into the next flow's first member.
            case eTutorialState_Global.INGAME_STEP4_PUTTING_OUTRO:
            case eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOOP:
            case eTutorialState_Global.INTRO_STEP_STEP1GOBTNCLICK:
            case eTutorialState_Global.INGAME_STEP1_USERPLAY_FLY:
            case eTutorialState_Global.INGAME_STEP2_ONGREEN:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY_FLY:
            case eTutorialState_Global.LOCKER_CLUB_INFO_LAST:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_LAST:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_OUTRO:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_OUTRO:
                instance.SetState(eTutorialState_Global.MAX);
                break;
            default:
                process_step = true;
                break;
        }

        // Progress follows enum declaration order: adding or reordering enum members changes which
        // state comes next.
        if (process_step)
            instance.SetState(state + 1);
    }

    public bool Process_Check()
    {
        // True only during BUNKER_GAUGECOMPARE; every other state gives false.
        eTutorialState_Global state = instance.GetState();

        switch (state)
        {
            case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Positions and fills the caddy for states that have dialog. Every other state hides it, so
    /// the caddy never carries over stale text.
    /// </summary>
    private void Set_Caddy()
    {
        eTutorialState_Global state = instance.GetState();

        switch (state)
        {
            // Intro + Process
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
            case eTutorialState_Global.INGAME_STEP4_PUTTING_MOVEEND:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLATSHOT:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_OUTRO:
            case eTutorialState_Global.STAGE_THEME_EFFECT_DESC_START:
            case eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOOP:
                {
                    // In-game and intro dialogs sit at the local origin.
                    obCaddy.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                    obCaddy.Set_Caddy(state);
                }
                break;

            // Club Upgrade
            case eTutorialState_Global.LOCKER_CLUB_INTRO:
            case eTutorialState_Global.LOCKER_CLUB_INFO_CLICK_SHOW_UPGRADE_POPUP:
            case eTutorialState_Global.LOCKER_CLUB_INFO_UPGRADE_POPUP:
            case eTutorialState_Global.LOCKER_CLUB_INFO_BUTTON_PLUS:
            case eTutorialState_Global.LOCKER_CLUB_INFO_INCREASE_VALUE:
            case eTutorialState_Global.LOCKER_CLUB_INFO_DECREASE_VALUE:
            case eTutorialState_Global.LOCKER_CLUB_INFO_CLICK_UPGRADE:
            case eTutorialState_Global.LOCKER_CLUB_INFO_CLICK_UPGRADE_CONFIRM_YES:
            case eTutorialState_Global.LOCKER_CLUB_INFO_CLICK_SHOW_CLUB_PASSIVE_POPUP:
            case eTutorialState_Global.LOCKER_CLUB_INFO_PASSIVE_POPUP:
            case eTutorialState_Global.LOCKER_CLUB_INFO_LAST:
                {
                    // Club-upgrade dialogs are raised 50 units so they stay clear of the upgrade
                    // popup.
                    obCaddy.gameObject.transform.localPosition = new Vector3(0f, 50f, 0f);
                    obCaddy.Set_Caddy(state);
                }
                break;

            // Customize Change
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INTRO:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INTRO_2:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_SELECT:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_POPUP:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_CARD:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_ATTRIBUTE:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_PROPERTIES:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_STAT:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_EQUIP:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_GIFT:
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_LAST:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_INTRO:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_TARGET:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_UPGRADE:
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_OUTRO:
                // SkinChange
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INTRO:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_CLICK_RIGHT_ARROW_POPUP:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_MANY_MANY_SKIN:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SELECTED_SKIN_POPUP_01:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SELECTED_SKIN_POPUP_02:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_STAGE_STAR_POPUP_01_RIGHT:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_STAGE_STAR_POPUP_02_RIGHT:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_STAGE_STAR_POPUP_03_RIGHT:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_GEAR_SCORE_POPUP_01_RIGHT:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_GEAR_SCORE_POPUP_02_RIGHT:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_GEAR_SCORE_POPUP_03_RIGHT:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SKILL_INTRO:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_CLICK_MORE_INFO_POPUP:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_MANY_SKILL_POPUP_01:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_MANY_SKILL_POPUP_02:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SKILL_UPGRADE_POPUP_01:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SKILL_UPGRADE_POPUP_02:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SKILL_UPGRADE_POPUP_03:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SKILL_UPGRADE_POPUP_04:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SKILL_UPGRADE_POPUP_05:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_OUTRO:
                {
                    obCaddy.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                    obCaddy.Set_Caddy(state);
                }
                break;

            // Hide
            default:
                {
                    // Any state not listed, including loading and user-play states, hides the
                    // caddy.
                    obCaddy.Hide();
                }
                break;
        }
    }

    /// <summary>
    /// Starts by blocking blur taps and giving the button a 250×250 hit area. A matching case binds
    /// the button and returns. Falling out of the switch, either through an unmatched state or a
    /// missing panel, unblocks blur taps and hides the button.
    /// </summary>
    private void Set_Btn()
    {
        is_blockBlur = true;

        eTutorialState_Global state = instance.GetState();
        obBtn.collider.size = new Vector3(250f, 250f, 0f);

        switch (state)
        {
            case eTutorialState_Global.INTRO_MAIN_STARTBTNCLICK:
                {
                    // Every panel case looks the panel up by name. If it is missing, break leads
                    // to the hide path below rather than binding a callback on null.
                    UIPanel panel = PanelManager.GetPanel("Main_Main");
                    if (panel == null)
                        break;

                    Panel_MainGlobal main = panel.GetComponent<Panel_MainGlobal>();
                    obBtn.Set_BtnAction(UIAnchor.Side.BottomRight, new Vector3(-223f, 82f, 0f), main.OnBtn_GameStart);
                }
                return;

            case eTutorialState_Global.INTRO_THEME_THEMEBTNCLICK:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_StageGlobal_Main");
                    if (panel == null)
                        break;

                    StageGlobal_Main stage = panel.GetComponent<StageGlobal_Main>();
                    // Looks up the stage list entry with the fixed index 900000 and binds its
                    // stage button.
                    StageGlobal_HoleItemNew item = stage.get_holeitem(900000);
                    obBtn.Set_BtnAction(UIAnchor.Side.Top, new Vector3(-345f, -260f, 0f), item.OnBtn_Stage);
                }
                return;

            case eTutorialState_Global.INTRO_STEP_STEP1GOBTNCLICK:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_ClassicMode");
                    if (panel == null)
                        break;

                    Panel_SelectStep classic_mode = panel.GetComponent<Panel_SelectStep>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(373f, -171f, 0f), classic_mode.OnBtn_GameStart);
                }
                return;

            // Step 1
            case eTutorialState_Global.INGAME_STEP1_SHOT_BTN_PRESS:
            case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:
            case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:
                // The press binding is shared by three states. The release callback is the empty
                // ReadyShot, so the hit stays pressed until OnExit of SHOT_STOP releases it.
                // USERPLAY binds the real release instead.
                obBtn.Set_BtnAction(UIAnchor.Side.BottomRight, new Vector3(-100f, 103f, 0f), InGameUIGlobal.instance.OnPress_Btn_Hit, true, ReadyShot);
                return;
            case eTutorialState_Global.INGAME_STEP1_USERPLAY:
                obBtn.Set_BtnAction(UIAnchor.Side.BottomRight, new Vector3(-100f, 103f, 0f), InGameUIGlobal.instance.OnPress_Btn_Hit, true, InGameUIGlobal.instance.OnRelease_Btn_Hit);
                return;
            case eTutorialState_Global.INGAME_STEP2_LANDING_TOPVIEWBTN:
                // A 2000×2000 hit area makes a tap anywhere on screen fire the top-view camera
                // transit.
                obBtn.collider.size = new Vector3(2000, 2000, 0);
                obBtn.Set_BtnAction(UIAnchor.Side.Center, Vector3.zero, () =>
                {
                    CameraManager.StaticSendMessage(eCameraMessage.Transit_ReadyToShot_Landing);
                    GameManager.shotPredictor.UpdatePredictor();
                });
                return;

            // Step3 Bunker
            case eTutorialState_Global.INGAME_STEP3_BUNKER_CLUB_BTN:
                obBtn.Set_BtnAction(UIAnchor.Side.BottomRight, new Vector3(-245f, 147f, 0f), InGameUIGlobal.instance.ClubChanger.OnBtn_Open);
                return;
            case eTutorialState_Global.INGAME_STEP3_BUNKER_SELECTBTN:
                // Selects the SW tool and then calls OnBtn_Open again on the club changer.
                obBtn.Set_BtnAction(UIAnchor.Side.BottomRight, new Vector3(-360f, 147f, 0f),
                    () =>
                    {
                        InGameUIGlobal.instance.ClubChanger.OnBtn_ToolSelected_SW();
                        InGameUIGlobal.instance.ClubChanger.OnBtn_Open();
                    });
                return;
            // Step4 Putting
            case eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE:
                // Hold-style binding: press starts rotating left and release stops it, so the
                // player controls how far the putt aims.
                obBtn.Set_BtnAction(UIAnchor.Side.Bottom, new Vector3(-319f, 287f, 0f), InGameUIGlobal.instance.ShotGauge.OnPress_Btn_RotateLeft, true, InGameUIGlobal.instance.ShotGauge.OnRelease_Btn_RotateLeft);
                return;

            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_PRESS:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_STOP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_PRESS:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_STOP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_PRESS:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_UP:
            case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_STOP:
                // All nine putting press, gauge-up and stop states share the hit button. The gauge
                // itself is stopped by Process_ShotGauge_Shot when it reaches the target power.
                obBtn.Set_BtnAction(UIAnchor.Side.BottomRight, new Vector3(-100f, 103f, 0f), InGameUIGlobal.instance.OnPress_Btn_Hit, true, InGameUIGlobal.instance.OnRelease_Btn_Hit);
                return;
            // Club Upgrade
            case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_1:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_BaseClubUpgrade");
                    if (panel == null)
                        break;

                    Popup_BaseClubUpgrade popup = panel.GetComponent<Popup_BaseClubUpgrade>();
                    // The four plus buttons map to StatBox 0–3, stacked 79 units apart: 158.5,
                    // 79.5, 0.5 and −78.5.
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(295.5f, 158.5f, 0), popup.StatBox[0].OnClick_Plus);
                }
                return;
            case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_2:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_BaseClubUpgrade");
                    if (panel == null)
                        break;

                    Popup_BaseClubUpgrade popup = panel.GetComponent<Popup_BaseClubUpgrade>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(295.5f, 79.5f, 0), popup.StatBox[1].OnClick_Plus);
                }
                return;
            case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_3:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_BaseClubUpgrade");
                    if (panel == null)
                        break;

                    Popup_BaseClubUpgrade popup = panel.GetComponent<Popup_BaseClubUpgrade>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(295.5f, 0.5f, 0), popup.StatBox[2].OnClick_Plus);
                }
                return;
            case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_4:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_BaseClubUpgrade");
                    if (panel == null)
                        break;

                    Popup_BaseClubUpgrade popup = panel.GetComponent<Popup_BaseClubUpgrade>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(295.5f, -78.5f, 0), popup.StatBox[3].OnClick_Plus);
                }
                return;
            case eTutorialState_Global.LOCKER_CLUB_CLICK_SHOW_CLUB_PASSIVE_POPUP:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_BaseClubUpgrade");
                    if (panel == null)
                        break;

                    Popup_BaseClubUpgrade popup = panel.GetComponent<Popup_BaseClubUpgrade>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(-341f, -239f, 0), popup.OnButton_Passive);
                }
                return;
            case eTutorialState_Global.LOCKER_CLUB_CLICK_SHOW_UPGRADE_POPUP:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_BaseClubUpgrade");
                    if (panel == null)
                        break;

                    Popup_BaseClubUpgrade popup = panel.GetComponent<Popup_BaseClubUpgrade>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(375f, 85, 0), popup.Tutorial_ShowPopup);
                }
                return;
            case eTutorialState_Global.LOCKER_CLUB_CLICK_UPGRADE:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_BaseClubUpgrade");
                    if (panel == null)
                        break;

                    Popup_BaseClubUpgrade popup = panel.GetComponent<Popup_BaseClubUpgrade>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(330f, -249.5f, 0), popup.Tutorial_ShowConfirmPopup);
                }
                return;
            case eTutorialState_Global.LOCKER_CLUB_CLICK_UPGRADE_CONFIRM_YES:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_BaseClubUpgrade");
                    if (panel == null)
                        break;

                    Popup_BaseClubUpgrade popup = panel.GetComponent<Popup_BaseClubUpgrade>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(87f, -66.5f, 0), popup.Tutorial_ConfirmUpgrade);
                }
                return;
            // Customize
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_SELECT:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_CostumeInfo");
                    if (panel == null)
                        break;

                    Popup_CostumeInfo costumeInfo = panel.GetComponent<Popup_CostumeInfo>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(61f, 11f, 0f), costumeInfo.ShowPopup_Tuto);
                }
                return;
            case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_EQUIP:
                {
                    UIPanel panel = PanelManager.GetPanel("Popup_CostumeInfo");
                    if (panel == null)
                        break;

                    Popup_CostumeInfo costumeInfo = panel.GetComponent<Popup_CostumeInfo>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(13f, -189f, 0f), costumeInfo.OnButton_TryOn);
                }
                return;

            // Enchant
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_TARGET:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_CostumeEnchant");
                    if (panel == null)
                        break;

                    ShopCostume_Enchant enchant = panel.GetComponent<ShopCostume_Enchant>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(23f, 83f, 0f), enchant.SetTargetCostume_Tuto);
                }
                return;
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_01:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_CostumeEnchant");
                    if (panel == null)
                        break;

                    ShopCostume_Enchant enchant = panel.GetComponent<ShopCostume_Enchant>();
                    // Material slots step 120 units to the right: 143, 263, 383. The fourth wraps
                    // to x 23 on the lower row at y −83.
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(143f, 83f, 0f), enchant.SetMaterialCostume_Tuto);
                }
                return;
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_02:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_CostumeEnchant");
                    if (panel == null)
                        break;

                    ShopCostume_Enchant enchant = panel.GetComponent<ShopCostume_Enchant>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(263f, 83f, 0f), enchant.SetMaterialCostume_Tuto);
                }
                return;
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_03:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_CostumeEnchant");
                    if (panel == null)
                        break;

                    ShopCostume_Enchant enchant = panel.GetComponent<ShopCostume_Enchant>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(383f, 83f, 0f), enchant.SetMaterialCostume_Tuto);
                }
                return;
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_04:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_CostumeEnchant");
                    if (panel == null)
                        break;

                    ShopCostume_Enchant enchant = panel.GetComponent<ShopCostume_Enchant>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(23f, -83f, 0f), enchant.SetMaterialCostume_Tuto);
                }
                return;
            case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_UPGRADE:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_CostumeEnchant");
                    if (panel == null)
                        break;

                    ShopCostume_Enchant enchant = panel.GetComponent<ShopCostume_Enchant>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(-253f, -241f, 0f), enchant.OnBtn_Upgrade_Tuto);
                }
                return;

            // ClubSkin
            case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_01:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_02:
            case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_03:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_ClubSkinChange");
                    if (panel == null)
                        break;

                    Panel_ClubSkinChange skin = panel.GetComponent<Panel_ClubSkinChange>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(420f, 42.5f, 0f), skin.OnButton_Right);
                }
                return;
            case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_MORE_INFO:
                {
                    UIPanel panel = PanelManager.GetPanel("Panel_ClubSkinChange");
                    if (panel == null)
                        break;

                    Panel_ClubSkinChange skin = panel.GetComponent<Panel_ClubSkinChange>();
                    obBtn.Set_BtnAction(UIAnchor.Side.Center, new Vector3(-77f, -265f, 0f), skin.OnButton_ShowDetail);
                }
                return;
        }

        // Reached for states without a button or with a missing panel. OnEnter's switch may still
        // raise is_blockBlur again afterwards.
        is_blockBlur = false;
        obBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Empty on purpose: it serves as the release callback for the step 1 press so releasing does
    /// nothing.
    /// </summary>
    public void ReadyShot() { }

    /// <summary>
    /// Tap handler for the blur. It does nothing while the current state blocks blur taps;
    /// otherwise it advances through Process_Step.
    /// </summary>
    public void OnBtn_Blur()
    {
        if (is_blockBlur)
            return;

        eTutorialState_Global state = instance.GetState();

        // Stage 테마 종류에 대한 튜토리얼 처리
        if (state == eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOOP)
        {
            // In the theme description loop, a tap advances only once the caddy's script is
            // finished. Otherwise Set_Caddy resends the state to the caddy and the state stays the
            // same.
            if (obCaddy.Is_Finish_Script())
                instance.Process_Step();
            else
                Set_Caddy();
            return;
        }

        instance.Process_Step();
    }

    /// <summary>
    /// Static entry for the guided button's callbacks. A null list does nothing. An empty list
    /// finishes the text and advances. A non-empty list runs each callback in order and does not
    /// advance by itself.
    /// </summary>
    public static void OnBtn_BtnAction(List<System.Action> callbacks = null)
    {
        if (callbacks != null)
        {
            if (callbacks.Count == 0)
            {
                instance.obCaddy.FinishTypeWriting();
                instance.Process_Step();
            }
            else
            {
                for (int i = 0; i < callbacks.Count; ++i)
                {
                    callbacks[i].Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Called with the gauge value by reference while it rises. When the value reaches the state's
    /// threshold, it runs func, pins the value to the threshold and advances. PRESS states advance
    /// at once and keep the default 2, which the clamped thresholds never exceed. Other states
    /// return without effect.
    /// </summary>
    public void Process_ShotGauge_Shot(bool is_Increasing, ref float power_value, System.Action func)
    {
        if (Tutorial_Manager.Instance.is_tutorial && is_Increasing)
        {
            float check_power = 2f;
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
                    // Step 1 stops the gauge at 90%. A rising value of 0.93 runs func, is set to
                    // 0.9 and moves to the next state.
                    check_power = 0.9f;
                    break;
                case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_UP:
                case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_STOP:
                    // Putting thresholds use the same distance fraction and slope offsets as the
                    // PRESS marker in OnEnter, so the gauge stops where the marker sits.
                    check_power = Mathf.Clamp01(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos) / GameManager.shot_max_distance);
                    check_power = Mathf.Clamp01(check_power);
                    break;
                case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_UP:
                case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_STOP:
                    check_power = Mathf.Clamp01(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos) / GameManager.shot_max_distance);
                    check_power += (0.5f / GameManager.shot_max_distance);
                    check_power = Mathf.Clamp01(check_power);
                    break;
                case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_UP:
                case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_STOP:
                    check_power = Mathf.Clamp01(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos) / GameManager.shot_max_distance);
                    check_power -= (1.7f / GameManager.shot_max_distance);
                    check_power = Mathf.Clamp01(check_power);
                    break;
                default:
                    return;
            }

            // The test is >=, so an exact match also triggers. Writing the threshold back hides
            // any overshoot from the caller.
            if (power_value >= check_power)
            {
                func.Invoke();
                power_value = check_power;
                Process_Step();
            }
        }
    }

    public void Process_ShotGauge_Accuracy(float timingzone_center, ref float center_x, System.Action func)
    {
        if (center_x > timingzone_center)
        {
            eTutorialState_Global state = instance.GetState();
            switch (state)
            {
            }
        }
    }

    /// <summary>
    /// In the step 1 shot and user-play states, replaces the ball velocity with a fixed speed of 43
    /// aimed from the shot start toward the hole and returns true. Other states leave vel unchanged
    /// and return false.
    /// </summary>
    public bool Process_Ball_Velocity(ref Vector3 vel)
    {
        eTutorialState_Global state = instance.GetState();

        switch (state)
        {
            case eTutorialState_Global.INGAME_STEP1_SHOT_FLY:
            case eTutorialState_Global.INGAME_STEP1_USERPLAY:
            case eTutorialState_Global.INGAME_STEP1_USERPLAY_FLY:
                {
                    Vector3 length = Ground.HOLECUP_POSITION - GameManager.shot_start_pos;
                    // Heading from start to hole in radians, plus a quarter turn and minus 0.01. A
                    // hole straight along +x gives 0 + 1.5708 − 0.01 = 1.5608.
                    float angle = Mathf.Atan2(length.z, length.x) + 90f * Mathf.Deg2Rad - 0.01f;

                    // Only the direction of the incoming velocity is used. A near-zero vel
                    // normalizes to zero, and the result is then zero as well.
                    vel = NSUtils.RotateVectorYAxis(vel.normalized * 43f, angle);
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// Replaces the caller's list with six fixed club items. Each instance gets only its
    /// item_index, copied from the table entry looked up for that index.
    /// </summary>
    public void Process_Init_ClubBag(ref List<InventoryItem<global::Shared.Global_BaseClubItemInfo, global::Shared.Global_BaseClubItemInstance>> club_item_list)
    {
        int[] tutorial_club_list = { 40001, 40003, 40005, 40007, 40008, 40009 };

        club_item_list.Clear();
        for (int i = 0; i < tutorial_club_list.Length; ++i)
        {
            int club_idx = tutorial_club_list[i];

            global::Shared.Global_BaseClubItemInfo club_info = global::Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(club_idx);
            global::Shared.Global_BaseClubItemInstance instance_info = new global::Shared.Global_BaseClubItemInstance();
            instance_info.item_index = club_info.item_index;

            InventoryItem<global::Shared.Global_BaseClubItemInfo, global::Shared.Global_BaseClubItemInstance> item = new InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>(club_info, instance_info);
            club_item_list.Add(item);
        }
    }

    /// <summary>
    /// Fills the list with load requests for the same six fixed club indexes, clearing it first.
    /// </summary>
    [System.Obsolete("Process_Resource_ClubSkin를 사용하세요.")]
    public void Process_Resource_ClubBag(ref List<UserResourceRequest.ResourceLoadStatus> club_item_list)
    {
        int[] tutorial_club_list = { 40001, 40003, 40005, 40007, 40008, 40009 };
        club_item_list.Clear();
        for (int i = 0; i < tutorial_club_list.Length; ++i)
        {
            int club_idx = tutorial_club_list[i];
            club_item_list.Add(new UserResourceRequest.ResourceLoadStatus(club_idx));
        }
    }

    /// <summary>
    /// Replaces the list with one load request per club detail type, in the order listed. Each uses
    /// 1000 as its first argument and the detail type's integer value as its second.
    /// </summary>
    public void Process_Resource_ClubSkin(ref List<UserResourceRequest.ResourceLoadStatus> club_skin_list)
    {
        global::Shared.eClubDetailType[] club_detail_list =
        {
            global::Shared.eClubDetailType.DRIVER,
            global::Shared.eClubDetailType.WOOD_5,
            global::Shared.eClubDetailType.IRON_7,
            global::Shared.eClubDetailType.WEDGE_PITCHING,
            global::Shared.eClubDetailType.WEDGE_SAND,
            global::Shared.eClubDetailType.PUTT_LONG
        };

        club_skin_list.Clear();
        for (int i = 0; i < club_detail_list.Length; ++i)
        {
            global::Shared.eClubDetailType club_detail = club_detail_list[i];
            club_skin_list.Add(new UserResourceRequest.ResourceLoadStatus(1000, (int)club_detail));
        }
    }

    /// <summary>
    /// In the two bunker gauge states, a cancelled shot reactivates the shot gauge so the step can
    /// be retried.
    /// </summary>
    public void Process_ShotCancle()
    {
        eTutorialState_Global state = instance.GetState();

        switch (state)
        {
            case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_SHOTGAUGE:
                InGameUIGlobal.instance.ShotGauge.Activate();
                break;
        }
    }

    /// <summary>
    /// Sets shot aim per state. Step 1 loading aims at 90% of max distance along the current angle.
    /// Step 2 uses a fixed destination and angle. Putting states use fixed angles.
    /// </summary>
    public void Process_ShotAngle(ref ShotProgress_Secure shot_info)
    {
        eTutorialState_Global state = instance.GetState();

        switch (state)
        {
            case eTutorialState_Global.INGAME_STEP1_SHOT_LOADING:
                {
                    // With a max of 200, the recommended point lies 180 units from the shot start
                    // along GameManager.current_angle.
                    Vector3 recommand_dest = NSUtils.CalcLandingPosFromDistance(
                        GameManager.shot_start_pos,
                        GameManager.shot_max_distance * 0.9f,
                        GameManager.current_angle);

                    GameManager.recommended_dest = recommand_dest;
                }
                break;

            case eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING:
            case eTutorialState_Global.INGAME_STEP2_LANDING_INTRO:
                GameManager.recommended_dest = new Vector3(-26.5f, 7.2f, -62.2f);
                GameManager.shot_info.shot_angle = -0.15f;
                break;

            // 롱퍼팅 도달 확률 낮도록 셋팅
            case eTutorialState_Global.INGAME_STEP4_PUTTING_LOADING:
                // A fixed angle of 3 for the long putt, matching the note above.
                GameManager.shot_info.shot_angle = 3f;
                break;
            // 매우 왼쪽
            case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_ROLLING:
                GameManager.shot_info.shot_angle = 1.84f;
                break;
            // 적절한 오른쪽
            case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_ROLLING:
                GameManager.shot_info.shot_angle = 4.472f;
                break;
        }
    }

    public void Process_ClubSelect(ref Club club_info)
    {
        eTutorialState_Global state = instance.GetState();

        switch (state)
        {
            case eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING:
            case eTutorialState_Global.INGAME_STEP3_BUNKER_INTRO:
                // The bunker loading and intro states force the club with short name "7I"; every
                // other state leaves club_info unchanged.
                club_info = ClubListTable.GetClubByShortname("7I");
                break;
        }
    }

}
