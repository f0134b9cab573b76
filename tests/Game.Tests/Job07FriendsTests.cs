using System.Text;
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
        Localization.LoadCSV(Encoding.UTF8.GetBytes("KEY,English\nMAIN_FRIENDS_DESC_FRIENDS_LIST_COUNT,Friends {0}"), true);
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
    public void LobbyFriendButtonOpensFriendsAndTheListTabShowsTheServersFriends()
    {
        Popup_FriendsInfo_FriendsList list = FriendsList();
        Assert.True(list.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => list.Label_Acceptance.text == "Friends 0", 10f));   // the stand-in's new player has none
    }

    [Fact]
    public void DeletedFriendLeavesTheListUnlessTheServerRefuses()
    {
        var friends = new SC_SocialGetInfo();
        foreach (string nick in new[] { "Kim", "Lee" })
            friends.m_acceptedFriendList.Add(new FriendInfoAccepted { nickName = nick });
        var refused = new SC_SocialRequestFriend();
        refused.error_info.error_code = eErrorCode.ERR_SOCIAL_PENDING_ACCEPT;
        Popup_FriendsInfo_FriendsList list = FriendsList(("SOCIAL/GetInfo", friends), ("SOCIAL/DeleteFriend", refused));
        Assert.True(Engine.RunUntil(() => list.Label_Acceptance.text == "Friends 2", 10f));

        var row = list.WC_FriendList.GetComponentInChildren<Slot_FriendList_Normal>();
        Assert.Contains(row.Label_Nickname.text, new[] { "Kim", "Lee" });      // a row showing one of the friends
        row.OnButton_Delete();
        Assert.True(ScreenRig.Await("SOCIAL/DeleteFriend"));
        Assert.Equal("Friends 2", list.Label_Acceptance.text);
        Assert.Contains(Localization.Get("ERR_SOCIAL_PENDING_ACCEPT"), ScreenRig.PopupTexts());

        GameServerFixture.Answers(("SOCIAL/DeleteFriend", new SC_SocialRequestFriend()));
        row.OnButton_Delete();
        Assert.True(ScreenRig.Await("SOCIAL/DeleteFriend"));
        Assert.Equal("Friends 1", list.Label_Acceptance.text);
        Assert.Contains(Localization.Get("POPUP_DESC_FRIEND_DELETE_SUCCESS"), ScreenRig.PopupTexts());
    }

    [Fact]
    public void ListKeepsItsSortOrderAfterADelete()
    {
        var friends = new SC_SocialGetInfo();
        foreach (var (nick, level) in new[] { ("Kim", 1), ("Lee", 3), ("Park", 2) })
            friends.m_acceptedFriendList.Add(new FriendInfoAccepted { nickName = nick, gameLevel = level });
        Popup_FriendsInfo_FriendsList list = FriendsList(("SOCIAL/GetInfo", friends), ("SOCIAL/DeleteFriend", new SC_SocialRequestFriend()));
        Assert.True(Engine.RunUntil(() => list.Label_Acceptance.text == "Friends 3", 10f));
        var row = list.WC_FriendList.GetComponentInChildren<Slot_FriendList_Normal>();
        Assert.Equal("Lee", row.Label_Nickname.text);       // by level, highest first
        row.OnButton_Delete();
        Assert.True(ScreenRig.Await("SOCIAL/DeleteFriend"));
        Assert.Equal("Friends 2", list.Label_Acceptance.text);
        Assert.Equal("Park", row.Label_Nickname.text);
    }

    [Fact]
    public void FriendshipLottoOfTheLobbyShowsTheGiftWonInTheGiftConfirmPopup()
    {
        GameServerFixture.LoggedIn();
        Assert.True(ScreenRig.LoadTable(ThreadSafeSingleton<Global_GiftBoxRewardTable>.Instance, "DATAROW\t5\t11\t11\t50"));
        Assert.True(ScreenRig.LoadTable(ThreadSafeSingleton<Global_ItemTable>.Instance, "DATAROW\t11\tGold\t11\t0\t0"));
        GameServerFixture.Answers(("LOBBY/FriendShipPointLotto", new SC_TakeGiftByFriendPoint { gift_item_index = 5, result_friendoint = 50 }));
        ScreenRig.Load("Scene_MainGlobal", () => Program.Root(typeof(Loader_MainGlobal), c =>
        {
            var l = (Loader_MainGlobal)c;      // the base Loader's gift popups, as the scene file sets them
            l.pfTakeGiftPopup = Program.Prefab(typeof(UIPanel), typeof(Popup_TakeGift));
            l.pfGiftConfirmPopup = Program.Prefab(typeof(UIPanel), typeof(Panel_GiftConfirmPopup));
            l.pfFriendshipPointLottoPopup = Program.Prefab(typeof(UIPanel), typeof(Popup_FriendshipPointLotto));
        }));
        Assert.NotNull(PanelManager.GetPanel("TakeGiftPopup"));
        Assert.False(PanelManager.PanelVisible("ConfirmGiftPopup"));
        PanelManager.ShowPanel("FriendshipPointLotto", true);
        var lotto = PanelManager.GetPanel("FriendshipPointLotto").GetComponent<Popup_FriendshipPointLotto>();
        CommonDataCenter.m_userInfo.friendpoint = 150;
        CommonDataCenter.SetGOLD(100);

        Assert.True(ScreenRig.Tap(lotto, "OnButton_LottoGift"));
        Assert.True(ScreenRig.Await("LOBBY/FriendShipPointLotto"));
        Assert.True(Engine.RunUntil(() => PanelManager.PanelVisible("ConfirmGiftPopup"), 5f));
        var confirm = PanelManager.GetPanel("ConfirmGiftPopup").GetComponent<Panel_GiftConfirmPopup>();
        Assert.Equal(("Gold 획득!", string.Format("골드 {0:n0}", 50)), (confirm.Text_Name.text, confirm.Text_Desc.text));
        Assert.Equal((50, 150), (CommonDataCenter.m_userInfo.friendpoint, CommonDataCenter.GetGOLD()));
    }
}
