using System.Linq;
using System.Reflection;
using Shared;
using UnityEngine;
using Xunit;

// Job 16: tour mode: Popup_TourGameList asking the game server for the live tours (TOUR/GetTourList), a tour's sign-in
// and start (Popup_PVPTourGameInfo, Popup_PVPTourGameDetail) and its round (TourModeProcessor), and the prize rows' rank
// rule (Global_TourRankingReward_Info.IsMatchedRank) that Slot_TourGameDetail and the results use.
public class Job16TourTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void ATourFromTheListIsPaidStartedAndPlayedToTheFirstShot()
    {
        Job15PVPTests.Entered();   // the PVP lobby, which holds the tour popups
        try
        {
            var list = PanelManager.GetPanel("Popup_TourGameList").GetComponent<Popup_TourGameList>();
            list.ShowPopup();   // nothing in the game opens it
            Assert.True(Engine.RunUntil(() => list.WrapContent_GameList.minIndex == -1, 10f));   // the stand-in's two live tours
            Engine.RunFrames(2);
            Slot_TourGame slot = list.GetComponentsInChildren<Slot_TourGame>().Single(s => s.Label_TourTitle.text == Localization.Get("TOUR_NAME_1"));
            Assert.True(ScreenRig.Tap(slot, "OnButton_Go", slot.Button_Go));
            var info = PanelManager.GetPanel("Popup_PVPTourGameInfo").GetComponent<Popup_PVPTourGameInfo>();
            Assert.True(ScreenRig.Tap(info, "OnButton_EnterMatch"));   // sign in: the entry fee paid
            var detail = PanelManager.GetPanel("Popup_PVPTourGameDetail").GetComponent<Popup_PVPTourGameDetail>();
            Assert.True(Engine.RunUntil(() => detail.gameObject.activeSelf, 10f));
            Assert.Equal(1234 - 100, CommonDataCenter.GetGOLD());
            Assert.True(ScreenRig.Await("TOUR/GetTourRank"));   // no rivals yet: the play needs no pick

            Assert.True(ScreenRig.Tap(detail, "OnButton_Play"));
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_InGameGlobal", 10f));
            GameManager gm = GameManager.instance;
            Assert.IsType<TourModeProcessor>(typeof(GameManager).GetField("m_Processor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gm));
            Assert.True(Engine.RunUntil(() => gm.GetState() == InGameState.READY_TO_SHOT, 20f));
            Assert.Equal(new[] { 701, 702 }, CommonDataCenter.m_TourModeData.map_info);   // the tour's map pattern, its first hole in play
            Assert.Equal(10 - 1, CommonDataCenter.GetTEEPEG());
        }
        finally { GameServerStandIn.Player.Load(); }
    }

    [Fact]
    public void PrizeRowsMatchTheirRankByPlaceRangeOrPercentCountedFromTheBottom()
    {
        var place = new Global_TourRankingReward_Info { ranking_type = (int)eRankingType.Individual_Rank, ranking = 3 };
        Assert.True(place.IsMatchedRank(3));
        Assert.False(place.IsMatchedRank(4));

        var range = new Global_TourRankingReward_Info { ranking_type = (int)eRankingType.Range_Rank, ranking = 4, ranking_range = 10 };
        Assert.True(range.IsMatchedRank(4) && range.IsMatchedRank(10));
        Assert.False(range.IsMatchedRank(3) || range.IsMatchedRank(11));

        var percent = new Global_TourRankingReward_Info { ranking_type = (int)eRankingType.Percent_Rank, ranking = 10 };
        Assert.True(percent.IsMatchedRank(181, 200));
        Assert.False(percent.IsMatchedRank(180, 200));
        Assert.False(percent.IsMatchedRank(200));   // no participant count: never
        Assert.False(new Global_TourRankingReward_Info { ranking_type = 7, ranking = 1 }.IsMatchedRank(1));
    }
}
