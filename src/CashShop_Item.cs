using UnityEngine;

public class CashShop_Item : MonoBehaviour
{
	public UISprite Sprite_TitleIcon;
	public UILabel Label_Title;
	public UILabel Label_Count;
	public UISprite Sprite_Icon;
	public UISprite Sprite_X2;

	public UISprite Sprite_Btn;
	public UILabel Label_Btn;
	
	private Panel_CashShop parent;
	
	private int Item_index;
	private int Item_quantity;
	private string Item_BillingName;
	
	public void Set_Info(Shared.ChargeInfo_Teepeg info, Panel_CashShop p)
	{
		if( parent == null )
			parent = p;
		
		Item_index = info.index;
		Item_quantity = info.charge_amount;
		
		string str_Icon = "pin";
		string str_Btn = "trophy";

		Label_Title.text = Localization.Get(info.name);
		Sprite_TitleIcon.spriteName = str_Icon;
		Sprite_Icon.spriteName = info.img;
		Sprite_Btn.spriteName = str_Btn;
		Sprite_TitleIcon.MakePixelPerfect();
		Sprite_TitleIcon.transform.localScale = Vector3.one * 0.7f;
		Sprite_Btn.MakePixelPerfect();
		Sprite_Btn.transform.localScale = Vector3.one * 0.9f;
		Label_Count.text = info.charge_amount.ToString();
		Label_Btn.text = info.deduct_trophy.ToString();
		
		Sprite_X2.enabled = false;
	}
	
	public void Set_Info(Shared.ChargeInfo_Gold info, Panel_CashShop p)
	{
		if( parent == null )
			parent = p;
		
		Item_index = info.index;
		Item_quantity = info.charge_amount;
		
		string str_Icon = "gold";
		string str_Btn = "trophy";

		Label_Title.text = Localization.Get(info.name);
		Sprite_TitleIcon.spriteName = str_Icon;
		Sprite_Icon.spriteName = info.img;
		Sprite_Btn.spriteName = str_Btn;
		Sprite_TitleIcon.MakePixelPerfect();
		Sprite_TitleIcon.transform.localScale = Vector3.one * 0.7f;
		Sprite_Btn.MakePixelPerfect();
		Sprite_Btn.transform.localScale = Vector3.one * 0.9f;
		Label_Count.text = info.charge_amount.ToString();
		Label_Btn.text = info.deduct_trophy.ToString();
		
		Sprite_X2.enabled = false;
	}
	
	public void Set_Info(Shared.ChargeInfo_GEM info, Panel_CashShop p)
	{
		if( parent == null )
			parent = p;
		
		Item_index = info.product_id;
		Item_quantity = info.charge_amount;
		Item_BillingName = info.billingName;
		
		string str_Icon = "trophy";
		string str_Btn = "cash";

		Label_Title.text = Localization.Get(info.name);
		Sprite_TitleIcon.spriteName = str_Icon;
		Sprite_Icon.spriteName = info.img;
		Sprite_Btn.spriteName = str_Btn;
		Sprite_TitleIcon.MakePixelPerfect();
		Sprite_TitleIcon.transform.localScale = Vector3.one * 0.7f;
		Sprite_Btn.MakePixelPerfect();
		Sprite_Btn.transform.localScale = Vector3.one * 0.9f;
		Label_Count.text = info.charge_amount.ToString();
		Label_Btn.text = "￦ " + info.item_price[0];
		
		Sprite_X2.enabled = false;

		foreach (Shared.EventInfoChargeCash eventInfo in CommonDataCenter.m_ChargeCashs.Values)
		{
			for (int index = 0; index < eventInfo.m_InfoList.Count; index++)
			{
				Shared.EventInfoChargeCashInfo eventInfoChargeCashInfo = eventInfo.m_InfoList[index];
				if (eventInfoChargeCashInfo != null
					&& string.IsNullOrEmpty(eventInfoChargeCashInfo.m_ProductName) == false
					&& eventInfoChargeCashInfo.m_ProductName == info.billingName
					&& eventInfoChargeCashInfo.m_ProgressCount < eventInfoChargeCashInfo.m_MaxProgressCount)
				{
					Sprite_X2.enabled = true;
					break;
				}
			}
		}
	}
	
	public void Set_Info(DraveLio.IAP.IAPSku skuInfo, Panel_CashShop p, int itemIndex = -1)
	{
		if( parent == null )
			parent = p;

		Shared.eMarketCode eMarket = Shared.eMarketCode.GOOGLE_PLAY;
#if UNITY_ANDROID
		eMarket = Shared.eMarketCode.GOOGLE_PLAY;
#elif UNITY_IPHONE
		eMarket = Shared.eMarketCode.APPSTORE;
#endif

		string countryCode = NSUtils.GetCountryCodeByCashShop(NMSession.GetInstance().GetCountryCode());
		Shared.ChargeInfo_GEM info = Shared.ChargeInfoTable_GEM.GetInfoByMarketItemID(countryCode, eMarket, skuInfo.getProductId());

		if (itemIndex > 0)
			Item_index = itemIndex;
		else
			Item_index = info.product_id;

		Item_quantity = info.charge_amount;
		Item_BillingName = info.billingName;

		string str_Icon = "trophy";
		string str_Btn = "cash";

		Label_Title.text = Localization.Get(info.name);
		Sprite_TitleIcon.spriteName = str_Icon;
		Sprite_Icon.spriteName = info.img;
		Sprite_Btn.spriteName = str_Btn;
		Sprite_TitleIcon.MakePixelPerfect();
		Sprite_TitleIcon.transform.localScale = Vector3.one * 0.7f;
		Sprite_Btn.MakePixelPerfect();
		Sprite_Btn.transform.localScale = Vector3.one * 0.9f;
		Label_Count.text = info.charge_amount.ToString();
		Label_Btn.text = skuInfo.getDispAmount();

		Sprite_X2.enabled = false;

		foreach (Shared.EventInfoChargeCash eventInfo in CommonDataCenter.m_ChargeCashs.Values)
		{
			for (int index = 0; index < eventInfo.m_InfoList.Count; index++)
			{
				Shared.EventInfoChargeCashInfo eventInfoChargeCashInfo = eventInfo.m_InfoList[index];
				if (eventInfoChargeCashInfo != null
					&& string.IsNullOrEmpty(eventInfoChargeCashInfo.m_ProductName) == false
					&& eventInfoChargeCashInfo.m_ProductName == skuInfo.getDispName()
					&& eventInfoChargeCashInfo.m_ProgressCount < eventInfoChargeCashInfo.m_MaxProgressCount)
				{
					Sprite_X2.enabled = true;
					break;
				}
			}
		}
	}
	
	public void OnBtn_Buy()
	{
		parent.Buy_Item(Item_index, Item_quantity);
	}

	public string GetBillingName()
	{
		return Item_BillingName;
	}
}
