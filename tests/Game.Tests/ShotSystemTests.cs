using Shared;
using UnityEngine;
using Xunit;

// The in-game round's shot system (Scene_InGameGlobal), with the club the club changer hands over: the shot and
// putt gauges, ShotPredictor's landing area, the putting guide ball (PuttingBallPredictor), Ball's launch and wind, the
// boost item popup (InGame_Popup_Item) and the club skin's skills (InGameUI_SkillChanger).
public class ShotSystemTests : IClassFixture<GameServerFixture>
{
    /// <summary>The start's round scene on the shipped tables and step 111010, waiting at INIT for its hole, with a one-club bag (a
    /// test wood reaching 200 m, the shipped clubs having no putting guide) handed over by the club changer, the player's ball,
    /// and the tee at the origin aiming at the given point.</summary>
    static GameManager Round(Vector3 aim)
    {
        ScreenRig.Reset();
        ScreenRig.Tables();
        CommonDataCenter.m_GlobalStageModeData.game_idx = 111010;
        CommonDataCenter.m_GlobalStageModeData.SetMapIndices(ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(111010).map);
        CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
        CommonDataCenter.m_StageModeData = new GARVEDEX.SC_EnterStageModeHoleCheck { error_info = new ErrorInfo(eErrorCode.ERR_WRONG_PARAMS, "") };
        // index, name, short name, image, model, v-angle, max distance, usable x5, gauge speed x2, A, B, C, rough x4, bunker x4, gravity, force
        Assert.True(ScreenRig.LoadTable(ClubListTable.Instance, "H2", "1\tDriver\tDR\tdr\t1\t12\t250\t1\t1\t1\t0\t0\t1\t1\t0.01\t1\t0\t0.1\t0.1\t0.2\t0.1\t0.2\t0.2\t0.3\t0.2\t0\t0"));
        Assert.True(ScreenRig.LoadTable(Global_InGameStatVarsTable.Instance,
            $"DATAROW\t1\t{(int)eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH}\t0.01\t0.1",
            $"DATAROW\t2\t{(int)eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED}\t0.001\t0.001",
            $"DATAROW\t3\t{(int)eEnchantBonusType.GB_INC_DISTANCE_METER}\t0.1\t0.1",
            $"DATAROW\t4\t{(int)eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE}\t0.01\t0.01",
            $"DATAROW\t5\t{(int)eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH}\t0.01\t0.01"));
        CommonDataCenter.m_Inventory = new Inventory();
        // item, kind, club index, distance, gauge speed, landing factor, nice zone, penalty cut, putting guide, auto putt, image, model
        Assert.True(ScreenRig.LoadTable(Global_BaseClubItemTable.Instance, "DATAROW\t101\t1\t1\t200\t1.2\t1\t25\t0\t8\t0\tdr\tdr"));
        Assert.True(ScreenRig.LoadTable(Global_BaseClubPassiveOptionTable.Instance, "DATAROW\t101\t99\t99\t1\t0"));   // a passive far above its level
        Assert.True(CommonDataCenter.m_Inventory.AddBaseClubFromInstance(new Global_BaseClubItemInstance { item_seq = 11, item_index = 101 }));
        Assert.True(CommonDataCenter.m_Inventory.AddBuffItemFromInstance(new ItemInstance { item_seq = 21, item_index = 202, remain_count = 0 }));   // the nice-zone boost, none left
        Application.LoadLevel("Scene_InGameGlobal");
        var ballGo = new GameObject("Ball");   // the player's ball, as the round loads it
        foreach (var t in new[] { typeof(SphereCollider), typeof(Rigidbody), typeof(FS_ShadowSimple), typeof(BallEffect) }) ballGo.AddComponent(t);
        Ball.instance = BallManager.cur_ball = ballGo.AddComponent<Ball>();
        Ball.instance.BallTrailObj = new GameObject("trail");
        GameManager gm = GameManager.instance;
        gm.CurrentAbilities = new int[4];
        CommonDataCenter.m_currentCharacterInstance.body.index = 9000;   // the player's body, and its stance values that INIT sets
        gm.InitCustomizeCorrectionValue();
        Engine.Step();
        GameManager.shot_start_pos = Vector3.zero;
        GameManager.recommended_dest = aim;
        foreach (Component ui in new Component[] { gm.InGameUI.ShotGauge, gm.InGameUI.ClubChanger, gm.InGameUI.SKillChanger })
            ui.gameObject.SetActive(true);   // as the round shows them at its first shot
        Engine.Step();
        gm.InGameUI.ClubChanger.Init();
        return gm;
    }

    /// <summary>Gives each widget Transform field that Program.Fill pointed back at its own script's object a child of its own,
    /// as the scene file has it (a gauge's arrows and effects are not the gauge).</summary>
    static GameObject OwnWidgets(GameObject root)
    {
        foreach (var m in root.GetComponentsInChildren<MonoBehaviour>(true))
            foreach (var f in m.GetType().GetFields())
                if (f.FieldType == typeof(Transform) && (Transform)f.GetValue(m) == m.transform)
                {
                    var child = new GameObject(f.Name).transform;
                    child.SetParent(m.transform, false);
                    f.SetValue(m, child);
                }
        return root;
    }

    [Fact]
    public void ShotGaugeTakesPowerFromTheFirstPressAndAPerfectShotAtTheRecommendedPin()
    {
        InGameUI_ShotGauge g = Round(new Vector3(0f, 0f, -150f)).InGameUI.ShotGauge;
        Assert.Equal(251f - 564f * 0.75f, g.Shot_Recommend_Pin.localPosition.x, 2);   // 150 of the wood's 200 m
        g.Init(ShotGauge_Type.SHOT);
        g.Activate();
        for (int i = 0; i < 9; i++) Engine.Step(0.1f);   // the club's gauge fills in 1.2 s
        Assert.Equal(0.75f, g.gaugeValue, 3);
        g.HitPowerPoint();
        Assert.Equal(("75%", ShotGauge_State.Decide_Accuracy), (g.Power_Percent.text, g.GetActiveState()));

        Engine.Step(0.1f);
        g.HitTimingPoint();   // the marker runs on to the top first: left of the good zone, the press is ignored
        Assert.Equal(ShotGauge_State.Decide_Accuracy, g.GetActiveState());
        for (int i = 0; i < 5; i++) Engine.Step(0.1f);   // and comes back down onto the pin at 1.5 s
        g.HitTimingPoint();
        Assert.Equal(ShotGauge_State.End, g.GetActiveState());
        Assert.True(g.isPerfectShot && g.isNiceShot);
        Assert.Equal(0f, g.timingValue);
        Assert.True(g.Perfect_Shot_Effect.activeSelf);
        Assert.Equal(0.75f, g.gaugeValue, 3);   // the power stays as pressed
    }

    [Fact]
    public void ShotGaugeScoresALateGoodShotAndResetsWhenTheMarkerOrThePowerRunsOut()
    {
        InGameUI_ShotGauge g = Round(new Vector3(0f, 0f, -150f)).InGameUI.ShotGauge;
        g.Init(ShotGauge_Type.SHOT);
        g.Activate();
        for (int i = 0; i < 9; i++) Engine.Step(0.1f);
        g.HitPowerPoint();
        for (int i = 0; i < 6; i++) Engine.Step(0.1f);
        Engine.Step(0.05f);   // 1.55 s: past the nice zone's right edge, inside the good zone
        g.HitTimingPoint_Press();
        Assert.Equal(ShotGauge_State.End, g.GetActiveState());
        Assert.False(g.isNiceShot || g.isPerfectShot);
        Assert.Equal(1f + 11f / 30.5f, g.timingValue, 2);   // 11 units into the 30.5 between the nice and good edges
        Assert.False(NSUtils.IsNiceShotTiming(g.timingValue));

        g.Activate();
        for (int i = 0; i < 9; i++) Engine.Step(0.1f);
        g.HitPowerPoint();
        for (int i = 0; i < 7; i++) Engine.Step(0.1f);   // 1.6 s: the marker leaves the good zone unpressed
        Assert.Equal((ShotGauge_State.Stop, 0f), (g.GetActiveState(), g.gaugeValue));   // what the round reads as a cancel

        g.Activate();
        for (int i = 0; i < 24; i++) Engine.Step(0.1f);   // up and down again without a press
        Assert.Equal(ShotGauge_State.Decide_Power, g.GetActiveState());
        Engine.Step(0.1f);   // a second rise is not allowed
        Assert.Equal((ShotGauge_State.Stop, 0f), (g.GetActiveState(), g.gaugeValue));
    }

    [Fact]
    public void ShotPredictorMovesTheLandingAreaWithinTheClubsReachAndWarnsBeyondIt()
    {
        GameManager gm = Round(new Vector3(0f, 0f, -150f));
        ShotPredictor p = gm.ShotPredictor;
        Assert.Equal(0.2f, p.landingArea.transform.localScale.x, 4);   // the club's landing factor 1, scaled

        p.SetPredictorLine(new Vector3(60f, 0f, -80f));   // 100 m off to the side
        Assert.True(Vector3.Distance(new Vector3(60f, 0f, -80f), p.landingArea.transform.localPosition) < 0.01f);
        Assert.Equal(p.landingArea.transform.localPosition, GameManager.recommended_dest);
        Assert.True(Vector3.Distance(new Vector3(60f, 0f, -80f) / 100f, GameManager.shot_direction) < 0.001f);

        p.SetPredictorLine(new Vector3(0f, 0f, -300f));   // beyond the club's 200 m
        Transform warning = p.transform.Find(gm.warnningEffect.name + "(Clone)");
        Assert.True(warning.gameObject.activeSelf);
        Assert.True(Vector3.Distance(new Vector3(0f, 0f, -200.05f), warning.localPosition) < 0.01f);   // at the limit, a quarter of the area's scale on
        Assert.True(Vector3.Distance(new Vector3(60f, 0f, -80f), GameManager.recommended_dest) < 0.01f);   // the aim stays
        p.SetPredictorLine(new Vector3(0f, 0f, -5f));   // nearer than 10 m: ignored
        Assert.False(warning.gameObject.activeSelf);
        Assert.True(Vector3.Distance(new Vector3(60f, 0f, -80f), GameManager.recommended_dest) < 0.01f);

        GameManager.recommended_dest = new Vector3(0f, 0f, -300f);
        p.DefaultPredictorLine();   // a stale aim is drawn at the club's reach
        Assert.True(Vector3.Distance(new Vector3(0f, 0f, -200f), p.landingArea.transform.localPosition) < 0.01f);
    }

    [Fact]
    public void TheBallLeavesAtTheClubsSpeedForTheDecidedDistanceAndTheWindPushesItOnlyHighUp()
    {
        GameManager gm = Round(new Vector3(0f, 0f, -150f));
        gm.ShotInfo.shot_angle = 0f;   // the shot's answer: straight down the course, 150 m
        gm.ShotInfo.decided_shot_distance = 150f;
        GameManager.wind_speed = 6;
        GameManager.wind_dir = eWindDir.RIGHT;
        Physics.gravity = new Vector3(0f, -10f, 0f);   // as the round sets it for its shots (OnEnter_READY_TO_SHOT)
        Ball ball = Ball.instance;
        GameObject go = ball.gameObject;
        go.transform.position = Vector3.up;   // in the air
        ball.Initialize(eBallState.Fly);
        float speed = Mathf.Sqrt(150f * 10f / Mathf.Sin(24f * Mathf.Deg2Rad));   // range formula at the wood's 12 degrees
        Vector3 launch = new Vector3(0f, Mathf.Sin(12f * Mathf.Deg2Rad), -Mathf.Cos(12f * Mathf.Deg2Rad)) * speed;
        Assert.True(Vector3.Distance(launch, ball.rigidbody.velocity) < 0.01f);

        ball.rigidbody.useGravity = false;   // the wind alone changes the velocity
        go.transform.position = new Vector3(0f, 5f, -20f);
        Engine.Step(1f / 30f);
        Assert.True(Vector3.Distance(launch, ball.rigidbody.velocity) < 0.001f);   // low: no wind
        go.transform.position = new Vector3(0f, 20f, -60f);
        Engine.Step(1f / 30f);
        // a 6 m/s crosswind (9 in game units) across the heading: 0.02 x 9 / 9 a 60th of a second, two of them a frame
        Assert.True(Vector3.Distance(launch + new Vector3(-0.04f, 0f, 0f), ball.rigidbody.velocity) < 0.001f);
    }

    [Fact]
    public void PuttingGuideRollsTowardTheCupAtTheClubsPuttSpeedAndStopsAtItsGuideLength()
    {
        GameManager gm = Round(new Vector3(0f, 0f, -150f));
        Vector3 cup = Ground.HOLECUP_POSITION;
        GameManager.shot_start_pos = new Vector3(cup.x, cup.y, cup.z + 10f);   // 10 m short of the cup, aimed at it
        gm.ShotInfo.shot_angle = 0f;
        PuttingBallPredictor guide = gm.PuttingBallPredictor;
        guide.Activate();
        Engine.Step(0.2f);
        Assert.True(Vector3.Distance(GameManager.shot_start_pos + Vector3.up * 0.05f, guide.transform.position) < 0.01f);   // held on the ball for 0.3 s
        for (int i = 0; i < 20 && guide.rigidbody.velocity.z == 0f; i++) Engine.Step(0.02f);   // until it is let go
        // the putt's speed solves A t^2 + B t + C = 10 with the club's A 0.01, B 1, C 0, slowed by 1.5 (and a step's drag since)
        float t = (-1f + Mathf.Sqrt(1f + 0.4f)) / 0.02f / 1.5f;
        Assert.True(Mathf.Abs(t * Mathf.Cos(12f * Mathf.Deg2Rad) + guide.rigidbody.velocity.z) < 0.1f && guide.rigidbody.velocity.x == 0f);

        guide.transform.position = GameManager.shot_start_pos + new Vector3(0f, 0.05f, -5f);
        Engine.Step(0.02f);
        Assert.True(guide.GetComponent<MeshRenderer>().enabled);
        guide.transform.position = GameManager.shot_start_pos + new Vector3(0f, 0.05f, -8f);   // the club's 8 m guide
        Engine.Step(0.02f);
        Assert.False(guide.GetComponent<MeshRenderer>().enabled);
        Assert.True(guide.rigidbody.isKinematic);
    }

    [Fact]
    public void OnlyAnOwnedPutterWithinItsReachLetsThePlayerPutt()
    {
        GameManager gm = Round(new Vector3(0f, 0f, -150f));
        Assert.True(ScreenRig.LoadTable(ClubListTable.Instance, "H2", "1\tDriver\tDR\tdr\t1\t12\t250\t1\t1\t1\t0\t0\t1\t1\t0.01\t1\t0\t0.1\t0.1\t0.2\t0.1\t0.2\t0.2\t0.3\t0.2\t0\t0",
            "14\tPutter\tPT\tpt\t4\t0\t30\t2\t2\t0\t1\t2\t1\t1\t0.01\t1\t0\t1\t1\t1\t1\t1\t1\t1\t1\t0\t1"));
        GameManager.shot_result = eShotResultType.FAIRWAY;
        Ball.instance.transform.localPosition = Ground.HOLECUP_POSITION + new Vector3(0f, 0f, 100f);   // within the bag's one club's 200 m
        Assert.False(gm.InGameUI.ClubChanger.can_use_putter());   // the wood is no putter

        Assert.True(ScreenRig.LoadTable(Global_BaseClubItemTable.Instance, "DATAROW\t101\t1\t1\t200\t1.2\t1\t25\t0\t8\t0\tdr\tdr", "DATAROW\t102\t4\t14\t30\t1\t1\t25\t0\t3\t1\tpt\tpt"));
        Assert.True(CommonDataCenter.m_Inventory.AddBaseClubFromInstance(new Global_BaseClubItemInstance { item_seq = 12, item_index = 102 }));
        Assert.False(gm.InGameUI.ClubChanger.can_use_putter());   // past the putter's 30 m and its 5 spare
        Ball.instance.transform.localPosition = Ground.HOLECUP_POSITION + new Vector3(0f, 0f, 20f);
        Assert.True(gm.InGameUI.ClubChanger.can_use_putter());
    }

    [Fact]
    public void PuttGaugeSwingsOverTheGaugeTimeMarksTheCupAndCancelsPastTheRightEnd()
    {
        Round(new Vector3(0f, 0f, -150f));
        Engine.Step(1024f);   // the loop's clock past the wall clock, so the gauge's real time follows the frames
        Vector3 cup = Ground.HOLECUP_POSITION;
        GameManager.shot_start_pos = new Vector3(cup.x, cup.y, cup.z + 50f);   // a quarter of the club's 200 m
        var gauge = new GameObject("PuttGauge").AddComponent<InGameUI_PuttGauge>();
        Program.Fill(gauge, 2);
        OwnWidgets(gauge.gameObject);
        Engine.Step(0.25f);
        gauge.Init();
        Assert.Equal(251f - 564f * 0.25f + 10f, gauge.Recommending_Pos.transform.localPosition.x, 2);
        Assert.True(gauge.Recommending_Pos.activeSelf);

        gauge.Activate();
        for (int i = 0; i < 3; i++) Engine.Step(0.25f);   // 0.75 of the 1.2 s swing
        Assert.Equal(0.625f, gauge.GaugeValue, 3);
        Assert.Equal(251f - 564f * 0.625f, gauge.Power_Arrow.transform.localPosition.x, 1);
        for (int i = 0; i < 6; i++) Engine.Step(0.25f);   // over the top and back down
        Assert.Equal(0.125f, gauge.GaugeValue, 3);
        Engine.Step(0.14f);   // back under the right end
        Assert.Equal(0f, gauge.GaugeValue);
        Assert.False(gauge.Power_Arrow.activeSelf);   // cancelled and reset
        Engine.Step(0.25f);
        Assert.Equal(0f, gauge.GaugeValue);
    }

    [Fact]
    public void ABoostItemMustBeOwnedIsAskedOfTheServerWidensTheNiceZoneOncePerShotAndComesOffAfter()
    {
        GameManager gm = Round(new Vector3(0f, 0f, -150f));
        PanelManager.ShowPanel("Popup_Item", true);
        InGame_Popup_Item popup = PanelManager.GetPanel("Popup_Item").GetComponent<InGame_Popup_Item>();
        Engine.Step();
        Assert.Equal(("ITEM_NAME_201", "1"), (popup.label_item_name.text, popup.label_item_price.text));   // the first shown item, selected
        InGame_Popup_ItemList_Item nice = popup.parent.GetComponentsInChildren<InGame_Popup_ItemList_Item>()[1];
        Assert.True(ScreenRig.Tap(nice, "OnBtn_Click"));   // the nice-zone boost
        Assert.Equal(("ITEM_NAME_202", "2"), (popup.label_item_name.text, popup.label_item_price.text));

        popup.OnBtn_UseItem();
        Assert.Contains("INGAME_ITEM_NO_ITEM", ScreenRig.PopupTexts());   // none owned: it offers to buy one
        Assert.DoesNotContain("ITEM/UseBuffItem", ScreenRig.Requests);
        CommonDataCenter.m_Inventory.GetBuffItem(202).instance.remain_count = 2;
        popup.OnBtn_UseItem();
        Assert.Contains("ITEM/UseBuffItem", ScreenRig.Requests);

        popup.Apply_Buff_Item(202);   // as the round does when the answer tells it an item was used
        Assert.Equal(35f, InGameUI_ShotGauge.niceshot_zone_length);   // the wood's 25 and the item's 10
        Assert.Equal(35, gm.InGameUI.ShotGauge.Sprite_NiceShotZone.width);
        popup.Apply_Buff_Item(202);
        Assert.Equal(35f, InGameUI_ShotGauge.niceshot_zone_length);   // once a shot
        popup.OnBtn_UseItem();
        Assert.Contains("INGAME_ITEM_USE_ONE", ScreenRig.PopupTexts());

        popup.Reset_ItemUse();   // the next shot
        Assert.Equal(25f, InGameUI_ShotGauge.niceshot_zone_length);
        Assert.Equal(0, gm.ShotInfo.shot_init.used_buff_idx);
    }

    [Fact]
    public void ABoostTheRoundAppliesComesOffAtTheNextShotWhicheverItemThePopupHasSelected()
    {
        Round(new Vector3(0f, 0f, -150f));
        PanelManager.ShowPanel("Popup_Item", true);
        InGame_Popup_Item popup = PanelManager.GetPanel("Popup_Item").GetComponent<InGame_Popup_Item>();
        Engine.Step();
        Assert.Equal("ITEM_NAME_201", popup.label_item_name.text);   // the first shown item, selected
        popup.Apply_Buff_Item(202);   // the nice-zone boost, as the round applies the one its shot used
        Assert.Equal(35f, InGameUI_ShotGauge.niceshot_zone_length);
        popup.Reset_ItemUse();   // the next shot
        Assert.Equal(25f, InGameUI_ShotGauge.niceshot_zone_length);
    }

    [Fact]
    public void AClubSkinSkillIsAskedOfTheServerAppliedOnceAShotAndTheUsesLeftShownWhenItIsOff()
    {
        GameManager gm = Round(new Vector3(0f, 0f, -150f));
        // skill, level, option, value, cost, success rate, condition, name, effect, icon
        Assert.True(ScreenRig.LoadTable(Global_SkillTable.Instance,
            $"DATAROW\t514\t1\t{(int)eEnchantBonusType.GB_INC_CON_SHOT_ZONE_LENGTH_SKILL}\t6\t0\t100\t0\tSKILL_ZONE\tfx\tskill514"));
        var skin = CommonDataCenter.GetCharacterDetail().club_skin_instance;   // the equipped club skin's one skill
        skin.skill_index.Add(514);
        skin.skill_level.Add(1);
        gm.ShotInfo.shot_init.remain_skill_count = 2;
        InGameUI_SkillChanger bar = gm.InGameUI.SKillChanger;
        bar.Init();
        Assert.Equal("2", bar.selected_skill_item.Label_Num.text);   // no skill on: the uses left
        InGameUI_SkillChangerItem item = bar.parent.GetComponentInChildren<InGameUI_SkillChangerItem>();
        Assert.Equal(("skill514", "SKILL_ZONE", "Lv.1"), (item.Sprite_Skill.spriteName, item.Label_Name.text, item.Label_Level.text));

        item.OnBtn_Select();
        Assert.Contains("GAME/UseSkill", ScreenRig.Requests);
        bar.Apply_Skill(514);   // as the round does when the answer tells it the skill was used
        Assert.Equal(31f, InGameUI_ShotGauge.niceshot_zone_length);   // the wood's 25 and the skill's 6
        Assert.Equal("skill514", bar.selected_skill_item.Sprite_Skill.spriteName);
        Assert.True(bar.sprite_SkillActive.gameObject.activeSelf);
        bar.Apply_Skill(514);
        Assert.Equal(31f, InGameUI_ShotGauge.niceshot_zone_length);   // once a shot

        bar.Reset_Skill();
        Assert.Equal(25f, InGameUI_ShotGauge.niceshot_zone_length);
        Assert.Equal(("bt_icon05", "2"), (bar.selected_skill_item.Sprite_Skill.spriteName, bar.selected_skill_item.Label_Num.text));
        Assert.False(bar.sprite_SkillActive.gameObject.activeSelf);
    }
}
