/*
 * Bridges Google Play sign-in, achievements and leaderboards to static methods on an Android
 * activity class, and activates Play Games at startup on Android. Sign-in is asynchronous: Login
 * stores a success and a failure callback and may first route a permission request through
 * NMUnityController. The Java side then replies by name, ending in AfterSignInGooglePlay.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GooglePlayManager : MonoBehaviour
{
	AndroidJavaClass mainClass;

	private static GooglePlayManager _instance;
	public static GooglePlayManager Instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = FindObjectOfType(typeof(GooglePlayManager)) as GooglePlayManager;

				if (null == _instance)
				{
					_instance = new GameObject("GooglePlayManager").AddComponent<GooglePlayManager>();
				}
			}

			return _instance;
		}
	}

	void Awake()
	{
		// Every Java call below goes through this handle, so Awake must run before any of them.
		mainClass = new AndroidJavaClass("com.fenreto.golfg.FenretoGolfActivity");
		DontDestroyOnLoad(this);

		Initialize();
	}

	public void Initialize()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.Build();

			PlayGamesPlatform.InitializeInstance(config);

			PlayGamesPlatform.Activate();
		}
	}

	public bool IsAuthenticated()
	{
		return mainClass.CallStatic<bool>("IsConnectedGooglePlay");
	}

	private void OnSuccessed_DisconnectGoogle()
	{
		UIPanel targetPanel = PanelManager.GetPanel("Panel_MainSetting");
		if (targetPanel != null)
		{
			Panel_MainSetting setting = targetPanel.GetComponent<Panel_MainSetting>();
			setting.mainSetting_Info.SetGameCenterButton();
		}
	}

	private void OnFailed_DisconnectGoogle(string message)
	{
		PopupManager.ViewPopup1(Localization.Get("POPUP_FAIL_DISCONNECT_CHANNEL"), null, PopupColorType.Blue, false);
	}
	   

	public void OnDisconnectGooglePlay(string message)
	{
		// Disconnects only when AppManager reports a signed-in Google Play session. On success the
		// settings panel's button is refreshed if that panel exists.
		if (AppManager.Instance.IsSignedGooglePlay)
		{
			AppManager.Instance.DisconnectToChannel(NMChannel.GooglePlus, OnSuccessed_DisconnectGoogle, OnFailed_DisconnectGoogle);
		}
	}

	/// <summary>
	/// Each Login call overwrites these, so only the latest pair runs when a sign-in result
	/// arrives.
	/// </summary>
	Action onSuccessed;
	Action onFailed;

	public void AfterSignInGooglePlay(string resultStr)
	{
		// Only the exact string "true" counts as success; any other reply, including null, runs
		// onFailed.
		if (resultStr == "true")
		{
			if (onSuccessed != null)
			{
				onSuccessed();
			}	
		}
		else
		{
			if (onFailed != null)
			{
				onFailed();
			}
		}
	}

	void runSignIn()
	{

		// The Java side uses this object name and method name to reply. The object name matches
		// the name the Instance getter gives a newly created object.
		mainClass.CallStatic("SignInGooglePlay", "GooglePlayManager", "AfterSignInGooglePlay");
	}

	void AfterGrantPermission(string resultStr)
	{
		// The permission hook is used once: it is cleared before the result is handled.
		NMUnityController.nm_permission_set_callback(null);

		if (resultStr == "true")
		{
			runSignIn();
		}
		else
		{
			// On denial, onFailed is handed to the popup instead of being called directly.
			PopupManager.ViewPopup1(string.Format("{0}\n({1})", Localization.Get("MSG_REQUIRED_PERMISSION_GET_ACCOUNTS_DENIED"), Localization.Get("MSG_REQUIRED_PERMISSION_GET_ACCOUNTS")), onFailed, PopupColorType.Blue, false);
		}
	}

	public void Login(Action Action_OnSuccessed = null, Action Action_OnFailed = null)
	{
		onSuccessed = Action_OnSuccessed;
		onFailed = Action_OnFailed;

		bool isGranted = mainClass.CallStatic<bool>("CheckGetAccountsPermission");

		if (isGranted)
		{
			runSignIn();
		}
		else
		{
			// Without the permission, AfterGrantPermission is registered first. The Java request
			// then answers through NMUnityObject, and sign-in continues from there.
			NMUnityController.nm_permission_set_callback(AfterGrantPermission);
			mainClass.CallStatic("RequestGetAccountPermission", "NMUnityObject", "nm_permission_after_callback");
		}

	}
	
	public void Logout(Action Action_OnSuccessed = null)
	{
	}	
	
	public void SuccessAchievement(string achievementID)
	{
		bool isUnlocked = mainClass.CallStatic<bool>("UnlockAchievement", new object[] { achievementID });
	}
	
	public void IncreaseAchievement(string achievementID, int steps)
	{
		bool isIncrementAchievement = mainClass.CallStatic<bool>("IncrementAchievement", new object[] { achievementID, steps });
	}
	
	public void SetLeaderboardScore(string leaderboardID, long score)
	{
		bool isReportLeaderboardScore = mainClass.CallStatic<bool>("ReportLeaderboardScore", new object[] { leaderboardID, score });
	}

	public void ShowAchievementAll()
	{
		bool isShowAchievementAll = mainClass.CallStatic<bool>("ShowAchievementAll");
	}

	public void ShowLeaderboardAll()
	{
		bool isShowLeaderboardAll = mainClass.CallStatic<bool>("ShowLeaderboardAll");
	}

	public void ShowLeaderboard(string leaderboardID)
	{
	}
}
