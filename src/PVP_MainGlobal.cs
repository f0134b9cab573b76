/*
 * Runs the PVP lobby screen. Start fills the player summary from CommonDataCenter, acts on the
 * panel SceneChanger recorded as last, and requests the battle record list. Handling that reply
 * fills the results popup and then requests daily missions, whose reply lights the record and
 * mission badges through CheckRemainReward. The start buttons run a PVP_StartButton check, then
 * either enter matching through PVPConnector and show the matching popup, or store a retry as the
 * connector's SuccessAction and start a reconnect. CallBack_Friendly sets isOpenedPVPMainPanel,
 * which turns Back and Home into a confirmed room leave instead of a scene change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using LitJson;
using Shared;
using GARVEDEX;

public class PVP_MainGlobal : MonoBehaviour {

	/// <summary>
	/// Points at the live lobby between Awake and OnDestroy; null before and after.
	/// </summary>
	public static PVP_MainGlobal instance = null;

	[SerializeField] public CommonTopMenuGlobal topMenu;

	/// <summary>
	/// Both side groups are hidden while the friendly room view is open and shown again when it
	/// closes, see CallBack_Friendly.
	/// </summary>
	[SerializeField] public GameObject gameObject_Left;
	[SerializeField] public GameObject gameObject_Right;
	[SerializeField] public GameObject gameObject_SeasonPrize;

	[SerializeField] public UISprite Sprite_Grade;
	[SerializeField] public UISprite Sprite_GradeLevel;

	[SerializeField] public UILabel Text_NickName;
	[SerializeField] public UILabel Text_GradeName;
	[SerializeField] public UILabel Text_WinCount;
	[SerializeField] public UILabel Text_WinningSteake;
	[SerializeField] public UILabel Text_CumulativePrize;
	[SerializeField] public UILabel Text_SeasonPrize;
	[SerializeField] public UILabel Text_SeasonDesc;

	private long selected_game_id = 0;

	[SerializeField] public GameObject newRecordObject;
	[SerializeField] public GameObject newMissionRewardObject;
	/// <summary>
	/// Null until the first records reply; afterwards it is the same list object that reply sorted,
	/// highest order first, and CheckRemainReward scans it for takeEnable.
	/// </summary>
	public List<Global_BattleRecord> pvpRecordList;

	private string currentLanguage = string.Empty;

	/// <summary>
	/// Indexed by mode: 0 is checked by the 3-hole start, 1 by the 9-hole start, 2 by the friendly
	/// start.
	/// </summary>
	[SerializeField] public PVP_StartButton[] startObjects;
	/// <summary>
	/// SetInfoData hides entries 0 and 2 and shows entry 1 only for low grades; any further entries
	/// are left as they are.
	/// </summary>
	[SerializeField] public PVP_MatchUnlock[] unlockObjects;

	/// <summary>
	/// Filled by position from the 19 strings built in OnEnable, so this array must not hold more
	/// than 19 labels and its order must match that list.
	/// </summary>
	[SerializeField] public UILabel[] labelTexts;

	private bool isOpenedPVPMainPanel = false;

	/// <summary>
	/// When true, OnClick_Result fetches fresh records before showing the popup; the records reply
	/// clears it.
	/// </summary>
	private bool isReceiveEndGameNotify = false;
	/// <summary>
	/// Asks the next records reply to open the results popup once its items are filled; set when
	/// arriving from the new-result popup or when OnClick_Result has to refetch.
	/// </summary>
	private bool isClickPVPRecord = false;
	
	private Popup_PVPReward popup_PVPReward = null;
	private PVP_Popup_ViewResult popup_ViewResult = null;
	public GameObject Box_StoreBotData3Hole;
	public GameObject Box_StoreBotData9Hole;
	public UILabel Label_MapGroup3Hole;
	public UILabel Label_MapGroup9Hole;

	/// <summary>
	/// Hole count of the game whose detail was last requested; 3 or fewer picks the 3-hole
	/// scoreboard, anything larger the 9-hole one.
	/// </summary>
	private int currentResultHoleCount = 1;

	private void OnEnable()
	{
		// Labels are rebuilt only when the language differs from the one last applied, so
		// re-enabling in the same language does no work.
		if(Localization.language.CompareTo(currentLanguage) != 0)
		{
			currentLanguage = Localization.language;

			// Entry order must match labelTexts. The win line uses 0 wins and 0% as placeholder
			// values, and entry 10 is left blank.
			string[] strLabels = {
				string.Format(Localization.Get("PVP_MAIN_WIN"), 0, "[FFFF00]0%[FFFFFF]"),
				Localization.Get("PVP_MAIN_ACCRUED_PRIZE"),
				Localization.Get("PVP_MAIN_RANKING"),
				Localization.Get("PVP_MAIN_MATCH_RESULTS"),

				Localization.Get("PVP_MAIN_3_HOLE_DESC"),
				Localization.Get("PVP_MAIN_9_HOLE_DESC"),
				Localization.Get("PVP_MAIN_FRIENDLY_DESC"),

				Localization.Get("MAIN_GAME_START"),
				Localization.Get("MAIN_GAME_START"),
				Localization.Get("MAIN_GAME_START"),

				string.Empty,
				Localization.Get("PVP_MAIN_9_HOLE_LOCK"),
				Localization.Get("PVP_MAIN_FRIENDLY_LOCK"),

				Localization.Get("PVP_MAIN_3_HOLE"),
				Localization.Get("PVP_MAIN_9_HOLE"),
				Localization.Get("PVP_MAIN_FRIENDLY"),
				Localization.Get("PVP_MAIN_WINNING_STREAK"),
				Localization.Get("PROFILE_INFO_RECORD_TITLE_2"),
				Localization.Get("PVP_MAIN_MISSION")
			};

			for (int i = 0; i < labelTexts.Length; i++)
			{
				labelTexts[i].text = strLabels[i];
			}
		}
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		// Both badges start hidden and are lit later by CheckRemainReward.
		newRecordObject.SetActive(false);
		newMissionRewardObject.SetActive(false);

		SetInfoData();

		// Coming back from the ranking panel skips the records request, and since the mission
		// request is chained off the records reply, missions are not fetched either.
		if (SceneChanger.instance.m_strLastPanel != "Panel_PVPRanking" )
			SendPKS_CS_GetPVPRecords();

		if (SceneChanger.instance.m_strLastPanel != string.Empty)
		{
			switch (SceneChanger.instance.m_strLastPanel)
			{
				// Reopens the ranking panel and reloads its data, the same steps as
				// OnClick_Ranking.
				case "Panel_PVPRanking":
				{
					UIPanel rankingPanel = PanelManager.GetPanel("Panel_PVPRanking");
					if (rankingPanel != null)
					{
						Panel_PVPRanking panelPVPRanking = rankingPanel.GetComponent<Panel_PVPRanking>();
						if ( panelPVPRanking != null)
						{
							panelPVPRanking.gameObject.SetActive(true);
							panelPVPRanking.GetRanking(true);
						}
					}
				}
				break;

				// The results popup is not opened here; the flag makes the records reply requested
				// above open it once its items are in.
				case "POPUP2_PVP_NEW_RESULT":
				{
					isClickPVPRecord = true;
				}
				break;

				default:
				{
					// Any other recorded name is simply shown as a panel.
					PanelManager.ShowPanel(SceneChanger.instance.m_strLastPanel, true);
				}
				break;
			}

			// Cleared so the return target is acted on only once.
			SceneChanger.instance.m_strLastPanel = string.Empty;
		}

		// 알림 팝업의 확인으로 넘어온 경우 미션 창을 연다 (Manager_EventNotify.OnMsg_OK).
		if (CommonDataCenter.IsNeedToShowPVPAchievement)
		{
			CommonDataCenter.IsNeedToShowPVPAchievement = false;
			OnClick_ViewMission();
		}

		// A set invite flag opens the friendly room view straight away; false runs the same call
		// to show the normal lobby and clear the flag.
		CallBack_Friendly(CommonDataCenter.m_IsFriendlyInvite);

		// The update notice is shown only on a normal entry, not when arriving by invite.
		if (CommonDataCenter.m_IsFriendlyInvite == false)
			Popup_UpdateNotice.ShowPopup();
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Builds the player summary from the stored tournament data. GetGrade returns a pair of
	/// indexes used for the icon and level sprite names, and the first index also gates the 9-hole
	/// lock below; the grade name comes separately from BattleGradeRange for the same prize money.
	/// </summary>
	public void SetInfoData()
	{
		int level = CommonDataCenter.GetLevel();
		
		UserInfo userInfo = CommonDataCenter.m_userInfo;
		GolfTournament tournament = userInfo.golfTournament;
		int v_prizeMoney = tournament.prizeMoney;

		int[] g = NSUtils.GetGrade(v_prizeMoney);

		Sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[g[0]];
		Sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[g[1]];

		GradeRangeItem gri = BattleGradeRange.GetGradeByPrizeMoney(v_prizeMoney);
		Text_GradeName.text = string.Format("{0} {1}", Localization.Get(gri.gradeName), gri.gradeLevel);

		Text_NickName.text = userInfo.gameNick;
		// n0 gives thousands separators with no decimals, e.g. 1234567 shows as 1,234,567 in an
		// English culture.
		Text_CumulativePrize.text = string.Format("{0:n0}", v_prizeMoney);

		string rate = string.Empty;
		// Rate is wins over games played: 6 wins in 9 games shows 66.7%. With no wins it shows 0%.
		if( tournament.playcount[(int)eBattleWinLose.PLAY] > 0 && tournament.playcount[(int)eBattleWinLose.WIN] > 0 )
		{
			// Multiplying by 100f before dividing keeps the fraction; integer division would turn
			// 1 win in 3 into 0.
			rate = string.Format("[FFFF00]{0:0.0}%[FFFFFF]", ( tournament.playcount[(int)eBattleWinLose.WIN] * 100f ) / tournament.playcount[(int)eBattleWinLose.PLAY] );
		}
		else
		{
			rate = "[FFFF00]0%[FFFFFF]";
		}

		Text_WinCount.text = string.Format(Localization.Get("PVP_MAIN_WIN"), tournament.playcount[(int)eBattleWinLose.WIN], rate );

		Text_WinningSteake.text = tournament.consecutive[(int)eRecentConsecutive.WIN].ToString();

        // Only hides the season prize group; nothing in this method shows it again.
        if (!CommonDataCenter.m_userInfo.golfTournament.SeasonOn())
        {
            gameObject_SeasonPrize.SetActive(false);
        }

        for (int i = 0; i < unlockObjects.Length; i++)
		{
			// The 3-hole and friendly locks are always off; the 9-hole lock stays up while the
			// first grade index is below 3, e.g. index 2 shows it and index 3 hides it.
			if (i == 0 || i == 2)	// Hole3, Match
				unlockObjects[i].gameObject.SetActive(false);
			else if(i == 1)
				unlockObjects[i].gameObject.SetActive(g[0] < 3 ? true : false);
		}
	}

	/// <summary>
	/// Asks the server for the player's PVP mission list; DailyMissionResponseFunc handles the
	/// reply.
	/// </summary>
	public void SendDailyMission()
    {
		CS_PVPMissionInfoGet protoInfoGet = new CS_PVPMissionInfoGet();
		string strJson = JsonMapper.ToPacketJson(protoInfoGet,PacketManager.Instance.asy,PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/PVPMissionInfoGet.aspx", strJson, DailyMissionResponseFunc);
	}

	/// <summary>
	/// On success replaces the shared mission list and refresh time, then recomputes both badges. A
	/// transport error, a null packet or any error code ends quietly and leaves earlier data in
	/// place.
	/// </summary>
	private IEnumerator DailyMissionResponseFunc(WWW www)
	{
		yield return www;

		if(www.error == null)
		{
			SC_PVPMissionInfoGet packet = JsonMapper.ToPacketObject<SC_PVPMissionInfoGet>(www.text,PacketManager.Instance.asy,PacketManager.Instance.compressCD);
			if (packet != null)
			{
				if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
				{
					yield break;				
				}

				CommonDataCenter.m_dailyMission = packet.missions;
				CommonDataCenter.m_refresh_datetime = packet.refresh_datetime;

				CheckRemainReward();
			}
        }
	}

	/// <summary>
	/// Requests the battle record list; the handler below fills the results popup and chains the
	/// mission request.
	/// </summary>
	public void SendPKS_CS_GetPVPRecords()
	{
		CS_GetRecords protoPKS_CS_GetPVPRecords = new CS_GetRecords();
		
		string strJson = LitJson.JsonMapper.ToPacketJson( protoPKS_CS_GetPVPRecords, PacketManager.Instance.asy, PacketManager.Instance.compressCD );
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "RECORD/GetRecords.aspx", strJson, GetPVPRecordsResponseFunc);
	}
	
	private IEnumerator GetPVPRecordsResponseFunc(WWW www)
	{
		yield return www;
		
		// A transport error skips this block but still reaches the mission request at the end;
		// every early exit inside the block skips it.
		if( www.error == null )
		{
			// Only yield break appears inside the try, since C# does not allow yield return in a
			// try that has a catch.
			try
			{
				var packet = LitJson.JsonMapper.ToPacketObject<SC_GetRecords>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD );
				if( packet == null || packet.error_info == null )
				{
					yield break;
				}

				// A memcached error shows its own popup; every other error code is passed to
				// SendErrorReport. Either way the coroutine ends without fetching missions.
				if( packet.error_info.error_code != eErrorCode.ERR_SUCCEED )
				{
					if( packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR )
					{
						PacketManager.Instance.ShowMemcachedErrorPopup();
						yield break;
					}
					PacketManager.Instance.SendErrorReport( packet.error_info );
					yield break;
				}
				
				// pvpRecordList and records are the same list, so the sort on the next line
				// reorders both.
				List<Global_BattleRecord> records = packet.records;
				pvpRecordList = records;
				records.Sort(new RecordOrderComparer());

				// The popup is found lazily and given a back-reference to this lobby;
				// OnClick_Result does the same, whichever runs first.
				if( popup_ViewResult == null )
				{
					var panel = PanelManager.GetPanel( "Popup_ViewResult" );
					if (panel != null)
					{
						popup_ViewResult = panel.GetComponent<PVP_Popup_ViewResult>();
						popup_ViewResult.pvpMain = this;
					}
				}

				// Items are added in sorted order, highest order value first.
				for( int idx = 0; idx < records.Count; ++idx )
				{
					popup_ViewResult.SetResultItem( records[idx] );
				}

				popup_ViewResult.Set_EmptyLabel(records.Count);

				if( isReceiveEndGameNotify )
				{
					isReceiveEndGameNotify = false;
				}

				// Opens the popup only after its items are set, when a caller asked for it through
				// isClickPVPRecord.
				if (isClickPVPRecord)
				{
					isClickPVPRecord = false;
					popup_ViewResult.gameObject.SetActive(true);
				}
			}
			catch (Exception ex)
			{
				// Logged and swallowed; the mission request at the end still runs.
				NSUtils.Log( "GetPVPRecordsResponseFunc Exception : " + ex.Message + ", " + ex.StackTrace, eHTMLColor.red);
			}
		}

		// 데일리미션 받기
		SendDailyMission();
	}

	/// <summary>
	/// Sends the detail request for one game and remembers its hole count for the reply handler,
	/// which uses it to pick the scoreboard.
	/// </summary>
	public void ShowPVPResult(long gameId, int holeCount)
	{
		SendPKS_CS_GetRecordDetail( gameId );

		currentResultHoleCount = holeCount;
	}

	public void SendPKS_CS_GetRecordDetail( long game_id )
	{	
		CS_GetRecordDetail protoPKS_CS_GetRecordDetail = new CS_GetRecordDetail();
		protoPKS_CS_GetRecordDetail.seqGameID = game_id;
		string strJson = LitJson.JsonMapper.ToPacketJson( protoPKS_CS_GetRecordDetail, PacketManager.Instance.asy, PacketManager.Instance.compressCD );
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "RECORD/GetRecordDetail.aspx", strJson, GetPVPRecordDetailResponseFunc);
	}
	
	/// <summary>
	/// Loads one game's detail into a scoreboard: hole counts up to 3 use InGame_Scoreboard3 and
	/// larger ones InGame_Scoreboard9, e.g. 1 or 3 holes go to the first and 6 or 9 to the second.
	/// This handler does not activate the panel itself.
	/// </summary>
	private IEnumerator GetPVPRecordDetailResponseFunc(WWW www)
	{
		yield return www;
		
		if( www.error == null )
		{
			var packet = LitJson.JsonMapper.ToPacketObject<SC_GetRecordDetail>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD );
			if( packet == null || packet.error_info == null )
			{
				yield break;
			}
			
			if( packet.error_info.error_code != eErrorCode.ERR_SUCCEED )
			{
				if( packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR )
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}
				PacketManager.Instance.SendErrorReport( packet.error_info );
				yield break;
			}

			UIPanel panel = null;
			if (currentResultHoleCount <= 3)
			{
				panel = PanelManager.GetPanel("InGame_Scoreboard3");
			}
			else
			{
				panel = PanelManager.GetPanel("InGame_Scoreboard9");
			}

			if (panel != null)
			{
				Panel_Scoreboard scoreboard = panel.GetComponent<Panel_Scoreboard>();
				if (scoreboard != null)
				{
					scoreboard.SetData(packet.themeCode, packet.mapIDs, packet.records, packet.statistics);
				}
			}
		}
	}

	/// <summary>
	/// Sorts records by order, largest first: orders 5, 9, 7 come out as 9, 7, 5. Equal orders
	/// compare as 0, and List.Sort is not stable, so their relative order may change.
	/// </summary>
	private class RecordOrderComparer : IComparer<Global_BattleRecord>
	{
		public RecordOrderComparer(){}
		
		public int Compare(Global_BattleRecord f1, Global_BattleRecord f2)
		{
			if( f1.order == f2.order )
				return 0;			
			else if( f1.order > f2.order )
				return -1;
			
			return 1;
		}
	}

	/// <summary>
	/// Finds the reward popup on first use and caches it. If the panel is missing the method
	/// returns before anything is requested and onComplete is not stored.
	/// </summary>
	public void GetPVPReward(string gameId, Action onComplete)
	{
		if (popup_PVPReward == null)
		{
			UIPanel panel = PanelManager.GetPanel("Popup_PvpReward");
			if (panel == null)
			{
				return;
			}
			else
			{
				popup_PVPReward = panel.GetComponent<Popup_PVPReward>();
			}
		}

		popup_PVPReward.GetPVPReward(gameId, true);
		popup_PVPReward.onComplete = onComplete;
	}

	/// <summary>
	/// Marks every record whose game ID appears in the given rewards as no longer claimable. For
	/// each record the inner loop stops at the first matching reward; pvpRecordList must already be
	/// set.
	/// </summary>
	private void GetRewardSuccessList(List<Global_BattleReward> gameRewards)
	{
		pvpRecordList.ForEach(
			delegate (Global_BattleRecord record)
			{
				for (int i = 0; i < gameRewards.Count; i++)
				{
					Global_BattleReward brvd = gameRewards[i];
					if (record.seqGameID == brvd.seqGameID)
					{
						record.takeEnable = false;
						break;
					}
				}
			}
		);
	}

	/// <summary>
	/// Recomputes both badges from scratch. The record badge lights if any non-null record has
	/// takeEnable; the mission badge lights for the first mission that is cleared but not rewarded,
	/// e.g. cleared 1 and rewarded 1 is skipped, cleared 1 and rewarded 0 lights it. m_dailyMission
	/// must be non-null.
	/// </summary>
	public void CheckRemainReward()
	{
		newRecordObject.SetActive(false);

        // 리워드 체크
        if (pvpRecordList != null)
		{
			for (int i = 0; i < pvpRecordList.Count; i++)
			{
				Global_BattleRecord record = pvpRecordList[i];
				if (record != null && record.takeEnable == true)
				{
					newRecordObject.SetActive(true);
					break;
				}
			}
		}

		newMissionRewardObject.SetActive(false);

		for (int i = 0; i < CommonDataCenter.m_dailyMission.Count; i++)
		{
			MissionDailyUserData missionData = CommonDataCenter.m_dailyMission[i];
			if (missionData != null &&
				missionData.isCleared > 0)
			{
				if (missionData.isRewarded > 0)
				{
					continue;
				}

				newMissionRewardObject.SetActive(true);
				break;
			}
		}
	}

	#region UI actions.

	/// <summary>
	/// In the friendly room, Back asks for confirmation and then leaves the room through
	/// PVPConnector, or shows a network popup when offline; otherwise it returns to the previous
	/// pushed scene, or loads the main scene when no pushed scene is returned.
	/// </summary>
	public void OnClick_Back()
	{
		if (isOpenedPVPMainPanel)
		{
			SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
			PopupManager.ViewPopup2(Localization.Get("POPUP2_43"),
			() =>
			{
				if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null, PopupColorType.Blue);
				}
				else
				{
					PVPConnector.Instance.SendLeaveRoom();
				}
			},
			null, // cancelAction
			PopupColorType.Yellow);
		}
		else
		{
			SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

			string lastLevel = SceneChanger.instance.GetLatestStackPushedLevel();
			if ( lastLevel == null )
			{
				SceneChanger.instance.LoadLevel("Scene_MainGlobal");
			}
			else
			{
				SceneChanger.instance.LoadBeforeScene(string.Empty);
			}
		}
	}

	/// <summary>
	/// Same room handling as Back; outside the room it clears the whole scene stack before loading
	/// the main scene.
	/// </summary>
	public void OnClick_Home()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (isOpenedPVPMainPanel)
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP2_43"),
			() =>
			{
				if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null, PopupColorType.Blue);
				}
				else
				{
					PVPConnector.Instance.SendLeaveRoom();
				}
			},
			null, // cancelAction
			PopupColorType.Yellow);
		}
		else
		{
			#region local backup
			
			SceneChanger.instance.PopAllScene();
			SceneChanger.instance.LoadLevel("Scene_MainGlobal");
			
			#endregion
		}
	}
	
	public void OnClick_ViewRanking()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		PanelManager.ShowPanel("Popup_ViewRanking", true);
	}

	public void OnClick_ViewMission()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		PanelManager.ShowPanel("Popup_ViewMission", true);
	}

	public void OnClick_Ranking()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		UIPanel panel = PanelManager.GetPanel("Panel_PVPRanking");
		if (panel != null)
		{
			Panel_PVPRanking panelPVPRanking = panel.GetComponent<Panel_PVPRanking>();
			if (panelPVPRanking != null)
			{
				panelPVPRanking.gameObject.SetActive(true);
				panelPVPRanking.GetRanking(true);
			}
		}
	}

	/// <summary>
	/// Binds the results popup on first use. With an end-game notify pending, the records are
	/// fetched again and the reply opens the popup; otherwise the popup is shown with the items it
	/// already holds.
	/// </summary>
	public void OnClick_Result()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		UIPanel panel = PanelManager.GetPanel( "Popup_ViewResult" );
		if (panel != null)
		{
			if (popup_ViewResult == null)
			{
				var script = panel.GetComponent<PVP_Popup_ViewResult>();
				if (script != null)
				{
					popup_ViewResult = script;
					popup_ViewResult.pvpMain = this;
				}
			}

			if (isReceiveEndGameNotify)
			{
				isClickPVPRecord = true;
				SendPKS_CS_GetPVPRecords();
			}
			else
			{
				NGUITools.SetActive(panel.gameObject, true);
			}
		}
	}
	
	/// <summary>
	/// Loads the shop with this scene pushed on the SceneChanger stack and switches from stage to
	/// lobby music.
	/// </summary>
	public void OnClick_Shop()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		SceneChanger.instance.LoadLevelAndPushStack("Scene_ShopGlobal");
		SoundManager.StopBGMStageMain();
		SoundManager.StartBGMLobby();
	}
	
	public void OnClick_Locker()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
	}

	/// <summary>
	/// Enters 3-hole matching for the given map group when the connection is alive, and opens the
	/// matching popup with SendMatchCancel as its cancel action. Otherwise it stores
	/// OnClick_3HoleStart as the connector's retry and starts a reconnect; that retry repeats the
	/// start check and uses group 0.
	/// </summary>
	void _Start3Hole(short groupId)
	{
		SoundManager.PlayEffectSound(eEffectSound.JOIN_PVP);

		if (PVPConnector.Instance.CheckAliveAndReconnect())
		{
			PVPConnector.Instance.SendMatchEntrance(3, groupId);

			UIPanel panelPVPMatch = PanelManager.GetPanel("Popup_PVPMatch");
			if (panelPVPMatch != null)
			{
				PVP_Popup_Match script = panelPVPMatch.GetComponent<PVP_Popup_Match>();
				if (script != null)
				{
					script.gameObject.SetActive(true);
					script.SetData(PVPConnector.Instance.SendMatchCancel);
				}
			}
		}
		else
		{
			PVPConnector.Instance.SuccessAction = new Action(OnClick_3HoleStart);
			PVPConnector.Instance.SetPVPStatus(PVPConnector.ePVPLOGINSTATUS.RECONNECT_START);
		}
	}

	public void OnClick_3HoleStart()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// StartCheck returns null when the mode can start. Any other string is kept and, if the
		// player confirms the popup, sent to the top menu as a Unity SendMessage method name.
		string strMsg = startObjects[0].StartCheck();
		if (strMsg != null)
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP2_03"),
			() =>
			{
				if (topMenu != null)
				{
					topMenu.SendMessage(strMsg);
				}
			}, // okAction
			null, // cancelAction
			PopupColorType.Yellow);

			return;
		}

		_Start3Hole(0);
	}

	/// <summary>
	/// The map group comes from the label text; text that is not a whole number in short range ends
	/// silently, e.g. "12" gives group 12 and "40000" fails. Unlike the normal start, no StartCheck
	/// or button sound runs first.
	/// </summary>
	public void OnClick_3HoleStoreBotData()
	{
		short mapGroupId = 0;
		if (short.TryParse(Label_MapGroup3Hole.text, out mapGroupId) == false)
		{
			return;
		}

		CommonDataCenter.isEditingBotData = true;
		_Start3Hole(mapGroupId);
	}

	/// <summary>
	/// Same flow as _Start3Hole with a hole count of 9; the reconnect retry goes through
	/// OnClick_9HoleStart with group 0.
	/// </summary>
	void _Start9Hole(short groupId)
	{
		SoundManager.PlayEffectSound(eEffectSound.JOIN_PVP);

		if (PVPConnector.Instance.CheckAliveAndReconnect())
		{
			PVPConnector.Instance.SendMatchEntrance(9, groupId);

			UIPanel panelPVPMatch = PanelManager.GetPanel("Popup_PVPMatch");
			if (panelPVPMatch != null)
			{
				PVP_Popup_Match script = panelPVPMatch.GetComponent<PVP_Popup_Match>();
				if (script != null)
				{
					script.gameObject.SetActive(true);
					script.SetData(PVPConnector.Instance.SendMatchCancel);
				}
			}
		}
		else
		{
			PVPConnector.Instance.SuccessAction = new Action(OnClick_9HoleStart);
			PVPConnector.Instance.SetPVPStatus(PVPConnector.ePVPLOGINSTATUS.RECONNECT_START);
		}
	}

	public void OnClick_9HoleStart()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		string strMsg = startObjects[1].StartCheck();
		if( strMsg != null)
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP2_03"),
			() =>
			{
				if (topMenu != null)
				{
					topMenu.SendMessage(strMsg);
				}
			}, // okAction
			null, // cancelAction
			PopupColorType.Yellow);

			return;
		}

		_Start9Hole(0);
	}

	/// <summary>
	/// Parses the 9-hole map group the same way as the 3-hole version and enters matching with it.
	/// </summary>
	public void OnClick_9HoleStoreBotData()
	{
		short mapGroupId = 0;
		if (short.TryParse(Label_MapGroup9Hole.text, out mapGroupId) == false)
		{
			return;
		}

		_Start9Hole(mapGroupId);
	}

	/// <summary>
	/// Same start check as the other modes, but a live connection creates a friendly room instead
	/// of entering matching; the reconnect retry calls this method again.
	/// </summary>
	public void OnClick_FriendlyStart()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		string strMsg = startObjects[2].StartCheck();
		if (strMsg != null)
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP2_03"),
			() =>
			{
				if (topMenu != null)
				{
					topMenu.SendMessage(strMsg);
				}
			}, // okAction
			null, // cancelAction
			PopupColorType.Yellow);

			return;
		}

		if (PVPConnector.Instance.CheckAliveAndReconnect())
		{
			PVPConnector.Instance.SendCreateRoom();
		}
		else
		{
			PVPConnector.Instance.SuccessAction = new Action(OnClick_FriendlyStart);
			PVPConnector.Instance.SetPVPStatus(PVPConnector.ePVPLOGINSTATUS.RECONNECT_START);
		}
	}

	/// <summary>
	/// Switches between the lobby and the friendly room view: true hides both side groups, shows
	/// PVP_Friendly and makes Back and Home leave the room; false reverses all of it.
	/// </summary>
	public void CallBack_Friendly(bool isStart)
	{
		isOpenedPVPMainPanel = isStart;

		gameObject_Left.SetActive(!isStart);
		gameObject_Right.SetActive(!isStart);

		PanelManager.ShowPanel("PVP_Friendly", isStart);

		// The invite flag is only cleared here, on closing; opening leaves it as set.
		if( !isStart )
			CommonDataCenter.m_IsFriendlyInvite = isStart;
	}

	#endregion
}
