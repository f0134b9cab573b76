/*
 * Drives the shop scene through taps on its buttons and handlers, and waits on the server requests
 * those taps send. Each test reaches the scene in one of two ways: through a new player created on
 * the way to the lobby, or through OpenShop, which resets the screen rig and then loads the scene
 * directly. Charge, Page and Buy are shared steps: the cash shop's rows opened by a top menu
 * button, a package category's page, and a cash shop row's full purchase. Client amounts come from
 * CommonDataCenter and are checked against the server player, whose gems sit in its trophy field.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Shared;
using UnityEngine;
using Xunit;

// The shop (Scene_ShopGlobal): Loader_ShopGlobal, ShopGlobal_Main, Panel_ShopNew and ShopNew_*, Panel_CashShop,
// IAPManager; the store stand-in answers unpaid.
public class ShopTests : IClassFixture<GameServerFixture>
{
    /// <summary>A player made through the start's character creation (past the lobby's intro tutorial), in the lobby it goes on to.</summary>
    public static Panel_MainGlobal NewPlayerInLobby()
    {
        // Login and its data are in place, and the saved byte is written, before the character
        // creation scene loads.
        GameServerFixture.LoggedIn();
        ScreenRig.LoginData();
        DataManager.PutData_Byte("Golfer", 1);
        DataManager.Save();
        Application.LoadLevel("Scene_CreateCharacterGlobal");
        // Three frames let the loaded scene build its panels before GetPanel looks them up.
        Engine.RunFrames(3);
        var create = PanelManager.GetPanel("CreateCharacter_Main").GetComponent<CreateCharacterGlobal_Main>();
        create.OnBtn_Guy();   // the lobby plays his idle once the male animations are in (it waits for no others)
        create.Input_Nickname.value = "Golfer";
        create.OnBtn_Create();
        // Creating the character must reach the lobby within 20 seconds of engine time, or the
        // test fails here.
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_MainGlobal", 20f));
        // Ten more frames pass before the lobby's Main_Main panel is fetched.
        Engine.RunFrames(10);
        return PanelManager.GetPanel("Main_Main").GetComponent<Panel_MainGlobal>();
    }

    /// <summary>The start's shop scene, for a logged-in player (with what the login loads done first, if given).</summary>
    static ShopGlobal_Main OpenShop(System.Action login = null)
    {
        // Reset comes first so nothing from an earlier test carries over; the login action runs
        // after the server is up, so it can change the server's player and await requests before
        // the scene loads.
        ScreenRig.Reset();
        ScreenRig.LoginData();
        ScreenRig.Server();
        login?.Invoke();
        Application.LoadLevel("Scene_ShopGlobal");
        Engine.RunFrames(3);
        return PanelManager.GetPanel("Shop_Main").GetComponent<ShopGlobal_Main>();
    }

    /// <summary>The cash shop's rows as the top menu's charge button opens it.</summary>
    static CashShop_Item[] Charge(string button)
    {
        // The button is named by its handler, such as OnButton_ChargeGold, and the tap must
        // succeed.
        Assert.True(ScreenRig.Tap(Object.FindObjectOfType<CommonTopMenuGlobal>(), button));
        Engine.RunFrames(3);
        // Rows are read from the popup's parent in hierarchy order, so rows[0] is the first listed
        // product.
        return PanelManager.GetPanel("CashShopPopup").GetComponent<Panel_CashShop>().parent.GetComponentsInChildren<CashShop_Item>();
    }

    /// <summary>The package shop's product page that its category button shows (the one page shown).</summary>
    static ShopNew_Base Page(int category)
    {
        var shop = PanelManager.GetPanel("Shop_Package").GetComponent<Panel_ShopNew>();
        // Single demands exactly one page under the panel after the click, so a category switch
        // must replace the shown page rather than add one.
        Assert.True(UICamera.Click(shop.ButtonGroup_Category.buttons[category].gameObject));
        return shop.GetComponentsInChildren<ShopNew_Base>().Single();
    }

    /// <summary>A cash shop row bought: the server's asset check, the confirm popup's text, its confirm and the server's answer.</summary>
    static string Buy(CashShop_Item row)
    {
        // The steps run in a fixed order: buy tap, asset request, confirm popup, buy request, then
        // one success popup.
        Assert.True(ScreenRig.Tap(row, "OnBtn_Buy"));
        Assert.True(ScreenRig.Await("ITEM/GetUserAsset"));
        Popup2 ask = Object.FindObjectOfType<Popup2>();
        // The text is read before the confirm tap so it can be returned for the caller to compare.
        string text = ask.contentLabel.text;
        Assert.True(ScreenRig.Tap(ask, "OnButton_Confirm"));
        Assert.True(ScreenRig.Await("SHOP/BuyGameAsset"));
        // Exactly one popup may show, and it must be the success message.
        Assert.Equal(new[] { Localization.Get("POPUP1_194") }, ScreenRig.PopupTexts());
        Object.FindObjectOfType<Popup1>().OnButton_Confirm();
        Engine.RunFrames(2);
        return text;
    }

    [Fact]
    public void ShopFromTheLobbySellsGoldAndTeePegsForGemsAStoneAndAPackAtTheShippedPrices()
    {
        Assert.True(ScreenRig.Tap(NewPlayerInLobby(), "OnBtn_Shop"));
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_ShopGlobal", 10f));
        Engine.RunFrames(3);
        var top = Object.FindObjectOfType<CommonTopMenuGlobal>();
        var (gold, gems, tees) = (CommonDataCenter.GetGOLD(), CommonDataCenter.GetCASH(), CommonDataCenter.GetTEEPEG());
        Assert.Equal((1234, 40, 10), (gold, gems, tees));   // the data file's player

        CashShop_Item[] rows = Charge("OnButton_ChargeGold");
        Assert.Equal(new[] { "500 5", "1100 10" }, rows.Select(r => r.Label_Count.text + " " + r.Label_Btn.text));
        // The confirm text names gold and the first row's count of 500.
        Assert.Equal(string.Format(Localization.Get("POPUP2_45"), Localization.Get("ALL_NAME_GOLD"), 500), Buy(rows[0]));
        rows = Charge("OnButton_ChargeTeepeg");
        Assert.Equal(new[] { "5 2", "10 4" }, rows.Select(r => r.Label_Count.text + " " + r.Label_Btn.text));
        // The second tee peg row, 10 for 4 gems, is the one bought.
        Assert.Equal(string.Format(Localization.Get("POPUP2_45"), Localization.Get("ALL_NAME_TEEPEG"), 10), Buy(rows[1]));
        Assert.True(Engine.RunUntil(() => top.Text_Gem.text == "31", 10f));   // the gems count down to what is left
        // Gold is 1,234 + 500 = 1,734, shown with a separator; tee pegs are 10 + 10 = 20, shown as
        // "20/20".
        Assert.Equal(("1,734", "20/20"), (top.Text_Gold.text, top.Text_Teepeg.text));

        // the package page's products: 401 a stone for 5 gems, 151 a costume pack for 1,000 gold
        Assert.True(ScreenRig.Tap(PanelManager.GetPanel("CashShopPopup").GetComponent<Panel_CashShop>(), "OnBtn_Close"));
        Assert.True(Engine.RunUntil(() => !PanelManager.PanelVisible("CashShopPopup"), 5f));   // gone as its close tween ends
        // Each Page call clicks its category, so both pages are taken in turn before their prices
        // are compared.
        ShopNew_Base[] pages = { Page(0), Page(1) };
        Assert.Equal(new[] { "5", "1,000" }, pages.Select(p => p.Button_Buy.Text_Price.text));
        // The stone count is taken before buying, so the purchase is checked as exactly one more.
        int stones = NSUtils.GetRemainEnchantStoneCount();
        Assert.True(ScreenRig.Tap(Page(0), "OnBtn_Buy"));
        Assert.True(ScreenRig.Await("ITEM/BuyEnchantStoneItem"));
        // Gems drop from 31 to 26 for the 5-gem stone.
        Assert.Equal((26, stones + 1), (CommonDataCenter.GetCASH(), NSUtils.GetRemainEnchantStoneCount()));
        Assert.True(PanelManager.PanelVisible("Popup_RewardDetail"));
        int costumes = CommonDataCenter.m_Inventory.GetPlayerClothesItems().Count;
        Assert.True(ScreenRig.Tap(Page(1), "OnBtn_Buy"));
        Assert.True(ScreenRig.Await("ITEM/UseClothesPackItem"));
        // Gold drops from 1,734 to 734 for the 1,000-gold pack, and it adds exactly one costume.
        Assert.Equal((734, costumes + 1), (CommonDataCenter.GetGOLD(), CommonDataCenter.m_Inventory.GetPlayerClothesItems().Count));
        Assert.True(PanelManager.PanelVisible("Popup_CardPackResult"));
        // The top menu labels update later than the data, so the test waits for both.
        Assert.True(Engine.RunUntil(() => top.Text_Gold.text == "734" && top.Text_Gem.text == "26", 10f));
        UserInfo held = GameServerStandIn.Player.Current.userInfo;
        // The server holds the gem count in its trophy field.
        Assert.Equal((734, 26, 20), (held.gold, held.trophy, held.teepeg));   // what the server keeps

        // the pack page's list: the guy's own costumes but his default pieces, a card's tap showing its detail
        Assert.True(ScreenRig.Tap(Page(1), "OnBtn_CostumeList"));
        Engine.RunFrames(2);
        var list = PanelManager.GetPanel("Popup_CostumeList").GetComponent<Popup_CostumeList>();
        // A delegate re-reads the cards, so it still gives the current list after the tab switch
        // below.
        System.Func<int[]> cards = () => list.GetComponentsInChildren<CostumeCard_BigNew>().Select(c => c.GetItemIndex()).ToArray();
        Assert.Equal(new[] { 22008 }, cards());   // on its tops tab
        // Tapping the first card opens its detail, which shows the same item index.
        Assert.True(UICamera.Click(list.GetComponentInChildren<CostumeCard_BigNew>().Button.gameObject));
        Assert.True(PanelManager.PanelVisible("Popup_CostumeInfo"));
        Assert.Equal(22008, PanelManager.GetPanel("Popup_CostumeInfo").GetComponent<Popup_CostumeInfo>().Card_Costume.GetItemIndex());
        // The bottoms tab replaces the list with the one bottom piece.
        Assert.True(ScreenRig.Tap(list, "OnBtn_Bottom"));
        Assert.Equal(new[] { 24014 }, cards());
    }

    [Fact]
    public void ShopOpensOnThePackagePageAndItsButtonsSwitchPanels()
    {
        ShopGlobal_Main main = OpenShop();
        // The shop opens on the package panel with the cash shop hidden.
        Assert.True(PanelManager.PanelVisible("Shop_Package"));
        Assert.False(PanelManager.PanelVisible("CashShopPopup"));
        Assert.Equal(Localization.Get("SHOP_TITLE_COSTUME"), main.Label_Title.text);
        Assert.False(main.GameObject_Shop.activeSelf);

        // The main button shows the shop object, hides the locker and the package panel, and
        // changes the title.
        Assert.True(ScreenRig.Tap(main, "OnClick_ShopMainButton"));
        Assert.True(main.GameObject_Shop.activeSelf);
        Assert.False(main.GameObject_Locker.activeSelf);
        Assert.False(PanelManager.PanelVisible("Shop_Package"));
        Assert.Equal(Localization.Get("SHOP_TITLE_MAIN"), main.Label_Title.text);

        // The equipment button shows its panel and hides the main shop object again.
        Assert.True(ScreenRig.Tap(main, "OnClick_EquipShopButton"));
        Assert.True(PanelManager.PanelVisible("Shop_Equipment"));
        Assert.False(main.GameObject_Shop.activeSelf);
        Assert.Equal(Localization.Get("SHOP_TITLE_EQUIPMENT"), main.Label_Title.text);
    }

    [Fact]
    public void CostumeShopOpensOnTheDrawTabWithItsPricesAndTheEquipmentShopListsItsClubAndBall()
    {
        ShopGlobal_Main main = OpenShop();
        Assert.True(ScreenRig.Tap(main, "OnClick_CostumeShopButton"));
        Engine.RunFrames(2);
        var costume = PanelManager.GetPanel("Shop_Costume").GetComponent<Panel_ShopCostume>();
        // The draw tab is active, while the mix object and the package tab are hidden.
        Assert.Equal((true, false, false), (costume.ShopCostume_RandomPick.isActive(), costume.GameObject_Mix.activeSelf, costume.ShopCostume_Package.gameObject.activeSelf));
        ShopCostume_RoulettePick draw = costume.ShopCostume_RandomPick;
        Assert.Equal(("10", "6", "4"), (draw.Text_AllRandom.text, draw.Text_CostumeRandom.text, draw.Text_AccRandom.text));   // the draws' gem prices

        Assert.True(ScreenRig.Tap(main, "OnClick_EquipShopButton"));
        Engine.RunFrames(2);
        var equip = PanelManager.GetPanel("Shop_Equipment").GetComponent<Panel_ShopEquipment>();
        var club = equip.GameObject_Club.GetComponentInChildren<ContentCell_Club>();
        // Only the first line of the club's description is compared with the distance text.
        Assert.Equal(("500", Localization.Get("ALL_DESC_CLUB_DISTANCE")), (club.Label_Price.text, club.Label_Description.text.Split('\n')[0]));
        Assert.True(ScreenRig.Tap(equip, "OnClick_BallButton"));
        Engine.RunFrames(2);
        // The ball tab's one product costs 300.
        Assert.Equal("300", equip.GameObject_Ball.GetComponentInChildren<ContentCell_Ball>().Label_Price.text);
    }

    [Fact]
    public void AClubsTapComparesItWithTheOwnedClubOfItsKind()
    {
        ShopGlobal_Main main = OpenShop(() =>
        {
            // The fourth value of each row is the reach the comparison popup shows: 180 for the
            // sold club, 190 for the owned one.
            Assert.True(ScreenRig.LoadTable(Global_BaseClubItemTable.Instance, "DATAROW\t40003\t1\t3\t180\t1\t1\t25\t0\t0\t0\tclub_40003\tBaseClub_40003",
                "DATAROW\t40004\t1\t3\t190\t1\t1\t25\t0\t0\t0\tclub_40004\tBaseClub_40004"));
            Assert.True(CommonDataCenter.m_Inventory.AddBaseClubFromInstance(new Global_BaseClubItemInstance { item_seq = 5, item_index = 40004 }));   // a wood of the sold 40003's kind
        });
        Assert.True(ScreenRig.Tap(main, "OnClick_EquipShopButton"));
        Engine.RunFrames(2);
        var equip = PanelManager.GetPanel("Shop_Equipment").GetComponent<Panel_ShopEquipment>();
        // Tapping the sold club's cell opens the comparison popup.
        Assert.True(ScreenRig.Tap(equip.GameObject_Club.GetComponentInChildren<ContentCell_Club>(), "OnClick_Cell"));
        var diff = PanelManager.GetPanel("Popup_ClubDiff").GetComponent<Popup_ClubDiff>();
        // The comparison part shows because a club of the same kind is owned.
        Assert.Equal((true, false), (diff.Obj_Diff.activeSelf, diff.Obj_NotDiff.activeSelf));
        Assert.Equal(Localization.Get("SHOP_EQUIP_CLUBDIFF_HAVE"), diff.Text_Desc.text);
        Assert.StartsWith("[c][FF5A5F]190", diff.Club_Diff.Label_DescriptionValue.text);   // the owned wood's reach
        // The selected shop club shows its own reach of 180.
        Assert.StartsWith("[c][FF5A5F]180", diff.Club_Select.Label_DescriptionValue.text);
    }

    [Fact]
    public void PackagePagesSendTheShortPlayerToTheCashShopAndOpenAHeldPackFree()
    {
        OpenShop(() =>
        {
            // The server's player holds two of pack 151 before the shop opens.
            GameServerStandIn.Player.Current.clothesPackItemInstanceList.Add(new ItemInstance { item_seq = 5, item_index = 151, remain_count = 2 });
            // Client and server are both set to the default girl, so the opened pack gives her
            // costume.
            GameServerStandIn.Player.Current.customizeInfo.char_cd = CommonDataCenter.m_characterCustomize.char_cd = CharacterCode.DEFAULT_GIRL;
            // The pack list is requested and awaited inside the login action, so the page shows
            // held packs when it first draws.
            CommonDataCenter.SendPKGetUserClothesPackItemList();
            Assert.True(ScreenRig.Await("ITEM/GetUserClothesPackItemList"));
        });
        ShopNew_Base[] pages = { Page(0), Page(1) };
        Assert.Equal("X 2", pages[1].Button_Buy.Text_Price.text);   // the two packs held, not the price
        Assert.True(ScreenRig.Tap(pages[1], "OnBtn_Buy"));   // no gold: a held pack is opened
        Assert.True(ScreenRig.Await("ITEM/UseClothesPackItem"));
        // Opening one pack leaves one, and the button label follows the count.
        Assert.Equal((1, "X 1"), (NSUtils.GetRemainClothesPackCount(151), pages[1].Button_Buy.Text_Price.text));
        // Single requires exactly one costume in the inventory after the opening.
        int costume = CommonDataCenter.m_Inventory.GetClothesItem(CommonDataCenter.m_Inventory.GetPlayerClothesItems().Single()).info.item_index;
        Assert.Equal(12017, costume);   // the girl's one costume that is not among her default pieces
        // The server's gold is unchanged, so opening a held pack cost nothing.
        Assert.Equal(1234, GameServerStandIn.Player.Current.userInfo.gold);

        // Four gems is one short of the stone's 5-gem price.
        CommonDataCenter.SetCASH(4);
        Assert.True(ScreenRig.Tap(Page(0), "OnBtn_Buy"));
        Popup2 ask = Object.FindObjectOfType<Popup2>();
        Assert.Equal(Localization.Get("POPUP_CONFIRM_BUY_CASH"), ask.contentLabel.text);
        Assert.True(ScreenRig.Tap(ask, "OnButton_Confirm"));
        Assert.True(PanelManager.PanelVisible("CashShopPopup"));   // on its gems tab
        // The second tab button shows sprite bt_01 once the popup opens.
        Assert.Equal("bt_01", PanelManager.GetPanel("CashShopPopup").GetComponent<Panel_CashShop>().Tab_Btns[1].normalSprite);
        // The stone is never requested when gems are short.
        Assert.DoesNotContain("ITEM/BuyEnchantStoneItem", ScreenRig.Requests);
    }

    [Fact]
    public void CashShopRefusesAnEmptyOrderAndAnythingPastTheAssetCapAndShowsTheServersRefusal()
    {
        OpenShop();
        var shop = PanelManager.GetPanel("CashShopPopup").GetComponent<Panel_CashShop>();
        shop.Activate(eGlobal_ItemType.GOLD);
        // Neither order sends a request; three frames pass first so a delayed request would still
        // be caught.
        shop.Buy_Item(0, 100);
        shop.Buy_Item(1, 0);
        Engine.RunFrames(3);
        Assert.Empty(ScreenRig.Requests);

        // 500 more gold would pass the cap by exactly one.
        GameServerStandIn.Player.Current.userInfo.gold = (int)constants.MAX_ASSET_GOLD - 499;   // 500 more pass the cap
        CashShop_Item row = shop.parent.GetComponentsInChildren<CashShop_Item>()[0];
        Assert.True(ScreenRig.Tap(row, "OnBtn_Buy"));
        Assert.True(ScreenRig.Await("ITEM/GetUserAsset"));
        // The popup names gold and the cap, and no buy request follows the asset check.
        string cap = string.Format(Localization.Get("POPUP1_33"), Localization.Get("ALL_NAME_GOLD"), constants.MAX_ASSET_GOLD);
        Assert.Equal(new[] { cap }, ScreenRig.PopupTexts());
        Object.FindObjectOfType<Popup1>().OnButton_Confirm();

        GameServerStandIn.Player.Current.userInfo.gold = 0;
        // The client shows 40 gems, but the server's count of 4 is what decides, so the refusal
        // comes from the buy request.
        GameServerStandIn.Player.Current.userInfo.trophy = 4;   // one short of the 5 gems
        CommonDataCenter.SetCASH(40);
        Assert.True(ScreenRig.Tap(row, "OnBtn_Buy"));
        Assert.True(ScreenRig.Await("ITEM/GetUserAsset"));
        Object.FindObjectOfType<Popup2>().OnButton_Confirm();
        Assert.True(ScreenRig.Await("SHOP/BuyGameAsset"));
        Assert.Equal(new[] { Localization.Get("ERR_NOT_ENOUGH_CASH") }, ScreenRig.PopupTexts());
        // The refusal changes nothing: gold stays 0 and gems stay at the 40 set above.
        Assert.Equal((0, 40), (CommonDataCenter.GetGOLD(), CommonDataCenter.GetCASH()));
    }

    [Fact]
    public void TheGemTabListsTheStoresProductsAndAPurchaseLeftUnpaidCreditsNothing()
    {
        OpenShop();
        CommonDataCenter.SetCASH(5);
        CashShop_Item[] rows = Charge("OnButton_ChargeTrophy");
        // The gem tab shows the store's prices rather than in-game amounts.
        Assert.Equal(new[] { "100 0.99", "550 4.99" }, rows.Select(r => r.Label_Count.text + " " + r.Label_Btn.text));

        Assert.True(ScreenRig.Tap(rows[0], "OnBtn_Buy"));
        Assert.True(ScreenRig.Await("ITEM/GetUserAsset"));
        Assert.True(ScreenRig.Tap(Object.FindObjectOfType<Popup2>(), "OnButton_Confirm"));
        Assert.True(ScreenRig.Await("BILLING/BillingInitialize"));
        // The test waits for the product's purchase log line before it checks the state.
        Assert.True(Engine.RunUntil(() => ScreenRig.Logged("[IAP] purchase golfg_gem_100"), 5f));
        Engine.RunFrames(5);
        // An unpaid purchase stays in the purchase state, is never sent for verification, adds no
        // gems and shows no popup.
        Assert.Equal(eIAPState.PURCHASE, IAPManager.Instance.GetState());
        Assert.DoesNotContain("BILLING/BillingVerify", ScreenRig.Requests);
        Assert.Equal(5, CommonDataCenter.GetCASH());
        Assert.Empty(ScreenRig.PopupTexts());
    }

    [Fact]
    public void APurchaseTheServerWillNotVerifyCreditsNothingAndSaysSo()
    {
        OpenShop();
        CommonDataCenter.SetCASH(5);
        var paid = new DraveLio.IAP.IAPResult();
        // The result's private success flag is set through reflection, so this purchase returns as
        // paid.
        typeof(DraveLio.IAP.IAPResult).GetField("SUCC", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(paid, true);
        DraveLio.IAP.IAP.TestResult = paid;   // the store's test hook: this purchase comes back paid
        DraveLio.IAP.IAP.TestPurchase = new DraveLio.IAP.Purchase { productId = "golfg_gem_100", transactionId = 7, amountMicrosOnMarket = "990000" };
        // The finally block clears both static hooks even if an await fails, so later purchases
        // use the store again.
        try
        {
            // Calling the manager directly skips the shop screens and goes straight to
            // initialization and verification.
            IAPManager.Instance.Purchase("golfg_gem_100");
            Assert.True(ScreenRig.Await("BILLING/BillingInitialize"));
            Assert.True(ScreenRig.Await("BILLING/BillingVerify"));
        }
        finally
        {
            DraveLio.IAP.IAP.TestResult = null;
            DraveLio.IAP.IAP.TestPurchase = null;
        }
        // The server's refusal leaves gems at 5 and shows the failed-credit message.
        Assert.Equal(5, CommonDataCenter.GetCASH());
        Assert.Equal(new[] { Localization.Get("ERR_GIVE_ASSET_FAILED") }, ScreenRig.PopupTexts());
    }
}
