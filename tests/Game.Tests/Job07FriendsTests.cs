using System.IO;
using GARVEDEX;
using Shared;
using UnityEngine;
using Xunit;

// Job 7: friends and social: Popup_FriendsInfo*, Slot_Friend*, Popup_FriendshipPointLotto, Popup_InviteSocialFriends,
// Social_Manager, Popup_MiniProfile.
public class Job07FriendsTests : IClassFixture<GameServerFixture>
{
    /// <summary>The lobby's friends popup on its list tab, with the server's answers if given.</summary>
    static Popup_FriendsInfo_FriendsList FriendsList(params (string route, object packet)[] answers)
    {
        Localization.LoadCSV(File.ReadAllBytes(Path.Combine(GameServerStandIn.Program.Files, "lang-additional.csv")), true);   // the served texts
        Localization.language = "English";
        Panel_MainGlobal main = Job05LobbyTests.Open(answers);
        Assert.True(ScreenRig.Tap(main, "OnBtn_Friend"));
        var info = PanelManager.GetPanel("Popup_FriendsInfo").GetComponent<Popup_FriendsInfo>();
        Assert.True(info.gameObject.activeSelf);
        Engine.RunFrames(3);                // it starts on the invite tab
        info.OnButton_Category_FriendsList();
        Engine.RunFrames(5);
        return info.Info_FriendsList;
    }

    [Fact]
    public void LobbyFriendButtonListsTheServersFriendsByLevelAndKeepsTheOrderAfterADelete()
    {
        Popup_FriendsInfo_FriendsList list = FriendsList();
        Assert.True(Engine.RunUntil(() => list.Label_Acceptance.text == "3 friends", 10f));      // the data file's three
        var row = list.WC_FriendList.GetComponentInChildren<Slot_FriendList_Normal>();
        Assert.Equal("Albatross", row.Label_Nickname.text);       // by level, highest first
        row.OnButton_Delete();
        Assert.True(ScreenRig.Await("SOCIAL/DeleteFriend"));
        Assert.Equal(("2 friends", "Condor"), (list.Label_Acceptance.text, row.Label_Nickname.text));     // Condor (5) before Birdie (3)
        Assert.Contains(Localization.Get("POPUP_DESC_FRIEND_DELETE_SUCCESS"), ScreenRig.PopupTexts());
        Assert.DoesNotContain(GameServerStandIn.Player.Current.m_acceptedFriendList, f => f.nickName == "Albatross");
    }

    [Fact]
    public void TheAddTabListsTheWaitingFriendAndAcceptingMakesHimAFriend()
    {
        Panel_MainGlobal main = Job05LobbyTests.Open();
        Assert.True(ScreenRig.Tap(main, "OnBtn_Friend"));
        var info = PanelManager.GetPanel("Popup_FriendsInfo").GetComponent<Popup_FriendsInfo>();
        Engine.RunFrames(3);                // it starts on the invite tab
        Assert.True(ScreenRig.Tap(info, "OnButton_Category_AddFriends"));
        Assert.True(ScreenRig.Await("SOCIAL/GetInfo"));
        Slot_FriendWaiting row = info.Info_AddFriends.WC_WaitingFriend.GetComponentInChildren<Slot_FriendWaiting>();
        Assert.Equal("Eagle", row.Label_Nickname.text);      // the data file's waiting friend
        Assert.True(ScreenRig.Tap(row, "OnButton_Accept"));
        Assert.True(ScreenRig.Await("SOCIAL/AcceptFriend"));
        Assert.Null(info.Info_AddFriends.WC_WaitingFriend.GetComponentInChildren<Slot_FriendWaiting>());
        Assert.Contains(GameServerStandIn.Player.Current.m_acceptedFriendList, f => f.nickName == "Eagle");
    }

    [Fact]
    public void AFriendTheServerRefusesToDeleteStaysInTheList()
    {
        var friends = new SC_SocialGetInfo();
        friends.m_acceptedFriendList.Add(new FriendInfoAccepted { nickName = "Kim" });
        var refused = new SC_SocialRequestFriend();
        refused.error_info.error_code = eErrorCode.ERR_SOCIAL_PENDING_ACCEPT;
        Popup_FriendsInfo_FriendsList list = FriendsList(("SOCIAL/GetInfo", friends), ("SOCIAL/DeleteFriend", refused));
        Assert.True(Engine.RunUntil(() => list.Label_Acceptance.text == "1 friends", 10f));
        list.WC_FriendList.GetComponentInChildren<Slot_FriendList_Normal>().OnButton_Delete();
        Assert.True(ScreenRig.Await("SOCIAL/DeleteFriend"));
        Assert.Equal("1 friends", list.Label_Acceptance.text);
        Assert.Contains(Localization.Get("ERR_SOCIAL_PENDING_ACCEPT"), ScreenRig.PopupTexts());
    }
}
