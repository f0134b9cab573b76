/*
 * Runs an in-game buff item popup that lists exposed buff items, tracks one selection, buys or
 * uses it through server requests, and applies or removes the item's ability bonus. Awake stores a
 * static instance and builds the list. Each list entry reports clicks to Set_SelectedItem_Info,
 * which updates selected_idx, inven_item, the labels and the arrow. Purchase and use run local
 * checks, then post a JSON packet; the response coroutines update inventory, cash and entry
 * counts. Apply_Buff_Item and Reset_ItemUse share is_used and applied_idx, so only one buff is
 * active between resets.
 */
using System.Collections;
using System.Collections.Generic;
using Shared;
using LitJson;
using BelmeLia;
using UnityEngine;

public class InGame_Popup_Item : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy, so it refers to the most recently awakened
	/// popup.
	/// </summary>
	public static InGame_Popup_Item instance;

	public UILabel label_my_gold;
	public UILabel label_item_name;
	public UILabel label_item_desc;
	public UILabel label_item_price;

	public Transform Selected_Arrow;
	/// <summary>
	/// Cached in Init so the arrow keeps its placed y and z; only x is recomputed from the selected
	/// entry.
	/// </summary>
	private Vector3 arrow_pos;

	public UIGrid parent;

	public InGame_Popup_ItemList_Item list_item;

	public UILabel label_ItemName;

	/// <summary>
	/// Holds one entry per exposed buff item, keyed by the item's index.
	/// </summary>
	private Dictionary<int, InGame_Popup_ItemList_Item> item_list = new Dictionary<int, InGame_Popup_ItemList_Item>();
	/// <summary>
	/// Stays -1 until Init selects the first exposed item; purchase and use return early while it
	/// is negative.
	/// </summary>
	private int selected_idx = -1;
	/// <summary>
	/// Inventory entry for the selected item; it is null when the player owns none, and
	/// Check_Item_Condition treats that as no item.
	/// </summary>
	private InventoryItem<BuffItemInfo, ItemInstance> inven_item;
	/// <summary>
	/// Set by Apply_Buff_Item and cleared by Reset_ItemUse; while it is set, OnBtn_UseItem refuses
	/// a second use.
	/// </summary>
	private bool is_used = false;
	/// <summary>
	/// Index of the applied buff, kept so Remove_BuffItem can remove the same bonus after the
	/// selection changes.
	/// </summary>
	private int applied_idx = 0;
	private bool isExit = false;
	
	void Awake()
	{
		instance = this;
		this.Init();
	}
	
	private void OnDestroy()
	{
		instance = null;
	}

	void OnEnable()
	{
		this.isExit = false;

		this.gameObject.GetComponent<TweenScale> ().PlayForward ();
		this.gameObject.GetComponent<TweenAlpha> ().PlayForward ();
		this.gameObject.GetComponent<TweenScale> ().enabled = true;
		this.gameObject.GetComponent<TweenAlpha> ().enabled = true;
		
		this.gameObject.GetComponent<TweenScale> ().ResetToBeginning ();
		this.gameObject.GetComponent<TweenAlpha> ().ResetToBeginning ();
	}

	void OnDisable()
	{
		this.isExit = false;
	}

	/// <summary>
	/// Returns before positioning the grid and filling the cash label when the buff table is null.
	/// </summary>
	private void Init()
	{
		arrow_pos = Selected_Arrow.localPosition;

		Dictionary<int, BuffItemInfo> item_dic = Global_BuffItemTable.GetWholeBuffItemInfo ();
		if (item_dic == null)
		{
			return;
		}

		foreach (BuffItemInfo item_info in item_dic.Values)
		{
			if (!item_info.isExposed)
			{
				continue;
			}

			InGame_Popup_ItemList_Item item = Instantiate(this.list_item) as InGame_Popup_ItemList_Item;
			item.transform.parent = this.parent.transform;
			item.transform.localScale = Vector3.one;
			item.Set_Item (item_info, this);
			item_list.Add(item_info.index, item);

			// For the first exposed item, selected_idx is still -1, so Set_SelectedItem_Info fills
			// the labels and inven_item. For example, if that item's index is 3, the call moves
			// selected_idx from -1 to 3.
			if (this.selected_idx < 0) // Set FirstItem
			{
				Set_SelectedItem_Info(item_info);
				this.selected_idx = item_info.index;
			}
		}

		this.parent.Reposition ();

		// Select calls Set_SelectedItem_Info with the index that is already selected, which
		// returns at its equality check, so this call only turns on the entry's highlight.
		item_list [this.selected_idx].Select ();

		this.label_my_gold.text = CommonDataCenter.GetCASH ().ToString ();

		// The arrow x is recomputed here because the earlier placement in Set_SelectedItem_Info
		// came before Reposition moved the entries.
		if (this.selected_idx > 0)
		{
			this.arrow_pos.x = this.parent.transform.localPosition.x +  this.item_list [this.selected_idx].transform.localPosition.x;
			Selected_Arrow.localPosition = arrow_pos;
		}
	}

	/// <summary>
	/// Clicking the item that is already selected changes nothing. Otherwise it removes the
	/// previous entry's highlight, if that entry is in the list, then loads the inventory entry,
	/// texts and price for the new index.
	/// </summary>
	public void Set_SelectedItem_Info(BuffItemInfo info)
	{
		if (this.selected_idx == info.index)
		{
			return;
		}

		InGame_Popup_ItemList_Item _item;
		if (this.item_list.TryGetValue(this.selected_idx, out _item))
		{
			_item.OnBtn_Unselect();
		}

		this.selected_idx = info.index;
		this.inven_item = CommonDataCenter.m_Inventory.GetBuffItem (selected_idx);

		this.label_item_name.text = Localization.Get (info.name_key);
		this.label_item_desc.text = Localization.Get (info.desc_key);
		// OnBtn_Purchase later parses this text back as the cash that is needed.
		this.label_item_price.text = Global_BuyItemTable.GetInfoByItemIndex (this.selected_idx).buy_price.ToString();
		this.arrow_pos.x = this.parent.transform.localPosition.x + this.item_list [this.selected_idx].transform.localPosition.x;
		Selected_Arrow.localPosition = this.arrow_pos;
	}

	public void OnBtn_Purchase()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON, 0);

		if (this.selected_idx < 0)
		{
			return;
		}

		///////////////////////////////////////////////////////////
		// Confirm condition for buying item (count, needed item, purchase price)
		if (inven_item != null && inven_item.instance.remain_count > 999)
		{
			// A count of 1000 or more stops the purchase before any request; when the item is not
			// owned, the limit is not checked.
			PopupManager.ViewPopup1(Localization.Get("POPUP1_27"), null, PopupColorType.Blue, false);
			return;
		}
		
		// On a failed parse, TryParse sets needCash to 0, so the cash comparison below uses 0.
		int needCash = 0;
		if (int.TryParse(this.label_item_price.text, out needCash) == false)
		{
		}
		
		if (CommonDataCenter.GetCASH() < needCash)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_86"), null, PopupColorType.Blue, false);
			return;
		}
		///////////////////////////////////////////////////////////
		
		this.Send_Buy_BuffItem ();
	}

	/// <summary>
	/// Sends the selected index; Response_Buy_BuffItem receives the reply.
	/// </summary>
	private void Send_Buy_BuffItem()
	{
		GARVEDEX.CS_BuyBuffItem packet = new GARVEDEX.CS_BuyBuffItem();
		packet.itemIndex = this.selected_idx;
		
		string body = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/BuyBuffItem.aspx", body, Response_Buy_BuffItem, true, false);
	}

	/// <summary>
	/// A transport error or an unreadable reply ends the coroutine without feedback. On success,
	/// the inventory entry is created or has its instance replaced, cash and gold are taken from
	/// the server, and the purchase is logged.
	/// </summary>
	private IEnumerator Response_Buy_BuffItem(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			GARVEDEX.SC_BuyBuffItem spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_BuyBuffItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			
			if(spacket == null)
			{
				yield break;
			}
			
			if(spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			
			if(spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				BelmeLia.LOG_ITEM_ITEMBUY nm_log_item_buy = new BelmeLia.LOG_ITEM_ITEMBUY();
				
				int item_idx = spacket.buffItem.item_index;
				InventoryItem<BuffItemInfo, ItemInstance> item = CommonDataCenter.m_Inventory.GetBuffItem(item_idx);
				if(item == null)
				{
					BuffItemInfo itemInfo = Global_BuffItemTable.GetBuffItemInfo(item_idx);
					if(itemInfo == null)
					{
						yield break;
					}
					
					InventoryItem<BuffItemInfo, ItemInstance> newItem = new InventoryItem<BuffItemInfo, ItemInstance>(itemInfo, spacket.buffItem);
					CommonDataCenter.m_Inventory.AddBuffItem(newItem, false);
					// The new entry becomes inven_item, so the next use or purchase check sees the
					// owned count.
					inven_item = newItem;
				}
				
				else
				{
					item.instance = spacket.buffItem;
				}
				
				// Read before SetCASH, so UseCash is the amount spent: 500 before and 450 after
				// logs 50.
				int prev_cash = CommonDataCenter.GetCASH();
				
				CommonDataCenter.SetCASH(spacket.cash);
				CommonDataCenter.SetGOLD(spacket.gameMoney);
				
				this.label_my_gold.text = spacket.cash.ToString();
				
				if (this.item_list.ContainsKey(item_idx))
				{
					this.item_list[item_idx].Update_Count(spacket.buffItem.remain_count);
				}
				
				//////////////////////////////////////// Log
				// Common Data
				nm_log_item_buy.Level			= CommonDataCenter.m_userInfo.GetLevel();
				nm_log_item_buy.Grade			= CommonDataCenter.m_userInfo.GetGrade();
				nm_log_item_buy.TopClear		= CommonDataCenter.m_slog_TopClear;
				nm_log_item_buy.RecentlyStage	= CommonDataCenter.m_slog_RecentlyStage;
				nm_log_item_buy.RStageResult	= CommonDataCenter.m_slog_RStageResult;
				nm_log_item_buy.TotalPlayCnt	= CommonDataCenter.m_slog_TotalPlayCnt;
				
				// Common Data 2
				nm_log_item_buy.ShopType = (int)ePurchaseType.GAMEECONOMY;
				nm_log_item_buy.GetItemIDX = item_idx.ToString();
				nm_log_item_buy.UseGold = 0;
				nm_log_item_buy.UseCash = prev_cash - spacket.cash;
				nm_log_item_buy.MyGold = CommonDataCenter.GetGOLD();
				nm_log_item_buy.MyCash = CommonDataCenter.GetCASH();
				
				BelmeLiaManager.Instance.SendLog_ITEM_ITEMBUY(nm_log_item_buy);
				
				////////////////////////////////////////
			}
			
			else
			{
				// Any other error code goes to the error report instead of the inventory update.
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}

	public void OnBtn_UseItem()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON, 0);

		if (this.selected_idx < 0)
		{
			return ;
		}

		if (this.is_used)
		{
			// The popup's callback closes this item popup.
			PopupManager.ViewPopup1(Localization.Get("INGAME_ITEM_USE_ONE"), this.OnBtn_Close, PopupColorType.Blue, false);
			return ;
		}

		if (!this.Check_Item_Condition ())
		{
			return ;
		}

		this.Send_Use_BuffItem ();
	}

	/// <summary>
	/// With no owned item, or a remaining count below 1, this offers a purchase through a
	/// two-button popup that calls OnBtn_Purchase. Three buff types are refused while the ball lies
	/// on the green, and the putting guide buff needs the putter selected. Other types pass.
	/// </summary>
	private bool Check_Item_Condition()
	{
		if (this.inven_item == null || inven_item.instance.remain_count < 1)
		{
			PopupManager.ViewPopup2(Localization.Get("INGAME_ITEM_NO_ITEM"), this.OnBtn_Purchase, null, PopupColorType.Yellow);
			return false;
		}

		switch((eEnchantBonusType)inven_item.info.optionCD)
		{
		case eEnchantBonusType.GB_INC_DISTANCE_METER_BUFF:
			if (GameManager.shot_land_type == eShotLandType.GREEN)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_NOT_USE_ON_GREEN"), null, PopupColorType.Blue, false);
				return false;
			}
			break;
			
		case eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BUFF:
			if (GameManager.selected_club.model_type != eClubModelType.PUTTER)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_SHOULD_USE_ON_GREEN"), null, PopupColorType.Blue, false);
				return false;
			}
			break;
			
		case eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BUFF:
			if (GameManager.shot_land_type == eShotLandType.GREEN)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_NOT_USE_ON_GREEN"), null, PopupColorType.Blue, false);
				return false;
			}
			break;

		case eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BUFF:
			if (GameManager.shot_land_type == eShotLandType.GREEN)
			{
				PopupManager.ViewPopup1(Localization.Get("ERR_NOT_USE_ON_GREEN"), null, PopupColorType.Blue, false);
				return false;
			}
			break;
			
		default:
			break;
		}

		return true;
	}
	

	/// <summary>
	/// Sends the selected index; Response_Use_BuffItem receives the reply.
	/// </summary>
	private void Send_Use_BuffItem()
	{
		GARVEDEX.CS_UseBuffItem packet = new GARVEDEX.CS_UseBuffItem();
		packet.itemIndex = this.selected_idx;
		
		string body = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/UseBuffItem.aspx", body, Response_Use_BuffItem, true, false);
	}

	/// <summary>
	/// On success, this stores the server's instance and count, records the item in the shot data,
	/// broadcasts ON_ITEM_OR_SKILL_USED and hides the popup. Apply_Buff_Item is not called here.
	/// </summary>
	private IEnumerator Response_Use_BuffItem(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			GARVEDEX.SC_UseBuffItem spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_UseBuffItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			
			if(spacket == null)
			{
				yield break;
			}
			
			if(spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}
			
			if(spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				// The server's index replaces selected_idx directly, without
				// Set_SelectedItem_Info, so the labels and inven_item are left as they were.
				this.selected_idx = spacket.buffItem.item_index;
				InventoryItem<BuffItemInfo, ItemInstance> item = CommonDataCenter.m_Inventory.GetBuffItem(this.selected_idx);
				if(item == null)
				{
					yield break;
				}
				else
				{
					item.instance = spacket.buffItem;
				}

				if ( this.item_list.ContainsKey(this.selected_idx))
				{
					this.item_list[this.selected_idx].Update_Count(spacket.buffItem.remain_count);
				}

				GameManager.instance.ShotInfo.shot_init.used_buff_idx = this.selected_idx;
				GameManager.SendMessageStatic(InGameMessage.ON_ITEM_OR_SKILL_USED);

				this.Hide ();
			}
			
			else
			{
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}

	/// <summary>
	/// Index 0 is treated as no buff, the same value Remove_BuffItem writes to used_buff_idx. Each
	/// of the four known types adds a bonus of optionValue and spawns an effect under the popup's
	/// parent; the putting guide type also shows the guide. Any other type adds nothing but is
	/// still marked as used.
	/// </summary>
	public void Apply_Buff_Item(int item_idx)
	{
		if (item_idx == 0 || this.is_used)
		{
			return;
		}

		BuffItemInfo info = Global_BuffItemTable.GetBuffItemInfo (item_idx);
		if (info == null)
		{
			return;
		}

		GameObject effectObject = null;
		switch((eEnchantBonusType)info.optionCD)
		{
		case eEnchantBonusType.GB_INC_DISTANCE_METER_BUFF:
			CommonDataCenter.AddAbility(new AbilityHelper.AbilityBonus(eEnchantBonusType.GB_INC_DISTANCE_METER_BUFF, info.optionValue));
			effectObject = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_POWER, Vector3.zero, Vector3.zero, base.gameObject.transform.parent.gameObject, false);
			break;
			
		case eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BUFF:
			CommonDataCenter.AddAbility(new AbilityHelper.AbilityBonus(eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BUFF, info.optionValue));
			effectObject = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_MENTAL, Vector3.zero, Vector3.zero, base.gameObject.transform.parent.gameObject, false);
			GameManager.SendMessageStatic(InGameMessage.SHOW_PUTTING_GUIDE);
			break;
			
		case eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BUFF:
			CommonDataCenter.AddAbility(new AbilityHelper.AbilityBonus(eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BUFF, info.optionValue));
			effectObject = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_IMPACT, Vector3.zero, Vector3.zero, base.gameObject.transform.parent.gameObject, false);
			break;
			
		case eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BUFF:
			CommonDataCenter.AddAbility(new AbilityHelper.AbilityBonus(eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BUFF, info.optionValue));
			effectObject = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BUFF_ITEM_CONTROL, Vector3.zero, Vector3.zero, base.gameObject.transform.parent.gameObject, false);
			break;
		}

		if (effectObject != null)
		{
			effectObject.transform.localPosition = Vector3.zero;
			effectObject.transform.localScale = Vector3.one;

			// The name label is cloned onto the effect at the template's local position, with its
			// text copied from the selected item's name label.
			UILabel label = Instantiate(this.label_ItemName) as UILabel;

			label.transform.parent = effectObject.transform;
			label.transform.localPosition = this.label_ItemName.transform.localPosition;
			label.transform.localScale = Vector3.one;
			label.text = label_item_name.text;

			label.GetComponent<TweenAlpha>().PlayForward();
			label.gameObject.SetActive(true);
		}

		BallManager.instance.Set_BuffEffect_On ((eEnchantBonusType)info.optionCD);
		// Refreshed after AddAbility, so the gauge reflects the new bonus.
		InGameUIGlobal.instance.ShotGauge.UpdateShotGaugeValue ();

		SoundManager.PlayEffectSound(eEffectSound.APPLY_ITEM, 0);

		this.applied_idx = item_idx;
		this.is_used = true;
	}

	/// <summary>
	/// Undoes Apply_Buff_Item; uses the index recorded when the buff was applied, so the selection
	/// may change between applying and resetting.
	/// </summary>
	public void Reset_ItemUse()
	{
		if (!this.is_used)
		{
			return;
		}

		BallManager.instance.Set_BuffEffect_Off ();
		Remove_BuffItem ();

		this.is_used = false;
	}

	/// <summary>
	/// Removes a bonus built from the same type and value that Apply_Buff_Item added. If the table
	/// has no entry, it returns before clearing used_buff_idx, although Reset_ItemUse still clears
	/// is_used.
	/// </summary>
	private void Remove_BuffItem()
	{
		Shared.BuffItemInfo info = Global_BuffItemTable.GetBuffItemInfo (this.applied_idx);
		if (info == null)
		{
			return;
		}
		CommonDataCenter.RemoveAbility (new AbilityHelper.AbilityBonus((eEnchantBonusType)info.optionCD, info.optionValue));
		GameManager.instance.ShotInfo.shot_init.used_buff_idx = 0;
	}

	public void OnBtn_Close()
	{
		this.Hide ();
	}
	
	public void FinishTweenScale()
	{
		if (this.isExit)
		{
			this.gameObject.SetActive (false);
			this.isExit = false;
		}
	}

	/// <summary>
	/// If a putting guide bonus is active, the guide predictor is turned off before the closing
	/// tweens play backwards; FinishTweenScale then deactivates the object.
	/// </summary>
	private void Hide()
	{
		if(CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BUFF) > 0.0f)
		{
			GameManager.instance.PuttingBallPredictor.Deactivate();
			GameManager.instance.isPuttingGuide = false;
		}
		
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON, 0);

		this.isExit = true;

		this.gameObject.GetComponent<TweenScale> ().PlayReverse ();
		this.gameObject.GetComponent<TweenAlpha> ().PlayReverse ();
	}
}
