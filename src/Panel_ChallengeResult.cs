/*
 * Plays a timed reveal of a challenge stage's result: stage state, mission outcome, betting effect
 * and level-up, then the button group. SetData stores the shot-result and end-game packets and
 * must come before InitPopup. InitPopup reads the shot packet, fills the labels and enters
 * STAGE_RESULT. Each Update adds the frame time to deltaTime and calls the current state's handler
 * from a delegate table; each handler advances once deltaTime passes its threshold. The buttons
 * then replay or close, or in bot-data editing send the end-stage packet with or without saved bot
 * data.
 */
using Shared;
using System;
using UnityEngine;

public class Panel_ChallengeResult : MonoBehaviour
{
    public UISprite sprite_StageState;
    public GameObject stageState_Clear;
    public GameObject stageState_Failed;
    public Slot_ChallengeTitle Slot_Title;
    public Slot_ChallengeMission Slot_Mission;
    public GameObject MissionClear_EF;
    public UISprite Sprite_MissionFail;
    public UILabel Text_BettingBonus;
    public GameObject BettingResult;
    public GameObject BettingSuccess_EF;
    public GameObject BettingFail_EF;
    public GameObject BettingLoop_EF;
    public InGameUI_ResultLevelProduction resultLevel;
    public TweenRotation tremorTween;

    public UILabel Text_PlayTime;
    public Slot_ChallengeResult Slot_Result;
    public GameObject Button_Group;
    /// <summary>
    /// Blocks repeated replay clicks; OnEnable clears it so each showing of the panel allows one
    /// replay.
    /// </summary>
    bool is_replay_pressed = false;

    private GARVEDEX.SC_StageModeShotResult _packet;
    private GARVEDEX.SC_EndGame _end_game_packet;
    public SavePlayDataBox savePlayDataBox;
    public UILabel Text_Restart;

    private readonly string key_replay_btn = "SCOREBOARD_BUTTON_AGAIN";
    float deltaTime = 0;
    private delegate void ChallengeResultProcessFunc();
    /// <summary>
    /// Static, so one table is shared by all instances; each Awake overwrites its entries with
    /// delegates bound to that instance, indexed by the state enum's value.
    /// </summary>
    static ChallengeResultProcessFunc[] m_ChallengeResultProcessFunc = new ChallengeResultProcessFunc[(int)eStateChallengeResult.MAX];

    bool changeState = false;
    eStateChallengeResult _ChallengeResultState = eStateChallengeResult.NONE;

    void OnEnable()
    {
        is_replay_pressed = false;
    }
    /// <summary>
    /// In bot-data editing mode this also opens the save box for the current game's step.
    /// </summary>
    public void SetData(GARVEDEX.SC_StageModeShotResult packet, GARVEDEX.SC_EndGame end_game_packet)
    {
        _packet = packet;
        _end_game_packet = end_game_packet;

        if(CommonDataCenter.isEditingBotData)
        {
            savePlayDataBox.SetStepIndex((int)CommonDataCenter.Provider.CurrentGameID());
            savePlayDataBox.gameObject.SetActive(true);
        }
    }

    private void SetProcessState(eStateChallengeResult _state)
    {
        _ChallengeResultState = _state;
    }

    void Awake()
    {
        m_ChallengeResultProcessFunc[(int)eStateChallengeResult.NONE] = AniNone;
        m_ChallengeResultProcessFunc[(int)eStateChallengeResult.STAGE_RESULT] = AniStageResult;
        m_ChallengeResultProcessFunc[(int)eStateChallengeResult.MISSION_RESULT] = AniMissionResult;
        m_ChallengeResultProcessFunc[(int)eStateChallengeResult.BETTING_RESULT] = AniBettingResult;
        m_ChallengeResultProcessFunc[(int)eStateChallengeResult.LEVEL_UP] = AniLevelUp;
        m_ChallengeResultProcessFunc[(int)eStateChallengeResult.END] = AniEnd;
    }

    void Update()
    {
        deltaTime += Time.deltaTime;
        // deltaTime keeps growing in every state, NONE included, and is reset only by InitPopup.
        m_ChallengeResultProcessFunc[(int)_ChallengeResultState]();
    }

    void AniNone()
    {
    }

    void AniStageResult()
    {
        // Stays in this state without switching until a packet is present.
        if (_packet == null)
        {
            return;
        }
        savePlayDataBox.gameObject.SetActive(CommonDataCenter.isEditingBotData);

        if (_packet.mission_complete)
        {
            stageState_Clear.SetActive(true);
            stageState_Failed.SetActive(false);
        }
        else
        { 
            stageState_Failed.SetActive(true);
            stageState_Clear.SetActive(false);
        }

        // Thresholds are cumulative from InitPopup: this state advances after 0.5 s and the next
        // after 0.8 s, so the mission reveal lasts about 0.3 s.
        if (deltaTime > 0.5f)
        {
            SetProcessState(eStateChallengeResult.MISSION_RESULT);
        }

    }

    void AniMissionResult()
    {
        if (_packet.mission_complete)
        {
            MissionClear_EF.SetActive(true);
            Sprite_MissionFail.gameObject.SetActive(false);
            // Handlers run every frame, so the tremor is started only while the tween is not
            // already enabled.
            if (!tremorTween.enabled) { TremorProduction(); }
        }
        else
        {
            MissionClear_EF.SetActive(false);
            Sprite_MissionFail.gameObject.SetActive(true);
        }

        if (deltaTime > 0.8f)
        {
            SetProcessState(eStateChallengeResult.BETTING_RESULT);
        }

    }

    void AniBettingResult()
    {
        if (_packet.mission_complete)
        {
            BettingSuccess_EF.SetActive(true);
            BettingFail_EF.SetActive(false);
        }
        else
        { 
            BettingSuccess_EF.SetActive(false);
            BettingFail_EF.SetActive(true);
        }
        BettingLoop_EF.SetActive(true);

        if (deltaTime > 1.1f)
        {
            SetProcessState(eStateChallengeResult.LEVEL_UP);
        }
    }

    void AniLevelUp()
    {
        // Called on every frame of this state, from about 1.1 s until deltaTime passes 1.5 s.
        resultLevel.ProductionStart();
        if (deltaTime > 1.5f)
        {
            SetProcessState(eStateChallengeResult.END);
        }
    }

    void AniEnd()
    {
        // Buttons appear when the level animation reports its end or, as a fallback, after 3 s;
        // returning to NONE stops further handler work.
        if (resultLevel.isEndAnimation())
        {
            Button_Group.SetActive(true);
            SetProcessState(eStateChallengeResult.NONE);
        }
        if (deltaTime > 3.0f)
        {
            Button_Group.SetActive(true);
            SetProcessState(eStateChallengeResult.NONE);
        }
    }

    #region public
    [ContextMenu("InitPopup")]
    public void InitPopup() {
        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.STAGE) { return; }
        if (!CommonDataCenter.m_GlobalStageModeData.isChallengeMode) { return; }
        // Clears the effects left from a previous showing before the new result is drawn.
        ResetEffect();

        int stageIndex = CommonDataCenter.m_GlobalStageModeData.game_idx;

        Slot_Title.SetTitle(stageIndex);
        Slot_Mission.SetMission(stageIndex);

        deltaTime = 0;
        resultLevel.SetData(CommonDataCenter.m_userInfo.gameNick, _packet.bonus_exp);
        SetMission();

        if (_end_game_packet != null)
        {
            int TickReduce = 1;
            // Integer ratio of the real to the basic essential reward count, kept at 1 when either
            // count is zero: 30 / 10 gives 3 and shows "X 3", while 15 / 10 gives 1 and hides the
            // bonus.
            if (_end_game_packet.realEssenMissionReward.count != 0 && _end_game_packet.basicEssenMissionReward.count != 0)
            {
                TickReduce = _end_game_packet.realEssenMissionReward.count / _end_game_packet.basicEssenMissionReward.count;
            }

            if (TickReduce > 1)
            {
                BettingResult.SetActive(true);
                Text_BettingBonus.text = string.Format("X {0}", TickReduce);
            }
            else
            {
                BettingResult.SetActive(false);
            }

            SetChallengeResult();
        }

        Button_Group.SetActive(false);
        // 로딩중에 움직임 때문에 무조건 비활성화.
        GameManager.instance.ShotPredictor.Deactivate(false);

        int MaxPlayCount = CommonDataCenter.m_ChallengeInfo.maxPlayCount;
        int RemainPlayCount = CommonDataCenter.m_ChallengeInfo.remainPlayCount;

        // NGUI colour tags tint the remaining count, so the text reads as the localized label
        // followed by, for example, (2 / 5).
        Text_Restart.text = string.Format(Localization.Get(key_replay_btn) + " ([FFF000]{0}[-] / {1})"
            , RemainPlayCount
            , MaxPlayCount);

        // Starts the reveal sequence that Update drives from here on.
        SetProcessState(eStateChallengeResult.STAGE_RESULT);
    }

    void ResetEffect()
    {
        MissionClear_EF.SetActive(false);
        Sprite_MissionFail.gameObject.SetActive(false);
        stageState_Failed.SetActive(false);
        stageState_Clear.SetActive(false);
        BettingSuccess_EF.SetActive(false);
        BettingFail_EF.SetActive(false);
        BettingLoop_EF.SetActive(false);
}

    private void SetMission() {
        if (_packet.mission_complete) {
            sprite_StageState.spriteName = "ob_21";
        } else {
            sprite_StageState.spriteName = "ob_21_g";
        }
    }

    private void SetChallengeResult() {
        if (_end_game_packet == null) { return; }
        TimeSpan playTime;
        // With a time-limit mission the play time is the used part of the limit; otherwise the
        // end-game packet's total ticks are used. Ticks are 100 ns units, so 754,000,000 ticks is
        // 75.4 s and prints 00 : 01 : 15. The Hours component drops whole days.
        if (MissionDataCenter.isExistMission(eStageMissionCode.TIME_LIMIT)) {
            long tick = MissionDataCenter.GetLimitTick() - MissionDataCenter.GetRemainTick();
            playTime = new TimeSpan(tick);
        } else {
            playTime = new TimeSpan(_end_game_packet.totalTicks);
        }
        Text_PlayTime.text = string.Format("[FFF000]{0:D2} : {1:D2} : {2:D2}[-]", playTime.Hours, playTime.Minutes, playTime.Seconds);
        Slot_Result.SetChallengeResult(_packet);
    }

    public void TremorProduction()
    {
        tremorTween.ResetToBeginning();
        tremorTween.enabled = true;
        tremorTween.PlayForward();
    }

    public void OnClick_Replay()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);

        // The flag is set before the restart callback and the panel is hidden afterwards, so a
        // second click during loading does nothing.
        if (!is_replay_pressed)
        {
            LoadingPanelManager.ShowTransparent("InGame_Popup_ExitGame");

            //로딩을 하고 있는 중으로 체크
            GameManager.on_replay_loading_panel = true;

            is_replay_pressed = true;
            InGameUIGlobal.instance.ReStartBtnCallback();

            resultLevel.CalcExp();

            this.gameObject.SetActive(false);
        }
    }

    public void OnBtn_Close() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);
        Hide();
    }

    public void Show() {
        this.gameObject.SetActive(true);
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }
    #endregion
    public void OnBtn_SaveBotData()
    {
        var botSaveInfos = savePlayDataBox.SaveBotInfoList;
        // Nothing happens while the save box has no list; otherwise the box closes and, in editing
        // mode, the end-stage packet goes out with the collected bot data.
        if (botSaveInfos != null)
        {
            savePlayDataBox.gameObject.SetActive(false);

            // 추가되는 봇 저장 데이터를 확인합니다.
            if (CommonDataCenter.isEditingBotData)
                GameManager.instance.SendPK_CS_END_STAGE_GAME(_packet, botSaveInfos);
        }
    }

    public void OnBtn_CancelSavingBotData()
    {
        // Closes the box and, in editing mode, sends the end-stage packet without bot data.
        savePlayDataBox.gameObject.SetActive(false);

        if (CommonDataCenter.isEditingBotData)
            GameManager.instance.SendPK_CS_END_STAGE_GAME(_packet);
    }
}
