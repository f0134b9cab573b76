using System.Collections.Generic;
using System.Linq;
using Shared;
using UnityEngine;
using Xunit;

// The course objects that act on the ball (Inhaler, Fan, ConveyorBelt, warps and pipes placed by
// Flying_ItemManager from FlyingObjTable), through their collision handlers under the engine loop.
public class CourseObjectTests : IClassFixture<GameServerFixture>
{
    static Ball NewBall(Vector3 at)
    {
        var go = new GameObject("Ball");
        go.AddComponent<SphereCollider>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<FS_ShadowSimple>();
        go.transform.position = at;
        Ball ball = go.AddComponent<Ball>();
        ball.BallTrailObj = new GameObject("trail");
        Ball.instance = ball;
        return ball;
    }

    [Fact]
    public void InhalerPullsTheBallInCarriesItToTheExitAndShootsItOut()
    {
        Engine.Reset();
        var inhaler = new GameObject("Inhaler").AddComponent<Inhaler>();
        inhaler.exitObject = new GameObject("exit");
        inhaler.exitObject.transform.position = new Vector3(0f, 0f, -30f);
        inhaler.exitObject.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        inhaler.exitSpeed = 12f;
        var ball = new GameObject("ball");
        Collider col = ball.AddComponent<SphereCollider>();
        Rigidbody body = ball.AddComponent<Rigidbody>();
        ball.transform.position = new Vector3(0f, 0f, 5f);
        Engine.Step();

        inhaler.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = col });
        Assert.True(col.isTrigger && !body.useGravity);
        Engine.Step();   // near enough: snapped into the inhaler
        Assert.Equal(Vector3.zero, ball.transform.position);
        Engine.Step();   // carried toward the exit
        Assert.Equal(-10f, body.velocity.z, 3);

        ball.transform.position = new Vector3(0f, 0f, -25f);
        Engine.RunFrames(2);
        Assert.True(Vector3.Distance(inhaler.exitObject.transform.position, ball.transform.position) < 0.5f);   // shot out from the exit
        Assert.True(!col.isTrigger && body.useGravity);
        Assert.Equal(12f, body.velocity.x, 3);   // along the exit's forward
        Assert.Equal(0f, body.velocity.z, 3);
        Engine.Step();
        Assert.Equal(12f, body.velocity.x, 3);   // released
    }

    [Fact]
    public void FanBlowsByItsHeadingWhileTheBallIsInsideAndLetsGoOnExit()
    {
        Engine.Reset();
        var fan = new GameObject("Fan");
        var box = fan.AddComponent<BoxCollider>();
        box.size = new Vector3(4f, 10f, 4f);
        fan.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
        Fan f = fan.AddComponent<Fan>();
        f.object_type = eFlying_ObjectType.FAN;
        f.sub_type = 3;
        f.value = 20;
        f.speed = 0f;
        Ball ball = NewBall(new Vector3(0f, 20f, -50f));
        Engine.Step();
        Assert.Equal((30f, 15f), (box.size.y, box.center.y));   // grown upward by value

        fan.SendMessage("OnTriggerEnter", ball.collider);
        Assert.Equal(NSUtils.GetRealWindDir(eWindDir.LEFT), ball.addWindDir);
        Assert.Equal(3, ball.addWindSpeed);
        Assert.False(ball.windFly);   // not rolling on the ground: only the wind changes

        fan.SendMessage("OnTriggerExit", ball.collider);
        Assert.Equal((Vector3.zero, (byte)0), (ball.addWindDir, ball.addWindSpeed));
    }

    [Fact]
    public void ConveyorBeltCarriesTheBallOnlyWhileItIsOverTheBelt()
    {
        Engine.Reset();
        var belt = new GameObject("Belt");
        belt.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
        belt.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        ConveyorBelt conveyor = belt.AddComponent<ConveyorBelt>();
        Ball ball = NewBall(new Vector3(0f, 1f, 0f));
        Engine.Step();
        Assert.Equal("ConveyorBelt", belt.tag);

        belt.SendMessage("OnCollisionEnter", new Collision { collider = ball.collider });
        Assert.True(ball.collider.isTrigger && !ball.rigidbody.useGravity);
        Engine.Step();
        Assert.Equal(10f, ball.rigidbody.velocity.z, 3);   // (-1,0,0) turned by the belt's 90 degrees

        ball.transform.position = new Vector3(0f, 1f, 3f);   // past the belt's edge
        Engine.Step();
        Assert.True(!ball.collider.isTrigger && ball.rigidbody.useGravity);
        ball.rigidbody.velocity = Vector3.zero;
        Engine.Step();
        Assert.Equal(0f, ball.rigidbody.velocity.z);   // no longer carried, only falling
    }

    [Fact]
    public void WarpsAndPipesSendTheBallToTheExitTheirSubTypeNames()
    {
        ScreenRig.Reset();
        ScreenRig.Tables();
        CommonDataCenter.m_GlobalStageModeData.SetMapIndices(new List<int> { 701 });   // the round of map 701, waiting at INIT for its hole
        CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
        CommonDataCenter.m_StageModeData = new GARVEDEX.SC_EnterStageModeHoleCheck { error_info = new ErrorInfo(eErrorCode.ERR_WRONG_PARAMS, "") };
        // map, idx, x, y, z, type, sub type, visible, once, scale xyz, rotation xyz, reward
        var table = new FlyingObjTable();
        table.SetContext(new StoryTests.StoryFile { Text =
            "DATAROW\t701\t1\t0\t10\t0\t10\t2\t1\t0\t1\t1\t1\t0\t0\t0\t0\n" +     // warp in, to exit idx 2
            "DATAROW\t701\t2\t0\t5\t-40\t12\t15\t1\t0\t1\t1\t1\t0\t0\t0\t0\n" +    // warp out, launch speed 15
            "DATAROW\t701\t3\t20\t0\t0\t17\t4\t1\t0\t1\t1\t1\t0\t0\t0\t0\n" +     // pipe in, to exit idx 4
            "DATAROW\t701\t4\t60\t0\t0\t18\t0\t1\t0\t1\t1\t1\t0\t0\t0\t0\n" });   // pipe out, speed kept
        Assert.True(table.OnReload());
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
        Application.LoadLevel("Scene_InGameGlobal");   // its course objects' manager and prefabs, as the start builds them
        Object.FindObjectOfType<Flying_ItemManager>().WarpOut_Object.transform.rotation = Quaternion.Euler(0f, 90f, 0f);   // this course's exit, turned a quarter
        Ball ball = NewBall(new Vector3(0f, 10f, 0f));
        Engine.Step();
        Flying_ItemManager.CreateRemainingCoins();
        Assert.Equal(4, Flying_ItemManager.GetObjectList().Count);

        ball.transform.position = new Vector3(0f, 10f, 5f);   // flying into the warp's mouth
        ball.rigidbody.velocity = new Vector3(0f, 0f, -10f);
        for (int i = 0; i < 30 && ball.rigidbody.velocity.x < 14f; i++) Engine.Step();
        Assert.True(Vector3.Distance(new Vector3(0f, 5f, -40f), ball.transform.position) < 1f);   // out at the exit
        Assert.Equal(15f, ball.rigidbody.velocity.x, 3);   // along the exit's forward
        Assert.Equal(new byte[] { 1 }, Flying_ItemManager.GetEatList());   // entered once, recorded once
        Assert.Equal(4, Flying_ItemManager.GetObjectList().Count);   // a warp stays for the next ball

        ball.transform.position = new Vector3(20f, 0f, -3f);   // rolling through the pipe's mouth
        ball.rigidbody.velocity = new Vector3(0f, 0f, 7f);
        for (int i = 0; i < 30 && ball.transform.position.x < 60f; i++) Engine.Step();
        Assert.Equal(60f, ball.transform.position.x, 3);
        Assert.Equal(7f, ball.rigidbody.velocity.z, 3);   // its speed kept
    }

    [Fact]
    public void AStepsRoundMeetsEachCourseObjectOnTheTeeShotOfMap703()
    {
        Panel_MainGlobal lobby = StageTests.Lobby(3);
        var theme = new Global_StageTheme { id = 110000 };
        theme.Add(new Global_StageLicence { id = 111000, progress = 2, steps = new Dictionary<string, Global_StageStep>() });   // step 111020: maps 702 and 703
        GameServerStandIn.Player.Current.progress["110000"] = theme;
        CommonDataCenter.SendPKGetStageProgress();
        Assert.True(ScreenRig.Await("GAME/GetStageProgress"));
        Panel_SelectStep step = StageTests.OpenLicence(lobby);
        Assert.True(ScreenRig.Tap(step, "OnBtn_GameStart", step.Btn_StartStep.Btn_Go.GetComponent<UIButton>()));
        Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance.GetState() == InGameState.SHOT_STEP_1, 20f));
        GameManager gm = GameManager.instance;
        InGameTests.PlayHole(gm);   // map 702
        Assert.True(ScreenRig.Tap(PanelManager.GetPanel("InGame_Scoreboard3").GetComponent<Panel_Scoreboard>(), "OnClick_Next"));
        Assert.True(Engine.RunUntil(() => GameManager.instance != gm && GameManager.instance?.GetState() == InGameState.SHOT_STEP_1, 20f));
        gm = GameManager.instance;
        Assert.Equal(703, CommonDataCenter.Provider.CurrentMapID());

        InGameTests.PlayHole(gm, 1, InGameState.FLYING, InGameState.NICE_SHOT_FLYING);   // the tee shot, flying
        var winds = new HashSet<byte>();
        bool caught = false;
        Assert.True(Engine.RunUntil(() =>
        {
            winds.Add(Ball.instance.addWindSpeed);
            caught |= Ball.instance.isRobotHandWarking;
            return gm.GetState() == InGameState.SHOT_STEP_1;
        }, 60f));
        // through the pickups, the check point and the target, into the pipe, out over the fans into the warp, out onto the
        // pudding, off the balloon onto the robot hand, which lets it fall under it
        Assert.True(ScreenRig.Logged("\"obtained_object_list\":[1,2,3,4,5,6,12]"));
        Assert.Equal(new byte[] { 0, 1, 2, 3 }, winds.OrderBy(w => w));   // blown by the fan and the two fans up
        Assert.True(caught);
        Assert.InRange(GameManager.shot_start_pos.z, 111f, 117f);   // let fall under the hand, 6 m long
    }
}
