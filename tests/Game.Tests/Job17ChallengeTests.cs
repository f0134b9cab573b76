using Shared;
using UnityEngine;
using Xunit;

// Job 17: challenge mode: the map's challenge list and level (Panel_ChallengeMode, Panel_ChallengeModeLevel) starting a
// challenge round on the game server, Panel_ChallengeBetting with Popup_BettingConfirm (the bet goes to the game server),
// Popup_ChallengeRecharge opened by PopupManager, and Betting, the counter the challenge screens show gold with.
public class Job17ChallengeTests : IClassFixture<GameServerFixture>
{
    static T Widget<T>(string name) where T : Component
    {
        T c = new GameObject(name).AddComponent<T>();
        Program.Fill(c, 2);
        return c;
    }

    /// <summary>The stage map as the start builds it, its betting panel shown.</summary>
    static Panel_ChallengeBetting Panel()
    {
        GameServerFixture.LoggedIn();
        CommonDataCenter.m_GlobalStageModeData.aquired_star = 3;   // past the first-play tutorial
        Application.LoadLevel("Scene_GameChoice");
        PanelManager.ShowPanel("Panel_ChallengeBetting", true);
        Engine.Step();
        return PanelManager.GetPanel("Panel_ChallengeBetting").GetComponent<Panel_ChallengeBetting>();
    }

    [Fact]
    public void ABetScrollsItsRewardToTheCenterAndTheServersYesClosesThePanel()
    {
        Panel_ChallengeBetting panel = Panel();
        CommonDataCenter.SetGOLD(1234567);
        panel.SelectBetting(2, new ChallengeBettingInfo { bettingIndex = 7, bettingItemQty = 500, bonusMultiple = 3 });
        Assert.True(Engine.RunUntil(() => !panel.isMoving, 10f));
        Assert.InRange(panel.Slot_Reward[2].transform.localPosition.y, 0f, 2f);
        Assert.True(panel.Slot_Reward[2].Box_EF.activeSelf);
        Assert.Equal(new Vector3(0.8f, 0.8f, 1f), panel.Slot_Reward[1].transform.localScale);   // one slot off center

        panel.OnBtn_Play();
        Assert.True(panel.popup_confirm.gameObject.activeSelf);
        Assert.Equal("1,234,567", panel.popup_confirm.Text_GoldNum.text);
        panel.popup_confirm.OnButton_Confirm();
        Assert.True(Engine.RunUntil(() => !panel.gameObject.activeSelf, 10f));
    }

    [Fact]
    public void TheFirstBettingIsTheNoStakeChoiceAndAsksNothing()
    {
        Panel_ChallengeBetting panel = Panel();
        panel.SelectBetting(0, new ChallengeBettingInfo { bettingIndex = 1 });
        Engine.RunFrames(2);
        panel.OnBtn_Play();
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(panel.popup_confirm.gameObject.activeSelf);
    }

    [Fact]
    public void RechargeBuysPlaysFromTheServerAndCannotBeClosedWhileItAsks()
    {
        Panel();   // the map, whose popup manager holds the recharge popup
        CommonDataCenter.SetCASH(30);
        GameServerStandIn.Player.Current.userInfo.trophy = 30;   // the server's player holds the same
        CommonDataCenter.m_ChallengeInfo = new GARVEDEX.SC_GetChallengeInfo { costItemQty = 20, remainPlayCount = 0 };

        bool bought = false, cancelled = false;
        PopupManager.ViewChallengeRecharge(() => bought = true, () => cancelled = true);
        var popup = PanelManager.GetPanel("Popup_ChallengeRecharge").GetComponent<Popup_ChallengeRecharge>();
        Assert.Equal(("30", "20"), (popup.Text_CurrentTrophy.text, popup.Text_RechargeTrophy.text));
        popup.OnBtn_Charge();
        popup.OnBtn_Close();   // ignored while the request is out
        Assert.True(popup.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => bought, 10f));
        Assert.False(cancelled);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(30 - GameServerStandIn.Player.Current.costItemQty, CommonDataCenter.GetCASH());   // the server's balance less its recharge cost
    }

    [Fact]
    public void BettingCounterClimbsInShrinkingStepsToExactlyTheTarget()
    {
        Engine.Reset();
        Betting betting = Widget<Betting>("Betting");
        betting.particle = null;   // no particles: the effect shows for a while
        Engine.Step();
        betting.SetValue(123456);
        Assert.True(betting.Effect.activeSelf);
        Engine.Step();
        Assert.Equal("22,220", betting.Label_num.text);   // 20000 + 2000 + 200 + 20 in one frame
        Engine.RunFrames(300);
        Assert.Equal("123,456", betting.Label_num.text);
        Assert.False(betting.Effect.activeSelf);   // the effect lasts two seconds

        betting.SetValue(50, false);
        Engine.Step();
        Assert.Equal("50", betting.Label_num.text);   // no effect: straight to the value
    }

    [Fact]
    public void AChallengeFromTheMapsListIsStartedAtItsLevelAndPlayedToTheFirstShot()
    {
        Job15PVPTests.LoginToLobby();
        try
        {
            SceneChanger.instance.LoadLevel("Scene_GameChoice");
            Assert.True(Engine.RunUntil(() => PanelManager.PanelVisible("Panel_StageGlobal_Main"), 10f));
            PanelManager.ShowPanel("Panel_ChallengeMode", true);   // nothing in the game opens it
            Assert.True(ScreenRig.Await("GAME/GetChallengeInfo"));   // no period known yet: it counts as ended
            Assert.Equal(new System.DateTime(2099, 12, 31), CommonDataCenter.m_ChallengeInfo.endTime.ToUniversalTime());   // the server's period kept

            var list = PanelManager.GetPanel("Panel_ChallengeMode").GetComponent<Panel_ChallengeMode>();
            Assert.True(ScreenRig.Tap(list.Slot_Challenges[0], "OnBtn_Go"));   // challenge 112000, the one shipped
            var level = PanelManager.GetPanel("Panel_ChallengeModeLevel").GetComponent<Panel_ChallengeModeLevel>();
            Assert.True(level.gameObject.activeSelf);
            Assert.True(ScreenRig.Tap(level, "OnBtn_GameStart"));   // its first level, 112010
            Object.FindObjectOfType<Popup2>().OnButton_Confirm();   // the notice that the default clothes are worn, once
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_InGameGlobal", 10f));
            Assert.Equal((2, 10 - 1), (CommonDataCenter.m_ChallengeInfo.remainPlayCount, CommonDataCenter.GetTEEPEG()));   // a play and the step's tee peg
            GameManager gm = GameManager.instance;
            Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.READY_TO_SHOT, 20f), gm.GetState().ToString());   // a stage round of the level's step
            Assert.Equal(new System.Collections.Generic.List<int> { 703, 701 }, CommonDataCenter.m_GlobalStageModeData.map_info);
        }
        finally { GameServerStandIn.Player.Load(); }
    }
}
