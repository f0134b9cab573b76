using Shared;
using UnityEngine;
using Xunit;

// Job 17: challenge mode: Panel_ChallengeBetting with Popup_BettingConfirm (the bet goes to the game server),
// Popup_ChallengeRecharge opened by PopupManager, and Betting, the counter the challenge screens show gold with.
public class Job17ChallengeTests : IClassFixture<GameServerFixture>
{
    static T Widget<T>(string name) where T : Component
    {
        T c = new GameObject(name).AddComponent<T>();
        Program.Fill(c, 2);
        return c;
    }

    static Panel_ChallengeBetting Panel()
    {
        Engine.Reset();
        ScreenRig.Server();   // the server and packet key as the login leaves them
        var panel = Widget<Panel_ChallengeBetting>("Panel_ChallengeBetting");
        panel.Slot_Betting = new Slot_BettingButton[3];
        panel.Slot_Reward = new Slot_BettingReward[3];
        for (int i = 0; i < 3; i++)
        {
            panel.Slot_Betting[i] = Widget<Slot_BettingButton>("bet" + i);
            panel.Slot_Reward[i] = Widget<Slot_BettingReward>("reward" + i);
            panel.Slot_Reward[i].transform.localPosition = new Vector3(0f, -76f * i, 0f);
        }
        panel.popup_confirm.gameObject.SetActive(false);
        Engine.Step();
        return panel;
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
        Engine.Reset();
        ScreenRig.Server();   // the server and packet key as the login leaves them
        PanelManager.OnSceneChanging();
        new GameObject("UI Camera") { tag = "CAMERA_UI" }.AddComponent<Camera>();
        PanelManager.SetCamera();
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var pf = new GameObject("Popup_ChallengeRecharge");
        pf.transform.SetParent(prefabs.transform, false);
        pf.AddComponent<UIPanel>();
        Program.Fill(pf.AddComponent<Popup_ChallengeRecharge>(), 2);
        new GameObject("PopupManager").AddComponent<PopupManager>().pfPopupChallengeRecharge = pf;
        CommonDataCenter.SetCASH(30);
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
        Assert.Equal(0, CommonDataCenter.GetCASH());   // the balance the server answered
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
    public void TheChallengeListAsksTheServerForTheRunningPeriodWhenItOpens()
    {
        ScreenRig.Reset();
        ScreenRig.Server();
        Time_Handler.ServerTime = System.DateTime.UtcNow;   // the server's clock as the login set it
        var list = Widget<Panel_ChallengeMode>("Panel_ChallengeMode");   // as the map's scene holds it, opened before any period is known
        list.Slot_Challenges = new Slot_ChallengeMode[0];
        Engine.Step();
        Assert.True(ScreenRig.Await("GAME/GetChallengeInfo"));   // the unknown period counts as ended
        Assert.NotEqual(default(System.DateTime), CommonDataCenter.m_ChallengeInfo.now);   // the server's period and clock kept
    }
}
