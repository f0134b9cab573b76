/*
 * Shows a popup of on-sale trophy items that can be bought for a friend. Start loads the item list
 * for the player's country and the build's store. It also gives each button a CDN image and a tint
 * effect that a coroutine turns on once the image has a texture. Show records the friend's id, and
 * each item button passes its position to OnBtn_Item, which opens a confirmation popup whose
 * confirm callback is CheckConditionAndBuyItem. Both close paths reset the friend id and the
 * selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shared;

public class Popup_TrophyFriend : PopupAnimation
{	
	public GameObject[] Btn_Items;
	public CommonTopMenuGlobal m_topmenu;
	
	/// <summary>
	/// Filled in Start from the sale table. Button i shows entry i, so the list must hold at least
	/// as many entries as Btn_Items has.
	/// </summary>
	List<ChargeInfo_GEM> trophy_Items = new List<ChargeInfo_GEM>();
	
	long friend_kakao_id;
	int selectedItemIdx = 0;
	System.Guid transactionId;

	void Start () 
	{
		InitializeOnSaleTrophyItems();
	}
		
    public void Show(long _friend_kakao_id)
    {
        show();
		
		friend_kakao_id = _friend_kakao_id;
    }

    // Update is called once per frame
    protected override void Update()
    {
		base.Update();
    }
	
	void InitializeOnSaleTrophyItems()
	{
		// The session's country code is mapped to the cash shop's code before the sale table is
		// read. Targets other than Android and iOS use the Google Play list.
		string country_code = NSUtils.GetCountryCodeByCashShop(NMSession.GetInstance().GetCountryCode());
        if (BuildInfo.BUILD_TARGET == BuildInfoTarget.android)
        {
            trophy_Items = ChargeInfoTable_GEM.GetOnSaleTrophyItem(country_code, eMarketCode.GOOGLE_PLAY);
        }
        else if (BuildInfo.BUILD_TARGET == BuildInfoTarget.ios)
        {
            trophy_Items = ChargeInfoTable_GEM.GetOnSaleTrophyItem(country_code, eMarketCode.IOS);
        }
        else
        {
            trophy_Items = ChargeInfoTable_GEM.GetOnSaleTrophyItem(country_code, eMarketCode.GOOGLE_PLAY);
        }

		for(int i = 0; i < Btn_Items.Length; i++) 
		{
			ChargeInfo_GEM trophyInfo = trophy_Items[i];
			GameObject itemImage = null;
			if (BuildInfo.BUILD_TARGET == BuildInfoTarget.ios)
			{
			    itemImage = CDNImageDrawer.instance.MakeChargeItemImageObject(trophyInfo.img, Btn_Items[i]);
			}
            else
            {
                itemImage = CDNImageDrawer.instance.MakeChargeItemImageObject(trophyInfo.img, Btn_Items[i]);
            }

			// The tint starts disabled so hover and press do not fade a button before its image
			// has loaded; CheckButtonColor turns it on later.
			UIButtonColor btnColor = Btn_Items[i].gameObject.AddComponent<UIButtonColor>();
			if(btnColor != null) {
				btnColor.tweenTarget = itemImage;
				btnColor.hover = new Color(1f,1f,1f,0.7f);
				btnColor.pressed = new Color(1f,1f,1f,0.7f);
				btnColor.duration = 0.1f;
				btnColor.enabled = false;
			}

			StartCoroutine(CheckButtonColor(Btn_Items[i].gameObject));
		}
	}

	static IEnumerator CheckButtonColor(GameObject obj) 
	{
		// Polls once per frame until the first child UITexture has a texture, then enables the
		// button's tint and stops. The loop also ends if the button object is destroyed.
		while(obj != null) 
		{
			UITexture[] tex = obj.GetComponentsInChildren<UITexture>(true);
			if(tex.Length > 0) 
			{
				if(tex[0].mainTexture != null) 
				{
					UIButtonColor ubc = obj.GetComponent<UIButtonColor>();
					if(ubc != null) {
						ubc.enabled = true;
						yield break;
					}
				}
			}
			yield return null;
		}
	}

	protected override void OnBtn_Close()
	{
		friend_kakao_id = -1;
		selectedItemIdx = 0;
		
		base.OnBtn_Close();
	}
	
	public void Close()
	{
		friend_kakao_id = -1;
		selectedItemIdx = 0;
		
		hide();
	}
	
	public void OnBtn_Item1()
	{
		OnBtn_Item(0);
	}
	
	public void OnBtn_Item2()
	{
		OnBtn_Item(1);
	}
	
	public void OnBtn_Item3()
	{
		OnBtn_Item(2);
	}

    public void OnBtn_Item4()
    {
        OnBtn_Item(3);
    }

	public void OnBtn_Item5()
	{
		OnBtn_Item(4);
	}
	
	public void OnBtn_Item6()
	{
		OnBtn_Item(5);
	}
	
	/// <summary>
	/// Item buttons 1 to 6 pass indexes 0 to 5, so OnBtn_Item4 picks trophy_Items[3]. The price is
	/// read from item_price at the store code's integer value, and the iOS build swaps in a
	/// different currency unit label.
	/// </summary>
	public void OnBtn_Item(int item_idx)
	{
		selectedItemIdx = item_idx;
		
		string confirmFormat = Localization.Get("POPUP2_09");
		ChargeInfo_GEM trophy = trophy_Items[selectedItemIdx];
		
		eMarketCode marketCode = eMarketCode.GOOGLE_PLAY;
		string price_unit = "원";
		if(BuildInfo.BUILD_TARGET == BuildInfoTarget.android) {
			marketCode = eMarketCode.GOOGLE_PLAY;
		} else if(BuildInfo.BUILD_TARGET == BuildInfoTarget.ios) {
			marketCode = eMarketCode.IOS;
            price_unit = "달러";
		}
		
		PopupManager.ViewPopup2(string.Format(confirmFormat, trophy.name, trophy.item_price[(int)marketCode], price_unit), CheckConditionAndBuyItem, null, PopupColorType.Blue);
	}
	
	public void OnBtn_BuyItem()
	{
		CheckConditionAndBuyItem();
	}
	
	public void OnBtn_BuyTrophy()
	{
	}
	
	private void CheckConditionAndBuyItem()
	{
	}
}
