using System.Linq;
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
}
