/*
 * Drives the lobby mailbox through its screens against the game server. Each test opens the lobby,
 * taps the mail button, waits for MAIL/GetMailList, then works on the Panel_MailBox it finds
 * through PanelManager. After a take, gold is read in three places that must agree: the top menu,
 * CommonDataCenter and the server's player record. So each test first copies the server's gold
 * into CommonDataCenter. A mail is taken either by tapping a row or by calling
 * SEND_TAKEMAIL_PACKET directly, and the direct call is what lets a taken mail be sent twice.
 */
using System;
using System.Linq;
using GARVEDEX;
using Shared;
using UnityEngine;
using Xunit;

// The mailbox and gifts: Panel_MailBox, Popup_SendGift*.
public class MailboxTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void LobbyMailButtonListsTheServersGiftsAndTakingGoldAddsItToTheTopMenu()
    {
        Panel_MainGlobal main = LobbyTests.Open();
        // Seeded before the menu refresh so all three gold readings start equal: 1234 plus the
        // gift's 300 gives the 1534 asserted after the take.
        CommonDataCenter.SetGOLD(GameServerStandIn.Player.Current.userInfo.gold);     // as the login left it: 1234
        var menu = GameObject.Find("CommonTopMenu").GetComponent<CommonTopMenuGlobal>();
        CommonTopMenuGlobal.UpdateTopMenu();
        Assert.True(ScreenRig.Tap(main, "OnBtn_Mail"));
        Assert.True(ScreenRig.Await("MAIL/GetMailList"));
        var box = PanelManager.GetPanel("Panel_MailBox").GetComponent<Panel_MailBox>();
        Assert.True(ScreenRig.Tap(box, "OnBtn_GiftTap"));
        Assert.False(box.label_empty.gameObject.activeSelf);
        MailBoxItem[] rows = box.WrapContent_MailBox.GetComponentsInChildren<MailBoxItem>();
        Assert.Equal(2, rows.Length);      // the data file's two gifts, a row each
        // The row is picked by its text prefix, since the order of the two rows is not asserted;
        // Single also fails if more than one row starts with the gold name.
        var row = rows.Single(r => r.Label_Content.text.StartsWith(Localization.Get("ALL_NAME_GOLD")));   // the data file's 300 gold
        Assert.True(ScreenRig.Tap(row, "OnBtn_OK"));
        Assert.True(ScreenRig.Await("MAIL/TakeMailOne"));
        Assert.Equal((1534, 1534, 1534), (menu.Gold, CommonDataCenter.GetGOLD(), GameServerStandIn.Player.Current.userInfo.gold));
        // The expected text is built from the same localized format with the item name and amount,
        // so it matches whichever language Localization has loaded.
        Assert.Contains(string.Format(Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_GOLD"), 300), ScreenRig.PopupTexts());
    }

    [Fact]
    public void ANoticeReadInTheNoticeTabLeavesTheTab()
    {
        Panel_MainGlobal main = LobbyTests.Open();
        // Set directly so the notice tab has exactly one notice to list; its end time lies three
        // days ahead of now.
        CommonDataCenter.m_NoticeList = new System.Collections.Generic.List<NoticeInfo> { new NoticeInfo { seqNoticeID = 7, publishEndTime = DateTime.UtcNow.AddDays(3), contents = "Greens run fast today" } };   // as the login got it
        Assert.True(ScreenRig.Tap(main, "OnBtn_Mail"));
        Assert.True(ScreenRig.Await("MAIL/GetMailList"));
        var box = PanelManager.GetPanel("Panel_MailBox").GetComponent<Panel_MailBox>();
        Assert.True(ScreenRig.Tap(box, "OnBtn_NoticeTap"));
        MailBoxItem row = box.Table_Notice.GetComponentsInChildren<MailBoxItem>().Single();
        Assert.Equal("Greens run fast today", row.Label_Content.text);
        Assert.True(ScreenRig.Tap(row, "OnBtn_OK"));
        // Reading the notice removes its row, so the table is empty rather than still showing it.
        Assert.Empty(box.Table_Notice.GetComponentsInChildren<MailBoxItem>());
    }

    [Fact]
    public void AGiftTakenAlreadyIsRefusedWithTheServersCodeAndLeavesTheGoldAsItWas()
    {
        Panel_MainGlobal main = LobbyTests.Open();
        CommonDataCenter.SetGOLD(GameServerStandIn.Player.Current.userInfo.gold);     // as the login left it
        main.OnBtn_Mail();
        Assert.True(ScreenRig.Await("MAIL/GetMailList"));
        var box = PanelManager.GetPanel("Panel_MailBox").GetComponent<Panel_MailBox>();
        box.OnBtn_GiftTap();
        MailInfo gold = GameServerStandIn.Player.Current.mails.Find(m => m.itemIndex == (int)eGlobal_ItemType.GOLD);   // the data file's 300 gold
        box.SEND_TAKEMAIL_PACKET(gold);
        Assert.True(ScreenRig.Await("MAIL/TakeMailOne"));
        // The second send reuses the same MailInfo object, so the server gets a mail it has
        // already paid out.
        box.SEND_TAKEMAIL_PACKET(gold);   // again, as from a list shown before it was taken
        Assert.True(ScreenRig.Await("MAIL/TakeMailOne"));
        // Still 1234 + 300 on both sides: the refused second take added nothing.
        Assert.Equal((1534, 1534), (CommonDataCenter.GetGOLD(), GameServerStandIn.Player.Current.userInfo.gold));
        Assert.Contains(Localization.Get("ERR_NOT_EXIST_MAIL"), ScreenRig.PopupTexts());
        Assert.Contains("LOG/ClientReport", ScreenRig.Requests);       // and the error reported to the server
    }
}
