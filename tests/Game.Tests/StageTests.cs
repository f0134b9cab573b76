/*
 * Loads the stage map scene and drives its entry steps, its licence popup and the step panel
 * through the rig and server fixture, and calls MissionDataCenter directly for progress sums.
 * Lobby makes the server's player with a girl character and a star count, then runs the login's
 * transit and waits for the stage progress and the character. OpenLicence goes from the lobby's
 * stage button to the map and taps a theme's first hole to reach the step panel. Static state
 * changed by a test, such as StageModeProcessor.instance, is restored in finally.
 */
using System.Collections.Generic;
using Shared;
using UnityEngine;
using Xunit;

// Stage mode (Scene_GameChoice): StageGlobal_Main's entry steps, Panel_SelectStep's game start and MissionDataCenter's
// mission progress.
public class StageTests
{
    [Fact]
    public void StageMapRunsItsEntryStepsShowsTheLastNewLockerKindAndAsksForNewMail()
    {
        ScreenRig.Reset();
        ScreenRig.Server();
        // Zero means no promotion step is pending.
        CommonDataCenter.m_licence_idx = 0;
        CommonDataCenter.m_GlobalStageModeData.aquired_star = 1234;
        // Both new-item flags are set, so the icon shows which one the map checks last.
        DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 1);
        DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_COSTUME, 1);

        Application.LoadLevel("Scene_GameChoice");   // start's own builder for the scene
        // The map's last entry step asks for new mail, so this await shows the steps ran to the
        // end.
        Assert.True(ScreenRig.Await("LOBBY/CheckNewIcon"));
        StageGlobal_Main map = StageGlobal_Main.instance;
        Assert.NotNull(map);
        Assert.Equal(string.Format("{0:N0}", 1234), map.label_Starbox.text);
        Assert.True(map.Sprite_NewLocker.gameObject.activeSelf);
        Assert.Equal("notify_02", map.Sprite_NewLocker_Icon.spriteName);   // costume is checked last and wins over the ball
        Assert.False(map.Sprite_Line.gameObject.activeSelf);   // the line template never shows
    }

    [Fact]
    public void AfterAPromotionStepTheMapShowsTheLicenceGainedAndItsCloseGoesOnToTheNewMailCheck()
    {
        ScreenRig.Reset();
        ScreenRig.Server();
        ScreenRig.Tables();
        CommonDataCenter.m_licence_idx = 111000;   // as a cleared promotion step leaves the round
        // An object built without running its constructor, so the map finds a processor; it is
        // nulled in finally.
        StageModeProcessor.instance = (StageModeProcessor)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(StageModeProcessor));
        // Asks the map to show the licence-gained popup on entry.
        StageGlobal_Main.SetLicensePopup(true);
        try
        {
            Application.LoadLevel("Scene_GameChoice");
            Engine.RunFrames(10);
            var popup = PanelManager.GetPanel("Popup_GetLicense").GetComponent<Popup_GetLicense>();
            Assert.True(popup.gameObject.activeInHierarchy);
            Assert.True(ScreenRig.Tap(popup, "OnBtn_Close"));
            Assert.True(ScreenRig.Await("LOBBY/CheckNewIcon"));
            // Closing the popup clears the licence index back to zero.
            Assert.Equal(0, CommonDataCenter.m_licence_idx);
        }
        finally { StageModeProcessor.instance = null; }
    }

    /// <summary>
    /// The lobby as the player reaches it: the server's player (from its data file) made a character with these stars, the
    /// shipped tables, and the login's transit with the player's data, until the lobby has its character.
    /// </summary>
    internal static Panel_MainGlobal Lobby(int stars)
    {
        GameServerFixture.LoggedIn();
        ScreenRig.Tables();
        GameServerStandIn.Player.Load();
        GameServerStandIn.Player.Current.Create(new GARVEDEX.CS_CreateNewPlayer { gameNickname = "Golfer", caddieCode = 1,
            customize = new CharacterCustomize { char_cd = CharacterCode.DEFAULT_GIRL, hair_preset = 1, face_preset = 1, body_preset = 1 } });
        // Set after Create so the character's star count is what the test asks for.
        GameServerStandIn.Player.Current.userInfo.star = stars;
        CommonDataCenter.m_StageModeData = new GARVEDEX.SC_EnterStageModeHoleCheck();   // no failed hole check a round test left
        CommonDataCenter.SendTransitScene();   // as the login does
        Assert.True(ScreenRig.Await("GAME/GetStageProgress"));   // the stages its answer asks for, so that a test's own ask awaits its own answer
        // The lobby's character arrives after the transit; the second argument caps the wait.
        Assert.True(Engine.RunUntil(() => CharacterManager.GetCharacter() != null, 10f));
        Engine.RunFrames(3);
        return PanelManager.GetPanel("Main_Main").GetComponent<Panel_MainGlobal>();
    }

    /// <summary>The map opened from the lobby's stage button, and the step panel opened from a licence's hole, the first of its theme.</summary>
    internal static Panel_SelectStep OpenLicence(int stars, int theme = 110000) => OpenLicence(Lobby(stars), theme);

    /// <summary>
    /// Taps the lobby's start button, waits for the map, then taps the hole image for the theme,
    /// defaulting to 110000.
    /// </summary>
    internal static Panel_SelectStep OpenLicence(Panel_MainGlobal lobby, int theme = 110000)
    {
        Assert.True(ScreenRig.Tap(lobby, "OnBtn_GameStart", lobby.Button_GameStart));
        Assert.True(Engine.RunUntil(() => StageGlobal_Main.instance != null, 10f));
        Engine.RunFrames(3);
        StageGlobal_HoleItemNew hole = StageGlobal_Main.instance.get_holeitem(theme);
        Assert.True(ScreenRig.Tap(hole, "OnBtn_Stage", hole.sprite_HoleImg.GetComponent<UIButton>()));
        return PanelManager.GetPanel("Panel_ClassicMode").GetComponent<Panel_SelectStep>();
    }

    [Fact]
    public void TheLobbysStageButtonOpensTheMapAndALicencesHoleItsStepsOnTheStepInProgress()
    {
        Panel_SelectStep step = OpenLicence(3);
        Assert.Equal("Scene_GameChoice", Application.loadedLevelName);
        Assert.True(step.gameObject.activeSelf);
        // Step 1 of theme 110000, which has two holes.
        Assert.Equal(("STEP 1. STAGE_STEP_111010", "2"), (step.Text_StepTitle.text, step.Text_PlayHoleNum.text));   // its two holes
        Assert.Equal("STAGE_MISSION_111011", step.Mission.Text_MainMissionDesc.text);   // the step's essential mission
        // One tee peg per start.
        Assert.Equal("X 1", step.Btn_StartStep.Text_PlayToken.text);
        Assert.True(step.Btn_StartStep.Btn_Go.activeSelf);
    }

    [Fact]
    public void AStartRefusedForWantOfTokensSaysSoAndStaysOnTheMap()
    {
        Panel_SelectStep step = OpenLicence(3);
        // Only the server's count is emptied, so the client's start goes out and the server
        // refuses it.
        GameServerStandIn.Player.Current.userInfo.teepeg = 0;   // the server's player has no tee pegs left
        // Set UNDEFINED first so an unchanged value shows the refused start did not set a mode.
        CommonDataCenter.GameModeGlobal = eGameModeGlobal.UNDEFINED;

        Assert.True(ScreenRig.Tap(step, "OnBtn_GameStart", step.Btn_StartStep.Btn_Go.GetComponent<UIButton>()));
        Assert.True(ScreenRig.Await("GAME/StartStage"));
        Assert.Equal(new[] { Localization.Get("ERR_NOT_ENOUGH_PLAY_TOKEN") }, ScreenRig.PopupTexts());
        Assert.Equal(eGameModeGlobal.UNDEFINED, CommonDataCenter.GameModeGlobal);
        // Ten frames leave time for any scene change, and none happens.
        Engine.RunFrames(10);
        Assert.Equal("Scene_GameChoice", Application.loadedLevelName);
    }

    /// <summary>
    /// All three args equal the target, so whichever arg a code reads gives the same target.
    /// </summary>
    static StageMissionMinUnitProgress Goal(eStageMissionCode code, int arg, int done)
    {
        return new StageMissionMinUnitProgress { progressCnt = done, mission = new StageMission { missionCode = code, arg1 = arg, arg2 = arg, arg3 = arg } };
    }

    [Fact]
    public void MissionProgressSumsEachGoalAgainstTheTargetItsCodeNamesAndStopsAtFull()
    {
        // RESULT reads arg1, PUTTING_UPPER arg2 and COIN_UPPER arg3, while TARGET is 1; the 9s
        // make a wrong pick show.
        Assert.Equal(2, MissionDataCenter.MissionTargetNum(new StageMission { missionCode = eStageMissionCode.RESULT, arg1 = 2, arg2 = 9, arg3 = 9 }));
        Assert.Equal(4, MissionDataCenter.MissionTargetNum(new StageMission { missionCode = eStageMissionCode.PUTTING_UPPER, arg1 = 9, arg2 = 4, arg3 = 9 }));
        Assert.Equal(3, MissionDataCenter.MissionTargetNum(new StageMission { missionCode = eStageMissionCode.COIN_UPPER, arg1 = 9, arg2 = 9, arg3 = 3 }));
        Assert.Equal(1, MissionDataCenter.MissionTargetNum(new StageMission { missionCode = eStageMissionCode.TARGET, arg1 = 9, arg2 = 9, arg3 = 9 }));

        var progress = new StageMissionProgressList();
        progress.missions.Add(new StageMissionUnitProgress { id = 7, missions = new List<StageMissionMinUnitProgress> { Goal(eStageMissionCode.RESULT, 2, 1), Goal(eStageMissionCode.COIN_UPPER, 3, 3) } });
        progress.missions.Add(new StageMissionUnitProgress { id = 8, missions = new List<StageMissionMinUnitProgress> { Goal(eStageMissionCode.PUTTING_UPPER, 4, 9) } });
        MissionDataCenter.UpdateMissionProgress(progress);

        // Mission 7: RESULT 1 of 2 plus COIN_UPPER 3 of 3 gives (1 + 3) / (2 + 3) = 0.8, compared
        // to three digits.
        Assert.Equal(0.8f, MissionDataCenter.GetMissionProgressPercent(new StageMissionInfo { index = 7 }), 3);
        // Mission 8: 9 done against a target of 4 stops at 1.
        Assert.Equal(1f, MissionDataCenter.GetMissionProgressPercent(new StageMissionInfo { index = 8 }));
        // An id that is not in the list returns null.
        Assert.Null(MissionDataCenter.GetMissionUnitProgress(new StageMissionInfo { index = 9 }));
    }

    [Fact]
    public void AReturningPlayersStarsAndStageProgressComeWithTheLoginsPlayerDataAndSkipTheBeginnerIntro()
    {
        GameServerFixture.LoggedIn();
        var player = new GARVEDEX.SC_GetPlayerInfo();
        player.userInfo.gameNick = "veteran";
        player.userInfo.star = 12;
        var progress = new GARVEDEX.SC_GetStageProgress { ownedLicence = 2, licenceMaxReward = 1200 };
        progress.progress["110000"] = new Global_StageTheme { id = 110000, licences = new Dictionary<string, Global_StageLicence>() };
        var transit = new GARVEDEX.SC_TransitScene { scene_num = (byte)eTransitSceneType.CHARACTER_CREATE };
        // The transit answer names character creation, yet the player info carries a nickname and
        // stars.
        GameServerFixture.Answers(("LOBBY/GetPlayerInfo", player), ("LOBBY/TransitScene", transit), ("GAME/GetStageProgress", progress));
        Tutorial_Manager.Instance.is_tutorial = false;
        // Reset so the 12 read below can only come from the player info.
        CommonDataCenter.m_GlobalStageModeData.aquired_star = 0;

        CommonDataCenter.SendTransitScene();
        Assert.True(ScreenRig.Await("GAME/GetStageProgress"));
        Assert.Equal(12, CommonDataCenter.m_GlobalStageModeData.aquired_star);
        Assert.Equal((2, 1200), (CommonDataCenter.m_GlobalStageModeData.aquired_license, CommonDataCenter.m_GlobalStageModeData.reward_max));
        Assert.True(CommonDataCenter.m_GlobalStageModeData.theme_progress.ContainsKey("110000"));
        // No beginner intro for this player.
        Assert.False(Tutorial_Manager.Instance.TutorialCheck());
    }
}
