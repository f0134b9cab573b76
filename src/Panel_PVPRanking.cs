/*
 * Shows the PVP ranking panel, with five tabs and a cycling ranking category on the first tab. Tab
 * and category choices update the view through SetButton and InitRankingTab, and
 * SendPKS_CS_GetRanking then posts a request. Its coroutine handler stores the result in
 * CommonDataCenter caches indexed by tab, patches the player's own prize money into the list, and
 * fills either the friend or the general wrap content. currentIndex and currentRankSubType are the
 * shared state that every step reads, and a non-prize category is kept only while the first tab is
 * selected. Opening and closing use scale and alpha tweens, with isExit marking a close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Shared;
using GARVEDEX;
using LitJson;

public class Panel_PVPRanking : MonoBehaviour {
	
	public RankingItem					pfRankingListItem;
	public RankingItem					pfRankingFriendListItem;
	
	public RankingItem					myRanking;
	
	public UIWrapContent_Ranking		wrapContentFriends;
	public UIWrapContent_Ranking		wrapContentOther;
	
	/// <summary>
	/// One button per tab, indexed like currentIndex; index 4 is the season tab.
	/// </summary>
	public UIButton[]					btnRankingKinds;
	public UILabel						text_SeasonDesc;
	public UILabel						text_RankingTab;
	public UILabel						text_RefreshTime;
	
	public GameObject					facebookLogin_Object;
	public GameObject					itemBackground_Object;
	public GameObject					seasonDesc_Object;
	public GameObject					rankingGlobal_Object;
	public GameObject					renewal_Object;
	
	/// <summary>
	/// Filled in the order of the texts array in OnEnable, so index 10 is the value column header
	/// that category changes rewrite.
	/// </summary>
	public UILabel[]					labelTexts;
	
	
	/// <summary>
	/// Category names indexed by the category's integer value. There are five entries, so category
	/// values must stay below 5.
	/// </summary>
	private string[] rankingTabStrings = new string[5];
	private Shared.RankSubType currentRankSubType = Shared.RankSubType.PRIZE_MONEY;
	/// <summary>
	/// Language the labels were last filled for. It starts empty, so the first OnEnable always
	/// fills them.
	/// </summary>
	private string currentLanguage = string.Empty;
    
	
	/// <summary>
	/// Set when a ranking request is sent, and cleared when a response arrives without a transport
	/// error.
	/// </summary>
	private bool 						isPacketSend = false;
	/// <summary>
	/// Selected tab, 0 to 4. It is cast to the request's rank type and also used as the cache slot
	/// in CommonDataCenter.
	/// </summary>
	private int 						currentIndex;
	/// <summary>
	/// Seconds accumulated toward the one-second countdown refresh in Update.
	/// </summary>
	private float						deltaTime = 0f;
	
	void OnDisable()
	{
		isExit = false;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Sprite names for the selected and the unselected tab buttons.
	/// </summary>
	readonly string activeSpriteName = "bt_01";
	readonly string deactiveSpriteName = "bt_04";
	
	void Awake()
	{
		wrapContentFriends.gameObject.SetActive(false);
		wrapContentOther.gameObject.SetActive(false);
		
		SetButton(0);
		
		// Outside a tournament season, the season tab is hidden.
		if(CommonDataCenter.m_userInfo.golfTournament.SeasonOn() == false)
        {
            btnRankingKinds[4].gameObject.SetActive(false);
        }
		
		isPacketSend = false;
	}

    bool isExit = false;

    void OnEnable()
    {
        this.isExit = false;
        this.gameObject.GetComponent<TweenScale>().PlayForward();
        this.gameObject.GetComponent<TweenAlpha>().PlayForward();
        this.gameObject.GetComponent<TweenScale>().enabled = true;
        this.gameObject.GetComponent<TweenAlpha>().enabled = true;
        this.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();

		// Labels are rebuilt only when the language has changed since the last fill. labelTexts
		// must not hold more than the fourteen texts.
		if(Localization.language.CompareTo(currentLanguage) != 0)
        {
            currentLanguage = Localization.language;
			
			string[]	texts = new string[] {
				Localization.Get("PVP_RANKING_TITLE"), 
				Localization.Get("PVP_RANKING_ENTIRETY"), 
				Localization.Get("PVP_RANKING_AREA"), 
				Localization.Get("PVP_RANKING_FRIEND"), 
				Localization.Get("PVP_RANKING_SEASON"), 
				Localization.Get("PVP_RANKING_SEASON_DESC"), 
				Localization.Get("PVP_RANKING_RANK"), 
				Localization.Get("PVP_RANKING_GRADE"), 
				Localization.Get("PVP_RANKING_COUNTRY"), 
				Localization.Get("PVP_RANKING_USER_NAME"), 
				Localization.Get("PVP_RESULT_WHOLE_MONEY"), 
				Localization.Get("PVP_RANKING_USER_INFO"),
				Localization.Get("PVP_RANKING_FACEBOOK_DESC"),
				Localization.Get("PVP_RANKING_FACEBOOK")
			};
			for(int i=0; i<labelTexts.Length; i++)
			{
				labelTexts[i].text = texts[i];
			}
			
			for(int i=0; i<rankingTabStrings.Length; i++)
			{
				// Keys PVP_RANKING_TAB_1 to PVP_RANKING_TAB_5 fill slots 0 to 4.
				rankingTabStrings[i] = Localization.Get(string.Format("PVP_RANKING_TAB_{0}", i+1));
			}
		}
		
		// Every opening starts on the first tab with the prize-money category and the tab buttons
		// restored; no request is sent here.
		this.currentRankSubType = Shared.RankSubType.PRIZE_MONEY;
        this.labelTexts[10].text = Localization.Get("PVP_RESULT_WHOLE_MONEY");
		InitRankingTab(currentRankSubType);
		SetButton(0);

        text_RefreshTime.text = string.Empty;
    }	
	
	void Update()
	{
		deltaTime += Time.deltaTime;
		// Runs about once a second. With frame times of 0.4 s, the third frame reaches 1.2 s and
		// resets the total to 0, dropping the extra 0.2 s.
		if(deltaTime >= 1f) 
		{
			deltaTime = 0f;
			
			if(currentIndex == 0)
			{
				// Only non-prize categories have a server refresh time. The label shows hours,
				// minutes and seconds, so 1 h 2 min 5 s left shows 01:02:05.
				if(this.currentRankSubType != Shared.RankSubType.PRIZE_MONEY)
				{
					TimeSpan ts = CommonDataCenter.m_ranking_refresh_time - Time_Handler.ServerTime;
					text_RefreshTime.text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
				}
			}
		}
	}
	
	void InitRanking()
	{
		// Clears the cached own rank and list for the first three slots only.
		for(int i = 0 ; i < 3 ; i++)
		{
			CommonDataCenter.m_myRanks[i] = null;
			CommonDataCenter.m_rankLists[i] = null;
		}
	}
	
	public void GetRanking(bool isInit = true)
	{
		// Tab clicks pass false, so the cached results of the other tabs are kept.
		if(isInit)
			InitRanking();
		
		SendPKS_CS_GetRanking((Shared.RankType)currentIndex);
	}
	
	//-----------------------------------------------------------
	private void SendPKS_CS_GetRanking(Shared.RankType type)
	{
		isPacketSend = true;
		
		CS_GetRanking packet = new CS_GetRanking();
		
		packet.rankType = type;
		// The category is only sent for GLOBAL (the tab with categories), so other tabs always receive their default
		// category from the server.
		if(type == Shared.RankType.GLOBAL)
		{
			packet.rankSubType = this.currentRankSubType;
		}
		else if(type  == Shared.RankType.FACEBOOK)
		{
			// The Facebook request carries the player's own game nickname in friendsNicknames.
			packet.friendsNicknames = CommonDataCenter.m_userInfo.gameNick;
		}
		
		// Serialized with PacketManager's asy and compressCD settings, the same ones the response
		// handler uses to parse the reply.
		string json = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse(
			GameServerInfo.ServerAddress + "RANKING/GetRanking.aspx", 
			json
			, GetRankingResponseFunc
		);
	}
	//////////////////////////////////////////////////////////////////////////
	IEnumerator GetRankingResponseFunc(WWW www)
	{
		// Waits for the request to finish; a transport error skips all processing.
		yield return www;
		
		if(www.error == null)
		{
			isPacketSend = false;
			SC_GetRanking packet;
			
			packet = JsonMapper.ToPacketObject<SC_GetRanking>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			
            // A response that can't be parsed, or that has no error_info, is dropped without
            // touching the caches.
            if (packet == null || packet.error_info == null)
			{
				yield break;
			}
			
			if(packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
			{
				// Memcached failures get their own popup, and any other server error is reported;
				// in both cases the view stays as it was.
				if(packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
				}
				else
				{
					PacketManager.Instance.SendErrorReport(packet.error_info);
				}
				
				yield break;
			}
			
			if(CommonDataCenter.m_myRanks[currentIndex] == null)
			{
				CommonDataCenter.m_myRanks[currentIndex] = new Global_RankData();
			}
							
			if(CommonDataCenter.m_rankLists[currentIndex] == null)
			{
				CommonDataCenter.m_rankLists[currentIndex] = new List<Global_RankData>();
			}
				
			// Updates the server time from the response, so countdowns based on
			// Time_Handler.ServerTime follow the server's clock.
			Time_Handler.ServerTime = packet.serverTime;
			CommonDataCenter.m_myRanks[currentIndex] = packet.myRank;
			CommonDataCenter.m_rankLists[currentIndex] = packet.ranks;
			
			if(this.currentIndex == 0)
			{
				if(this.currentRankSubType != Shared.RankSubType.PRIZE_MONEY)
				{
					CommonDataCenter.m_ranking_refresh_time = packet.refreshTime;
					TimeSpan ts = CommonDataCenter.m_ranking_refresh_time - Time_Handler.ServerTime;
					text_RefreshTime.text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
				}
					
				// The first response for each category is also stored in the per-category caches;
				// later responses for that category leave those caches unchanged.
				if(CommonDataCenter.m_rankSubTypeCheck[(int)currentRankSubType] != true)
				{
					CommonDataCenter.m_rankSubTypeCheck[(int)currentRankSubType] = true;
					CommonDataCenter.m_myRankValues[(int)currentRankSubType] = packet.myRank;
					CommonDataCenter.m_rankTabValueLists[(int)currentRankSubType] = packet.ranks;
				}
			}
				
			// MyRankingRefresh must run before SetRankingData, so that the displayed list and the
			// own row already carry the local prize money.
			MyRankingRefresh();
			SetRankingData();
		}
	}
	//////////////////////////////////////////////////////////////////////////
	void SetRankingData()
	{
		Global_RankData rankData = CommonDataCenter.m_myRanks[currentIndex];
		// Own rank row. The response handler fills this slot before calling here.
		myRanking.SetData(rankData.rank, rankData.countryCdNme, rankData.nickName, rankData.rankValue);
		
		int count = CommonDataCenter.m_rankLists[currentIndex].Count;
		
		//친구 또는 페이스북.
		if(currentIndex == 2 || currentIndex == 3)
		{
			// Shrinks the pool from the end down to the list length. With 10 children and 7
			// entries, children 9 to 7 are destroyed at once with DestroyImmediate, and their
			// three references are removed from the children list.
			if(wrapContentFriends.GetChildren().Count > count)
			{
				for(int i = wrapContentFriends.GetChildren().Count-1; i >= count; --i)
				{
					DestroyImmediate(wrapContentFriends.GetChildren()[i].gameObject);
				}
				
				wrapContentFriends.GetChildren().RemoveRange(count, wrapContentFriends.GetChildren().Count - count);
			}
			
			// Instantiates friend items for any missing rows, at zero position and unit scale
			// under the wrap content, before UpdateList fills them.
			for(int i = wrapContentFriends.GetChildren().Count; i < count; ++i)
			{
				RankingItem item = (RankingItem)Instantiate(pfRankingFriendListItem);
				item.transform.parent = wrapContentFriends.transform;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
			}
			
			wrapContentFriends.UpdateList(CommonDataCenter.m_rankLists[currentIndex]);
		}
		else //일반 사용자.
		{
			// Same resizing as in the friend branch, for the general list and with the general
			// item prefab.
			if(wrapContentOther.GetChildren().Count > count)
			{
				for(int i = wrapContentOther.GetChildren().Count-1; i >= count; --i)
				{
					DestroyImmediate(wrapContentOther.GetChildren()[i].gameObject);
				}
				
				wrapContentOther.GetChildren().RemoveRange(count, wrapContentOther.GetChildren().Count - count);
			}
			
			for(int i = wrapContentOther.GetChildren().Count; i < count; ++i)
			{
				RankingItem item = (RankingItem)Instantiate(pfRankingListItem);
				item.transform.parent = wrapContentOther.transform;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
			}
			
			wrapContentOther.UpdateList(CommonDataCenter.m_rankLists[currentIndex]);
		}
	}
	//////////////////////////////////////////////////////////////////////////
	void MyRankingRefresh()
	{
		bool	isSwap = false;
		// Only the prize-money category is patched, because the local value it is compared with is
		// prize money.
		if(this.currentRankSubType != Shared.RankSubType.PRIZE_MONEY)
			return;
		// Finds the player's own entry by user code and replaces its value if the server value
		// differs from the local prize money. The search stops at the first match.
		for(int i=0; i<CommonDataCenter.m_rankLists[currentIndex].Count; ++i)
		{
			if(CommonDataCenter.m_rankLists[currentIndex][i].userCode == PacketManager.Instance.userCode.Get())
			{
				// The own entry is compared against local prize money only when the prize-money
				// category is shown.
				if(CommonDataCenter.m_rankLists[currentIndex][i].rankValue != CommonDataCenter.m_userInfo.golfTournament.prizeMoney)
				{
					isSwap = true;
					CommonDataCenter.m_rankLists[currentIndex][i].rankValue = CommonDataCenter.m_userInfo.golfTournament.prizeMoney;
				}
				break;
			}
		}
		
		if(isSwap == false)
			return;
		
		// Sorts by descending rankValue through RankingComparer. List.Sort is not stable, so
		// entries with equal values may change order.
		CommonDataCenter.m_rankLists[currentIndex].Sort(new RankingComparer());
		
		// Dense ranking: the rank rises by one only when the next value differs, so values 500,
		// 500, 300 get ranks 1, 1, 2.
		int	rank = 1;
		for(int i=0; i<CommonDataCenter.m_rankLists[currentIndex].Count; ++i)
		{
			Global_RankData rankData = CommonDataCenter.m_rankLists[currentIndex][i];
			rankData.rank = rank;
			
			if(i+1 < CommonDataCenter.m_rankLists[currentIndex].Count)
			{
				int curValue = -1;
				curValue = CommonDataCenter.m_rankLists[currentIndex][i+1].rankValue;
				
				if(rankData.rankValue != curValue)
				{
					++rank;
				}
			}
			
			CommonDataCenter.m_rankLists[currentIndex][i] = rankData;
			
			// The player's cached own rank and value follow the recomputed entry.
			if(rankData.userCode == PacketManager.Instance.userCode.Get())
			{
				CommonDataCenter.m_myRanks[currentIndex].rank = CommonDataCenter.m_rankLists[currentIndex][i].rank;
				CommonDataCenter.m_myRanks[currentIndex].rankValue = CommonDataCenter.m_rankLists[currentIndex][i].rankValue;
			}
		}
	}
	
	public void SetButton(int index)
	{
		// Only updates the tab selection and the view state; any fetch is left to the caller.
		currentIndex = index;
		
		for(int i=0; i<btnRankingKinds.Length; i++)
		{
			if(currentIndex == i)
			{
				btnRankingKinds[i].normalSprite = activeSpriteName;
			}
			else
			{
				btnRankingKinds[i].normalSprite = deactiveSpriteName;
			}
		}
		
		//친구.
		if(currentIndex == 2 || currentIndex == 3)
		{
			// Tabs 2 and 3 use the friend list and hide the own rank row and its background. Tab 3
			// also shows the Facebook login prompt until the player is signed in.
			wrapContentFriends.gameObject.SetActive(true);
			wrapContentOther.gameObject.SetActive(false);
			
			myRanking.gameObject.SetActive(false);
			itemBackground_Object.SetActive(false);
			
			if(currentIndex == 3)
			{
				if(AppManager.Instance.IsSignedFacebook == true)
				{
					facebookLogin_Object.SetActive(false);
				}
				else
				{
					facebookLogin_Object.SetActive(true);
				}
			}
		}
		else
		{
			// The other tabs use the general list with the own rank row, and the season
			// description appears only on tab 4.
			wrapContentFriends.gameObject.SetActive(false);
			wrapContentOther.gameObject.SetActive(true);
			
			myRanking.gameObject.SetActive(true);
			itemBackground_Object.SetActive(true);
			
			facebookLogin_Object.SetActive(false);
				
			if(currentIndex == 4)
			{
				seasonDesc_Object.SetActive(true);
			}
			else
			{
				seasonDesc_Object.SetActive(false);
			}
		}
		
		// Leaving the first tab with a non-prize category resets the category to prize money and
		// shows the hidden tab buttons again.
		if(currentIndex != 0 && currentRankSubType != Shared.RankSubType.PRIZE_MONEY)
		{
			currentRankSubType = Shared.RankSubType.PRIZE_MONEY;
			InitRankingTab(currentRankSubType);			
		}
		
		// The refresh-time area is shown only for non-prize categories.
		if(currentRankSubType == Shared.RankSubType.PRIZE_MONEY)
		{
			renewal_Object.SetActive(false);
		}
		else
		{
			renewal_Object.SetActive(true);
		}
	}
	
	private void KindTabClick(int index)
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Clicking the current tab does nothing. A new tab is shown first, then fetched without
		// clearing the caches.
		if(currentIndex != index)
		{
			SetButton(index);
			GetRanking(false);
		}
	}
	
	
	public void InitRankingTab(Shared.RankSubType type)
	{
		// Non-prize categories hide tabs 1 to 3, while tabs 0 and 4 keep their state. The label is
		// taken from currentRankSubType, which every shown caller also passes as type.
		if(type == Shared.RankSubType.PRIZE_MONEY)
		{
			btnRankingKinds[0].gameObject.SetActive(true);
			btnRankingKinds[1].gameObject.SetActive(true);
			btnRankingKinds[2].gameObject.SetActive(true);
			btnRankingKinds[3].gameObject.SetActive(true);
		}
		else
		{
			btnRankingKinds[1].gameObject.SetActive(false);
			btnRankingKinds[2].gameObject.SetActive(false);
			btnRankingKinds[3].gameObject.SetActive(false);
		}
		
		text_RankingTab.text = rankingTabStrings[(int)currentRankSubType];
	}
	
	public void OnClick_ChangeRankingTab()
	{
		// Steps to the next category and wraps at MAX, so the last category before MAX goes back
		// to PRIZE_MONEY.
		currentRankSubType += 1;
		
		if(currentRankSubType == Shared.RankSubType.MAX)
			currentRankSubType = Shared.RankSubType.PRIZE_MONEY;
		
		// A non-prize category needs the first tab, so any other tab is switched to it.
		// SetButton(0) keeps the new category, because it only resets the category when the tab
		// isn't 0.
		if(currentRankSubType != Shared.RankSubType.PRIZE_MONEY)
		{
			if(currentIndex != 0)
			{
				SetButton(0);
			}
		}
		
		InitRankingTab(currentRankSubType);
		
		text_RankingTab.text = rankingTabStrings[(int)currentRankSubType];
		// Rewrites the value column header: distance for the three distance categories, and the
		// tab description text for perfect shots.
		switch(currentRankSubType)
		{
			case Shared.RankSubType.PRIZE_MONEY:
				labelTexts[10].text = Localization.Get("PVP_RESULT_WHOLE_MONEY");
				break;
				
			case Shared.RankSubType.DRIVE_DIST:
				labelTexts[10].text = Localization.Get("SCOREBOARD_DISTANCE");
				break;
				
			case Shared.RankSubType.CHIPIN_DIST:
				labelTexts[10].text = Localization.Get("SCOREBOARD_DISTANCE");
				break;
				
			case Shared.RankSubType.PUTT_DIST:
				labelTexts[10].text = Localization.Get("SCOREBOARD_DISTANCE");
				break;
				
			case Shared.RankSubType.PERFECTSHOT_CNT:
				labelTexts[10].text = Localization.Get("PVP_RANKING_TAB_DESC");
				break;
				
			default:
				break;
		}
		
		if(currentRankSubType == Shared.RankSubType.PRIZE_MONEY)
		{
			renewal_Object.SetActive(false);
		}
		else
		{
			renewal_Object.SetActive(true);
		}
		
		// Fetches the new category for the current tab without clearing the caches.
		SendPKS_CS_GetRanking((Shared.RankType)currentIndex);
	}
	
	public void OnClick_Entirety()
	{
		KindTabClick(0);
    }
	
	public void OnClick_Area()
	{
		KindTabClick(1);
    }
	
	public void OnClick_Friend()
	{
		KindTabClick(2);
    }
	
	public void OnClick_Facebook()
	{
		KindTabClick(3);
    }
	
	public void OnClick_Season()
	{
		KindTabClick(4);
    }

    public void OnClick_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		isExit = true;
		this.gameObject.GetComponent<TweenScale>().PlayReverse();
		this.gameObject.GetComponent<TweenAlpha>().PlayReverse();
    }
	
	void OnSuccessed_ConnectFB()
	{
		// A guest who connects Facebook is marked as registered.
		if(PacketManager.Instance.isGuest)
		{
			AppManager.Instance.SetUserRegistered();
		}
		
		if(CommonDataCenter.isChangedChannel)
		{
			CommonDataCenter.isChangedChannel = false;
			string	message = string.Format("{0}\n{1}", Localization.Get("POPUP_SUCCESS_CONNECT_CHANNEL"), Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE"));
			// After a channel change, confirming the popup returns to the login scene instead of
			// refreshing the ranking.
			PopupManager.ViewPopup1(message, SceneChanger.instance.GoToLoginScene, PopupColorType.Blue, false);
		}
		else 
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP_SUCCESS_CONNECT_CHANNEL"), null, PopupColorType.Blue, false);
			
			facebookLogin_Object.gameObject.SetActive(false);
			// The tab is set and the ranking fetched directly, because KindTabClick does nothing for
			// the current tab.
			SetButton(3);
			GetRanking(false);
		}
	}
	
	void OnFailed_ConnectFB(string message)
	{
		// The failure message from the callback is not shown; a fixed localized text is shown
		// instead.
		PopupManager.ViewPopup1(Localization.Get("POPUP_FAIL_CONNECT_CHANNEL"), null, PopupColorType.Blue, false);
	}
	
	public void OnClick_ConnectFacebook()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // The result arrives through OnSuccessed_ConnectFB or OnFailed_ConnectFB.
        AppManager.Instance.ConnectToChannel(NMChannel.Facebook, OnSuccessed_ConnectFB, OnFailed_ConnectFB);
	}
	
	public void FinishTweenScale()
    {
        // Deactivates only after a close; calls made while isExit is false leave the panel open.
        if (isExit)
        {
            this.gameObject.SetActive(false);
            isExit = false;
        }
    }

    /// <summary>
    /// Orders rank data by rankValue, highest first; equal values compare as 0.
    /// </summary>
    class RankingComparer : IComparer<Shared.Global_RankData>
    {
        public RankingComparer() { }
        /// <summary>
        /// Worked case: 300 against 500 returns 1, so 500 sorts before 300.
        /// </summary>
        public int Compare(Shared.Global_RankData f1, Shared.Global_RankData f2)
        {
            if (f1.rankValue == f2.rankValue)
            {
                return 0;
            }
            if (f1.rankValue > f2.rankValue)
            {
                return -1;
            }
            return 1;
        }
    }
}
