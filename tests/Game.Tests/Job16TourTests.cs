using Shared;
using UnityEngine;
using Xunit;

// Job 16: tour mode: Popup_TourGameList asking the game server for the live tours (TOUR/GetTourList), and the
// prize rows' rank rule (Global_TourRankingReward_Info.IsMatchedRank) that Slot_TourGameDetail and the results use.
public class Job16TourTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void TourListAsksTheServerAndListsWhatItAnswers()
    {
        GameServerFixture.LoggedIn();
        Application.LoadLevel("Scene_PVPMainGlobal");
        var popup = PanelManager.GetPanel("Popup_TourGameList").GetComponent<Popup_TourGameList>();
        Engine.Step();
        Assert.Equal(0, popup.WrapContent_GameList.minIndex);

        popup.ShowPopup();
        Assert.True(popup.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => popup.WrapContent_GameList.minIndex == 1, 10f));   // an empty list: -(0 - 1)
        Assert.Equal(0, popup.WrapContent_GameList.maxIndex);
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
