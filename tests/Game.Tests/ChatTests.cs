using System.Linq;
using UnityEngine;
using Xunit;

// Chat: ChatConnector with PVPNetwork.ChatClient on the game server stand-in's chat socket, LobbyChat and the
// lobby's chat line (Panel_MainGlobal).
public class ChatTests : IClassFixture<GameServerFixture>
{
    /// <summary>The lobby with its chat popup's LobbyChat, the server info loaded.</summary>
    static LobbyChat Lobby(out Panel_MainGlobal main)
    {
        if (GameServerStandIn.Session.Asy == string.Empty)
        {
            // the packet key a game login gives the session
            GameServerStandIn.Session.Asy = PacketEncrypt.GetAESKey();
            GameServerStandIn.Session.Compress = true;
        }
        main = LobbyTests.Open();
        bool loaded = false;
        GameServerInfo.DoRequest(_ => loaded = true);
        Assert.True(Engine.RunUntil(() => loaded, 10f));
        Assert.True(ScreenRig.Tap(main, "OnBtn_Chat"));
        Engine.RunFrames(2);
        return PanelManager.GetPanel("Main_LobbyChat").GetComponent<Panel_LobbyChat>().chatObject;
    }

    static void Say(LobbyChat chat, string text)
    {
        chat.chattingInput.value = text;
        chat.OnSubmit();
    }

    [Fact]
    public void AChatLineConnectsSignsInAndComesBackToTheLobbyFiltered()
    {
        LobbyChat chat = Lobby(out Panel_MainGlobal main);
        try
        {
            Say(chat, "first");     // dropped if the lobby found no chat server yet; the connector connects
            Assert.True(Engine.RunUntil(() => ChatConnector.Instance.m_Initialized, 10f));
            Assert.Equal(1, ChatConnector.Instance.m_RecentlyChannelID);   // the channel the server gave

            string heard = TableTests.Heard(() =>
            {
                Say(chat, "hi badword");       // a shipped chat word
                Assert.True(Engine.RunUntil(() => main.Label_Chat.text.Contains("hi"), 10f));
            });
            Assert.Contains("CHAT <- CS_SendChatReq {", heard);     // the server read the sealed line
            Assert.Equal("[b4d6f6]Golfer[-] > hi **", main.Label_Chat.text);    // in the own lines' colour: the server signed in Golfer
            string[] lines = chat.chattingTextList.textLabel.text.Split('\n');
            Assert.EndsWith("]Golfer > hi **", lines.Last());
        }
        finally { ChatConnector.Instance.Disconnect(); }
    }

    [Fact]
    public void AServerThatNeverSignsInIsLeftAfterThreeTriesOnEachConnection()
    {
        Lobby(out _);
        string key = GameServerStandIn.Session.Asy;
        GameServerStandIn.Session.Asy = PacketEncrypt.GetAESKey();     // answers the game cannot read
        try
        {
            string heard = TableTests.Heard(() =>
            {
                ChatConnector.Instance.Disconnect();
                ChatConnector.Instance.ConnectToRandomServer();
                for (int s = 0; s < 22; s++) { Engine.RunFrames(30); System.Threading.Thread.Sleep(50); }   // 22 s of frames
            });
            // the first connection is left after its third 5 s try, the second keeps trying
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(heard, "CHAT connected").Count);
        }
        finally { GameServerStandIn.Session.Asy = key; ChatConnector.Instance.Disconnect(); }
    }

    [Fact]
    public void AServerThatNeverSignsInIsLeftForTheListedOneAfterItsThreeTries()
    {
        Lobby(out _);
        var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);   // takes the connection, never answers
        silent.Start();
        int port = ((System.Net.IPEndPoint)silent.LocalEndpoint).Port;
        string server = "127.0.0.1:" + port;
        try
        {
            ChatConnector.Instance.ConnectToAnotherServer("127.0.0.1", port, 1);     // a channel's server, as the channel list switches to it
            Assert.Equal(server, ChatConnector.Instance.m_ServerID);
            for (int s = 0; s < 17; s++) { Engine.RunFrames(30); System.Threading.Thread.Sleep(50); }   // 17 s of frames
            Assert.NotEqual(server, ChatConnector.Instance.m_ServerID);     // not the silent one again
            Assert.True(Engine.RunUntil(() => ChatConnector.Instance.m_Initialized, 10f));    // the served chat server signs in
        }
        finally { silent.Stop(); ChatConnector.Instance.Disconnect(); }
    }

    [Fact]
    public void TheChatPopupsCloseButtonHidesItOnceItsTweenEnds()
    {
        Panel_MainGlobal main = LobbyTests.Open();
        Assert.True(ScreenRig.Tap(main, "OnBtn_Chat"));
        Engine.RunFrames(2);
        Assert.True(PanelManager.PanelVisible("Main_LobbyChat"));
        Assert.True(ScreenRig.Tap(PanelManager.GetPanel("Main_LobbyChat").GetComponent<Panel_LobbyChat>(), "OnBtn_Close"));
        Assert.True(Engine.RunUntil(() => !PanelManager.PanelVisible("Main_LobbyChat"), 5f));
    }
}
