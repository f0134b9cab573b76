using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using UnityEngine;
using Xunit;

// PVP (Scene_PVPMainGlobal): Loader_PVPMainGlobal, PVP_MainGlobal and PVP_Popup_Match with PVPConnector and
// PVPNetwork.PVPClient on the game server stand-in's PVP socket, the match's round (PvpModeProcessor and its order draw),
// and the lobby's records, rankings, missions and friendly room.
public class PVPTests : IClassFixture<GameServerFixture>, IDisposable
{
    /// <summary>
    /// The start's login run through to the lobby for the server's player, made a character that has stars (past the first-play
    /// tutorial): the tables, resources, assets and items as the login leaves them. The caller puts the server's player back
    /// to its data file when the test is over.
    /// </summary>
    internal static void LoginToLobby(bool attendance = false)
    {
        ScreenRig.Reset();
        CommonDataCenter.is_SocialAttendancePass = !attendance;   // the game's first lobby of the day asks for the attendance
        GameServerStandIn.Player.LoadTables();   // the clubs, clothes and balls it gives from its served tables, whatever rows an earlier test loaded
        GameServerStandIn.Player.Load();
        GameServerStandIn.Player.Current.Create(new GARVEDEX.CS_CreateNewPlayer { gameNickname = "Golfer", customize = new Shared.CharacterCustomize { char_cd = Shared.CharacterCode.DEFAULT_GIRL } });
        GameServerStandIn.Player.Current.userInfo.star = 3;
        TableLoader.m_bFinished = false;   // a new start: the login reads the shipped tables, whatever an earlier test loaded,
        CommonDataCenter.m_StageModeData = new GARVEDEX.SC_EnterStageModeHoleCheck();   // and no failed hole check is left (the round tests leave one)
        Login();
    }

    /// <summary>The start's login, run through to the lobby with the player's character and clubs in.</summary>
    internal static void Login()
    {
        Application.LoadLevel("Scene_Login");
        var state = typeof(Panel_MainGlobal).GetField("_MainGlobalState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<Panel_MainGlobal>() is Panel_MainGlobal lobby
            && (eMainGlobalState)state.GetValue(lobby) > eMainGlobalState.SET_CLUB, 30f), "at " + Application.loadedLevelName + " "
            + (UnityEngine.Object.FindObjectOfType<Panel_MainGlobal>() is Panel_MainGlobal at ? state.GetValue(at) : ""));   // the player's character and clubs in
    }

    public void Dispose() => GameServerStandIn.Player.Load();

    /// <summary>The PVP lobby after the start's login, loaded as the map's PVP button loads it.</summary>
    internal static PVP_MainGlobal Entered(bool attendance = false)
    {
        LoginToLobby(attendance);
        SceneChanger.instance.LoadLevelAndPushStack("Scene_PVPMainGlobal");
        Assert.True(Engine.RunUntil(() => PanelManager.PanelVisible("PVP_MainGlobal"), 10f));
        Engine.RunFrames(2);
        return PanelManager.GetPanel("PVP_MainGlobal").GetComponent<PVP_MainGlobal>();
    }

    /// <summary>The PVP lobby as its loader builds it, with the server info (naming the PVP servers) as served, or changed.</summary>
    static PVP_MainGlobal Open(Action<string> change = null)
    {
        GameServerFixture.LoggedIn();
        CommonDataCenter.SetGOLD(1234);   // the assets the login leaves (files/player.json): the entrance fees paid
        CommonDataCenter.SetTEEPEG(10);
        bool loaded = false;
        TableTests.Served(change ?? (_ => { }), () =>
        {
            GameServerInfo.DoRequest(_ => loaded = true);
            Assert.True(Engine.RunUntil(() => loaded, 10f));
        });
        Application.LoadLevel("Scene_PVPMainGlobal");
        Engine.RunFrames(3);
        return PanelManager.GetPanel("PVP_MainGlobal").GetComponent<PVP_MainGlobal>();
    }

    [Fact]
    public void AThreeHoleMatchWithTheBotIsPaidPlayedToItsResultAndRewardAndKeptInTheLobbysRecords()
    {
        PVP_MainGlobal main = Entered(true);
        Assert.Equal("100", main.startObjects[0].label_GoldCount.text);   // the 3-hole entrance fee
        int strokes = 0;
        bool won = false;
        try
        {
            string heard = TableTests.Heard(() =>
            {
                Assert.True(ScreenRig.Tap(main, "OnClick_3HoleStart"));
                Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_InGameGlobal", 20f));   // the bot's after three seconds
                GameManager gm = GameManager.instance;
                Assert.IsType<PvpModeProcessor>(typeof(GameManager).GetField("m_Processor", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gm));
                Assert.Equal((1234 + 1000 - 100, 10 - 1), (CommonDataCenter.GetGOLD(), CommonDataCenter.GetTEEPEG()));   // the data file's gold and the day's attendance, less the fees

                Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.PVP_ORDER_DRAW, 20f));
                var draw = PanelManager.GetPanel("InGameUI_PVPOrderDraw").GetComponent<InGameUI_PVPOrderDraw>();
                Assert.True(Engine.RunUntil(() => ScreenRig.Tap(draw, "OnClick_Item1", draw.btn_Orders[0]) && draw.myOrder_Effects[0].activeSelf, 10f));   // a ball tapped until the draw takes it
                Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.READY_TO_SHOT, 20f));   // the first turn is the player's
                for (int hole = 1; hole <= 3; hole++)
                {
                    var progress = PanelManager.GetPanel("InGame_PVPProgress").GetComponent<InGame_Popup_PVPProgress>();
                    Func<bool> skip = () => gm.InGameUI.sprite_PVPShotSkip.gameObject.activeInHierarchy, next = () => progress.gameObject.activeSelf && progress.btn_next.activeInHierarchy;
                    for (int turn = 0; ; turn++)   // the player's shots, the bot's turns shown between (on with the progress popup's next), to the hole's board
                    {
                        Assert.True(turn < 20 && Engine.RunUntil(() => gm.GetState() is InGameState.SHOT_STEP_1 or InGameState.PUTT_STEP_1 or InGameState.SCOREBOARD || skip() || next(), 60f));
                        if (gm.GetState() == InGameState.SCOREBOARD)
                            break;
                        if (skip())
                            Assert.True(ScreenRig.Tap(gm.InGameUI, "OnBtn_PVPShotSkip") && Engine.RunUntil(() => !skip(), 10f));   // the hole over: the bot's last shots skipped
                        else if (next())
                            Assert.True(ScreenRig.Tap(progress, "OnBtn_Next"));
                        else
                            strokes += InGameTests.PlayHole(gm, 1, InGameState.SCOREBOARD, InGameState.PVP_USER_SHOT_SCENE);
                    }
                    var board = PanelManager.GetPanel("InGame_Scoreboard3").GetComponent<Panel_Scoreboard>();
                    Assert.Equal(hole, board.UserRanks[0].label_Holes.SkipLast(2).Count(l => l.text != "-"));   // a cell a hole, before the total and points: the holes played
                    Assert.True(board.UserRanks[0].sprite_CurrentHoles[hole - 1].gameObject.activeSelf);   // the hole just played
                    if (hole == 1) InGameTests.Revealed(board, 2);   // the player's row and the bot's
                    Assert.True(ScreenRig.Tap(board, "OnClick_Next"));
                    Assert.True(Engine.RunUntil(next, 20f));
                    Assert.True(ScreenRig.Tap(progress, "OnBtn_Next"));
                    if (hole < 3)
                        Assert.True(Engine.RunUntil(() => GameManager.instance != gm && GameManager.instance != null, 20f));   // the next hole
                    gm = GameManager.instance;
                }
                Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.SCOREBOARD_RESULT, 20f));
                var result = PanelManager.GetPanel("InGameUI_PVPResult").GetComponent<InGameUI_PVPResult>();
                won = strokes <= 9;   // against the bot's 9, its par of each hole: first, or second
                Assert.Equal((won ? "icon_rank_01" : "icon_rank_02", won ? "+300" : "+100"), (result.sprite_ResultGrade.spriteName, result.text_PrizeMoney.text));   // the served reward of the rank
                string[] rates = result.text_DetailRecords.Select(t => t.text).ToArray();
                Assert.Matches(@"^\[ffff00\][1-9]\d*\[FFFFFF\]/\d+\(", rates[0]);   // nice shots, of the shots off the green
                Assert.Matches(@"\[FFFFFF\]/3\(", rates[2]);   // par saves, of the 3 holes
                int shots = int.Parse(System.Text.RegularExpressions.Regex.Match(rates[0], @"/(\d+)\(").Groups[1].Value), putts = (int)Math.Round(float.Parse(rates[5].Substring(8)) * 3);
                Assert.Equal(strokes, shots + putts);   // with the putts, 3 holes' average, the strokes played
                Assert.All(CommonDataCenter.m_PVPUserInfoUI_ItemList.Single(u => u.self).score.Take(3), points => Assert.True(points > 0));   // each hole's points, as the board sums them
                Assert.True(Engine.RunUntil(() => result.text_PrizeMoney.text == "+0", 20f));
                Assert.Equal(1234 + 1000 - 100 + (won ? 300 : 100), CommonDataCenter.GetGOLD());
                Assert.True(ScreenRig.Tap(result, "OnClick_OK"));
                Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.PVP_PODIUM, 10f));
                Assert.True(ScreenRig.Tap(gm.InGameUI, "OnBtn_PVPGoToMain"));
                Assert.True(Engine.RunUntil(() => PanelManager.PanelVisible("PVP_MainGlobal"), 20f));
            });
            Assert.Contains("PVP -> SC_UserEndGameNotiAll", heard);

            main = PanelManager.GetPanel("PVP_MainGlobal").GetComponent<PVP_MainGlobal>();
            Assert.True(ScreenRig.Await("RECORD/GetRecords"));
            Assert.Equal(won ? "2 wins ([FFFF00]40.0%[FFFFFF])" : "1 wins ([FFFF00]20.0%[FFFFFF])", main.Text_WinCount.text);   // the data file's 1 win of 4, and this one
            Assert.Equal((won ? "1" : "0", won ? 0 : 1), (main.Text_WinningSteake.text, CommonDataCenter.m_userInfo.golfTournament.consecutive[(int)eRecentConsecutive.LOSE]));   // the win streak shown and the loss streak, from none in the data file
            Assert.True(ScreenRig.Tap(main, "OnClick_Result"));
            Assert.True(Engine.RunUntil(() => PanelManager.PanelVisible("Popup_ViewResult"), 5f));
            var row = PanelManager.GetPanel("Popup_ViewResult").GetComponentsInChildren<PVP_ResultListItem>().Single();
            Assert.Equal(string.Format("[FFFF00]{0}S [FFFFFF]/ {1}P", strokes, won ? 300 : 100), row.text_GameScore.text);
        }
        finally { PVPConnector.Instance.Disconnect(); }
    }

    [Fact]
    public void ThreeHoleStartConnectsSignsInAndWaitsForAMatchUntilCancelled()
    {
        PVP_MainGlobal main = Open();
        try
        {
            main.OnClick_3HoleStart();   // not connected yet: kept for after the sign-in
            Assert.True(Engine.RunUntil(() => PanelManager.PanelVisible("Popup_PVPMatch"), 15f));
            Engine.RunUntil(() => false, 0.5f);   // the entrance answered, no one else waiting

            var match = PanelManager.GetPanel("Popup_PVPMatch").GetComponent<PVP_Popup_Match>();
            Assert.Equal(Localization.Get("PVP_MATCH_DESC"), match.labelTexts[0].text);
            string heard = TableTests.Heard(() =>
            {
                match.OnClick_SearchCancel();
                Engine.RunUntil(() => false, 0.5f);
            });
            Assert.Contains("PVP <- CS_MatchCancelReq", heard);
            Assert.False(PanelManager.PanelVisible("Popup_PVPMatch"));
        }
        finally { PVPConnector.Instance.Disconnect(); }
    }

    [Fact]
    public void ADroppedLineIsConnectedAgainAndSignedInOnItsOwn()
    {
        PVP_MainGlobal main = Open();
        try
        {
            main.OnClick_3HoleStart();
            Assert.True(Engine.RunUntil(() => PanelManager.PanelVisible("Popup_PVPMatch"), 15f));
            PVPNetwork.PVPClient dropped = PVPConnector.Instance.m_PVPClient;
            string heard = TableTests.Heard(() =>
            {
                dropped.Disconnect(false);
                Assert.True(Engine.RunUntil(() => PVPConnector.Instance.m_PVPClient != dropped && PVPConnector.Instance.m_Initialized, 10f));
            });
            Assert.Contains("PVP <- CS_BattleLoginReq", heard);
            Assert.True(PVPConnector.Instance.IsAlive);
            Assert.Empty(ScreenRig.PopupTexts());
        }
        finally { PVPConnector.Instance.Disconnect(); }
    }

    [Fact]
    public void AServerThatNeverSignsInIsLeftForTheListedOneAfterItsThreeTries()
    {
        Open();
        var silent = new TcpListener(IPAddress.Loopback, 0);   // takes the connection, never answers
        silent.Start();
        int port = ((IPEndPoint)silent.LocalEndpoint).Port;
        try
        {
            PVPConnector.Instance.ConnectToAnotherServer("127.0.0.1", port);     // another server's room, as an invitation enters it
            Assert.Equal("127.0.0.1:" + port, PVPConnector.Instance.m_ServerID);
            for (int s = 0; s < 17; s++) { Engine.RunFrames(30); System.Threading.Thread.Sleep(50); }   // 17 s of frames
            Assert.NotEqual("127.0.0.1:" + port, PVPConnector.Instance.m_ServerID);     // not the silent one again
            Assert.True(Engine.RunUntil(() => PVPConnector.Instance.m_Initialized, 10f));    // the served PVP server signs in
        }
        finally { silent.Stop(); PVPConnector.Instance.Disconnect(); }
    }

    [Theory]
    [InlineData("127.0.0.1")]
    [InlineData("localhost")]   // a name the connect cannot take for an address: no link is made on the socket
    public void WithThePVPServerDownTheStartGivesUpAfterTwoRetriesWithAPopup(string host)
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();   // nobody listens there now
        PVP_MainGlobal main = Open(dir =>
        {
            string info = Path.Combine(dir, "serverinfo.json");
            File.WriteAllText(info, File.ReadAllText(info).Replace("{PVP}", host + ":" + port));
        });
        try
        {
            main.OnClick_3HoleStart();
            Assert.True(Engine.RunUntil(() => ScreenRig.PopupTexts().Length > 0, 10f));
            Assert.Equal(new[] { Localization.Get("POPUP1_7") }, ScreenRig.PopupTexts());
            Assert.Null(PVPConnector.Instance.SuccessAction);    // the start is not retried later
            Assert.Null(PVPConnector.Instance.m_PVPClient);    // nor a link made on a socket that never connected
            Assert.False(PanelManager.PanelVisible("Popup_PVPMatch"));
        }
        finally { Open(); }   // the served server info back for the tests after
    }

    [Fact]
    public void TheLobbysButtonsOpenItsRecordsRankingsMissionsAndAFriendlyRoom()
    {
        PVP_MainGlobal main = Entered();
        try
        {
            Assert.True(Engine.RunUntil(() => CommonDataCenter.m_dailyMission.Count > 0, 10f));   // as it opens: the records, then the day's missions
            foreach (var (button, panel) in new[] { ("OnClick_Result", "Popup_ViewResult"), ("OnClick_Ranking", "Panel_PVPRanking"),
                ("OnClick_ViewRanking", "Popup_ViewRanking"), ("OnClick_ViewMission", "Popup_ViewMission") })
            {
                Assert.True(ScreenRig.Tap(main, button));
                Engine.RunFrames(3);
                Assert.True(PanelManager.PanelVisible(panel), panel);
            }
            var missions = PanelManager.GetPanel("Popup_ViewMission").GetComponent<PVP_Popup_ViewMission>();
            Assert.Equal((Localization.Get("PVP_MISSION_1"), "0 / 1"), (missions.labelTexts[1].text, missions.label_Progress[0].text));   // the server's first mission, its table goal

            Assert.True(ScreenRig.Tap(main, "OnClick_FriendlyStart"));
            Assert.True(Engine.RunUntil(() => PanelManager.PanelVisible("PVP_Friendly"), 15f));   // the created room's info
            Assert.False(main.gameObject_Left.activeSelf);
            Assert.Equal(Shared.eGameMode.PvpModeGame, CommonDataCenter.GameMode);   // the top menu heard the room's creation
            Assert.NotEqual(0L, CommonDataCenter.m_PVPRoomIndex);
        }
        finally { PVPConnector.Instance.Disconnect(); }
    }
}
