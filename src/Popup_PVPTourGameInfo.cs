/*
 * Shows one live tournament's title, thumbnail, participant count, the player's rank and current
 * prize, plus an enter button whose look follows the tour's state. Update recomputes that state
 * every frame from server time and the TourLiveInfo flags, then redraws the buttons.
 * OnButton_EnterMatch either pays the entry fee or opens the detail popup, depending on that
 * state. A successful payment updates gold, marks the TourLiveInfo as paid and hands the same
 * object to Popup_PVPTourGameDetail, so changes either popup makes to it are visible to the other.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GARVEDEX;
using Shared;


public class Popup_PVPTourGameInfo : MonoBehaviour 
{
    public UILabel      Label_TourTitle = null;
    public UISprite     Sprite_StageThumbnail = null;
    public UILabel      Label_TourDesc_Up = null;
    public UILabel      Label_TourDesc_Down = null;
    public UILabel      Label_PrizeInfo = null;
    public UIButton     Button_EnterMatch = null;
    public GameObject   GameObject_Button_GoToMatch = null;
    public UILabel      Label_LeftTime = null;
    public GameObject   GameObject_Button_SignIn = null;
    public UILabel      Label_Gold = null;
    public GameObject   GameObject_Button_NoVacancyNow = null;
    public GameObject   GameObject_Button_Closed = null;

    /// <summary>
    /// The same object the detail popup receives. The payment response writes its is_pay and
    /// is_open fields.
    /// </summary>
    private TourLiveInfo    curInfo = null;
    /// <summary>
    /// Set from the caller in ShowPopup, then overwritten every frame by Update while curInfo is
    /// set.
    /// </summary>
    private Slot_TourGame.eTourGameStatus curStatus = Slot_TourGame.eTourGameStatus.LOCKED;

	// Use this for initialization
	void Start () 
    {
	    
	}

    /// <summary>
    /// Up to and including the open time the tour is LOCKED, and from the close time on it is
    /// FINISHED. In between it is SIGNED if paid, AVAILABLE if open but unpaid, and LOCKED
    /// otherwise. Example: a tour inside its window with is_open 1 and is_pay 0 becomes AVAILABLE
    /// and shows the sign-in button.
    /// </summary>
    void Update()
    {
        if (curInfo == null)
        {
            return;
        }

        if (Time_Handler.ServerTime <= curInfo.open_time)
        {
            curStatus = Slot_TourGame.eTourGameStatus.LOCKED;
        }
        else if (Time_Handler.ServerTime >= curInfo.close_time)
        {
            curStatus = Slot_TourGame.eTourGameStatus.FINISHED;
        }
        else
        {
            if (curInfo.is_open > 0)
            {
                if (curInfo.is_pay > 0)
                {
                    curStatus = Slot_TourGame.eTourGameStatus.SIGNED;
                }
                else
                {
                    curStatus = Slot_TourGame.eTourGameStatus.AVAILABLE;
                }
            }
            else
            {                
                curStatus = Slot_TourGame.eTourGameStatus.LOCKED;
            }
        }

        // Called every frame so the remaining-time label of a signed tour keeps counting down.
        RefreshButtonUI();
    }

    /// <summary>
    /// Sets the enter button and its overlay objects for curStatus. LOCKED falls to the default
    /// branch and looks the same as FINISHED: the button is disabled and the closed marker is
    /// shown.
    /// </summary>
    private void RefreshButtonUI()
    {
        switch (curStatus)
        {
            case Slot_TourGame.eTourGameStatus.AVAILABLE:
                Button_EnterMatch.isEnabled = true;
                GameObject_Button_GoToMatch.SetActive(false);
                GameObject_Button_SignIn.SetActive(true);
		        GameObject_Button_NoVacancyNow.SetActive(false);
                GameObject_Button_Closed.SetActive(false);
                break;

            case Slot_TourGame.eTourGameStatus.SIGNED:
                Button_EnterMatch.isEnabled = true;
                GameObject_Button_GoToMatch.SetActive(true);
                GameObject_Button_SignIn.SetActive(false);
		        GameObject_Button_NoVacancyNow.SetActive(false);
                GameObject_Button_Closed.SetActive(false);

                // 종료까지 남은시간 
                TimeSpan remainTimeSpan = curInfo.close_time - Time_Handler.ServerTime;
                // Hours are total hours, so 1 day 2 h 5 min 9 s is passed as 26, 5 and 9.
                Label_LeftTime.text = string.Format(Localization.Get("PVP_DESC_CLOSE_IN_TIME_NO_NEW_LINE"), (int)remainTimeSpan.TotalHours, remainTimeSpan.Minutes, remainTimeSpan.Seconds);
                break;

            case Slot_TourGame.eTourGameStatus.FINISHED:
                Button_EnterMatch.isEnabled = false;
                GameObject_Button_GoToMatch.SetActive(false);
                GameObject_Button_SignIn.SetActive(false);
		        GameObject_Button_NoVacancyNow.SetActive(false);
                GameObject_Button_Closed.SetActive(true);
                break;

            default:
                Button_EnterMatch.isEnabled = false;
                GameObject_Button_GoToMatch.SetActive(false);
                GameObject_Button_SignIn.SetActive(false);
		        GameObject_Button_NoVacancyNow.SetActive(false);
                GameObject_Button_Closed.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Placeholder values that ShowPopup overwrites. The enter button's enabled state is left for
    /// RefreshButtonUI to set.
    /// </summary>
    private void InitUI()
    {
        Label_TourTitle.text = "???";
        Sprite_StageThumbnail.spriteName = "???";
        Label_TourDesc_Up.text = string.Empty;
        Label_TourDesc_Down.text = string.Empty;
        Label_PrizeInfo.text = string.Empty;

        GameObject_Button_GoToMatch.SetActive(false);
        GameObject_Button_SignIn.SetActive(false);
        GameObject_Button_NoVacancyNow.SetActive(false);
        GameObject_Button_Closed.SetActive(true);
    }

	/// <summary>
	/// Returns without changing anything if info is null or its tour has no table row, so the popup
	/// never opens with empty data. Otherwise the passed status is used until the next Update
	/// recomputes it.
	/// </summary>
	public void ShowPopup(TourLiveInfo info, Slot_TourGame.eTourGameStatus status)
	{
        if (info == null)
        {
            return;
        }

        Global_TourMode_Info tourModeInfo = Global_TourModeTable.GetInfo(info.tour_index);
        if (tourModeInfo == null)
        {
            return;
        }

        curInfo = info;
        curStatus = status;
        InitUI();
        Global_TourMap_Info mapInfo = Global_TourMapTable.GetInfo(tourModeInfo.map_pattern);

        Label_TourTitle.text = Localization.Get(tourModeInfo.tour_name);
        Sprite_StageThumbnail.spriteName = NSUtils.GetThemeSpriteName((eFieldTheme)tourModeInfo.theme_code, false);
        // N0 adds group separators and no decimals, so an entry cost of 15000 shows as "X 15,000"
        // under an English culture.
        Label_Gold.text = string.Format("X {0:N0}", tourModeInfo.enter_cost);

        Label_TourDesc_Up.text = NSUtils.ToStringTourModeInfo(tourModeInfo);
        StringBuilder sb = new StringBuilder();
        // With a cap the line reads current/max, for example 12/50; a cap of zero or less shows
        // only the current count.
        if (tourModeInfo.max_enter_num > 0)
        {
            sb.AppendLine(string.Format("{0}{1}/{2}", Localization.Get("PVP_TOUR_DESC_PATICIPANTS"), curInfo.current_participant, tourModeInfo.max_enter_num));
        }
        else
        {
            sb.AppendLine(string.Format("{0}{1}", Localization.Get("PVP_TOUR_DESC_PATICIPANTS"), curInfo.current_participant));
        }
        
        // A rank above zero is shown as a formatted number; zero or less shows the unranked text.
        if (curInfo.my_rank > 0)
        {
            sb.AppendLine(string.Format(Localization.Get("PVP_TOUR_DESC_MY_RANK"), string.Format(Localization.Get("PVP_TOUR_DESC_MY_RANK_NUMBER_FORMAT"), curInfo.my_rank)));
        }
        else
        {
            sb.AppendLine(string.Format(Localization.Get("PVP_TOUR_DESC_MY_RANK"), Localization.Get("PVP_TOUR_TITLE_UNRANKED")));
        }
        Label_TourDesc_Down.text = sb.ToString();

        RefreshButtonUI();

        if (curInfo.my_rank > 0)
        {
            string rankType = string.Empty;
            // Rewards are matched from the player's rank and the participant count. The first
            // match supplies the rank-type text, and all matches are merged into one dictionary
            // for the item text.
            List<Global_TourRankingReward_Info> rankingResultList = NSUtils.GetMatchedRankRewardsList(tourModeInfo, curInfo.my_rank, curInfo.current_participant);
            if (rankingResultList.Count > 0)
            {
                Global_TourRankingReward_Info tmpRewardInfo = rankingResultList[0];

                if (tmpRewardInfo != null)
                {
                    rankType = NSUtils.ToStringRankType(tmpRewardInfo);
                }

                Dictionary<int, int> tmpDict = NSUtils.GetTourRewardItemsDict(rankingResultList);
                string rewardItemStr = NSUtils.ToStringRewardItemsDict(tmpDict);

                Label_PrizeInfo.text = string.Format(Localization.Get("PVP_TOUR_DESC_CURRENT_USER_REWARD"), rankType, rewardItemStr);
            }
            else
            {
                Label_PrizeInfo.text = Localization.Get("PVP_TOUR_TITLE_NO_REWARD");
            }
        }
        else
        {
           // Without a rank there is no reward to look up, so the no-reward text is shown.
           Label_PrizeInfo.text = Localization.Get("PVP_TOUR_TITLE_NO_REWARD");
        }

        
        this.gameObject.SetActive(true);
	}
	
	public void HidePopup()
	{
		this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Pay Tournament Game
    /// </summary>
    private void PayTourGame()
    {
        // Checks gold locally before sending, so a short balance shows a popup without any
        // request. The reply can still carry server errors, which PayTourGameResponseFunc handles.
        Global_TourMode_Info tourModeInfo = Global_TourModeTable.GetInfo(curInfo.tour_index);
        if( CommonDataCenter.GetGOLD() < tourModeInfo.enter_cost )
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_13"), null);
            return;
        }

        // This overlay key matches the HideTransparent call in PayTourGameResponseFunc.
        LoadingPanelManager.ShowTransparent("PAY_TOUR_GAME");

        CS_PayTourGame packet = new CS_PayTourGame();
        packet.tour_index = curInfo.tour_index;
        string jsonString = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "TOUR/PayTourGame.aspx", jsonString, PayTourGameResponseFunc, false, true);
    }

    /// <summary>
    /// Handles the payment reply, removing the overlay first on every outcome.
    /// </summary>
    IEnumerator PayTourGameResponseFunc(WWW www)
    {
        yield return www;
        LoadingPanelManager.HideTransparent("PAY_TOUR_GAME");

        if (www.error == null)
        {
            SC_PayTourGame spacket = LitJson.JsonMapper.ToPacketObject<SC_PayTourGame>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (spacket != null)
            {
                if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                }
                else if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
                {
                    // Gold is set from the server's after_gold rather than by subtracting the cost
                    // here.
                    CommonDataCenter.SetGOLD(spacket.after_gold);
                    CommonTopMenuGlobal.UpdateTopMenu();

                    // Only a positive is_pay marks the tour paid and opens the detail list.
                    // Otherwise just the gold is updated and this popup stays open.
                    if (spacket.is_pay > 0)
                    {
                        this.curInfo.is_pay = spacket.is_pay;
                        this.curStatus = Slot_TourGame.eTourGameStatus.SIGNED;
                        SoundManager.PlayEffectSound(eEffectSound.BUY_GOLD);

                        // 리스트 열기
                        ShowDetailPopup();

                    }
                }
                else if (spacket.error_info.error_code == eErrorCode.ERR_ALREADY_PAY_TOUR_GAME)
                {
                    // Already paid is treated like a fresh payment: the status becomes SIGNED and
                    // the detail list opens, without touching gold or is_pay.
                    this.curStatus = Slot_TourGame.eTourGameStatus.SIGNED;
                    SoundManager.PlayEffectSound(eEffectSound.BUY_GOLD);

                    // 리스트 열기
                    ShowDetailPopup();
                }
                else
                {
                    // For a grade below the minimum only the minimum is shown; a grade above the
                    // maximum shows the full range.
                    if (spacket.error_info.error_code == Shared.eErrorCode.ERR_GRADE_IS_LOWER_THAN_ENTER_TOUR_MIN)
                    {
                        Global_TourMode_Info tourTableInfo = Global_TourModeTable.GetInfo(curInfo.tour_index);
                        string gradeRangeStr = string.Format(Localization.Get("PVP_TOUR_DESC_GRADE_RANGE_ONLY_MIN"), NSUtils.ToStringGradeCD(tourTableInfo.grade_range_min));
                        string messageStr = string.Format(Localization.Get("ALL_DESC_ERROR_MSG"), gradeRangeStr);
                        PopupManager.ViewPopup1(messageStr, null);
                    }
                    else if (spacket.error_info.error_code == Shared.eErrorCode.ERR_GRADE_IS_HIGHER_THAN_ENTER_TOUR_MAX)
                    {
                        Global_TourMode_Info tourTableInfo = Global_TourModeTable.GetInfo(curInfo.tour_index);
                        string gradeRangeStr = string.Format(Localization.Get("PVP_TOUR_DESC_GRADE_RANGE"), NSUtils.ToStringGradeCD(tourTableInfo.grade_range_min), NSUtils.ToStringGradeCD(tourTableInfo.grade_range_max));
                        string messageStr = string.Format(Localization.Get("ALL_DESC_ERROR_MSG"), gradeRangeStr);
                        PopupManager.ViewPopup1(messageStr, null);
                    }
                    else if (spacket.error_info.error_code == Shared.eErrorCode.ERR_TOUR_GAME_NO_VACANCY_NOW)
                    {
                        // Marks the shared info as closed, so Update shows the tour as LOCKED from
                        // the next frame.
                        curInfo.is_open = 0;
                        PopupManager.ViewPopup1(Localization.Get("ERR_TOUR_GAME_NO_VACANCY_NOW"), null);
                    }
					else
					{
						PopupManager.ViewPopup1 (Localization.Get (spacket.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
						PacketManager.Instance.SendErrorReport (spacket.error_info);
					}
                }
            }
            else
            {
                // HidePopup is given as the popup's callback for a reply that cannot be decoded.
                PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"), HidePopup);
            }

        }
    }

    /// <summary>
    /// Opens the detail popup for the same TourLiveInfo object and hides this one. If the panel is
    /// not found, this popup stays open.
    /// </summary>
    private void ShowDetailPopup()
    {
        UIPanel panel = PanelManager.GetPanel("Popup_PVPTourGameDetail");
        if (panel != null)
        {
            Popup_PVPTourGameDetail detailPopup = panel.GetComponent<Popup_PVPTourGameDetail>();
            detailPopup.ShowPopup(curInfo);

            this.HidePopup();
        }
    }

	public void OnButton_EnterMatch()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // AVAILABLE pays first, SIGNED goes straight to the list, and LOCKED or FINISHED only
        // explain why entry is not possible.
        switch (this.curStatus)
        {
            case Slot_TourGame.eTourGameStatus.AVAILABLE:
                PayTourGame();
                break;

            case Slot_TourGame.eTourGameStatus.SIGNED:
                ShowDetailPopup();
                break;

            case Slot_TourGame.eTourGameStatus.LOCKED:
            case Slot_TourGame.eTourGameStatus.FINISHED:
                PopupManager.ViewPopup1(Localization.Get("PVP_TOUR_DESC_NOT_ENABLED_ENTER"), null);
                break;

            default:
                // Do Nothing.
                break;
        }
	}

    public void OnButton_PrizeInfo()
    {
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // Passes the current tour to the reward popup if its panel exists.
        UIPanel panel = PanelManager.GetPanel("Popup_PVPTourGameRewardInfo");
        if (panel != null)
        {
            Popup_PVPTourGameRewardInfo infoPopup = panel.GetComponent<Popup_PVPTourGameRewardInfo>();
            infoPopup.ShowPopup(curInfo);
        }
    }

    public void OnButton_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Deactivates directly, with the same effect as HidePopup.
        this.gameObject.SetActive(false);
    }
}
