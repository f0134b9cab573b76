using System;
using GARVEDEX;
using Shared;
using UnityEngine;
using Xunit;

// Job 6: the mailbox and gifts: Panel_MailBox, Popup_SendGift*, Popup_TakeGift, Panel_GiftBoxPopup, Panel_GiftConfirmPopup.
public class Job06MailboxTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void LobbyMailButtonOpensTheMailboxWithTheServersList()
    {
        Panel_MainGlobal main = Job05LobbyTests.Open();
        Assert.True(ScreenRig.Tap(main, "OnBtn_Mail"));
        Assert.True(ScreenRig.Await("MAIL/GetMailList"));
        var box = PanelManager.GetPanel("Panel_MailBox").GetComponent<Panel_MailBox>();
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal(Localization.Get("MAIL_BOX_EMPTY"), box.label_empty.text);
        Assert.True(box.label_empty.gameObject.activeSelf);     // the stand-in's new player has no mail
    }

    static readonly MailInfo gift = new MailInfo { seqMailID = 77, mailCategory = (byte)eMailCategory.GIFT, mailType = (short)eMailType.GIFTBOX, itemIndex = (int)eGlobal_ItemType.GOLD, itemQty = 50, expireTime = DateTime.Now.AddDays(7) };

    /// <summary>The gift tab holding one gift of 50 gold, and the answer the server gives to taking it.</summary>
    static Panel_MailBox GiftTab(SC_TakeMailOne take)
    {
        Panel_MainGlobal main = Job05LobbyTests.Open();
        var list = new SC_MailList();
        list.mails.Add(gift);
        GameServerFixture.Answers(("MAIL/GetMailList", list), ("MAIL/TakeMailOne", take));
        main.OnBtn_Mail();
        Assert.True(ScreenRig.Await("MAIL/GetMailList"));
        var box = PanelManager.GetPanel("Panel_MailBox").GetComponent<Panel_MailBox>();
        box.OnBtn_GiftTap();
        Assert.False(box.label_empty.gameObject.activeSelf);
        CommonDataCenter.SetGOLD(300);
        return box;
    }

    [Fact]
    public void TakenGoldGiftIsAddedToTheWalletAndLeavesTheGiftTab()
    {
        var take = new SC_TakeMailOne { mailItem = new MailItemInfo { mailType = (short)eMailType.GIFTBOX, itemIndex = gift.itemIndex, itemQty = 50 } };
        Panel_MailBox box = GiftTab(take);
        box.SEND_TAKEMAIL_PACKET(gift);
        Assert.True(ScreenRig.Await("MAIL/TakeMailOne"));
        Assert.Equal(350, CommonDataCenter.GetGOLD());
        Assert.True(box.label_empty.gameObject.activeSelf);
        Assert.Contains(string.Format(Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_GOLD"), 50), ScreenRig.PopupTexts());
    }

    [Fact]
    public void RefusedGiftStaysInTheTabAndALostServerSessionSendsThePlayerToLogin()
    {
        var take = new SC_TakeMailOne { mailItem = new MailItemInfo() };
        take.error_info.error_code = eErrorCode.ERR_ALREADY_TAKE_MAIL;
        Panel_MailBox box = GiftTab(take);
        box.SEND_TAKEMAIL_PACKET(gift);
        Assert.True(ScreenRig.Await("MAIL/TakeMailOne"));
        Assert.Equal(300, CommonDataCenter.GetGOLD());
        Assert.False(box.label_empty.gameObject.activeSelf);
        Assert.Contains(Localization.Get("ERR_ALREADY_TAKE_MAIL"), ScreenRig.PopupTexts());
        Assert.Contains("LOG/ClientReport", ScreenRig.Requests);       // and the error reported to the server

        take.error_info.error_code = eErrorCode.ERR_MEMCACHED_ERROR;
        GameServerFixture.Answers(("MAIL/TakeMailOne", take));
        box.SEND_TAKEMAIL_PACKET(gift);
        Assert.True(ScreenRig.Await("MAIL/TakeMailOne"));
        Assert.Contains(Localization.Get("MAIN_MSG_RETURN_TO_LOGIN"), ScreenRig.PopupTexts());
    }

    [Fact]
    public void GiftPopupOfTheTopMenuAsksTheServerForTheFriendsAndListsThem()
    {
        GameServerFixture.LoggedIn();
        var friends = new SC_GetFriendInfoList();
        friends.friend_info_list.Add(new FriendInfo { game_nickname = "Kim" });
        friends.friend_info_list.Add(new FriendInfo { game_nickname = "Lee" });
        GameServerFixture.Answers(("SOCIAL/GetFriendInfoList", friends));
        var go = new GameObject("Popup_SendGift");     // the popup the top menu holds, with a row of its list
        go.SetActive(false);
        var gift = go.AddComponent<Popup_SendGift>();
        Program.Fill(gift, 3);
        var row = new GameObject("Row").AddComponent<Popup_SendGift_FriendsListItem>();
        Program.Fill(row, 2);
        gift.friendsList.listItemPrefab = row.gameObject;
        go.SetActive(true);

        Assert.True(ScreenRig.Tap(gift, "Show"));     // CommonTopMenuGlobal.OnButton_Present
        Assert.True(ScreenRig.Await("SOCIAL/GetFriendInfoList"));
        Assert.True(gift.isInit);
        Assert.Equal(2, gift.friendsList.m_ItemDic.Count);
    }

    [Fact]
    public void TakenGiftPopupShowsACostumeByItsIndexRangeAndNothingElse()
    {
        ScreenRig.Reset();
        // one costume (foot, index 18000) that character 3001 may wear: the same row serves both of the table's files
        Assert.True(ScreenRig.LoadTable(ThreadSafeSingleton<EquipItemTable>.Instance, "DATAROW\t18000\t3001\timg\tmodel\tdesc\topt\t1\t5\t0\t0\t0\t0\t0\t0\t0"));
        Assert.True(ScreenRig.LoadTable(ThreadSafeSingleton<Global_ClothesItemTable>.Instance,     // and its image
            "DATAROW\t18000\tshoes\tshoes_img\tshoes_model\t5\t0\t1\t0\t0\t0\t0\t0\t0\t0\t0\t0\t0\tprop\tdesc\tNONE"));
        Program.Root(typeof(ResourceManager), null);       // the item image comes through it
        var popup = new GameObject("TakeGiftPopup").AddComponent<Popup_TakeGift>();
        Program.Fill(popup, 2);
        popup.SetData(new MailItemInfo { itemIndex = 3001 });      // a character: not a costume
        Assert.Equal(string.Empty, popup.label_Title.text);
        popup.SetData(new MailItemInfo { itemIndex = 18000 });
        Assert.Equal("3001 획득!", popup.label_Title.text);
        Assert.False(popup.area_ClothDesc.activeSelf);
    }
}
