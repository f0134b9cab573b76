/*
 * Runs the heads-up display for the AI game scene, turning each shot-phase notification into
 * widgets shown or hidden and turning button presses into InGameMessage values for GameManager_AI
 * or into popups. One live instance is published through the static instance field from Awake
 * until OnDestroy. Tips are queued with SetInGameTip during a shot and shown once by ShowInGameTip
 * at the next shot or putt setup. Restart, start, random-skill and putting-guide requests go
 * through PacketManager, and their coroutine callbacks check the server error code before writing
 * results into CommonDataCenter. NextShotStartEffect carries an item index from
 * OnNextShotStartEffect to the next step-1 message and is cleared by OnEndItemAlarmEffect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using AbilityHelper;
using GARVEDEX;
using Shared;
using UnityEngine;
using Random = UnityEngine.Random;

public class InGameUIGlobal_AI : MonoBehaviour
{
	/// <summary>
	/// Static handle to the live HUD so other components can reach it without a scene search; it is
	/// assigned in Awake and set back to null in OnDestroy, so it is null before the scene's Awake
	/// and after this object is destroyed.
	/// </summary>
	public static InGameUIGlobal_AI instance = null;

    #region Variable

    #region UI_Object

    public UISprite SkipMsg;

    public UISprite sprite_PVPShotSkip;

    public UIButton Btn_ChangeCam;

    public UILabel Label_CurrentAngle;

    public UIButton Btn_Back;

    public InGameUI_ShotBtn Btn_Hit;

    public InGameUI_Score Score;

    public InGameUI_MiniMap_AI MiniMap;

    public InGameUI_Menu Menu;

    public InGameUI_ShotGauge_AI ShotGauge;

    public InGameUI_PuttGauge_AI PuttGauge;

    public InGameUI_WindMiter_AI WindMeter;

    public DistanceMeter_AI DistanceMeter;

    public InGameUI_ClubChanger_AI ClubChanger;

    public InGameUI_Joystick Joystick;

    public InGameUI_Tip Tip;

    public HoleCupIndicator_AI HoleCupIndicator;

    public LandingPointIndicator_AI LandingPointIndicator;

    public InstantScoreList InstantScoreList;

    public UISprite ShotTextImg;

    public ShotResult ShotResultObj;
    public HoleResult HoleResult;

    public GameObject DangerMsg_OB;

    public GameObject DangerMsg_WaterHazard;

    public GameObject TeeShotEffect;

    /// <summary>
    /// Score markers used by OnMsg_TargetScore, where index 0 shows a 10, 1 a 9, 2 an 8 and 3 a 7,
    /// so the array needs at least four entries; ResetTargetPointUI walks the whole array.
    /// </summary>
    public GameObject[] Target_Point;

    public PVPIntro_UserInfo pvpIntro_UserInfo; //pvp intro 위에 유저 정보 노출 ui

    /// <summary>
    /// Current copy of the intro template, replaced on every OnMsg_PlayPVPIntro_UserInfo call; it
    /// stays null until the first call, which is why HideAllUI checks it first.
    /// </summary>
    public PVPIntro_UserInfo pvpIntro_UserInfo_instance; //instantiate 한 객체(pvpIntroUserInfo))

    public GameObject PVPSceneSkipBtn;
    public GameObject GoToRoomBtn;
    public GameObject GoToMainBtn;

    public GameObject[] PodiumLabelObject;
    public UILabel[] PodiumLabelText;
    public UISprite[] PodiumLabelLine;

    #endregion

    public CameraDirectionController cameraController;

    /// <summary>
    /// Restored to -1 at the start of both OnMsg_ReadyToShot and OnMsg_ReadyToPutt.
    /// </summary>
    public float dZoneEnterTime = -1f;
    /// <summary>
    /// Static flag shared by all instances; OnBtn_Back sets it before opening an exit popup and
    /// returns early while it is true, so a second popup cannot stack; each popup path clears it in
    /// its callback.
    /// </summary>
    public static bool onPopup;

    #region Warp Screen
    public GameObject	Warp_ScreenEF;
	public GameObject	Pipe_ScreenEF;
    #endregion

	public UISlider		ViewSlider;

    #region Local_Debug_Button
    
    public GameObject   AutoPutting;
    public GameObject   AutoObject;
    public UILabel      AutoTypeLabel;
    public UILabel      SlowPuttLabel;
    public UILabel      ShowSlowMotionLabel;

	public GameObject	Tuto_Zoom;

    #endregion

    #region AITip
   
    public GameObject   AITip;
    public UILabel      aiLabel;
    public UILabel      oppentTip;
    public UILabel      continueWinLabel;
    
    public GameObject   popupResult;
    public UILabel      resultContinueWinLabel;
    public UILabel      resultSubLabel;

    #endregion

    /// <summary>
    /// Item index to announce at the start of the next shot or putt; 0 means none, and a nonzero
    /// value makes the step-1 handlers play the item alarm instead of the tee-shot intro until
    /// OnEndItemAlarmEffect resets it.
    /// </summary>
    private int NextShotStartEffect;

    /// <summary>
    /// Pending tip for the next ShowInGameTip call; NONE means nothing is queued.
    /// </summary>
    private InGameUIGlobal_AI.eInGameTipSituation Enum_TipSituation = eInGameTipSituation.NONE;

    /// <summary>
    /// The numeric values double as priority in SetInGameTip, where a smaller value wins, and the
    /// member name is pasted into the localization key in ShowInGameTip, so renaming or renumbering
    /// members changes which tip appears and which text is looked up.
    /// </summary>
    public enum eInGameTipSituation
    {
        TEESHOT = 1,
        STRONG_WIND = 2,
        ON_FIRST_GREEN = 3,
        BIRDIE_CHANCE = 4,
        EAGLE_CHANCE = 5,
        ALBATROSS_CHANCE = 6,
        ON_ROUGH = 7,
        ON_BUNKER = 8,
        ON_OB = 9,
        ON_WATER_HAZARD = 10,
        ON_PERFECT_SHOT = 11,
        NONE = 12,
        MAX = 13,
    }

        #endregion

        #region Function


    /// <summary>
    /// Zeroes the appointed game index and the win streak before asking GameManager_AI to restart
    /// the AI game.
    /// </summary>
    public void OnBtn_ReAiGame()
    {
        CommonDataCenter.appointGameIndex = 0;
        CommonDataCenter.aiContinuesWinCount = 0;
		GameManager_AI.instance.ReAiGame ();
    }

	/// <summary>
	/// Besides the two counters, clears aiContinue so the streak does not carry over, then leaves
	/// for the main scene.
	/// </summary>
	public void OnBtn_Exit()
	{
		
		CommonDataCenter.appointGameIndex = 0;
		CommonDataCenter.aiContinuesWinCount = 0;
		CommonDataCenter.aiContinue = false;
		SceneChanger.instance.LoadLevel("Scene_MainGlobal");
    }

    /// <summary>
    /// Publishes the instance and writes the current streak into the label; this file does not
    /// update the label again later.
    /// </summary>
    void Awake()
    {
		instance = this;

		// With a streak of 3 the label reads "3" followed by the fixed suffix text.
		continueWinLabel.text = CommonDataCenter.aiContinuesWinCount + " 연승중..";
	}

	void OnDestroy()
	{
		instance = null;
	}

	#region update

	/// <summary>
	/// True until the first ReadyToPutt outside a putting mission, so ON_FIRST_GREEN is queued at
	/// most once per lifetime of this component.
	/// </summary>
	private bool isFirstOnGreen = true;
	#endregion

    #region Change UI SpriteName

    /// <summary>
    /// Looks the index up in SkillTable and returns "118_" plus the entry's img, or an empty string
    /// when the table has no entry; an entry whose img is "abc" gives "118_abc".
    /// </summary>
    string getSSpriteNameFromIndex(int index)
    {
        string spriteName = string.Empty;
        BaseSkillInfo tempInfo = SkillTable.GetInfo(index);
        if (tempInfo != null)
        {
            spriteName = "118_" + tempInfo.img;
        }

        return spriteName;
    }

    void setSButtonSprite(string sName)
    {
    }

    void ResetShotButtonSprite()
    {
        setSButtonSprite("skill_button_normal");
    }

    #endregion

    #region InGameTip

    /// <summary>
    /// Keeps only the smallest enum value. Starting from NONE (12), queuing ON_ROUGH (7) replaces
    /// it, TEESHOT (1) then replaces that, and a later ON_OB (9) is ignored; an equal value changes
    /// nothing.
    /// </summary>
    void SetInGameTip(eInGameTipSituation situation)
    {
        if (situation < Enum_TipSituation)
            Enum_TipSituation = situation;
    }

    /// <summary>
    /// Shows the pending tip only when one is queued and no tutorial is running. If the tip panel
    /// is already visible only its text changes; otherwise a caddie is picked at random and the
    /// panel is shown.
    /// </summary>
    void ShowInGameTip()
    {
        if (Enum_TipSituation != eInGameTipSituation.NONE && !Tutorial_Manager.Instance.is_tutorial)
        {
            // Integer Random.Range excludes the upper bound, so rand is 1 to 5; {1:D3} pads it to
            // three digits, so ON_ROUGH with 3 becomes INGAME_DESC_TIP_ON_ROUGH_003.
            int rand = Random.Range(1, 6);

            string key = string.Format("INGAME_DESC_TIP_{0}_{1:D3}", Enum_TipSituation.ToString(), rand);
            string tipText = Localization.Get(key);

            if (Tip.gameObject.activeSelf)
            {
                Tip.ChangeText(tipText);
            }
            else
            {
                List<InGameUI_Tip.eCaddieStatus> makeStatus = new List<InGameUI_Tip.eCaddieStatus>();
                makeStatus.Add(InGameUI_Tip.eCaddieStatus.MALE);
                makeStatus.Add(InGameUI_Tip.eCaddieStatus.FEMALE);

                // With two entries the index is 0 or 1, giving an even choice between the two
                // caddie statuses.
                InGameUI_Tip.eCaddieStatus charStat = makeStatus[Random.Range(0, makeStatus.Count)];

                Tip.Show(tipText, charStat);
            }

            // Reset only inside the if, so each queued tip is shown once, while during a tutorial
            // the pending situation stays queued.
            Enum_TipSituation = eInGameTipSituation.NONE;
        }
    }

    public void HideInGameTip()
    {
        Tip.Hide();
    }

	#endregion

	#region UI function

    /// <summary>
    /// Turns off every HUD widget so the step handlers can switch on just what they need; it is
    /// called at intro, at shot and putt setup and before a replay. Objects it leaves alone, such
    /// as Target_Point, the danger messages, TeeShotEffect and the warp and pipe effects, keep
    /// whatever state they had.
    /// </summary>
    public void HideAllUI()
    {
        SkipMsg.gameObject.SetActive(false);
        sprite_PVPShotSkip.gameObject.SetActive(false);
        Btn_ChangeCam.gameObject.SetActive(false);
        Btn_Back.gameObject.SetActive(false);
        Btn_Hit.gameObject.SetActive(false);
        MiniMap.gameObject.SetActive(false);
        Score.gameObject.SetActive(false);
        Menu.gameObject.SetActive(false);
        ShotGauge.gameObject.SetActive(false);
        PuttGauge.gameObject.SetActive(false);
        WindMeter.gameObject.SetActive(false);
        Joystick.gameObject.SetActive(false);
        HideInGameTip();
        DistanceMeter.gameObject.SetActive(false);
        ClubChanger.gameObject.SetActive(false);
        HoleCupIndicator.gameObject.SetActive(false);
        LandingPointIndicator.gameObject.SetActive(false);
        InstantScoreList.gameObject.SetActive(false);
        ShotTextImg.gameObject.SetActive(false);
        ShotResultObj.gameObject.SetActive(false);
        HoleResult.gameObject.SetActive(false);
        HidePVPUserLabel();
        // The copy exists only after OnMsg_PlayPVPIntro_UserInfo has run at least once.
        if (pvpIntro_UserInfo_instance != null)
        {
            pvpIntro_UserInfo_instance.gameObject.SetActive(false);
        }
        PVPSceneSkipBtn.SetActive(false);
        GoToRoomBtn.SetActive(false);
        GoToMainBtn.SetActive(false);
        ViewSlider.gameObject.SetActive(false);
        AutoPutting.SetActive(false);
        AutoObject.SetActive(false);
    }

	/// <summary>
	/// A used skill index of 0 means no skill is applied, so the default button sprite is restored;
	/// any other index is turned into a skill sprite name first.
	/// </summary>
	void InitShotButtonSprite()
    {
        if (GameManager_AI.used_skill_idx != 0)
        {
            string sprite_name = getSSpriteNameFromIndex(GameManager_AI.used_skill_idx);
            setSButtonSprite(sprite_name);
        }
        else
        {
            ResetShotButtonSprite();
        }
    }

    /// <summary>
    /// Removes the story popup panel by its registered name.
    /// </summary>
    public void Callback_Story()
    {
        PanelManager.RemovePanel("Popup_StoryLine");
    }

    #endregion

    #region Message Handler

    /// <summary>
    /// Runs once loading ends, before the first shot, to set up the score display and the minimap
    /// image.
    /// </summary>
    public void onMsg_RESOURCE_LOADING_EXIT()
    {
        Score.Init_Score();
        MiniMap.Set_MinimapImg();
    }

    /// <summary>
    /// Clears the HUD, resets per-shot item use and shows the skip hint; the TEESHOT tip queued
    /// here is only displayed later, when OnMsg_ShotStep1 calls ShowInGameTip.
    /// </summary>
    public void OnMsg_Intro()
    {
        HideAllUI();

        ShotResultObj.OnIntro();
        InGame_Popup_Item.instance.Reset_ItemUse();

        SkipMsg.gameObject.SetActive(true);

        // A shot number of 0 is read as 1, so a hole whose shot info has not counted any shot yet
        // still gets the tee-shot tip.
        int shot_number = CommonDataCenter.m_progressGameInfo.shot_init.shot_number;
        if (shot_number == 0)
            shot_number = 1;

        if (shot_number == 1 && !StageModeProcessor.IsPuttingMission())
        {
            SetInGameTip(eInGameTipSituation.TEESHOT);
        }
    }

    /// <summary>
    /// Prepares a full swing: the club changer is initialised with false here and with true in
    /// OnMsg_ReadyToPutt, and the minimap coordinates are refreshed for the new ball position.
    /// </summary>
    public void OnMsg_ReadyToShot()
    {
        dZoneEnterTime = -1f;
		
        HideAllUI();
        ClubChanger.Init(false);

        InitShotButtonSprite();

        MiniMap.miniMap.SetCoordinate();
    }

    /// <summary>
    /// Maps a score of 10, 9, 8 or 7 to marker index 0 to 3; any other score shows no marker but
    /// still starts the two-second reset.
    /// </summary>
    public void OnMsg_TargetScore(int score, FlyingObj obj)
    {
        switch (score)
        {
            case 10:
                Target_Point[0].SetActive(true);
                break;
            case 9:
                Target_Point[1].SetActive(true);
                break;
            case 8:
                Target_Point[2].SetActive(true);
                break;
            case 7:
                Target_Point[3].SetActive(true);
                break;
        }

        StartCoroutine("ResetTargetPointUI");
    }

   
    /// <summary>
    /// After two seconds hides every marker, not only the one this score turned on.
    /// </summary>
    IEnumerator ResetTargetPointUI()
    {
        yield return new WaitForSeconds(2f);
        for (int idx = 0; idx < Target_Point.Length; ++idx)
        {
            Target_Point[idx].SetActive(false);
        }
    }

    public void OnMsg_SkillPoint(int skillPoint)
    {
    }

    public void OnMsg_PuttingScore(int totalPutt, int curPutt, eStageMissionCode code)
    {
    }

    public void OnMsg_StageModeCurrentShot(int currentShot)
    {
    }

    #region Mission

    public void OnMsg_CheckPoint()
    {
    }

    public void OnMsg_DistanceUpper(int currentDistance)
    {
    }

    public void OnMsg_DistanceComplete(int missionDistance)
    {
    }

    public void OnMsg_NiceShot(int sum_nice_shot)
    {
    }

    public void OnMsg_CoinUpper()
    {
    }

    #endregion

    public void OnMsg_OnEnterLandingArea()
    {
        HideInGameTip();
    }

    /// <summary>
    /// Hides both skip hints when the character entrance starts.
    /// </summary>
    public void onMsg_INTRO_CHARACTER_ENTER()
    {
        SkipMsg.gameObject.SetActive(false);
        sprite_PVPShotSkip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets up the full-swing HUD. When no item effect is pending and this is a tee shot (first
    /// shot, not a putting mission, tee not changed), it plays the tee-shot sound and effect; when
    /// an item is pending, it plays that item's alarm. Then it re-enables the controls, refreshes
    /// gauges and indicators, and shows the queued tip last.
    /// </summary>
    public void OnMsg_ShotStep1()
    {
        ShotGauge.Init(ShotGauge_Type.SHOT);

        if (NextShotStartEffect == 0)
        {
            // Math.Max with 1 lifts a shot number of 0 to 1, so a zero counts as the tee shot.
            int shot_number = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);

            if (!StageModeProcessor.IsPuttingMission() && shot_number == 1 && !StageModeProcessor.GetChangeTeeShot())
            {
				// The tee-shot sound and effect are skipped when the previous camera state was
				// ReadyToShot_Landing.
				if (CameraManager_AI.GetPrevState() != eCameraState.ReadyToShot_Landing) {
					SoundManager.PlayEffectSound (eEffectSound.READY_TEE_SHOT, 0f);
					TeeShotEffect.SetActive (true);
				}
            }
            else
            {
                int current_map_id = CommonDataCenter.Provider.CurrentMapID();
            }
        }
        else
        {
            // NextShotStartEffect is left set here; OnEndItemAlarmEffect clears it once the alarm
            // has finished.
            UseItemCallback(NextShotStartEffect);
        }

        Btn_Back.gameObject.SetActive(true);
        // The buff recorded in the current shot info is applied again at every shot setup.
        InGame_Popup_Item.instance.Apply_Buff_Item(CommonDataCenter.m_progressGameInfo.shot_init.used_buff_idx);

        SetBackButton(true);

        Btn_Hit.gameObject.SetActive(true);
        Btn_Hit.Set_Sprite();
       
        Score.Update_HoleInfo();

        MiniMap.gameObject.SetActive(true);
        Score.gameObject.SetActive(true);
        Menu.gameObject.SetActive(true);

        ShotGauge.gameObject.SetActive(true);
        ShotGauge.UpdateShotGaugeValue();

        WindMeter.gameObject.SetActive(true);
        Joystick.gameObject.SetActive(true);

        Btn_ChangeCam.gameObject.SetActive(true);

        Btn_Back.gameObject.SetActive(true);

        ClubChanger.gameObject.SetActive(true);
        HoleCupIndicator.gameObject.SetActive(true);
        LandingPointIndicator.gameObject.SetActive(true);
        MiniMap.Set_MinimapImg();
        PuttGauge.Recommending_Pos.gameObject.SetActive(false);
        HoleCupIndicator.SetData();
        LandingPointIndicator.SetData();

        HidePVPUserLabel();
        // Called last, after the HUD is visible, so a tip queued at intro or by the previous shot
        // result appears on screen.
        ShowInGameTip();
    }

    public void OnMsg_ShotStep1_Exit()
    {
        HideInGameTip();
    }

    public void SetActiveChangeCamButton(bool active)
    {
        Btn_ChangeCam.gameObject.SetActive(active);
    }

    /// <summary>
    /// Once the swing is under way, the club changer, menu, joystick and tip are removed, while the
    /// gauge and hit button stay.
    /// </summary>
    public void OnMsg_ShotStep2()
    {
        ClubChanger.gameObject.SetActive(false);

        Menu.gameObject.SetActive(false);

        Joystick.gameObject.SetActive(false);

        HideInGameTip();
    }

    /// <summary>
    /// Target indicators are hidden before the ball leaves, ahead of the rest of the HUD in
    /// OnMsg_Flying.
    /// </summary>
    public void OnMsg_BeforeFlying()
    {
        HoleCupIndicator.gameObject.SetActive(false);
        LandingPointIndicator.gameObject.SetActive(false);
    }


    /// <summary>
    /// When is_fake is true the distance meter is hidden instead of shown. The back button stays
    /// visible but SetBackButton(false) makes it unclickable during flight.
    /// </summary>
    public void OnMsg_Flying(bool is_fake = false)
    {
        DistanceMeter.gameObject.SetActive(!is_fake);

        SetBackButton(false);

        Btn_ChangeCam.gameObject.SetActive(false);

        Btn_Hit.gameObject.SetActive(false);

        MiniMap.gameObject.SetActive(false);
        Score.gameObject.SetActive(false);
        Menu.gameObject.SetActive(false);

        ShotGauge.gameObject.SetActive(false);
        WindMeter.gameObject.SetActive(false);
        Joystick.gameObject.SetActive(false);

        Btn_Back.gameObject.SetActive(true);

        ClubChanger.gameObject.SetActive(false);

        HoleCupIndicator.gameObject.SetActive(false);
        LandingPointIndicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Prepares a putt: HUD cleared, club changer set up with true, top-view flag cleared, then
    /// first-green and scoring-chance tips are queued and shown at once.
    /// </summary>
    public void OnMsg_ReadyToPutt()
    {
        dZoneEnterTime = -1f;
		
        HideAllUI();
        ClubChanger.Init(true);

        InitShotButtonSprite();

        GameManager_AI.m_topview_Putt = false;

		if (!StageModeProcessor.IsPuttingMission() && isFirstOnGreen) {
            isFirstOnGreen = false;
            SetInGameTip(eInGameTipSituation.ON_FIRST_GREEN);
        }
        int shot_number = CommonDataCenter.m_progressGameInfo.shot_init.shot_number;

        // 퍼팅 변수 스코어에 따른 분기
        if (shot_number > 1 && !StageModeProcessor.IsPuttingMission())
        {
            int par_score = CommonDataCenter.Provider.CurrentMapInfo().par;

            // Par minus shot number picks the chance tip: par 5 on shot 2 gives 3 and
            // ALBATROSS_CHANCE, par 4 on shot 3 gives 1 and BIRDIE_CHANCE. Because ON_FIRST_GREEN
            // (3) outranks the chance tips, par 4 on shot 2 on the first green keeps the
            // first-green tip and drops EAGLE_CHANCE.
            if (par_score - shot_number == 3)
            {
                SetInGameTip(eInGameTipSituation.ALBATROSS_CHANCE);
            }
            else if (par_score - shot_number == 2)
            {
                SetInGameTip(eInGameTipSituation.EAGLE_CHANCE);
            }
            else if (par_score - shot_number == 1)
            {
                SetInGameTip(eInGameTipSituation.BIRDIE_CHANCE);
            }
        }

        ShowInGameTip();
    }

    /// <summary>
    /// Putting counterpart of OnMsg_ShotStep1: the gauge uses PUTT mode, the wind meter, joystick
    /// and camera button stay hidden, and the tee effect does not depend on the previous camera
    /// state.
    /// </summary>
    public void OnMsg_PuttStep1(bool isShotCanceled)
    {
        ShotGauge.Init(ShotGauge_Type.PUTT);
        ShotGauge.UpdateShotGaugeValue();
        Score.Update_HoleInfo();

        if (NextShotStartEffect == 0)
        {
            int shot_number = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);
            if (!StageModeProcessor.IsPuttingMission() && shot_number == 1 && !StageModeProcessor.GetChangeTeeShot())
            {
				SoundManager.PlayEffectSound (eEffectSound.READY_TEE_SHOT, 0f);
                TeeShotEffect.SetActive(true);
            }
            else
            {
                int current_map_id = CommonDataCenter.Provider.CurrentMapID();
            }
        }
        else
        {
            UseItemCallback(NextShotStartEffect);
        }

        InGame_Popup_Item.instance.Apply_Buff_Item(CommonDataCenter.m_progressGameInfo.shot_init.used_buff_idx);

        Btn_Back.gameObject.SetActive(true);
        SetBackButton(true);

        Btn_Hit.gameObject.SetActive(true);
        Btn_Hit.Set_Sprite();

        MiniMap.gameObject.SetActive(true);

        Score.gameObject.SetActive(true);
        Menu.gameObject.SetActive(true);

        ShotGauge.gameObject.SetActive(true);

        WindMeter.gameObject.SetActive(false);
        Joystick.gameObject.SetActive(false);

        Btn_ChangeCam.gameObject.SetActive(false);

        Btn_Back.gameObject.SetActive(true);

        ClubChanger.gameObject.SetActive(true);

        HoleCupIndicator.gameObject.SetActive(true);
        LandingPointIndicator.gameObject.SetActive(true);

        MiniMap.Set_MinimapImg();
        HoleCupIndicator.SetData();
        LandingPointIndicator.SetData();

        HidePVPUserLabel();

        // After a cancelled putt in top view the flag is cleared first, so OnBtn_TopViewPutt takes
        // its "not in top view" branch and asks to enter top view again.
        if (isShotCanceled && GameManager_AI.IsInTopViewPutt())
        {
            GameManager_AI.m_topview_Putt = false;
            OnBtn_TopViewPutt();
        }
    }

    /// <summary>
    /// Removes the controls that cannot be used once the putt stroke starts.
    /// </summary>
    public void OnMsg_PuttStep2()
    {
        ClubChanger.gameObject.SetActive(false);
        Menu.gameObject.SetActive(false);
        Joystick.gameObject.SetActive(false);

        Btn_ChangeCam.gameObject.SetActive(false);

        HideInGameTip();
    }

    public void OnMsg_BeforePuttRolling()
    {
        HoleCupIndicator.gameObject.SetActive(false);
        LandingPointIndicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike OnMsg_Flying, the distance meter is shown unconditionally, and the minimap and score
    /// are left as they are.
    /// </summary>
    public void OnMsg_PuttRolling()
    {
        DistanceMeter.gameObject.SetActive(true);

        Btn_Back.gameObject.SetActive(true);

        SetBackButton(false);
        Btn_Hit.gameObject.SetActive(false);

        ShotGauge.gameObject.SetActive(false);
        WindMeter.gameObject.SetActive(false);
        Joystick.gameObject.SetActive(false);

        Btn_Back.gameObject.SetActive(true);

        ClubChanger.gameObject.SetActive(false);
        HoleCupIndicator.gameObject.SetActive(false);
        LandingPointIndicator.gameObject.SetActive(false);
        Menu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the auto-putting control when the ball stops.
    /// </summary>
    public void OnMsg_PuttRollingEnd()
    {
        AutoPutting.SetActive(false);
    }

    /// <summary>
    /// Refreshes everything that depends on an item or skill: the gauge value, the predicted
    /// landing area for the selected club and the button sprite. Used skill index 507 also spawns a
    /// BOMB_TRAIL effect on the ball, and the recorded buff is applied again.
    /// </summary>
    public void OnMsg_ItemOrSkillUsed()
    {
        ShotGauge.UpdateShotGaugeValue();
        GameManager_AI.instance.ShotPredictor.SetLandingArea(ClubChanger.GetSelectedClub().index, false);
        InitShotButtonSprite();
        if (GameManager_AI.instance.ShotInfo.shot_init.used_skill_idx == 507)
            EffectGenerator.GenerateEffectPrefab(eInGameEffect.BOMB_TRAIL, Ball_AI.GetBallPos(), Vector3.zero, Ball_AI.instance.gameObject, false);

        InGame_Popup_Item.instance.Apply_Buff_Item(CommonDataCenter.m_progressGameInfo.shot_init.used_buff_idx);
    }

    /// <summary>
    /// Clears the shot controls while the map view is open; in PvP mode it also calls
    /// SetPVPUserLabel.
    /// </summary>
    public void OnMsg_MapView_In()
    {
        Btn_Hit.gameObject.SetActive(false);
        Btn_Back.gameObject.SetActive(false);
        ShotGauge.gameObject.SetActive(false);
        PuttGauge.gameObject.SetActive(false);
        MiniMap.gameObject.SetActive(false);
        Score.gameObject.SetActive(false);
        Menu.gameObject.SetActive(false);

        if (CommonDataCenter.GameMode == eGameMode.PvpModeGame)
        {
            SetPVPUserLabel();
        }
    }

    /// <summary>
    /// Restores the shot controls and picks the gauge mode from the selected club, PUTT for a
    /// putter and SHOT for any other club.
    /// </summary>
    public void OnMsg_MapView_Out()
    {
        Btn_Hit.gameObject.SetActive(true);
        Btn_Hit.Set_Sprite();
        Btn_Back.gameObject.SetActive(true);

        MiniMap.gameObject.SetActive(true);
        Score.gameObject.SetActive(true);
        Menu.gameObject.SetActive(true);

        ShotGauge.gameObject.SetActive(true);
        if (GameManager_AI.selected_club.model_type == eClubModelType.PUTTER)
        {
            ShotGauge.Init(ShotGauge_Type.PUTT);
        }
        else
        {
            ShotGauge.Init(ShotGauge_Type.SHOT);
        }

		HidePVPUserLabel();
    }

    /// <summary>
    /// Resets the result widget and hides the distance meter before choosing what to show.
    /// </summary>
    public void OnMsg_ShotResult(eShotResultType resultType)
    {
        ShotResultObj.Init();

        DistanceMeter.gameObject.SetActive(false);

        _ShotResult(resultType);
    }

    /// <summary>
    /// Shows the result for each known type and queues a tip for rough, bunker, OB and water
    /// hazard. SUCCESS and FAILED also play crowd sounds. Types outside the switch show nothing but
    /// can still queue the wind tip.
    /// </summary>
    void _ShotResult(eShotResultType type)
    {
        switch (type)
        {
            case eShotResultType.HOLE_IN:
                ShotResultObj.ShowResult(type);
                break;

            case eShotResultType.FAIRWAY:
            case eShotResultType.ROUGH:
            case eShotResultType.BUNKER:
            case eShotResultType.WATER_HAZARD:
            case eShotResultType.OB:
            case eShotResultType.GREEN:
                if (type == eShotResultType.ROUGH)
                {
                    SetInGameTip(eInGameTipSituation.ON_ROUGH);
                }
                else if (type == eShotResultType.BUNKER)
                {
                    SetInGameTip(eInGameTipSituation.ON_BUNKER);
                }
                else if (type == eShotResultType.OB)
                {
                    SetInGameTip(eInGameTipSituation.ON_OB);
                }
                else if (type == eShotResultType.WATER_HAZARD)
                {
                    SetInGameTip(eInGameTipSituation.ON_WATER_HAZARD);
                }

                ShotResultObj.ShowResult(type);
                break;
            case eShotResultType.SUCCESS:
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE, 0.2f);
                ShotResultObj.ShowResult(eShotResultType.SUCCESS);
                break;

            case eShotResultType.FAILED:
                SoundManager.PlayEffectSound(eEffectSound.GALLERY_SIGH_LITTLE, 0f);
                ShotResultObj.ShowResult(eShotResultType.FAILED);
                break;
        }

        // Wind of 7 or more outside the green and outside putting missions queues STRONG_WIND (2),
        // which outranks the lie tips; an OB shot in wind 8 queues ON_OB and then STRONG_WIND, so
        // the wind tip is the one shown.
        if (GameManager_AI.wind_speed >= 7 && type != eShotResultType.GREEN && !StageModeProcessor.IsPuttingMission())
        {
            SetInGameTip(eInGameTipSituation.STRONG_WIND);
        }
    }

    /// <summary>
    /// Hides the shot HUD for the hole summary; the HoleResult widget itself is not touched here.
    /// </summary>
    public void OnMsg_HoleResult()
    {
        Btn_Back.gameObject.SetActive(false);
        Btn_Hit.gameObject.SetActive(false);

        MiniMap.gameObject.SetActive(false);
        Score.gameObject.SetActive(false);
        Menu.gameObject.SetActive(false);

        ShotGauge.gameObject.SetActive(false);
        PuttGauge.gameObject.SetActive(false);

        WindMeter.gameObject.SetActive(false);
        Joystick.gameObject.SetActive(false);
        DistanceMeter.gameObject.SetActive(false);
        ClubChanger.gameObject.SetActive(false);

        HoleCupIndicator.gameObject.SetActive(false);
        LandingPointIndicator.gameObject.SetActive(false);
        InstantScoreList.gameObject.SetActive(false);

        ShotTextImg.gameObject.SetActive(false);
        ShotResultObj.gameObject.SetActive(false);
        Btn_ChangeCam.gameObject.SetActive(false);

        AutoObject.SetActive(false);

        HidePVPUserLabel();
    }

    public void OnMsg_GiftBox()
    {
        Btn_Back.gameObject.SetActive(false);
        HidePVPUserLabel();
    }

    /// <summary>
    /// The hole result is hidden once the scoreboard takes over.
    /// </summary>
    public void OnMsg_Scoreboard()
    {
        Btn_Back.gameObject.SetActive(false);
        HoleResult.gameObject.SetActive(false);

        HidePVPUserLabel();
    }

    /// <summary>
    /// Maps the used active skill to a banner sprite name, shows the banner pixel-perfect for one
    /// second, then hides it; any skill without a mapping yields an empty name and the coroutine
    /// ends before showing anything.
    /// </summary>
    IEnumerator ShowShotTextImg_Impl()
    {
        string sprite_name = string.Empty;

        switch ((eActiveSkill)GameManager_AI.used_skill_idx)
        {
            case eActiveSkill.WIND:
            case eActiveSkill.WIND2:
                sprite_name = "wind";
                break;
            case eActiveSkill.SAFETY:
            case eActiveSkill.SAFETY2:
                sprite_name = "safety";
                break;
            case eActiveSkill.POWER:
                sprite_name = "power";
                break;
            case eActiveSkill.DIGDUG:
                sprite_name = "digdug";
                break;
            case eActiveSkill.BACKSPIN:
                sprite_name = "backspin";
                break;
            case eActiveSkill.BOOM:
                sprite_name = "boom";
                break;
            case eActiveSkill.RCURVE:
                sprite_name = "r_curve";
                break;
            case eActiveSkill.LCURVE:
                sprite_name = "l_curve";
                break;
            case eActiveSkill.BLACKHOLE:
                sprite_name = "black_hole";
                break;
            case eActiveSkill.CHARGING:
                sprite_name = "charging";
                break;
            case eActiveSkill.DPOWER:
                sprite_name = "dpower";
                break;
            default:
                sprite_name = string.Empty;
                break;
        }

        if (sprite_name == string.Empty)
            yield break;

        ShotTextImg.spriteName = sprite_name;
        ShotTextImg.MakePixelPerfect();
        ShotTextImg.gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);

        ShotTextImg.gameObject.SetActive(false);
    }

    /// <summary>
    /// With the default MAX the effect is worked out from the swing: a non-putter perfect shot
    /// takes precedence over a nice-shot timing check, and putters get neither. Any other shotType
    /// is shown directly.
    /// </summary>
    public void OnMsg_ShowShotText(eShotType shotType = eShotType.MAX)
    {
        if (shotType == eShotType.MAX)
        {
            if (GameManager_AI.selected_club.model_type != eClubModelType.PUTTER && GameManager_AI.is_perfect_shot)
            {
                ShotResultObj.ShowShotEffect(eShotType.PERFECTSHOT);

                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.PERFECT_SHOT, 0f);
                SoundManager.PlayEffectSound(eEffectSound.PERFECT_SHOT, 0f);

                // Vibration happens only when the player's vibrate setting is on.
                if (CommonDataCenter.is_Vibrate)
                    Handheld.Vibrate();

                // ON_PERFECT_SHOT has value 11, so it survives only if nothing more urgent was
                // queued for the next shot.
                SetInGameTip(eInGameTipSituation.ON_PERFECT_SHOT);
            }
            else if (GameManager_AI.selected_club.model_type != eClubModelType.PUTTER && NSUtils.IsNiceShotTiming(GameManager_AI.timing_value))
            {
                ShotResultObj.ShowShotEffect(eShotType.NICESHOT);
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.NICE_SHOT, 0f);
            }
        }
        else
        {
            ShotResultObj.ShowShotEffect(shotType);
        }
    }

    public void OnMsg_Retire()
    {
    }

    /// <summary>
    /// The flag is cleared before ON_BTN_BACK is sent, so the back button works again if the game
    /// stays in the scene.
    /// </summary>
    void BackBtnCallback()
    {
        onPopup = false;
        GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_BACK);
    }

    /// <summary>
    /// Replays the stage only when the player holds at least the step's play token cost. Otherwise
    /// a popup is shown, and onPopup stays set until that popup's callback sends ON_BTN_BACK and
    /// clears it.
    /// </summary>
    public void ReplayBtnCallback()
    {
        Shared.StageStepInfo stage_step_info = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.step_idx);

        // Holding 2 tokens against a play token cost of 3 takes this branch and returns without
        // sending anything.
        if (CommonDataCenter.GetTEEPEG() < stage_step_info.playToken)
        {
            LoadingPanelManager.HideTransparent("popupExitGame");
            PopupManager.ViewPopup1(Localization.Get("POPUP1_62"), delegate ()
            {
                GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_BACK);
                onPopup = false;
            }, PopupColorType.Yellow, false);

            return;
        }

        onPopup = false;
        HideAllUI();

        SendPK_CS_RESTART_STAGE();
    }

    /// <summary>
    /// Resets the music to the lobby track and sound list before loading the course-check scene.
    /// </summary>
    void ReplayExit()
    {
        SoundManager.StopBGM();
        SoundManager.StartBGMLobby(0f);
        SoundManager.InitSoundList();

        SceneChanger.instance.LoadLevel("Scene_CheckCourse");
    }

    /// <summary>
    /// The restart request is sent only in STAGE mode; in any other mode this does nothing.
    /// </summary>
    void SendPK_CS_RESTART_STAGE()
    {
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
        {
            CommonDataCenter.isEditingBotData = false;
            CS_RestartStageGame packet = new CS_RestartStageGame();
            string packet_json = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/RestartStage.aspx", packet_json, ReStartStageResponseFunc);
        }
    }

    /// <summary>
    /// Waits for the request, hides the loading panel and ignores transport errors. Server errors
    /// show a popup or report and end the coroutine. On success the stage state in CommonDataCenter
    /// is rebuilt in order: game index, last shot, bots, player order, shot and hole scores, a
    /// fresh environment, currencies, stars and wind.
    /// </summary>
    IEnumerator ReStartStageResponseFunc(WWW www)
    {
        yield return www;

        LoadingPanelManager.HideTransparent("popupExitGame");

        if (www.error == null)
        {
			GARVEDEX.SC_RestartStageGame packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_RestartStageGame>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (packet == null || packet.error_info == null)
                yield break;

            if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
                {
                    PacketManager.Instance.ShowNotExistsProgressGame();
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_YOU_HAVE_ALREADY_JOIN_IN_GAME)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_69"), null, PopupColorType.Blue, false);
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_GAME_INDEX)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_70"), null, PopupColorType.Blue, false);
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_ENOUGH_PLAY_TOKEN)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_62"), delegate ()
                    {
                        GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_BACK);
                        onPopup = false;
                    }, PopupColorType.Blue, false);
                    yield break;
                }
                else
                {
                    PacketManager.Instance.SendErrorReport(packet.error_info);
                    yield break;
                }
            }

			CommonDataCenter.m_GlobalStageModeData.game_idx = GameManager_AI.instance.gameIndex;
			CommonDataCenter.m_LastShotInfo.Set(0, 0, 0, 0);

			CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;

			CommonDataCenter.m_BotDataList = packet.botDatas.Values.ToList();
			CommonDataCenter.m_PlayerOrder = packet.playerOrder;
			CommonDataCenter.m_userInfo.picked_random_box = 0;

			CommonDataCenter.m_progressGameInfo.shot_init.Reset();
			CommonDataCenter.m_progressHoleScore.Reset(GameManager_AI.instance.gameIndex);

			// The environment is replaced before its wind and event fields are written; moving the
			// wind writes above this line would lose them.
			CommonDataCenter.game_environment = new GameEnvironment();
            CommonDataCenter.SetTEEPEG(packet.token);
            CommonDataCenter.SetGOLD(packet.money);
            CommonDataCenter.SetCASH(packet.cash);

            // 별 정보 설정 추가
            CommonDataCenter.m_GlobalStageModeData.aquired_star = packet.star;

            CommonTopMenuGlobal.UpdateTopMenu();

            CommonDataCenter.game_environment.wind_dir = packet.gameEnvironment.wind_dir;
            CommonDataCenter.game_environment.wind_speed = packet.gameEnvironment.wind_speed;
            CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = packet.gameEnvironment.wind_dir;
            CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = packet.gameEnvironment.wind_speed;
            CommonDataCenter.game_environment.events = packet.gameEnvironment.events;

            // A maplist_idx above 0, such as 2, is reset to 0 and the in-game scene is reloaded; 0
            // replays in place through ON_BTN_REPLAY_GAME.
            if (CommonDataCenter.m_GlobalStageModeData.maplist_idx > 0)
            {
                CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
                SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
                SoundManager.StartBGMStageMain(0f);
            }
            else
            {
                GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_REPLAY_GAME);
            }

            // Sent after either branch, so the replay shot settings are requested both when
            // reloading and when replaying in place.
            GameManager_AI.SendMessageStatic(InGameMessage.STAGE_REPLAY_SHOT_SETTING);
        }
    }

    /// <summary>
    /// Uses the same token check as ReplayBtnCallback but starts a new stage game, and does not
    /// clear the HUD first.
    /// </summary>
    public void ReStartBtnCallback()
    {
        // 재도전
        Shared.StageStepInfo stage_step_info = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.step_idx);

        if (CommonDataCenter.GetTEEPEG() < stage_step_info.playToken)
        {
            LoadingPanelManager.HideTransparent("popupExitGame");
            PopupManager.ViewPopup1(Localization.Get("POPUP1_62"), delegate ()
            {
                GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_BACK);
                onPopup = false;
            }, PopupColorType.Yellow, false);

            return;
        }

        onPopup = false;
        SendPK_CS_START_GAME();
    }

    /// <summary>
    /// Marks the replay loading panel before checking tokens again; with too few tokens it shows
    /// POPUP1_79 instead of sending. In vs mode the PvP shot-scene counter is set to -1 whether or
    /// not the request was sent.
    /// </summary>
    void SendPK_CS_START_GAME()
    {
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
        {
            GameManager_AI.on_replay_loading_panel = true;

            Shared.StageStepInfo stage_step_info = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.step_idx);

            if (CommonDataCenter.GetTEEPEG() >= stage_step_info.playToken)
            {
                CS_StartStageGlobal packet = new CS_StartStageGlobal();
                packet.gameId = GameManager_AI.instance.gameIndex;

                string packet_json = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
                PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/StartStage.aspx", packet_json, StartStageModeGameResponseFunc);
            }
            else
            {
                LoadingPanelManager.HideTransparent("popupExitGame");
                PopupManager.ViewPopup1(Localization.Get("POPUP1_79"), null, PopupColorType.Yellow, false);
            }

            if (GameManager_AI.instance.isVsMode)
                GameManager_AI.instance.cur_pvp_scene_shot_count = -1;
        }
    }

    /// <summary>
    /// Handles the start response the same way as the restart response, but it does not call
    /// HideTransparent and does not copy a star value from the packet.
    /// </summary>
    IEnumerator StartStageModeGameResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            SC_StartStageGlobal packet = LitJson.JsonMapper.ToPacketObject<SC_StartStageGlobal>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (packet == null || packet.error_info == null)
                yield break;

            if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
                {
                    PacketManager.Instance.ShowNotExistsProgressGame();
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_YOU_HAVE_ALREADY_JOIN_IN_GAME)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_69"), null, PopupColorType.Blue, false);
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_GAME_INDEX)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_70"), null, PopupColorType.Blue, false);
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_ENOUGH_PLAY_TOKEN)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_62"), delegate ()
                    {
                        GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_BACK);
                        onPopup = false;
                    }, PopupColorType.Blue, false);
                    yield break;
                }
                else
                {
					PacketManager.Instance.SendErrorReport(packet.error_info);

                    yield break;
                }
            }

            CommonDataCenter.m_GlobalStageModeData.game_idx = GameManager_AI.instance.gameIndex;
            CommonDataCenter.m_LastShotInfo.Set(0, 0, 0, 0);

            CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;

            CommonDataCenter.m_BotDataList = packet.botDatas.Values.ToList();
            CommonDataCenter.m_PlayerOrder = packet.playerOrder;
            CommonDataCenter.m_userInfo.picked_random_box = 0;

            CommonDataCenter.m_progressGameInfo.shot_init.Reset();
            CommonDataCenter.m_progressHoleScore.Reset(GameManager_AI.instance.gameIndex);

            CommonDataCenter.game_environment = new GameEnvironment();
            CommonDataCenter.SetTEEPEG(packet.token);
            CommonDataCenter.SetGOLD(packet.money);
            CommonDataCenter.SetCASH(packet.cash);
            CommonTopMenuGlobal.UpdateTopMenu();

            CommonDataCenter.game_environment.wind_dir = packet.gameEnvironment.wind_dir;
            CommonDataCenter.game_environment.wind_speed = packet.gameEnvironment.wind_speed;
            CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = packet.gameEnvironment.wind_dir;
            CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = packet.gameEnvironment.wind_speed;
            CommonDataCenter.game_environment.events = packet.gameEnvironment.events;

            if (CommonDataCenter.m_GlobalStageModeData.maplist_idx > 0)
            {
                CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
                SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
                SoundManager.StartBGMStageMain(0f);
            }
            else
            {
                GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_REPLAY_GAME);
            }

            GameManager_AI.SendMessageStatic(InGameMessage.STAGE_REPLAY_SHOT_SETTING);
        }
    }

    void ClosePopup()
    {
        onPopup = false;
    }

    /// <summary>
    /// Item index 111 switches on wind control locally before sending; the index is used only for
    /// that check, and the packet carries the current aim angle and the shot start position
    /// converted to float3.
    /// </summary>
    void SendPK_CS_USE_RANDOM_SKILL_INSHOT(int itemIndex)
    {
        if (itemIndex == 111)
            GameManager_AI.SetWindControl();

        CS_UseRandomSkillInShot packet = new CS_UseRandomSkillInShot();
        packet.current_angle = GameManager_AI.current_angle;
        packet.ball_start_position = new float3(GameManager_AI.shot_start_pos.x, GameManager_AI.shot_start_pos.y, GameManager_AI.shot_start_pos.z);

        string packet_json = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/UseRandomSkillInShot.aspx", packet_json, UseRandomSkillInShotResponseFunc);
    }

    /// <summary>
    /// On success the final wind from the server replaces the local wind, and the shot info is
    /// converted with OriginToSecure and applied, with the second argument true only for skill 108.
    /// The picked random box is then taken from the packet, and the used skill decides whether it
    /// is kept.
    /// </summary>
    IEnumerator UseRandomSkillInShotResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            SC_UseRandomSkillInShot packet = LitJson.JsonMapper.ToPacketObject<SC_UseRandomSkillInShot>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
                {
                    PacketManager.Instance.ShowNotExistsProgressGame();
                    yield break;
                }
                else
                {
                    PacketManager.Instance.SendErrorReport(packet.error_info);
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_60"), null, PopupColorType.Blue, false);
                    yield break;
                }
            }

            CommonDataCenter.game_environment.wind_dir = packet.shot_info.shot_init.FinalWindDir;
            CommonDataCenter.game_environment.wind_speed = packet.shot_info.shot_init.FinalWindSpeed;
            GameManager_AI.ApplyShotInfo(ShotProgress_Secure.OriginToSecure(packet.shot_info), packet.shot_info.shot_init.used_skill_idx == 108 ? true : false);
            CommonDataCenter.m_LastShotInfo.last_shot_result = packet.shot_info.shot_result;

            CommonDataCenter.m_userInfo.picked_random_box = packet.shot_info.picked_random_skill;

            // For any of 501 to 512, 104 or 108 to 111 the picked box is set and then cleared to
            // 0; for 105, 106, 107 or any unlisted index the packet value stays.
            switch (packet.shot_info.shot_init.used_skill_idx)
            {
                case 501:
                case 502:
                case 503:
                case 504:
                case 505:
                case 506:
                case 507:
                case 508:
                case 509:
                case 510:
                case 511:
                case 512:
                case 104:
                case 108:
                case 109:
                case 110:
                case 111:
                    CommonDataCenter.m_userInfo.picked_random_box = 0;
                    break;
                case 105:
                    break;
                case 106:
                    break;
                case 107:
                    break;
            }

            GameManager_AI.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);

            // Skills 104 and 108 to 111 send ON_ITEM_OR_SKILL_USED a second time; for 104 an
            // ability bonus of 2.0 on power gauge speed is added before that second message.
            switch (packet.shot_info.shot_init.used_skill_idx)
            {
                case 104:
                    CommonDataCenter.AddAbility(new AbilityBonus(eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED, 2.0f));
                    GameManager_AI.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);
                    break;
                case 108:
                    GameManager_AI.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);
                    break;
                case 109:
                    GameManager_AI.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);
                    break;
                case 110:
                    GameManager_AI.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);
                    break;
                case 111:
                    GameManager_AI.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);
                    break;
            }
        }
    }

    /// <summary>
    /// Plays the skill effect on the item alarm panel when both the panel and its component exist,
    /// then updates the shot button sprite for that skill.
    /// </summary>
    public void UseSkillCallback(int skill_index)
    {
        UIPanel alarmPanel = PanelManager.GetPanel("InGame_ItemAlarm");
        if (alarmPanel != null)
        {
            Panel_ItemAlarm alarm = alarmPanel.GetComponent<Panel_ItemAlarm>();
            if (alarm != null)
            {
                alarm.ShowSkillEffect(skill_index);
            }
        }

        string spriteName = getSSpriteNameFromIndex(skill_index);
        setSButtonSprite(spriteName);
    }

    /// <summary>
    /// Called by the step-1 handlers with the pending NextShotStartEffect; does nothing if the
    /// alarm panel or its component is missing.
    /// </summary>
    void UseItemCallback(int item_index)
    {
        UIPanel alarmPanel = PanelManager.GetPanel("InGame_ItemAlarm");
        if (alarmPanel != null)
        {
            Panel_ItemAlarm alarm = alarmPanel.GetComponent<Panel_ItemAlarm>();
            if (alarm != null)
            {
                alarm.ShowEffect(item_index);
            }
        }
    }

    void UseRandomSkillCallback(int skill_index)
    {
        UIPanel alarmPanel = PanelManager.GetPanel("InGame_ItemAlarm");
        if (alarmPanel != null)
        {
            Panel_ItemAlarm alarm = alarmPanel.GetComponent<Panel_ItemAlarm>();
            if (alarm != null)
            {
                 alarm.ShowEffect (skill_index);
            }
        }
    }

    /// <summary>
    /// Stops any running reset timer first so an older three-second timer cannot hide a message
    /// shown now. During READY_TO_PUTT both messages are hidden. Otherwise the ground under the
    /// aimed hit point decides which of the two messages, if any, is shown.
    /// </summary>
    public void CheckDangerMessage()
    {
        StopCoroutine("ResetDangerMessage");

        if (GameManager_AI.instance.GetState() == InGameState.READY_TO_PUTT)
        {
            DangerMsg_OB.SetActive(false);
            DangerMsg_WaterHazard.SetActive(false);
            return;
        }

        float limit = 3f;
        string ground_tag = string.Empty;

        Ground.IntersectPoint(GameManager_AI.shot_hit_point.x, GameManager_AI.shot_hit_point.z, out ground_tag);

        // A point where IntersectPoint leaves the tag empty is treated as OB; only one of the two
        // messages is visible at a time, and each shown message is hidden after three seconds.
        if (ground_tag == "OB" || ground_tag == string.Empty)
        {
            StartCoroutine("ResetDangerMessage", limit);
            if (DangerMsg_OB.activeSelf == false)
                DangerMsg_OB.SetActive(true);
            if (DangerMsg_WaterHazard.activeSelf == true)
                DangerMsg_WaterHazard.SetActive(false);
        }
        else if (ground_tag == "WaterHazard")
        {
            StartCoroutine("ResetDangerMessage", limit);
            if (DangerMsg_OB.activeSelf == true)
                DangerMsg_OB.SetActive(false);
            if (DangerMsg_WaterHazard.activeSelf == false)
                DangerMsg_WaterHazard.SetActive(true);
        }
        else
        {
            if (DangerMsg_OB.activeSelf == true)
                DangerMsg_OB.SetActive(false);
            if (DangerMsg_WaterHazard.activeSelf == true)
                DangerMsg_WaterHazard.SetActive(false);
        }
    }

    /// <summary>
    /// Hides both danger messages after the delay, whichever one was shown.
    /// </summary>
    IEnumerator ResetDangerMessage(float delay = 3f)
    {
        yield return new WaitForSeconds(delay);

        DangerMsg_OB.SetActive(false);
        DangerMsg_WaterHazard.SetActive(false);
    }


    /// <summary>
    /// Stores the item index for the next step-1 handler; passing 0 cancels a pending effect.
    /// </summary>
    public void OnNextShotStartEffect(int index)
    {
        NextShotStartEffect = index;
    }

    /// <summary>
    /// When an item effect was pending, plays the tee-shot intro under the same conditions as the
    /// step-1 handlers, but reads GameManager_AI.shot_number, then clears the pending index; with
    /// nothing pending it does nothing.
    /// </summary>
    public void OnEndItemAlarmEffect()
    {
        if (NextShotStartEffect != 0)
        {
            if (!StageModeProcessor.IsPuttingMission() && GameManager_AI.shot_number == 1 && !StageModeProcessor.GetChangeTeeShot())
            {
                SoundManager.PlayEffectSound(eEffectSound.READY_TEE_SHOT, 0f);
                TeeShotEffect.SetActive(true);
            }
            else
            {
                int current_map_id = CommonDataCenter.Provider.CurrentMapID();
            }

            NextShotStartEffect = 0;
        }
    }

    /// <summary>
    /// Changes only isEnabled, so the button stays visible but ignores presses while disabled.
    /// </summary>
    public void SetBackButton(bool isEnabled)
    {
        Btn_Back.isEnabled = isEnabled;
    }

    public void SetPVPUserLabel()
    {

    }

    public void HidePVPUserLabel()
    {
    }

    /// <summary>
    /// Sends the putting-guide purchase request; the gold change is handled in
    /// ShowPuttingGuideResponseFunc.
    /// </summary>
    void ShowPuttingGuideCallback()
    {
        CS_UsePuttingGuide packet = new CS_UsePuttingGuide();

        string packet_json = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/UsePuttingGuide.aspx", packet_json, ShowPuttingGuideResponseFunc);
    }

    /// <summary>
    /// On success the guide is shown only if the local gold still equals the server's before_value;
    /// with local 1200, before 1200 and after 700, gold becomes 700 and SHOW_PUTTING_GUIDE is sent.
    /// A mismatch shows a popup, and local gold and the guide stay unchanged.
    /// </summary>
    IEnumerator ShowPuttingGuideResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            SC_UsePuttingGuide packet = LitJson.JsonMapper.ToPacketObject<SC_UsePuttingGuide>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
            {
                if (packet.error_info.error_code == eErrorCode.ERR_NOT_ENOUGH_GOLD)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_13"), null, PopupColorType.Yellow, false);
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                }
                else
                {
                    PacketManager.Instance.SendErrorReport(packet.error_info);
                }
            }
            else if (CommonDataCenter.GetGOLD() == packet.before_value)
            {
                CommonDataCenter.SetGOLD(packet.after_value);
                GameManager_AI.SendMessageStatic(InGameMessage.SHOW_PUTTING_GUIDE);
            }
            else
            {
                PopupManager.ViewPopup1(Localization.Get("POPUP1_61"), null, PopupColorType.Yellow, false);
            }
        }

    }
        

    /// <summary>
    /// Starts the effect only while it is inactive, so repeated messages during the three seconds
    /// do not start overlapping coroutines.
    /// </summary>
    public void OnMsg_ActivateWarpEF()
    {
        if (Warp_ScreenEF.activeSelf == false)
            StartCoroutine(ActivateWarp());
    }

    public void OnMsg_ActivatePipeEF()
    {
        if (Pipe_ScreenEF.activeSelf == false)
            StartCoroutine(ActivePipe());
    }

    /// <summary>
    /// Shows the warp overlay for three seconds; ActivePipe below does the same for 1.8 seconds.
    /// </summary>
    IEnumerator ActivateWarp()
    {
        Warp_ScreenEF.SetActive(true);
        yield return new WaitForSeconds(3f);
        Warp_ScreenEF.SetActive(false);
    }

    IEnumerator ActivePipe()
    {
        Pipe_ScreenEF.SetActive(true);
        yield return new WaitForSeconds(1.8f);
        Pipe_ScreenEF.SetActive(false);
    }

    public void OnBtn_ChangeCam()
    {
        SoundManager.PlayEffectSound(eEffectSound.CHANGE_CAMERA, 0f);
        CameraManager_AI.ChangeReadyToShotCamera(-1);
    }

    /// <summary>
    /// Writes 1 to 4 for the normal, side, wide and top ready-to-shot cameras; any other state
    /// leaves the label unchanged.
    /// </summary>
    public void SetCurrentAngleInfo(eCameraState state)
    {
        switch (state)
        {
            case eCameraState.ReadyToShot_Normal:
                Label_CurrentAngle.text = "1";
                break;
            case eCameraState.ReadyToShot_Side:
                Label_CurrentAngle.text = "2";
                break;
            case eCameraState.ReadyToShot_Wide:
                Label_CurrentAngle.text = "3";
                break;
            case eCameraState.ReadyToShot_Top:
                Label_CurrentAngle.text = "4";
                break;
        }
    }

    /// <summary>
    /// The click sound plays even when the press is ignored. In a tutorial only an info popup
    /// appears and onPopup is not set. In PvP, cancel clears the flag and confirm goes through
    /// BackBtnCallback.
    /// </summary>
    public void OnBtn_Back()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        if (onPopup)
        {
            return;
        }

        if (Tutorial_Manager.Instance.is_tutorial)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue);
        }
        else
        {
            onPopup = true;

            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
                PopupManager.ViewPopup2(Localization.Get("POPUP2_PVP_EXIT"), BackBtnCallback, delegate () { onPopup = false; }, PopupColorType.Blue);
            else
            {
                // 이어하기 팝업 처리
                UIPanel popup = PanelManager.GetPanel("InGame_Popup_ExitGame");
                if (popup != null)
                {
                    InGame_Popup_ExitGame popup_exit_game = popup.GetComponent<InGame_Popup_ExitGame>();
                    if (popup_exit_game != null)
                    {
                        // Callbacks are passed by method name on this GameObject, so
                        // BackBtnCallback and ReplayBtnCallback must keep these exact names.
                        popup_exit_game.setCallBack(gameObject, "BackBtnCallback", "ReplayBtnCallback");
                    }
                }

            }


        }

    }      

    /// <summary>
    /// With fewer finished holes than the total (2 of 3, say) the game is exited and the skip
    /// button hidden; once every hole has ended, only the PvP user shot scene is skipped.
    /// </summary>
    public void OnBtn_SkipScene()
    {
        NSUtils.Log(string.Format("OnBtn_SkipScene : arrMyEndHoleScore({0}) < totalHoleCount({1})", CommonDataCenter.arrMyEndHoleScore.Count, CommonDataCenter.m_TotalHoleCount), eHTMLColor.red, 15);
        if (CommonDataCenter.arrMyEndHoleScore.Count < CommonDataCenter.m_TotalHoleCount)
        {
            GameManager_AI.instance.ExitGame(null);
            PVPSceneSkipBtn.SetActive(false);
        }
        else
        {
            GameManager_AI.SendMessageStatic(InGameMessage.SKIP_PVP_USER_SHOT_SCENE);
        }
    }


    /// <summary>
    /// Asks for confirmation while the game result has not been received yet; otherwise goes to the
    /// room at once.
    /// </summary>
    public void OnBtn_PVPGoToRoom()
    {
        if (CommonDataCenter.m_IsGetResultInGame == false)
        {
            PopupManager.ViewPopup2(Localization.Get("POPUP2_41"), PVPGoToRoom, null, PopupColorType.Yellow, 18);
        }
        else
        {
            PVPGoToRoom();
        }
    }

    /// <summary>
    /// In AI mode a vs game goes to the result screen and any other game exits. In other modes the
    /// room is left through PVPConnector, with confirmation while the result is still missing.
    /// </summary>
    public void OnBtn_PVPGoToMain()
    {
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.AI)
        {
            if (GameManager_AI.instance.isVsMode)
            {
                GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_PVP_GOTORESULT);
            }
            else
            {
                GameManager_AI.instance.ExitGame(null);
            }
        }
        else
        {
            if (CommonDataCenter.m_IsGetResultInGame == false)
            {
                PopupManager.ViewPopup2(Localization.Get("POPUP2_41"), PVPConnector.Instance.SendLeaveRoom, null, PopupColorType.Yellow, 18);
            }
            else
            {
                PVPConnector.Instance.SendLeaveRoom();
            }

        }
    }



    /// <summary>
    /// Any pending tip is hidden first. In manual play a PRESS-type button sends the press message
    /// and leaves the release to OnRelease_Btn_Hit, while other button types fire the shot in one
    /// message; in auto play the shot is handed to AutoGameManager.
    /// </summary>
    public void OnPress_Btn_Hit()
    {
        HideInGameTip();

        if (AutoGameManager.Instance.GetAutoGameType() == eAutoGameType.MANUAL)
        {
            if (ShotGauge.btn_type == ShotBtn_Type.PRESS)
            {
                GameManager_AI.SendMessageStatic(InGameMessage.ON_PRESS_BTN_SHOT);
            }
            else
            {
                GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_SHOT);
            }
        }
        else
        {
            AutoGameManager.Instance.AutoShot();
        }
    }

    /// <summary>
    /// Sends a release only for PRESS-type buttons, matching the press sent by OnPress_Btn_Hit.
    /// </summary>
    public void OnRelease_Btn_Hit()
    {
        if (ShotGauge.btn_type == ShotBtn_Type.PRESS)
        {
            GameManager_AI.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_SHOT);
        }
    }
    public void OnPress_Btn_Auto()
    {
        AutoGameManager.Instance.SwitchAutoGameMode();
    }

    /// <summary>
    /// Flips the slow-motion test flag; the label shows the new value as True or False under
    /// "SlowPutt".
    /// </summary>
    public void OnPress_Btn_SlowPutt()
    {
        GameManager_AI.instance.testSlowMo = !GameManager_AI.instance.testSlowMo;
        SlowPuttLabel.text = "SlowPutt\n" + GameManager_AI.instance.testSlowMo;
    }

    /// <summary>
    /// The map opens only during SHOT_STEP_1 or PUTT_STEP_1.
    /// </summary>
    public void OnBtn_Map()
    {
        if (GameManager_AI.GetCurrentState() != InGameState.SHOT_STEP_1 && GameManager_AI.GetCurrentState() != InGameState.PUTT_STEP_1)
            return;
        GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_MAP);
    }

    /// <summary>
    /// Plays the click sound even when the state check rejects the press; a NO_SKILL mission shows
    /// its popup.
    /// </summary>
    public void OnBtn_SkillHit()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        if (GameManager_AI.GetCurrentState() != InGameState.SHOT_STEP_1 && GameManager_AI.GetCurrentState() != InGameState.PUTT_STEP_1)
            return;

        if (StageModeProcessor.IsMissionCode(eStageMissionCode.NO_SKILL))
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP_NO_SKILL_MISSION"), null, PopupColorType.Yellow, 18);
            return;
        }
    }

    #region Shot Rotate Ctrl

        public void OnPress_Btn_RotateRight()
        {
            GameManager_AI.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_RIGHT);
        }

        public void OnRelease_Btn_RotateRight()
        {
            GameManager_AI.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_RIGHT);
        }
    #endregion

    #region UseItem & Skill
        public void OnBtn_RandomItemBox()
        {
            SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

            if (GameManager_AI.GetCurrentState() != InGameState.SHOT_STEP_1 && GameManager_AI.GetCurrentState() != InGameState.PUTT_STEP_1)
                return;
        }

    #endregion

    /// <summary>
    /// The gauge is deactivated before ON_BTN_SHOT_CANCEL is sent.
    /// </summary>
    public void OnBtn_ShotCancel()
    {
        ShotGauge.Deactivate();
        GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_SHOT_CANCEL);
    }

    /// <summary>
    /// Flips a static flag on PVPUserLabel, so the change is shared by everything reading it.
    /// </summary>
    public void OnBtn_PositionEnable()
    {
        PVPUserLabel.enable = !PVPUserLabel.enable;
    }

    private bool is_show_grid = true;
    /// <summary>
    /// Works only when the ball lies on the green; is_show_grid starts true, so the first press
    /// hides the grid.
    /// </summary>
    public void OnBtn_PuttingGrid()
    {
        if (Ball_AI.GetGroundTagEnum_Static() != eShotResultType.GREEN)
        {
            return;
        }

        is_show_grid = !is_show_grid;
        GameManager_AI.instance.PuttingGrid.gameObject.SetActive(is_show_grid);
    }

    public void OnBtn_PuttingGuide()
    {
        // Costs 500 gold; the third argument tells the popup whether the player can currently
        // afford it, and confirming runs ShowPuttingGuideCallback.
        PopupManager.ViewPopupUseGold(Localization.Get("POPUP1Ex_22"), 500, (CommonDataCenter.GetGOLD() >= 500), ShowPuttingGuideCallback);
    }

    /// <summary>
    /// Chooses the request from the current top-view flag; this method does not change the flag
    /// itself.
    /// </summary>
    public void OnBtn_TopViewPutt()
    {

        if (GameManager_AI.m_topview_Putt)
        {
            GameManager_AI.SendMessageStatic(InGameMessage.ON_CLICK_BTN_PUTT_NORMAL_VIEW);
            HidePVPUserLabel();
        }
        else
        {
            GameManager_AI.SendMessageStatic(InGameMessage.ON_CLICK_BTN_PUTT_TOP_VIEW);
            SetPVPUserLabel();
        }
    }


    public void OnBtn_PVPShotSkip()
    {
        GameManager_AI.SendMessageStatic(InGameMessage.SKIP_PVP_SHOT);
    }


#region PVP_Messages

    /// <summary>
    /// Destroys any previous copy immediately, clones the template under the template's own parent,
    /// places it at local (-300, -550, 0) with unit scale, then initialises and shows it. The
    /// template itself is left as it is.
    /// </summary>
    public void OnMsg_PlayPVPIntro_UserInfo(int idx, bool isIntro = true, bool isHoleEnd = false, int shot_count = 0, float playing_time = 0)
    {
        if (pvpIntro_UserInfo_instance != null)
        {
            DestroyImmediate(pvpIntro_UserInfo_instance.gameObject);
        }
        pvpIntro_UserInfo_instance = (GameObject.Instantiate(pvpIntro_UserInfo.gameObject, Vector3.zero, pvpIntro_UserInfo.transform.localRotation) as GameObject).GetComponent<PVPIntro_UserInfo>();
        // Local position and scale are set after reparenting, so they are measured in the parent's
        // space.
        pvpIntro_UserInfo_instance.transform.parent = pvpIntro_UserInfo.transform.parent;

        pvpIntro_UserInfo_instance.transform.localPosition = new Vector3(-300, -550, 0);
        pvpIntro_UserInfo_instance.transform.localScale = new Vector3(1, 1, 1);

        pvpIntro_UserInfo_instance.Init(idx, isIntro, isHoleEnd, shot_count, playing_time);
        pvpIntro_UserInfo_instance.gameObject.SetActive(true);
    }


    /// <summary>
    /// Turns off the shot predictor and most of the HUD, leaving only the minimap, switched to its
    /// PvP shot-scene view.
    /// </summary>
    public void OnMsg_PVPShotScene(bool isAllReplay = false)
    {
        GameManager_AI.instance.ShotPredictor.Deactivate(false);
        SkipMsg.gameObject.SetActive(false);

        // 뒤로가기, 스코어보드, 미니스코어, 미니맵 
        Btn_Back.gameObject.SetActive(false);
        HoleResult.gameObject.SetActive(false);
        Score.gameObject.SetActive(false);
        Menu.gameObject.SetActive(false);

        MiniMap.gameObject.SetActive(true);
        MiniMap.miniMap.SetPVPShotScene();
    }
    public void OnMsg_PVPProgress()
    {

        Menu.gameObject.SetActive(false);
        MiniMap.gameObject.SetActive(false);
        Score.gameObject.SetActive(false);
    }

    public void SetBtn_PVPShotScene()
    {
    }

    /// <summary>
    /// The main-menu button is shown at every podium; the room button only in SOCIAL battles.
    /// </summary>
    public void OnMsg_PVPPodium()
    {
        MiniMap.gameObject.SetActive(false);
        Score.gameObject.SetActive(false);
        Menu.gameObject.SetActive(false);

        PVPSceneSkipBtn.SetActive(false);
        HoleResult.gameObject.SetActive(false);

        GoToMainBtn.SetActive(true);
        if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
        {
            GoToRoomBtn.SetActive(true);
        }
    }

    private void PVPGoToRoom()
    {
        GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_PVP_GOTOROOM);
    }

    public void PVPGoToMain()
    {
        GameManager_AI.instance.ExitGame(null);
    }

    //Podium 이전 리플레이시 유저이름 가리기
    public void PodiumLabel_SetActive(bool active)
    {
        // Only the label objects are toggled; PodiumLabelText and PodiumLabelLine are not changed
        // here.
        for (int i = 0; i < PodiumLabelObject.Length; i++)
            PodiumLabelObject[i].gameObject.SetActive(active);
    }

#endregion

    #endregion

    #endregion
}
