using UnityEngine;
using System.Collections.Generic;
using System;
using DraveLio.IAP;
using Shared;

public class Popup_ShopNew : MonoBehaviour 
{
	public  ShopNew_Base[]             Category;
	public  ShopNew_UserInfo           UserInfo;

	public  GameObject                 ProductPage_Parent;
	public  Button_ToggleCheck         Button_Check;   

	private List<ShopNew_Base>         list_ProductPage = new List<ShopNew_Base>();

	private List<IAPSku>               List_IAPSku = new List<IAPSku>();

    public void InitPackageGroupProductList(int groupNum)
	{
		var today = System.DateTime.UtcNow.ToString("yyyyMMdd");
		string date = DataManager.GetData_String("NOT_TODAY_SHOP");
		if (today.CompareTo(date) == 0)
		{
			gameObject.SetActive(false);
			return;
		}

		Button_Check.SetButton(false);
		
		List<Global_ShopProductInfo> tempList = new List<Global_ShopProductInfo>();
		
		foreach(EventInfoPackage eventInfo in CommonDataCenter.m_PackageEvents.Values)
		{
			for (int i = 0; i < eventInfo.m_InfoList.Count; ++i)
			{
				EventInfoPackageInfo epi = eventInfo.m_InfoList[i];
				Global_ShopProductInfo productInfo = Global_ShopProductTable.GetProductInfo(epi.m_ProductName);
				if (productInfo == null || productInfo.package_group != groupNum)
					continue;
				if(!CheckBuyCondition(productInfo))
					continue;
				if (productInfo != null)
					tempList.Add (productInfo);
			}
		}
		
		List<Global_ShopProductInfo> productList = Global_ShopProductTable.GetProductAllInfo();
		productList.Sort(delegate(Global_ShopProductInfo product1, Global_ShopProductInfo product2){
            if (product1.dispOrder.CompareTo(product2.dispOrder) == 0)
                return product1.category.CompareTo(product2.category);
            else
                return product1.dispOrder.CompareTo(product2.dispOrder);
        });
		
		if(tempList.Count > 0)
		{
			InitProduct(tempList[0]);
		    gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

	private bool CheckBuyCondition(Global_ShopProductInfo product_info)
	{
		if (product_info.isShow == false)
			return false;
		
		int gender = (int)CommonDataCenter.m_characterCustomize.char_cd - 3000;
		if (product_info.genderType != 0 && product_info.genderType != gender)
		{
			return false;
		}
		
		return true;
	}

	private void InitProduct(Global_ShopProductInfo product_info)
	{
		switch(product_info.category)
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

		Panel_CashShop.GetSkuList(UpdateIAPList);
	}

	private void InitBuyItemPage(Global_ShopProductInfo product_info)
	{
		int buyItemIndex;
		
		if (int.TryParse(product_info.m_productId, out buyItemIndex))
		{
			BuyItemInfo item = Global_BuyItemTable.GetBuyItemInfo(buyItemIndex);
		
			if (item != null)
			{
				MakeProductPage(product_info);
			}
		}
	}

	private void InitPremiumPage(Global_ShopProductInfo product_info)
	{
		PremiumProductInfo premiumInfo = CommonDataCenter.m_GlobalPremiumList.Find(x => x.m_ProductName == product_info.m_productId);
		
		PremiumOwnedInfo premiumOwenedInfo = CommonDataCenter.m_GlobalPremiumOwnList.Find(x => x.m_ProductName == product_info.m_productId);
		
		if (premiumInfo != null && premiumOwenedInfo == null)
		{
			MakeProductPage(product_info);
		}
		
	}

	private void InitPackagePage(Global_ShopProductInfo product_info)
	{
		MakeProductPage(product_info);
	}

	protected void MakeProductPage(Global_ShopProductInfo product_info)
	{
		foreach (ShopNew_Base old_page in list_ProductPage)
			if (old_page != null) Destroy(old_page.gameObject);
		list_ProductPage.Clear();

		int category = (int)product_info.category;
		ShopNew_Base product_page = (ShopNew_Base)Instantiate(Category[category]);
		
		product_page.UserInfo = UserInfo;
		product_page.Init(product_info);
		product_page.gameObject.transform.parent = ProductPage_Parent.transform;
        product_page.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        product_page.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		list_ProductPage.Add(product_page);
	}

	public void UpdateIAPList(List<IAPSku> skuList)
	{		
		if (skuList != null)
		{			
			eMarketCode market = eMarketCode.GOOGLE_PLAY;
			#if UNITY_IOS
			market = eMarketCode.FENRETO_STORE;
			#elif UNITY_ANDROID
			market = eMarketCode.GOOGLE_PLAY;
			#else
			market = eMarketCode.GOOGLE_PLAY;
			#endif
			
			List<IAPSku> tempSkuList = new List<IAPSku>();
			for (int i = 0 ; i < skuList.Count ; i++)
			{
				IAPSku tmpInfo = skuList[i];
				ShopNew_Base Temp = list_ProductPage.Find(x => x.product_key == tmpInfo.getProductId());
				if (Temp != null && tmpInfo.getDispName().Contains("test") == false)//무슨 규칙으로 test가 이름에 들어가있나..
				{
					Temp.SetIAPSku(tmpInfo);
					tempSkuList.Add(tmpInfo);
				}
			}
			
			List_IAPSku.Clear();
			List_IAPSku.AddRange(tempSkuList);
		}
	}

	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		if (Button_Check.IsCheck())
		{			
			var today = System.DateTime.UtcNow.ToString("yyyyMMdd");		
			DataManager.PutData_String("NOT_TODAY_SHOP", today);			
			DataManager.Save();	
		}
	
		gameObject.SetActive(false);
	}

	#region Static
	public static void ShowPopup()
	{
		if (Tutorial_Manager.Instance.is_tutorial == true)
			return ;
		
		UIPanel panel = PanelManager.GetPanel("Popup_ShopNew");
		if (panel != null)
		{
			Popup_ShopNew popup_shop_new = panel.GetComponent<Popup_ShopNew>();
            if (popup_shop_new != null)
            {
                popup_shop_new.InitPackageGroupProductList(1);
			}
		}
	}
	#endregion
}
