using System.IO;
using System.Linq;
using GARVEDEX;
using Shared;
using UnityEngine;
using Xunit;

// The lobby (Scene_MainGlobal): Loader_MainGlobal, Panel_MainGlobal, CommonTopMenuGlobal, attendance and daily
// bonus, events and notices, level and VIP, achievements, credits.
public class LobbyTests : IClassFixture<GameServerFixture>
{
    /// <summary>The lobby as the start builds it after the login (the shipped tables read), for a player named Golfer on both
    /// sides.</summary>
    public static Panel_MainGlobal Open()
    {
        GameServerFixture.LoggedIn();
        ScreenRig.Tables();
        return Enter();
    }

    static Panel_MainGlobal Enter()
    {
        CommonDataCenter.m_Main.user_info.gameNick = GameServerStandIn.Player.Current.userInfo.gameNick = "Golfer";
        Application.LoadLevel("Scene_MainGlobal");
        Engine.RunFrames(3);
        return PanelManager.GetPanel("Main_Main").GetComponent<Panel_MainGlobal>();
    }

    [Fact]
    public void LobbyShowsThePlayersLevelWithItsPopupsHiddenAndTheLevelBoxOpensTheLevelDetail()
    {
        GameServerFixture.LoggedIn();
        ScreenRig.Tables();
        CommonDataCenter.m_Main.user_info.exp = 250;            // level 2 needs 100, level 3 400
        Panel_MainGlobal main = Enter();
        Assert.True(PanelManager.PanelVisible("Main_Main"));
        Assert.False(PanelManager.PanelVisible("Panel_MailBox") || PanelManager.PanelVisible("Popup_FriendsInfo"));
        Assert.False(GameObject.Find("CommonTopMenu").GetComponent<CommonTopMenuGlobal>().popup_SendGift.gameObject.activeSelf);   // the top menu's gift popup, until its button
        LevelBox box = main.levelbox;
        Assert.Equal(("Golfer", string.Format(Localization.Get("MAIN_DESC_LEVEL"), 2), "150 / 300"), (box.Text_NickName.text, box.Text_Level.text, box.Text_Exp.text));
        Assert.Equal(0.5f, box.Slider_Exp.value);
        Assert.False(main.LevelDetail.gameObject.activeSelf);

        Assert.True(UICamera.Click(box.gameObject));
        Assert.True(main.LevelDetail.gameObject.activeSelf);
        Assert.Equal(("[c][158282]150[2D3838] / 300[-]", "1000"), (main.LevelDetail.Text_Exp.text, main.LevelDetail.Text_Prize.text));   // prize money to the next grade
    }

    [Fact]
    public void TheTopMenusGoldRisingFromNoneCountsUpAndItsGainEffectEndsWithTheCount()
    {
        Open();
        var menu = GameObject.Find("CommonTopMenu").GetComponent<CommonTopMenuGlobal>();
        CommonDataCenter.SetGOLD(1234);                         // the login's gold, in a menu that started from none
        CommonTopMenuGlobal.UpdateTopMenu();
        Assert.True(menu.Get_Effect[2].activeSelf);
        Assert.True(Engine.RunUntil(() => !menu.Get_Effect[2].activeSelf, 10f));     // the count-up's 4 seconds
        Assert.Equal("1,234", menu.Text_Gold.text);
    }

    [Fact]
    public void EventButtonShowsTheServersBannersTheFirstInDisplayOrderSelected()
    {
        Panel_MainGlobal main = Open();
        CommonDataCenter.SendPKGetEventList();     // as the transit after the login asks
        Assert.True(ScreenRig.Await("EVENT/GetEventList"));
        Assert.True(ScreenRig.Tap(main, "OnBtn_Event"));
        Engine.RunFrames(2);
        var list = PanelManager.GetPanel("Panel_EventList").GetComponent<Panel_EventList>();
        Assert.False(list.Text_NoEvent.enabled);
        Assert.Equal((Localization.Get("EVENT_DESC_SUMMER"), Localization.Get("EVENTLIST_GOTO_SHOP")), (list.Text_EventDesc.text, list.Text_Excute.text));
    }

    /// <summary>A new player made on the server, its tutorial done on this device, logging in for the first time since
    /// the game started.</summary>
    static void FirstLoginOfTheDay()
    {
        ScreenRig.Reset();
        GameServerStandIn.Player.Current.Create(new CS_CreateNewPlayer { gameNickname = "Golfer",
            customize = new CharacterCustomize { char_cd = CharacterCode.DEFAULT_GIRL, hair_preset = 1, face_preset = 1, skin_preset = 1, body_preset = 1 } });
        DataManager.PutData_Byte("Golfer", 1);                 // its tutorial done on this device
        DataManager.Save();
        CommonDataCenter.is_SocialAttendancePass = false;       // the first lobby since the game started
        Application.LoadLevel("Scene_Login");
    }

    [Fact]
    public void ATopTakenOffWithNoDefaultTopHeldLeavesTheLobbysCharacterInTheDefaultTop()
    {
        Popup_CostumeInfo info = LoginTests.PutOnASecondTop(12017, out ItemInstance top);
        GameServerStandIn.Player.Current.clothesItems.RemoveAll(c => c.item_index == 12001);   // the default top gone, as an enchant's material
        info.ShowPopup(top.item_seq, true);
        Assert.True(ScreenRig.Tap(info, "OnButton_Equip"));   // taken off: the top's slot left empty
        Assert.True(ScreenRig.Await("ITEM/TakeOffItem"));

        Assert.True(ScreenRig.Tap(PanelManager.GetPanel("Panel_MainLockerRoom").GetComponent<Panel_MainLockerRoom>(), "OnClick_HomeButton"));
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_MainGlobal", 10f));
        Assert.True(Engine.RunUntil(() => CharacterManager.GetCharacter() is Character c && c.gameObject.activeSelf && c.WearCostume(12001), 10f));   // the table's default top
        Assert.False(CharacterManager.GetCharacter().WearCostume(12017));   // not the one taken off
        GameServerStandIn.Player.Load();
    }

    [Fact]
    public void TheDaysFirstLobbySpinsTheDailyBonusToTheServersGoldThenShowsTheAttendanceReward()
    {
        FirstLoginOfTheDay();
        Assert.True(Engine.RunUntil(() => PanelManager.GetPanel("Panel_DailyBonus") != null && PanelManager.PanelVisible("Panel_DailyBonus"), 30f));
        var daily = PanelManager.GetPanel("Panel_DailyBonus").GetComponent<Panel_DailyBonus>();
        Assert.True(ScreenRig.Tap(daily, "OnClick_RouletteStart"));     // spin
        Assert.True(ScreenRig.Tap(daily, "OnClick_RouletteStart"));     // and stop
        Assert.True(Engine.RunUntil(() => daily.rewardObj.activeSelf, 10f));
        // the data file's 1 friend at 100 and 2 days at 200, times 2 on the slot drawn
        Assert.Equal(("100", "400", "1000", string.Format(Localization.Get("DAILY_BONUS_REWARD"), 1000)),
            (daily.text_friends_SUM.text, daily.text_return_SUM.text, daily.text_total_SUM.text, daily.text_reward.text));

        Assert.True(ScreenRig.Tap(daily, "OnClick_OK"));
        var reward = PanelManager.GetPanel("Panel_AttendanceReward").GetComponent<Panel_AttendanceReward>();
        Assert.True(Engine.RunUntil(() => reward.gameObject.activeSelf, 5f));
        Assert.Equal(Localization.Get("MAIN_ATTENDANCE_REWARD_TITLE"), reward.text_Title.text);

        CommonDataCenter.Clear();                               // the game started again the same day: its gold is in, once
        CommonDataCenter.is_SocialAttendancePass = false;
        Application.LoadLevel("Scene_Login");
        Assert.True(Engine.RunUntil(() => ScreenRig.Requests.Count(r => r == "SOCIAL/Attendance") == 2, 30f));
        Assert.True(ScreenRig.Await("SOCIAL/Attendance"));
        Assert.Equal((1234 + 1000, 1234 + 1000), (GameObject.Find("CommonTopMenu").GetComponent<CommonTopMenuGlobal>().Gold, GameServerStandIn.Player.Current.userInfo.gold));
    }

    [Fact]
    public void AnAttendanceThatGetsNoAnswerLeavesTheLobbyGoingOnToItsNewMailCheck()
    {
        FirstLoginOfTheDay();
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_MainGlobal", 30f));
        GameServerFixture.Answers(("LOBBY/CheckNewIcon", new SC_CheckNewIcon { mailCount = 2 }));   // and none to the attendance
        Assert.True(ScreenRig.Await("SOCIAL/Attendance"));
        var main = PanelManager.GetPanel("Main_Main").GetComponent<Panel_MainGlobal>();
        Assert.True(Engine.RunUntil(() => main.Sprite_NewMail.enabled, 10f));     // the lobby's check after it still comes
    }

    [Fact]
    public void ACharacterSwitchedBackToOrAwayFromWhileDownloadsComeInEndsDressedAndAlone()
    {
        PVPTests.LoginToLobby();   // the girl
        Character girl = CharacterManager.GetCharacter();
        CharacterManager.LoadCharacter((int)CharacterCode.DEFAULT_GUY);   // a guy's model asked for, as his profile asks for it,
        CharacterManager.LoadCharacter((int)CharacterCode.DEFAULT_GIRL);  // and hers again before it came in
        Assert.True(Engine.RunUntil(() => ResourceManager.m_characterRequest.Count == 0, 10f));
        Engine.RunFrames(3);
        Assert.Same(girl, CharacterManager.GetCharacter());
        Assert.Equal(new[] { girl }, Object.FindObjectsOfType<Character>());   // she alone shows

        CharacterManager.PutOnCostume(12017);   // a top of hers still downloading when
        CharacterManager.LoadCharacter((int)CharacterCode.DEFAULT_GUY);   // his model and his top are asked for
        CharacterManager.PutOnCostume(22008);
        Assert.True(Engine.RunUntil(() => !CharacterManager.isLoadingCostume(), 10f));
        Assert.True(CharacterManager.GetCharacter().WearCostume(22008));
    }

    [Fact]
    public void AClubSkinAskedForWhileAnotherDownloadsIsTheOneBuilt()
    {
        GameServerFixture.LoggedIn();
        ScreenRig.Tables();
        CharacterManager.LoadClub(1000, eClubDetailType.DRIVER);   // the driver in the basic skin, as the lobby asks for it,
        CharacterManager.LoadClub(1001, eClubDetailType.DRIVER);   // and in the next skin before it came in
        Assert.True(Engine.RunUntil(() => ResourceManager.m_clubRequest.Count == 0, 10f));
        Engine.RunFrames(3);
        Assert.StartsWith("M_Skin1_wd", CharacterManager.GetClub(eClubDetailType.DRIVER).name);
    }

    [Fact]
    public void TheAchievementsListEachOfThePlayersMissionsOfTheDayAndOfTheWeekOnce()
    {
        Panel_MainGlobal main = Open();
        Assert.True(ScreenRig.Tap(main, "OnBtn_Mission"));
        Assert.True(ScreenRig.Await("MISSION/GameMissionInfoGet"));
        var list = PanelManager.GetPanel("Main_Achievement").GetComponent<Panel_AchievementList>();
        Assert.True(ScreenRig.Tap(list, "OnClick_DailyMButton"));
        Engine.RunFrames(3);
        var rows = list.WrapContent_Achievement.GetComponentsInChildren<UIWrapContentCell_Achievement>().Where(r => r.gameObject.activeSelf).OrderBy(r => -r.transform.localPosition.y);
        Assert.Equal(new[] { "[FEF100]0[-] / 1", "[FEF100]1[-] / 3" }, rows.Select(r => r.Label_ProgressCount.text).OrderBy(t => t));   // the data file's missions 1 and 2, a row each, their table goals

        Assert.True(ScreenRig.Tap(list, "OnClick_WeeklyMButton"));
        Engine.RunFrames(3);
        var weekly = list.WrapContent_Achievement.GetComponentsInChildren<UIWrapContentCell_Achievement>().Where(r => r.gameObject.activeSelf);
        Assert.Equal(new[] { "[FEF100]0[-] / 10", "[FEF100]2[-] / 5" }, weekly.Select(r => r.Label_ProgressCount.text).OrderBy(t => t));   // the data file's missions 3 and 4 of the week
    }
}
