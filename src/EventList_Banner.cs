/*
 * Shows one event banner in the event list. SetBanner stores the parent and banner info, sets a
 * title localized from the banner's CDN name, replaces the banner image and refreshes the
 * remaining-time text. Update refreshes that text every frame against server time, and a click
 * forwards the banner info to the parent panel.
 */
using UnityEngine;
using System;
using Shared;

public class EventList_Banner : MonoBehaviour {

	public UILabel		Text_EventName;
	public GameObject	Obj_RemainTime;
	public UILabel		Text_RemainTime;
	public GameObject	Obj_BannerImg;

	private GameObject	Img_BannerImg;

	private Panel_EventList 	m_parent;

	/// <summary>
	/// SetBanner replaces this; until then, Update and OnLocalize read this default instance.
	/// </summary>
	private EventBannerInfo m_BannerInfo = new EventBannerInfo();

	void Update ()
	{
		UpdateRemainTime();
	}

	void OnEnable()
	{
		OnLocalize();
	}

	private void OnLocalize()
	{
		// A CDN name of "summer" gives the key "EVENT_TITLE_SUMMER".
		Text_EventName.text =  Localization.Get( string.Format("EVENT_TITLE_{0}",m_BannerInfo.m_CDNUri.ToUpper()) );
	}

	public void SetBanner(Panel_EventList parent, EventBannerInfo bannerInfo)
	{
		m_parent 		= parent;
		m_BannerInfo 	= bannerInfo;

		Text_EventName.text =  Localization.Get( string.Format("EVENT_TITLE_{0}",m_BannerInfo.m_CDNUri.ToUpper()) );
		SetBannerImg();
		SetRemainTime (bannerInfo);
	}

	/// <summary>
	/// The old image is destroyed before the new one is made under the same parent at depth 3, so
	/// repeated SetBanner calls do not stack images.
	/// </summary>
	private void SetBannerImg()
	{
		if(Img_BannerImg != null) 
		{
			GameObject.Destroy(Img_BannerImg);
		}

		Img_BannerImg = CDNImageDrawer.instance.MakeEventObject( CDNImageDrawer.eEventImageDrawerType.BANNER, m_BannerInfo.m_CDNUri, Obj_BannerImg , null, 3);
	}

	private void SetRemainTime(EventBannerInfo bannerInfo)
	{
		// Hides only the remaining-time object; UpdateRemainTime still writes the label text.
		Obj_RemainTime.SetActive( false );
		UpdateRemainTime();
	}

	/// <summary>
	/// At 1 day or more, the day count is shown. Below that, hours and minutes are shown, so 5h 30m
	/// passes 5 and 30. Once the end time is reached, the text becomes "--:--".
	/// </summary>
	private void UpdateRemainTime()
	{
		if( m_BannerInfo.m_ShowTimer )
		{
			if( m_BannerInfo.m_EndTime > Time_Handler.ServerTime ) 
			{
				TimeSpan remainTime = m_BannerInfo.m_EndTime - Time_Handler.ServerTime;

				if( remainTime.Days > 0 ) {
					Text_RemainTime.text = string.Format( Localization.Get("MAIL_BOX_REMAINDAYS"), remainTime.Days );
				}
				else {
					Text_RemainTime.text = string.Format( Localization.Get("MAIL_BOX_REMAINHOURS"), remainTime.Hours, remainTime.Minutes );
				}
			}
			else 
			{
				Text_RemainTime.text = new string('-',2) + ":" + new string('-',2);
			}
		}
	}

	public void OnBtn_Banner()
	{		
		// The click sound plays even when no parent is set.
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		if(m_parent!= null)
		{
			m_parent.SelectEvent( m_BannerInfo );
		}
	}

	public void Show()
	{
		gameObject.SetActive (true);
	}
	
	public void Hide()
	{
		gameObject.SetActive (false);
	}
}
