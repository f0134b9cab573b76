using System.IO;
using System.Linq;
using System.Reflection;
using Shared;
using UnityEngine;
using Xunit;

// Job 9, the shop (Scene_ShopGlobal): Loader_ShopGlobal, ShopGlobal_Main, Panel_ShopNew and ShopNew_*, Panel_CashShop,
// Popup_QuickBuy, IAPManager and ProductPayment; the store stand-in answers unpaid.
public class Job09ShopTests
{
    static ShopGlobal_Main OpenShop()
    {
        ScreenRig.Reset();
        Application.LoadLevel("Scene_ShopGlobal");
        Engine.RunFrames(3);
        return PanelManager.GetPanel("Shop_Main").GetComponent<ShopGlobal_Main>();
    }

    [Fact]
    public void ShopSceneOpensOnThePackagePageAndItsButtonsSwitchPanels()
    {
        ShopGlobal_Main main = OpenShop();
        Assert.True(PanelManager.PanelVisible("Shop_Package"));
        Assert.False(PanelManager.PanelVisible("CashShopPopup"));
        Assert.Equal(Localization.Get("SHOP_TITLE_COSTUME"), main.Label_Title.text);
        Assert.False(main.GameObject_Shop.activeSelf);

        Assert.True(ScreenRig.Tap(main, "OnClick_ShopMainButton"));
        Assert.True(main.GameObject_Shop.activeSelf);
        Assert.False(main.GameObject_Locker.activeSelf);
        Assert.False(PanelManager.PanelVisible("Shop_Package"));
        Assert.Equal(Localization.Get("SHOP_TITLE_MAIN"), main.Label_Title.text);
    }

    [Fact]
    public void AStorePurchaseLeftUnpaidCreditsNothingAndIsNeverVerified()
    {
        OpenShop();
        ScreenRig.Server();
        CommonDataCenter.SetCASH(5);
        IAPManager iap = IAPManager.Instance;
        iap.Purchase("golfg_gem_100");

        Assert.True(ScreenRig.Await("BILLING/BillingInitialize"));
        Assert.True(Engine.RunUntil(() => ScreenRig.Logged("[IAP] purchase golfg_gem_100")));
        Engine.RunFrames(5);
        Assert.Equal(eIAPState.PURCHASE, iap.GetState());
        Assert.DoesNotContain("BILLING/BillingVerify", ScreenRig.Requests);
        Assert.Equal(5, CommonDataCenter.GetCASH());
        Assert.Empty(ScreenRig.PopupTexts());
    }

    [Fact]
    public void APurchaseTheServerWillNotVerifyCreditsNothingAndSaysSo()
    {
        OpenShop();
        ScreenRig.Server();
        CommonDataCenter.SetCASH(5);
        var paid = new DraveLio.IAP.IAPResult();
        typeof(DraveLio.IAP.IAPResult).GetField("SUCC", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(paid, true);
        DraveLio.IAP.IAP.TestResult = paid;   // the store's test hook: this purchase comes back paid
        DraveLio.IAP.IAP.TestPurchase = new DraveLio.IAP.Purchase { productId = "golfg_gem_100", transactionId = 7, amountMicrosOnMarket = "1990000" };
        try
        {
            IAPManager.Instance.Purchase("golfg_gem_100");
            Assert.True(ScreenRig.Await("BILLING/BillingInitialize"));
            Assert.True(ScreenRig.Await("BILLING/BillingVerify"));
        }
        finally
        {
            DraveLio.IAP.IAP.TestResult = null;
            DraveLio.IAP.IAP.TestPurchase = null;
        }
        Assert.Equal(5, CommonDataCenter.GetCASH());
        Assert.Equal(new[] { Localization.Get("ERR_GIVE_ASSET_FAILED") }, ScreenRig.PopupTexts());
    }

    [Fact]
    public void CashShopRefusesEmptyOrderAndAnythingPastTheAssetCapThenBuysOnConfirm()
    {
        OpenShop();
        ScreenRig.Server();
        var shop = PanelManager.GetPanel("CashShopPopup").GetComponent<Panel_CashShop>();
        shop.gameObject.SetActive(true);
        shop.OnBtn_Gold();
        shop.Buy_Item(0, 100);
        shop.Buy_Item(3, 0);
        Engine.RunFrames(3);
        Assert.Empty(ScreenRig.Requests);

        shop.Buy_Item(3, (int)constants.MAX_ASSET_GOLD + 1);
        Assert.True(ScreenRig.Await("ITEM/GetUserAsset"));
        string cap = string.Format(Localization.Get("POPUP1_33"), Localization.Get("ALL_NAME_GOLD"), constants.MAX_ASSET_GOLD);
        Assert.Equal(new[] { cap }, ScreenRig.PopupTexts());

        Object.FindObjectOfType<Popup1>().OnButton_Confirm();
        CommonDataCenter.SetGOLD(1234);
        shop.Buy_Item(3, 500);
        Assert.True(ScreenRig.Await("ITEM/GetUserAsset"));
        Popup2 ask = Object.FindObjectOfType<Popup2>();
        Assert.Equal(string.Format(Localization.Get("POPUP2_45"), Localization.Get("ALL_NAME_GOLD"), 500), ask.contentLabel.text);
        Assert.DoesNotContain("SHOP/BuyGameAsset", ScreenRig.Requests);

        ChargeInfo_Gold product = ChargeInfoTable_BaseObject.GetGoldInfo(3);
        UserInfo held = GameServerStandIn.Player.Current.userInfo;
        held.trophy = (short)product.deduct_trophy;   // the server's player has just the gems it costs
        int gold = held.gold;
        Assert.True(ScreenRig.Tap(ask, "OnButton_Confirm"));
        Assert.True(ScreenRig.Await("SHOP/BuyGameAsset"));
        Assert.Contains(Localization.Get("POPUP1_194"), ScreenRig.PopupTexts());
        Assert.Equal((gold + product.charge_amount, 0), (CommonDataCenter.GetGOLD(), (int)CommonDataCenter.GetCASH()));   // the server's balances, not a local sum
    }

    [Fact]
    public void QuickBuyOfAnItemWithNoChargeEntryBuysNothingAndCloses()
    {
        OpenShop();
        ScreenRig.Server();
        PanelManager.CreatePanel(Program.Prefab(typeof(UIPanel), typeof(Popup_QuickBuy)), "Popup_QuickBuy", true, eCameraType.POPUP);
        var quick = PanelManager.GetPanel("Popup_QuickBuy").GetComponent<Popup_QuickBuy>();
        quick.Initialize("Popup_QuickBuy", 77, eGlobal_ItemType.GOLD);

        Assert.True(ScreenRig.Tap(quick, "OnButton_Confirm"));
        Engine.RunFrames(5);
        Assert.Null(PanelManager.GetPanel("Popup_QuickBuy"));
        Assert.Empty(ScreenRig.Requests);
    }

    [Fact]
    public void EnchantStonePriceIsCheckedAgainstGemsOrGoldBeforeTheOrderGoesOut()
    {
        OpenShop();
        ScreenRig.Server();
        Assert.True(ScreenRig.LoadTable(Global_BuyItemTable.Instance,
            "DATAROW\t501\t9001\t1\t10\t50\t50\t0\t0\t0", "DATAROW\t502\t9001\t1\t11\t3000\t3000\t0\t0\t0"));
        var card = new GameObject("card").AddComponent<ShopNew_EnchantStone>();
        CommonDataCenter.SetCASH(10);
        CommonDataCenter.SetGOLD(100);

        foreach (var (product, ask) in new[] { (501, "POPUP_CONFIRM_BUY_CASH"), (502, "POPUP_CONFIRM_BUY_GOLD") })
        {
            card.product_id = product;
            card.OnBtn_Buy();
            Assert.Equal(Localization.Get(ask), Object.FindObjectOfType<Popup2>().contentLabel.text);
            Object.FindObjectOfType<Popup2>().OnButton_Cancel();
        }
        card.product_id = 999;   // no buy-table row: never sold
        card.OnBtn_Buy();
        Engine.RunFrames(3);
        Assert.Empty(ScreenRig.Requests);
        Assert.Empty(ScreenRig.PopupTexts());

        CommonDataCenter.SetCASH(60);
        GameServerStandIn.Player.Current.userInfo.trophy = 60;   // the server's player holds the same
        card.product_id = 501;
        card.OnBtn_Buy();
        Assert.True(ScreenRig.Await("ITEM/BuyEnchantStoneItem"));
        Assert.Equal(10, CommonDataCenter.GetCASH());   // the server's balance less the 50 the stone costs replaces the local one
    }

    [Fact]
    public void ProductIsSoldForGoldOnlyWhenItHasAGoldPrice()
    {
        var pay = new GameObject("pay").AddComponent<ProductPayment>();
        Assert.Equal(0, pay.DeductAmount);
        pay.SetProduct(new BaseShopProduct { deduct_gold = 300, deduct_trophy = 7 });
        Assert.True(pay.SalesByGold);
        Assert.Equal(300, pay.DeductAmount);
        pay.SetProduct(new BaseShopProduct { deduct_gold = 0, deduct_trophy = 7 });
        Assert.False(pay.SalesByGold);
        Assert.Equal(7, pay.DeductAmount);
    }

    [Fact]
    public void EquipShopButtonOpensTheEquipmentShop()
    {
        ShopGlobal_Main main = OpenShop();
        Assert.False(PanelManager.PanelVisible("Shop_Equipment"));
        Assert.True(ScreenRig.Tap(main, "OnClick_EquipShopButton"));
        Assert.True(PanelManager.PanelVisible("Shop_Equipment"));
        Assert.Equal(Localization.Get("SHOP_TITLE_EQUIPMENT"), main.Label_Title.text);
    }

    [Fact]
    public void GemTabListsTheStoresProductsAndARowLeadsToAStorePurchase()
    {
        Assert.True(ScreenRig.LoadTable(ChargeInfoTable_GEM.Instance,      // the game's gem products, sold in the US store
            "DATAROW\t1\tGEM_10\tgem1\t10\tus\tgolfg_gem_10\t1.99\t1.99", "DATAROW\t2\tGEM_50\tgem2\t50\tus\tgolfg_gem_50\t7.99\t7.99"));
        OpenShop();
        ScreenRig.Server();
        var shop = PanelManager.GetPanel("CashShopPopup").GetComponent<Panel_CashShop>();
        shop.gameObject.SetActive(true);
        Assert.True(ScreenRig.Tap(shop, "OnBtn_Gem"));
        CashShop_Item[] rows = shop.parent.GetComponentsInChildren<CashShop_Item>();
        Assert.Equal(new[] { "1.99", "7.99" }, rows.Select(r => r.Label_Btn.text));

        Assert.True(ScreenRig.Tap(rows[0], "OnBtn_Buy"));
        Assert.True(ScreenRig.Await("ITEM/GetUserAsset"));
        Assert.True(ScreenRig.Tap(Object.FindObjectOfType<Popup2>(), "OnButton_Confirm"));
        Assert.True(Engine.RunUntil(() => ScreenRig.Logged("[IAP] purchase golfg_gem_10"), 5f));
    }

    [Fact]
    public void FirstBuyAndCashPackageOffersShowOnceTheirEventImageHasCome()
    {
        byte[] image = System.BitConverter.GetBytes(1).Concat(new byte[] { 0x89, 0x50, 0x4E, 0x47 }).ToArray();
        ScreenRig.Reset();
        Job02TableTests.Served(dir =>
        {
            Directory.CreateDirectory(Path.Combine(dir, "game", "Dev", "resource", "image"));
            foreach (string name in new[] { "banner_big_", "banner_big_PACK_1" })      // the first-buy image has no name of its own
                File.WriteAllBytes(Path.Combine(dir, "game", "Dev", "resource", "image", name + ".moo"), image);
        }, () =>
        {
            TableLoader.m_bFinished = false;       // the tables in, as the login leaves them: resources are fetched only then
            Program.Root(typeof(ResourceManager), null);
            new GameObject("Social_Manager").AddComponent<Social_Manager>();
            TableLoader.Instance.LoadTableStart();
            Assert.True(Engine.RunUntil(TableLoader.IsInitialized, 10f));
            Assert.True(ScreenRig.LoadTable(ThreadSafeSingleton<ResourceVersionTable>.Instance,
                "banner_big_\t1\t0\t1\t4\t3\t6", "banner_big_PACK_1\t1\t0\t1\t4\t3\t6"));
            CommonDataCenter.m_MyEventCashPackageInfoList.Add(new EventCashPackageInfo { m_EventCashProductName = "PACK_1", m_Cash = 10 });
            var first = new GameObject("Popup_FirstBuy").AddComponent<Popup_FirstBuy>();
            var package = new GameObject("Popup_CashPackage").AddComponent<Popup_CashPackage>();
            foreach (MonoBehaviour popup in new MonoBehaviour[] { first, package })
            {
                Program.Fill(popup, 1);
                popup.gameObject.SetActive(false);
            }
            first.Show();
            package.Show();
            Assert.True(Engine.RunUntil(() => first.gameObject.activeSelf && package.gameObject.activeSelf, 10f));
        });
        CommonDataCenter.m_MyEventCashPackageInfoList.Clear();
    }
}
