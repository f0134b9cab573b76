using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Shared;
using UnityEngine;
using Xunit;

// The AI match (Scene_InGameGlobal_AI) from the lobby's AI button: Loader_InGame_AI, GameManager_AI with
// ModeFactory_AI picking AIModeProcessor, AutoGameManager's auto shot, and AIGameManager, the bot that plays it
// (AutoPlaySequence is tested with the story cut-scene's tests).
public class AIMatchTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void TheLobbysAIMatchDrawsAnOpponentAndAMapAndPlaysToTheFirstShotWhoseAutoButtonsWorkTheAIRound()
    {
        PVPTests.LoginToLobby();
        var main = PanelManager.GetPanel("Main_Main").GetComponent<Panel_MainGlobal>();
        CommonDataCenter.lastAiNick = "Birdie";   // the last match's opponent is not drawn again
        try
        {
            Assert.True(ScreenRig.Tap(main, "OnBtn_AIGame"));   // its button shows in the editor only
            Assert.True(ScreenRig.Await("RECORD/GetPersonalData"));
            Assert.Equal("Eagle", CommonDataCenter.oppenentAiData.nick);   // the opponent the server answered for
            Assert.Contains(CommonDataCenter.m_AIModeData.game_idx, new[] { 701, 702 });
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_InGameGlobal_AI" && GameManager_AI.instance != null, 10f));
            GameManager_AI gm = GameManager_AI.instance;
            Assert.IsType<AIModeProcessor>(typeof(GameManager_AI).GetField("m_Processor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gm));
            Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.READY_TO_SHOT, 20f));
            Assert.False(InGameUIGlobal_AI.instance.popupResult.activeInHierarchy);   // no loss popup before a loss

            Tutorial_Manager.Instance.is_tutorial = true;   // the lobby's tutorial, left running: the AI round's shot reads its own
            CommonDataCenter.distanceU = eDistanceUnit.yd;   // the player's unit: the landing marker's distance in it, its height in feet
            Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.SHOT_STEP_1, 10f));
            LandingPointIndicator_AI landing = InGameUIGlobal_AI.instance.LandingPointIndicator;
            Assert.True(Engine.RunUntil(() => landing.Text_Distance.text.EndsWith("yd") && landing.Text_Height.text.EndsWith("ft"), 2f));
            AIGameManager bot = AIGameManager.Instance;   // the bot swings the player's first shot,
            Assert.True(Engine.RunUntil(() => bot._ShotState == eAiShotState.SHOT, 10f));
            bot.shottype = 1;   // waiting for a nice shot: the club's nice zone is met as the gauge first rises
            Engine.RunFrames(30);
            Assert.Equal(eAiShotState.NONE, bot._ShotState);
            Assert.True(Engine.RunUntil(() => Ball_AI.instance.GetState() == eBallState.Fly, 20f));
            Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.SHOT_RESULT, 20f));   // it flies, lands and comes to rest
            Assert.True(Ball_AI.GetBallPos().z > 100f && Mathf.Abs(Ball_AI.GetBallPos().y) < 0.5f);   // down the fairway, on the ground
            Assert.Equal(1, CommonDataCenter.m_AIUserInfoList[0].count[0]);

            var step = typeof(GlobalStageModeData).GetField("m_step_idx", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (bool tutorial in new[] { false, true })   // a nice shot come to rest on the course: the camera zooms in on it,
            {                                                  // but for the first step of a tutorial round
                CommonDataCenter.m_GlobalStageModeData.game_idx = tutorial ? 901010 : 111010;
                step.SetValue(CommonDataCenter.m_GlobalStageModeData, 1);
                CameraManager_AI.SetState_Static(eCameraState.Shot_Bounce_Rolling_NiceShot);
                Engine.RunFrames(3);
                Assert.Equal(tutorial ? eCameraState.Shot_Bounce_Rolling_NiceShot : eCameraState.Shot_ZoomIn, CameraManager_AI.GetCurrentState());
            }

            Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.SHOT_STEP_1, 10f));   // the opponent's turn, from the tee
            Assert.Equal(1, GameManager_AI.aiUserOrder);
            InGameUIGlobal_AI ui = InGameUIGlobal_AI.instance;
            Assert.True(ScreenRig.Tap(ui, "OnPress_Btn_Auto"));   // the auto button
            Assert.Equal("SEMI_AUTO", ui.AutoTypeLabel.text);
            gm.isRunAutoPutting = true;   // a putt already rolling: the auto shot waits for it
            Assert.True(UICamera.Press(ui.Btn_Hit.gameObject) && UICamera.Release(ui.Btn_Hit.gameObject));   // the hit button pressed and let go
            Assert.Equal((int)NetClientLib.ePacketStatus.Idle, gm.PacketResult[(int)NetClientLib.ePACKET_INDEX.PACKET_SC_DO_SHOT]);   // no shot sent

            Assert.True(ScreenRig.Tap(ui, "PVPGoToMain"));   // the round's way out leads back to the lobby
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_MainGlobal", 10f));
        }
        finally
        {
            Tutorial_Manager.Instance.is_tutorial = false;
            CommonDataCenter.distanceU = eDistanceUnit.m;
            AutoGameManager.Instance.SetAutoGameType(eAutoGameType.MANUAL);
            GameServerStandIn.Player.Load();
        }
    }

    [Fact]
    public void TheStepPanelsBotEditingRoundSendsTheBotsTypedAtItsResultToTheServerWithTheEndOfTheGame()
    {
        Panel_SelectStep step = StageTests.OpenLicence(3);   // step 111010: maps 701 and 702
        try
        {
            Assert.True(ScreenRig.Tap(step, "OnBtn_EditBotData"));
            foreach (BotInfoDescItem row in step.PopUp_InputBotSeq.wrapContent.GetComponentsInChildren<BotInfoDescItem>())
                row.input_seq.text = "5";   // the bot to play each hole against, typed in
            Assert.True(ScreenRig.Tap(step, "OnBtn_StartEditingBotData"));
            Assert.True(ScreenRig.Await("GAME/StartStage"));
            for (int hole = 0; hole < 2; hole++)   // each hole played to its board, and on
            {
                Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance.GetState() == InGameState.SHOT_STEP_1, 20f));
                InGameTests.PlayHole(GameManager.instance);
                Assert.True(ScreenRig.Tap(PanelManager.GetPanel("InGame_Scoreboard3").GetComponent<Panel_Scoreboard>(), "OnClick_Next"));
            }
            var result = PanelManager.GetPanel("InGameUI_StageResult").GetComponent<InGameUI_StageResult>();
            Assert.True(Engine.RunUntil(() => result.savePlayDataBox.gameObject.activeInHierarchy, 10f));   // the bots of the round's holes asked for
            var rows = result.savePlayDataBox.wrapContent.GetComponentsInChildren<BotInfoDescItem>();
            Assert.Equal(new[] { "1H 701", "2H 702" }, rows.Select(r => r.label_order.text + " " + r.label_mapId.text));
            (rows[0].input_seq.text, rows[0].input_desc.text, rows[1].input_seq.text, rows[1].input_desc.text) = ("7", "short", "8", "long");
            Assert.DoesNotContain("GAME/EndGame", ScreenRig.Requests);   // the round's end waits for them
            string heard = TableTests.Heard(() =>
            {
                Assert.True(ScreenRig.Tap(result, "OnBtn_SaveBotData"));
                Assert.True(ScreenRig.Await("GAME/EndGame"));
            });
            Assert.Contains("\"modifyDataInfo\":[{\"mapIndex\":701,\"order\":0,\"seq\":7,\"caption\":\"short\"},{\"mapIndex\":702,\"order\":1,\"seq\":8,\"caption\":\"long\"}]", heard);
            Assert.False(result.savePlayDataBox.gameObject.activeSelf);
        }
        finally { CommonDataCenter.isEditingBotData = false; }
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
