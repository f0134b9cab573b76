/*
 * Builds the lookup tables that tie each InGameState to its enter, update and exit handlers, and
 * each InGameMessage to its handler, then adds helpers used during play: club repositioning, a
 * one-time table of correction values, rotate-button handling, forced jumps to the final shot or
 * putt step, and reaction to skill events. SetStateFunc must run before any state or message
 * handler can be found in these tables. Activate_Skill consumes a list of event records, turns
 * each into a typed event object and hands it to a character-specific Activate_ method. Most of
 * those methods change shared game data, then show a story bubble.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    #region OnEnterFuncs
    /// <summary>
    /// Fills the three per-state handler tables and the message handler array. The state tables are
    /// keyed by InGameState and the message array by the integer value of InGameMessage, so a
    /// handler is found only if it was registered here.
    /// </summary>
    private void SetStateFunc()
    {
        // The state tables are emptied before refilling so a second call rebuilds them instead of
        // adding the same state keys again on top of the old entries.
        m_OnEnterFunc.Clear();
        m_OnUpdateFunc.Clear();
        m_OnExitFunc.Clear();

        // Each of the 34 states listed gets exactly one enter, one update and one exit handler, in
        // matching order across the three blocks. A new InGameState needs a line added in all
        // three blocks to get handlers.
        m_OnEnterFunc.Add(InGameState.INIT, OnEnter_INIT);
        m_OnEnterFunc.Add(InGameState.RESOURCE_LOADING, OnEnter_RESOURCE_LOADING);
        m_OnEnterFunc.Add(InGameState.GAME_SETTING, OnEnter_GAME_SETTING);
        m_OnEnterFunc.Add(InGameState.INTRO, OnEnter_INTRO);
        m_OnEnterFunc.Add(InGameState.INTRO_PVP, OnEnter_INTRO_PVP);
        m_OnEnterFunc.Add(InGameState.PVP_ORDER_DRAW, OnEnter_PVP_ORDER_DRAW);
        m_OnEnterFunc.Add(InGameState.INTRO_CHARACTER_ENTER, OnEnter_INTRO_CHARACTER_ENTER);
        m_OnEnterFunc.Add(InGameState.READY_TO_SHOT, OnEnter_READY_TO_SHOT);
        m_OnEnterFunc.Add(InGameState.SHOT_STEP_1, OnEnter_SHOT_STEP_1);
        m_OnEnterFunc.Add(InGameState.SHOT_STEP_2, OnEnter_SHOT_STEP_2);
        m_OnEnterFunc.Add(InGameState.SHOT_STEP_3, OnEnter_SHOT_STEP_3);
        m_OnEnterFunc.Add(InGameState.BEFORE_FLYING, OnEnter_BEFORE_FLYING);
        m_OnEnterFunc.Add(InGameState.FLYING, OnEnter_FLYING);
        m_OnEnterFunc.Add(InGameState.NICE_SHOT_FLYING, OnEnter_NICE_SHOT_FLYING);
        m_OnEnterFunc.Add(InGameState.FLYING_END, OnEnter_FLYING_END);
        m_OnEnterFunc.Add(InGameState.READY_TO_PUTT, OnEnter_READY_TO_PUTT);
        m_OnEnterFunc.Add(InGameState.PUTT_STEP_1, OnEnter_PUTT_STEP_1);
        m_OnEnterFunc.Add(InGameState.PUTT_STEP_2, OnEnter_PUTT_STEP_2);
        m_OnEnterFunc.Add(InGameState.PUTT_STEP_3, OnEnter_PUTT_STEP_3);
        m_OnEnterFunc.Add(InGameState.BEFORE_PUTT_ROLLING, OnEnter_BEFORE_PUTT_ROLLING);
        m_OnEnterFunc.Add(InGameState.PUTT_ROLLING, OnEnter_PUTT_ROLLING);
        m_OnEnterFunc.Add(InGameState.PUTT_ROLLING_END, OnEnter_PUTT_ROLLING_END);
        m_OnEnterFunc.Add(InGameState.SHOT_RESULT, OnEnter_SHOT_RESULT);
        m_OnEnterFunc.Add(InGameState.HOLE_RESULT, OnEnter_HOLE_RESULT);
        m_OnEnterFunc.Add(InGameState.SCOREBOARD, OnEnter_SCOREBOARD);
        m_OnEnterFunc.Add(InGameState.SCOREBOARD_RESULT, OnEnter_SCOREBOARD_RESULT);
        m_OnEnterFunc.Add(InGameState.RETIRE, OnEnter_RETIRE);
        // The NICE_SHOT and NICE_SHOT_STOP states map to methods spelled NICESHOT without the
        // underscore, which matters when searching for their handlers.
        m_OnEnterFunc.Add(InGameState.NICE_SHOT, OnEnter_NICESHOT);
        m_OnEnterFunc.Add(InGameState.NICE_SHOT_STOP, OnEnter_NICESHOT_STOP);
        m_OnEnterFunc.Add(InGameState.PERFECT_SHOT, OnEnter_PERFECT_SHOT);
        m_OnEnterFunc.Add(InGameState.GOOD_SHOT, OnEnter_GOOD_SHOT);
        m_OnEnterFunc.Add(InGameState.PVP_USER_SHOT_SCENE, OnEnter_PVP_USER_SHOT_SCENE);
        m_OnEnterFunc.Add(InGameState.PVP_USER_TOTAL_SHOT_SCENE, OnEnter_PVP_USER_TOTAL_SHOT_SCENE);
        m_OnEnterFunc.Add(InGameState.PVP_PODIUM, OnEnter_PVP_PODIUM);

        #region OnUpdateFuncs
        // Update handlers use the same 34 keys as the enter table above, so every state that can
        // be entered also has a per-frame handler.
        m_OnUpdateFunc.Add(InGameState.INIT, OnUpdate_INIT);
        m_OnUpdateFunc.Add(InGameState.RESOURCE_LOADING, OnUpdate_RESOURCE_LOADING);
        m_OnUpdateFunc.Add(InGameState.GAME_SETTING, OnUpdate_GAME_SETTING);
        m_OnUpdateFunc.Add(InGameState.INTRO, OnUpdate_INTRO);
        m_OnUpdateFunc.Add(InGameState.INTRO_PVP, OnUpdate_INTRO_PVP);
        m_OnUpdateFunc.Add(InGameState.PVP_ORDER_DRAW, OnUpdate_PVP_ORDER_DRAW);
        m_OnUpdateFunc.Add(InGameState.INTRO_CHARACTER_ENTER, OnUpdate_INTRO_CHARACTER_ENTER);
        m_OnUpdateFunc.Add(InGameState.READY_TO_SHOT, OnUpdate_READY_TO_SHOT);
        m_OnUpdateFunc.Add(InGameState.SHOT_STEP_1, OnUpdate_SHOT_STEP_1);
        m_OnUpdateFunc.Add(InGameState.SHOT_STEP_2, OnUpdate_SHOT_STEP_2);
        m_OnUpdateFunc.Add(InGameState.SHOT_STEP_3, OnUpdate_SHOT_STEP_3);
        m_OnUpdateFunc.Add(InGameState.BEFORE_FLYING, OnUpdate_BEFORE_FLYING);
        m_OnUpdateFunc.Add(InGameState.FLYING, OnUpdate_FLYING);
        m_OnUpdateFunc.Add(InGameState.NICE_SHOT_FLYING, OnUpdate_NICE_SHOT_FLYING);
        m_OnUpdateFunc.Add(InGameState.FLYING_END, OnUpdate_FLYING_END);
        m_OnUpdateFunc.Add(InGameState.READY_TO_PUTT, OnUpdate_READY_TO_PUTT);
        m_OnUpdateFunc.Add(InGameState.PUTT_STEP_1, OnUpdate_PUTT_STEP_1);
        m_OnUpdateFunc.Add(InGameState.PUTT_STEP_2, OnUpdate_PUTT_STEP_2);
        m_OnUpdateFunc.Add(InGameState.PUTT_STEP_3, OnUpdate_PUTT_STEP_3);
        m_OnUpdateFunc.Add(InGameState.BEFORE_PUTT_ROLLING, OnUpdate_BEFORE_PUTT_ROLLING);
        m_OnUpdateFunc.Add(InGameState.PUTT_ROLLING, OnUpdate_PUTT_ROLLING);
        m_OnUpdateFunc.Add(InGameState.PUTT_ROLLING_END, OnUpdate_PUTT_ROLLING_END);
        m_OnUpdateFunc.Add(InGameState.SHOT_RESULT, OnUpdate_SHOT_RESULT);
        m_OnUpdateFunc.Add(InGameState.HOLE_RESULT, OnUpdate_HOLE_RESULT);
        m_OnUpdateFunc.Add(InGameState.SCOREBOARD, OnUpdate_SCOREBOARD);
        m_OnUpdateFunc.Add(InGameState.SCOREBOARD_RESULT, OnUpdate_SCOREBOARD_RESULT);
        m_OnUpdateFunc.Add(InGameState.RETIRE, OnUpdate_RETIRE);
        m_OnUpdateFunc.Add(InGameState.NICE_SHOT, OnUpdate_NICESHOT);
        m_OnUpdateFunc.Add(InGameState.NICE_SHOT_STOP, OnUpdate_NICESHOT_STOP);
        m_OnUpdateFunc.Add(InGameState.PERFECT_SHOT, OnUpdate_PERFECT_SHOT);
        m_OnUpdateFunc.Add(InGameState.GOOD_SHOT, OnUpdate_GOOD_SHOT);
        m_OnUpdateFunc.Add(InGameState.PVP_USER_SHOT_SCENE, OnUpdate_PVP_USER_SHOT_SCENE);
        m_OnUpdateFunc.Add(InGameState.PVP_USER_TOTAL_SHOT_SCENE, OnUpdate_PVP_USER_TOTAL_SHOT_SCENE);
        m_OnUpdateFunc.Add(InGameState.PVP_PODIUM, OnUpdate_PVP_PODIUM);
        #endregion

        #region OnExitFuncs
        // Exit handlers close out the same 34 states, completing the enter, update and exit triple
        // for each.
        m_OnExitFunc.Add(InGameState.INIT, OnExit_INIT);
        m_OnExitFunc.Add(InGameState.RESOURCE_LOADING, OnExit_RESOURCE_LOADING);
        m_OnExitFunc.Add(InGameState.GAME_SETTING, OnExit_GAME_SETTING);
        m_OnExitFunc.Add(InGameState.INTRO, OnExit_INTRO);
        m_OnExitFunc.Add(InGameState.INTRO_PVP, OnExit_INTRO_PVP);
        m_OnExitFunc.Add(InGameState.PVP_ORDER_DRAW, OnExit_PVP_ORDER_DRAW);
        m_OnExitFunc.Add(InGameState.INTRO_CHARACTER_ENTER, OnExit_INTRO_CHARACTER_ENTER);
        m_OnExitFunc.Add(InGameState.READY_TO_SHOT, OnExit_READY_TO_SHOT);
        m_OnExitFunc.Add(InGameState.SHOT_STEP_1, OnExit_SHOT_STEP_1);
        m_OnExitFunc.Add(InGameState.SHOT_STEP_2, OnExit_SHOT_STEP_2);
        m_OnExitFunc.Add(InGameState.SHOT_STEP_3, OnExit_SHOT_STEP_3);
        m_OnExitFunc.Add(InGameState.BEFORE_FLYING, OnExit_BEFORE_FLYING);
        m_OnExitFunc.Add(InGameState.FLYING, OnExit_FLYING);
        m_OnExitFunc.Add(InGameState.NICE_SHOT_FLYING, OnExit_NICE_SHOT_FLYING);
        m_OnExitFunc.Add(InGameState.FLYING_END, OnExit_FLYING_END);
        m_OnExitFunc.Add(InGameState.READY_TO_PUTT, OnExit_READY_TO_PUTT);
        m_OnExitFunc.Add(InGameState.PUTT_STEP_1, OnExit_PUTT_STEP_1);
        m_OnExitFunc.Add(InGameState.PUTT_STEP_2, OnExit_PUTT_STEP_2);
        m_OnExitFunc.Add(InGameState.PUTT_STEP_3, OnExit_PUTT_STEP_3);
        m_OnExitFunc.Add(InGameState.BEFORE_PUTT_ROLLING, OnExit_BEFORE_PUTT_ROLLING);
        m_OnExitFunc.Add(InGameState.PUTT_ROLLING, OnExit_PUTT_ROLLING);
        m_OnExitFunc.Add(InGameState.PUTT_ROLLING_END, OnExit_PUTT_ROLLING_END);
        m_OnExitFunc.Add(InGameState.SHOT_RESULT, OnExit_SHOT_RESULT);
        m_OnExitFunc.Add(InGameState.HOLE_RESULT, OnExit_HOLE_RESULT);
        m_OnExitFunc.Add(InGameState.SCOREBOARD, OnExit_SCOREBOARD);
        m_OnExitFunc.Add(InGameState.SCOREBOARD_RESULT, OnExit_SCOREBOARD_RESULT);
        m_OnExitFunc.Add(InGameState.RETIRE, OnExit_RETIRE);
        m_OnExitFunc.Add(InGameState.NICE_SHOT, OnExit_NICESHOT);
        m_OnExitFunc.Add(InGameState.NICE_SHOT_STOP, OnExit_NICESHOT_STOP);
        m_OnExitFunc.Add(InGameState.PERFECT_SHOT, OnExit_PERFECT_SHOT);
        m_OnExitFunc.Add(InGameState.GOOD_SHOT, OnExit_GOOD_SHOT);
        m_OnExitFunc.Add(InGameState.PVP_USER_SHOT_SCENE, OnExit_PVP_USER_SHOT_SCENE);
        m_OnExitFunc.Add(InGameState.PVP_USER_TOTAL_SHOT_SCENE, OnExit_PVP_USER_TOTAL_SHOT_SCENE);
        m_OnExitFunc.Add(InGameState.PVP_PODIUM, OnExit_PVP_PODIUM);
        #endregion

        #region InGameMsgFuncs
        // Message handlers are assigned by array index, not added, so each assignment replaces
        // whatever delegate the slot held and this block needs no clearing step. Any message value
        // not assigned here keeps its earlier slot contents.
        m_InGameMsgFunc[(int)InGameMessage.ON_PRESS_BTN_ROTATE_LEFT] =
            new InGameMsgFunc(MsgFunc_ON_PRESS_BTN_ROTATE_LEFT);

        m_InGameMsgFunc[(int)InGameMessage.ON_RELEASE_BTN_ROTATE_LEFT] =
            new InGameMsgFunc(MsgFunc_ON_RELEASE_BTN_ROTATE_LEFT);

        m_InGameMsgFunc[(int)InGameMessage.ON_PRESS_BTN_ROTATE_RIGHT] =
            new InGameMsgFunc(MsgFunc_ON_PRESS_BTN_ROTATE_RIGHT);

        m_InGameMsgFunc[(int)InGameMessage.ON_RELEASE_BTN_ROTATE_RIGHT] =
            new InGameMsgFunc(MsgFunc_ON_RELEASE_BTN_ROTATE_RIGHT);

        m_InGameMsgFunc[(int)InGameMessage.ON_CLICK_BTN_PUTT_NORMAL_VIEW] =
            new InGameMsgFunc(MsgFunc_ON_CLICK_BTN_PUTT_NORMAL_VIEW);

        m_InGameMsgFunc[(int)InGameMessage.ON_CLICK_BTN_PUTT_TOP_VIEW] =
            new InGameMsgFunc(MsgFunc_ON_CLICK_BTN_PUTT_TOP_VIEW);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_MAP] =
            new InGameMsgFunc(MsgFunc_ON_BTN_MAP);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_MAP_ZOOM] =
            new InGameMsgFunc(MsgFunc_ON_BTN_MAP_ZOOM);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_MAP_REDUCTION] =
            new InGameMsgFunc(MsgFunc_ON_BTN_MAP_REDUCTION);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_ROTATE_TOOL] =
            new InGameMsgFunc(MsgFunc_ON_BTN_ROTATE_TOOL);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_SHOT] =
            new InGameMsgFunc(MsgFunc_ON_BTN_SHOT);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_SHOT_CANCEL] =
            new InGameMsgFunc(MsgFunc_ON_BTN_SHOT_CANCEL);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_BACK] =
            new InGameMsgFunc(MsgFunc_ON_BTN_BACK);

        m_InGameMsgFunc[(int)InGameMessage.ON_REFRESH_SHOT_STATE] =
            new InGameMsgFunc(MsgFunc_ON_REFRESH_SHOT_STATE);

        m_InGameMsgFunc[(int)InGameMessage.ON_ITEM_OR_SKILL_USED] =
            new InGameMsgFunc(MsgFunc_ON_ITEM_OR_SKILL_USED);

        m_InGameMsgFunc[(int)InGameMessage.ON_CLICK_BTN_PUTT_TOP_VIEW] =
            new InGameMsgFunc(MsgFunc_ON_CLICK_BTN_PUTT_TOP_VIEW);

        m_InGameMsgFunc[(int)InGameMessage.ON_CLICK_BTN_PUTT_NORMAL_VIEW] =
            new InGameMsgFunc(MsgFunc_ON_CLICK_BTN_PUTT_NORMAL_VIEW);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_REPLAY_GAME] =
            new InGameMsgFunc(MsgFunc_ON_BTN_REPLAY_GAME);

        m_InGameMsgFunc[(int)InGameMessage.ON_CHANGE_CLUB] =
            new InGameMsgFunc(MsgFunc_ON_CHANGE_CLUB);

        m_InGameMsgFunc[(int)InGameMessage.DELETE_BLACKHOLE_EFFECT] =
            new InGameMsgFunc(MsgFunc_DELETE_BLACKHOLE_EFFECT);

        m_InGameMsgFunc[(int)InGameMessage.DELETE_BACKSPIN_EFFECT] =
            new InGameMsgFunc(MsgFunc_DELETE_BACKSPIN_EFFECT);

        // The two cheat messages get their handlers here with no condition, so they are wired in
        // every build that runs this method.
        m_InGameMsgFunc[(int)InGameMessage.ON_CHEAT_SET_BALL_POSITION] =
            new InGameMsgFunc(MsgFunc_ON_CHEAT_SET_BALL_POSITION);

        m_InGameMsgFunc[(int)InGameMessage.ON_CHEAT_SET_BALL_SHOT] =
            new InGameMsgFunc(MsgFunc_ON_CHEAT_SET_BALL_SHOT);

        m_InGameMsgFunc[(int)InGameMessage.STAGE_REPLAY_SHOT_SETTING] =
            new InGameMsgFunc(MsgFunc_STAGE_REPLAY_SHOT_SETTING);

        m_InGameMsgFunc[(int)InGameMessage.SKIP_PVP_USER_SHOT_SCENE] =
            new InGameMsgFunc(MsgFunc_SKIP_PVP_USER_SHOT_SCENE);

        m_InGameMsgFunc[(int)InGameMessage.SKIP_PVP_SHOT] =
            new InGameMsgFunc(MsgFunc_SKIP_PVP_SHOT);

        m_InGameMsgFunc[(int)InGameMessage.PVP_PODIUM] =
            new InGameMsgFunc(MsgFunc_PVP_PODIUM);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_PVP_GOTOROOM] =
            new InGameMsgFunc(MsgFunc_ON_BTN_PVP_GOTOROOM);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_PVP_GOTOMAIN] =
            new InGameMsgFunc(MsgFunc_ON_BTN_PVP_GOTOMAIN);

        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_PVP_GOTORESULT] =
            new InGameMsgFunc(MsgFunc_ON_BTN_PVP_GOTORESULT);

        m_InGameMsgFunc[(int)InGameMessage.SHOW_PUTTING_GUIDE] =
            new InGameMsgFunc(MsgFunc_SHOW_PUTTING_GUIDE);

        m_InGameMsgFunc[(int)InGameMessage.PVP_TIMEOUT] =
            new InGameMsgFunc(MsgFunc_PVP_TIMEOUT);

        m_InGameMsgFunc[(int)InGameMessage.PVP_NEXT_SHOT] =
            new InGameMsgFunc(MsgFunc_PVP_NEXT_SHOT);

        m_InGameMsgFunc[(int)InGameMessage.ON_CHANGE_BALL] =
            new InGameMsgFunc(MsgFunc_ON_CHANGE_BALL);

        m_InGameMsgFunc[(int)InGameMessage.PVP_REPLAYBALL_STOP] =
            new InGameMsgFunc(MsgFunc_PVP_REPLAYBALL_STOP);

        m_InGameMsgFunc[(int)InGameMessage.PVP_REPLAYBALL_SKIP] =
            new InGameMsgFunc(MsgFunc_PVP_REPLAYBALL_SKIP);

        // Press and release of the shot button are separate messages with separate handlers,
        // unlike ON_BTN_SHOT above, which is a single event.
        m_InGameMsgFunc[(int)InGameMessage.ON_PRESS_BTN_SHOT] =
            new InGameMsgFunc(MsgFunc_ON_PRESS_BTN_SHOT);

        m_InGameMsgFunc[(int)InGameMessage.ON_RELEASE_BTN_SHOT] =
            new InGameMsgFunc(MsgFunc_ON_RELEASE_BTN_SHOT);
        #endregion
    }
    #endregion

    /// <summary>
    /// Repositions the club on the given character, or on mainChar when no character is passed. If
    /// both are null, nothing happens.
    /// </summary>
    private void RepositionClub(MainChar userChar = null)
    {
        // A null argument means the caller wants the default character, so the method falls back
        // to mainChar instead of failing.
        if (userChar == null)
        {
            if (mainChar != null)
            {
                mainChar.RepositionClub();
            }
        }
        else
        {
            userChar.RepositionClub();
        }
    }

    /// <summary>
    /// Fills CorrectionValueDict with ten fixed entries, five under keys 9000 to 9004 and five
    /// under keys 9500 to 9504. Each entry holds seven float values.
    /// </summary>
    public void InitCustomizeCorrectionValue()
    {
        // Any existing entry makes the whole method return at once, so repeated calls do nothing
        // and the same keys are never added twice. This also means that an entry put in by other
        // code before the first call stops all ten entries here from being added.
        if (CorrectionValueDict.Count > 0)
            return;

        // The seven floats are passed by position, so their order must match the CorrectionValue
        // constructor's parameter order exactly.
        CorrectionValueDict.Add(9000, new CorrectionValue(
            1.25f,
            0.9300002f,
            -0.01f,
            0.9100011f,
            1.161008f,
            1.142006f,
            0.9600005f
            ));

        CorrectionValueDict.Add(9001, new CorrectionValue(
            1.2f,
            0.6900003f,
            -0.08999998f,
            0.8970013f,
            1.107005f,
            1.115005f,
            0.9290009f
            ));

        CorrectionValueDict.Add(9002, new CorrectionValue(
            1.345f,
            0.8500001f,
            -1.490116e-08f,
            0.9680004f,
            1.201009f,
            1.21701f,
            0.9910001f
            ));

        CorrectionValueDict.Add(9003, new CorrectionValue(
            1.35f,
            0.9350001f,
            0.03f,
            0.9840002f,
            1.227011f,
            1.21201f,
            1.013f
            ));

        CorrectionValueDict.Add(9004, new CorrectionValue(
            1.25f,
            0.8950001f,
            -0.07999999f,
            1f,
            1.231011f,
            1.23601f,
            1.044002f
            ));
        // The second key group starts at 9500 and uses the same seven-argument layout as the first
        // group.
        CorrectionValueDict.Add(9500, new CorrectionValue(
            0.9650002f,
            1.11f,
            0f,
            0.9080012f,
            1.152007f,
            1.173008f,
            0.9620001f
            ));

        CorrectionValueDict.Add(9501, new CorrectionValue(
            1f,
            0.965f,
            0.03f,
            0.9380008f,
            1.185008f,
            1.181008f,
            0.9960005f
            ));

        CorrectionValueDict.Add(9502, new CorrectionValue(
            0.9000002f,
            1.275f,
            7.450581e-09f,
            0.8430021f,
            1.022001f,
            1.069003f,
            0.7700029f
            ));

        CorrectionValueDict.Add(9503, new CorrectionValue(
            0.7500002f,
            0.975f,
            -0.07000001f,
            0.8650017f,
            1.107005f,
            1.105005f,
            0.9000012f
            ));

        CorrectionValueDict.Add(9504, new CorrectionValue(
            0.8900002f,
            1.215f,
            -0.08000001f,
            0.7870028f,
            0.9740002f,
            1.029002f,
            0.8100023f
            ));
    }

    #region OnPressBtn Methods

    /// <summary>
    /// Starts a rotate drag. It records that a drag is in progress and its direction, then sets the
    /// rotation amount back to zero. When the game is in the first shot or putt step, it also plays
    /// the turn animation.
    /// </summary>
    private void OnPressBtn_Rotate(bool isLeft)
    {
        m_drag_pressed = true;
        m_is_left = isLeft;
        // Setting the amount to zero makes each press count its rotation from nothing, so rotation
        // from an earlier press is not carried into this one.
        m_rotate_amount = 0f;

        // Only PUTT_STEP_1 and SHOT_STEP_1 play the turn animation. In every other state the press
        // only updates the drag fields.
        if (GetState() == InGameState.PUTT_STEP_1 || GetState() == InGameState.SHOT_STEP_1)
        {
            character.PlayAnimation(Shared.eAnimation.SHOT_TURN);
            // puttingGridFlag is set in SHOT_STEP_1 as well as in PUTT_STEP_1, because both states
            // share this branch.
            puttingGridFlag = true;
        }

    }

    /// <summary>
    /// 자 동 샷
    /// </summary>
    public void AutoShot()
    {
        // Moves straight to SHOT_STEP_3 from whatever state is current, without passing through
        // SHOT_STEP_1 or SHOT_STEP_2.
        SetState(InGameState.SHOT_STEP_3);
    }
    public void AutoPutt()
    {
        // Same as AutoShot but for putting: moves straight to PUTT_STEP_3 without entering
        // PUTT_STEP_1 or PUTT_STEP_2.
        SetState(InGameState.PUTT_STEP_3);
    }
    
    #region Activate Skill

    /// <summary>
    /// Runs every queued in-game event in list order, then empties the list. For example, a list
    /// with one BONNIE_USE_SKILL entry and one JAM_USE_SKILL entry calls Activate_Bonnie and then
    /// Activate_Jam_Player, and the list ends with zero entries.
    /// </summary>
    private void Activate_Skill(ref List<Shared.OccurInGameEventInfo> target_events)
    {
		// A null list returns before anything is touched. An empty list also returns early, since
		// there is nothing to run or clear.
		if(target_events == null)
			return;

        if (target_events.Count == 0)
            return;

        for (int i = 0; i < target_events.Count; ++i)
        {
            var event_type = target_events[i].eventType;
            // Only the seven listed event types do anything. Any other eventType is passed over in
            // silence and is still removed by the Clear below.
            switch (event_type)
            {
                case Shared.eInGameEvent.BONNIE_USE_SKILL:
                    // Each case first builds a typed event from the raw record through
                    // OccurIngameEventFactory. It then casts the result with as to the class that
                    // the matching Activate_ method expects.
                    Activate_Bonnie(Shared.OccurIngameEventFactory.Create(target_events[i]) as Shared.BonnieUseSkillEvent);
                    break;
                case Shared.eInGameEvent.MALENA_USE_SKILL_TO_SELF:
                    Activate_Malena_Self(Shared.OccurIngameEventFactory.Create(target_events[i]) as Shared.MalenaUseSkillToSelfEvent);
                    break;
                case Shared.eInGameEvent.MALENA_USE_SKILL_TO_PLAYER:
                    Activate_Malena_Player(Shared.OccurIngameEventFactory.Create(target_events[i]) as Shared.MalenaUseSkillToPlayerEvent);
                    break;
                case Shared.eInGameEvent.ALICE_USE_SKILL_TO_SELF:
                    Activate_Alice_Self(Shared.OccurIngameEventFactory.Create(target_events[i]) as Shared.AliceUseSkillToSelfEvent);
                    break;
                case Shared.eInGameEvent.ALICE_USE_SKILL_TO_PLAYER:
                    Activate_Alice_Player(Shared.OccurIngameEventFactory.Create(target_events[i]) as Shared.AliceUseSkillToPlayerEvent);
                    break;
                case Shared.eInGameEvent.JAM_USE_SKILL:
                    Activate_Jam_Player(Shared.OccurIngameEventFactory.Create(target_events[i]) as Shared.JamUseSkillEvent);
                    break;
                case Shared.eInGameEvent.SETTI_USE_SKILL:
                    Activate_Setti_Player(Shared.OccurIngameEventFactory.Create(target_events[i]) as Shared.SettiUseSkill);
                    break;
            }
        }
        // Emptying the list marks the events as consumed, so a later call with the same list does
        // not run them again. Clear is reached only after the whole loop has finished.
        target_events.Clear();
    }

    /// <summary>
    /// Replaces the wind with the direction and speed carried by the skill event, then shows the
    /// boss skill story bubble. Once that bubble is set up, it switches on the wind meter effect.
    /// </summary>
    private void Activate_Bonnie(Shared.BonnieUseSkillEvent skill)
    {
        // When the shot lands on GREEN, or the land type is MAX, the method returns before the
        // wind changes, and no story bubble is shown either.
        if (shot_land_type == Shared.eShotLandType.GREEN || shot_land_type == Shared.eShotLandType.MAX)
            return;
        // The same wind values are written to three places: the local fields, the current shot's
        // init data and the shared game environment. The local direction is cast to eWindDir,
        // while the other two copies store the raw value.
        wind_dir = (Shared.eWindDir)skill.WindDir;
        wind_speed = skill.WindSpeed;
        CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = skill.WindDir;
        CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = skill.WindSpeed;
        CommonDataCenter.game_environment.wind_dir = skill.WindDir;
        CommonDataCenter.game_environment.wind_speed = skill.WindSpeed;
        // SetWindControl is called only after all three copies are updated, so it sees the new
        // wind.
        SetWindControl();

        //설명 말풍선 출력
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx,
            new System.Action(InGameUI.WindMeter.Effect_Set_On));
        // ShowStory uses the same show type and game_idx that InitStory was just given. Each
        // Activate_ method keeps this order: first set up the bubble, then show it.
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }
    /// <summary>
    /// In STAGE mode, looks through the bot list for the current map for the first entry whose
    /// ucode is negative and takes that entry's shot list. It then shows the boss skill story
    /// bubble.
    /// </summary>
    private void Activate_Malena_Self(Shared.MalenaUseSkillToSelfEvent skill)
    {        
        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
        {
            List<Shared.SC_UserShotResultNotify> shot_result = null;
			for(int idx = 0; idx < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; idx++)
			{
					List<Shared.RoomUserInfo> botList = CommonDataCenter.m_BotDataList[CommonDataCenter.m_GlobalStageModeData.maplist_idx];
					if(botList[idx].ucode < 0)
					{
						shot_result = botList[idx].shots;
						break;
					}
			}
			// If no bot entry with a negative ucode is found, the method returns here, and the
			// story bubble below is never shown.
			if(shot_result == null)
				return;
            for (int i = 0; i < shot_result.Count; ++i)
            {
            }
        }
        else if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP)
        { 
        }
        // The bubble is set up with no callback, so nothing else runs once it is shown.
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }
    /// <summary>
    /// Records the skill on the current shot, attaches a bomb trail effect at the ball, announces
    /// that an item or skill was used, and shows the boss skill story bubble.
    /// </summary>
    private void Activate_Malena_Player(Shared.MalenaUseSkillToPlayerEvent skill)
    {
        // Storing SkillIndex in the shot init data keeps the used skill with this shot's data.
        ShotInfo.shot_init.used_skill_idx = skill.SkillIndex;
        // The effect is created at the ball's current position with zero rotation and is handed
        // the ball's GameObject.
        EffectGenerator.GenerateEffectPrefab(
            eInGameEffect.BOMB_TRAIL,
            Ball.GetBallPos(),
            Vector3.zero,
            Ball.instance.gameObject);
        // ON_ITEM_OR_SKILL_USED is the message whose slot SetStateFunc fills with
        // MsgFunc_ON_ITEM_OR_SKILL_USED.
        GameManager.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);

        //설명 말풍선 출력
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }
    /// <summary>
    /// Whatever the game mode, the only effect here is the boss skill story bubble.
    /// </summary>
    private void Activate_Alice_Self(Shared.AliceUseSkillToSelfEvent skill)
    {
        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
        {
        }
        else if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP)
        {
        }

        //설명 말풍선 출력
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        // Shown with the same show type and game_idx that InitStory just received.
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }
    /// <summary>
    /// Adds an ability bonus of type GB_INC_POWER_GAUGE_SPEED_THEME_PERCENTAGE, announces that a
    /// skill was used and shows the boss skill story bubble.
    /// </summary>
    private void Activate_Alice_Player(Shared.AliceUseSkillToPlayerEvent skill)
    {
        // The event's DecreaseRate is passed as the bonus amount, so the value reaches
        // CommonDataCenter without being changed.
        CommonDataCenter.AddAbility(
            new AbilityHelper.AbilityBonus(Shared.eEnchantBonusType.GB_INC_POWER_GAUGE_SPEED_THEME_PERCENTAGE, skill.DecreaseRate)
            );
        // Sends the same used-skill message as the other player-targeted skills, so the same
        // message handler runs for each of them.
        GameManager.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);

        //설명 말풍선 출력
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }
    /// <summary>
    /// Same pattern as Activate_Alice_Player, but the bonus type is
    /// GB_DEC_PUTTING_GUIDE_LENGTH_SKILL. The event's DecreaseRate is again passed through as the
    /// amount.
    /// </summary>
    private void Activate_Jam_Player(Shared.JamUseSkillEvent skill)
    {
        // The bonus goes through CommonDataCenter.AddAbility, the same path Activate_Alice_Player
        // uses.
        CommonDataCenter.AddAbility(
            new AbilityHelper.AbilityBonus(Shared.eEnchantBonusType.GB_DEC_PUTTING_GUIDE_LENGTH_SKILL, skill.DecreaseRate)
            );
        GameManager.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);

        //설명 말풍선 출력
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }
    /// <summary>
    /// Switches on the flying item object named by the event's ObjectId, then shows the boss skill
    /// story bubble.
    /// </summary>
    private void Activate_Setti_Player(Shared.SettiUseSkill skill)
    {
        // Unlike the Malena, Alice and Jam player handlers, this one sends no
        // ON_ITEM_OR_SKILL_USED message.
        Flying_ItemManager.instance.Obj_SetActive(skill.ObjectId);

        //설명 말풍선 출력
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        // Shown with the same show type and game_idx that InitStory just received.
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }
    #endregion
    #endregion
}
