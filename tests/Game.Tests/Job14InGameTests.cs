using System.Reflection;
using GARVEDEX;
using Shared;
using UnityEngine;
using Xunit;

// Job 14: the in-game round (Scene_InGameGlobal): Loader_InGame, GameManager and its StateMachine, ModeFactory and
// ModeProcessor, Ball's and the Caddie's states, the wind meter (InGameUI_WindMiter), score and hole result (NSUtils.GetShotName, HoleResult).
public class Job14InGameTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void InGameSceneWakesTheGameManagerWithTheStageProcessorAndRunsItsInitState()
    {
        Engine.Reset();
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
        CommonDataCenter.m_StageModeData = new SC_EnterStageModeHoleCheck { error_info = new ErrorInfo(eErrorCode.ERR_WRONG_PARAMS, "") };
        Application.LoadLevel("Scene_InGameGlobal");
        Engine.RunFrames(3);

        GameManager gm = GameManager.instance;
        Assert.NotNull(gm);
        var processor = (ModeProcessor)typeof(GameManager).GetField("m_Processor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gm);
        Assert.IsType<StageModeProcessor>(processor);
        Assert.Equal("StageMode", processor.modeName);   // INIT's enter ran the processor's hole setup
        Assert.Equal(-1, gm.PacketResult[(int)eInGameProcessType.HOLE_META]);
        Assert.Equal(InGameState.INIT, gm.GetState());   // a failed hole check keeps the round waiting
        Assert.IsType<StageModeProcessor>(ModeFactory.CreateProcessor(eGameModeGlobal.CHALLENGE));   // a challenge round is a stage round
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
        Engine.Reset();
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
        Engine.Reset();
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
        Engine.Reset();
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
        new GameObject("GameManager").AddComponent<GameManager>();   // the round the ball reads its skill from
        var go = new GameObject("Ball");
        go.AddComponent<SphereCollider>();
        Rigidbody body = go.AddComponent<Rigidbody>();
        go.AddComponent<FS_ShadowSimple>();
        go.transform.position = new Vector3(0f, 5f, 0f);
        Ball ball = Ball.instance = go.AddComponent<Ball>();
        ball.Initialize(eBallState.Rolling);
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
    public void TheCaddieTakesOffChasesTheLandedBallAndSettlesWhenItRolls()
    {
        Engine.Reset();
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
        Assert.Equal(eCaddieState.IDLE, caddie.GetState());   // a change of state is entered on the next update
        Engine.Step();
        Assert.Equal(eCaddieState.START_FLY, caddie.GetState());
        Assert.True(trail.enabled && trail.time == 1f);
        Engine.RunFrames(2);
        Assert.Equal(eCaddieState.FLYING, caddie.GetState());   // the fly clip's length is up
        Engine.Step();
        Assert.Equal(eCaddieState.END_FLY, caddie.GetState());   // the ball is not in the air
        Engine.RunFrames(10);
        Assert.Equal(eCaddieState.END_FLY, caddie.GetState());
        Assert.True(Vector3.Distance(go.transform.position, ballGo.transform.position) < 25f);   // it came from 50 away

        ball.Initialize(eBallState.Rolling);
        Engine.RunFrames(2);
        Assert.Equal(eCaddieState.LAND, caddie.GetState());
    }
}
