using System.Linq;
using System.Reflection;
using GARVEDEX;
using Shared;
using UnityEngine;
using Xunit;

// The in-game round (Scene_InGameGlobal): a step's round from its start on the map through its shots, scoreboards
// and result back to the map (Loader_InGame, GameManager and its StateMachine, ModeFactory and ModeProcessor), Ball's and the
// Caddie's states, the wind meter (InGameUI_WindMiter), score and hole result (NSUtils.GetShotName, HoleResult).
public class InGameTests : IClassFixture<GameServerFixture>
{
    /// <summary>
    /// The round's hit button pressed a frame after the gauge shows, as a player's finger presses it, held while the gauge's
    /// marker comes down to the given point and let go there (in frames of 2 ms near it: a finger lets go between frames).
    /// </summary>
    internal static void HoldShot(GameManager gm, float x)
    {
        GameObject button = gm.InGameUI.Btn_Hit.gameObject;
        Transform marker = gm.InGameUI.ShotGauge.Accuracy_Arrow;
        Engine.Step();
        Assert.True(UICamera.Press(button));
        Assert.True(Engine.RunUntil(() => marker.localPosition.x <= x + 20f, 5f));
        for (int i = 0; i < 100 && marker.localPosition.x > x; i++) Engine.Step(0.002f);
        Assert.True(UICamera.Release(button));
    }

    /// <summary>
    /// The hole played as the player plays it, shot after shot from where the ball rests until the hole's scoreboard: each
    /// held on the hit button (the gauge in its press mode) until the marker is on the gauge's recommended pin; a putt near the
    /// cup, which the round plays itself, waited for. Stops after the given shots, or at any of the given states (the
    /// scoreboard's by default); gives the strokes taken.
    /// </summary>
    internal static int PlayHole(GameManager gm, int shots = 8, params InGameState[] end)
    {
        if (end.Length == 0) end = new[] { InGameState.SCOREBOARD };
        for (int strokes = 0; ; strokes++)
        {
            Assert.True(Engine.RunUntil(() => gm.GetState() is InGameState.SHOT_STEP_1 or InGameState.PUTT_STEP_1 || end.Contains(gm.GetState()), 60f));
            if (end.Contains(gm.GetState()) || strokes == shots) return strokes;
            Assert.True(strokes < 8);
            if (!gm.isRunAutoPutting) HoldShot(gm, gm.InGameUI.ShotGauge.Shot_Recommend_Pin.localPosition.x + 5f);
            Assert.True(Engine.RunUntil(() => gm.GetState() is InGameState.FLYING or InGameState.NICE_SHOT_FLYING or InGameState.PUTT_ROLLING, 5f));
        }
    }

    /// <summary>The board's rows revealed one after another, each row's end told to its board: the last row's last cell popped in,
    /// and no "no receiver" line in the game's log.</summary>
    internal static void Revealed(Panel_Scoreboard board, int rows)
    {
        Assert.True(Engine.RunUntil(() => board.UserRanks[rows - 1].label_Holes.Last().GetComponent<TweenScale>().tweenFactor == 1f, 10f));
        Engine.RunUntil(() => false, 0.5f);
        Assert.False(ScreenRig.Logged("has no receiver"));
    }

    [Fact]
    public void AStepsRoundWaitsForThePlayersShotsAndEndsOnItsResultAndTheMap()
    {
        Panel_SelectStep step = StageTests.OpenLicence(3);   // step 111010: maps 701 and 702, one tee peg
        GameServerStandIn.Player.Current.userInfo.teepeg = 9;
        Assert.True(ScreenRig.Tap(step, "OnBtn_GameStart", step.Btn_StartStep.Btn_Go.GetComponent<UIButton>()));
        Assert.True(ScreenRig.Await("GAME/StartStage"));
        Assert.Equal((eGameModeGlobal.STAGE, 111010, 8), (CommonDataCenter.GameModeGlobal, CommonDataCenter.m_GlobalStageModeData.game_idx, (int)CommonDataCenter.GetTEEPEG()));
        Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance.GetState() == InGameState.READY_TO_SHOT, 20f));
        GameManager gm = GameManager.instance;
        Assert.IsType<StageModeProcessor>(typeof(GameManager).GetField("m_Processor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gm));
        Engine.RunFrames(30);
        Assert.Equal(InGameState.SHOT_STEP_1, gm.GetState());   // it waits for the player's shot
        Assert.Equal(("4m/s", eWindDir.RIGHT), (gm.InGameUI.WindMeter.Label_Wind.text, GameManager.wind_dir));   // in the wind served for map 701's tee shot
        InGameUI_ShotGauge gauge = gm.InGameUI.ShotGauge;
        HoldShot(gm, gauge.Shot_Recommend_Pin.localPosition.x + 50f);   // let go short of the timing zone (43 either side of the pin)
        Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.SHOT_STEP_1, 5f));   // the tee shot refused
        Assert.DoesNotContain("GAME/StageDoShot", ScreenRig.Requests);
        HoldShot(gm, gauge.Shot_Recommend_Pin.localPosition.x + 1f);
        Assert.True(gauge.Perfect_Shot_Effect.activeSelf);   // let go on the pin: a perfect tee shot

        int strokes = 1 + PlayHole(gm);   // on to the green, putted into the cup
        Assert.Contains("GAME/StageDoShot", ScreenRig.Requests);
        var board = PanelManager.GetPanel("InGame_Scoreboard3").GetComponent<Panel_Scoreboard>();
        Assert.True(board.UserRanks[0].sprite_CurrentHoles[0].gameObject.activeSelf);   // the hole just played
        Assert.Equal((strokes - 3).ToString("+0;-0;0"), board.UserRanks[0].label_Holes[0].text);   // its strokes against par 3
        Revealed(board, 1);
        Assert.True(ScreenRig.Tap(board, "OnClick_Next"));
        Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance != gm, 10f));   // the next hole
        gm = GameManager.instance;
        Assert.Equal(702, CommonDataCenter.Provider.CurrentMapID());

        Assert.Equal(1, PlayHole(gm, 1));   // the tee shot, through map 702's warp by the tee, out at its exit 54 m on
        Assert.True(ScreenRig.Logged("\"obtained_object_list\":[2") && CommonDataCenter.m_LastShotInfo.last_shot_z > 180f);   // past where a tee shot stops
        strokes = 1 + PlayHole(gm);
        Assert.True(ScreenRig.Logged("\"obtained_object_list\":[1]"));   // its coin over the cup, taken as the ball went in
        Assert.Contains("GAME/EndGame", ScreenRig.Requests);
        board = PanelManager.GetPanel("InGame_Scoreboard3").GetComponent<Panel_Scoreboard>();
        Assert.True(board.UserRanks[0].sprite_CurrentHoles[1].gameObject.activeSelf);
        Assert.Equal((strokes - 3).ToString("+0;-0;0"), board.UserRanks[0].label_Holes[1].text);
        Assert.True(ScreenRig.Tap(board, "OnClick_Next"));
        Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.SCOREBOARD_RESULT, 5f));   // the last hole's board leads to the step's result
        var result = PanelManager.GetPanel("InGameUI_StageResult").GetComponent<InGameUI_StageResult>();
        Assert.True(Engine.RunUntil(() => result.btnObj[1].activeInHierarchy, 10f));
        Assert.Equal("ob_21", result.sprite_StageState.spriteName);   // cleared
        for (int i = 0; i < 3; i++) Assert.Equal("score_10", result.missionInfo.Slot_Mission[i].sprite_SuccessAndFailed.spriteName);   // step 111010's three missions cleared
        Assert.Equal("popup_box_01", result.missionInfo.Slot_Mission[0].sprite_MissionBG.spriteName);   // slot 0's, the required mission's box
        Assert.Equal(2, result.starObjs.Count(s => s.activeSelf));   // a star for each of its two optional missions (111011 is the required one)
        Assert.Equal(3 + 3, CommonDataCenter.m_GlobalStageModeData.aquired_star);   // the first clear earns its three missions' stars (level 1 each)
        Assert.True(UICamera.Click(result.btnObj[1]));
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_GameChoice" && StageGlobal_Main.instance != null, 10f));
        Engine.RunFrames(10);
        CommonDataCenter.m_GlobalStageModeData.theme_progress.Clear();
        CommonDataCenter.SendPKGetStageProgress();   // as the next login asks: the licence goes on at its next step
        Assert.True(ScreenRig.Await("GAME/GetStageProgress"));
        Assert.Equal(2, CommonDataCenter.m_GlobalStageModeData.get_license_info(111000).progress);
    }

    [Fact]
    public void ARoundLeftUnfinishedGoesOnAtItsHoleAndReplaysItsStoredShot()
    {
        StageTests.Lobby(3);
        CommonDataCenter.m_userInfo.resentlyStageIndex = 111010;
        CommonDataCenter.m_TransitSceneData = new SC_TransitScene { scene_num = (byte)eTransitSceneType.GO_ON_STAGEMODE, mapOrder = 1 };   // the login's answer: left on its second hole
        CommonDataCenter.TransitScene();   // as the lobby's check for a game to go on with does
        Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance.GetState() == InGameState.SHOT_STEP_1, 20f));
        Assert.Equal(702, CommonDataCenter.Provider.CurrentMapID());
        Assert.True(Engine.RunUntil(() => GameManager.instance.GetState() == InGameState.NICE_SHOT_FLYING, 5f));   // no aim: the stored shot flies
        Assert.DoesNotContain("GAME/StageDoShot", ScreenRig.Requests);
    }

    [Fact]
    public void ARoundGoneOnWithReplaysTheShotItKeptAsItWasPlayed()
    {
        StageTests.Lobby(3);
        CommonDataCenter.m_userInfo.resentlyStageIndex = 111010;
        var tee = new ShotProgress { power_gauge_amount = 0.8f, decided_shot_distance = 160f, is_perfect_shot = 1 };   // a perfect tee shot at 80 %
        CommonDataCenter.m_TransitSceneData = new SC_TransitScene { scene_num = (byte)eTransitSceneType.GO_ON_STAGEMODE, mapOrder = 1, shot_info = tee };
        CommonDataCenter.TransitScene();
        Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance.GetState() == InGameState.PERFECT_SHOT, 20f));   // replayed as the perfect shot it was
        Assert.Equal(0.8f, GameManager.instance.ShotInfo.power_gauge_amount);

        StageTests.Lobby(3);
        CommonDataCenter.m_userInfo.resentlyStageIndex = 111010;
        var putt = new ShotProgress { shot_angle = Mathf.PI, power_gauge_amount = 0.2f, decided_shot_distance = 5f };   // a putt at the cup
        putt.shot_init.shot_number = 2;
        putt.shot_init.start_z = 145f;   // 5 m short of map 702's cup, on its green
        CommonDataCenter.m_TransitSceneData = new SC_TransitScene { scene_num = (byte)eTransitSceneType.GO_ON_STAGEMODE, mapOrder = 1, shot_info = putt };
        CommonDataCenter.TransitScene();
        Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance.GetState() == InGameState.PUTT_ROLLING_END, 20f));
        Assert.True(Ball.instance.isHoleIn);   // holed, as it was
        Assert.DoesNotContain("GAME/StageDoShot", ScreenRig.Requests);
    }

    [Fact]
    public void ShotTitlesFollowStrokesAgainstParUpToFiveEitherWay()
    {
        Assert.Equal("ALL_TITLE_GIVE_UP", NSUtils.GetShotName(0, 4));   // no strokes: gave up
        Assert.Equal("ALL_TITLE_HOLE_IN_ONE", NSUtils.GetShotName(1, 3));
        Assert.Equal("ALL_TITLE_EAGLE", NSUtils.GetShotName(2, 4));
        Assert.Equal("+5", NSUtils.GetShotName(9, 4));
        Assert.Equal("ALL_TITLE_GIVE_UP", NSUtils.GetShotName(10, 4));
    }

    [Fact]
    public void HoleResultShowsEffectsForParOrBetterAndASpriteOtherwise()
    {
        ScreenRig.Reset();
        var result = new GameObject("HoleResult").AddComponent<HoleResult>();
        result.sprite_HoleResult = new GameObject("sprite").AddComponent<UISprite>();
        result.resultEffect_Objs = new GameObject[5];
        for (int i = 0; i < 5; i++) result.resultEffect_Objs[i] = new GameObject("effect" + i);
        result.Init();
        Assert.DoesNotContain(result.resultEffect_Objs, e => e.activeSelf);

        result.ShowResult(NSUtils.CalcHoleResult(4, 3, eShotResultType.HOLE_IN));
        Assert.True(result.resultEffect_Objs[(int)eHoleResultType.BIRDIE].activeSelf);
        Assert.False(result.sprite_HoleResult.gameObject.activeSelf);

        result.Init();
        result.ShowResult(NSUtils.CalcHoleResult(3, 5, eShotResultType.HOLE_IN));
        Assert.Equal(("d_bogey", true), (result.sprite_HoleResult.spriteName, result.sprite_HoleResult.gameObject.activeSelf));
        Assert.DoesNotContain(result.resultEffect_Objs, e => e.activeSelf);
        result.ShowResult(eHoleResultType.FAIL);
        Assert.Equal("failure", result.sprite_HoleResult.spriteName);
    }

    [Fact]
    public void WindMeterFollowsTheRoundsWindBySpeedBand()
    {
        ScreenRig.Reset();
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
        new GameObject("GameManager").AddComponent<GameManager>();
        var meter = new GameObject("WindMeter").AddComponent<InGameUI_WindMiter>();
        Program.Fill(meter, 2);
        meter.wind_arrow.AddComponent<MeshRenderer>();
        meter.wind_arrow.AddComponent<TweenPosition>();
        meter.wind_arrow.AddComponent<TweenScale>();
        meter.Effect_Blur.AddComponent<TweenAlpha>();
        TweenRotation spin = meter.sprite_bg.gameObject.AddComponent<TweenRotation>();
        meter.arrow_material = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
        meter.Wind_Effects = new[] { new GameObject("e0"), new GameObject("e1"), new GameObject("e2") };
        GameManager.wind_speed = 5;
        GameManager.wind_dir = eWindDir.LEFT;
        Engine.Step();
        meter.Effect_Set_On();
        Assert.Equal(("5m/s", "wind_03"), (meter.Label_Wind.text, meter.sprite_bg.spriteName));
        Assert.Same(meter.arrow_material[1], meter.wind_arrow.GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(meter.Wind_Effects, e => e.activeSelf));
        Assert.Equal(9f / 5f, spin.duration, 4);   // 40 m/s a turn: one turn in 1.8 s at 5 m/s
        Assert.True(meter.Effect_Blur.activeSelf);

        GameManager.wind_speed = 0;
        Engine.Step();
        Assert.Equal(("0m/s", "wind_02"), (meter.Label_Wind.text, meter.sprite_bg.spriteName));
        Assert.False(meter.wind_arrow.activeSelf);
        Assert.False(spin.enabled);
    }

    [Fact]
    public void ARollingBallThatCreepsUnderOneIsStoppedThreeSecondsLater()
    {
        ScreenRig.Reset();
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
        new GameObject("GameManager").AddComponent<GameManager>();   // the round the ball reads its skill from
        var go = new GameObject("Ball");
        go.AddComponent<SphereCollider>();
        Rigidbody body = go.AddComponent<Rigidbody>();
        go.AddComponent<FS_ShadowSimple>();
        go.transform.position = new Vector3(0f, 5f, 0f);
        Ball ball = Ball.instance = go.AddComponent<Ball>();
        ball.Initialize(eBallState.Rolling);
        body.useGravity = false;   // as on flat ground
        body.velocity = new Vector3(0f, 0f, 2f);
        Engine.RunFrames(120);
        Assert.Equal(eBallState.Rolling, ball.GetState());   // still rolling fast: no timer

        body.velocity = new Vector3(0f, 0f, 0.5f);
        Engine.RunFrames(80);
        Assert.Equal(eBallState.Rolling, ball.GetState());
        Engine.RunFrames(15);
        Assert.Equal(eBallState.Stop, ball.GetState());
        Assert.Equal(Vector3.zero, body.velocity);
    }

    [Fact]
    public void AReplaySkippedSendsItsSkipAndTheNextReplayRollsOverTheCupToItsEndAndItsResult()
    {
        ScreenRig.Reset();
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        var go = new GameObject("Ball");
        go.AddComponent<SphereCollider>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<FS_ShadowSimple>();
        Ball ball = Ball.instance = go.AddComponent<Ball>();
        ball.BallTrailObj = new GameObject("BallTrailObj");
        Engine.Step();
        GameManager.ball = ball;
        Vector3 cup = Ground.HOLECUP_POSITION;
        Ground.HOLECUP_POSITION = new Vector3(0f, 0f, 5f);   // on the replayed shot's line, 5 short of its end
        FieldInfo production = typeof(GameManager).GetField("pvpProduction", BindingFlags.NonPublic | BindingFlags.Instance);
        var shot = new SC_UserShotResultNotify { ground = eShotResultType.FAIRWAY, epos = new Vec3 { z = 10f } };
        try
        {
            ball.Activate_PVP_Replay(shot);
            ball.Stop_PVP_Replay(true);   // the player's skip, as GameManager's skip button sends it
            Assert.Equal("NEXT", production.GetValue(gm).ToString());

            ball.Activate_PVP_Replay(shot);   // the next replay, rolled on to its end
            ball.SendMessage(eBallMessage.TRANSIT_PVP_FORCEMOVE);
            Assert.True(Engine.RunUntil(() => ball.GetState() == eBallState.PVP_STOP, 10f));
            Assert.True(go.transform.position.z > 9.8f, "stopped at " + go.transform.position);   // over the cup, not in it
            Assert.Equal("SHOT_RESULT", production.GetValue(gm).ToString());   // its result shown, not skipped
        }
        finally { Ground.HOLECUP_POSITION = cup; }
    }

    [Fact]
    public void TheCaddieTakesOffChasesTheLandedBallAndSettlesWhenItRolls()
    {
        ScreenRig.Reset();
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
        new GameObject("GameManager").AddComponent<GameManager>();
        var ballGo = new GameObject("Ball");
        ballGo.AddComponent<SphereCollider>();
        ballGo.AddComponent<Rigidbody>();
        ballGo.AddComponent<FS_ShadowSimple>();
        ballGo.transform.position = new Vector3(0f, -6f, -50f);
        Ball ball = Ball.instance = ballGo.AddComponent<Ball>();
        var go = new GameObject("Caddie");
        Animation clips = go.AddComponent<Animation>();
        foreach (string name in new[] { "basic", "boggy", "idle", "par", "fly", "enter" })   // a model without a START clip
            clips.AddClip(new AnimationClip(), name);
        TrailRenderer trail = go.AddComponent<TrailRenderer>();
        Caddie caddie = go.AddComponent<Caddie>();
        Engine.Step();
        Assert.Equal(eCaddieState.IDLE, caddie.GetState());

        caddie.SendMessage(eCaddieMessage.TransitToFly);
        Assert.Equal(eCaddieState.START_FLY, caddie.GetState());
        Assert.True(trail.enabled && trail.time == 1f);
        Engine.Step();
        Assert.Equal(eCaddieState.FLYING, caddie.GetState());   // the fly clip's length is up
        Engine.Step();
        Assert.Equal(eCaddieState.END_FLY, caddie.GetState());   // the ball is not in the air
        Engine.RunFrames(30);
        Assert.Equal(eCaddieState.END_FLY, caddie.GetState());
        Assert.True(Vector3.Distance(go.transform.position, ballGo.transform.position) < 25f);   // it came from 50 away

        ball.Initialize(eBallState.Rolling);
        Engine.Step();
        Assert.Equal(eCaddieState.LAND, caddie.GetState());
    }
}
