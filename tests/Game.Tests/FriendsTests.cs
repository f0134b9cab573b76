using System.IO;
using System.Linq;
using GARVEDEX;
using Shared;
using UnityEngine;
using Xunit;

// Friends and social: Popup_FriendsInfo*, Slot_Friend*, Popup_InviteSocialFriends,
// Social_Manager, Popup_MiniProfile.
public class FriendsTests : IClassFixture<GameServerFixture>
{
    /// <summary>The lobby's friends popup on its list tab.</summary>
    static Popup_FriendsInfo_FriendsList FriendsList()
    {
        // Loads the served texts first, because callers compare labels such as "3 friends" and
        // popup texts from Localization.Get.
        Localization.LoadCSV(File.ReadAllBytes(Path.Combine(GameServerStandIn.Program.Files, "lang-additional.csv")), true);   // the served texts
        Localization.language = "English";
        Panel_MainGlobal main = LobbyTests.Open();
        Assert.True(ScreenRig.Tap(main, "OnBtn_Friend"));
        var info = PanelManager.GetPanel("Popup_FriendsInfo").GetComponent<Popup_FriendsInfo>();
        Assert.True(info.gameObject.activeSelf);
        Engine.RunFrames(3);                // it starts on the invite tab
        // The list tab is switched by a direct call rather than a tap, and the five frames run
        // before the caller reads the tab.
        info.OnButton_Category_FriendsList();
        Engine.RunFrames(5);
        return info.Info_FriendsList;
    }

    [Fact]
    public void LobbyFriendButtonListsTheServersFriendsByLevelAndKeepsTheOrderAfterADelete()
    {
        Popup_FriendsInfo_FriendsList list = FriendsList();
        // The count label is polled for up to ten seconds rather than read once.
        Assert.True(Engine.RunUntil(() => list.Label_Acceptance.text == "3 friends", 10f));      // the data file's three
        // GetComponentInChildren gives the first row, which the next assert shows is the highest
        // level.
        var row = list.WC_FriendList.GetComponentInChildren<Slot_FriendList_Normal>();
        Assert.Equal("Albatross", row.Label_Nickname.text);       // by level, highest first
        // After the delete the same row object shows the next friend, so row is read again below.
        row.OnButton_Delete();
        Assert.True(ScreenRig.Await("SOCIAL/DeleteFriend"));
        Assert.Equal(("2 friends", "Condor"), (list.Label_Acceptance.text, row.Label_Nickname.text));     // Condor (5) before Birdie (3)
        Assert.Contains(Localization.Get("POPUP_DESC_FRIEND_DELETE_SUCCESS"), ScreenRig.PopupTexts());
        Assert.DoesNotContain(GameServerStandIn.Player.Current.m_acceptedFriendList, f => f.nickName == "Albatross");
    }

    [Fact]
    public void TheAddTabListsTheWaitingFriendAndAcceptingMakesHimAFriend()
    {
        // This test checks only names, so it skips the localization setup that FriendsList does.
        Panel_MainGlobal main = LobbyTests.Open();
        Assert.True(ScreenRig.Tap(main, "OnBtn_Friend"));
        var info = PanelManager.GetPanel("Popup_FriendsInfo").GetComponent<Popup_FriendsInfo>();
        Engine.RunFrames(3);                // it starts on the invite tab
        // Opening the add tab sends SOCIAL/GetInfo, and the waiting row is read only after that
        // call completes.
        Assert.True(ScreenRig.Tap(info, "OnButton_Category_AddFriends"));
        Assert.True(ScreenRig.Await("SOCIAL/GetInfo"));
        Slot_FriendWaiting row = info.Info_AddFriends.WC_WaitingFriend.GetComponentInChildren<Slot_FriendWaiting>();
        Assert.Equal("Eagle", row.Label_Nickname.text);      // the data file's waiting friend
        Assert.True(ScreenRig.Tap(row, "OnButton_Accept"));
        Assert.True(ScreenRig.Await("SOCIAL/AcceptFriend"));
        // After accepting, no waiting row is left and the server's accepted list holds Eagle.
        Assert.Null(info.Info_AddFriends.WC_WaitingFriend.GetComponentInChildren<Slot_FriendWaiting>());
        Assert.Contains(GameServerStandIn.Player.Current.m_acceptedFriendList, f => f.nickName == "Eagle");
    }

    [Fact]
    public void ASearchFindsAUserTheServerKnowsWhoKeepsTheRequestAndAnUnknownNameIsNotFound()
    {
        Popup_FriendsInfo_FriendsList list = FriendsList();
        var info = PanelManager.GetPanel("Popup_FriendsInfo").GetComponent<Popup_FriendsInfo>();
        info.OnButton_Category_AddFriends();
        Engine.RunFrames(3);
        Popup_FriendsInfo_AddFriends add = info.Info_AddFriends;
        // A name that isn't in the data file comes back with the not-found error as the only popup
        // text.
        add.Input_SearchFriend.value = "Nobody";
        Assert.True(ScreenRig.Tap(add, "OnButton_Search"));
        Assert.True(ScreenRig.Await("SOCIAL/FindUser"));
        Assert.Equal(new[] { Localization.Get("ERR_SOCIAL_TARG_USER_NOT_FOUND") }, ScreenRig.PopupTexts());

        // Dismisses the error popup before the second search.
        Object.FindObjectOfType<Popup1>().OnButton_Confirm();
        add.Input_SearchFriend.value = "Rival";   // another user of the data file
        Assert.True(ScreenRig.Tap(add, "OnButton_Search"));
        Assert.True(ScreenRig.Await("SOCIAL/FindUser"));
        // Only active search slots count, and exactly one must be showing.
        Slot_FriendSearch row = add.WC_SearchFriend.GetComponentsInChildren<Slot_FriendSearch>().Single(r => r.gameObject.activeSelf);
        Assert.True(ScreenRig.Tap(row, "OnButton_Request"));
        Assert.True(ScreenRig.Await("SOCIAL/RequestFriend"));
        Assert.Contains(Localization.Get("POPUP_DESC_SUCCESS_INVITE"), ScreenRig.PopupTexts());
        // Rival's waiting list on the server must hold exactly one entry, Golfer.
        Assert.Equal(new[] { "Golfer" }, GameServerStandIn.Player.Current.users.Find(u => u.nickName == "Rival").m_waitingFriendList.Select(f => f.nickName));   // waiting on its list
    }
}
