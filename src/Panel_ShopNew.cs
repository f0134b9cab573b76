/*
 * Runs the new cash shop screen, with one product page and one category button per product that
 * can be shown. Products come from three places: shop table entries that are neither package nor
 * premium, package events, and premium products not yet owned. They are sorted by display order,
 * then category, and filtered by CheckBuyCondition. Init builds the pages and buttons, requests
 * the store SKU list and pending store transactions, and sends a first-open log once.
 * RepreshProductPage later adds pages for new package or premium products and reassigns the
 * existing buttons in sorted order, and UpdateIAPList attaches store SKUs to pages matched by
 * product id.
 */
using UnityEngine;
using System.Collections.Generic;
using DraveLio.IAP;
using Shared;

public class Panel_ShopNew : MonoBehaviour
{
    /// <summary>
    /// Page prefabs indexed by the integer value of eCategoryShopPackage. MakeProductPage
    /// instantiates Category[(int)category].
    /// </summary>
    public ShopNew_Base[] Category;
    public GameObject Button_ShopNewCategory;
    public ShopNew_UserInfo UserInfo;
    public GameObject ProductPage_Parent;

    public UIScrollView ScrollView_Category;
    public QualityButtonGroup ButtonGroup_Category;
    public UIGrid Grid_Category;
    private SpringPanel spring;

    /// <summary>
    /// Buttons in creation order. RepreshProductPage reuses them by position, so a button can point
    /// to a different page after a refresh.
    /// </summary>
    private List<Btn_ShopNewCategory> List_CategoryButton = new List<Btn_ShopNewCategory>();
    /// <summary>
    /// Every page made so far. Each page's product_key is matched against product ids so that a
    /// product never gets a second page.
    /// </summary>
    private List<ShopNew_Base> List_ProductPage = new List<ShopNew_Base>();
    private List<IAPSku> List_IAPSku = new List<IAPSku>();

    #region Init

    public void Init()
    {
        InitProduct();
        // UpdateIAPList can only attach SKUs to pages that already exist, so InitProduct has to
        // run before this request.
        Panel_CashShop.GetSkuList(UpdateIAPList);

        DraveLio.IAP.IAP.getRemainTransactions(new OnGetRemainTransactionsDeleate(IAPManager.Instance.OnRemainTransaction));

        if (CommonDataCenter.isPopupPackageShopEntered)
        {
            Popup_ShopNew.ShowPopup();
        }

        // The flag is cleared before the log is sent, so later Init calls send nothing while it
        // stays false.
        if (CommonDataCenter.m_firstOpenShop)
        {
            CommonDataCenter.m_firstOpenShop = false;

            BelmeLia.LOG_CASH_FIRSTOPEN _log_data = new BelmeLia.LOG_CASH_FIRSTOPEN();
            _log_data.Level = CommonDataCenter.m_userInfo.GetLevel();
            _log_data.Grade = CommonDataCenter.m_userInfo.GetGrade();
            _log_data.TopClear = CommonDataCenter.m_slog_TopClear;
            _log_data.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
            _log_data.RStageResult = CommonDataCenter.m_slog_RStageResult;
            _log_data.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;

            BelmeLiaManager.Instance.SendLog_CASH_FIRSTOPEN(_log_data);
        }
    }

    public void RepreshProductPage()
    {
        List<Global_ShopProductInfo> common_product_info_list = InitCommonProductList();
        List<Global_ShopProductInfo> package_product_info_list = InitPackageGroupProductList();

        List<Global_ShopProductInfo> total_product_info_list = new List<Global_ShopProductInfo>();
        total_product_info_list.AddRange(common_product_info_list);
        total_product_info_list.AddRange(package_product_info_list);

        total_product_info_list.Sort((Global_ShopProductInfo product1, Global_ShopProductInfo product2) =>
        {
            if (product1.dispOrder.CompareTo(product2.dispOrder) == 0)
            {
                return product1.category.CompareTo(product2.category);
            }
            else
            {
                return product1.dispOrder.CompareTo(product2.dispOrder);
            }
        });

        // Hides every existing page before the buttons are reassigned.
        for (int i = 0; i < List_ProductPage.Count; i++)
        {
            List_ProductPage[i].gameObject.SetActive(false);
        }

        // Only package and premium products can get a new page here. Table products keep the pages
        // InitProduct made, and a product that already has a page is skipped. MakeProductPage also
        // appends a new button, which the loop below may reassign to a different page.
        for (int i = 0; i < package_product_info_list.Count; i++)
        {
            Global_ShopProductInfo product_info = package_product_info_list[i];
            if (!CheckBuyCondition(product_info)) continue;

            ShopNew_Base product_page = List_ProductPage.Find(x => x.product_key == product_info.m_productId);
            if (product_page != null)
            {
                continue;
            }

            switch (product_info.category)
            {
                case eCategoryShopPackage.COSTUME:
                case eCategoryShopPackage.ENCHANT_STONE:

                    InitBuyItemPage(product_info);
                    break;

                case eCategoryShopPackage.PREMIUM:

                    InitPremiumPage(product_info);
                    break;

                case eCategoryShopPackage.PACKAGE_NORMAL:
                case eCategoryShopPackage.PACKAGE_GROUP:

                    InitPackagePage(product_info);
                    break;
            }
        }



        //토탈리스트를 적용하고
        int button_index = 0;
        for (int i = 0; i < total_product_info_list.Count; i++)
        {
            Global_ShopProductInfo product_info = total_product_info_list[i];
            if (!CheckBuyCondition(product_info))
            {
                // Removing during the loop shifts later items down one place, so the loop index
                // is stepped back to keep the next product.
                total_product_info_list.Remove(product_info);
                i--;
                continue;
            }
            // A product listed again, by another event entry, keeps the one button it has.
            if (total_product_info_list.IndexOf(product_info) < i) continue;

            // Buttons are handed out in sorted order. The button already at this position is
            // repointed to the page, or a new one is made. A product that passes the condition but
            // has no page, such as a costume whose id is not in the buy item table, takes no
            // button.
            ShopNew_Base product_page = List_ProductPage.Find(x => x.product_key == product_info.m_productId);
            if (product_page != null)
            {
                if (button_index < List_CategoryButton.Count)
                {
                    List_CategoryButton[button_index].SetProductPage(product_page);
                    List_CategoryButton[button_index].SetProductName(product_info.product_name);
                }
                else
                {
                    MakeCategoryButton(product_page, product_info.product_name);
                }
                button_index++;
            }
        }

        // The button count is the number of listed products that have a page.
        ButtonGroup_Category.ActiveButton(button_index);

        // Uses the filtered list, so nothing is selected when every product failed
        // CheckBuyCondition.
        if (total_product_info_list.Count > 0)
        {
            ButtonGroup_Category.SetButton(0);
            Grid_Category.Reposition();
        }

        // SKUs are requested again so that pages made by this refresh get theirs.
        Panel_CashShop.GetSkuList(UpdateIAPList);
    }

    public void InitProduct()
    {
        // Starts with empty page and button lists, so every product that passes below gets a new
        // page and button.
        List_CategoryButton.Clear();
        List_ProductPage.Clear();

        List<Global_ShopProductInfo> common_product_info_list = InitCommonProductList();
        List<Global_ShopProductInfo> package_product_info_list = InitPackageGroupProductList();

        List<Global_ShopProductInfo> total_product_info_list = new List<Global_ShopProductInfo>();
        total_product_info_list.AddRange(common_product_info_list);
        total_product_info_list.AddRange(package_product_info_list);

        total_product_info_list.Sort((Global_ShopProductInfo product1, Global_ShopProductInfo product2) =>
        {
            if (product1.dispOrder.CompareTo(product2.dispOrder) == 0)
            {
                return product1.category.CompareTo(product2.category);
            }
            else
            {
                return product1.dispOrder.CompareTo(product2.dispOrder);
            }
        });

        // Pages, and with them buttons, are made in sorted order. The product id check keeps a
        // product listed by two events to one page.
        for (int i = 0; i < total_product_info_list.Count; i++)
        {
            Global_ShopProductInfo product_info = total_product_info_list[i];
            if (!CheckBuyCondition(product_info)) continue;
            if (List_ProductPage.Find(x => x.product_key == product_info.m_productId) != null) continue;

            // Categories outside these cases get no page and no button.
            switch (product_info.category)
            {
                case eCategoryShopPackage.COSTUME:
                case eCategoryShopPackage.ENCHANT_STONE:

                    InitBuyItemPage(product_info);
                    break;

                case eCategoryShopPackage.PREMIUM:

                    InitPremiumPage(product_info);
                    break;

                case eCategoryShopPackage.PACKAGE_NORMAL:
                case eCategoryShopPackage.PACKAGE_GROUP:

                    InitPackagePage(product_info);
                    break;
            }
        }

        // Nothing is selected when the combined list is empty.
        if (total_product_info_list.Count > 0)
        {
            ButtonGroup_Category.SetButton(0);
            Grid_Category.Reposition();
        }
    }

    /// <summary>
    /// Keeps table products other than package and premium ones; packages come from events and
    /// premium products from the premium list instead.
    /// </summary>
    private List<Global_ShopProductInfo> InitCommonProductList()
    {
        List<Global_ShopProductInfo> product_total_info_list = Global_ShopProductTable.GetProductAllInfo();
        List<Global_ShopProductInfo> common_product_info_list = new List<Global_ShopProductInfo>();

        for (int i = 0; i < product_total_info_list.Count; i++)
        {
            Global_ShopProductInfo product_info = product_total_info_list[i];

            if (product_info.category == eCategoryShopPackage.PACKAGE_GROUP) continue;

            if (product_info.category == eCategoryShopPackage.PACKAGE_NORMAL) continue;

            if (product_info.category == eCategoryShopPackage.PREMIUM) continue;

            common_product_info_list.Add(product_info);
        }
        return common_product_info_list;
    }

    /// <summary>
    /// Lists the products named by every package event, in event order, followed by premium
    /// products the player does not own. Names missing from the shop product table are skipped, and
    /// a product named by several events appears once for each event.
    /// </summary>
    private List<Global_ShopProductInfo> InitPackageGroupProductList()
    {
        List<Global_ShopProductInfo> product_info_list = new List<Global_ShopProductInfo>();

        foreach (EventInfoPackage eventInfo in CommonDataCenter.m_PackageEvents.Values)
        {
            for (int i = 0; i < eventInfo.m_InfoList.Count; i++)
            {
                EventInfoPackageInfo packageInfo = eventInfo.m_InfoList[i];
                Global_ShopProductInfo product_info = Global_ShopProductTable.GetProductInfo(packageInfo.m_ProductName);
                if (product_info != null)
                {
                    product_info_list.Add(product_info);
                }
            }
        }

        for (int i = 0; i < CommonDataCenter.m_GlobalPremiumList.Count; i++)
        {
            PremiumProductInfo premium_info = CommonDataCenter.m_GlobalPremiumList[i];

            PremiumOwnedInfo owned = CommonDataCenter.m_GlobalPremiumOwnList.Find(x => x.m_ProductName == premium_info.m_ProductName);
            if (premium_info != null && owned == null)
            {
                Global_ShopProductInfo product_info = Global_ShopProductTable.GetProductInfo(premium_info.m_ProductName);
                if (product_info != null)
                {
                    product_info_list.Add(product_info);
                }
            }
        }
        return product_info_list;
    }

    /// <summary>
    /// A product passes only if isShow is set and its genderType is 0 or equals the character code
    /// minus 3000. For example, char_cd 3002 gives 2, so genderType 0 and 2 pass and genderType 1
    /// fails.
    /// </summary>
    private bool CheckBuyCondition(Global_ShopProductInfo product_info)
    {
        if (!product_info.isShow)
        {
            return false;
        }

        int charID = (int)CommonDataCenter.m_characterCustomize.char_cd - 3000;
        if (product_info.genderType != 0 && product_info.genderType != charID)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The product id must parse as an integer buy item index found in Global_BuyItemTable.
    /// Otherwise no page or button is made.
    /// </summary>
    private void InitBuyItemPage(Global_ShopProductInfo product_info)
    {
        int index;
        if (int.TryParse(product_info.m_productId, out index))
        {
            BuyItemInfo buyInfo = Global_BuyItemTable.GetBuyItemInfo(index);
            if (buyInfo != null)
            {
                MakeProductPage(product_info);
            }
        }
    }

    /// <summary>
    /// A premium page is made only while the product is in the premium list and absent from the
    /// owned list.
    /// </summary>
    private void InitPremiumPage(Global_ShopProductInfo product_info)
    {
        PremiumProductInfo premium_info = CommonDataCenter.m_GlobalPremiumList.Find(x => x.m_ProductName == product_info.m_productId);
        PremiumOwnedInfo owned = CommonDataCenter.m_GlobalPremiumOwnList.Find(x => x.m_ProductName == product_info.m_productId);
        if (premium_info != null && owned == null)
        {
            MakeProductPage(product_info);
        }
    }

    private void InitPackagePage(Global_ShopProductInfo product_info)
    {
        MakeProductPage(product_info);
    }

    /// <summary>
    /// UserInfo is set before Init. The page is then placed under ProductPage_Parent with zero
    /// local position and unit scale, recorded, and given a category button.
    /// </summary>
    private void MakeProductPage(Global_ShopProductInfo product_info)
    {
        int product_no = (int)product_info.category;
        ShopNew_Base product_page = (ShopNew_Base)Instantiate(Category[product_no]);
        product_page.UserInfo = UserInfo;
        product_page.Init(product_info);
        product_page.gameObject.transform.parent = this.ProductPage_Parent.transform;
        product_page.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        product_page.gameObject.transform.localScale = new Vector3(1, 1, 1);

        List_ProductPage.Add(product_page);

        MakeCategoryButton(product_page, product_info.product_name);
    }

    /// <summary>
    /// Finds Btn_ShopNewCategory among the new button's children and registers its base button with
    /// ButtonGroup_Category. It also points the button's drag handler at the category scroll view,
    /// so dragging a button scrolls the strip.
    /// </summary>
    private void MakeCategoryButton(ShopNew_Base product_page, string product_name)
    {
        GameObject category = (GameObject)Instantiate(Button_ShopNewCategory);
        Btn_ShopNewCategory item = category.GetComponentInChildren<Btn_ShopNewCategory>();

        category.transform.parent = ButtonGroup_Category.transform;
        category.transform.localPosition = new Vector3(0, 0, 0);
        category.transform.localScale = new Vector3(1, 1, 1);

        item.SetProductPage(product_page);
        item.SetProductName(product_name);

        ButtonGroup_Category.AddButton(item.Button_Base);

        List_CategoryButton.Add(item);

        UIDragScrollView drag_scroll = item.GetComponent<UIDragScrollView>();
        drag_scroll.scrollView = ScrollView_Category;
    }

    #endregion Init

    #region SkuList
    /// <summary>
    /// A null list leaves the pages and List_IAPSku as they are. Otherwise each SKU whose product
    /// id matches a page, and whose display name does not contain "test" (case-sensitive), is
    /// attached to that page. List_IAPSku is then replaced by exactly those SKUs.
    /// </summary>
    public void UpdateIAPList(List<IAPSku> skuList)
    {
        if (skuList != null)
        {
            List<IAPSku> UpdateList = new List<IAPSku>();
            for (int i = 0; i < skuList.Count; ++i)
            {
                IAPSku tmpInfo = skuList[i];

                ShopNew_Base product_page = List_ProductPage.Find(x => x.product_key == tmpInfo.getProductId());
                if (product_page != null && !tmpInfo.getDispName().Contains("test"))
                {
                    product_page.SetIAPSku(tmpInfo);
                    UpdateList.Add(tmpInfo);
                }
            }

            List_IAPSku.Clear();
            List_IAPSku.AddRange(UpdateList);
        }
    }
    #endregion

    #region ButtonOnClick

    /// <summary>
    /// The arrow buttons scroll the category strip by -2 and 2.
    /// </summary>
    public void OnBtn_ArrowLeft()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        ScrollView_Category.Scroll(-2f);
    }

    public void OnBtn_ArrowRight()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        ScrollView_Category.Scroll(2f);
    }

    #endregion ButtonOnClick
}
