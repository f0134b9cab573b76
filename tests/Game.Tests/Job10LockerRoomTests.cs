using Shared;
using UnityEngine;
using Xunit;

// Job 10, the locker room and equipment (Scene_LockerRoom): Loader_LockerRoom, Panel_MainLockerRoom's tabs and new-item
// markers, Panel_MainEquip's gear score, enchant stone count and club tutorial offer.
public class Job10LockerRoomTests
{
    static Panel_MainLockerRoom OpenLocker()
    {
        Application.LoadLevel("Scene_LockerRoom");
        Engine.RunFrames(3);
        return PanelManager.GetPanel("Panel_MainLockerRoom").GetComponent<Panel_MainLockerRoom>();
    }

    static void NewPlayer()
    {
        ScreenRig.Reset();
        CommonDataCenter.m_Inventory = new Inventory();
        CommonDataCenter.m_userInfo.gameNick = "Me";
        DataManager.PutData_Byte("TUTO_COSTUME_Me", 1);   // past the costume tutorial, which the costume tab offers first
    }

    [Fact]
    public void LockerOpensOnCostumesAndEachTabClearsItsOwnNewMarkers()
    {
        NewPlayer();
        DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_COSTUME, 1);
        DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 1);
        Panel_MainLockerRoom locker = OpenLocker();

        Assert.True(locker.GameObject_MainCostume.activeSelf);
        Assert.False(locker.GameObject_MainEquip.gameObject.activeSelf);
        Assert.False(locker.Button_Costume.isEnabled);
        Assert.False(locker.Sprite_NewIcon_Costume.gameObject.activeSelf);
        Assert.Equal(0, DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_COSTUME));
        Assert.True(locker.Sprite_NewIcon_Equip.gameObject.activeSelf);   // still new until its tab is opened

        Assert.True(ScreenRig.Tap(locker, "OnClick_Equip", locker.Button_Equip));
        Assert.False(locker.GameObject_MainCostume.activeSelf);
        Assert.True(locker.GameObject_MainEquip.gameObject.activeSelf);
        Assert.False(locker.Sprite_NewIcon_Equip.gameObject.activeSelf);
        Assert.Equal(0, DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL));
        DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 1);
        ScreenRig.Tap(locker, "OnClick_Equip", locker.Button_Equip);   // the open tab's button is off
        Assert.Equal(1, DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL));
    }

    [Fact]
    public void ClubTutorialIsOfferedUntilDeclinedOnce()
    {
        NewPlayer();
        Panel_MainLockerRoom locker = OpenLocker();
        locker.OnClick_Equip();
        var ask = Object.FindObjectOfType<Popup_AskTutorial>();
        Assert.Equal(Localization.Get("POPUP_ASKTUTORIAL_CLUB_UPGRADE"), ask.contentLabel.text);
        Assert.True(ScreenRig.Tap(ask, "OnButton_Cancel"));
        Assert.Equal(1, DataManager.GetData_Int(Panel_MainEquip.KEY_CLUB_TUTORIAL));

        locker.OnClick_Costume();
        locker.OnClick_Equip();
        Assert.Null(Object.FindObjectOfType<Popup_AskTutorial>());
    }

    [Fact]
    public void GearScoreTierComesFromClubLevelsAndAHugeStoneCountShowsTheCap()
    {
        NewPlayer();
        var club = new Global_BaseClubItemInstance { item_seq = 11 };
        club.option_lv.AddRange(new[] { 1200, 300 });
        CommonDataCenter.m_Inventory.AddBaseClub(new InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>(new Global_BaseClubItemInfo(), club));
        CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance(new ItemInstance { item_seq = 21, item_index = 401, remain_count = constants.ENCHANT_STONE_MAX_DISPLAY_COUNT + 5 });
        Panel_MainEquip equip = OpenLocker().GameObject_MainEquip;
        equip.gameObject.SetActive(true);

        Assert.Equal("gs02", equip.Sprite_GearScore.spriteName);
        Assert.True(equip.GameObject_Effect_GearScoreLv2.activeSelf);
        Assert.False(equip.GameObject_Effect_GearScoreLv3.activeSelf);
        Assert.Equal(string.Format("{0:N0}", 1500), equip.Label_GearScore.text);
        Assert.Equal(string.Format("{0:N0}+", constants.ENCHANT_STONE_MAX_DISPLAY_COUNT), equip.Label_EnchantStoneCount.text);
        Assert.Null(Object.FindObjectOfType<Popup_AskTutorial>());   // a player who upgraded a club is not offered the tutorial

        club.option_lv.Add(501);
        equip.RefreshMainEquip();
        Assert.Equal("gs03", equip.Sprite_GearScore.spriteName);
    }

    [Fact]
    public void ClubAndBallPanelsHandTheirWrapContentThePlayersItemsFourToARow()
    {
        NewPlayer();
        for (int seq = 1; seq <= 5; seq++)
        {
            CommonDataCenter.m_Inventory.AddBall(new InventoryItem<Global_BallItemInfo, Global_BallItemInstance>(new Global_BallItemInfo(), new Global_BallItemInstance { item_seq = seq }));
            var club = new Global_BaseClubItemInfo { club_kind_cd = seq == 5 ? (byte)eClubModelType.PUTTER : (byte)eClubModelType.WOOD };
            CommonDataCenter.m_Inventory.AddBaseClub(new InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>(club, new Global_BaseClubItemInstance { item_seq = 10 + seq }));
        }
        var balls = new GameObject("Panel_MainEquip_Ball");
        balls.SetActive(false);
        var ballPanel = balls.AddComponent<Panel_MainEquip_Ball>();
        var clubs = new GameObject("Panel_MainEquip_Club");
        clubs.SetActive(false);
        var clubPanel = clubs.AddComponent<Panel_MainEquip_Club>();
        Program.Fill(ballPanel, 2);
        Program.Fill(clubPanel, 2);
        balls.SetActive(true);
        clubs.SetActive(true);
        Assert.Equal(-1, ballPanel.WrapContent_BallItem.minIndex);      // five balls: two rows
        Assert.Equal(-1, clubPanel.WrapContent_ClubBagItem.minIndex);
        clubPanel.OnButton_CategoryPutter();
        Assert.Equal(0, clubPanel.WrapContent_ClubBagItem.minIndex);    // the one putter: one row
    }
}
