/*
 * Fills the tables that map each InGameState to its enter, update and exit handlers and each
 * InGameMessage to its handler, so the StateMachine base can dispatch by key instead of switching
 * on the state. The rest of this part of GameManager_AI supplies helpers that act on that machine
 * and its shared data. AutoShot and AutoPutt jump straight to the final shot or putt step.
 * Activate_Skill turns queued skill events into typed events and applies each one to wind, shot
 * info or ability bonuses in CommonDataCenter. Every skill handler then plays the stage's
 * BOSS_SKILL story.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
using Shared;


public partial class GameManager_AI : StateMachine<InGameState, InGameMessage>
{
    #region UPDATE_SETSTATE
    /// <summary>
    /// Builds every dispatch table in one pass; it has to run before any SetState or message call,
    /// or those calls would find no handler for their key.
    /// </summary>
    void SetStateFunc()
    {
        //SetState에 따른 처리들 
        m_OnEnterFunc.Clear();
        // The three state tables are cleared before the keyed Add calls, so a second call to
        // SetStateFunc rebuilds them and does not meet entries already present.
        m_OnUpdateFunc.Clear();
        m_OnExitFunc.Clear();

        // Each state listed here also gets an update and an exit handler further down. A new state
        // should be added to all three tables in the same way, or dispatch for that phase will
        // find no entry.
        m_OnEnterFunc.Add(InGameState.INIT, new OnEnterFunc(OnEnter_INIT));
        m_OnEnterFunc.Add(InGameState.RESOURCE_LOADING, new OnEnterFunc(OnEnter_RESOURCE_LOADING));
        m_OnEnterFunc.Add(InGameState.GAME_SETTING, new OnEnterFunc(OnEnter_GAME_SETTING));
        m_OnEnterFunc.Add(InGameState.INTRO, new OnEnterFunc(OnEnter_INTRO));
        m_OnEnterFunc.Add(InGameState.INTRO_PVP, new OnEnterFunc(OnEnter_INTRO_PVP));
        m_OnEnterFunc.Add(InGameState.PVP_ORDER_DRAW, new OnEnterFunc(OnEnter_PVP_ORDER_DRAW));
        m_OnEnterFunc.Add(InGameState.INTRO_CHARACTER_ENTER, new OnEnterFunc(OnEnter_INTRO_CHARACTER_ENTER));
        m_OnEnterFunc.Add(InGameState.READY_TO_SHOT, new OnEnterFunc(OnEnter_READY_TO_SHOT));
        m_OnEnterFunc.Add(InGameState.SHOT_STEP_1, new OnEnterFunc(OnEnter_SHOT_STEP_1));
        m_OnEnterFunc.Add(InGameState.SHOT_STEP_2, new OnEnterFunc(OnEnter_SHOT_STEP_2));
        m_OnEnterFunc.Add(InGameState.SHOT_STEP_3, new OnEnterFunc(OnEnter_SHOT_STEP_3));
        m_OnEnterFunc.Add(InGameState.BEFORE_FLYING, new OnEnterFunc(OnEnter_BEFORE_FLYING));
        m_OnEnterFunc.Add(InGameState.FLYING, new OnEnterFunc(OnEnter_FLYING));
        m_OnEnterFunc.Add(InGameState.NICE_SHOT_FLYING, new OnEnterFunc(OnEnter_NICE_SHOT_FLYING));
        m_OnEnterFunc.Add(InGameState.FLYING_END, new OnEnterFunc(OnEnter_FLYING_END));
        m_OnEnterFunc.Add(InGameState.READY_TO_PUTT, new OnEnterFunc(OnEnter_READY_TO_PUTT));
        m_OnEnterFunc.Add(InGameState.PUTT_STEP_1, new OnEnterFunc(OnEnter_PUTT_STEP_1));
        m_OnEnterFunc.Add(InGameState.PUTT_STEP_2, new OnEnterFunc(OnEnter_PUTT_STEP_2));
        m_OnEnterFunc.Add(InGameState.PUTT_STEP_3, new OnEnterFunc(OnEnter_PUTT_STEP_3));
        m_OnEnterFunc.Add(InGameState.BEFORE_PUTT_ROLLING, new OnEnterFunc(OnEnter_BEFORE_PUTT_ROLLING));
        m_OnEnterFunc.Add(InGameState.PUTT_ROLLING, new OnEnterFunc(OnEnter_PUTT_ROLLING));
        m_OnEnterFunc.Add(InGameState.PUTT_ROLLING_END, new OnEnterFunc(OnEnter_PUTT_ROLLING_END));
        m_OnEnterFunc.Add(InGameState.SHOT_RESULT, new OnEnterFunc(OnEnter_SHOT_RESULT));
        m_OnEnterFunc.Add(InGameState.HOLE_RESULT, new OnEnterFunc(OnEnter_HOLE_RESULT));
        m_OnEnterFunc.Add(InGameState.SCOREBOARD, new OnEnterFunc(OnEnter_SCOREBOARD));
        m_OnEnterFunc.Add(InGameState.SCOREBOARD_RESULT, new OnEnterFunc(OnEnter_SCOREBOARD_RESULT));
        m_OnEnterFunc.Add(InGameState.RETIRE, new OnEnterFunc(OnEnter_RETIRE));
        // The NICE_SHOT and NICE_SHOT_STOP states use handlers spelled NICESHOT without the
        // underscore; the key, not the handler name, is what dispatch looks up.
        m_OnEnterFunc.Add(InGameState.NICE_SHOT, new OnEnterFunc(OnEnter_NICESHOT));
        m_OnEnterFunc.Add(InGameState.NICE_SHOT_STOP, new OnEnterFunc(OnEnter_NICESHOT_STOP));
        m_OnEnterFunc.Add(InGameState.PERFECT_SHOT, new OnEnterFunc(OnEnter_PERFECT_SHOT));
        m_OnEnterFunc.Add(InGameState.GOOD_SHOT, new OnEnterFunc(OnEnter_GOOD_SHOT));

        // The PvP scene and podium states are registered after the shared shot states, and they
        // follow the same enter, update and exit pattern.
        m_OnEnterFunc.Add(InGameState.PVP_USER_SHOT_SCENE, new OnEnterFunc(OnEnter_PVP_USER_SHOT_SCENE));
        m_OnEnterFunc.Add(InGameState.PVP_USER_TOTAL_SHOT_SCENE, new OnEnterFunc(OnEnter_PVP_USER_TOTAL_SHOT_SCENE));
        m_OnEnterFunc.Add(InGameState.PVP_PODIUM, new OnEnterFunc(OnEnter_PVP_PODIUM));

        // The update handlers are keyed by the same states as the enter table above, in the same
        // order, which keeps the three tables easy to check against each other.
        m_OnUpdateFunc.Add(InGameState.INIT, new OnUpdateFunc(OnUpdate_INIT));
        m_OnUpdateFunc.Add(InGameState.RESOURCE_LOADING, new OnUpdateFunc(OnUpdate_RESOURCE_LOADING));
        m_OnUpdateFunc.Add(InGameState.GAME_SETTING, new OnUpdateFunc(OnUpdate_GAME_SETTING));
        m_OnUpdateFunc.Add(InGameState.INTRO, new OnUpdateFunc(OnUpdate_INTRO));
        m_OnUpdateFunc.Add(InGameState.INTRO_PVP, new OnUpdateFunc(OnUpdate_INTRO_PVP));
        m_OnUpdateFunc.Add(InGameState.PVP_ORDER_DRAW, new OnUpdateFunc(OnUpdate_PVP_ORDER_DRAW));
        m_OnUpdateFunc.Add(InGameState.INTRO_CHARACTER_ENTER, new OnUpdateFunc(OnUpdate_INTRO_CHARACTER_ENTER));
        m_OnUpdateFunc.Add(InGameState.READY_TO_SHOT, new OnUpdateFunc(OnUpdate_READY_TO_SHOT));
        m_OnUpdateFunc.Add(InGameState.SHOT_STEP_1, new OnUpdateFunc(OnUpdate_SHOT_STEP_1));
        m_OnUpdateFunc.Add(InGameState.SHOT_STEP_2, new OnUpdateFunc(OnUpdate_SHOT_STEP_2));
        m_OnUpdateFunc.Add(InGameState.SHOT_STEP_3, new OnUpdateFunc(OnUpdate_SHOT_STEP_3));
        m_OnUpdateFunc.Add(InGameState.BEFORE_FLYING, new OnUpdateFunc(OnUpdate_BEFORE_FLYING));
        m_OnUpdateFunc.Add(InGameState.FLYING, new OnUpdateFunc(OnUpdate_FLYING));
        m_OnUpdateFunc.Add(InGameState.NICE_SHOT_FLYING, new OnUpdateFunc(OnUpdate_NICE_SHOT_FLYING));
        m_OnUpdateFunc.Add(InGameState.FLYING_END, new OnUpdateFunc(OnUpdate_FLYING_END));
        m_OnUpdateFunc.Add(InGameState.READY_TO_PUTT, new OnUpdateFunc(OnUpdate_READY_TO_PUTT));
        m_OnUpdateFunc.Add(InGameState.PUTT_STEP_1, new OnUpdateFunc(OnUpdate_PUTT_STEP_1));
        m_OnUpdateFunc.Add(InGameState.PUTT_STEP_2, new OnUpdateFunc(OnUpdate_PUTT_STEP_2));
        m_OnUpdateFunc.Add(InGameState.PUTT_STEP_3, new OnUpdateFunc(OnUpdate_PUTT_STEP_3));
        m_OnUpdateFunc.Add(InGameState.BEFORE_PUTT_ROLLING, new OnUpdateFunc(OnUpdate_BEFORE_PUTT_ROLLING));
        m_OnUpdateFunc.Add(InGameState.PUTT_ROLLING, new OnUpdateFunc(OnUpdate_PUTT_ROLLING));
        m_OnUpdateFunc.Add(InGameState.PUTT_ROLLING_END, new OnUpdateFunc(OnUpdate_PUTT_ROLLING_END));
        m_OnUpdateFunc.Add(InGameState.SHOT_RESULT, new OnUpdateFunc(OnUpdate_SHOT_RESULT));
        m_OnUpdateFunc.Add(InGameState.HOLE_RESULT, new OnUpdateFunc(OnUpdate_HOLE_RESULT));
        m_OnUpdateFunc.Add(InGameState.SCOREBOARD, new OnUpdateFunc(OnUpdate_SCOREBOARD));
        m_OnUpdateFunc.Add(InGameState.SCOREBOARD_RESULT, new OnUpdateFunc(OnUpdate_SCOREBOARD_RESULT));
        m_OnUpdateFunc.Add(InGameState.RETIRE, new OnUpdateFunc(OnUpdate_RETIRE));
        m_OnUpdateFunc.Add(InGameState.NICE_SHOT, new OnUpdateFunc(OnUpdate_NICESHOT));
        m_OnUpdateFunc.Add(InGameState.NICE_SHOT_STOP, new OnUpdateFunc(OnUpdate_NICESHOT_STOP));
        m_OnUpdateFunc.Add(InGameState.PERFECT_SHOT, new OnUpdateFunc(OnUpdate_PERFECT_SHOT));
        m_OnUpdateFunc.Add(InGameState.GOOD_SHOT, new OnUpdateFunc(OnUpdate_GOOD_SHOT));

        m_OnUpdateFunc.Add(InGameState.PVP_USER_SHOT_SCENE, new OnUpdateFunc(OnUpdate_PVP_USER_SHOT_SCENE));
        m_OnUpdateFunc.Add(InGameState.PVP_USER_TOTAL_SHOT_SCENE, new OnUpdateFunc(OnUpdate_PVP_USER_TOTAL_SHOT_SCENE));
        m_OnUpdateFunc.Add(InGameState.PVP_PODIUM, new OnUpdateFunc(OnUpdate_PVP_PODIUM));

        // The exit table closes the set: for every state, one enter, one update and one exit
        // delegate are registered.
        m_OnExitFunc.Add(InGameState.INIT, new OnExitFunc(OnExit_INIT));
        m_OnExitFunc.Add(InGameState.RESOURCE_LOADING, new OnExitFunc(OnExit_RESOURCE_LOADING));
        m_OnExitFunc.Add(InGameState.GAME_SETTING, new OnExitFunc(OnExit_GAME_SETTING));
        m_OnExitFunc.Add(InGameState.INTRO, new OnExitFunc(OnExit_INTRO));
        m_OnExitFunc.Add(InGameState.INTRO_PVP, new OnExitFunc(OnExit_INTRO_PVP));
        m_OnExitFunc.Add(InGameState.PVP_ORDER_DRAW, new OnExitFunc(OnExit_PVP_ORDER_DRAW));
        m_OnExitFunc.Add(InGameState.INTRO_CHARACTER_ENTER, new OnExitFunc(OnExit_INTRO_CHARACTER_ENTER));
        m_OnExitFunc.Add(InGameState.READY_TO_SHOT, new OnExitFunc(OnExit_READY_TO_SHOT));
        m_OnExitFunc.Add(InGameState.SHOT_STEP_1, new OnExitFunc(OnExit_SHOT_STEP_1));
        m_OnExitFunc.Add(InGameState.SHOT_STEP_2, new OnExitFunc(OnExit_SHOT_STEP_2));
        m_OnExitFunc.Add(InGameState.SHOT_STEP_3, new OnExitFunc(OnExit_SHOT_STEP_3));
        m_OnExitFunc.Add(InGameState.BEFORE_FLYING, new OnExitFunc(OnExit_BEFORE_FLYING));
        m_OnExitFunc.Add(InGameState.FLYING, new OnExitFunc(OnExit_FLYING));
        m_OnExitFunc.Add(InGameState.NICE_SHOT_FLYING, new OnExitFunc(OnExit_NICE_SHOT_FLYING));
        m_OnExitFunc.Add(InGameState.FLYING_END, new OnExitFunc(OnExit_FLYING_END));
        m_OnExitFunc.Add(InGameState.READY_TO_PUTT, new OnExitFunc(OnExit_READY_TO_PUTT));
        m_OnExitFunc.Add(InGameState.PUTT_STEP_1, new OnExitFunc(OnExit_PUTT_STEP_1));
        m_OnExitFunc.Add(InGameState.PUTT_STEP_2, new OnExitFunc(OnExit_PUTT_STEP_2));
        m_OnExitFunc.Add(InGameState.PUTT_STEP_3, new OnExitFunc(OnExit_PUTT_STEP_3));
        m_OnExitFunc.Add(InGameState.BEFORE_PUTT_ROLLING, new OnExitFunc(OnExit_BEFORE_PUTT_ROLLING));
        m_OnExitFunc.Add(InGameState.PUTT_ROLLING, new OnExitFunc(OnExit_PUTT_ROLLING));
        m_OnExitFunc.Add(InGameState.PUTT_ROLLING_END, new OnExitFunc(OnExit_PUTT_ROLLING_END));
        m_OnExitFunc.Add(InGameState.SHOT_RESULT, new OnExitFunc(OnExit_SHOT_RESULT));
        m_OnExitFunc.Add(InGameState.HOLE_RESULT, new OnExitFunc(OnExit_HOLE_RESULT));
        m_OnExitFunc.Add(InGameState.SCOREBOARD, new OnExitFunc(OnExit_SCOREBOARD));
        m_OnExitFunc.Add(InGameState.SCOREBOARD_RESULT, new OnExitFunc(OnExit_SCOREBOARD_RESULT));
        m_OnExitFunc.Add(InGameState.RETIRE, new OnExitFunc(OnExit_RETIRE));
        m_OnExitFunc.Add(InGameState.NICE_SHOT, new OnExitFunc(OnExit_NICESHOT));
        m_OnExitFunc.Add(InGameState.NICE_SHOT_STOP, new OnExitFunc(OnExit_NICESHOT_STOP));
        m_OnExitFunc.Add(InGameState.PERFECT_SHOT, new OnExitFunc(OnExit_PERFECT_SHOT));
        m_OnExitFunc.Add(InGameState.GOOD_SHOT, new OnExitFunc(OnExit_GOOD_SHOT));


        m_OnExitFunc.Add(InGameState.PVP_USER_SHOT_SCENE, new OnExitFunc(OnExit_PVP_USER_SHOT_SCENE));
        m_OnExitFunc.Add(InGameState.PVP_USER_TOTAL_SHOT_SCENE, new OnExitFunc(OnExit_PVP_USER_TOTAL_SHOT_SCENE));
        m_OnExitFunc.Add(InGameState.PVP_PODIUM, new OnExitFunc(OnExit_PVP_PODIUM));

        //InGame message 처리 
        m_InGameMsgFunc[(int)InGameMessage.ON_PRESS_BTN_ROTATE_LEFT] = new InGameMsgFunc(MsgFunc_ON_PRESS_BTN_ROTATE_LEFT);
        // The message table is indexed by the integer value of InGameMessage, not filled with
        // keyed adds. Assigning by index replaces any earlier delegate, so this block can run
        // again without clearing first.
        m_InGameMsgFunc[(int)InGameMessage.ON_RELEASE_BTN_ROTATE_LEFT] = new InGameMsgFunc(MsgFunc_ON_RELEASE_BTN_ROTATE_LEFT);
        m_InGameMsgFunc[(int)InGameMessage.ON_PRESS_BTN_ROTATE_RIGHT] = new InGameMsgFunc(MsgFunc_ON_PRESS_BTN_ROTATE_RIGHT);
        m_InGameMsgFunc[(int)InGameMessage.ON_RELEASE_BTN_ROTATE_RIGHT] = new InGameMsgFunc(MsgFunc_ON_RELEASE_BTN_ROTATE_RIGHT);
        m_InGameMsgFunc[(int)InGameMessage.ON_CLICK_BTN_PUTT_NORMAL_VIEW] = new InGameMsgFunc(MsgFunc_ON_CLICK_BTN_PUTT_NORMAL_VIEW);
        m_InGameMsgFunc[(int)InGameMessage.ON_CLICK_BTN_PUTT_TOP_VIEW] = new InGameMsgFunc(MsgFunc_ON_CLICK_BTN_PUTT_TOP_VIEW);
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_MAP] = new InGameMsgFunc(MsgFunc_ON_BTN_MAP);
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_MAP_ZOOM] = new InGameMsgFunc(MsgFunc_ON_BTN_MAP_ZOOM);
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_MAP_REDUCTION] = new InGameMsgFunc(MsgFunc_ON_BTN_MAP_REDUCTION);
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_ROTATE_TOOL] = new InGameMsgFunc(MsgFunc_ON_BTN_ROTATE_TOOL);
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_SHOT] = new InGameMsgFunc(MsgFunc_ON_BTN_SHOT);
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_SHOT_CANCEL] = new InGameMsgFunc(MsgFunc_ON_BTN_SHOT_CANCEL);
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_BACK] = new InGameMsgFunc(MsgFunc_ON_BTN_BACK);
        m_InGameMsgFunc[(int)InGameMessage.ON_REFRESH_SHOT_STATE] = new InGameMsgFunc(MsgFunc_ON_REFRESH_SHOT_STATE);
        m_InGameMsgFunc[(int)InGameMessage.ON_ITEM_OR_SKILL_USED] = new InGameMsgFunc(MsgFunc_ON_ITEM_OR_SKILL_USED);
        // These two lines assign the same handlers as the putt view entries above. Because
        // assignment by index overwrites, the result is unchanged.
        m_InGameMsgFunc[(int)InGameMessage.ON_CLICK_BTN_PUTT_TOP_VIEW] = new InGameMsgFunc(MsgFunc_ON_CLICK_BTN_PUTT_TOP_VIEW);
        m_InGameMsgFunc[(int)InGameMessage.ON_CLICK_BTN_PUTT_NORMAL_VIEW] = new InGameMsgFunc(MsgFunc_ON_CLICK_BTN_PUTT_NORMAL_VIEW);
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_REPLAY_GAME] = new InGameMsgFunc(MsgFunc_ON_BTN_REPLAY_GAME);
        m_InGameMsgFunc[(int)InGameMessage.ON_CHANGE_CLUB] = new InGameMsgFunc(MsgFunc_ON_CHANGE_CLUB);
        m_InGameMsgFunc[(int)InGameMessage.DELETE_BLACKHOLE_EFFECT] = new InGameMsgFunc(MsgFunc_DELETE_BLACKHOLE_EFFECT);
        m_InGameMsgFunc[(int)InGameMessage.DELETE_BACKSPIN_EFFECT] = new InGameMsgFunc(MsgFunc_DELETE_BACKSPIN_EFFECT);
        // The cheat messages get handlers here like any other message; nothing in this table
        // separates them from gameplay input.
        m_InGameMsgFunc[(int)InGameMessage.ON_CHEAT_SET_BALL_POSITION] = new InGameMsgFunc(MsgFunc_ON_CHEAT_SET_BALL_POSITION);
        m_InGameMsgFunc[(int)InGameMessage.ON_CHEAT_SET_BALL_SHOT] = new InGameMsgFunc(MsgFunc_ON_CHEAT_SET_BALL_SHOT);
        m_InGameMsgFunc[(int)InGameMessage.STAGE_REPLAY_SHOT_SETTING] = new InGameMsgFunc(MsgFunc_STAGE_REPLAY_SHOT_SETTING);
        m_InGameMsgFunc[(int)InGameMessage.SKIP_PVP_USER_SHOT_SCENE] = new InGameMsgFunc(MsgFunc_SKIP_PVP_USER_SHOT_SCENE);
        m_InGameMsgFunc[(int)InGameMessage.SKIP_PVP_SHOT] = new InGameMsgFunc(MsgFunc_SKIP_PVP_SHOT);
        m_InGameMsgFunc[(int)InGameMessage.PVP_PODIUM] = new InGameMsgFunc(MsgFunc_PVP_PODIUM);

        // The PvP navigation buttons (go to room, main and result) are routed through the same
        // message table as in-game input.
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_PVP_GOTOROOM] = new InGameMsgFunc(MsgFunc_ON_BTN_PVP_GOTOROOM);
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_PVP_GOTOMAIN] = new InGameMsgFunc(MsgFunc_ON_BTN_PVP_GOTOMAIN);
        m_InGameMsgFunc[(int)InGameMessage.ON_BTN_PVP_GOTORESULT] = new InGameMsgFunc(MsgFunc_ON_BTN_PVP_GOTORESULT);

        m_InGameMsgFunc[(int)InGameMessage.SHOW_PUTTING_GUIDE] = new InGameMsgFunc(MsgFunc_SHOW_PUTTING_GUIDE);

        m_InGameMsgFunc[(int)InGameMessage.PVP_TIMEOUT] = new InGameMsgFunc(MsgFunc_PVP_TIMEOUT);

        m_InGameMsgFunc[(int)InGameMessage.PVP_NEXT_SHOT] = new InGameMsgFunc(MsgFunc_PVP_NEXT_SHOT);

        m_InGameMsgFunc[(int)InGameMessage.ON_CHANGE_BALL] = new InGameMsgFunc(MsgFunc_ON_CHANGE_BALL);
        m_InGameMsgFunc[(int)InGameMessage.PVP_REPLAYBALL_STOP] = new InGameMsgFunc(MsgFunc_PVP_REPLAYBALL_STOP);
        m_InGameMsgFunc[(int)InGameMessage.PVP_REPLAYBALL_SKIP] = new InGameMsgFunc(MsgFunc_PVP_REPLAYBALL_SKIP);
		
		// The shot button has press and release messages as well as the ON_BTN_SHOT click
		// registered above, so all three can arrive as separate messages.
		m_InGameMsgFunc[(int)InGameMessage.ON_PRESS_BTN_SHOT] = new InGameMsgFunc(MsgFunc_ON_PRESS_BTN_SHOT);
        m_InGameMsgFunc[(int)InGameMessage.ON_RELEASE_BTN_SHOT] = new InGameMsgFunc(MsgFunc_ON_RELEASE_BTN_SHOT);
    }
    #endregion

    #region CLUB(CADDIE)
    /// <summary>
    /// With no argument it falls back to mainChar. If both are null it does nothing, so it can be
    /// called before a character exists.
    /// </summary>
    private void RepositionClub(MainChar userChar = null)
    {
        if (userChar == null)
        {
            if (mainChar != null)
            {
                // Only mainChar is touched in the fallback case; other characters must be passed
                // in explicitly.
                mainChar.RepositionClub();
            }
        }
        else
        {
            userChar.RepositionClub();
        }
    }
    #endregion



    /// <summary>
    /// Seeds CorrectionValueDict with fixed entries. It returns early when the dictionary already
    /// holds anything, so repeated calls add nothing and the keyed Add calls never meet an existing
    /// key.
    /// </summary>
    public void InitCustomizeCorrectionValue()
    {
        if (CorrectionValueDict.Count > 0)
        {
            // This guard looks only at the count, not at the keys. If any entry was added
            // elsewhere first, none of the entries below are seeded.
            return;
        }
	    
	    
        // There are ten entries, keyed 9000–9004 and 9500–9504. Each one passes seven floats to
        // CorrectionValue in constructor parameter order, so a new row must keep that column
        // order.
        CorrectionValueDict.Add(9000, new CorrectionValue(1.250f,      0.9300002f,  -0.010f,         0.9100011f,  1.161008f,   1.142006f,   0.9600005f));
        CorrectionValueDict.Add(9001, new CorrectionValue(1.200f,      0.6900003f,  -0.08999998f,    0.8970013f,  1.107005f,   1.115005f,   0.9290009f));
        CorrectionValueDict.Add(9002, new CorrectionValue(1.345f,      0.8500001f,  -1.490116e-08f,  0.9680004f,  1.201009f,   1.21701f,    0.9910001f));
        CorrectionValueDict.Add(9003, new CorrectionValue(1.350f,      0.9350001f,   0.030f,         0.9840002f,  1.227011f,   1.21201f,    1.013f));
        CorrectionValueDict.Add(9004, new CorrectionValue(1.250f,      0.8950001f,  -0.07999999f,    1.000f,      1.231011f,   1.23601f,    1.044002f));
        CorrectionValueDict.Add(9500, new CorrectionValue(0.9650002f,  1.110f,       0.000f,         0.9080012f,  1.152007f,   1.173008f,   0.9620001f));
        CorrectionValueDict.Add(9501, new CorrectionValue(1.000f,      0.965f,       0.030f,         0.9380008f,  1.185008f,   1.181008f,   0.9960005f));
        CorrectionValueDict.Add(9502, new CorrectionValue(0.9000002f,  1.275f,       7.450581e-09f,  0.8430021f,  1.022001f,   1.069003f,   0.7700029f));
        CorrectionValueDict.Add(9503, new CorrectionValue(0.7500002f,  0.975f,      -0.07000001f,    0.8650017f,  1.107005f,   1.105005f,   0.9000012f));
        CorrectionValueDict.Add(9504, new CorrectionValue(0.8900002f,  1.215f,      -0.08000001f,    0.7870028f,  0.9740002f,  1.029002f,   0.8100023f));  
    }


    /// <summary>
    /// AI에 자동 샷을 요청합니다
    /// </summary>
    public void AutoShot()
    {
        // Jumps straight to SHOT_STEP_3 without passing through SHOT_STEP_1 or SHOT_STEP_2 here,
        // so the handlers registered for SHOT_STEP_3 do the rest of the shot.
        SetState(InGameState.SHOT_STEP_3);
    }

    /// <summary>
    /// AI에 자동 퍼팅을 요청합니다
    /// </summary>
    public void AutoPutt()
    {
        // Like AutoShot, this goes straight to the last putting step, PUTT_STEP_3, and skips the
        // first two putting steps.
        SetState(InGameState.PUTT_STEP_3);
    }

    /// <summary>
    /// Applies each queued event in list order and then empties the caller's list, so no event is
    /// applied twice on a later call.
    /// </summary>
    void Activate_Skill(ref List<OccurInGameEventInfo> target_events)
    {
        // A null list returns at once and is left as it is.
        if (target_events == null)
        {
            return;
        }

        // An empty list also returns early; Clear is never reached, and that makes no difference
        // for an empty list.
        if (target_events.Count == 0)
        {
            return;
        }

        for (int i = 0; i < target_events.Count; i++)
        {
            // The raw info carries only eventType here. OccurIngameEventFactory.Create builds the
            // typed event that each branch then casts with as.
            eInGameEvent event_type = target_events[i].eventType;
            
            // Event types with no case here are skipped inside the loop, but they are still
            // removed by the Clear after the loop.
            switch (event_type)
            {
                case eInGameEvent.BONNIE_USE_SKILL:
                    // Because the cast uses as, a factory result of a different type reaches the
                    // handler as null rather than throwing at the cast.
                    Activate_Bonnie(OccurIngameEventFactory.Create(target_events[i]) as BonnieUseSkillEvent);
                    break;
                case eInGameEvent.MALENA_USE_SKILL_TO_SELF:
                    Activate_Malena_Self(OccurIngameEventFactory.Create(target_events[i]) as MalenaUseSkillToSelfEvent);
                    break;
                case eInGameEvent.MALENA_USE_SKILL_TO_PLAYER:
                    Activate_Malena_Player(OccurIngameEventFactory.Create(target_events[i]) as MalenaUseSkillToPlayerEvent);
                    break;
                case eInGameEvent.ALICE_USE_SKILL_TO_SELF:
                    Activate_Alice_Self(OccurIngameEventFactory.Create(target_events[i]) as AliceUseSkillToSelfEvent);
                    break;
                case eInGameEvent.ALICE_USE_SKILL_TO_PLAYER:
                    Activate_Alice_Player(OccurIngameEventFactory.Create(target_events[i]) as AliceUseSkillToPlayerEvent);
                    break;
                case eInGameEvent.JAM_USE_SKILL:
                    Activate_Jam_Player(OccurIngameEventFactory.Create(target_events[i]) as JamUseSkillEvent);
                    break;
                case eInGameEvent.SETTI_USE_SKILL:
                    Activate_Setti_Player(OccurIngameEventFactory.Create(target_events[i]) as SettiUseSkill);
                    break;
            }
        }

        // Clears the list the caller passed in. Every event, handled or not, is gone after one
        // call.
        target_events.Clear();
    }

    /// <summary>
    /// Replaces the current wind with the values carried by the skill. It does nothing when the
    /// shot lies on the green or when shot_land_type is MAX.
    /// </summary>
    void Activate_Bonnie(BonnieUseSkillEvent skill)
    {
        if (shot_land_type == eShotLandType.GREEN || shot_land_type == eShotLandType.MAX)
        {
            return;
        }

        // The wind is written to three places: the fields here, the shot_init of the game in
        // progress, and game_environment. Readers of any of them then see the same wind.
        wind_dir = (eWindDir)skill.WindDir;
        wind_speed = skill.WindSpeed;

        // The CommonDataCenter copies keep the raw WindDir value, while the field above holds it
        // cast to eWindDir.
        CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = skill.WindDir;
        CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = skill.WindSpeed;

        CommonDataCenter.game_environment.wind_dir = skill.WindDir;
        CommonDataCenter.game_environment.wind_speed = skill.WindSpeed;

        // SetWindControl is called only after all three copies hold the new wind, so it works from
        // the updated values.
        SetWindControl();

        // WindMeter.Effect_Set_On is passed to InitStory as the callback. This is the only skill
        // handler that hands the story a non-null action.
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx,
                                              new System.Action(InGameUI.WindMeter.Effect_Set_On));
        // ShowStory uses the same story type and stage game_idx that InitStory was just given.
        // Every handler in this file keeps that Init-then-Show order.
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }

    /// <summary>
    /// The skill's own data is not read here; its only effect is the BOSS_SKILL story for the
    /// current stage.
    /// </summary>
    void Activate_Malena_Self(MalenaUseSkillToSelfEvent skill)
    {
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }

    void Activate_Malena_Player(MalenaUseSkillToPlayerEvent skill)
    {
        // The skill index is stored in shot_init before the message is sent, so it is already in
        // place when ON_ITEM_OR_SKILL_USED goes out.
        ShotInfo.shot_init.used_skill_idx = skill.SkillIndex;
        // SendMessageStatic routes through the message table filled in SetStateFunc, where
        // ON_ITEM_OR_SKILL_USED maps to MsgFunc_ON_ITEM_OR_SKILL_USED.
        SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);

        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }

    void Activate_Alice_Self(AliceUseSkillToSelfEvent skill)
    {
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.UNDEFINED)
        {

        }
        else
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
            {
            }
        }

        // Whatever the game mode, this handler ends by initialising and showing the stage's
        // BOSS_SKILL story.
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }

    void Activate_Alice_Player(AliceUseSkillToPlayerEvent skill)
    {
        // Adds an ability bonus of type GB_INC_POWER_GAUGE_SPEED_THEME_PERCENTAGE whose value is
        // the skill's DecreaseRate. The bonus is added first, so it is already registered when the
        // used message follows.
        CommonDataCenter.AddAbility(new AbilityHelper.AbilityBonus(eEnchantBonusType.GB_INC_POWER_GAUGE_SPEED_THEME_PERCENTAGE, skill.DecreaseRate));
        SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);

        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }

    void Activate_Jam_Player(JamUseSkillEvent skill)
    {
        // Adds a GB_DEC_PUTTING_GUIDE_LENGTH_SKILL bonus with the skill's DecreaseRate, then
        // announces the change through ON_ITEM_OR_SKILL_USED, in the same order as the Alice
        // handler.
        CommonDataCenter.AddAbility(new AbilityHelper.AbilityBonus(eEnchantBonusType.GB_DEC_PUTTING_GUIDE_LENGTH_SKILL, skill.DecreaseRate));
        SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);

        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }

    void Activate_Setti_Player(SettiUseSkill skill)
    {
        // Activates the flying item object whose id the skill carries. Unlike the Malena, Alice
        // and Jam player handlers, this one sends no ON_ITEM_OR_SKILL_USED message.
        Flying_ItemManager.instance.Obj_SetActive(skill.ObjectId);

        // The story step is the same as in the other handlers: BOSS_SKILL for the current stage
        // game_idx, with no callback.
        StoryScriptManager.Instance.InitStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx, null);
        StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.BOSS_SKILL, CommonDataCenter.m_GlobalStageModeData.game_idx);
    }
}
