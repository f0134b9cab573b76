/*
 * Runs the login scene as a state machine that is polled once per frame. Awake maps each
 * eLoginMainState value to a handler, and Update calls the handler for the current state unless a
 * request has paused the flow or the no-network popup is open. Most states come in pairs: the
 * ENTER handler starts work once and switches to a wait handler, which polls a download, panel,
 * web view or manager until it can advance. Asynchronous callbacks for server info, platform
 * sign-in and HTTP responses advance the state themselves. Flags saved through DataManager make
 * first-run steps happen once per install, and the successful login response is kept for the final
 * account-status branch.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using LitJson;
using Shared;
using UnityEngine;
using GARVEDEX;
using PVPServer;
using NetLib;

/// <summary>
/// Handlers use the public UI fields without null checks, so those fields must be assigned before
/// Start begins the flow.
/// </summary>
public class Login_Main : MonoBehaviour
{
	//로그인
	string m_TestLoginID = string.Empty;						//테스트용(Debug모드) 로그인 id 정보
	public GameObject m_totalObject;
	public UILabel Label_Message;
	public UILabel Label_VersionInfo;
	public UIButton Button_FacebookLogin;
	public UIButton Button_GuestLogin;
	public UISprite Sprite_DescriptionBg;
	public GameObject Sprite_Touch;
	public ResourceDownloadManager m_ResourceDownloadManager;
	public UIInput mInput;

	int m_LogoClickCount;
	bool m_bLoggedIn;				// 로그인을 한 상태인가
	bool m_bGuest;					// 게스트로 로그인을 요청한 상태인가
	/// <summary>
	/// While true, Update skips the state handler. It is set just before the authentication request
	/// and cleared by the response coroutines, so the send step is not repeated every frame while
	/// the reply is pending.
	/// </summary>
	bool m_bPauseProcess;

	eLoginMainState _loginState;
	StartLogo m_StartLogo;
	Panel_Notice m_updatePopup;
	bool bPopup_NoNetwork;
	/// <summary>
	/// Collects frame time for the one-second tick of the waiting-text animation in Update, and is
	/// reset to 0 on each tick.
	/// </summary>
	float deltaTime;
	/// <summary>
	/// Step of the waiting-text animation. 0 shows the full text, length-1 drops the last
	/// character, and length-2 drops the last two characters before wrapping back to 0.
	/// </summary>
	int messageStateCount;
	
	string m_updateURL = string.Empty;
    /// <summary>
    /// Marker ID meaning "use the platform session's player ID and token". Send_CS_LOGIN compares
    /// m_TestLoginID with it; any other value is sent as the player ID with an empty token.
    /// </summary>
    readonly string ID_SESSION_LOGIN = "-1";
	
	readonly string STR_FILE_NAME_LOCALIZATION			= "lang-additional.csv";
	readonly string STR_KEY_LANG_DOWNLOAD				= "LangDownload";

	readonly string STR_KEY_LOADING_WEB_VIEW			= "LOADING_WEB_VIEW";

	readonly string KEY_DAILY_PUSH_ID					= "DAILY_PUSH_ID";
	readonly string KEY_INIT_PUSH_INFO					= "INIT_PUSH_INFO";

	/// <summary>
	/// Reset in the INIT step. LOGIN_READY subtracts it from the current time to report the loading
	/// time in whole seconds.
	/// </summary>
	DateTime Time_AppStart = DateTime.Now;

	float fPingStartTime = -1f;
	/// <summary>
	/// Both are set in Start. isEnablePingTest is false only on Android at SDK level 15 or lower;
	/// fPingStartTime is reset to -1 there.
	/// </summary>
	bool isEnablePingTest = true;

	readonly string KEY_LOADING_PANEL_APPLE_AUTH		= "AUTH_APPLE";
	/// <summary>
	/// Saved byte flag that becomes 1 after a failed Game Center authentication; from then on
	/// Login_iOS skips Game Center and logs in by session.
	/// </summary>
	const string STR_KEY_LOGIN_APPLE_GAME_CENTER_CANCEL	= "CANCEL_LOGIN_APPLE_GAME_CENTER";

	/// <summary>
	/// Reused on every animation tick; Length is set to 0 and the text is rebuilt, so no new
	/// builder is allocated each second.
	/// </summary>
	StringBuilder sb = new StringBuilder();

	/// <summary>
	/// Reads the static Build.VERSION.SDK_INT field through JNI. This only works on Android, which
	/// is why Start calls it only on that platform. The initial -1 is always overwritten by the JNI
	/// read.
	/// </summary>
	public int GetAndroidSDKLevel()
	{
		int androidSdkInt = -1;
        IntPtr buildVersionClass = AndroidJNI.FindClass("android.os.Build$VERSION");
        IntPtr sdkIntFieldID = AndroidJNI.GetStaticFieldID(buildVersionClass, "SDK_INT", "I");
        androidSdkInt = AndroidJNI.GetStaticIntField(buildVersionClass, sdkIntFieldID);
        return androidSdkInt;
	}

	// 로그인 프로세스 정의
	#region

	// 로그인 프로세스 상태
	public delegate void LoginProcessFunc();

	// 로그인 프로세스를 저장해두는 곳
	public static LoginProcessFunc[] m_LoginProcessFunc = new LoginProcessFunc[(int)eLoginMainState.MAX];

	/// <summary>
	/// Only stores the state. The new handler runs on the next Update, so each transition costs one
	/// frame; for example, INIT_ENTER runs in one frame and INIT in the next.
	/// </summary>
	private void SetLoginState(eLoginMainState loginState)
	{
		_loginState = loginState;
	}

	/// <summary>
	/// Fills the static handler table with delegates bound to this instance, indexed by the enum's
	/// integer value. A state without an entry would make Update invoke null. Setting NONE keeps
	/// Update idle until Start moves to INIT_ENTER. The order is server info, language file, server
	/// open check, client version, tables, resources, notice and promotion views, platform sign-in,
	/// authentication, login, push setup, IAP, then completion.
	/// </summary>
	private void Awake()
	{
		m_LoginProcessFunc[(int)eLoginMainState.NONE]					= LoginProcess_None;

		m_LoginProcessFunc[(int)eLoginMainState.INIT_ENTER]				= LoginProcess_InitEnter;
		m_LoginProcessFunc[(int)eLoginMainState.INIT]					= LoginProcess_Init;

		m_LoginProcessFunc[(int)eLoginMainState.LOGO_ENTER]				= LoginProcess_LogoEnter;
		m_LoginProcessFunc[(int)eLoginMainState.LOGO]					= LoginProcess_Logo;

		m_LoginProcessFunc[(int)eLoginMainState.LOGO_END_ENTER]			= LoginProcess_LogoEndEnter;
		m_LoginProcessFunc[(int)eLoginMainState.LOGO_END]				= LoginProcess_LogoEnd;

		m_LoginProcessFunc[(int)eLoginMainState.AGREEMENT_ENTER]		= LoginProcess_AgreementEnter;
		m_LoginProcessFunc[(int)eLoginMainState.AGREEMENT]				= LoginProcess_Agreement;

		m_LoginProcessFunc[(int)eLoginMainState.SERVERINFO_DOWN_ENTER]	= LoginProcess_ServerInfoDownEnter;
		m_LoginProcessFunc[(int)eLoginMainState.SERVERINFO_DOWN]		= LoginProcess_ServerInfoDown;

		m_LoginProcessFunc[(int)eLoginMainState.LANGUAGE_DOWN_ENTER]	= LoginProcess_LanguageFileDownEnter;
		m_LoginProcessFunc[(int)eLoginMainState.LANGUAGE_DOWN]			= LoginProcess_LanguageFileDown;

		m_LoginProcessFunc[(int)eLoginMainState.SERVER_OPENCHECK_ENTER]	= LoginProcess_ServerOpenCheckEnter;
		m_LoginProcessFunc[(int)eLoginMainState.SERVER_OPENCHECK]		= LoginProcess_ServerOpenCheck;

		m_LoginProcessFunc[(int)eLoginMainState.APK_VERSIONCHECK_ENTER]	= LoginProcess_ApkVersionCheckEnter;
		m_LoginProcessFunc[(int)eLoginMainState.APK_VERSIONCHECK]		= LoginProcess_ApkVersionCheck;

		m_LoginProcessFunc[(int)eLoginMainState.RESOURCE_TABLE_DOWN_ENTER]	= LoginProcess_ResourceTableDownEnter;
		m_LoginProcessFunc[(int)eLoginMainState.RESOURCE_TABLE_DOWN]		= LoginProcess_ResourceTableDown;

		m_LoginProcessFunc[(int)eLoginMainState.CHECK_USER_NETWORK_ENTER]	= LoginProcess_CheckUserNetworkEnter;
		m_LoginProcessFunc[(int)eLoginMainState.CHECK_USER_NETWORK]			= LoginProcess_CheckUserNetwork;

		m_LoginProcessFunc[(int)eLoginMainState.RESOURCE_DOWN_POPUP_ENTER]	= LoginProcess_ResourceDownPopupEnter;
		m_LoginProcessFunc[(int)eLoginMainState.RESOURCE_DOWN_POPUP]		= LoginProcess_ResourceDownPopup;

		m_LoginProcessFunc[(int)eLoginMainState.RESOURCE_DOWN_ENTER]	= LoginProcess_ResourceDownEnter;
		m_LoginProcessFunc[(int)eLoginMainState.RESOURCE_DOWN]			= LoginProcess_ResourceDown;
		
		m_LoginProcessFunc[(int)eLoginMainState.WEB_PROMOTION_ENTER]	= LoginProcess_WebPromotionEnter;
		m_LoginProcessFunc[(int)eLoginMainState.WEB_PROMOTION]			= LoginProcess_WebPromotion;

		m_LoginProcessFunc[(int)eLoginMainState.WEB_VIEW_ENTER]			= LoginProcess_WebViewEnter;
		m_LoginProcessFunc[(int)eLoginMainState.WEB_VIEW]				= LoginProcess_WebView;
		
		m_LoginProcessFunc[(int)eLoginMainState.LOGIN_READY_ENTER]				= LoginProcess_GameServerLoginReadyEnter;
		m_LoginProcessFunc[(int)eLoginMainState.LOGIN_READY]					= LoginProcess_GameServerLoginReady;

		m_LoginProcessFunc[(int)eLoginMainState.LOGIN_CHECK_CONNECT_REQUIRED_CHANNEL_ENTER]		= LoginProcess_CheckConnectRequiredChannelEnter;
		m_LoginProcessFunc[(int)eLoginMainState.LOGIN_CHECK_CONNECT_REQUIRED_CHANNEL]			= LoginProcess_CheckConnectRequiredChannel;
		
		m_LoginProcessFunc[(int)eLoginMainState.GAMESERVER_LOGIN_ENTER]	= LoginProcess_GameServerLoginEnter;
		m_LoginProcessFunc[(int)eLoginMainState.GAMESERVER_LOGIN]		= LoginProcess_GameServerLogin;

		m_LoginProcessFunc[(int)eLoginMainState.IAP_CHECK_ENTER]		= LoginProcess_IAPCheckEnter;
		m_LoginProcessFunc[(int)eLoginMainState.IAP_CHECK]				= LoginProcess_IAPCheck;

		m_LoginProcessFunc[(int)eLoginMainState.LOGIN_COMPLETE_ENTER]	= LoginProcess_LoginCompleteEnter;
		m_LoginProcessFunc[(int)eLoginMainState.LOGIN_COMPLETE]			= LoginProcess_LoginComplete;

		SetLoginState(eLoginMainState.NONE);
	}

	#endregion

	#region LoginProcess Functions

	/// <summary>
	/// Idle handler used before Start and after the server-closed branch, so the machine stops
	/// advancing.
	/// </summary>
	void LoginProcess_None()
	{
	}

	void LoginProcess_InitEnter()
	{
		// Marks the shared packet configuration as client-side before any request is built.
		GARVEDEX.PACKET_CONFIG.m_IsClient = true;
		SetLoginState(eLoginMainState.INIT);
	}

	void LoginProcess_Init()
	{
		SceneChanger.instance.Initialize();
		// Loading time is measured from this point, not from scene load.
		Time_AppStart = DateTime.Now;
		SetLoginState(eLoginMainState.LOGO_ENTER);
	}

	void LoginProcess_LogoEnter()
	{
		SetLoginState(eLoginMainState.LOGO);
	}

	void LoginProcess_Logo()
	{
		// Waits for the start logo panel to deactivate itself; only then is the main login UI
		// shown.
		if(m_StartLogo.gameObject.activeSelf == false)
		{
			m_totalObject.gameObject.SetActive(true);
			SetLoginState(eLoginMainState.LOGO_END_ENTER);
		}
	}

	void LoginProcess_LogoEndEnter()
	{
		SetLoginState(eLoginMainState.LOGO_END);
	}

	void LoginProcess_LogoEnd()
	{
		// Hides the download view, the login buttons, the collider and the debug input, leaving
		// only the message label and its background during the network steps.
		m_ResourceDownloadManager.gameObject.SetActive(false);
		Label_Message.gameObject.SetActive(true);
		Sprite_DescriptionBg.gameObject.SetActive(true);
		Button_FacebookLogin.gameObject.SetActive(false);
		Button_GuestLogin.gameObject.SetActive(false);
		BackgroundCollider.gameObject.SetActive(false);
		Sprite_Touch.gameObject.SetActive(false);
		mInput.gameObject.SetActive(false);

		Label_Message.text = Localization.Get("LOGIN_MSG_SERVERINFO_DOWN_ENTER");

		SetLoginState(eLoginMainState.AGREEMENT_ENTER);
	}


	void LoginProcess_AgreementEnter()
	{
		// The byte defaults to 0 when nothing is saved, so a new install counts as not agreed.
		bool isAgreed = DataManager.GetData_Byte("Agreement", 0) == 0 ? false : true;

		// Only clients whose language is Korean see the agreement panel; all others go straight to
		// the server info download.
		if (Localization.language == "Korean" && !isAgreed)
		{
			PanelManager.ShowPanel("Login_Agreement", true);
			SetLoginState(eLoginMainState.AGREEMENT);
		}
		else
		{
			SetLoginState(eLoginMainState.SERVERINFO_DOWN_ENTER);
		}
	}

	void LoginProcess_Agreement()
	{
		var panel = PanelManager.GetPanel("Login_Agreement");
		
		// Polls until the panel is hidden. Closing it in any way is recorded and saved as
		// agreement, so the panel is not shown again. If the panel is missing, the flow keeps
		// waiting here.
		if (panel != null && panel.gameObject.activeSelf == false)
		{
			DataManager.PutData_Byte("Agreement", 1);
			DataManager.Save();

			SetLoginState(eLoginMainState.SERVERINFO_DOWN_ENTER);
		}
	}

	void LoginProcess_ServerInfoDownEnter()
	{
		// 게임 서버의 정보가 저장될 오브젝트
		GameServerInfo.ParseClientInfo();
		// Only ReceiveServerInfoCallback moves the state on; SERVERINFO_DOWN itself just idles.
		GameServerInfo.DoRequest(ReceiveServerInfoCallback);
		SetLoginState(eLoginMainState.SERVERINFO_DOWN);
	}

	void ReceiveServerInfoCallback(eGameServerInfoRequestResult result)
	{
		// On success the app manager is initialised and the language file step follows. On failure
		// the state stays at SERVERINFO_DOWN, the popup returns to the login scene, and a report
		// carrying the result name is sent.
		if (result == eGameServerInfoRequestResult.SUCCEED)
		{
			// 설정 정보가 필요한 곳(광고 정보)을 초기화하자.
			AppManager.Instance.Init();

			SetLoginState(eLoginMainState.LANGUAGE_DOWN_ENTER);
		}
		else
		{
			// 게임 서버의 정보를 다운로드할 수 없음. 에러 메시지를 뿌리고 로그인 화면으로 돌아감.
			PopupManager.ViewPopup1(Localization.Get("POPUP1_42"), SceneChanger.instance.GoToLoginScene);
			
			// 문제가 발생한 사용자 보고.
			CustomReport report = new CustomReport();
			report.message = "ReceiveServerInfoCallback / ServerInfo DownLoad Fail / " + result.ToString();
			PacketManager.Instance.SendCustomReport(report);
		}
	}

	void LoginProcess_ServerInfoDown()
	{
		// 게임 서버 정보 다운로드가 끝나기를 기다림
	}

	void LoginProcess_LanguageFileDownEnter()
	{
		Label_Message.text = Localization.Get("LOGIN_MSG_LANG_FILE_DOWN_ENTER");

		// The path uses the client type parsed in ParseClientInfo, so the server info step must
		// have run first.
		string downUrl = string.Format("http://golfg.gcdn.fenreto.com/golfg/{0}/resource/{1}", GameServerInfo.clientInfo.ClientType, STR_FILE_NAME_LOCALIZATION);
		WebManager.EnqueueWebRequest(STR_KEY_LANG_DOWNLOAD, downUrl, 0);		//Register task to background.

		SetLoginState(eLoginMainState.LANGUAGE_DOWN);
	}

	void LoginProcess_LanguageFileDown()
	{
		// Polls each frame until the request queued under this key is done; PopResponse then takes
		// it out of WebManager.
		if (WebManager.IsDone(STR_KEY_LANG_DOWNLOAD) == false)
			return;

		WebResponse response = WebManager.PopResponse(STR_KEY_LANG_DOWNLOAD);

		// On error the built-in localization is kept and login continues; only a successful
		// download is merged in through LoadCSV.
		if (response.IsError())
		{
		}
		else
		{
			byte[] resultBytes = response.GetWWW().bytes;
			Localization.LoadCSV(resultBytes, true);
		}

		SetLoginState(eLoginMainState.SERVER_OPENCHECK_ENTER);
	}

	void LoginProcess_ServerOpenCheckEnter()
	{
		// Shows the client version text taken from the server info.
		Label_VersionInfo.text = GameServerInfo.clientInfo.ToString();

		SetLoginState(eLoginMainState.SERVER_OPENCHECK);
	}

	void LoginProcess_ServerOpenCheck()
	{
		// The maintenance check receives the session player ID. If the server is closed, the
		// popup's only action quits the app and the machine idles in NONE.
		string playerID = NMSession.GetInstance().GetPlayerID();

		// 서버 점검 상태 체크
		if (GameServerInfo.CheckServerOn(playerID))
		{
			SetLoginState(eLoginMainState.APK_VERSIONCHECK_ENTER);
		}
		else
		{
			PopupManager.ViewPopup1(Localization.Get(GameServerInfo.serverInfo.serverDownMessage), () => Application.Quit());
			SetLoginState(eLoginMainState.NONE);
		}
	}

	void LoginProcess_ApkVersionCheckEnter()
	{
		SetLoginState(eLoginMainState.APK_VERSIONCHECK);
	}

	void LoginProcess_ApkVersionCheck()
	{
		// A popup is shown only when the update state calls for one and update text exists; with
		// empty text the tables load directly. From the popup, only its callback moves the flow on
		// to the table download.
		if (GameServerInfo.CurrentUpdateState == eClientUpdateState.EXIST_FORCE_UPDATE
			&& GameServerInfo.UpdateContents != string.Empty)
		{
			ShowUpdatePopup(true, GameServerInfo.UpdateURL, GameServerInfo.UpdateContents, SetLoginProcess_ResourceTableDownEnter);
		}
		else if (GameServerInfo.CurrentUpdateState == eClientUpdateState.EXIST_UPDATE
			&& GameServerInfo.UpdateContents != string.Empty)
		{
			ShowUpdatePopup(false, GameServerInfo.UpdateURL, GameServerInfo.UpdateContents, SetLoginProcess_ResourceTableDownEnter);
		}
		else
		{
			SetLoginProcess_ResourceTableDownEnter();
		}
	}

	void SetLoginProcess_ResourceTableDownEnter()
	{
		SetLoginState(eLoginMainState.RESOURCE_TABLE_DOWN_ENTER);
	}

	void LoginProcess_ResourceTableDownEnter()
	{
		// Starts the table load and shows the download view; RESOURCE_TABLE_DOWN polls the static
		// TableLoader.m_bFinished.
		TableLoader.Instance.LoadTableStart();

		m_ResourceDownloadManager.gameObject.SetActive(true);
		Label_Message.gameObject.SetActive(false);

		SetLoginState(eLoginMainState.RESOURCE_TABLE_DOWN);
	}

	void LoginProcess_ResourceTableDown()
	{
		if (TableLoader.m_bFinished == false)
			return;

		SetLoginState(eLoginMainState.CHECK_USER_NETWORK_ENTER);
	}

	void LoginProcess_CheckUserNetworkEnter()
	{
		SetLoginState(eLoginMainState.CHECK_USER_NETWORK);
	}

	void LoginProcess_CheckUserNetwork()
	{
		// The network type matters only when there are items to download. If the device is not on
		// a local-area network, the user is asked first; otherwise the download starts without
		// asking.
		if (ResourceManager.IsHaveDownloadItem() == true)
		{
			if (SingletonComponent<Social_Manager>.Instance.GetNetworkReachability() != NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				SetLoginState(eLoginMainState.RESOURCE_DOWN_POPUP_ENTER);
			}
			else
			{
				SetLoginState(eLoginMainState.RESOURCE_DOWN_ENTER);
			}
		}
		else
		{
			SetLoginState(eLoginMainState.RESOURCE_DOWN_ENTER);
		}
	}

	void LoginProcess_ResourceDownPopupEnter()
	{
		// Yes continues to the resource download. No disconnects the PVP and chat connectors and
		// quits. RESOURCE_DOWN_POPUP idles until a button is pressed.
		PopupManager.ViewPopup2(Localization.Get("POPUP2_46"), SetLoginProcess_ResourceDownEnter, SetLoginProcess_ResourceDownQuit, PopupColorType.Yellow, 14);

		SetLoginState(eLoginMainState.RESOURCE_DOWN_POPUP);
	}

	void SetLoginProcess_ResourceDownEnter()
	{
		SetLoginState(eLoginMainState.RESOURCE_DOWN_ENTER);
	}


	void SetLoginProcess_ResourceDownQuit()
	{
		PVPConnector.Instance.Disconnect();
		ChatConnector.Instance.Disconnect();
		Application.Quit();
	}

	void LoginProcess_ResourceDownPopup()
	{
	}

	bool isFirstCDNDownload = false;
	void LoginProcess_ResourceDownEnter()
	{
		// The first download is recorded and saved before downloading starts, so
		// isFirstCDNDownload is true only in the session that first reached this step.
		if (DataManager.GetData_Byte("CDNDownloadFirst", 0) == 0)
		{
			DataManager.PutData_Byte("CDNDownloadFirst", 1);
			DataManager.Save ();

			isFirstCDNDownload = true;
		}
		
		Label_Message.gameObject.SetActive(false);
		Sprite_DescriptionBg.gameObject.SetActive(true);
		m_ResourceDownloadManager.gameObject.SetActive(true);
		// The download manager runs on its own; RESOURCE_DOWN polls its state until it reports
		// END.
		m_ResourceDownloadManager.SendMessage(eResourceDownloadManagerMessage.RESOURCE_START);
		SetLoginState(eLoginMainState.RESOURCE_DOWN);
	}

	void LoginProcess_ResourceDown()
	{
		if (m_ResourceDownloadManager.GetState() == eResourceDownloadManagerState.END)
		{
			// When resources are done, the notice web view comes first, then the promotion view,
			// then login readiness.
			SetLoginState(eLoginMainState.WEB_VIEW_ENTER);
		}
	}

	/// <summary>
	/// Hides the loading cover for every reported state. FAILED and CLOSED both continue to
	/// LOGIN_READY_ENTER. OPENED and REWARDED leave WEB_PROMOTION idling until one of those two
	/// arrives.
	/// </summary>
	void OnWebPromotionView(NMUiViewState uiViewState)
	{
		LoadingPanelManager.HideTransparent(STR_KEY_LOADING_WEB_VIEW);

		if (uiViewState == NMUiViewState.OPENED)
		{
			//nothing to do.
		}
		else if (uiViewState == NMUiViewState.FAILED)
		{
			SetLoginState(eLoginMainState.LOGIN_READY_ENTER);
		}
		else if (uiViewState == NMUiViewState.CLOSED)
		{
			SetLoginState(eLoginMainState.LOGIN_READY_ENTER);
		}
		else if (uiViewState == NMUiViewState.REWARDED)
		{
			//nothing to do.
		}
	}

	void LoginProcess_WebPromotionEnter()
	{
		// The transparent loading cover blocks input until OnWebPromotionView hides it under the
		// same key.
		LoadingPanelManager.ShowTransparent(STR_KEY_LOADING_WEB_VIEW);
		NMUiView.ShowPromotionView(NMOrientation.LANDSCAPE, OnWebPromotionView);

		SetLoginState(eLoginMainState.WEB_PROMOTION);
	}

	void LoginProcess_WebPromotion()
	{
	}

	/// <summary>
	/// Works like OnWebPromotionView, but FAILED and CLOSED lead to the promotion view instead of
	/// login readiness.
	/// </summary>
	void OnWebNoticeView(NMUiViewState uiViewState)
	{
		LoadingPanelManager.HideTransparent(STR_KEY_LOADING_WEB_VIEW);

		if (uiViewState == NMUiViewState.OPENED)
		{
			//nothing to do.
		}
		else if (uiViewState == NMUiViewState.FAILED)
		{
			SetLoginState(eLoginMainState.WEB_PROMOTION_ENTER);
		}
		else if (uiViewState == NMUiViewState.CLOSED)
		{
			SetLoginState(eLoginMainState.WEB_PROMOTION_ENTER);
		}
		else if (uiViewState == NMUiViewState.REWARDED)
		{
			//nothing to do.
		}
	}

	void LoginProcess_WebViewEnter()
	{
		// Shows the cover under the same key that OnWebNoticeView hides.
		LoadingPanelManager.ShowTransparent(STR_KEY_LOADING_WEB_VIEW);
		NMUiView.ShowNoticeView(NMOrientation.LANDSCAPE, OnWebNoticeView);

		SetLoginState(eLoginMainState.WEB_VIEW);
	}

	void LoginProcess_WebView()
	{
	}

	void LoginProcess_GameServerLoginReadyEnter()
	{
		Label_Message.gameObject.SetActive(true);

		Label_Message.text = Localization.Get("LOGIN_MSG_GAMESERVER_LOGIN_ENTER");

		SetLoginState(eLoginMainState.LOGIN_READY);
	}

	void LoginProcess_GameServerLoginReady()
	{
		// Polls the app manager each frame until it reaches LOGINWAIT, then shows the touch sprite
		// and sends the loading-time log.
		eAppState appState = AppManager.Instance.GetState();
		
		if (AppManager.Instance.GetState() == eAppState.LOGINWAIT)
		{
			Label_Message.gameObject.SetActive(false);
			Sprite_DescriptionBg.gameObject.SetActive(false);
			Sprite_Touch.gameObject.SetActive(true);
			mInput.gameObject.SetActive(false);
			BackgroundCollider.gameObject.SetActive(false);

			TimeSpan timeSpan = DateTime.Now - Time_AppStart;
			BelmeLia.LOG_ACCOUNT_LOADINGEND logValue = new BelmeLia.LOG_ACCOUNT_LOADINGEND();
			// The cast truncates toward zero, so 12.7 seconds since INIT logs 12.
			logValue.LoadingTime = (int)timeSpan.TotalSeconds;

			BelmeLiaManager.Instance.SendLog_ACCOUNT_LOADINGEND(logValue);

			SetLoginState(eLoginMainState.LOGIN_CHECK_CONNECT_REQUIRED_CHANNEL_ENTER);
		}
	}

	public static readonly string STR_KEY_LOGIN_ANDROID_INIT		= "LOGIN_ANDROID_INIT";
	/// <summary>
	/// Used both as the loading-cover key during Google Play sign-in and as the saved flag meaning
	/// Android platform sign-in should no longer be attempted.
	/// </summary>
	public static readonly string STR_KEY_LOGIN_ABORTED_GOOGLE	= "LOGIN_GOOGLE_PLAY";

	/// <summary>
	/// Every outcome ends in session login. A failure also saves the cancel flag, so later launches
	/// skip Game Center.
	/// </summary>
	void OnAuthenticated_GameCenter(bool result)
	{
		LoadingPanelManager.HideTransparent(KEY_LOADING_PANEL_APPLE_AUTH);

		// Authentification이 실패한 경우는 무조건 로그인 취소된 상태로 한다.
		if (result == true)
		{
		}
		else
		{
			DataManager.PutData_Byte(STR_KEY_LOGIN_APPLE_GAME_CENTER_CANCEL, 1);
			DataManager.Save();
		}

		LoginBySessionID();
	}
	
	// 아이폰용 로그인 처리
	void Login_iOS()
	{
		// Read without a default; the value is 1 only after a failed authentication has been
		// saved.
		bool isCancelAuthentification = DataManager.GetData_Byte(STR_KEY_LOGIN_APPLE_GAME_CENTER_CANCEL) == 1 ? true : false;

		// 이미 로그인 납치된 상태와 기존에 로그인을 취소한 상태 둘 중 하나 참이면 바로 로그인 진행
		if (AppManager.Instance.IsSignedGameCenter == true
			|| isCancelAuthentification == true)
		{
			LoginBySessionID();
		}
		else
		{
			// Lowercasing makes the "inhouse" test case-insensitive; matching bundles skip Game
			// Center entirely.
			string bundleIdentifier = NMSession.GetInstance().GetBundleIdentifier().ToLower();

			// InHouse 버전은 무조건 패스
			if (bundleIdentifier.Contains("inhouse") == true)
			{
				LoginBySessionID();
			}
			else
			{
				// 게임 센터 로그인
				LoadingPanelManager.ShowTransparent(KEY_LOADING_PANEL_APPLE_AUTH);

				// Moves to the idle wait state before authenticating, so this ENTER step does not
				// run again next frame; OnAuthenticated_GameCenter resumes the flow.
				SetLoginState(eLoginMainState.LOGIN_CHECK_CONNECT_REQUIRED_CHANNEL);

				GameCenterManager.Authenticate(OnAuthenticated_GameCenter);
			}
		}
	}

	void OnSuccess_AndroidPlayLogin()
	{
		LoadingPanelManager.HideTransparent(STR_KEY_LOGIN_ABORTED_GOOGLE);
		LoginBySessionID();
	}

	/// <summary>
	/// A failed Google Play sign-in saves the abort flag, so Login_Android stops trying on later
	/// launches, and then continues with session login anyway.
	/// </summary>
	void OnFailed_AndroidPlayLogin()
	{
		LoadingPanelManager.HideTransparent(STR_KEY_LOGIN_ABORTED_GOOGLE);

		DataManager.PutData_Byte(STR_KEY_LOGIN_ABORTED_GOOGLE, 1);
		DataManager.Save();

		LoginBySessionID();
	}


	#region 안드로이드 로그인 처리

	/// <summary>
	/// A successful channel connect clears the changed-channel flag and goes straight to session
	/// login.
	/// </summary>
	void OnSuccessed_ConnectRequiredChannel()
	{
		CommonDataCenter.isChangedChannel = false;
		LoginBySessionID();
	}


	/// <summary>
	/// The disconnect callbacks only save the abort flag. Login continues through the popup opened
	/// by OnFailed_ConnectRequiredChannel, not from here.
	/// </summary>
	void OnSuccess_DisconnectChannel()
	{
		DataManager.PutData_Byte(STR_KEY_LOGIN_ABORTED_GOOGLE, 1);
		DataManager.Save();

		// 채널 연결 끊고 다시 로그인 요청할 필요 없음.
	}

	void OnFailed_DisconnectChannel(string result)
	{
		DataManager.PutData_Byte(STR_KEY_LOGIN_ABORTED_GOOGLE, 1);
		DataManager.Save();

		// 채널 연결 끊고 다시 로그인 요청할 필요 없음.
	}

	// NeedLogin 호출이 실패하면 로그인이 끊어지므로 다시 로그인 요청해서 로그인 처리.
	void OnFailed_ConnectRequiredChannel(string message)
	{
		NMChannel channel = NMChannel.EveryFenreto;
		// Only the second assignment takes effect, so GooglePlus is the channel that gets
		// disconnected.
		channel = NMChannel.GooglePlus;
		AppManager.Instance.DisconnectToChannel(channel, OnSuccess_DisconnectChannel, OnFailed_DisconnectChannel);

		CommonDataCenter.isChangedChannel = false;

		// message가 이상하게 들어와서 글자를 제한해 둠.
		int MAX_SIZE_OF_MESSAGE = 100;
		string tempMessage = string.Empty;

		// A 150-character message becomes its first 99 characters plus "...", 102 characters in
		// all; messages of 100 characters or fewer pass unchanged.
		if (message.Length > MAX_SIZE_OF_MESSAGE)
		{
			tempMessage = string.Format("{0}...", message.Substring(0, MAX_SIZE_OF_MESSAGE - 1));
		}
		else
		{
			tempMessage = message;
		}

		string detailMessage = string.Format(Localization.Get("POPUP_DESC_FORMAT_ERROR_CODE"), tempMessage);
		// Confirming the popup continues with session login, so a failed channel connect still
		// leads into the game server login.
		PopupManager.ViewPopup1(string.Format("{0}\n({1})", Localization.Get("POPUP_DESC_FAILED_TO_PLATFORM_LOGIN"), detailMessage), LoginBySessionID);
	}

	//안드로이드 로그인 처리 순서
	//	1 처음으로 로그인 시 안드로이드 계정 연동 시도 ( 실패 하던 성공 처리 하지 않음 )
	//	2 안드로이드 계정이 없을 시 계정 취소 처리로 변경
	//	3 다음 부턴 안드로이드 로그인 시도 하지 않음

	void Login_Android()
	{
		// The flag is 0 until the first Android login, so the channel connect is tried once per
		// install. It is saved before connecting, so the attempt is not repeated even if no
		// callback arrives.
		bool bIsInit = DataManager.GetData_Byte(STR_KEY_LOGIN_ANDROID_INIT) == 0 ? true : false;

		// 첫 로그인 안드로이드 용 로그인
		if (bIsInit == true)
		{
			// 첫 로그인 테이터를 셋팅해둔다.
			DataManager.PutData_Byte(STR_KEY_LOGIN_ANDROID_INIT, 1);
			DataManager.Save();

			NMChannel channel = NMChannel.GooglePlus;
			AppManager.Instance.ConnectToChannel(channel, OnSuccessed_ConnectRequiredChannel, OnFailed_ConnectRequiredChannel);

			// Idles in the wait state so this ENTER step is not rerun while the connect callbacks
			// are pending.
			SetLoginState(eLoginMainState.LOGIN_CHECK_CONNECT_REQUIRED_CHANNEL);
		}
		else
		{
			// 이미 로그인 처리가 된 상태라면 세션 로그인 처리
			if (AppManager.Instance.IsSignedGooglePlay == true)
			{
				LoginBySessionID();
			}
			else
			{
				// 구글 플레이 로그인 한번이라도 안 한 경우에 체크하는 것임.
				bool isCancelGoogle = DataManager.GetData_Byte(STR_KEY_LOGIN_ABORTED_GOOGLE) == 1 ? true : false;

				// Google Play sign-in is attempted on each launch until a failure or a channel
				// disconnect saves the abort flag.
				if (isCancelGoogle == false)
				{
					LoadingPanelManager.ShowTransparent(STR_KEY_LOGIN_ABORTED_GOOGLE);

					GooglePlayManager.Instance.Login(OnSuccess_AndroidPlayLogin, OnFailed_AndroidPlayLogin);

					SetLoginState(eLoginMainState.LOGIN_CHECK_CONNECT_REQUIRED_CHANNEL);
				}
				else
				{
					LoginBySessionID();
				}
			}
		}
	}

	#endregion

	void Login_Editor()
	{
	}

	void LoginProcess_CheckConnectRequiredChannelEnter()
	{
		// Every platform other than iPhone takes the Android path, the editor included.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			Login_iOS();
		else
			Login_Android();
	}

	void LoginProcess_CheckConnectRequiredChannel()
	{
	}

	/// <summary>
	/// Stores the ID that Send_CS_LOGIN reads later, clears the debug input field and starts
	/// authentication on the next frame.
	/// </summary>
	void LoginByID(string id)
	{
		m_TestLoginID = id;

		mInput.value = string.Empty;
		mInput.isSelected = false;
		SetLoginState(eLoginMainState.GAMESERVER_LOGIN_ENTER);
	}

	public void OnSubmit()
	{
		// Symbols are stripped first. Empty input falls back to session login; otherwise the typed
		// text becomes the player ID, sent with an empty token.
		string str = NGUIText.StripSymbols(mInput.value);

		if (string.IsNullOrEmpty(str) == true)
		{
			LoginByID(ID_SESSION_LOGIN);
		}
		else
		{
			LoginByID(str);
		}
	}

	public void LoginBySessionID()
	{
		LoginByID(ID_SESSION_LOGIN);
	}

	public void OnButton_Logo()
	{
		if (Sprite_Touch.gameObject.activeSelf)
		{
			return;
		}
	}

	#region GameServerLogin

	IEnumerator AuthResponseFunc(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			SC_Authentification spacket = JsonMapper.ToObject<SC_Authentification>(www.text, false);

			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
			}
			else if (spacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
			{
				PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_AUTH_FAIL"), spacket.error_info.error_code.ToString()), SceneChanger.instance.GoToLoginScene);
				PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
			else
			{
				Send_CS_LOGIN();
				SetLoginState(eLoginMainState.GAMESERVER_LOGIN);
				m_bPauseProcess = false;
				yield break;
			}
		}
	}

	public GameObject BackgroundCollider;
	/// <summary>
	/// Pauses the state machine before sending, so Update does not rerun this step and send a
	/// second request while waiting; AuthResponseFunc unpauses it.
	/// </summary>
	void LoginProcess_GameServerLoginEnter()
	{
		Label_Message.gameObject.SetActive(true);
		Sprite_DescriptionBg.gameObject.SetActive(true);
		Sprite_Touch.gameObject.SetActive(false);
		Button_FacebookLogin.gameObject.SetActive(false);
		Button_GuestLogin.gameObject.SetActive(false);
		BackgroundCollider.gameObject.SetActive(false);

		// The security module is started with the same player ID that goes into the authentication
		// packet.
		AppManager.Instance.RunSecurityModule(NMSession.GetInstance().GetPlayerID());

		CS_Authentification packet = new CS_Authentification();
		packet.fenretoPlayerID = NMSession.GetInstance().GetPlayerID();
		packet.fenretoGameToken = NMSession.GetInstance().GetGameToken();
		packet.deviceTypeCD = 1;

		m_bPauseProcess = true;

		string jsonMsg = JsonMapper.ToPacketJson(packet, string.Empty, false, false);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOGIN/Authentification.aspx", jsonMsg, AuthResponseFunc, true/*intercept*/, false/*encrypt*/);
	}


	// 게임 서버Login요청 호출 함수.
	void Send_CS_LOGIN()
	{
		Label_Message.text = Localization.Get("LOGIN_MSG_LOGIN_ENTER");

		// Resets the client packet sequence to 0, so numbering for the new login session starts
		// again from zero.
		PACKET_CONFIG.m_clientPacketSequence = 0;

		CS_Login packet = new CS_Login();

		packet.timeZoneCode = System.TimeZone.CurrentTimeZone.StandardName;
		packet.countryCode = NMSession.GetInstance().GetCountryCode();

		// Encrypts whatever values the new packet holds in these two fields, using
		// CommonDataCenter.m_infoAsy.
		packet.channelingNickname = PacketEncrypt.AES_encrypt(packet.channelingNickname, CommonDataCenter.m_infoAsy);
		packet.profileImageUrl = PacketEncrypt.AES_encrypt(packet.profileImageUrl, CommonDataCenter.m_infoAsy);

		packet.deviceUniqueID = AppManager.Instance.GetDeviceUniqueIdentifier();

		// Session login sends the platform player ID and token. A typed ID is sent as the player
		// ID with an empty token, and either value is copied to m_channelingId.
		if (m_TestLoginID == ID_SESSION_LOGIN)
		{
			// 세션 로그인
			CommonDataCenter.m_channelingId = NMSession.GetInstance().GetPlayerID();
			packet.fenretoPlayerID = NMSession.GetInstance().GetPlayerID();
			packet.fenretoGameToken = NMSession.GetInstance().GetGameToken();
		}
		else
		{
			// 게스트 로그인
			CommonDataCenter.m_channelingId = m_TestLoginID.ToString();
			packet.fenretoPlayerID = m_TestLoginID.ToString();
			packet.fenretoGameToken = string.Empty;
		}

		packet.fenretoPushRegID = string.Empty;
		packet.deviceName = SystemInfo.deviceModel;
		packet.deviceTypeCD = 1;

		string jsonMsg = JsonMapper.ToPacketJson(packet, string.Empty, false, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerLoginAddress + "LOGIN/Login.aspx", jsonMsg, LoginResponseFunc, true/*intercept*/, false/*encrypt*/);
	}


	/// <summary>
	/// Sent only on the first successful login of an install. It uses the asy and compressCD values
	/// from the login response, so it must come after LoginResponseFunc has stored them.
	/// </summary>
	void InitPushSetting(bool nightlyPush)
	{
		CS_ChangeGameSetting packet = new CS_ChangeGameSetting();
		packet.langCd = NSUtils.GetLanguageCode(Localization.language);
		packet.allowPush = true;
		packet.allowNightlyPush = nightlyPush;
		packet.allowPVPInvite = true;
		packet.allowFriendInvite = true;

		string jsonMsg = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOBBY/ChangeGameSetting.aspx", jsonMsg, InitPushSettingResponseFunc, false, true);
	}

	IEnumerator InitPushSettingResponseFunc(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			SC_ChangeGameSetting spacket = JsonMapper.ToPacketObject<SC_ChangeGameSetting>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				// A memcached error stops here, before the IAP step, leaving the machine idle at
				// GAMESERVER_LOGIN.
				yield break;
			}

			if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				CommonDataCenter.m_NoticeList = spacket.notices;
				CommonDataCenter.m_LangCd = spacket.langCd;
				// The saved bytes are inverted: true is stored as 0 and false as 1, so allowPush
				// true is saved as 0.
				DataManager.PutData_Byte("Setting_isPushAllow"		, spacket.allowPush == true ? (byte)0 : (byte)1);
				DataManager.PutData_Byte("Setting_isNightPushAllow"	, spacket.allowNightlyPush == true ? (byte)0 : (byte)1);
				DataManager.PutData_Byte("Setting_isVsModeInvite"	, spacket.allowPVPInvite == true ? (byte)0 : (byte)1);
				DataManager.PutData_Byte("Setting_isFriendInvite"	, spacket.allowFriendInvite == true ? (byte)0 : (byte)1);
				DataManager.Save();

				AppManager.Instance.SendPushAllowInfoByCurrentPref();
			}
		}

		// Other error codes and transport errors still continue to the IAP step, only without
		// storing the returned settings.
		Label_Message.text = Localization.Get("LOGIN_MSG_LOGIN_SUCCESS");
		SetLoginState(eLoginMainState.IAP_CHECK_ENTER);
	}

	/// <summary>
	/// Set only on a successful login and read by LoginProcess_LoginCompleteEnter. Every path into
	/// IAP_CHECK_ENTER passes through that success branch first.
	/// </summary>
	SC_Login	_receivedLogin;

	IEnumerator LoginResponseFunc(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			// These popup flags are copied before parsing, so they are set even when the login
			// fails.
			CommonDataCenter.isPopupPackageMissionFailed = GameServerInfo.isPopupPackageMissionFailed;
			CommonDataCenter.isPopupPackageMainEntered = GameServerInfo.isPopupPackageMainEntered;
			CommonDataCenter.isPopupPackageShopEntered = GameServerInfo.isPopupPackageShopEntered;

			try
			{
				SC_Login receiveLogin = JsonMapper.ToObject<SC_Login>(www.text, true);

				if (receiveLogin.error_info.error_code == eErrorCode.ERR_SUCCEED)
				{
					// Stores the session values that later encrypted requests depend on: user
					// code, access token, cipher, compression flag, keys and shared node.
					PacketManager.Instance.userCode.Set(receiveLogin.userCode);
					PacketManager.Instance.accessToken = receiveLogin.accessToken;
					PacketManager.Instance.cipherCD = receiveLogin.cipherCD;
					PacketManager.Instance.compressCD = receiveLogin.compressCD == (int)eCompressCD.COMPRESS ? true : false;
					PacketManager.Instance.asy = receiveLogin.asy;
					PacketManager.Instance.isGuest = receiveLogin.isGuest;
					PacketManager.Instance.sharedNode = receiveLogin.sharedNode;

					GameServerInfo.RecommendPvpServer = receiveLogin.recommendPvpServer;
					GameServerInfo.RecommendChatServer = receiveLogin.recommendChatServer;

					// Mirrors the session values into the shared packet configuration used by the
					// packet layer.
					PACKET_CONFIG.m_clientAccessToken = PacketManager.Instance.accessToken;
					PACKET_CONFIG.m_clientSharedNode = PacketManager.Instance.sharedNode;
					PACKET_CONFIG.m_clientVersion = GameServerInfo.clientInfo.ToString();
					PACKET_CONFIG.m_clientMarketCode = 1;

					// Reschedules the daily local notification on every successful login.
					SetLocalNotification_Daily();

					_receivedLogin = receiveLogin;
					CommonDataCenter.m_LangCd = NSUtils.GetLanguageCode(Localization.language);
					// The saved int is 1 once push settings have been sent, so later logins go
					// straight to the IAP step.
					bool isAlreadyInitPush = DataManager.GetData_Int(KEY_INIT_PUSH_INFO, 0) == 1 ? true : false;

					if (isAlreadyInitPush == true)
					{
						Label_Message.text = Localization.Get("LOGIN_MSG_LOGIN_SUCCESS");
						SetLoginState(eLoginMainState.IAP_CHECK_ENTER);
					}
					else
					{
						DataManager.PutData_Int(KEY_INIT_PUSH_INFO, 1);
						DataManager.Save();

						bool isNightPushAllow = true;
						// Night push defaults to off when the country code is kr and to on for
						// every other country.
						if (NMSession.GetInstance().GetCountryCode().ToLower() == "kr")
						{
							isNightPushAllow = false;
						}
						InitPushSetting(isNightPushAllow);
					}

					yield break;
				}
				else
				{
					// An error code still copies the returned session values and sends an error
					// report. A popup then returns to the login scene, and restricted users see
					// their expiry time.
					PacketManager.Instance.SendErrorReport(receiveLogin.error_info);

					PacketManager.Instance.userCode.Set(receiveLogin.userCode);
					PacketManager.Instance.accessToken = receiveLogin.accessToken;
					PacketManager.Instance.cipherCD = receiveLogin.cipherCD;
					PacketManager.Instance.compressCD = receiveLogin.compressCD == (int)eCompressCD.COMPRESS ? true : false;
					PacketManager.Instance.asy = receiveLogin.asy;

					

					PACKET_CONFIG.m_clientAccessToken = PacketManager.Instance.accessToken;
					PACKET_CONFIG.m_clientSharedNode = PacketManager.Instance.sharedNode;
					PACKET_CONFIG.m_clientVersion = GameServerInfo.clientInfo.ToString();
					PACKET_CONFIG.m_clientMarketCode = 1;
				}

				switch (receiveLogin.error_info.error_code)
				{
					case eErrorCode.ERR_RESTRICTED_USER: PopupManager.ViewPopup1(string.Format(Localization.Get("POPUP1_6"), receiveLogin.restrictedExpireTime), SceneChanger.instance.GoToLoginScene); break;
					default: PopupManager.ViewPopup1(Localization.Get("MAIN_MSG_RETURN_TO_LOGIN"), SceneChanger.instance.GoToLoginScene); break; // 로비/PVP 서버와 접속에 문제가 생김. 로그인 화면으로 돌아감.
				}

				// Unpauses at GAMESERVER_LOGIN, an idle step, so nothing runs until the popup
				// changes the scene.
				SetLoginState(eLoginMainState.GAMESERVER_LOGIN);
				m_bPauseProcess = false;
			}
			catch (Exception e)
			{
				// Only the top stack frame is reported, with file and line info when it is
				// available.
				var st = new StackTrace(e, true);
				var frame = st.GetFrame(0);

				var error = "Exception: " + e.Message + ", Stack: " + ((frame != null) ? frame.ToString() : string.Empty);
				PacketManager.Instance.SendErrorReport("LoginResponseFunc", error);
				PopupManager.ViewPopup1(Localization.Get("MAIN_MSG_RETURN_TO_LOGIN"), SceneChanger.instance.GoToLoginScene);
				yield break;
			}
		}
	}

	private void Callback_CheckSecurity (string helloWorld) {}
	private void Callback_WithdrawalStandby()
	{
	}

	private void Callback_CancelWithdrawl()
	{
	}

	#endregion

    #region send packet functions
    /// <summary>
    /// Sends an empty hash value; the response handler below only reports error codes.
    /// </summary>
    void SendCS_SecurityCheck()
    {
        Label_Message.text = Localization.Get("LOGIN_MSG_SECURITY_CHECK");

        CS_SecurityCheck packet = new CS_SecurityCheck();
        packet.apkHashCode = string.Empty;

        string jsonMsg = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "Login/SecurityCheck.aspx", jsonMsg, SecurityValueResponseFunc, false, true);
    }
	#endregion

    #region receive packet functions

    /// <summary>
    /// Success does nothing. A memcached error shows its popup instead of a report, and other
    /// errors are reported.
    /// </summary>
    IEnumerator SecurityValueResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            SC_SecurityCheck packet = JsonMapper.ToPacketObject<SC_SecurityCheck>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (packet.error_info.error_code == eErrorCode.ERR_SUCCEED)
            {
            }
			else
			{
				if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}

                PacketManager.Instance.SendErrorReport(packet.error_info);
            }
        }
    }

	#endregion

	#endregion

	//로그인 완료 처리
	void LoginProcess_GameServerLogin()
	{
	}

	void LoginProcess_IAPCheckEnter()
	{
		// The web player has no store, so the IAP step is skipped.
		if (PlatformManager.Instance.Platform == Platform.WebPlayer)
		{
			SetLoginState(eLoginMainState.LOGIN_COMPLETE_ENTER);
		}
		else
		{
			// The state is set before Initialize; IAP_CHECK then polls the manager until it
			// reaches PURCHASE_WAIT.
			SetLoginState(eLoginMainState.IAP_CHECK);
			IAPManager.Instance.Initialize();
		}
	}

	void LoginProcess_IAPCheck()
	{
		if (IAPManager.Instance.GetState() == eIAPState.PURCHASE_WAIT)
		{
			SetLoginState(eLoginMainState.LOGIN_COMPLETE_ENTER);
		}
	}

	void LoginProcess_LoginCompleteEnter()
	{
		// RESTRICTED shows a popup with no callback, ISSUED loads character creation and USAGE
		// calls the transit scene. Any other status only ends in the idle LOGIN_COMPLETE step.
		switch (_receivedLogin.accountStatus)
		{
			case AccountStatCode.RESTRICTED:
				PopupManager.ViewPopup1(string.Format(Localization.Get("POPUP1_6"), _receivedLogin.restrictedExpireTime), null, PopupColorType.Yellow);
				break;
			case AccountStatCode.ISSUED:
				SceneChanger.instance.LoadLevel("Scene_CreateCharacterGlobal");
    			break;
			case AccountStatCode.USAGE:
				CommonDataCenter.SendTransitScene();
				break;
		}
		SetLoginState(eLoginMainState.LOGIN_COMPLETE);
	}

	void LoginProcess_LoginComplete()
	{
	}

	void LoginProcess_Max()
	{
	}

	/// <summary>
	/// Loads saved data first, because the handlers read DataManager flags. Start then sets the
	/// platform options, registers the PVP packet callback and starts the flow at INIT_ENTER. Awake
	/// has already filled the handler table by then.
	/// </summary>
	void Start()
	{
		if(DataManager.IsLoaded() == false)
			DataManager.Load(false);

		//Ping Test : Purple 폰은 ANX3000 버전에서 구글핑 성공 불가
		if (PlatformManager.Instance.Platform == Platform.Android)
		{
			int sdkLevel = GetAndroidSDKLevel();
			if (sdkLevel > 15)
			{
				isEnablePingTest = true;
			}
			else
			{
				isEnablePingTest = false;
			}
		}
		else
		{
			isEnablePingTest = true;
		}

		fPingStartTime = -1;
		bPopup_NoNetwork = false;

		// A fixed timestep of 0.02 seconds (50 steps per second), set again in OnDestroy.
		Time.fixedDeltaTime = 0.02f;

		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;

		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		OptionInfo.LoadOption();

		PVPConnector.AddProcessCallBack(ProcessPacket);

		// Packets whose SUB value is 19 are routed to ProcessJoinRoom through the static table.
		m_ProcessFunc[19] = ProcessJoinRoom;

		m_StartLogo = PanelManager.GetPanel("Login_StartLogo").GetComponent<StartLogo>();
		SetLoginState(eLoginMainState.INIT_ENTER);
	}

	private void Update()
    {
		// Once the no-network popup is open, nothing else runs, including the state handler and
		// the network check.
		if (bPopup_NoNetwork)
			return;

		if (!m_bPauseProcess)
			m_LoginProcessFunc[(int)_loginState]();

		//네트워크 프로세스
		if (eLoginMainState.AGREEMENT_ENTER <= _loginState && _loginState < eLoginMainState.LANGUAGE_DOWN_ENTER)
		{
			deltaTime += Time.deltaTime;
			if (deltaTime >= 1.0f)
			{
				deltaTime = 0;

				sb.Length = 0;
				sb.Append(Localization.Get("LOGIN_MSG_SERVERINFO_DOWN_ENTER"));

				// One character is dropped per second in a three-second cycle. For a 10-character
				// text: first all 10 characters and count 9, then 9 characters and count 8, then 8
				// characters and count 0.
				if (messageStateCount == 0)
				{
					Label_Message.text = sb.ToString();
					messageStateCount = sb.Length - 1;
				}
				else if (messageStateCount == sb.Length - 1)
				{
					Label_Message.text = sb.Remove(messageStateCount, 1).ToString();
					messageStateCount = sb.Length - 1;
				}
				else if (messageStateCount == sb.Length - 2)
				{
					Label_Message.text = sb.Remove(messageStateCount, 2).ToString();
					messageStateCount = 0;
				}
			}
		}


        // Checked every frame after the handler. The popup sets bPopup_NoNetwork, so it opens once
        // and freezes the flow until the scene changes.
        if (SingletonComponent<Social_Manager>.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
        {
            NetworkErrorPopupOpen();
        }
	}

	/// <summary>
	/// Returns up to 80 characters of the response body, or an empty string on any exception or
	/// non-success status.
	/// </summary>
	public string GetHtmlFromUri(string resource)
	{
		string html = string.Empty;
		System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(resource);
		try
		{
			using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)req.GetResponse())
			{
				// Status codes from 200 through 298 count as success.
				bool isSuccess = (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;
				if (isSuccess)
				{
					using (StreamReader reader = new StreamReader(response.GetResponseStream()))
					{
						char[] cs = new char[80];
						reader.Read(cs, 0, cs.Length);
						// All 80 array slots are appended even if fewer characters were read, so
						// any successful response gives an 80-character string.
						foreach (char ch in cs)
						{
							html += ch;
						}
					}
				}
			}
		}
		catch
		{
			return string.Empty;
		}
		return html;
	}

	/// <summary>
	/// Returns true only when GetHtmlFromUri produced text; its exceptions are already caught
	/// there, which returns an empty string.
	/// </summary>
	public bool IsConnected(string hostedURL = "http://www.google.com")
	{
		try
		{
			string HtmlText = GetHtmlFromUri(hostedURL); // Get the HTML from "http://google.com"
			if (HtmlText == string.Empty)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		catch (IOException)
		{
			return false;
		}
	}

	void NetworkErrorPopupOpen()
	{
		// Tells the download manager the network is gone, then opens a popup that returns to the
		// login scene and fills the localized format with a fixed code.
		m_ResourceDownloadManager.SendMessage(eResourceDownloadManagerMessage.RESOURCE_NETWORK_DISCONNECTED);
		bPopup_NoNetwork = true;
		string contents = string.Format(Localization.Get("POPUP1_1"), "P6");
		PopupManager.ViewPopup1(contents, () => SceneChanger.instance.GoToLoginScene());
	}

	//SUB, 함수, 로비 상태, PVP 상태 
	public delegate void PacketProcessFunc(string message);
	/// <summary>
	/// Static table with 100 slots indexed by a packet's SUB value; empty slots mean that SUB is
	/// ignored.
	/// </summary>
	public static PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];

	void ProcessPacket(Packet packet)
	{
		// SUB values of 100 or more are dropped, which keeps the lookup within the 100-slot table.
		if(packet.m_SUB >= 100)
			return;

		if(m_ProcessFunc[packet.m_SUB] != null)
			m_ProcessFunc[packet.m_SUB](packet.m_Message);
	}

	/// <summary>
	/// A successful join sets PVP mode and the room index, then loads the ready scene; any other
	/// error code goes to the main scene.
	/// </summary>
	void ProcessJoinRoom(string message)
	{
		SC_JoinRoomRes packet = JsonMapper.ToPacketObject<SC_JoinRoomRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
		if(packet.m_ErrorCode == ePVPErrorCode.SUCCESS)
		{
			CommonDataCenter.GameMode = Shared.eGameMode.PvpModeGame;
			CommonDataCenter.m_PVPRoomIndex = packet.m_SeqRoomID;
			SceneChanger.instance.LoadLevel("Scene_ReadyGame");
		}
		else
		{
			SceneChanger.instance.LoadLevel("Scene_MainGlobal");
		}
	}

    /// <summary>
    /// Unregisters the packet callback added in Start and restores the fixed timestep.
    /// </summary>
    void OnDestroy()
    {
		Time.fixedDeltaTime = 0.02f;

		PVPConnector.RemoveProcessCallBack(ProcessPacket);

        m_StartLogo = null;
	}

	/// <summary>
	/// With the notice panel present, it handles the buttons and the callback itself. Without it, a
	/// forced update gets a single button that only opens the URL, so the flow does not continue.
	/// An optional update offers update or continue, where continue runs the callback.
	/// </summary>
	void ShowUpdatePopup(bool bForce, string url, string update_contents = "", System.Action callback = null)
	{
		m_updateURL = url;

		var panel = PanelManager.GetPanel("Login_UpdateNotice");

		if (panel != null)
		{
			m_updatePopup = panel.GetComponent<Panel_Notice>();
			m_updatePopup.SetContents(update_contents, url, bForce, callback);
			m_updatePopup.showNoAnimation();
		}
		else if (bForce)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP_NEW_VERSION_DOWNLOAD"), () => GoToUpdate());
		}
		else
		{
			PopupManager.ViewPopup2(Localization.Get("POPUP2_20"), () => GoToUpdate(), callback, PopupColorType.Yellow);
		}
	}

	void GoToUpdate()
	{
		Application.OpenURL(m_updateURL);
	}

	#region LocalNotification_Daily

	void CancelLocalNotification_Daily()
	{

		// With no saved ID the default 0 is read, so ID 0 is cancelled on the first run; only a
		// negative stored ID skips the cancel.
		int pushID = DataManager.GetData_Int(KEY_DAILY_PUSH_ID, 0);

		if (pushID >= 0)
		{
			NMPush.CancelLocalNotification(pushID);
		}
	}

	void SetLocalNotification_Daily()
	{
		CancelLocalNotification_Daily();	//취소 처리 후 다시 예약 하자..

		System.DateTime now = System.DateTime.Now;
		System.DateTime tomorrow = now.AddDays(1).AddMinutes(5);  // 내일의 같은 시간에 확인 하도록 한다. 로그인을 정상적으로 해야지만 다시 노티를 설정하기 때문에 혹이나.. 설정이 풀리는 경우  하루더 수행하자.
		System.TimeSpan timeUntilTomorrow = tomorrow - now;
		// One day plus five minutes is 86,700 seconds until the notification fires.
		int iTotalSeconds = (int)timeUntilTomorrow.TotalSeconds;

		string message = Localization.Get("MAIN_MSG_ROULETTE_PUSH");
		int pushID = Shared.constants.ID_PUSH_NICESHOT_GOLF;
		var extraInfo = new System.Collections.Generic.Dictionary<string, object>();

		string strDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:FFF");
		extraInfo.Add("date", strDate);
		extraInfo.Add("extras.1.key", "extras.1.value");

		// Saves the ID returned by NMPush rather than pushID, so the next cancel targets the
		// notification that was actually scheduled.
		int nPushID = NMPush.SetLocalNotification(iTotalSeconds, message, pushID, string.Empty, extraInfo);

		DataManager.PutData_Int(KEY_DAILY_PUSH_ID, nPushID);
		DataManager.Save();
	}
	#endregion
}
