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
}
