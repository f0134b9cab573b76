/*
 * Shows a shop popup with three tabs (play tokens, gold and store SKUs) and runs its purchase
 * flow. Purchases enter through Buy_Item, which hands off to CheckMaxiumAsset; that method stores
 * the pending item and quantity and asks the server for current assets. GetUserAssetResponseFunc
 * checks the asset cap and calls SendBuyGameAsset, which shows a confirm popup. On OK, play tokens
 * and gold are bought by server packet, while store SKUs go through IAPManager. The store SKU list
 * arrives asynchronously in UpdateIAPList, which also flushes callbacks queued by the static
 * GetSkuList. selected_tap is the shared state read by the list, the tab visuals, the cap check
 * and the purchase packet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Shared;

using DraveLio.IAP;

using LitJson;

/// <summary>
/// Needs TweenScale and TweenAlpha components on the same GameObject, because OnEnable and
/// OnBtn_Close fetch them on every call.
/// </summary>
public class Panel_CashShop : MonoBehaviour
{
	
	
	
	/// <summary>
	/// Grid that cloned rows are parented to and laid out by.
	/// </summary>
	public UIGrid parent;
	/// <summary>
	/// Row prototype cloned by Update_List whenever the pool is smaller than the current tab's
	/// entry count.
	/// </summary>
	public CashShop_Item item;
	/// <summary>
	/// Update_Tap indexes these as 0 for play token, 1 for cash and 2 for gold.
	/// </summary>
	public UIButton[] Tab_Btns;
	public UILabel Label_policy;
	
	
	
	/// <summary>
	/// Read by Update_List, Update_Tap, the cap check and the purchase packet, so it must hold the
	/// intended tab before any of those run.
	/// </summary>
	private eGlobal_ItemType selected_tap = eGlobal_ItemType.PLAY_TOKEN;
	
	
	
	/// <summary>
	/// Row pool shared by all tabs; it only grows, and surplus rows are deactivated. A non-empty
	/// pool is also what makes Init skip its setup.
	/// </summary>
	private List<CashShop_Item> Item_List = new List<CashShop_Item>();
	
	/// <summary>
	/// Filtered and sorted SKUs shown on the CASH tab; empty until a successful UpdateIAPList, so
	/// that tab shows no rows before then.
	/// </summary>
	private List<IAPSku> List_IAPSku = new List<IAPSku>();

	public Panel_CashShop()
	{
	}

	/// <summary>
	/// Replays the open tweens from their start on every activation. Clearing isExit ensures
	/// FinishTweenScale only hides the panel after OnBtn_Close.
	/// </summary>
	private void OnEnable()
	{
		this.isExit = false;
		base.gameObject.GetComponent<TweenScale>().PlayForward();
		base.gameObject.GetComponent<TweenAlpha>().PlayForward();
		base.gameObject.GetComponent<TweenScale>().enabled = true;
		base.gameObject.GetComponent<TweenAlpha>().enabled = true;
		base.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		base.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
	}

	private void OnDisable()
	{
		this.isExit = false;
	}

	private void Awake()
	{
		this.Init();
	}

	/// <summary>
	/// Runs its setup only while the pool is empty. If the default tab had zero entries, the pool
	/// stays empty and a later Init requests SKUs again.
	/// </summary>
	public void Init()
	{
		this.isExit = false;
		if (this.Item_List.Count > 0)
		{
			return;
		}
		
		// The SKU result arrives later in UpdateIAPList. Update_List runs right away for the
		// current tab without waiting for it.
		IAPManager.Instance.GetStoreKitUnitList(new OnSkuDelegate (UpdateIAPList));
		this.Update_List();
	}
	
	/// <summary>
	/// Shared by all instances; holds callbacks that asked for SKUs before the first successful
	/// store response.
	/// </summary>
	private static List<Action<List<IAPSku>>> list_sku_callback = new List<Action<List<IAPSku>>>();
	
	/// <summary>
	/// Unfiltered store list; stays null until the first successful response with a non-null list.
	/// </summary>
	private static List<IAPSku> List_OriginSku;
	
	/// <summary>
	/// Keeps only SKUs whose lower-cased display name has a GEM charge entry for this country and
	/// the Google Play market, and whose name does not contain "test" (that check is
	/// case-sensitive). On failure or a null list nothing changes and queued callbacks stay
	/// waiting.
	/// </summary>
	public void UpdateIAPList(IAPResult result, List<IAPSku> skuList)
	{
		if(result.isSuccess())
		{
			if(skuList != null)
			{
				eMarketCode market_code = eMarketCode.GOOGLE_PLAY;
				market_code = eMarketCode.GOOGLE_PLAY;
				
				var country_code = NSUtils.GetCountryCodeByCashShop(NMSession.GetInstance().GetCountryCode());
				
				List<IAPSku> skuList_TEMP = new List<IAPSku>();
				
				for(int idx = 0; idx < skuList.Count; idx++)
				{
					IAPSku sku = skuList[idx];
					
					//Catalog Info와 Catalog ID를 LowerCase로 비교.
					ChargeInfo_GEM charge_item_info = ChargeInfoTable_GEM.GetInfoByMarketItemID(country_code, market_code, sku.getDispName().ToLower());
					if (charge_item_info != null && !sku.getDispName().Contains("test"))
					{
						skuList_TEMP.Add(sku);
					}
				}
				
				// Sorts ascending by charge_amount, so amounts 500, 100, 300 become 100, 300, 500.
				// The lookups cannot return null because the filter kept only SKUs that have an
				// entry.
				skuList_TEMP.Sort( (IAP1,IAP2) => {
					ChargeInfo_GEM comp_1 = ChargeInfoTable_GEM.GetInfoByMarketItemID(country_code, market_code, IAP1.getDispName().ToLower());
					ChargeInfo_GEM comp_2 = ChargeInfoTable_GEM.GetInfoByMarketItemID(country_code, market_code, IAP2.getDispName().ToLower());
					
					return comp_1.charge_amount.CompareTo(comp_2.charge_amount);
				});
				
				// Waiting callbacks receive the unfiltered list. Clearing afterwards makes each
				// queued callback run only once.
				Panel_CashShop.List_OriginSku = skuList;
				for(int act_indx = 0; act_indx < list_sku_callback.Count; act_indx++)
				{
					list_sku_callback[act_indx](Panel_CashShop.List_OriginSku);
				}
				list_sku_callback.Clear();
				
				// Replaces the displayed data but does not call Update_List, so an open CASH tab
				// keeps its old rows until the next refresh.
				this.List_IAPSku.Clear();
				this.List_IAPSku.AddRange(skuList_TEMP);
			}
		}
	}
	
	/// <summary>
	/// Calls back immediately once the list is cached; otherwise queues the callback until
	/// UpdateIAPList succeeds.
	/// </summary>
	public static void GetSkuList(Action<List<IAPSku>> callback)
	{
		if(Panel_CashShop.List_OriginSku == null)
		{
			Panel_CashShop.list_sku_callback.Add(callback);
		}
		else
		{
			callback(Panel_CashShop.List_OriginSku);
		}
	}


	/// <summary>
	/// Refills the pool for the selected tab. With 5 pooled rows and 3 entries, rows 0-2 are
	/// refilled and activated, and rows 3-4 are hidden by the trailing loop. With 2 pooled rows and
	/// 4 entries, rows 0-1 are reused and two clones are added.
	/// </summary>
	private void Update_List()
	{
		int item_count = this.Item_List.Count;
		int info_count = 0;
		int index = 0;
		switch (this.selected_tap)
		{
		case eGlobal_ItemType.PLAY_TOKEN:
		{
			Dictionary<int, ChargeInfo_Teepeg> allGolfballInfos = ChargeInfoTable_BaseObject.GetAllGolfballInfos();
			info_count = allGolfballInfos.Count;
			foreach (ChargeInfo_Teepeg value in allGolfballInfos.Values)
			{
				if (item_count < info_count)
				{
					if (index < item_count)
					{
						this.Item_List[index].Set_Info(value, this);
						this.Item_List[index].gameObject.SetActive(true);
					}
					else
					{
						CashShop_Item new_item = UnityEngine.Object.Instantiate(this.item) as CashShop_Item;
						// Assigning transform.parent keeps the world scale, which changes the
						// local scale under the grid, so the local scale is reset to 1.
						new_item.transform.parent = this.parent.transform;
						new_item.transform.localScale = new Vector3(1f, 1f, 1f);
						new_item.Set_Info(value, this);
						this.Item_List.Add(new_item);
					}
				}
				else if (index < info_count)
				{
					this.Item_List[index].Set_Info(value, this);
					this.Item_List[index].gameObject.SetActive(true);
				}
				index++;
			}
			while (index < item_count)
			{
				this.Item_List[index].gameObject.SetActive(false);
				index++;
			}
			break;
		}
		case eGlobal_ItemType.GOLD:
		{
			Dictionary<int, ChargeInfo_Gold> allGoldInfos = ChargeInfoTable_BaseObject.GetAllGoldInfos();
			info_count = allGoldInfos.Count;
			foreach (ChargeInfo_Gold info in allGoldInfos.Values)
			{
				if (item_count < info_count)
				{
					if (index < item_count)
					{
						this.Item_List[index].Set_Info(info, this);
						this.Item_List[index].gameObject.SetActive(true);
					}
					else
					{
						CashShop_Item new_item = UnityEngine.Object.Instantiate(this.item) as CashShop_Item;
						new_item.transform.parent = this.parent.transform;
						new_item.transform.localScale = new Vector3(1f, 1f, 1f);
						new_item.Set_Info(info, this);
						this.Item_List.Add(new_item);
					}
				}
				else if (index < info_count)
				{
					this.Item_List[index].Set_Info(info, this);
					this.Item_List[index].gameObject.SetActive(true);
				}
				index++;
			}
			while (index < item_count)
			{
				this.Item_List[index].gameObject.SetActive(false);
				index++;
			}
			break;
		}
		// Hides every pooled row first, then shows only those refilled with SKUs. Each SKU row
		// gets its 1-based position, which SendBuyGameAsset later uses to find the row.
		case eGlobal_ItemType.CASH:
		{
			index = 0;
			while (index < item_count)
			{
				this.Item_List[index].gameObject.SetActive(false);
				index++;
			}
			info_count = this.List_IAPSku.Count;
			for (index = 0; index < info_count; index++)
			{
				IAPSku sku = this.List_IAPSku[index];
				if (item_count < info_count)
				{
					if (index < item_count)
					{
						this.Item_List[index].Set_Info(sku, this, index + 1);
						this.Item_List[index].gameObject.SetActive(true);
					}
					else
					{
						CashShop_Item new_item = UnityEngine.Object.Instantiate(this.item) as CashShop_Item;
						new_item.transform.parent = this.parent.transform;
						new_item.transform.localScale = new Vector3(1f, 1f, 1f);
						new_item.Set_Info(sku, this, index + 1);
						this.Item_List.Add(new_item);
					}
				}
				else if (index < info_count)
				{
					this.Item_List[index].Set_Info(sku, this, index + 1);
					this.Item_List[index].gameObject.SetActive(true);
				}
			}
			while (index < item_count)
			{
				this.Item_List[index].gameObject.SetActive(false);
				index++;
			}
			break;
		}
		}
		// Re-lays out the grid after rows were activated or hidden.
		this.parent.Reposition();
	}
	


	/// <summary>
	/// Unhighlights the old tab before selected_tap changes, because Update_Tap picks its button
	/// from selected_tap. Guests are moved to GOLD when guest billing is off. Pending store
	/// transactions are requested whenever the requested type is CASH, even if the tab was switched
	/// to GOLD.
	/// </summary>
	public void Activate(eGlobal_ItemType type = eGlobal_ItemType.PLAY_TOKEN)
	{
		base.gameObject.SetActive(true);
		this.Update_Tap(false);
		this.selected_tap = type;
		if (type == eGlobal_ItemType.CASH)
		{
			if (!GameServerInfo.serverInfo.useGuestBilling && PacketManager.Instance.isGuest)
			{
				PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_GUEST_BILLING_DISABLED"), null, PopupColorType.Blue, 18);
				this.selected_tap = eGlobal_ItemType.GOLD;
			}
		}
		this.Update_List();
		this.Update_Tap(true);
		if (type == eGlobal_ItemType.CASH)
		{
			IAP.getRemainTransactions(IAPManager.Instance.OnRemainTransaction);
		}
	}
	

	/// <summary>
	/// An active tab gets sprite "bt_01" and a vertical scale of 1.2; an inactive tab gets "bt_04"
	/// and scale 1. The policy label is shown only on the CASH tab when the country code is "kr",
	/// case-insensitive.
	/// </summary>
	private void Update_Tap(bool is_active)
	{

		string normalSprite = (is_active == true) ? "bt_01" : "bt_04";
		UIButton ui_button = null;

		switch (selected_tap)
		{
		case eGlobal_ItemType.PLAY_TOKEN:
			ui_button = Tab_Btns[0];
			Label_policy.gameObject.SetActive(false);
			break;
		case eGlobal_ItemType.CASH:
			ui_button = Tab_Btns[1];
			string country_code = NMSession.GetInstance().GetCountryCode();
			Label_policy.gameObject.SetActive(country_code.ToLower().Equals("kr"));
			Label_policy.text = Localization.Get("SHOP_PACKAGE_DESC_WARNING_1");
			break;
		case eGlobal_ItemType.GOLD:
			ui_button = Tab_Btns[2];
			Label_policy.gameObject.SetActive(false);
			break;
		}
		ui_button.normalSprite = normalSprite;
		if (is_active)
		{
			ui_button.gameObject.transform.localScale = new Vector3(1f, 1.2f, 1f);
		}
		else
		{
			ui_button.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}

	}
	
	
	
	
	public void Buy_Item(int item_idx, int item_quantity)
	{
		this.CheckMaxiumAsset(item_idx, item_quantity);
	}

	// 빠른 구매(Popup_QuickBuy, 도전 모드 티핀 구매): 상점 창(CashShopPopup)을 열지 않고 type 탭의 item_idx 상품을 산다.
	// 수량은 충전표의 charge_amount 로, 상점 줄(CashShop_Item)이 넘기는 값과 같다.
	public static void Buy_Item(int item_idx, eGlobal_ItemType type)
	{
		UIPanel panel = PanelManager.GetPanel("CashShopPopup");
		if (panel == null)
			return;
		// Quantity stays 0 for CASH or when no charge entry exists, and CheckMaxiumAsset then
		// rejects the request, so nothing is bought.
		int quantity = 0;
		if (type == eGlobal_ItemType.PLAY_TOKEN && ChargeInfoTable_BaseObject.GetGolfballInfo(item_idx) != null)
			quantity = ChargeInfoTable_BaseObject.GetGolfballInfo(item_idx).charge_amount;
		else if (type == eGlobal_ItemType.GOLD && ChargeInfoTable_BaseObject.GetGoldInfo(item_idx) != null)
			quantity = ChargeInfoTable_BaseObject.GetGoldInfo(item_idx).charge_amount;
		Panel_CashShop cash_shop = panel.gameObject.GetComponent<Panel_CashShop>();
		// Only selected_tap changes here; the visible tab and list are left as they are, but the
		// cap check and packet use this value.
		cash_shop.selected_tap = type;
		cash_shop.Buy_Item(item_idx, quantity);
	}

	/// <summary>
	/// Holds the pending purchase across the asset round trip. Each new CheckMaxiumAsset call
	/// overwrites it, so an earlier request still waiting on a response uses the later values.
	/// </summary>
	private int buyItemIdx = -1;
	private int buyItemQty = 0;
	
	/// <summary>
	/// Non-positive index or quantity returns without any request. Otherwise the purchase continues
	/// in GetUserAssetResponseFunc.
	/// </summary>
	public void CheckMaxiumAsset(int item_idx, int item_quantity)
	{
		if (item_idx <= 0)
		{
			return;
		}

		if (item_quantity <= 0)
		{
			return;
		}
		
		buyItemIdx = item_idx;
		buyItemQty = item_quantity;
		
		GARVEDEX.CS_GetUserAsset cs_get_user_asset = new GARVEDEX.CS_GetUserAsset();
		
		string sendMsg = JsonMapper.ToPacketJson(cs_get_user_asset, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/GetUserAsset.aspx", sendMsg, this.GetUserAssetResponseFunc, true);
	}
	
	/// <summary>
	/// Transport errors, unparsable replies, the memcached error and the listed DB errors end
	/// silently. Any other non-success code shows a localized popup and sends an error report.
	/// </summary>
	private IEnumerator GetUserAssetResponseFunc(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			GARVEDEX.SC_GetUserAsset spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_GetUserAsset>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			if (spacket == null)
			{
				yield break;
			}
			
			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();					
				yield break;
			}
			
			switch (spacket.error_info.error_code)
			{
				
			case eErrorCode.ERR_DB_EXCEPTION:
			case eErrorCode.ERR_DB_CONN_FAILED:
			case eErrorCode.ERR_NOT_EXISTS_USER_DATA:
				
				
				yield break;
			}
				
			if(spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				string alreadyMaxStr = string.Empty;
				bool isAssetsMax = false;
				
				switch(this.selected_tap)
				{
				case eGlobal_ItemType.PLAY_TOKEN:
					alreadyMaxStr = string.Format(Localization.Get("POPUP1_33"), Localization.Get("ALL_NAME_TEEPEG"),
						Shared.constants.MAX_ASSET_TEEPEG);
					
					// With 90 tokens and a quantity of 20 against a cap of 100, 110 exceeds the
					// cap and the max popup shows instead of the purchase. A total exactly at the
					// cap is allowed.
					if( (spacket.token + buyItemQty) > Shared.constants.MAX_ASSET_TEEPEG)
					{
						isAssetsMax = true;
					}
					else
					{
						isAssetsMax = false;
					}
					break;
					
				case eGlobal_ItemType.GOLD:
					alreadyMaxStr = string.Format(Localization.Get("POPUP1_33"), Localization.Get("ALL_NAME_GOLD"),
						Shared.constants.MAX_ASSET_GOLD);
					
					if( (spacket.game_money + buyItemQty) > Shared.constants.MAX_ASSET_GOLD)
					{
						isAssetsMax = true;
					}
					else
					{
						isAssetsMax = false;
					}
					break;
					
				case eGlobal_ItemType.CASH:
					alreadyMaxStr = string.Format(Localization.Get("POPUP1_33"), Localization.Get("ALL_NAME_ITEM_CD_CASH"),
						Shared.constants.MAX_ASSET_CASH);
					
					if( (spacket.cash + buyItemQty) > Shared.constants.MAX_ASSET_CASH)
					{
						isAssetsMax = true;
					}
					else
					{
						isAssetsMax = false;
					}
					break;
					
				// An unexpected tab value ends the flow without any popup.
				default:
					yield break;
				}
					
				if(isAssetsMax == true)
				{
					PopupManager.ViewPopup1(alreadyMaxStr, null, PopupColorType.Blue, false);
				}
				else
				{
					this.SendBuyGameAsset(buyItemIdx, buyItemQty);
				}
			}
			else
			{
				PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}
	
	/// <summary>
	/// Shows a confirm popup with the quantity. The OK lambdas read selected_tap when pressed, not
	/// now, so switching tabs before pressing OK changes what is sent.
	/// </summary>
	public void SendBuyGameAsset(int item_idx, int item_quantity)
	{
		Action ok_action = null;
		
		switch(this.selected_tap)
		{
		case eGlobal_ItemType.PLAY_TOKEN:
			ok_action = new Action(()=>{
				this.SEND_BuyGameAsset_Packet(item_idx);
			});
			PopupManager.ViewPopup2(String.Format(Localization.Get("POPUP2_45"), Localization.Get("ALL_NAME_TEEPEG"), item_quantity),
				ok_action, null, PopupColorType.Yellow);
			break;
		case eGlobal_ItemType.GOLD:
			ok_action = new Action(()=>{
				this.SEND_BuyGameAsset_Packet(item_idx);
			});
			PopupManager.ViewPopup2(String.Format(Localization.Get("POPUP2_45"), Localization.Get("ALL_NAME_GOLD"), item_quantity),
				ok_action, null, PopupColorType.Yellow);
			break;
		case eGlobal_ItemType.CASH:
			ok_action = new Action(()=>{
				///구매할 CashShop_Item에서 billing name을 가져옴.
				string billingName = string.Empty;
				// item_idx - 1 undoes the index + 1 that Update_List passes to Set_Info for SKU
				// rows. Because the pool is shared across tabs, the row must still hold SKU data
				// when OK is pressed.
				CashShop_Item target_item = this.Item_List[(item_idx - 1)];
				
				if(target_item != null)
				{
					billingName = target_item.GetBillingName();
				}
				else
				{
					return;
				}
				
				if(string.IsNullOrEmpty(billingName))
				{
					return;
				}
				
				// Completion of the store purchase is handled inside IAPManager, not by this
				// panel.
				IAPManager.Instance.Purchase(billingName);
			});
			PopupManager.ViewPopup2(String.Format(Localization.Get("POPUP2_45"), Localization.Get("ALL_NAME_GEM"), item_quantity),
				ok_action, null, PopupColorType.Yellow);
			break;
		}
		


	}
	
	private void SEND_BuyGameAsset_Packet(int item_idx)
	{
		GARVEDEX.CS_BuyGameAsset cs_buy_game_asset = new GARVEDEX.CS_BuyGameAsset();
		// The asset type comes from the tab selected at send time, and the product id is the
		// charge table index.
		cs_buy_game_asset.assetType = this.selected_tap; 	//이부분...중요...
			
		cs_buy_game_asset.assetProductID = item_idx;
		
		string sendMsg = JsonMapper.ToPacketJson(cs_buy_game_asset, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "/SHOP/BuyGameAsset.aspx", sendMsg, this.Response_BuyGameAsset, true);
	}
	
	/// <summary>
	/// Listed errors show a popup and are reported, except ERR_NOT_ENOUGH_CASH, which is not
	/// reported. Error codes not listed are ignored silently.
	/// </summary>
	private IEnumerator Response_BuyGameAsset(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			GARVEDEX.SC_BuyGameAsset spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_BuyGameAsset>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			if (spacket == null)
			{
				yield break;
			}
			
			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();					
				yield break;
			}
			
			if(spacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				switch (spacket.error_info.error_code)
				{
				case eErrorCode.ERR_DB_EXCEPTION:
				case eErrorCode.ERR_DB_CONN_FAILED:
				case eErrorCode.ERR_UNKNOWN:
				case eErrorCode.ERR_NOT_EXISTS_USER_DATA:
				case eErrorCode.ERR_NOT_ENOUGH_CASH:
				case eErrorCode.ERR_INCORRECT_ASSET_TYPE:
				case eErrorCode.ERR_GOLD_AMOUNT_HAS_EXCEEDED:
				case eErrorCode.ERR_PLAY_TOKEN_COUNT_OVERFLOW:
					PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
					
					if (spacket.error_info.error_code != eErrorCode.ERR_NOT_ENOUGH_CASH)
					{
						PacketManager.Instance.SendErrorReport(spacket.error_info);
					}
					
					break;
				}
			}
			else
			{
				// Values from before the update are kept so the log can record deltas; for
				// example, gold going from 1000 to 1500 logs GetGold as 500.
				int preGold = CommonDataCenter.GetGOLD();
				short preCash = CommonDataCenter.GetCASH();
				short preTee = CommonDataCenter.GetTEEPEG();
				
				int trophy = spacket.GetAsset(eItemType.TROPHY);
				CommonDataCenter.SetCASH((short)trophy);
				
				int gold = spacket.GetAsset(eItemType.GOLD);
				CommonDataCenter.SetGOLD(gold);
				
				int teepeg = spacket.GetAsset(eItemType.PLAYGOLFBALL);
				CommonDataCenter.SetTEEPEG((short)teepeg);
				
				int star = spacket.GetAsset(eItemType.STAR_POINT);
				CommonDataCenter.m_GlobalStageModeData.aquired_star = star;

				BelmeLia.LOG_CASH_CASHEXCHANGE logbody = new BelmeLia.LOG_CASH_CASHEXCHANGE();
				logbody.Level = CommonDataCenter.m_userInfo.GetLevel();
				logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
				logbody.MyGold = CommonDataCenter.GetGOLD();
				logbody.MyCash = CommonDataCenter.GetCASH();
				logbody.MyTee = CommonDataCenter.GetTEEPEG();
				logbody.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
				// Computed as previous minus new, so it is positive when cash was spent.
				logbody.UseCash = preCash - CommonDataCenter.GetCASH();
				logbody.GetGold = CommonDataCenter.GetGOLD() - preGold;
				logbody.GetTee = CommonDataCenter.GetTEEPEG() - preTee;
				logbody.GetStoneLv1 = 0;

				logbody.TopClear 			= CommonDataCenter.m_slog_TopClear;
				logbody.RecentlyStage		= CommonDataCenter.m_slog_RecentlyStage;
				logbody.RStageResult		= CommonDataCenter.m_slog_RStageResult;
				logbody.TotalPlayCnt		= CommonDataCenter.m_slog_TotalPlayCnt;

				BelmeLiaManager.Instance.SendLog_CASH_CASHEXCHANGE(logbody);


				// Refreshes the top menu after the stored values change, then confirms success.
				CommonTopMenuGlobal.UpdateTopMenu();
				
				PopupManager.ViewPopup1(Localization.Get("POPUP1_194"), null, PopupColorType.Blue, false);
			}

		}
	}
	




	
	/// <summary>
	/// Only starts the reverse tweens; the panel is deactivated later in FinishTweenScale because
	/// isExit is set.
	/// </summary>
	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		this.isExit = true;
		base.gameObject.GetComponent<TweenScale>().PlayReverse();
		base.gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}

	/// <summary>
	/// Hides the panel only when a close is in progress, then clears the flag so the next tween end
	/// does not hide it.
	/// </summary>
	public void FinishTweenScale()
	{
		if (this.isExit)
		{
			base.gameObject.SetActive(false);
			this.isExit = false;
		}
	}
	
	/// <summary>
	/// Follows the same order as Activate: unhighlight, switch, rebuild, highlight.
	/// </summary>
	public void OnBtn_TeeFeg()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		this.Update_Tap(false);
		this.selected_tap = eGlobal_ItemType.PLAY_TOKEN;
		this.Update_List();
		this.Update_Tap(true);
	}
	
	
	public void OnBtn_Gem()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);


		// Guests are redirected to the gold tab when guest billing is disabled.
		if (!GameServerInfo.serverInfo.useGuestBilling && PacketManager.Instance.isGuest)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_GUEST_BILLING_DISABLED"), null, PopupColorType.Blue, 18);
			this.OnBtn_Gold();
		}
		else 
		{
			this.Update_Tap(false);
			this.selected_tap = eGlobal_ItemType.CASH;
			this.Update_List();
			this.Update_Tap(true);
		}
	}
	
	public void OnBtn_Gold()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		this.Update_Tap(false);
		this.selected_tap = eGlobal_ItemType.GOLD;
		this.Update_List();
		this.Update_Tap(true);
	}



	
	private bool isExit;

	
	/// <summary>
	/// Does nothing if the popup panel is not found.
	/// </summary>
	public static void BuyCashPopup()
	{
		UIPanel panel = PanelManager.GetPanel("CashShopPopup");
		if (panel != null)
		{
			Panel_CashShop cash_shop = panel.gameObject.GetComponent<Panel_CashShop>();
			cash_shop.Activate(eGlobal_ItemType.CASH);
		}
	}
	
	public static void BuyGoldPopup()
	{
		UIPanel panel = PanelManager.GetPanel("CashShopPopup");
		if (panel != null)
		{
			Panel_CashShop cash_shop = panel.gameObject.GetComponent<Panel_CashShop>();
			cash_shop.Activate(eGlobal_ItemType.GOLD);
		}
	}
	
	/// <summary>
	/// Uses activeSelf, so it reports the panel's own flag regardless of its parents' state.
	/// </summary>
	public static bool isActive()
	{
		UIPanel panel = PanelManager.GetPanel("CashShopPopup");
		if (panel != null)
		{
			return panel.gameObject.activeSelf;
		}
		return false;
	}
}
