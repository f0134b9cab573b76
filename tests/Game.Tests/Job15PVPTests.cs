using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Job 15: PVP (Scene_PVPMainGlobal): Loader_PVPMainGlobal, PVP_MainGlobal and PVP_Popup_Match with PVPConnector and
// PVPNetwork.PVPClient on the game server stand-in's PVP socket.
public class Job15PVPTests : IClassFixture<GameServerFixture>
{
    /// <summary>The PVP lobby as its loader builds it, with the server info (naming the PVP servers) as served, or changed.</summary>
    static PVP_MainGlobal Open(Action<string> change = null)
    {
        GameServerFixture.LoggedIn();
        bool loaded = false;
        Job02TableTests.Served(change ?? (_ => { }), () =>
        {
            GameServerInfo.DoRequest(_ => loaded = true);
            Assert.True(Engine.RunUntil(() => loaded, 10f));
        });
        Application.LoadLevel("Scene_PVPMainGlobal");
        Engine.RunFrames(3);
        return PanelManager.GetPanel("PVP_MainGlobal").GetComponent<PVP_MainGlobal>();
    }

    [Fact]
    public void ThreeHoleStartConnectsSignsInAndWaitsForAMatchUntilCancelled()
    {
        PVP_MainGlobal main = Open();
        try
        {
            string heard = Job02TableTests.Heard(() =>
            {
                main.OnClick_3HoleStart();   // not connected yet: kept for after the sign-in
                Assert.True(Engine.RunUntil(() => PanelManager.PanelVisible("Popup_PVPMatch"), 15f));
                Assert.True(PVPConnector.Instance.m_Initialized);
                Engine.RunUntil(() => false, 0.5f);
            });
            Assert.Contains("PVP <- CS_BattleLoginReq", heard);
            Assert.Contains("PVP <- CS_MatchEntranceReq {", heard);   // read with the session's key
            Assert.Contains("PVP -> SC_MatchEntranceRes", heard);

            var match = PanelManager.GetPanel("Popup_PVPMatch").GetComponent<PVP_Popup_Match>();
            Assert.Equal(Localization.Get("PVP_MATCH_DESC"), match.labelTexts[0].text);
            heard = Job02TableTests.Heard(() =>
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
            string heard = Job02TableTests.Heard(() =>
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
    public void WithThePVPServerDownTheStartGivesUpAfterTwoRetriesWithAPopup()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();   // nobody listens there now
        PVP_MainGlobal main = Open(dir =>
        {
            string info = Path.Combine(dir, "serverinfo.json");
            File.WriteAllText(info, File.ReadAllText(info).Replace("{PVP}", "127.0.0.1:" + port));
        });
        try
        {
            main.OnClick_3HoleStart();
            Assert.True(Engine.RunUntil(() => ScreenRig.PopupTexts().Length > 0, 10f));
            Assert.Equal(new[] { Localization.Get("POPUP1_7") }, ScreenRig.PopupTexts());
            Assert.Null(PVPConnector.Instance.SuccessAction);    // the start is not retried later
            Assert.False(PanelManager.PanelVisible("Popup_PVPMatch"));
        }
        finally { Open(); }   // the served server info back for the tests after
    }

    /// <summary>A packet from the PVP server, handed to PVPConnector as its socket's queue hands it.</summary>
    static void Deliver(PVPServer.PVPPacket.SUB sub, object body)
    {
        var packet = new NetLib.Packet((int)sub) { m_Message = LitJson.JsonMapper.ToPacketJson(body, PacketManager.Instance.asy, PacketManager.Instance.compressCD) };
        typeof(PVPConnector).GetMethod("ProcessPacket", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(PVPConnector.Instance, new object[] { packet });
    }

    [Fact]
    public void ACreatedRoomAndAStartedMatchPutTheGameInPVPMode()
    {
        GameServerFixture.LoggedIn();
        Program.Fill(new GameObject("CommonTopMenuGlobal").AddComponent<CommonTopMenuGlobal>(), 2);   // the scene's top menu, listening
        CommonDataCenter.GameMode = Shared.eGameMode.StageModeGame;
        Deliver(PVPServer.PVPPacket.SUB.SC_CreateRoomRes, new PVPServer.SC_CreateRoomRes(PVPServer.ePVPErrorCode.SUCCESS) { m_SeqRoomID = 77 });
        Assert.Equal((Shared.eGameMode.PvpModeGame, 77L), (CommonDataCenter.GameMode, CommonDataCenter.m_PVPRoomIndex));

        CommonDataCenter.GameMode = Shared.eGameMode.StageModeGame;
        var match = new PVPServer.SC_StartMatchNoti { m_ErrorCode = PVPServer.ePVPErrorCode.SUCCESS, m_HoleCount = 3, m_SeqRoomID = 78 };
        match.m_MapIDs.Add(701);
        Deliver(PVPServer.PVPPacket.SUB.SC_StartMatchNoti, match);
        Assert.True(Engine.RunUntil(() => CommonDataCenter.m_ConnectedRoomIndex == 78, 10f));   // after the notice's three seconds
        Assert.Equal(Shared.eGameMode.PvpModeGame, CommonDataCenter.GameMode);
    }

    [Fact]
    public void TheLobbyShowsWinsOverGamesPlayedAndLightsTheRecordBadgeForAnUnclaimedReward()
    {
        PVP_MainGlobal main = Open();
        Localization.LoadCSV(System.Text.Encoding.UTF8.GetBytes("KEY,English\nPVP_MAIN_WIN,{0} wins {1}"), true);
        CommonDataCenter.m_userInfo.golfTournament.playcount = new[] { 9, 6, 3 };   // games, wins, losses, as the profile's record reads them
        main.SetInfoData();
        Assert.Equal("6 wins [FFFF00]66.7%[FFFFFF]", main.Text_WinCount.text);

        var records = new GARVEDEX.SC_GetRecords();
        records.records.Add(new Shared.Global_BattleRecord { order = 1, seqGameID = 5, takeEnable = true });
        GameServerFixture.Answers(("RECORD/GetRecords", records), ("MISSION/PVPMissionInfoGet", new GARVEDEX.SC_PVPMissionInfoGet()));
        main.SendPKS_CS_GetPVPRecords();
        Assert.True(ScreenRig.Await("MISSION/PVPMissionInfoGet"));
        Assert.True(main.newRecordObject.activeSelf);
    }
}
