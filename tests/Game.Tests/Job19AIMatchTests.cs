using System.Collections.Generic;
using System.Reflection;
using Shared;
using UnityEngine;
using Xunit;

// Job 19: the AI match (Scene_InGameGlobal_AI): Loader_InGame_AI, GameManager_AI with ModeFactory_AI picking
// AIModeProcessor, and AIGameManager, the bot that plays it (AutoPlaySequence is tested with job 20's cut-scene).
public class Job19AIMatchTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void AIMatchSceneWakesItsGameManagerWithTheAIProcessorAndRunsItsInitState()
    {
        Engine.Reset();
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.AI;   // as the lobby's AI match button sets it
        CommonDataCenter.m_AIModeData.map_info = new List<int> { 999999 };   // a hole whose map no table holds
        CommonDataCenter.m_AIModeData.maplist_idx = 0;
        Application.LoadLevel("Scene_InGameGlobal_AI");
        Engine.RunFrames(3);

        GameManager_AI gm = GameManager_AI.instance;
        Assert.NotNull(gm);
        var processor = (ModeProcessor_AI)typeof(GameManager_AI).GetField("m_Processor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gm);
        Assert.IsType<AIModeProcessor>(processor);
        Assert.Equal("AiMode", processor.modeName);   // INIT's enter ran the processor's hole setup
        Assert.Equal(-1, gm.PacketResult[(int)eInGameProcessType.HOLE_META]);   // no map for the hole
        Assert.Equal(InGameState.INIT, gm.GetState());
    }

    [Fact]
    public void TheBotsCalmCourseDrawsOnlyLightWindInEightDirectionsAndTheRoundTakesIt()
    {
        Engine.Reset();
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.AI;
        new GameObject("GameManager_AI").AddComponent<GameManager_AI>();
        AIGameManager bot = AIGameManager.Instance;
        bot._EnvironmentLevel = AIGameManager.eEnvironmentLevel.LOW;
        var speeds = new HashSet<int>();
        var dirs = new HashSet<int>();
        for (int i = 0; i < 300; i++)
        {
            bot.SetGameEnvironment();
            speeds.Add(CommonDataCenter.game_environment.wind_speed);
            dirs.Add(CommonDataCenter.game_environment.wind_dir);
            Assert.Equal(CommonDataCenter.game_environment.wind_speed, GameManager_AI.wind_speed);
            Assert.Equal(CommonDataCenter.game_environment.wind_dir, (byte)GameManager_AI.wind_dir);
        }
        Assert.Equal(new HashSet<int> { 0, 1, 2 }, speeds);
        Assert.Equal(new HashSet<int>(System.Linq.Enumerable.Range(0, 8)), dirs);
    }

    [Fact]
    public void TheLobbysAIMatchAsksForAListedOpponentAndPicksAListedMap()
    {
        Panel_MainGlobal main = Job05LobbyTests.Open();
        CommonDataCenter.lastAiNick = "Birdie";   // the last match's opponent is not drawn again
        main.OnBtn_AIGame();   // its button shows in the editor only
        Assert.True(ScreenRig.Await("RECORD/GetPersonalData"));
        Assert.Equal("Eagle", CommonDataCenter.oppenentAiData.nick);   // the opponent the server answered for
        Assert.Contains(CommonDataCenter.m_AIModeData.game_idx, new[] { 701, 702 });
    }

    [Fact]
    public void TheLobbysTutorialRunningDoesNotReachIntoTheAIRoundsShots()
    {
        Engine.Reset();
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.AI;
        GameManager_AI gm = new GameObject("GameManager_AI").AddComponent<GameManager_AI>();
        Program.Fill(gm, 1);
        Tutorial_Manager.Instance.is_tutorial = true;   // the lobby's tutorial, left running
        var thrown = new List<string>();
        System.Action<string, string, LogType> heard = (m, stack, t) => { if (t == LogType.Exception) thrown.Add(stack); };
        Debug.logged += heard;
        try
        {
            gm.SetState(InGameState.FLYING_END);
            Engine.Step();
            gm.SetState(InGameState.SHOT_RESULT);   // the shot's answer came
            Engine.Step();
        }
        finally { Debug.logged -= heard; Tutorial_Manager.Instance.is_tutorial = false; }
        Assert.DoesNotContain(thrown, s => s.Contains("OnExit_FLYING_END"));
    }

    [Fact]
    public void TheAIRoundsAutoButtonsWorkTheAIRound()
    {
        Engine.Reset();
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.AI;
        CommonDataCenter.m_AIModeData.map_info = new List<int> { 999999 };
        CommonDataCenter.m_AIModeData.maplist_idx = 0;
        Application.LoadLevel("Scene_InGameGlobal_AI");
        Engine.RunFrames(3);
        InGameUIGlobal_AI ui = InGameUIGlobal_AI.instance;
        try
        {
            ui.OnPress_Btn_Auto();
            Assert.Equal("SEMI_AUTO", ui.AutoTypeLabel.text);
            GameManager_AI.instance.isRunAutoPutting = true;   // a putt already rolling: the auto shot waits for it
            ui.OnPress_Btn_Hit();
            Assert.Equal(InGameState.INIT, GameManager_AI.GetCurrentState());
        }
        finally { AutoGameManager.Instance.SetAutoGameType(eAutoGameType.MANUAL); }
    }
}
