/*
 * Drives scene changes and Escape-key handling for the whole game through one persistent
 * MonoBehaviour. Callers request a scene with LoadLevel, LoadLevelAndPushStack or LoadBeforeScene.
 * These only record the destination and raise m_bBegin, and the next Update starts
 * LoadNextLevelAsync, which passes through Scene_Empty, frees unused resources and then loads the
 * destination behind the loading panel. A stack of scene names lets back navigation return to the
 * scene that pushed the current one, falling back to Scene_MainGlobal. Each frame, Update also
 * holds the PVP and chat packet flags during level loads and routes Escape to a handler for the
 * current scene. That handler closes the topmost open panel before it leaves the scene or offers
 * to quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using GARVEDEX;

public class SceneChanger : MonoBehaviour
{
	private static SceneChanger _instance;
	/// <summary>
	/// Names of scenes to return to, most recent on top. LoadLevelAndPushStack pushes,
	/// LoadBeforeScene pops and PopAllScene empties it.
	/// </summary>
	private Stack<string> m_SceneManage = new Stack<string>();
	/// <summary>
	/// Set whenever a scene change happens while PVPConnector reports a created room
	/// (m_RoomCreate).
	/// </summary>
	public bool m_bCoercionMoves;
	/// <summary>
	/// Raised by GoToLoginScene and cleared once the next load starts in LoadNextLevelAsync.
	/// </summary>
	public bool m_bCoercionLoginMove;
	/// <summary>
	/// Panel name passed to LoadBeforeScene and kept for the scene being returned to; empty by
	/// default.
	/// </summary>
	public string m_strLastPanel = string.Empty;
	/// <summary>
	/// Load request flag read once per Update. LoadLevel and FriendInfoListResponseFunc set it, and
	/// Update clears it as soon as it sees it.
	/// </summary>
	bool m_bBegin;

	/// <summary>
	/// Scene waiting to be loaded; null means no load is pending. LoadNextLevelAsync resets it to
	/// null when done.
	/// </summary>
	string m_strDestLevel;
	/// <summary>
	/// True while LoadNextLevelAsync runs, so Update does not start a second coroutine during a
	/// load.
	/// </summary>
	bool m_bLoadingCheck;

	/// <summary>
	/// Seconds spent waiting on both async loads combined, capped at 100 in LoadNextLevelAsync.
	/// </summary>
	float m_floadTimeCheck;
	AsyncOperation async;

	/// <summary>
	/// Keeps a second quit confirmation from stacking while one is shown; CallBack_Cancel clears
	/// it.
	/// </summary>
	bool m_bQuitPopupOpened = false;

	public static SceneChanger instance
	{
		get
		{
			// If it has not yet been created...
			if (_instance == null)
			{
				// ...try to find an existing instance...
				_instance = FindObjectOfType(typeof(SceneChanger)) as SceneChanger;
				// ...or failing that, create one.
				if (_instance == null)
				{
					// Adding the component runs Awake, which marks the new object
					// DontDestroyOnLoad, so it survives later scene loads.
					_instance = new GameObject("SceneChanger").AddComponent<SceneChanger>();
				}
			}

			return _instance;
		}
	}
	void Awake()
	{
		// Caps the frame rate at 45 for the whole app.
		Application.targetFrameRate = 45;
		// Hands Callback_ServerCheck to JsonMapper, which calls it with a server status value.
		JsonMapper.SetCallback_ServerCheck(Callback_ServerCheck);
		// Keeps this object alive through the Scene_Empty and destination loads that
		// LoadNextLevelAsync performs.
		DontDestroyOnLoad(this);
	}
	public void Initialize()
	{
		// Drops any pending destination, so neither OnEnable nor the next Update starts it.
		m_strDestLevel = null;
	}

	public void OnEnable()
	{
		// If a destination is still pending when the component is re-enabled, it is loaded at once
		// and synchronously, without the empty-scene pass or the loading panel.
		if (m_strDestLevel != null)
			Application.LoadLevel(m_strDestLevel);


	}
	public void LoadLevel(string strSceneName)
	{
		// A request for the scene already loaded is ignored, except for Scene_InGameGlobal and
		// Scene_Login, which may reload themselves. For example, from Scene_ShopGlobal,
		// LoadLevel("Scene_ShopGlobal") returns here, but from Scene_Login,
		// LoadLevel("Scene_Login") goes on.
		if (Application.loadedLevelName != "Scene_InGameGlobal" && Application.loadedLevelName != "Scene_Login" && Application.loadedLevelName == strSceneName)
			return;
		// The destination is recorded before the check below, so a deferred request keeps it until
		// m_bBegin is raised later.
		m_strDestLevel = strSceneName;
		// 최초 접속 시에만
		if ((Time_Handler.Instance.m_is_new_frnd) && (Application.loadedLevelName != "Scene_InGameGlobal") && (Application.loadedLevelName != "Scene_Login"))
		{
			// m_bBegin stays false here, so Update does not start the load. The destination waits
			// in m_strDestLevel until something raises m_bBegin, as FriendInfoListResponseFunc
			// does.
			return;
		}
		// Update picks this up on its next frame and starts LoadNextLevelAsync.
		m_bBegin = true;
	}
	public void CallBack_Quit()
	{
		// Both connections are closed before the app exits.
		PVPConnector.Instance.Disconnect();
		ChatConnector.Instance.Disconnect();

		Application.Quit();
	}

	void CallBack_Cancel()
	{
		// Lets a later back press open the quit popup again.
		m_bQuitPopupOpened = false;
	}

	void Update()
	{
		// While Unity is loading a level, both connectors' PendingProcessPacket flags are held
		// true; once loading ends they are set false again. The checks only write when the value
		// differs.
		if (!Application.isLoadingLevel)
		{
			if (PVPConnector.Instance.PendingProcessPacket)
			{
				PVPConnector.Instance.PendingProcessPacket = false;
			}

			if (ChatConnector.Instance.PendingProcessPacket)
			{
				ChatConnector.Instance.PendingProcessPacket = false;

			}
		}
		else
		{
			if (!PVPConnector.Instance.PendingProcessPacket)
			{
				PVPConnector.Instance.PendingProcessPacket = true;
			}

			if (!ChatConnector.Instance.PendingProcessPacket)
			{
				ChatConnector.Instance.PendingProcessPacket = true;
			}
		}

		if (m_bBegin)
		{
			m_bBegin = false;
			// A request that arrives while m_bLoadingCheck is true is not started here, and since
			// m_bBegin is already cleared it is not retried on later frames.
			if (m_strDestLevel != null && !m_bLoadingCheck)
			{
				StartCoroutine(LoadNextLevelAsync());
			}
		}
		else
		{
			// Escape is only handled on frames where no load request was consumed.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// The click sound plays even when the key is then ignored below.
				SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

				UIPanel panel = PanelManager.GetPanel("Panel_StoryScript");
				// An active story script panel swallows the key entirely.
				if (panel != null && panel.gameObject.activeSelf == true)
					return;

				// The tutorial takes priority over every scene-specific handler, including the
				// in-game ones.
				if (Tutorial_Manager.Instance.is_tutorial)
				{
					OnBackKey_Tutorial();
				}
				else
				{
					if (Application.loadedLevelName == "Scene_InGameGlobal")
					{
						// 스테이지 모드
						if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
						{
							OnBackKey_InGameGlobal_StageMode();
						}
						// PvP 모드
						else
						{
							OnBackKey_InGameGlobal_PvpMode();
						}
					}
					else if (Application.loadedLevelName == "Scene_Empty")
					{
						// Empty Scene일 때는 뒤로가기 키는 막아둬야 한다.
						return;
					}
					else
					{
						// Outside the in-game and empty scenes, an open PopupManager popup is
						// closed first, before any per-scene handler runs.
						if (PopupManager.IsPopupActive())
						{
							PopupManager.PopupEscape();
						}
						else
						{
							// Scene_Login shares the lobby handler, so its back key ends in the
							// quit confirmation; scenes not listed ignore the key.
							switch (Application.loadedLevelName)
							{
								case "Scene_CreateCharacterGlobal":
									OnBackKey_CreateCharacterGlobal();
									break;
								case "Scene_MainGlobal":
								case "Scene_Login":
									OnBackKey_MainGlobal();
									break;
								case "Scene_LockerRoom":
									OnBackKey_LockerRoom();
									break;
								case "Scene_ProfileInfo":
									OnBackKey_ProfileInfo();
									break;
								case "Scene_ShopGlobal":
									OnBackKey_ShopGlobal();
									break;
								case "Scene_PVPMainGlobal":
									OnBackKey_PvpMainGlobal();
									break;
								case "Scene_GameChoice":
									OnBackKey_GameChoice();
									break;
								default:
									break;
							}
						}
					}
				}
			}
		}
	}

	void OnBackKey_Tutorial()
	{
		// During the tutorial the key first closes an open popup. Otherwise it only shows the
		// POPUP1_196 message and never leaves the scene.
		if (PopupManager.IsPopupActive())
		{
			PopupManager.PopupEscape();
			return;
		}

		PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null);
	}

	void OnBackKey_InGameGlobal_StageMode()
	{
		// Each check below handles one layer and returns, so one press closes only the topmost
		// thing. The order is help panels, scoreboard, stage result, in-game popup, exit popup,
		// then the in-game back button.
		List<string> panelForNotOpenedList = new List<string>();
		panelForNotOpenedList.Add("InGame_Scoreboard_Help");
		panelForNotOpenedList.Add("Panel_TotalHelp");

		for (int i = 0; i < panelForNotOpenedList.Count; i++)
		{
			string panelName = panelForNotOpenedList[i];
			UIPanel panel = PanelManager.GetPanel(panelName);
			if (panel != null && panel.gameObject.activeSelf == true)
			{
				PanelManager.ShowPanel(panelName, false);
				return;
			}
		}

		{
			Panel_Scoreboard scoreBoard = FindObjectOfType<Panel_Scoreboard>();
			if (scoreBoard != null && scoreBoard.gameObject.activeSelf == true)
			{
				// An open scoreboard is advanced as if its next button were clicked, rather than
				// closed.
				scoreBoard.OnClick_Next();
				return;
			}
		}

		{
			UIPanel panel = PanelManager.GetPanel("InGameUI_StageResult");
			if (panel != null && panel.gameObject.activeSelf == true)
			{
				InGameUI_StageResult StageResult = panel.GetComponent<InGameUI_StageResult>();
				if (StageResult != null)
				{
					StageResult.Hide();
					return;
				}
			}
		}

		if (GameManager.instance != null)
		{
			if (GameManager.instance.InGameUI.isPopupActive())
			{
				GameManager.instance.InGameUI.ClosePopup();
				return;
			}
		}

		{
			UIPanel panel = PanelManager.GetPanel("InGame_Popup_ExitGame");
			if (panel != null)
			{
				InGame_Popup_ExitGame exitPopup = panel.GetComponent<InGame_Popup_ExitGame>();
				if (exitPopup != null && exitPopup.gameObject.activeSelf == true)
				{
					// An open exit popup is cancelled, so a second back press dismisses it instead
					// of acting again.
					exitPopup.OnBtn_Cancel();
					return;
				}
				else
				{
					if (GameManager.instance != null)
					{
						if (GameManager.instance.GetState() != InGameState.SHOT_STEP_1 && GameManager.instance.GetState() != InGameState.PUTT_STEP_1)
						{
                            exitPopup.OnBtn_Cancel();
							return;
						}
					}
				}
			}
		}

		// Reached only when nothing above consumed the key.
		GameManager.GetInGameUI().OnBtn_Back();
	}

	/// <summary>
	/// Follows the stage handler's order up to the scoreboard. It then checks the global
	/// PopupManager before the in-game popup, and has no stage result or exit popup step.
	/// </summary>
	void OnBackKey_InGameGlobal_PvpMode()
	{
		List<string> panelForNotOpenedList = new List<string>();
		panelForNotOpenedList.Add("InGame_Scoreboard_Help");
		panelForNotOpenedList.Add("Panel_TotalHelp");

		for (int i = 0; i < panelForNotOpenedList.Count; i++)
		{
			string panelName = panelForNotOpenedList[i];
			UIPanel panel = PanelManager.GetPanel(panelName);
			if (panel != null && panel.gameObject.activeSelf == true)
			{
				PanelManager.ShowPanel(panelName, false);
				return;
			}
		}

		{
			Panel_Scoreboard scoreBoard = FindObjectOfType<Panel_Scoreboard>();
			if (scoreBoard != null && scoreBoard.gameObject.activeSelf == true)
			{
				scoreBoard.OnClick_Next();
				return;
			}
		}

		if (PopupManager.IsPopupActive())
		{
			PopupManager.PopupEscape();
			return;
		}

		if (GameManager.instance != null)
		{
			if (GameManager.instance.InGameUI.isPopupActive())
			{
				GameManager.instance.InGameUI.ClosePopup();
				return;
			}
		}

		GameManager.GetInGameUI().OnBtn_Back();
	}

	/// <summary>
	/// Only Panel_Stat is checked from the list; the character creation main panel then decides for
	/// itself through OnBackKeyFunc.
	/// </summary>
	void OnBackKey_CreateCharacterGlobal()
	{
		List<string> panelForNotOpenedList = new List<string>();
		panelForNotOpenedList.Add("Panel_Stat");

		bool result = false;
		for (int i = 0; i < panelForNotOpenedList.Count; i++)
		{
			string panelName = panelForNotOpenedList[i];
			UIPanel panel = PanelManager.GetPanel(panelName);
			if (panel != null && panel.gameObject.activeSelf)
			{
				PanelManager.ShowPanel(panelName, false);
				result = true;
				break;
			}
		}

		UIPanel mainPanel = null;
		mainPanel = PanelManager.GetPanel("CreateCharacter_Main");
		if (mainPanel != null && mainPanel.gameObject.activeSelf == true)
		{
			CreateCharacterGlobal_Main createCharacter_Main = mainPanel.GetComponent<CreateCharacterGlobal_Main>();
			if (createCharacter_Main != null)
			{
				// This assignment replaces the result from the loop, so whenever the main panel is
				// active, whether the quit popup opens depends on OnBackKeyFunc.
				result = createCharacter_Main.OnBackKeyFunc();
			}
		}

		// When nothing handled the key, a two-button popup offers to quit; confirming runs
		// CallBack_Quit and cancelling runs CallBack_Cancel.
		if (result == false && m_bQuitPopupOpened == false)
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP2_11"), CallBack_Quit, CallBack_Cancel, PopupColorType.Yellow);
			m_bQuitPopupOpened = true;
		}
	}

	void OnBackKey_MainGlobal()
	{
		// List order is priority: only the first active panel found is closed per press.
		List<string> panelForNotOpenedList = new List<string>();
		bool result = false;
		panelForNotOpenedList.Add("Panel_TotalHelp");
		panelForNotOpenedList.Add("Popup_CostumeInfo");
		panelForNotOpenedList.Add("Popup_CardPackResult");
		panelForNotOpenedList.Add("Popup_ShopNew");
		panelForNotOpenedList.Add("Panel_DailyBonus");
		panelForNotOpenedList.Add("Main_LobbyChat");
		panelForNotOpenedList.Add("Main_Achievement");
		panelForNotOpenedList.Add("Panel_Credit");
		panelForNotOpenedList.Add("Panel_MainSetting");
		panelForNotOpenedList.Add("Panel_MailBox");
		panelForNotOpenedList.Add("CashShopPopup");
		panelForNotOpenedList.Add("Panel_AttendanceReward");
		panelForNotOpenedList.Add("Popup_InviteSocialFriends");
		panelForNotOpenedList.Add("Popup_FriendsInfo");
		panelForNotOpenedList.Add("Panel_EventList");

		for (int i = 0; i < panelForNotOpenedList.Count; i++)
		{
			string panelName = panelForNotOpenedList[i];
			UIPanel panel = PanelManager.GetPanel(panelName);
			if (panel != null && panel.gameObject.activeSelf == true)
			{
				// The settings panel is closed through its own Hide. Every other listed panel is
				// hidden through PanelManager.ShowPanel(name, false).
				if (panelName == "Panel_MainSetting")
				{
					Panel_MainSetting mainSetting = panel.GetComponent<Panel_MainSetting>();
					if (mainSetting != null)
					{
						mainSetting.Hide();
					}
				}
				else
				{
					PanelManager.ShowPanel(panelName, false);
				}

				result = true;
				break;
			}
		}

		// With no listed panel open, the lobby and login scenes offer to quit instead of going
		// back a scene.
		if (result == false && m_bQuitPopupOpened == false)
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP2_11"), CallBack_Quit, CallBack_Cancel, PopupColorType.Yellow);
			m_bQuitPopupOpened = true;
		}
	}

	void OnBackKey_LockerRoom()
	{
		List<string> panelForNotOpenedList = new List<string>();
		bool result = false;

		// Panels earlier in this list are closed first when several are open; for example,
		// Popup_BaseClubInfo is closed before Popup_EquipItemList.
		panelForNotOpenedList.Add("CashShopPopup");

		panelForNotOpenedList.Add("Panel_TotalHelp");

		panelForNotOpenedList.Add("Popup_ClubMatOptionChangeConfirm");
		panelForNotOpenedList.Add("Popup_ClubMatOptionChange");
		panelForNotOpenedList.Add("Popup_ClubMaterialChange");

		panelForNotOpenedList.Add("Popup_ClubEnchant");
		panelForNotOpenedList.Add("Popup_BallInfo");
		panelForNotOpenedList.Add("Popup_BaseClubInfo");
		panelForNotOpenedList.Add("Popup_EquipItemList"); // 이 팝업이 열려있으면서 Popup_BaseClubInfo 팝업이 열려있을 수 있다.
		panelForNotOpenedList.Add("Popup_PassiveOptionInfo");

		panelForNotOpenedList.Add("Popup_BaseClubUpgrade");

		panelForNotOpenedList.Add("Popup_ClubSkinSkillUpgrade");
		panelForNotOpenedList.Add("Popup_ClubSkinSkillInfo");
		panelForNotOpenedList.Add("Panel_ClubSkinChange");

		panelForNotOpenedList.Add("Popup_CostumeClassUp");

		panelForNotOpenedList.Add("Panel_CostumeEnchant");
		panelForNotOpenedList.Add("Popup_CostumeInfo");



		panelForNotOpenedList.Add("Panel_EventList");

		panelForNotOpenedList.Add("Popup_MiniProfile");

		for (int i = 0; i < panelForNotOpenedList.Count; i++)
		{
			string panelName = panelForNotOpenedList[i];
			UIPanel panel = PanelManager.GetPanel(panelName);
			if (panel != null && panel.gameObject.activeSelf == true)
			{
				// The costume enchant and club upgrade cases set result but do not break. The loop
				// therefore keeps scanning later entries and may also close one of them in the
				// same press.
				if (panelName == "Panel_CostumeEnchant")
				{
					ShopCostume_Enchant enchant = panel.GetComponent<ShopCostume_Enchant>();
					if (enchant != null)
					{
						enchant.Close();
					}
				}
				else if (panelName == "Popup_BaseClubUpgrade")
				{
					// While the loading panel count is above zero the upgrade popup stays open,
					// yet result still becomes true, so the scene is not left either.
					if (LoadingPanelManager.GetLoadingCount() <= 0)
					{
						Popup_BaseClubUpgrade baseClubUpgrade = panel.GetComponent<Popup_BaseClubUpgrade>();
						if (baseClubUpgrade != null)
						{
							baseClubUpgrade.HidePopup();
						}
					}
				}
				else
				{
					PanelManager.ShowPanel(panelName, false);
					result = true;
                    break;
                }

				result = true;
			}
		}

		if (result == false)
		{
			// Nothing was open, so the locker room returns to the scene on top of the stack.
			LoadBeforeScene();
		}
	}

	void OnBackKey_ShopGlobal()
	{
		// Closes the first open panel from the list, then an open costume list, and goes back a
		// scene only when neither is open.
		List<string> panelForNotOpenedList = new List<string>();
		bool result = false;
		panelForNotOpenedList.Add("CashShopPopup");
		panelForNotOpenedList.Add("Panel_TotalHelp");
		panelForNotOpenedList.Add("Popup_CostumeInfo");

		for (int i = 0; i < panelForNotOpenedList.Count; i++)
		{
			string panelName = panelForNotOpenedList[i];
			UIPanel panel = PanelManager.GetPanel(panelName);
			if (panel != null && panel.gameObject.activeSelf == true)
			{
				PanelManager.ShowPanel(panelName, false);
				result = true;
				return;
			}
		}

		// 아바타 상점이 열려있으면 아바타 상점을 닫아줌
		UIPanel CostumeList_panel = PanelManager.GetPanel("Popup_CostumeList");
		if (CostumeList_panel != null)
		{
			Popup_CostumeList costumeList = CostumeList_panel.GetComponent<Popup_CostumeList>();
			if (costumeList != null && costumeList.gameObject.activeSelf == true)
			{
				costumeList.OnClick_Close();
				result = true;
				return;
			}
		}

		if (result == false)
		{
			LoadBeforeScene();
		}
	}

	void OnBackKey_ProfileInfo()
	{
		List<string> panelForNotOpenedList = new List<string>();
		panelForNotOpenedList.Add("Panel_TotalHelp");
		panelForNotOpenedList.Add("Popup_CostumeInfo");
		panelForNotOpenedList.Add("Popup_RecordHelp");
		panelForNotOpenedList.Add("Popup_ViewRanking");

		bool result = false;
		for (int i = 0; i < panelForNotOpenedList.Count; i++)
		{
			string panelName = panelForNotOpenedList[i];
			UIPanel panel = PanelManager.GetPanel(panelName);
			if (panel != null && panel.gameObject.activeSelf == true)
			{
				PanelManager.ShowPanel(panelName, false);
				result = true;
				return;
			}
		}

		if (result == false)
		{
			// Profile info leaves through the back handler on Info_Main rather than
			// LoadBeforeScene. If that panel or its component is missing, the key does nothing.
			UIPanel panel = PanelManager.GetPanel("Info_Main");
			if (panel != null)
			{
				Panel_ProfileInfo profileInfo = panel.GetComponent<Panel_ProfileInfo>();
				if (profileInfo != null)
				{
					profileInfo.OnBtn_Back();
				}

			}
		}
	}

	void OnBackKey_PvpMainGlobal()
	{
		// 이전 씬으로 돌아갈수있는지체크
		UIPanel panel = PanelManager.GetPanel("Popup_PVPMatch");
		// While the match popup is active, the back key is ignored completely.
		if (panel != null && panel.gameObject.activeSelf == true)
		{
			return;
		}

		List<string> panelForNotOpenedList = new List<string>();
		bool result = false;
		// Each listed panel that is active is hidden and the method returns, so later checks run
		// only when none of these is open.
		panelForNotOpenedList.Add("Panel_EventList");
		panelForNotOpenedList.Add("CashShopPopup");
		panelForNotOpenedList.Add("InGame_Scoreboard3");
		panelForNotOpenedList.Add("InGame_Scoreboard9");
		panelForNotOpenedList.Add("Panel_TotalHelp");
		panelForNotOpenedList.Add("Popup_ViewRanking");
		panelForNotOpenedList.Add("Popup_ViewResult");
		panelForNotOpenedList.Add("Popup_ViewMission");
		panelForNotOpenedList.Add("Popup_PvpReward");
		panelForNotOpenedList.Add("Panel_PVPRanking");
		panelForNotOpenedList.Add("Popup_ThemeChange");

		for (int i = 0; i < panelForNotOpenedList.Count; i++)
		{
			string panelName = panelForNotOpenedList[i];
			UIPanel selectedPanel = PanelManager.GetPanel(panelName);
			if (selectedPanel != null && selectedPanel.gameObject.activeSelf == true)
			{
				PanelManager.ShowPanel(panelName, false);
				result = true;
				return;
			}
		}

		{
			UIPanel cashShopPanel = PanelManager.GetPanel("CashShopPopup");
			if (cashShopPanel != null && cashShopPanel.gameObject.activeSelf == true)
			{
				PanelManager.ShowPanel("CashShopPopup", false);
				return;
			}

			UIPanel cardPackResultPanel = PanelManager.GetPanel("Popup_CardPackResult");
			if (cardPackResultPanel != null && cardPackResultPanel.gameObject.activeSelf == true)
			{
				Popup_CardPackResult popup = cardPackResultPanel.GetComponent<Popup_CardPackResult>();
				// The card pack result closes only once isAllOpen is true; until then the press is
				// swallowed without closing anything.
				if (popup.isAllOpen() == true)
				{
					popup.Close();
				}
				return;
			}
		}

		UIPanel pvpFriendlyRoomPanel = PanelManager.GetPanel("PVP_Friendly");
		// Inside a friendly room the key never leaves the scene. It either hides an open
		// theme-change popup or asks through POPUP2_43 whether to leave, and confirming calls
		// SendLeaveRoom.
		if (pvpFriendlyRoomPanel != null && pvpFriendlyRoomPanel.gameObject.activeSelf == true)
		{
			pvpFriendlyRoomPanel = PanelManager.GetPanel("Popup_ThemeChange");
			if (pvpFriendlyRoomPanel != null && pvpFriendlyRoomPanel.gameObject.activeSelf == true)
			{
				pvpFriendlyRoomPanel.gameObject.SetActive(false);
			}
			else
			{
				PopupManager.ViewPopup2(Localization.Get("POPUP2_43"), () =>
				{
					PVPConnector.Instance.SendLeaveRoom();
				});
			}
			return;
		}

		if (result == false)
		{
			LoadBeforeScene();
		}
	}

	void OnBackKey_GameChoice()
	{
		List<string> panelForNotOpenedList = new List<string>();
		bool result = false;


		UIPanel panel = null;
		panelForNotOpenedList.Add("CashShopPopup");
		panelForNotOpenedList.Add("Panel_MailBox");
		panelForNotOpenedList.Add("Popup_ShopNew");
		panelForNotOpenedList.Add("Popup_GetLicense");
		panelForNotOpenedList.Add("Popup_License");
		panelForNotOpenedList.Add("Popup_ClubSkinSkillUpgrade");
		panelForNotOpenedList.Add("Popup_ClubSkinSkillInfo");
		panelForNotOpenedList.Add("Panel_ClubSkinChange");
		panelForNotOpenedList.Add("Panel_TotalHelp");

		for (int i = 0; i < panelForNotOpenedList.Count; i++)
		{
			string panelName = panelForNotOpenedList[i];
			panel = PanelManager.GetPanel(panelName);
			if (panel != null && panel.gameObject.activeSelf == true)
			{
				PanelManager.ShowPanel(panelName, false);
				result = true;
				return;
			}
		}

		panel = null;

		panel = PanelManager.GetPanel("Popup_RewardDetail");
		if (panel != null && panel.gameObject.activeSelf == true)
		{
			Popup_RewardDetail RewardDetailPopup = panel.GetComponent<Popup_RewardDetail>();
			if (RewardDetailPopup != null && RewardDetailPopup.gameObject.activeSelf == true)
			{
				RewardDetailPopup.OnBtn_Ok();
				return;
			}
		}

		panel = null;
		panel = PanelManager.GetPanel("Panel_ThemePopup");
		if (panel != null && panel.gameObject.activeSelf == true)
		{
			Panel_ThemePopup themePopup = panel.GetComponent<Panel_ThemePopup>();
			if (themePopup != null && themePopup.gameObject.activeSelf == true)
			{
				themePopup.OnBtn_Close();
				return;
			}
		}

		panel = null;
		panel = PanelManager.GetPanel("Panel_ClassicMode");
		if (panel != null && panel.gameObject.activeSelf == true)
		{
			Panel_SelectStep ClassicModePopup = panel.GetComponent<Panel_SelectStep>();
			if (ClassicModePopup != null && ClassicModePopup.gameObject.activeSelf == true)
			{
				ClassicModePopup.OnBtn_Close();
				return;
			}
		}

		panel = null;
		panel = PanelManager.GetPanel("Panel_ResourceDownload");
		if (panel != null && panel.gameObject.activeSelf == true)
		{
			Popup_ResourceDownload DownloadPopup = panel.GetComponent<Popup_ResourceDownload>();
			if (DownloadPopup != null && DownloadPopup.gameObject.activeSelf == true)
			{
				// A positive remaining map count means a download is running, so back pauses it;
				// with none left, the popup closes.
				bool downIng = DownloadPopup.get_remained_map_num() > 0;
				if (downIng)
				{
					DownloadPopup.Download_Map_Pause();	
				}
				else
				{
					DownloadPopup.OnBtn_Close();
				}
	
				return;
			}
		}

		panel = null;

		if (result == false)
		{
			LoadBeforeScene();
		}
	}

	// 푸시된 씬 중 가장 나중에 푸시됐던 씬이 무엇인지 체크할때 쓰는 함수
	// 예를들어 로비로 돌아가는 경우 이 함수를 호출해서 가장 마지막에 푸쉬됐던 씬이 어떤 씬인지 체크
	// 만약 로비씬으로 돌아가지 않는 상황이면 컬러링을 통해 다른 씬으로 이동하는 경우를 들 수 있다.
	// 예를 들어 클럽가게에 있는사람이 무기클럽 버튼 누르면 클럽 장비화면으로 바로 이동
	// 이 경우 Empty씬, 클럽 장비씬, 클럽가게씬, 로비씬 순으로 스택에 저장되어 있다.
	// 클럽 장비씬에서 뒤로가기 버튼을 누르면 이 함수를 호출해서 체크
	// 제일 최신에 푸시되었던 씬이 클럽 가게 씬이라는 것을 알 수 있다.
	public string GetLatestStackPushedLevel()
	{
		if (m_SceneManage.Count == 0)
			return null;

		return m_SceneManage.Peek();
	}

	/// <summary>
	/// The current scene is pushed before the request, so a later LoadBeforeScene from the
	/// destination returns to it.
	/// </summary>
	public void LoadLevelAndPushStack(string strSceneName)
	{
		m_SceneManage.Push(Application.loadedLevelName);

		LoadLevel(strSceneName);
	}

	public void LoadBeforeScene(string lastPanelName = "")
	{
		// With an empty stack the fallback is Scene_MainGlobal.
		if (m_SceneManage.Count > 0)
			LoadLevel(m_SceneManage.Pop());
		else
			LoadLevel("Scene_MainGlobal");

		// Stored while the load is still only requested; the value stays in the field for the next
		// scene to read.
		m_strLastPanel = lastPanelName;

		// Application.loadedLevelName is still the scene being left here, because the load only
		// starts in Update. Leaving Scene_PVPMainGlobal keeps the room; leaving any other scene
		// sends SendLeaveRoom.
		if (PVPConnector.Instance.m_RoomCreate == true)
		{
			m_bCoercionMoves = true;
			if (Application.loadedLevelName.Equals("Scene_PVPMainGlobal") == false)
				PVPConnector.Instance.SendLeaveRoom();
		}
	}

	public void PopAllScene()
	{
		// Only forgets the back history; it loads nothing.
		m_SceneManage.Clear();
	}

	private void cleanUnusedResources()
	{
		// Runs a full garbage collection, then lets NGUI release inactive draw calls and Unity
		// unload assets that are no longer referenced.
		GC.Collect();
		UIDrawCall.ReleaseInactive();
		Resources.UnloadUnusedAssets();
	}

	// 진입 시 호출된다.
	IEnumerator LoadNextLevelAsync()
	{
		// Resets the shared timeout and marks a load in progress, so Update starts no second
		// coroutine.
		m_floadTimeCheck = 0.0f;
		m_bLoadingCheck = true;
		m_bBegin = false;

		LoadingPanelManager.Show();
		// Keeps the loading panel up for half a second before any scene work starts.
		yield return new WaitForSeconds(0.5f);

        if (m_bCoercionLoginMove == true)
        {
            m_bCoercionLoginMove = false;
        }

        // PanelManager is told before the scene is replaced.
        PanelManager.OnSceneChanging();

		// 모든 씬이 엠프티씬으로 리로드 된다.
		// 이 때 싱글스톤 패턴으로 만들어져서 매 씬 이동 때 다운되는 인스턴스들도 정리를 해줘야 한다.		
		AsyncOperation emptySceneAsync = Application.LoadLevelAsync("Scene_Empty");
		// Waits frame by frame. The 100-second budget is shared with the destination load below;
		// for example, 70 seconds spent here leaves 30 for that one. On timeout the loop simply
		// stops waiting and the code carries on.
		while (emptySceneAsync.isDone == false)
		{
			m_floadTimeCheck += Time.deltaTime;
			if (m_floadTimeCheck >= 100.0f)
				break;
			yield return 0;
		}

		// Cleaning between the two loads lets assets used only by the previous scene be released
		// while the empty scene is active.
		cleanUnusedResources();

		// 목적지 씬을 로딩
		AsyncOperation async = Application.LoadLevelAsync(m_strDestLevel);
		// m_strDestLevel was read just above, after the empty scene loaded, so a LoadLevel call
		// made during the first phase changes which scene is loaded here.
		while (async.isDone == false)
		{
			m_floadTimeCheck += Time.deltaTime;
			if (m_floadTimeCheck >= 100.0f)
				break;
			yield return 0;
		}

		// Clearing the destination stops OnEnable from loading it again.
		m_strDestLevel = null;

		LoadingPanelManager.Hide();

		cleanUnusedResources();

		// From here Update may start another load.
		m_bLoadingCheck = false;

		// loadedLevelName is now the scene just loaded, so arriving anywhere but
		// Scene_PVPMainGlobal with a room open sends SendLeaveRoom.
		if (PVPConnector.Instance.m_RoomCreate == true)
		{
			m_bCoercionMoves = true;
			if (Application.loadedLevelName.Equals("Scene_PVPMainGlobal") == false)
				PVPConnector.Instance.SendLeaveRoom();
		}
	}

	IEnumerator FriendInfoListResponseFunc(WWW www)
	{
		// Waits for the web request to finish before reading it.
		yield return www;

		// On a transport error nothing is stored, but m_bBegin is still raised below.
		if (www.error == null)
		{
			// The response is decoded with PacketManager's asy and compressCD values and stored in
			// CommonDataCenter even when it carries an error code.
			var responseFriendInfoListPacket = JsonMapper.ToPacketObject<SC_GetFriendInfoList>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			CommonDataCenter.m_FriendInfoList = responseFriendInfoListPacket;

			if (responseFriendInfoListPacket.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
			{
				PacketManager.Instance.SendErrorReport(responseFriendInfoListPacket.error_info);
			}

			Time_Handler.Instance.Init_FrndListtime();
		}

		// Raising m_bBegin starts any destination that LoadLevel deferred while m_is_new_frnd was
		// set.
		m_bBegin = true;
	}

	public void GoToLoginScene()
	{
		LoadingPanelManager.Initialize();
		// Cleared again when LoadNextLevelAsync begins.
		m_bCoercionLoginMove = true;

		// Stops PacketManager's running coroutines before the shared state below is reset.
		PacketManager.Instance.StopAllCoroutines();

		Tutorial_Manager.Instance.is_tutorial = false;
		AppManager.Instance.Reset();
		CommonDataCenter.Clear();
		CharacterManager.Clear();
		SoundManager.StopBGMLobby();

		// Marks PVP and chat as unavailable before both connections are closed and reset.
		GameServerInfo.serverInfo.pvpAvailable = false;
		GameServerInfo.serverInfo.chatAvailable = false;

		PVPConnector.Instance.Disconnect();
		ChatConnector.Instance.Disconnect();

		PVPConnector.Instance.Reset();
		ChatConnector.Instance.Reset();

		// Scene_Login is exempt from LoadLevel's same-scene check, so this reloads it even from
		// the login scene.
		LoadLevel("Scene_Login");
	}

	private void Callback_ServerCheck(int serverStatus)
	{
		bool result = true;
		string uid = NMSession.GetInstance().GetPlayerID();
		// CHECK always fails, STAGE passes only for a player ID in the whitelist, and any other
		// status passes.
		switch (serverStatus)
		{
			case (int)Shared.eServerStatus.CHECK:
				result = false;
				break;
			case (int)Shared.eServerStatus.STAGE:
				result = false;
				// Find returns null when the ID is absent, so IsNullOrEmpty is true and result
				// stays false. A matching ID returns itself and sets result to true.
				if (string.IsNullOrEmpty(GameServerInfo.serverInfo.whitelist.Find(x => x == uid)) == false)
				{
					result = true;
				}
				break;
			default:
				break;
		}

		if (result == false)
		{
			// On failure a one-button popup is shown, and its callback runs GoToLoginScene.
			PopupManager.ViewPopup1(Localization.Get("SERVER_DOWN_MESSAGE_KEY"), GoToLoginScene, PopupColorType.Blue, true);
		}
	}
}
