using System.IO;
using System.Linq;
using GARVEDEX;
using Shared;
using UnityEngine;
using Xunit;

// Job 5: the lobby (Scene_MainGlobal): Loader_MainGlobal, Panel_MainGlobal, CommonTopMenuGlobal, attendance and daily
// bonus, events and notices, level and VIP, achievements, credits.
public class Job05LobbyTests : IClassFixture<GameServerFixture>
{
    /// <summary>The lobby as the start builds it, for a logged-in player named Golfer, with the server's answers if given.</summary>
    public static Panel_MainGlobal Open(params (string route, object packet)[] answers)
    {
        GameServerFixture.LoggedIn();
        return Enter(answers);
    }

    static Panel_MainGlobal Enter(params (string route, object packet)[] answers)
    {
        if (answers.Length > 0) GameServerFixture.Answers(answers);
        CommonDataCenter.m_Main.user_info.gameNick = "Golfer";
        Application.LoadLevel("Scene_MainGlobal");
        Engine.RunFrames(3);
        return PanelManager.GetPanel("Main_Main").GetComponent<Panel_MainGlobal>();
    }

    [Fact]
    public void LobbyAsTheStartBuildsItShowsThePlayerWithItsPopupsHidden()
    {
        Panel_MainGlobal main = Open();
        Assert.True(PanelManager.PanelVisible("Main_Main"));
        Assert.Equal("Golfer", main.levelbox.Text_NickName.text);
        Assert.False(PanelManager.PanelVisible("Panel_MailBox"));
        Assert.False(PanelManager.PanelVisible("Popup_FriendsInfo"));
    }

    [Fact]
    public void LevelBoxShowsTheExpGainedWithinTheCurrentLevel()
    {
        var rows = Enumerable.Range(1, 50).Select(l => "DATAROW\t" + l + "\t" + (l - 1) * (l - 1) * 100 + "\t0\t0\t0\t0");
        Assert.True(ScreenRig.LoadTable(Shared.ThreadSafeSingleton<Shared.PlayerLevelTable>.Instance, new[] { "" }.Concat(rows).ToArray()));
        GameServerFixture.LoggedIn();
        CommonDataCenter.m_Main.user_info.exp = 250;            // level 2 needs 100, level 3 400
        Panel_MainGlobal main = Enter();
        Assert.Equal(string.Format(Localization.Get("MAIN_DESC_LEVEL"), 2), main.levelbox.Text_Level.text);
        Assert.Equal("150 / 300", main.levelbox.Text_Exp.text);
        Assert.Equal(0.5f, main.levelbox.Slider_Exp.value);
    }

    [Fact]
    public void TransitToTheLobbyLoadsThePlayersCharacterAndTheEventPanelShowsTheServersBanners()
    {
        GameServerFixture.LoggedIn();
        var player = new SC_GetPlayerInfo();
        player.characterInst.character = new ItemIdentifier { index = 3002, seq = 1 };
        var events = new SC_GetEventList();
        events.m_BannerInfoList.Add(new EventBannerInfo { m_DispOrder = 2, m_CDNUri = "spring" });
        events.m_BannerInfoList.Add(new EventBannerInfo { m_DispOrder = 1, m_CDNUri = "summer" });
        GameServerFixture.Answers(("LOBBY/GetPlayerInfo", player), ("LOBBY/TransitScene", new SC_TransitScene { scene_num = (int)eTransitSceneType.MAIN_LOBBY }),
            ("EVENT/GetEventList", events));
        CommonDataCenter.SendTransitScene();
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_MainGlobal" && ScreenRig.Requests.Contains("EVENT/GetEventList"), 20f));
        Engine.RunFrames(5);
        Assert.Equal(3002, CommonDataCenter.GetCharacterDetail().character_index);     // the character the lobby loads

        Assert.True(ScreenRig.Tap(PanelManager.GetPanel("Main_Main").GetComponent<Panel_MainGlobal>(), "OnBtn_Event"));
        Engine.RunFrames(2);
        var list = PanelManager.GetPanel("Panel_EventList").GetComponent<Panel_EventList>();
        Assert.False(list.Text_NoEvent.enabled);
        Assert.Equal(Localization.Get("EVENT_DESC_SUMMER"), list.Text_EventDesc.text);  // the first in display order
    }

    [Fact]
    public void FileIntegrityToolOfALobbySceneChecksTheServedFilesAndWritesItsLog()
    {
        GameServerFixture.LoggedIn();
        byte[] sound = File.ReadAllBytes(Path.Combine(GameServerStandIn.Program.Files, "game", "Dev", "resource", "sound", "android", "SoundBundle.khs"));
        string served = "\t" + System.BitConverter.ToInt32(sound, 0) + "\t" + (sound.Length - 4);
        Assert.True(ScreenRig.LoadTable(ThreadSafeSingleton<ResourceVersionTable>.Instance,     // the Android sound files the table names
            "SoundBundle" + served + served + "\t1\t8", "NoSuchSound" + served + served + "\t1\t8"));
        Application.LoadLevel("Scene_MainGlobal");
        Engine.RunFrames(3);
        var tool = PanelManager.GetPanel("Popup_FileIntegrity").GetComponent<Popup_FileIntegrity>();
        Assert.True(tool.gameObject.activeSelf);

        Assert.True(ScreenRig.Tap(tool, "OnClick_ConfirmButton"));
        Assert.True(Engine.RunUntil(() => tool.description_Label.text.StartsWith("무결성 검사가 끝났습니다"), 10f));
        Assert.Equal(("1", "1"), (tool.cleanFileNum_Label.text, tool.notFoundFileNum_Label.text));
        string log = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Caching")).Single();
        Assert.Contains("Sound : NoSuchSound", File.ReadAllText(log));
    }
}
