using UnityEngine;
using Xunit;

// The tutorial: Tutorial_Manager opening the "Global_Tutorial" panel in the lobby, the map and the tutorial round,
// Tutorial_Processor's steps, and the Popup_AskTutorial offer that PopupManager opens.
public class TutorialTests
{
    /// <summary>The login's tutorial manager with its tutorial prefab, in a scene with its UI camera and popups, as the start
    /// builds them, for a player with this nickname and stars.</summary>
    static Tutorial_Manager Manager(string nick, int stars)
    {
        ScreenRig.Reset();
        CommonDataCenter.m_userInfo.gameNick = nick;
        CommonDataCenter.m_GlobalStageModeData.aquired_star = stars;
        Program.Root(typeof(Loader), null);
        return Tutorial_Manager.Instance;
    }

    /// <summary>The caddie's lines tapped through (a tap finishes a line being typed, the next moves on) up to the given step,
    /// each line tapped once it has been up a moment.</summary>
    static Tutorial_Processor TapTo(eTutorialState_Global state)
    {
        eTutorialState_Global? shown = null;
        Assert.True(Engine.RunUntil(() =>
        {
            Engine.RunFrames(2);
            Tutorial_Processor p = Tutorial_Processor.instance;
            if (p == null || p.GetState() == state) return p != null;
            if (p.GetState() == shown && p.gameObject.activeInHierarchy) UICamera.Click(p.blur.gameObject);
            shown = p.GetState();
            return false;
        }, 30f));
        return Tutorial_Processor.instance;
    }

    [Fact]
    public void ANewPlayersLobbyIntroLeadsOnThroughTheMapToTheTutorialsFourLessonsEachOpenedFromTheMapAfterTheOneBeforeToItsResult()
    {
        StageTests.Lobby(0);   // a new player: no stars
        Assert.True(Engine.RunUntil(() => Tutorial_Processor.instance != null && Tutorial_Processor.instance.GetState() == eTutorialState_Global.INTRO_MAIN_INTRO, 10f));
        Assert.Equal(1, DataManager.GetData_Byte("Golfer"));   // marked before the intro plays
        Tutorial_Processor tutorial = TapTo(eTutorialState_Global.INTRO_MAIN_STARTBTNCLICK);
        Assert.True(UICamera.Click(tutorial.obBtn.gameObject));   // the lit start button
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_GameChoice", 10f));
        tutorial = TapTo(eTutorialState_Global.INTRO_THEME_THEMEBTNCLICK);   // the map takes the tutorial on where the lobby left it
        Assert.True(UICamera.Click(tutorial.obBtn.gameObject));   // the tutorial licence's hole
        tutorial = TapTo(eTutorialState_Global.INTRO_STEP_STEP1GOBTNCLICK);
        Assert.True(UICamera.Click(tutorial.obBtn.gameObject));   // its step's start
        Assert.True(ScreenRig.Await("GAME/StartStage"));
        Assert.Equal(901010, CommonDataCenter.m_GlobalStageModeData.game_idx);
        Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance.GetState() == InGameState.SHOT_STEP_1, 20f));
        TapTo(eTutorialState_Global.INGAME_STEP1_SHOT_BTN_PRESS);   // the round's own lesson, up to its first press of the shot button
        Assert.True(Tutorial_Manager.Instance.is_tutorial);
        GameManager gm = GameManager.instance;
        GameObject hotspot = Tutorial_Processor.instance.obBtn.gameObject;   // the lit hotspot over the hit button
        Assert.True(UICamera.Press(hotspot));   // the lesson's shot: held, the gauge rises and stops itself
        TapTo(eTutorialState_Global.INGAME_STEP1_SHOT_STOP);
        Assert.True(UICamera.Release(hotspot));   // let go, the lesson's line tapped on shoots
        TapTo(eTutorialState_Global.INGAME_STEP1_SHOT_FLY);
        Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.NICE_SHOT_FLYING, 10f));
        TapTo(eTutorialState_Global.INGAME_STEP1_USERPLAY_INTRO);   // the ball lands, and the lesson goes on from where it rests
        Assert.True(GameManager.shot_start_pos.z > 100f);
        TapTo(eTutorialState_Global.INGAME_STEP1_USERPLAY);
        Assert.Equal(1, InGameTests.PlayHole(gm, 1));   // the player's own shot, on the hit button
        Assert.Equal(InGameState.PUTT_STEP_1, gm.GetState());   // on the green of map 704, as long as the lesson's shots
        Assert.False(Tutorial_Manager.Instance.is_tutorial);   // the lesson ended as it landed; the hole goes on as a round

        gm = Next(gm, 901020);   // the landing lesson, from the map after the first
        tutorial = TapTo(eTutorialState_Global.INGAME_STEP2_LANDING_TOPVIEWBTN);
        Assert.True(UICamera.Click(tutorial.obBtn.gameObject));   // the lit top view
        TapTo(eTutorialState_Global.INGAME_STEP2_LANDING_DRAG);
        Transform area = gm.ShotPredictor.landingArea.transform;
        Drag(area, tutorial.landing_end_pos);   // the landing area dragged to the lesson's point
        Assert.Equal(tutorial.landing_end_pos.x, area.position.x, 1);
        TapTo(eTutorialState_Global.INGAME_STEP2_USERPLAY);   // its wind meter shown on the way
        Assert.Equal(1, InGameTests.PlayHole(gm, 1));
        Assert.Equal(eTutorialState_Global.INGAME_STEP2_ONGREEN, tutorial.GetState());   // landed on the green
        TapTo(eTutorialState_Global.NONE);   // its last line read, the lesson ends

        gm = Next(gm, 901030);   // the bunker lesson, its ball in the sand
        Assert.Equal(Shared.eShotLandType.BUNKER, GameManager.shot_land_type);
        tutorial = TapTo(eTutorialState_Global.INGAME_STEP3_BUNKER_CLUB_BTN);   // the 7 iron's gauge compared on the way
        Assert.Equal("7I", gm.InGameUI.ClubChanger.GetSelectedClub().short_name);
        Assert.True(UICamera.Click(tutorial.obBtn.gameObject));   // the lit club button
        Assert.True(UICamera.Click(TapTo(eTutorialState_Global.INGAME_STEP3_BUNKER_SELECTBTN).obBtn.gameObject));   // the lit sand wedge
        TapTo(eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY);
        Assert.Equal("SW", gm.InGameUI.ClubChanger.GetSelectedClub().short_name);
        Assert.Equal(1, InGameTests.PlayHole(gm, 1));   // out of the sand
        Assert.False(Tutorial_Manager.Instance.is_tutorial);   // the lesson ended as it landed

        gm = Next(gm, 901040);   // the putting lesson, its ball on the green
        tutorial = TapTo(eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE);
        hotspot = tutorial.obBtn.gameObject;
        Assert.True(UICamera.Press(hotspot));   // the lit turn button held until the aim is on the lesson's line
        Assert.True(Engine.RunUntil(() => tutorial.GetState() == eTutorialState_Global.INGAME_STEP4_PUTTING_MOVEEND, 30f));   // (its putting grid drawn each frame)
        UICamera.Release(hotspot);   // lifted where the button has gone
        foreach (var putt in new[] { eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_PRESS, eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_PRESS,
            eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_PRESS })
        {
            TapTo(putt);   // the flat putt, then the uphill one onto the shelf, then the downhill one from it
            Assert.True(UICamera.Press(hotspot));   // held, the gauge rises to the lesson's mark and stops there
            Assert.True(Engine.RunUntil(() => tutorial.GetState() == putt + 2, 10f));
            Assert.NotEqual(new Rect(-1, 0, 1, 1), tutorial.obBackground.background.uvRect);   // the hotspot still lit, not the unlit overlay
            Assert.True(UICamera.Release(hotspot));
        }
        Assert.True(Ball.GetBallPos().y > 0.04f);   // putted from the shelf
        TapTo(eTutorialState_Global.NONE);
        Next(gm, 0);
    }

    /// <summary>The lesson's hole played out from where the lesson left it to the step's cleared result, its OK tapped back
    /// to the map, and the tutorial licence's hole tapped and its next step started (none for 0): that lesson's round.</summary>
    static GameManager Next(GameManager gm, int step)
    {
        InGameTests.PlayHole(gm, 8, InGameState.SCOREBOARD_RESULT);
        var result = PanelManager.GetPanel("InGameUI_StageResult").GetComponent<InGameUI_StageResult>();
        Assert.True(Engine.RunUntil(() => result.btnObj[1].activeInHierarchy, 10f));
        Assert.Equal("ob_21", result.sprite_StageState.spriteName);   // cleared
        Assert.True(UICamera.Click(result.btnObj[1]));
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_GameChoice" && StageGlobal_Main.instance != null, 10f));
        if (step == 0) return null;
        Engine.RunFrames(10);
        Assert.True(UICamera.Click(StageGlobal_Main.instance.get_holeitem(900000).sprite_HoleImg.gameObject));
        Assert.True(UICamera.Click(PanelManager.GetPanel("Panel_ClassicMode").GetComponent<Panel_SelectStep>().Btn_StartStep.Btn_Go));
        Assert.True(ScreenRig.Await("GAME/StartStage"));
        Assert.Equal(step, CommonDataCenter.m_GlobalStageModeData.game_idx);
        Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance.GetState() is InGameState.SHOT_STEP_1 or InGameState.PUTT_STEP_1, 20f));
        return GameManager.instance;
    }

    /// <summary>A finger put down on the round's screen where the object shows, dragged toward where the point shows until the
    /// lesson moves on, and lifted.</summary>
    static void Drag(Transform shown, Vector3 to)
    {
        GameObject screen = UnityEngine.Object.FindObjectOfType<CameraDrag>().gameObject;
        Tutorial_Processor tutorial = Tutorial_Processor.instance;
        eTutorialState_Global state = tutorial.GetState();
        Input.mousePosition = Camera.main.WorldToScreenPoint(shown.position);
        Assert.True(UICamera.Press(screen));
        for (int i = 0; i < 100 && tutorial.GetState() == state; i++)
        {
            screen.SendMessage("OnDrag", (Vector2)(Camera.main.WorldToScreenPoint(to) - Camera.main.WorldToScreenPoint(shown.position)).normalized * 20f);
            Engine.Step();
        }
        Assert.True(UICamera.Release(screen));
    }

    [Fact]
    public void TheLockersCostumeAndClubTutorialsRunTheirStepsAsTheirButtonsAreTapped()
    {
        Panel_MainGlobal lobby = ShopTests.NewPlayerInLobby();
        Assert.True(ScreenRig.Tap(lobby, "OnBtn_Locker"));
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_LockerRoom", 10f));
        Engine.RunFrames(3);
        Assert.True(ScreenRig.Tap(UnityEngine.Object.FindObjectOfType<Popup_AskTutorial>(), "OnButton_Confirm"));   // the costume tab's offer
        Tutorial_Processor tutorial = TapTo(eTutorialState_Global.TUTO_LOCKER_COSTUME_SELECT);
        Assert.True(UICamera.Click(tutorial.obBtn.gameObject));   // the lit costume
        Assert.True(UICamera.Click(TapTo(eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_EQUIP).obBtn.gameObject));   // its lit equip button
        tutorial = TapTo(eTutorialState_Global.TUTO_LOCKER_COSTUME_LAST);
        Assert.True(Engine.RunUntil(() => UICamera.Click(tutorial.blur.gameObject) && !Tutorial_Manager.Instance.is_tutorial, 5f));   // its last line read, it ends

        Panel_MainLockerRoom locker = PanelManager.GetPanel("Panel_MainLockerRoom").GetComponent<Panel_MainLockerRoom>();
        Assert.True(ScreenRig.Tap(locker, "OnClick_Equip", locker.Button_Equip));
        Assert.True(ScreenRig.Tap(UnityEngine.Object.FindObjectOfType<Popup_AskTutorial>(), "OnButton_Confirm"));   // the club tab's offer
        tutorial = TapTo(eTutorialState_Global.LOCKER_CLUB_CLICK_SHOW_UPGRADE_POPUP);
        Assert.True(UICamera.Click(tutorial.obBtn.gameObject));   // the lit upgrade button
        TapTo(eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_1);
    }

    [Fact]
    public void AReturningPlayerResumesTheStepOfTheStageAndAnEndingStepClosesTheTutorial()
    {
        Tutorial_Manager m = Manager("veteran", 3);
        Assert.False(m.TutorialCheck());
        CommonDataCenter.m_GlobalStageModeData.game_idx = 110030;   // step 3 of the first licence
        m.Start_Tutorial();
        Tutorial_Processor proc = Tutorial_Processor.instance;
        Assert.Equal(eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING, proc.GetState());

        proc.Activate(eTutorialState_Global.INGAME_STEP2_ONGREEN);
        proc.Process_Step();   // the last step of a segment ends the run
        Assert.Equal(eTutorialState_Global.NONE, proc.GetState());
        Assert.False(m.is_tutorial);
    }

    [Fact]
    public void TheTutorialOfferAnswersOnceAndCloses()
    {
        Manager("asker", 3);
        string answer = null;
        PopupManager.ViewAskTutorial("POPUP_ASKTUTORIAL_CLUB_UPGRADE", () => answer = "yes", () => answer = "no");
        Popup_AskTutorial ask = UnityEngine.Object.FindObjectOfType<Popup_AskTutorial>();
        Assert.Equal("POPUP_ASKTUTORIAL_CLUB_UPGRADE", ask.contentLabel.text);
        ask.OnButton_Cancel();
        Engine.Step();
        Assert.Equal("no", answer);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Popup_AskTutorial>());
    }
}
