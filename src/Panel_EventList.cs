/*
 * Shows the event list panel: a scrollable strip of banners built from the shared global banner
 * list, plus a detail area for the selected event with its main image, localized description,
 * countdown and action button. InitMain, run from Start, sorts the shared list, makes enough
 * banner instances, fills them and selects the first event, and banners call SelectEvent to
 * switch. The selected event is the state that OnLocalize, Update, SetButton and OnBtn_Excute all
 * read. Opening and closing play the same scale and alpha tweens forward and in reverse, and
 * isExit marks a close so that FinishTweenScale deactivates the panel only then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_EventList : MonoBehaviour
{
	public UIButton		Button_Excute;
	public UILabel		Text_Excute;
	
	public GameObject	Obj_RemainTime;
	public UILabel		Text_RemainTime;	
		
	public GameObject	Obj_EventImg;
	/// <summary>
	/// Main image object created by CDNImageDrawer under Obj_EventImg; it is kept so that it can be
	/// destroyed when another event is selected.
	/// </summary>
	GameObject			Img_EventImg;
	public UIScrollView		ScrollView_Desc;
	public UILabel		Text_EventDesc;
	
	public UIGrid		Grid_Banner;
	public UIScrollView	ScrollView_Banner;
	public EventList_Banner	Banner;
	
	/// <summary>
	/// Pool of banner instances that only grows, so it can hold more entries than ShowEvent; the
	/// extra banners are hidden.
	/// </summary>
	List<EventList_Banner>	Banners = new List<EventList_Banner>();
	/// <summary>
	/// After UpdateEventList this refers to the same list object as
	/// CommonDataCenter.m_GlobalBannerInfoList, not to a copy.
	/// </summary>
	List<Shared.EventBannerInfo>	ShowEvent = new List<Shared.EventBannerInfo>();
	Shared.EventBannerInfo	selectedEvent;
	
	public UILabel		Text_NoEvent;
	public UILabel		Text_NoEventBanner;
	
	/// <summary>
	/// True from a close click until the reverse tween has finished.
	/// </summary>
	bool	isExit;

    void OnEnable()
    {
        this.isExit = false;
        // Restarts both tweens from their start, so every opening plays the full appear animation,
        // even after a reverse close.
        this.gameObject.GetComponent<TweenScale>().PlayForward();
        this.gameObject.GetComponent<TweenAlpha>().PlayForward();
        this.gameObject.GetComponent<TweenScale>().enabled = true;
        this.gameObject.GetComponent<TweenAlpha>().enabled = true;
        this.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		
		OnLocalize();
	}
	
	void OnDisable()
	{
		this.isExit = false;
	}

    // Use this for initialization
    void Start()
    {
		InitMain();
    }
	
	void OnLocalize()
	{
		// There is nothing to relocalize until an event is selected, because the description key
		// and the button labels depend on it.
		if(selectedEvent == null)
			return;
		
		SetEventDesc(selectedEvent.m_CDNUri);
		SetButton();
		
		Text_NoEvent.text = Localization.Get("EVENT_NO_EVENT_DESC");
		Text_NoEventBanner.text = Localization.Get("EVENT_NO_EVENT_DESC");
	}

    // Update is called once per frame
    void Update()
    {
		UpdateRemainTime();
    }
	
	public void InitMain()
	{
		// Order matters: MakeBanner sizes the pool to the shared list that ShowEvent now refers
		// to, so SetBanners can index Banners at every ShowEvent position.
		UpdateEventList();
		
		MakeBanner();
		SetBanners();
		
		if(ShowEvent.Count > 0)
		{
			SelectEvent(ShowEvent[0]);
			
			Text_NoEvent.enabled = false;
			Text_NoEventBanner.enabled = false;
		}
		else
		{
			SetEmptyEvent();
		}
	}
	
	/// <summary>
	/// Empty state: shows both no-event labels and hides the description text, the countdown and
	/// the action button.
	/// </summary>
	void SetEmptyEvent()
	{
		Text_NoEvent.enabled = true;
		Text_NoEventBanner.enabled = true;
		
		Text_EventDesc.text = string.Empty;
		
		Obj_RemainTime.SetActive(false);
		Button_Excute.gameObject.SetActive(false);
	}
	
	void UpdateEventList()
	{
		// Sorting works in place on the shared list, so every reader of m_GlobalBannerInfoList
		// sees it in display order too. It sorts by ascending m_DispOrder, so orders 3, 1, 2
		// become 1, 2, 3.
		ShowEvent = CommonDataCenter.m_GlobalBannerInfoList;
		ShowEvent.Sort(
			delegate (Shared.EventBannerInfo banner1, Shared.EventBannerInfo banner2)
			{
				return banner1.m_DispOrder.CompareTo(banner2.m_DispOrder);
			}
		);
	}
	
	void MakeBanner()
	{
		// Creates instances named Banner0, Banner1 and so on until the pool matches the list
		// length. Each instance's drag is routed to the banner scroll view, so dragging a banner
		// scrolls the whole strip.
		while(Banners.Count < CommonDataCenter.m_GlobalBannerInfoList.Count)
		{
			EventList_Banner newBanner = GameObject.Instantiate(Banner) as EventList_Banner;
			newBanner.transform.parent = Grid_Banner.transform;
			newBanner.transform.localScale = new Vector3(1,1,1);
			newBanner.name = string.Format("Banner{0}", Banners.Count);
            UIDragScrollView dragScrollView = newBanner.GetComponent<UIDragScrollView>();
            dragScrollView.scrollView = ScrollView_Banner;
			
			Banners.Add(newBanner);
		}
	}
	
	void SetBanners()
	{
		for(int i = 0; i < ShowEvent.Count; ++i)
		{
			Shared.EventBannerInfo bannerInfo = ShowEvent[i];
			
			// An event with no CDN URI keeps its slot, but its banner is hidden.
			if(string.IsNullOrEmpty(bannerInfo.m_CDNUri) == false)
			{
				Banners[i].SetBanner(this, bannerInfo);
				Banners[i].Show();
			}
			else
			{
				Banners[i].Hide();
			}
		}
		
		for(int i = ShowEvent.Count; i < Banners.Count; ++i)
		{
			Banners[i].Hide();
		}
		
		// Lays out the grid again after banners have been shown or hidden.
		Grid_Banner.Reposition();
	}
	
	public void SelectEvent(Shared.EventBannerInfo bannerInfo)
	{
		// Reference comparison: clicking the banner that is already selected does not rebuild its
		// image or texts.
		if(selectedEvent == bannerInfo)
			return;
		
		selectedEvent = bannerInfo;
		
		SetMainImg(bannerInfo.m_CDNUri);
		SetEventDesc(bannerInfo.m_CDNUri);
		SetRemainTime();
		SetButton();
	}
	
	void SetMainImg(string uri)
	{
		// Destroys the old image first, so only one main image sits under Obj_EventImg.
		if(Img_EventImg != null)
			Destroy(Img_EventImg);
		
		Img_EventImg = CDNImageDrawer.instance.MakeEventObject(CDNImageDrawer.eEventImageDrawerType.EVENT_MAIN, uri, Obj_EventImg);
	}
	
	void SetEventDesc(string desc)
	{
		if(string.IsNullOrEmpty(desc) == false)
		{
			// The CDN URI doubles as the description key, so a URI "abc" gives the key
			// EVENT_DESC_ABC. The scroll view is reset so the new text starts at its top.
			string descKey = string.Format("EVENT_DESC_{0}", desc.ToUpper());
			Text_EventDesc.text = Localization.Get(descKey);
            ScrollView_Desc.ResetPosition();
		}
		else
		{
			Text_EventDesc.text = string.Empty;
		}
	}
	
	void SetRemainTime()
	{
		Obj_RemainTime.SetActive(selectedEvent.m_ShowTimer);
		UpdateRemainTime();
	}
	
	void UpdateRemainTime()
	{
		if(selectedEvent == null)
			return;
		
		if(selectedEvent.m_ShowTimer == true)
		{
			// Worked cases: with 2 days 5 hours left, the days format is shown with 2; with 3
			// hours 15 minutes left, the hours format is shown with 3 and 15; once the end time is
			// reached, the label shows --:--.
			if(selectedEvent.m_EndTime > Time_Handler.ServerTime)
			{
				TimeSpan ts = selectedEvent.m_EndTime - Time_Handler.ServerTime;
				if(ts.Days > 0)
				{
					Text_RemainTime.text = string.Format(Localization.Get("MAIL_BOX_REMAINDAYS"), ts.Days);
				}
				else
				{
					Text_RemainTime.text = string.Format(Localization.Get("MAIL_BOX_REMAINHOURS"), ts.Hours, ts.Minutes);
				}
			}
			else
			{
				Text_RemainTime.text = "--:--";
			}
		}
	}
	
	void SetButton()
	{
		// A URL takes priority over the button flag: the button then always shows the detail
		// label, whatever m_ButtonFlag is.
		if(!string.IsNullOrEmpty(selectedEvent.m_Url))
		{
			Button_Excute.gameObject.SetActive(true);
			Text_Excute.text = Localization.Get("EVENT_BUTTON_SHOW_DETAIL");
		}
		else
		{
			Button_Excute.gameObject.SetActive(true);
			
			Text_Excute.text = Localization.Get("EVENT_BUTTON_BUY");
			// Each listed flag replaces the default buy label with its destination text. Undefined
			// hides the button, and a flag that is not listed keeps the buy label.
			switch(selectedEvent.m_ButtonFlag)
			{
			case global::Shared.eEventBannerButtonFlag.Undefined:
				Button_Excute.gameObject.SetActive(false);
				Text_Excute.text = string.Empty;
				break;				
				
			case global::Shared.eEventBannerButtonFlag.ShopMain:
				Text_Excute.text = Localization.Get("EVENTLIST_GOTO_SHOP");
				break;
				
			case global::Shared.eEventBannerButtonFlag.LockerMain:
				Text_Excute.text = Localization.Get("EVENTLIST_GOTO_LOCKER");
				break;
				
			case global::Shared.eEventBannerButtonFlag.StageMain:
				Text_Excute.text = Localization.Get("EVENTLIST_GOTO_STAGE");
				break;
				
			case global::Shared.eEventBannerButtonFlag.PVPMain:
				Text_Excute.text = Localization.Get("EVENTLIST_GOTO_PVP");
				break;
				
			case global::Shared.eEventBannerButtonFlag.ShopPackage:
				Text_Excute.text = Localization.Get("EVENTLIST_GOTO_PACKAGE");
				break;
				
			case global::Shared.eEventBannerButtonFlag.ShopCashCharge:
				Text_Excute.text = Localization.Get("EVENTLIST_GOTO_CASHSHOP");
				break;
			}
		}
	}
	
	public void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        this.isExit = true;
        this.gameObject.GetComponent<TweenScale>().PlayReverse();
        this.gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}
	
	public void FinishTweenScale()
    {
        // When called after the opening tween, isExit is false and nothing happens, so only the
        // close path deactivates the panel.
        if (this.isExit)
        {
            this.gameObject.SetActive(false);
            this.isExit = false;
        }
    }
	
	public void OnBtn_Excute()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        if (!string.IsNullOrEmpty(selectedEvent.m_Url))
		{
			// m_Url is looked up as a localization key, and the resulting text is opened as the
			// URL.
			Application.OpenURL(Localization.Get(selectedEvent.m_Url));
		}
		else
		{
			switch(selectedEvent.m_ButtonFlag)
			{
			case global::Shared.eEventBannerButtonFlag.Undefined:
				break;
				
			case global::Shared.eEventBannerButtonFlag.ShopMain:
				SceneChanger.instance.LoadLevelAndPushStack( "Scene_ShopGlobal" );
				break;
				
			case global::Shared.eEventBannerButtonFlag.LockerMain:
				SceneChanger.instance.LoadLevelAndPushStack( "Scene_LockerRoom" );
				break;
				
			case global::Shared.eEventBannerButtonFlag.StageMain:
				SceneChanger.instance.LoadLevelAndPushStack( "Scene_GameChoice" );
				break;
				
			case global::Shared.eEventBannerButtonFlag.PVPMain:
				SceneChanger.instance.LoadLevelAndPushStack("Scene_PVPMainGlobal");
				break;
				
			case global::Shared.eEventBannerButtonFlag.ShopPackage:
				ShopGlobal_Main.GotoPackageShop();
				break;
				
			case global::Shared.eEventBannerButtonFlag.ShopCashCharge:
				// The panel is deactivated before the cash purchase popup opens.
				this.gameObject.SetActive(false);
				Panel_CashShop.BuyCashPopup();
				break;
			}
		}
	}
}
