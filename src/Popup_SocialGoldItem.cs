/*
 * Shop popup where the player spends trophies on golf balls or gold, picks trophy packs for the
 * current store, or opens a coupon tab. Start loads the trophy packs on sale for the device's
 * market before it builds the button images, because the CASH row reads that list. The category
 * buttons set selectedCategory. That value then decides which item row is visible, the description
 * text, the confirmation message and the purchase check. Confirmed ball and gold purchases go to
 * the server, and the reply refreshes every gold/trophy display and the shared asset counters. A
 * separate chain of event-check requests ends in a step that rebuilds the mail list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARVEDEX;
using LitJson;
using Shared;
using UnityEngine;


public class Popup_SocialGoldItem : PopupAnimation
{
	/// <summary>
	/// Values double as indexes into btn_ItemCategories and btn_SocialItems, so the inspector order
	/// of those arrays must follow BALL, GOLD, CASH, COUPON.
	/// </summary>
	public enum eSocialGoldItemCategory
	{
		BALL,
		GOLD,
		CASH,
		COUPON
	}

	[Serializable]
	public class SocialGoldItemButton
	{
		/// <summary>
		/// One GameObject per item slot in a category row; slot k is filled from entry k of that
		/// category's product list.
		/// </summary>
		public GameObject[] Btn_Items;
	}

	public UILabel label_Description;
	public CommonButton[] btn_Items;
	public Popup_SocialGoldItem.SocialGoldItemButton[] btn_SocialItems;
	public CommonButton[] btn_ItemCategories;
	public GameObject btn_ItemList;
	public CommonTopMenuGlobal topMenu;
	public GoldAndTrophy goldAndTrophy;
	public UIImageButton btn_Present;
	public UIButton btn_Coupon;
	public Popup_FirstBuy m_FirstBuy;
	/// <summary>
	/// Product ids for the gold and ball tables, indexed by slot (slot 0 is id 1). The same id is
	/// sent to the server when buying, so the shown item and the bought item always match.
	/// </summary>
	private int[] gold_Items = new int[]
	{
		1,
		2,
		3,
		4,
		5,
		6
	};
	private int[] ball_Items = new int[]
	{
		1,
		2,
		3,
		4,
		5,
		6
	};
	/// <summary>
	/// Filled in Start for the device's market and indexed by slot for the CASH row, so it needs at
	/// least as many entries as that row has buttons.
	/// </summary>
	private List<ChargeInfo_GEM> trophy_Items = new List<ChargeInfo_GEM>();
	/// <summary>
	/// Defaults to BALL, so the first category switch unselects button 0.
	/// </summary>
	private Popup_SocialGoldItem.eSocialGoldItemCategory selectedCategory;
	/// <summary>
	/// Slot of the last tapped item, read later by the confirm callback and the server reply; both
	/// assume it is still the confirmed slot.
	/// </summary>
	private int selectedItemIdx;
	private string prefixSSNSpriteNums = "ssn_0";
	private int gold;

	private Guid transactionId;

	private int trophy;

	/// <summary>
	/// chargeAmount and payAmount are set when a CASH pack is confirmed: the pack's trophy amount
	/// and its parsed store price.
	/// </summary>
	private int chargeAmount;

	private float payAmount;

	/// <summary>
	/// Setting Gold or Trophy also pushes the value into the goldAndTrophy display.
	/// </summary>
	public int Gold
	{
		get
		{
			return this.gold;
		}
		set
		{
			this.gold = value;
			this.SetGold();
		}
	}

	public int Trophy
	{
		get
		{
			return this.trophy;
		}
		set
		{
			this.trophy = value;
			this.SetTrophy();
		}
	}

	private void Start()
	{
		// The trophy list must be loaded before InitializeBtns, which reads it for the CASH row.
		this.InitializeOnSaleTrophyItems();
		this.InitializeBtns();
		if (this.btn_Present != null)
		{
			this.SetPresentBtnForReview();
		}
		if (GameServerInfo.CurrentUpdateState == eClientUpdateState.INREVIEW)
		{
			this.btn_Coupon.gameObject.SetActive(false);
		}
		this.CheckFirstBuy();
	}

	protected override void Update()
	{
		base.Update();
	}

	private void CheckFirstBuy()
	{
		// Stores the day of the month (1-31) of the last showing. For example, a showing on the
		// 5th stores 5, and a later Start whose day is also 5 skips the popup. The flag is set in
		// both branches, so while it stays true, later Starts skip the check.
		if (!CommonDataCenter.m_alreadyDidFirstChargeCash)
		{
			DateTime now = DateTime.Now;
			int day = now.Date.Day;
			int lastShownDay = DataManager.GetData_Int("Already_First_Cash", 0);
			if (day != lastShownDay)
			{
				this.m_FirstBuy.Show();
				CommonDataCenter.m_alreadyDidFirstChargeCash = true;
				DataManager.PutData_Int("Already_First_Cash", day);
				DataManager.Save();
			}
			else
			{
				CommonDataCenter.m_alreadyDidFirstChargeCash = true;
			}
		}
	}

	private void OnDestroy()
	{
	}

	private void SetPresentBtnForReview()
	{
		if (GameServerInfo.CurrentUpdateState == eClientUpdateState.INREVIEW)
		{
			this.btn_Present.gameObject.SetActive(false);
		}
	}

	private void InitializeBtns()
	{
		for (int i = 0; i < this.btn_ItemCategories.Length; i++)
		{
			// Each category button calls OnBtn_Category back with its own index.
			this.btn_ItemCategories[i].Initialize(i, base.gameObject, "OnBtn_Category");
		}
		for (int j = 0; j < this.btn_SocialItems.Length; j++)
		{
			// Row j is filled for category j; rows from index 3 on get no images.
			switch (j)
			{
				case 0:
				{
					for (int k = 0; k < this.btn_SocialItems[j].Btn_Items.Length; k++)
					{
						ChargeInfo_Teepeg golfballInfo = ChargeInfoTable_BaseObject.GetGolfballInfo(this.ball_Items[k]);
						this.InitButtonImage(golfballInfo.img, this.btn_SocialItems[j].Btn_Items[k]);
					}
					break;
				}
				case 1:
				{
					for (int l = 0; l < this.btn_SocialItems[j].Btn_Items.Length; l++)
					{
						ChargeInfo_Gold goldInfo = ChargeInfoTable_BaseObject.GetGoldInfo(this.gold_Items[l]);
						this.InitButtonImage(goldInfo.img, this.btn_SocialItems[j].Btn_Items[l]);
					}
					break;
				}
				case 2:
				{
					for (int m = 0; m < this.btn_SocialItems[j].Btn_Items.Length; m++)
					{
						// Indexes trophy_Items by slot, the same order that OnBtn_Item and
						// CheckConditionAndBuyItem use.
						ChargeInfo_GEM trophyInfo = this.trophy_Items[m];
						if (BuildInfo.BUILD_TARGET == BuildInfoTarget.ios)
						{
							this.InitButtonImage(trophyInfo.img, this.btn_SocialItems[j].Btn_Items[m]);
						}
						else
						{
							this.InitButtonImage(trophyInfo.img, this.btn_SocialItems[j].Btn_Items[m]);
						}
					}
					break;
				}
			}
		}
	}

	private void InitializeOnSaleTrophyItems()
	{
		// The session country is mapped to a shop country code. Android and webplayer share the
		// Google Play list and iOS uses the iOS list; any other target keeps the empty list.
		string countryCodeByCashShop = NSUtils.GetCountryCodeByCashShop(NMSession.GetInstance().GetCountryCode());
		if (BuildInfo.BUILD_TARGET == BuildInfoTarget.android || BuildInfo.BUILD_TARGET == BuildInfoTarget.webplayer)
		{
			this.trophy_Items = ChargeInfoTable_GEM.GetOnSaleTrophyItem(countryCodeByCashShop, eMarketCode.GOOGLE_PLAY);
		}
		else if (BuildInfo.BUILD_TARGET == BuildInfoTarget.ios)
		{
			this.trophy_Items = ChargeInfoTable_GEM.GetOnSaleTrophyItem(countryCodeByCashShop, eMarketCode.IOS);
		}
	}

	public void SetGold()
	{
		this.goldAndTrophy.Gold = this.gold;
	}

	public void SetTrophy()
	{
		this.goldAndTrophy.Trophy = this.trophy;
	}

	/// <summary>
	/// Lets callers open a tab without the click sound.
	/// </summary>
	public void SetSelectedCategory(Popup_SocialGoldItem.eSocialGoldItemCategory category)
	{
		this.selectedCategory = category;
		this.OnBtn_Category((int)this.selectedCategory, false);
	}

	protected override void OnBtn_Close()
	{
		// Clears every category highlight before the base close runs.
		for (int i = 0; i < this.btn_ItemCategories.Length; i++)
		{
			this.btn_ItemCategories[i].SetUnSelected();
		}
		base.OnBtn_Close();
	}

	public void OnButton_Close()
	{
		this.OnBtn_Close();
	}

	public void OnBtn_Category(int category)
	{
		this.OnBtn_Category(category, true);
	}

	/// <summary>
	/// Order matters: the old button is unselected using the previous selectedCategory before that
	/// value is replaced. The int is cast straight to the enum, so it must lie in 0..3 to index
	/// btn_ItemCategories.
	/// </summary>
	private void OnBtn_Category(int category, bool need_sound = true)
	{
		if (need_sound)
		{
			SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		}
		this.btn_ItemCategories[(int)this.selectedCategory].SetUnSelected();
		this.selectedCategory = (eSocialGoldItemCategory)category;
		this.btn_ItemCategories[(int)this.selectedCategory].SetSelected();
		this.SetItemImagesForSelectedCategory();
		this.SetDescriptionForSelectedCategory();
	}

	public void OnButton_Help()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		string helpText1 = Localization.Get("POPUP1_191");
		string helpText2 = Localization.Get("POPUP1_192");
		helpText2 = Localization.Get("POPUP1_192");
		string helpText3 = Localization.Get("POPUP1_193");
	}

	public void OnButton_Item1()
	{
		this.OnBtn_Item(0);
	}

	public void OnButton_Item2()
	{
		this.OnBtn_Item(1);
	}

	public void OnButton_Item3()
	{
		this.OnBtn_Item(2);
	}

	public void OnButton_Item4()
	{
		this.OnBtn_Item(3);
	}

	public void OnButton_Item5()
	{
		this.OnBtn_Item(4);
	}

	public void OnButton_Item6()
	{
		this.OnBtn_Item(5);
	}

	/// <summary>
	/// Only prepares a confirmation popup; the purchase starts when the player confirms and
	/// CheckConditionAndBuyItem runs. For BALL and GOLD the shown price is deduct_trophy with a
	/// localized unit. COUPON has no case, so only the index is stored.
	/// </summary>
	public void OnBtn_Item(int item_idx)
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		this.selectedItemIdx = item_idx;
		string confirmFormat = Localization.Get("POPUP2_10");
		switch (this.selectedCategory)
		{
			case eSocialGoldItemCategory.BALL:
			{
				ChargeInfo_Teepeg golfballInfo = ChargeInfoTable_BaseObject.GetGolfballInfo(this.ball_Items[this.selectedItemIdx]);
				string msg = string.Format(confirmFormat, golfballInfo.name, golfballInfo.deduct_trophy, Localization.Get("POPUP2_07"));
				PopupManager.ViewPopup2(msg, new Action(this.CheckConditionAndBuyItem), null, PopupColorType.Blue);
				break;
			}
			case eSocialGoldItemCategory.GOLD:
			{
				ChargeInfo_Gold goldInfo = ChargeInfoTable_BaseObject.GetGoldInfo(this.gold_Items[this.selectedItemIdx]);
				string msg = string.Format(confirmFormat, goldInfo.name, goldInfo.deduct_trophy, Localization.Get("POPUP2_07"));
				PopupManager.ViewPopup2(msg, new Action(this.CheckConditionAndBuyItem), null, PopupColorType.Blue);
				break;
			}
			case eSocialGoldItemCategory.CASH:
			{
				// Guests are stopped here unless the server allows guest billing.
				if (!GameServerInfo.serverInfo.useGuestBilling && PacketManager.Instance.isGuest)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1Ex_00"), null, PopupColorType.Blue, 18);
					return;
				}
				ChargeInfo_GEM trophyInfo = this.trophy_Items[this.selectedItemIdx];
				// Defaults to IOS. item_price is indexed by the market code's int value, and the
				// price-unit label changes only on iOS.
				eMarketCode marketCode = eMarketCode.IOS;
				string priceUnit = "원";
				if (BuildInfo.BUILD_TARGET == BuildInfoTarget.android || BuildInfo.BUILD_TARGET == BuildInfoTarget.webplayer)
				{
					marketCode = eMarketCode.GOOGLE_PLAY;
				}
				else if (BuildInfo.BUILD_TARGET == BuildInfoTarget.ios)
				{
					marketCode = eMarketCode.IOS;
					priceUnit = "달러";
				}
				string msg = string.Format(confirmFormat, trophyInfo.name, trophyInfo.item_price[(int)marketCode], priceUnit);
				this.chargeAmount = trophyInfo.charge_amount;
				// Invariant culture reads '.' as the decimal point whatever the device locale, so
				// "1.99" parses to 1.99.
				this.payAmount = float.Parse(trophyInfo.item_price[(int)marketCode], System.Globalization.CultureInfo.InvariantCulture);
				PopupManager.ViewPopup2(msg, new Action(this.CheckConditionAndBuyItem), null, PopupColorType.Blue);
				break;
			}
		}
	}

	/// <summary>
	/// Hands off to the top menu's present handler and hides this popup; nothing happens when
	/// topMenu is not set.
	/// </summary>
	public void OnButton_Present()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		if (this.topMenu != null)
		{
			this.topMenu.OnButton_Present();
			this.hide();
		}
	}

	public void OnButton_BuyItem()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		this.CheckConditionAndBuyItem();
	}

	/// <summary>
	/// Creates the item image under parent and makes it the button's tween target with a 0.7-alpha
	/// press tint, then leaves the button disabled. CheckButtonColor later waits for the texture
	/// before enabling the color component.
	/// </summary>
	public void InitButtonImage(string imgName, GameObject parent)
	{
		GameObject itemImage = CDNImageDrawer.instance.MakeChargeItemImageObject(imgName, parent);
		UIButton button = parent.gameObject.GetComponent<UIButton>();
		if (button != null)
		{
			button.tweenTarget = itemImage;
			button.hover = new Color(1f, 1f, 1f, 1f);
			button.pressed = new Color(1f, 1f, 1f, 0.7f);
			button.duration = 0.1f;
			button.enabled = false;
		}
		base.StartCoroutine(Popup_SocialGoldItem.CheckButtonColor(parent));
	}

	/// <summary>
	/// COUPON hides the whole item list; otherwise a row is active only when its index equals the
	/// category value.
	/// </summary>
	private void SetItemImagesForSelectedCategory()
	{
		if (this.selectedCategory == eSocialGoldItemCategory.COUPON)
		{
			this.btn_ItemList.SetActive(false);
		}
		else
		{
			this.btn_ItemList.SetActive(true);
			for (int i = 0; i < this.btn_SocialItems.Length; i++)
			{
				for (int j = 0; j < this.btn_SocialItems[i].Btn_Items.Length; j++)
				{
					this.btn_SocialItems[i].Btn_Items[j].SetActive(i == (int)this.selectedCategory);
				}
			}
		}
	}

	/// <summary>
	/// Polls once per frame until the first child UITexture (inactive ones included) has a texture
	/// and a UIButtonColor exists, then enables it and stops. It also ends once obj is destroyed,
	/// because Unity's null check then reports true.
	/// </summary>
	private static IEnumerator CheckButtonColor(GameObject obj)
	{
		while (obj != null)
		{
			UITexture[] tex = obj.GetComponentsInChildren<UITexture>(true);
			if (tex.Length > 0 && tex[0].mainTexture != null)
			{
				UIButtonColor ubc = obj.GetComponent<UIButtonColor>();
				if (ubc != null)
				{
					ubc.enabled = true;
					yield break;
				}
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// COUPON falls through to the empty string.
	/// </summary>
	private string GetSelectedCategoryName()
	{
		string result = string.Empty;
		switch (this.selectedCategory)
		{
			case eSocialGoldItemCategory.BALL:
				result = "ball";
				break;
			case eSocialGoldItemCategory.GOLD:
				result = "gold";
				break;
			case eSocialGoldItemCategory.CASH:
				result = "trophy";
				break;
		}
		return result;
	}

	private void SetDescriptionForSelectedCategory()
	{
		string description = string.Empty;
		switch (this.selectedCategory)
		{
			case eSocialGoldItemCategory.BALL:
				description = "게임을 하기 위해 필요한 골프공을 구매합니다.";
				break;
			case eSocialGoldItemCategory.GOLD:
				description = "골드로 아이템, 의상 및 장비를 구매 할 수 있습니다.";
				break;
			case eSocialGoldItemCategory.CASH:
				description = "트로피로 골드 교환과 골프공 구매, 의상 및 장비 즉시구매를 할 수 있습니다.";
				break;
			case eSocialGoldItemCategory.COUPON:
				description = "쿠폰번호를 입력해 주세요.";
				break;
		}
		this.label_Description.text = description;
	}

	/// <summary>
	/// Checks the category cap first and the trophy balance second; any failing check shows a popup
	/// and stops. Example: a ball pack adding 10 with 95 owned and a cap of 100 gives 105 &gt; 100,
	/// so the limit message appears. maxCount starts at 9999, but each category overwrites it.
	/// </summary>
	private void CheckConditionAndBuyItem()
	{
		int needTrophy = 0;
		int maxCount = 9999;
		int countAfterBuy = 0;
		string format = Localization.Get("POPUP1_33");
		switch (this.selectedCategory)
		{
			case eSocialGoldItemCategory.BALL:
			{
				ChargeInfo_Teepeg golfballInfo = ChargeInfoTable_BaseObject.GetGolfballInfo(this.ball_Items[this.selectedItemIdx]);
				needTrophy = golfballInfo.deduct_trophy;
				maxCount = Time_Handler.Instance.get_Teepeg_Max_Count();
				countAfterBuy = golfballInfo.charge_amount + CommonDataCenter.GetTEEPEG();
				if (countAfterBuy > maxCount)
				{
					PopupManager.ViewPopup1(string.Format(format, Localization.Get("POPUP1_34"), maxCount), null, PopupColorType.Blue, false);
					return;
				}
				break;
			}
			case eSocialGoldItemCategory.GOLD:
			{
				ChargeInfo_Gold goldInfo = ChargeInfoTable_BaseObject.GetGoldInfo(this.gold_Items[this.selectedItemIdx]);
				needTrophy = goldInfo.deduct_trophy;
				// The game setting falls back to 99999999; the message prints the cap with
				// thousands separators, e.g. 99,999,999.
				maxCount = CommonDataCenter.m_Main.game_settings.GetOptValue_Int("assets_gold_max_count", 99999999);
				countAfterBuy = goldInfo.charge_amount + this.gold;
				if (countAfterBuy > maxCount)
				{
					format = Localization.Get("POPUP1_35");
					PopupManager.ViewPopup1(string.Format(format, maxCount.ToString("#,##0")), null, PopupColorType.Blue, false);
					return;
				}
				break;
			}
			case eSocialGoldItemCategory.CASH:
			{
				ChargeInfo_GEM trophyInfo = this.trophy_Items[this.selectedItemIdx];
				// Trophy packs cost no trophies, so the balance check below never blocks them.
				needTrophy = 0;
				maxCount = CommonDataCenter.m_Main.game_settings.GetOptValue_Int("assets_trophy_max_count", 9999);
				countAfterBuy = trophyInfo.charge_amount + CommonDataCenter.GetCASH();
				if (countAfterBuy > maxCount)
				{
					PopupManager.ViewPopup1(string.Format(format, Localization.Get("POPUP1_36"), maxCount), null, PopupColorType.Blue, false);
					return;
				}
				break;
			}
		}
		// When trophies are short, the player is offered a switch to the CASH tab through
		// OnCallback_BuyTrophy.
		if (needTrophy > CommonDataCenter.GetCASH())
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP2_08"), new Action(this.OnCallback_BuyTrophy), null, PopupColorType.Blue);
			return;
		}
		// Only ball and gold purchases reach the server request here.
		if (this.selectedCategory == eSocialGoldItemCategory.CASH)
		{
			ChargeInfo_GEM trophyInfo = this.trophy_Items[this.selectedItemIdx];
		}
		else
		{
			this.SendPKS_CS_BUY_BASE_OBJECT();
		}
	}

	/// <summary>
	/// The asset type is BALL for balls and BUFF otherwise. The product id comes from the same
	/// array used to show the slot, so the server gets the id of the item the player saw.
	/// </summary>
	private void SendPKS_CS_BUY_BASE_OBJECT()
	{
		CS_BuyGameAsset packet = new CS_BuyGameAsset();
		packet.assetType = ((this.selectedCategory != eSocialGoldItemCategory.BALL) ? eGlobal_ItemType.BUFF : eGlobal_ItemType.BALL);
		int assetProductID = 0;
		if (this.selectedCategory == eSocialGoldItemCategory.BALL)
		{
			assetProductID = this.ball_Items[this.selectedItemIdx];
		}
		else if (this.selectedCategory == eSocialGoldItemCategory.GOLD)
		{
			assetProductID = this.gold_Items[this.selectedItemIdx];
		}
		packet.assetProductID = assetProductID;
		string sendJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SHOP/BuyGameAsset.aspx", sendJson, new PacketManager.ResponseFunc(this.BuyBaseObjectResponseFunc), true, false);
	}

	private IEnumerator BuyBaseObjectResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			SC_BuyGameAsset packet = JsonMapper.ToPacketObject<SC_BuyGameAsset>(www.text,  PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
				}
				else
				{
					PacketManager.Instance.SendErrorReport(packet.error_info);
				}
			}
			else
			{
				// Takes the server's totals for this popup's display, the shared counters and the
				// top menu, rather than adding amounts locally.
				this.Gold = packet.GetAsset(eItemType.GOLD);
				this.Trophy = packet.GetAsset(eItemType.TROPHY);
				CommonDataCenter.SetGOLD(packet.GetAsset(eItemType.GOLD));
				// Trophy and ball counts are stored as short.
				CommonDataCenter.SetCASH((short)packet.GetAsset(eItemType.TROPHY));
				CommonDataCenter.SetTEEPEG((short)packet.GetAsset(eItemType.PLAYGOLFBALL));
				CommonTopMenuGlobal.UpdateTopMenu();
				string format = Localization.Get("POPUP1_37");
				// The result message uses the same name and deduct_trophy values as the
				// confirmation.
				switch (this.selectedCategory)
				{
					case eSocialGoldItemCategory.BALL:
					{
						ChargeInfo_Teepeg ball_info = ChargeInfoTable_BaseObject.GetGolfballInfo(this.ball_Items[this.selectedItemIdx]);
						string popup_contents = string.Format(format, ball_info.name, ball_info.deduct_trophy);
						PopupManager.ViewPopup1(popup_contents, null, PopupColorType.Blue, false);
						break;
					}
					case eSocialGoldItemCategory.GOLD:
					{
						ChargeInfo_Gold gold_info = ChargeInfoTable_BaseObject.GetGoldInfo(this.gold_Items[this.selectedItemIdx]);
						string popup_contents = string.Format(format, gold_info.name, gold_info.deduct_trophy);
						PopupManager.ViewPopup1(popup_contents, null, PopupColorType.Blue, false);
						break;
					}
				}
				if (this.goldAndTrophy != null)
				{
					this.goldAndTrophy.Gold = packet.GetAsset(eItemType.GOLD);
					this.goldAndTrophy.Trophy = packet.GetAsset(eItemType.TROPHY);
				}
				// Every GoldAndTrophy in the scene, including the one above, gets the new totals.
				GoldAndTrophy[] goldAndTrophies = UnityEngine.Object.FindObjectsOfType(typeof(GoldAndTrophy)) as GoldAndTrophy[];
				for (int i = 0; i < goldAndTrophies.Length; i++)
				{
					goldAndTrophies[i].Gold = packet.GetAsset(eItemType.GOLD);
					goldAndTrophies[i].Trophy = packet.GetAsset(eItemType.TROPHY);
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Starts a chain: the charge-event check, then the normal-event check, then the mail-list
	/// step. Each request is sent only after the previous reply succeeds, and both event requests
	/// use the Google Play market code.
	/// </summary>
	private void SendCS_EventCheckCharge()
	{
		CS_EventCheckReward packet = new CS_EventCheckReward();
		packet.eventGroupType = eEventGroupType.EVENT_GROUP_CHARGE;
		packet.marketCode = eMarketCode.GOOGLE_PLAY;
		string sendJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "EVENT/EventCheckReward.aspx", sendJson, new PacketManager.ResponseFunc(this.EventChargeResponseFunc), false, false);
	}

	private IEnumerator EventChargeResponseFunc(WWW www)
	{
		yield return www;
		// Moves on to the normal-event check only when the reply succeeds.
		if (www.error == null)
		{
			SC_EventCheckReward eventCheckReward = JsonMapper.ToPacketObject<SC_EventCheckReward>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if (eventCheckReward.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
			}
			else if (eventCheckReward.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				PacketManager.Instance.SendErrorReport(eventCheckReward.error_info);
			}
			else
			{
				this.SendCS_EventCheck();
			}
		}
		yield break;
	}

	private void SendCS_EventCheck()
	{
		CS_EventCheckReward packet = new CS_EventCheckReward();
		packet.eventGroupType = eEventGroupType.EVENT_GROUP_NORMAL;
		packet.marketCode = eMarketCode.GOOGLE_PLAY;
		string sendJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "EVENT/EventCheckReward.aspx", sendJson, new PacketManager.ResponseFunc(this.EventResponseFunc), false, false);
	}

	private IEnumerator EventResponseFunc(WWW www)
	{
		yield return www;
		// On success, hands off to SendPKS_CS_GET_MAIL_LIST.
		if (www.error == null)
		{
			SC_EventCheckReward eventCheckReward = JsonMapper.ToPacketObject<SC_EventCheckReward>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if (eventCheckReward.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
			}
			else if (eventCheckReward.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				PacketManager.Instance.SendErrorReport(eventCheckReward.error_info);
			}
			else
			{
				this.SendPKS_CS_GET_MAIL_LIST();
			}
		}
		yield break;
	}

	private void SendPKS_CS_GET_MAIL_LIST()
	{
	}

	/// <summary>
	/// Rebuilds m_MessageList with CASPER_EVENT mails first and the rest after, each group in
	/// server order. For example, [A normal, B event, C normal] becomes [B, A, C]. When m_MailList
	/// is null, the existing list is kept.
	/// </summary>
	private IEnumerator GetMailsResponseFunc(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			SC_MailGetList packet = JsonMapper.ToPacketObject<SC_MailGetList>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
			if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
				}
				else
				{
					PacketManager.Instance.SendErrorReport(packet.error_info);
				}
			}
			else if (packet.m_MailList != null)
			{
				CommonDataCenter.m_MessageList.Clear();
				for (int i = 0; i < packet.m_MailList.Count; i++)
				{
					MailInfo mi = packet.m_MailList[i];
					if (mi.mailType == (short)eGlobal_MailType.CASPER_EVENT)
					{
						CommonDataCenter.m_MessageList.Add(mi);
						// Removing the event mail shifts later entries down, so i is decremented
						// to avoid skipping the next one. Afterwards packet.m_MailList holds only
						// non-event mails.
						packet.m_MailList.RemoveAt(i);
						i--;
					}
				}
				for (int j = 0; j < packet.m_MailList.Count; j++)
				{
					MailInfo mi = packet.m_MailList[j];
					if (mi.mailType != (short)eGlobal_MailType.CASPER_EVENT)
					{
						CommonDataCenter.m_MessageList.Add(mi);
					}
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Confirm callback of the not-enough-trophies popup; it switches to the CASH tab without a
	/// click sound.
	/// </summary>
	public void OnCallback_BuyTrophy()
	{
		this.OnBtn_Category((int)eSocialGoldItemCategory.CASH, false);
	}
}
