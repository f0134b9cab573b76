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

        Assert.True(ScreenRig.Tap(ask, "OnButton_Confirm"));
        Assert.True(ScreenRig.Await("SHOP/BuyGameAsset"));
        Assert.Contains(Localization.Get("POPUP1_194"), ScreenRig.PopupTexts());
        Assert.Equal(0, CommonDataCenter.GetGOLD());   // the balance is the server's answer, not a local sum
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
        card.product_id = 501;
        card.OnBtn_Buy();
        Assert.True(ScreenRig.Await("ITEM/BuyEnchantStoneItem"));
        Assert.Equal(0, CommonDataCenter.GetCASH());   // the server's balance replaces the local one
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
}
