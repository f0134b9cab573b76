/*
 * Exercises the profile scene and the PVP ranking panel against the game server. OpenProfile sets
 * the viewer's nick and the nick to show in CommonDataCenter, then loads Scene_ProfileInfo, the
 * same hand-off a ranking or friend row makes. The other tests reach the scene by tapping through
 * the lobby, the friend list or the ranking. The scene requests RECORD/GetPersonalData and
 * RECORD/GetPersonalRecord, fills Panel_ProfileInfo and its Info_* parts, and shows the profiled
 * player's own character once its costumes load. RankingOpened, ShownRows and Shown turn the
 * ranking list into comparable text in on-screen order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Shared;
using UnityEngine;
using Xunit;

// Profile, records and ranking (Scene_ProfileInfo): Loader_ProfileInfo, Panel_ProfileInfo with Info_*, and
// Panel_PVPRanking (the PVP lobby's ranking button) and its ranking order.
public class ProfileTests : IClassFixture<GameServerFixture>
{
    static Panel_ProfileInfo OpenProfile(string nick)
    {
        ScreenRig.Reset();
        ScreenRig.Server();
        CommonDataCenter.m_userInfo.gameNick = "Me";
        CommonDataCenter.selectUserNickname = nick;   // what a ranking or friend row leaves before loading the scene
        Application.LoadLevel("Scene_ProfileInfo");
        // Runs a few frames so the loaded scene's objects exist before GetPanel looks for
        // Info_Main.
        Engine.RunFrames(3);
        return PanelManager.GetPanel("Info_Main").GetComponent<Panel_ProfileInfo>();
    }

    [Fact]
    public void AnotherPlayersProfileLoadsDataThenRecordsAndTakesOneFriendRequest()
    {
        Panel_ProfileInfo profile = OpenProfile("Rival");
        Assert.True(ScreenRig.Await("RECORD/GetPersonalData"));
        Assert.True(ScreenRig.Await("RECORD/GetPersonalRecord"));
        Assert.Equal(Localization.Get("PVP_RANKING_USER_INFO"), profile.text_InfoName.text);
        Assert.True(profile.btn_FriendRequests.gameObject.activeSelf);
        // Checked for enabled, not just active: the button shows on another player's profile but
        // is turned off after a request is sent or when the two are already friends.
        Assert.True(profile.btn_FriendRequests.enabled);   // not yet a friend

        Assert.True(ScreenRig.Tap(profile, "OnClick_InviteFriends", profile.btn_FriendRequests));
        Assert.True(ScreenRig.Await("SOCIAL/RequestFriend"));
        // The button disables itself after one request, so a second tap cannot send another.
        Assert.False(profile.btn_FriendRequests.enabled);
        Assert.Equal(new[] { Localization.Get("POPUP_SUCCES_FRIEND_REQUEST") }, ScreenRig.PopupTexts());
        // Sending the friend request doesn't reload the records: GetPersonalRecord was still asked
        // only once.
        Assert.Equal(1, ScreenRig.Requests.Count(r => r == "RECORD/GetPersonalRecord"));
    }

    [Fact]
    public void OwnProfileFromTheLobbyShowsTheServersRecordsAndNoFriendRequest()
    {
        Assert.True(ScreenRig.Tap(ShopTests.NewPlayerInLobby(), "OnBtn_MyInfo"));
        Assert.True(ScreenRig.Await("RECORD/GetPersonalRecord"));
        Panel_ProfileInfo profile = PanelManager.GetPanel("Info_Main").GetComponent<Panel_ProfileInfo>();
        Assert.Equal(Localization.Get("MAIN_TITLE_BUTTON_MY_INFO"), profile.text_InfoName.text);
        // On the player's own profile the friend-request button is hidden, not just disabled.
        Assert.False(profile.btn_FriendRequests.gameObject.activeSelf);
        Assert.True(ScreenRig.Await("RECORD/GetPersonalData"));
        Assert.Equal(string.Format(Localization.Get("MAIN_DESC_LEVEL"), 1), profile.myInfo_Profile.levelBox.Text_Level.text);   // the lobby's level
        Info_Record record = profile.myInfo_Record;
        Assert.Equal(("4", "1", "0"), (record.Text_GameNum.text, record.Text_WinNum.text, record.Text_LoseNum.text));   // games, wins, losses

        Assert.True(ScreenRig.Tap(profile, "OnBtn_Record"));
        Engine.RunFrames(3);
        // Rows are ordered by screen height, topmost first, because the wrap list's child order
        // need not match its display order.
        UIWrapContent_MyRecordItem longest = record.Wrap_Record.GetComponentsInChildren<UIWrapContent_MyRecordItem>().OrderBy(r => -r.transform.localPosition.y).First();
        // The drive is shown with one decimal and a metre suffix, so 231.5 becomes "231.5 m".
        Assert.Equal((Localization.Get("PROFILE_INFO_RECORD_TYPE_01"), "231.5 m"), (longest.Text_RecordType.text, longest.Text_MyRecord.text));
        Assert.Equal(231.5f, CommonDataCenter.m_myStatistics.longest_drive_dist);   // kept: the next profile asks without self
        // Called directly, since the button is hidden; on the player's own profile it sends no
        // request.
        profile.OnClick_InviteFriends();
        Engine.RunFrames(3);
        Assert.DoesNotContain("SOCIAL/RequestFriend", ScreenRig.Requests);
    }

    [Fact]
    public void AFriendsProfileFromTheFriendsListShowsItsOwnLevelGearScoreAndCharacterAndHomeIsTheLobbyAgain()
    {
        PVPTests.LoginToLobby();
        Assert.True(ScreenRig.Tap(PanelManager.GetPanel("Main_Main").GetComponent<Panel_MainGlobal>(), "OnBtn_Friend"));
        var friends = PanelManager.GetPanel("Popup_FriendsInfo").GetComponent<Popup_FriendsInfo>();
        Engine.RunFrames(3);   // it starts on the invite tab
        Assert.True(ScreenRig.Tap(friends, "OnButton_Category_FriendsList"));
        // A function rather than a value, so each call searches the rows again after the list
        // fills or reuses them.
        System.Func<Slot_FriendList_Normal> birdie = () => friends.Info_FriendsList.WC_FriendList.GetComponentsInChildren<Slot_FriendList_Normal>().FirstOrDefault(r => r.Label_Nickname.text == "Birdie");
        Assert.True(Engine.RunUntil(() => birdie() != null, 10f));
        Assert.True(ScreenRig.Tap(birdie(), "OnButton_Info"));   // a friend of the data file
        // The friend row loads the profile scene itself, so the test waits on the level name
        // before looking for the panel.
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_ProfileInfo", 10f));
        Assert.True(ScreenRig.Await("RECORD/GetPersonalData"));
        Panel_ProfileInfo profile = PanelManager.GetPanel("Info_Main").GetComponent<Panel_ProfileInfo>();
        Info_Profile info = profile.myInfo_Profile;
        Assert.Equal((string.Format(Localization.Get("MAIN_DESC_LEVEL"), 3), "6"), (info.levelBox.Text_Level.text, info.clubBox.label_gearscore.text));
        Assert.True(Engine.RunUntil(() => CharacterManager.GetCharacter() is Character c && c.gameObject.activeSelf, 10f));   // shown once its costumes are in
        Assert.Equal((CharacterCode.DEFAULT_GUY, true, true), (CharacterManager.GetCharacter().character_code, CharacterManager.GetCharacter().WearCostume(22008), CharacterManager.GetCharacter().WearCostume(6002)));   // Birdie's own top and hair
        Assert.False(profile.btn_FriendRequests.enabled);   // a friend already

        Assert.True(ScreenRig.Tap(profile, "OnBtn_Home"));
        // Home brings back the player's own DEFAULT_GIRL character. The wait also requires costume
        // loading to have finished, so no costume from the friend's profile is still arriving.
        Assert.True(Engine.RunUntil(() => CharacterManager.GetCharacter() is Character c && c.character_code == CharacterCode.DEFAULT_GIRL && c.gameObject.activeSelf && !CharacterManager.isLoadingCostume(), 20f));   // the player's own, all in
    }

    static Panel_PVPRanking RankingOpened()
    {
        // Entered leaves the player in the PVP lobby, and the ranking button then sends
        // RANKING/GetRanking.
        PVP_MainGlobal main = PVPTests.Entered();
        Assert.True(ScreenRig.Tap(main, "OnClick_Ranking"));
        Assert.True(ScreenRig.Await("RANKING/GetRanking"));
        return PanelManager.GetPanel("Panel_PVPRanking").GetComponent<Panel_PVPRanking>();
    }

    /// <summary>
    /// Only active rows count, because the wrap list keeps spare rows hidden; sorting by descending
    /// y gives top-to-bottom order.
    /// </summary>
    static RankingItem[] ShownRows(Panel_PVPRanking panel) => panel.wrapContentOther.GetComponentsInChildren<RankingItem>().Where(r => r.gameObject.activeSelf).OrderBy(r => -r.transform.localPosition.y).ToArray();

    /// <summary>
    /// The top three ranks show a medal sprite and the rest a number label, so Shown takes
    /// whichever is active: the fourth row reads "Condor 100 4".
    /// </summary>
    static string Shown(RankingItem r) => r.label_Name.text + " " + r.label_Prize.text + " " + (r.sprite_Ranking.gameObject.activeSelf ? r.sprite_Ranking.spriteName : r.label_Ranking.text);

    [Fact]
    public void PVPRankingButtonRanksThePlayerAndItsFriendsByPrizeMoneyAndARankedUsersProfileShowsItsOwnCharacter()
    {
        var panel = RankingOpened();
        RankingItem[] rows = ShownRows(panel);
        Assert.Equal(new[] { "Albatross 1,200 icon_rank_01", "Birdie 500 icon_rank_02", "Golfer 300 icon_rank_03", "Condor 100 4" },
            rows.Select(Shown));
        // The player's own row uses the same thousands format as the list, where 1200 shows as
        // "1,200" and 300 stays "300".
        Assert.Equal(string.Format("{0:n0}", 300), panel.myRanking.label_Prize.text);

        Assert.True(ScreenRig.Tap(rows[3], "OnClick_UserInfo"));   // Condor, of the player's sex
        Assert.True(ScreenRig.Await("RECORD/GetPersonalData"));
        Assert.True(Engine.RunUntil(() => CharacterManager.GetCharacter() is Character c && c.gameObject.activeSelf, 20f));   // shown once its costumes are in
        Assert.True(CharacterManager.GetCharacter().WearCostume(5002) && CharacterManager.GetCharacter().WearCostume(7002));   // Condor's own hair and face
        Assert.True(ScreenRig.Tap(PanelManager.GetPanel("Info_Main").GetComponent<Panel_ProfileInfo>(), "OnBtn_Back"));
        Assert.True(Engine.RunUntil(() => PanelManager.PanelVisible("PVP_MainGlobal"), 20f));
        // Back returns to the PVP lobby with no costume load left running from the viewed profile.
        Assert.False(CharacterManager.isLoadingCostume());
    }

    [Fact]
    public void TheRankingsDistanceCategoryKeepsThePlayersDistanceAndConnectingFacebookOnItsTabFetchesTheRanking()
    {
        var panel = RankingOpened();
        Assert.True(ScreenRig.Tap(panel, "OnClick_ChangeRankingTab"));   // prize money -> the longest drive
        Assert.True(ScreenRig.Await("RANKING/GetRanking"));
        RankingItem[] rows = ShownRows(panel);
        Assert.Equal(new[] { "Albatross 262 icon_rank_01", "Birdie 240 icon_rank_02", "Golfer 231 icon_rank_03", "Condor 198 4" },
            rows.Select(Shown));
        Assert.Equal("231", panel.myRanking.label_Prize.text);   // the player's own drive, not its prize money

        Assert.True(ScreenRig.Tap(panel, "OnClick_Facebook"));
        Assert.True(ScreenRig.Await("RANKING/GetRanking"));
        Assert.True(panel.facebookLogin_Object.activeSelf);   // not linked yet
        Assert.True(ScreenRig.Tap(panel, "OnClick_ConnectFacebook"));
        Assert.True(ScreenRig.Await("RANKING/GetRanking"));   // the tab's ranking again, now linked
        Assert.False(panel.facebookLogin_Object.activeSelf);
        // Linking shows exactly one popup, the connect-success message.
        Assert.Equal(new[] { Localization.Get("POPUP_SUCCESS_CONNECT_CHANNEL") }, ScreenRig.PopupTexts());
    }
}
