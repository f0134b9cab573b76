/*
 * Shows the player list for one live PVP tournament and starts a tournament round against a chosen
 * opponent. ShowPopup resets state and asks the server for rank data only when it is given a
 * different TourLiveInfo object. The response fills the player's own slot and two lists: rivals
 * for challenge mode and revengers for revenge mode. The wrap content shows whichever list matches
 * selectedMode. Tapping a row stores that user's code through the callback wired in Awake, and
 * Play sends a start request with the mode and that code. On success the response copies the round
 * setup into CommonDataCenter, loads the in-game scene and sends a game-start log.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using GARVEDEX;
using Shared;

public class Popup_PVPTourGameDetail : MonoBehaviour 
{
	/// <summary>
	/// The same key is passed to ShowTransparent in OnButton_Play and to HideTransparent in
	/// StartTourResponseFunc, so the overlay removed is the one shown while the start request is
	/// pending.
	/// </summary>
	private readonly string KEY_TRANSPARENT_PANEL = "PVP_TOUR_GAME_DETAIL_LOADING";

    public RadioButton  RadioButton_Category = null;
    public UILabel      Label_TourGameTitle = null;
    public UIWrapContent_TourGameDetailList WrapContent_DetailList = null;
    public Slot_TourGameDetail Detail_MyGameDetail = null;
    public UILabel      Label_TeeCount = null;
    public GameObject   GameObject_AlreadyFirstGrade = null;

    /// <summary>
    /// The TourLiveInfo this popup currently shows. ShowPopup compares it by reference to decide
    /// whether to reload, and a no-vacancy error writes its is_open field.
    /// </summary>
    public TourLiveInfo curInfo = null;
    private eTourMode   selectedMode = eTourMode.CHALLENGE;
    /// <summary>
    /// Code of the user picked from the list. -1 means nothing is picked, and OnButton_Play uses 0
    /// to start a challenge with no target when there are no rivals.
    /// </summary>
    private int         selectedUserCode = -1;


    private List<Global_TourRankData> List_RivalsData = new List<Global_TourRankData>(); // 도전자 랭크 데이터 리스트
    private List<Global_TourRankData> List_RevengersData = new List<Global_TourRankData>(); // 도전받은 유저 데이터 리스트
     

	// Use this for initialization
    void Awake()
    {
        // Registers the row-tap callback once, so every selection in the list updates
        // selectedUserCode.
        WrapContent_DetailList.OnSelectedAction = OnAction_SelectedUser;
    }

	void Start () 
    {
	    
	}

    /// <summary>
    /// Pushes the list that matches selectedMode into the wrap content: rivals in challenge mode,
    /// revengers otherwise. A null list leaves whatever rows were shown before.
    /// </summary>
    private void RefreshPlayerList()
    {
        if (selectedMode == eTourMode.CHALLENGE)
        {
            if (List_RivalsData != null)
            {
                WrapContent_DetailList.UpdateInfosList(List_RivalsData);
            }
        }
        else
        {
            if (List_RevengersData != null)
            {
                WrapContent_DetailList.UpdateInfosList(List_RevengersData);
            }
        }
    }

    /// <summary>
    /// Coroutine handed to SendMsgAndWaitResponse for the rank request. It only acts when the
    /// request itself succeeded, and it decodes the body with the same asy and compressCD settings
    /// used to encode the request.
    /// </summary>
    IEnumerator GetTourRankResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            SC_GetTourRank packet = LitJson.JsonMapper.ToPacketObject<SC_GetTourRank>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (packet != null)
            {
                if (packet.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
                {
                    // Init my data
                    Detail_MyGameDetail.SetInfo(packet.my_rank, true, curInfo.tour_index, curInfo.current_participant);

                    // A rank of exactly 1 shows the already-first marker; any other rank hides it.
                    if (packet.my_rank.rank == 1)
                    {
                        GameObject_AlreadyFirstGrade.SetActive(true);
                    }
                    else
                    {
                        GameObject_AlreadyFirstGrade.SetActive(false);
                    }
                    
                    // 도전자 리스트
                    List_RivalsData = packet.rivals;

                    // 도전받은사람 리스트
                    List_RevengersData = packet.revengers;

                    // Both lists are replaced before this call, so switching mode later with
                    // OnButton_Challenge or OnButton_Revenge shows the new data without another
                    // request.
                    RefreshPlayerList();
                }
                else
                {
                    // Memcached 에러가 발생한 경우
                    if (packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                    {
                        PacketManager.Instance.ShowMemcachedErrorPopup();
                        yield break;
                    }

                    // Each known error gets a localized popup and stops here. Any other error code
                    // falls through to SendErrorReport without a popup.
                    if (packet.error_info.error_code == Shared.eErrorCode.ERR_NOTEXIST_USERCODE)
                    {
                        PopupManager.ViewPopup1(Localization.Get("ERR_NOTEXIST_USERCODE"), null);
                        yield break;
                    }

                    if (packet.error_info.error_code == Shared.eErrorCode.ERR_DB_ACCESS_EXCEPTION)
                    {
                        PopupManager.ViewPopup1(Localization.Get("ERR_DB_ACCESS_EXCEPTION"), null);
                        yield break;
                    }

                    PacketManager.Instance.SendErrorReport(packet.error_info);
                    yield break;
                }
            }
            else
            {
                // A body that cannot be decoded into a packet is reported as a network failure.
                PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"), null);
            }
        }
    }

    /// <summary>
    /// Asks the server for global rank data of the current tour, and GetTourRankResponseFunc
    /// handles the reply. curInfo must already be set; ShowPopup assigns it before calling this.
    /// </summary>
    private void SendPKS_GetTourRank()
    {
        CS_GetTourRank packet = new CS_GetTourRank();
        packet.rankType = RankType.GLOBAL;
        packet.tourIndex = curInfo.tour_index;
        string jsonString = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "TOUR/GetTourRank.aspx", jsonString, GetTourRankResponseFunc, true, false);
    }

    /// <summary>
    /// 초기화
    /// </summary>
    private void Init()
    {
        // Returns to challenge mode with nothing selected and empties both lists, so rows from a
        // previous tour are not shown while the new rank request is pending.
        selectedMode = eTourMode.CHALLENGE;
        selectedUserCode = -1;

        if (List_RivalsData == null)
        {
            List_RivalsData = new List<Global_TourRankData>();
        }
        else
        {
            List_RivalsData.Clear();
        }

        if (List_RevengersData == null)
        {
            List_RevengersData = new List<Global_TourRankData>();
        }
        else
        {
            List_RevengersData.Clear();
        }

        RefreshPlayerList();

        // Subtracts one from the mode's enum value to get the radio button index, so the
        // highlighted tab matches selectedMode.
        RadioButton_Category.SetButton((int)selectedMode - 1);

        GameObject_AlreadyFirstGrade.SetActive(false);
    }

    /// <summary>
    /// Does nothing for a null info. For the same object as last time it only reactivates the popup
    /// and keeps the lists and selection. For a different object it resets, fills the title and tee
    /// cost from the tour mode table, and requests rank data.
    /// </summary>
    public void ShowPopup(TourLiveInfo targetInfo)
	{
        if (targetInfo == null)
        {
            return;
        }

        if (curInfo != targetInfo)
        {
            // Init runs before curInfo is replaced and does not read curInfo.
            Init();
            curInfo = targetInfo;

            Global_TourMode_Info tourModeInfo = Global_TourModeTable.GetInfo(curInfo.tour_index);
            if (tourModeInfo != null)
            {
                Label_TourGameTitle.text = Localization.Get(tourModeInfo.tour_name);
                // A consume_tee of 3, for example, shows as "X 3"; a missing table row gives "X
                // ??".
                Label_TeeCount.text = string.Format("X {0}", tourModeInfo.consume_tee);
            }
            else
            {
                Label_TourGameTitle.text = string.Empty;
                Label_TeeCount.text = string.Format("X {0}", "??");
            }

            SendPKS_GetTourRank();
        }

        this.gameObject.SetActive(true);
	}
	
	public void HidePopup()
	{
		this.gameObject.SetActive(false);
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        HidePopup();
	}

	/// <summary>
	/// Checks the selection for the current mode, then sends the start request. In challenge mode
	/// with nothing picked, an empty or null rivals list lets the round start with target code 0,
	/// but a non-empty list requires a pick. Revenge mode always requires a pick.
	/// </summary>
	public void OnButton_Play()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);


        if (selectedMode == eTourMode.CHALLENGE)
        {
            if (selectedUserCode <= -1)
            {
                if (List_RivalsData == null)
                {
                    selectedUserCode = 0;
                }
                else if (List_RivalsData.Count == 0)
                {
                    selectedUserCode = 0;
                }
                else
                {
                    PopupManager.ViewPopup1(Localization.Get("PVP_TOUR_DESC_NOT_SELECTED_USER_CHALLENGE"), null);
                    return;
                }
            }
        }
        else
        {
            if (selectedUserCode <= -1)
            {
                PopupManager.ViewPopup1(Localization.Get("PVP_TOUR_DESC_NOT_SELECTED_USER_REVENGE"), null);
                return;
            }
        }

        // The overlay stays up until StartTourResponseFunc hides it with the same key.
        LoadingPanelManager.ShowTransparent(KEY_TRANSPARENT_PANEL);

        CS_StartTour packet = new CS_StartTour();
        packet.tourIndex = curInfo.tour_index;
        packet.tourMode = selectedMode;
        packet.target_code = selectedUserCode;
        string jsonString = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "TOUR/StartTour.aspx", jsonString, StartTourResponseFunc, false, true);
	}

    /// <summary>
    /// 토너먼트 입장
    /// </summary>
    IEnumerator StartTourResponseFunc(WWW www)
    {
        yield return www;

		// Hidden before any other check, so the overlay is removed on every outcome: success,
		// server error, decode failure or transport error.
		LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_PANEL);

        if (www.error == null)
        {
            SC_StartTour spacket = LitJson.JsonMapper.ToPacketObject<SC_StartTour>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (spacket != null)
            {
                if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                }
                else if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
                {
                    // Copies the values of the bot data dictionary into a list. The order follows
                    // the dictionary's enumeration, and the keys are dropped.
                    List<List<Shared.RoomUserInfo>> botDatasList = new List<List<Shared.RoomUserInfo>>(spacket.botDatas.Values);
                    CommonDataCenter.m_BotDataList = botDatasList;
                    CommonDataCenter.m_PlayerOrder = spacket.playerOrder;
                    CommonDataCenter.GameMode = eGameMode.StageModeGame;
                    CommonDataCenter.GameModeGlobal = eGameModeGlobal.TOUR;
                    CommonDataCenter.m_TourModeData.game_idx = curInfo.tour_index;

                    // Resets the shot setup before writing the skill count from the server, so the
                    // reset does not wipe that count.
                    CommonDataCenter.m_progressGameInfo.shot_init.Reset();
                    CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count = spacket.usableSkillCount;
                    CommonDataCenter.m_progressHoleScore.Reset(CommonDataCenter.m_StageModeData.current_hole_idx);

                    CommonDataCenter.m_TourModeData.maplist_idx = 0;
                    CommonDataCenter.m_TourModeData.map_info = Global_TourMapTable.GetMapList(Global_TourModeTable.GetInfo(curInfo.tour_index).map_pattern);	// the holes, which the loading screen shows before the round reads them
                    // The rank dictionary is rebuilt on each start. It gets the player's own data
                    // from the slot filled by the rank response, then the chosen opponent's data.
                    CommonDataCenter.m_TourModeData.playerRankDict.Clear();
                    
                    // 유저정보 넣어주기
                    Global_TourRankData myRankData = Detail_MyGameDetail.GetRankData();
                    CommonDataCenter.m_TourModeData.playerRankDict.Add(myRankData.user_code, myRankData);

                    // Only a real target code above zero adds an opponent. The no-target challenge
                    // with code 0 leaves just the player's entry and does not set
                    // challengeUserCode here.
                    if (selectedUserCode > 0)
                    {
                        CommonDataCenter.m_TourModeData.challengeUserCode = selectedUserCode;

                        List<Global_TourRankData> targetDataList = null;

                        if (selectedMode == eTourMode.CHALLENGE)
                        {
                            targetDataList = List_RivalsData;
                        }
                        else
                        {
                            targetDataList = List_RevengersData;
                        }

                        // Searches the current mode's list for the selected code and stops at the
                        // first match. If nothing matches, only the player's entry is present.
                        for (int i = 0; i < targetDataList.Count; ++i)
                        {
                            Global_TourRankData tmpRankData = targetDataList[i];
                            if (tmpRankData.user_code == selectedUserCode)
                            {
                                CommonDataCenter.m_TourModeData.playerRankDict.Add(tmpRankData.user_code, tmpRankData);
                                break;
                            }
                        }
                    }

                    CommonDataCenter.m_licence_idx = 0;

                    // Wind values are written both to the shared environment and to the shot
                    // setup.
                    CommonDataCenter.game_environment.wind_dir = spacket.gameEnvironment.wind_dir;
                    CommonDataCenter.game_environment.wind_speed = spacket.gameEnvironment.wind_speed;
                    CommonDataCenter.game_environment.events = spacket.gameEnvironment.events;

                    CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = spacket.gameEnvironment.wind_dir;
                    CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = spacket.gameEnvironment.wind_speed;

                    CommonDataCenter.m_userInfo.picked_random_box = 0;

                    CommonDataCenter.m_IsVsModeSkip = true;

                    SoundManager.PlayEffectSound(eEffectSound.BUTTON_GO);
                    SoundManager.StopBGMStageMain();

                    // 재화 사용 처리.
                    CommonDataCenter.SetTEEPEG(spacket.token);
                    CommonDataCenter.SetGOLD(spacket.money);
                    // Refreshes the top bar so it shows the balances just set from the response.
                    CommonTopMenuGlobal.UpdateTopMenu();

					// 이번에 획득한 별
					CommonDataCenter.m_TourModeData.aquired_star = spacket.star;

                    // The scene load is requested before the log below is built, so the log's
                    // MyTee and MyGold read the balances already set from the response.
                    SceneChanger.instance.LoadLevel("Scene_InGameGlobal");


                    #region Game start log

                    // 게임시작 로그 
                    BelmeLia.LOG_GAME_GAMESTART logbody = new BelmeLia.LOG_GAME_GAMESTART();
                    logbody.PlayKey = spacket.gameSeq;    //플레이 고유키(not null) ※ 로그 19. 게임 종료 시 같은 키값
                    logbody.PlayMode = ((int)spacket.playMode).ToString();     // 현재 기획에서 로그 사양과 다른데, 플레이 모드(0 : 일반 , 1 : 소셜)
                    logbody.Stage = curInfo.tour_index;  // 스테이지 번호(not null)
                    logbody.Level = CommonDataCenter.m_userInfo.GetLevel();  // 유저 레벨(not null)
                    logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();  //유저 그레이드(not null)
                    logbody.TopClear = CommonDataCenter.m_slog_TopClear;  // 최대 클리어 홀(not null)
                    logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;  // 가장 최근 플레이한 홀(not null)
                    logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;  // 가장 최근 플레이 한 홀의 결과 S or F(not null)
                    logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;  // 게임 총 플레이 횟수(not null)
                    logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin;  // 착용한 스킨(not null)
                    logbody.AutoPlay = "N";  // 자동플레이 여부(not null)
                    logbody.UseTee = 1;  // 게임 시작 시 사용하는 티페그(not null)
                    logbody.UseGold = 0;  // 게임 시작 시 사용하는 골드(not null)
                    logbody.UseCash = 0;  // 게임 시작 시 사용하는 캐시(not null)
                    logbody.MyTee = CommonDataCenter.GetTEEPEG(); // 보유 티페그(not null)
                    logbody.MyGold = CommonDataCenter.GetGOLD();  // 보유 골드
                    logbody.MyCash = CommonDataCenter.GetCASH();  // 보유 캐시
                    CommonDataCenter.m_slog_GetStoneLv1.Init();

                    BelmeLiaManager.Instance.SendLog_GAME_GAMESTART(logbody);
                    CommonDataCenter.m_slog_GameSeq = spacket.gameSeq;
                    #endregion Game start log
                }
                else
                {
                    // Both grade errors show the tour's full minimum-to-maximum grade range from
                    // the table, inside the generic error text.
                    if (spacket.error_info.error_code == Shared.eErrorCode.ERR_GRADE_IS_LOWER_THAN_ENTER_TOUR_MIN)
                    {
                        Global_TourMode_Info tourTableInfo = Global_TourModeTable.GetInfo(curInfo.tour_index);
                        string gradeRangeStr = string.Format(Localization.Get("PVP_TOUR_DESC_GRADE_RANGE"), NSUtils.ToStringGradeCD(tourTableInfo.grade_range_min), NSUtils.ToStringGradeCD(tourTableInfo.grade_range_max));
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
                        // Sets is_open to 0 on the shared TourLiveInfo. The info popup's Update
                        // then reports this tour as LOCKED for as long as that object is reused.
                        curInfo.is_open = 0;
                        PopupManager.ViewPopup1(Localization.Get("ERR_TOUR_GAME_NO_VACANCY_NOW"), null);
                    }
					else
                    {
						// Any other code is shown by using its enum name as the localization key,
						// then reported.
						PopupManager.ViewPopup1 (Localization.Get (spacket.error_info.error_code.ToString ()), null, PopupColorType.Yellow, false);
						PacketManager.Instance.SendErrorReport (spacket.error_info);
                    }
                }
            }
            else
            {
                PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"), null);
            }

        }
    }

	/// <summary>
	/// Opens the help popup only if its panel is found; otherwise the tap just plays the sound.
	/// </summary>
	public void OnButton_Help()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        UIPanel panel = PanelManager.GetPanel("Popup_PVPTourGameHelp");
        if (panel != null)
        {
            Popup_PVPTourGameHelp helpPopup = panel.GetComponent<Popup_PVPTourGameHelp>();
            helpPopup.ShowPopup();
        }
	}

    /// <summary>
    /// Switching mode clears the pick, so a code chosen from the revenge list is never sent as a
    /// challenge target. Tapping the tab that is already active does nothing beyond the sound.
    /// </summary>
    public void OnButton_Challenge()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (selectedMode == eTourMode.REVENGE)
        {
            selectedUserCode = -1;
            selectedMode = eTourMode.CHALLENGE;
            RefreshPlayerList();            
        }
    }

    /// <summary>
    /// Mirror of OnButton_Challenge for revenge mode: it clears the pick and shows the revengers
    /// list.
    /// </summary>
    public void OnButton_Revenge()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        
        if (selectedMode == eTourMode.CHALLENGE)
        {
            selectedUserCode = -1;
            selectedMode = eTourMode.REVENGE;
            RefreshPlayerList();            
        }
    }

	/// <summary>
	/// Called by the wrap content for a tapped row. Only the user code is kept;
	/// StartTourResponseFunc looks up the full rank data again from the current mode's list.
	/// </summary>
	private void OnAction_SelectedUser(Slot_TourGameDetail slot)
	{
		Global_TourRankData rankData = slot.GetRankData ();
		selectedUserCode = rankData.user_code;
	}
}
