/*
 * Shows one settings tab and its account links. GetSettingData fills the labels, chooses the Game
 * Center or Google Play label by platform, and repaints the three account buttons from
 * AppManager's signed-in flags. A channel button raises isConnectingChannel and then asks
 * AppManager to connect or disconnect. Whichever result callback comes back clears the flag,
 * repaints the buttons and shows a popup. The achievement and leaderboard buttons ask AppManager
 * for a refresh first and open the platform view only in its completion callback. The remaining
 * buttons open localized URLs, coupon or support views, or the credit panel.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Settings info tab: shows version and player ID, and links or unlinks Facebook, Game Center or
/// Google Play, and EveryFenreto accounts; the channel result callbacks act only while a request
/// started here is pending.
/// </summary>
public class MainSetting_Info : MonoBehaviour
{
	public UILabel Text_CurrentVersion;
	public UILabel Text_PlayerId;

	public UIButton Btn_Facebook;
	public UIButton Btn_GameCenter;
	public UILabel Text_GameCenter;
	public UILabel Text_GooglePlay;
	public GameObject Btn_Leaderboard;
	public GameObject Btn_Achievement;

	public UIButton Btn_EveryFenreto;

	public UIButton Btn_ExitApplication;

	public GameObject CouponObj;
	public GameObject GameExitObj;

	/// <summary>
	/// Set by the channel buttons before each connect or disconnect request and cleared by
	/// whichever result callback acts first. While it is false, all four channel callbacks ignore
	/// their results, so a repeated or late callback changes nothing.
	/// </summary>
	private bool isConnectingChannel = false;

	/// <summary>
	/// These are localization keys, not addresses: OnButton_Contact and OnButton_Community pass
	/// them to Localization.Get to get the URL to open.
	/// </summary>
	private readonly string strURL_Consult = "URL_CONSULT";
	private readonly string strURL_Community = "URL_COMMUNITY";

	void Start()
	{
		// Runs once, so the coupon entry keeps the visibility it had when the tab started even if
		// the server info changes later.
		SetPresentBtnForReview();
	}

	void OnApplicationPause(bool pauseStatus)
	{
	}

	/// <summary>
	/// The coupon entry is shown only when the server info enables coupons, and the exit entry is
	/// shown in every case.
	/// </summary>
	private void SetPresentBtnForReview()
	{
		// Coupon
		if (GameServerInfo.serverInfo.useCoupon)
		{
			CouponObj.SetActive(true);
		}
		else
		{
			CouponObj.SetActive(false);
		}


		// Exit
		GameExitObj.SetActive(true);

		if (GameServerInfo.CurrentUpdateState == eClientUpdateState.INREVIEW)
		{
		}
	}

	/// <summary>
	/// Start sets only the coupon and exit entries, so the version, ID and account buttons stay
	/// unset until the owner calls this.
	/// </summary>
	public void GetSettingData()
	{
		Text_CurrentVersion.text = GameServerInfo.clientInfo.ClientVersionName;
		Text_PlayerId.text = NMSession.GetInstance().GetPlayerID();

		// Only the iPhone player counts as Apple here; every other platform, the editor included,
		// gets the Google Play label.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Text_GameCenter.gameObject.SetActive(true);
			Text_GooglePlay.gameObject.SetActive(false);
		}
		else
		{
			Text_GameCenter.gameObject.SetActive(false);
			Text_GooglePlay.gameObject.SetActive(true);
		}

		SetFacebookButton();
		SetGameCenterButton();
		SetNetmableButton();
	}

	void CallBack_Logout()
	{
		if (PacketManager.Instance.isGuest)
		{

		}
		else
		{
		}
	}

	void CallBack_Dropout()
	{
	}

	void CallBack_DropoutCancel()
	{
	}

	/// <summary>
	/// The PolicyAccept byte is reset to 0 and saved before the scene switch, so the stored value
	/// is on disk before the login scene loads.
	/// </summary>
	private void GoToLoginScene()
	{
		DataManager.PutData_Byte("PolicyAccept", 0);
		DataManager.Save();

		SceneChanger.instance.GoToLoginScene();
	}

	private void OnRequestMyProfile(NMResult result, NMGooglePlusProfile googlePlusProfile)
	{
		if (result.IsSuccess())
		{
		}
		else
		{
		}
	}

	private void OnSuccess_Google()
	{
		// 구글 프로필 요청
		NMGooglePlus.RequestMyProfile(OnRequestMyProfile);
	}

	private void OnFail_Google()
	{
		PopupManager.ViewPopup1("!@#!@#@!#@!#@!#@!#", PopupColorType.Blue);
	}

	/// <summary>
	/// Caches the reflected GUIUtility.systemCopyBuffer property and is filled on first use by
	/// GetSystemCopyBufferProperty.
	/// </summary>
	private static PropertyInfo m_systemCopyBufferProperty = null;

	public void OnButton_Policy()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Application.OpenURL(Localization.Get("URL_POLICY"));
	}

	public void OnButton_Privacy()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Application.OpenURL(Localization.Get("URL_PRIVACY"));
	}

	public void OnButton_Dropout()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		PopupManager.ViewPopup2(Localization.Get("POPUP2_28"), CallBack_Dropout, CallBack_DropoutCancel);
	}

	public void OnButton_Logout()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		PopupManager.ViewPopup2(Localization.Get("POPUP2_29"), CallBack_Logout);
	}

	public void OnButton_Contact()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Application.OpenURL(Localization.Get(strURL_Consult));
	}

	private void OnCouponView(NMUiViewState viewState)
	{
		switch (viewState)
		{
			case NMUiViewState.OPENED:
				// 쿠폰 UI가 화면에 노출될 때 호출
				break;
			case NMUiViewState.FAILED:
				// 쿠폰 UI가 화면에 노출되는 데 실패했을 때 호출
				break;
			case NMUiViewState.CLOSED:
				// 쿠폰 UI가 화면에서 사라질 때 호출
				break;
			case NMUiViewState.REWARDED:
				// 사용자가 쿠폰으로 보상을 받았을 때 호출
				break;
		}
	}

	public void OnButton_Coupon()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		NMUiView.ShowCouponView(OnCouponView);
	}

	public void OnButton_Community()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Application.OpenURL(Localization.Get(strURL_Community));
	}

	private void OnShowCustomerSupportView(NMUiViewState viewState)
	{
		switch (viewState)
		{
			case NMUiViewState.OPENED:
				// 고객센터 UI가 화면에 노출될 때 호출
				break;
			case NMUiViewState.FAILED:
				// 고객센터 UI가 화면에 노출되는 데 실패했을 때 호출
				break;
			case NMUiViewState.CLOSED:
				// 고객센터 UI가 화면에서 사라질 때 호출
				break;
			case NMUiViewState.REWARDED:
				break;
		}
	}

	public void OnButton_CustomerCenter()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		NMUiView.ShowCustomerSupportView(NMCustomerSupportPage.Home, OnShowCustomerSupportView);
	}

	/// <summary>
	/// Looks the property up once and returns the cached PropertyInfo on later calls. If the lookup
	/// finds nothing it throws, and the cache stays null, so the next call tries again.
	/// </summary>
	private static PropertyInfo GetSystemCopyBufferProperty()
	{
		if (m_systemCopyBufferProperty == null)
		{
			Type t = typeof(GUIUtility);
			m_systemCopyBufferProperty = t.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.Public);
			if (m_systemCopyBufferProperty == null)
			{
				throw new Exception("can't access internal memebr..");
			}
		}

		return m_systemCopyBufferProperty;
	}

	public void OnButton_Copy()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		//	ID 복사
		string copyString = NMSession.GetInstance().GetPlayerID();

		// The copy goes through Social_Manager, and the localized confirmation popup is shown as
		// soon as that call returns.
		SingletonComponent<Social_Manager>.Instance.copyToClipboard(copyString);

		PopupManager.ViewPopup1(Localization.Get("POPUP1_110"), PopupColorType.Blue);
	}

	/// <summary>
	/// A signed-in account gets the _normal sprite and a signed-out one gets the _press sprite; the
	/// Game Center and EveryFenreto buttons follow the same rule.
	/// </summary>
	public void SetFacebookButton()
	{
		if (AppManager.Instance.IsSignedFacebook)
		{
			Btn_Facebook.normalSprite = "fb_normal";
		}
		else
		{
			Btn_Facebook.normalSprite = "fb_press";
		}
	}

	/// <summary>
	/// The sprite name is built from a channel prefix. For example, a signed-in Google Play account
	/// gives "google_normal" and a signed-out iPhone gives "apple_press". The leaderboard and
	/// achievement buttons stay visible only while the platform's account is signed in.
	/// </summary>
	public void SetGameCenterButton()
	{
		bool isSigned = false;
		string accountChannelText = string.Empty;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			accountChannelText = "apple";
			isSigned = (AppManager.Instance.IsSignedGameCenter) ? true : false;
			Btn_GameCenter.normalSprite = (isSigned) ? string.Format("{0}_normal", accountChannelText) : string.Format("{0}_press", accountChannelText);
		}
		else
		{
			accountChannelText = "google";
			isSigned = (AppManager.Instance.IsSignedGooglePlay) ? true : false;
			Btn_GameCenter.normalSprite = (isSigned) ? string.Format("{0}_normal", accountChannelText) : string.Format("{0}_press", accountChannelText);
		}

		Btn_Leaderboard.gameObject.SetActive(isSigned);
		Btn_Achievement.gameObject.SetActive(isSigned);
	}

	public void SetNetmableButton()
	{
		if (AppManager.Instance.IsSignedEveryFenreto)
		{
			Btn_EveryFenreto.normalSprite = "email_normal";
		}
		else
		{
			Btn_EveryFenreto.normalSprite = "email_press";
		}
	}

	/// <summary>
	/// Passed as the close callback of the channel-change popup, so the login scene loads only
	/// after the player dismisses the message.
	/// </summary>
	private void RestartGame()
	{
		SceneChanger.instance.GoToLoginScene();
	}

	public void OnSuccessed_ConnectChannel()
	{
		// Both conditions are needed: results that arrive in another scene, or with no request
		// pending from this tab, are dropped.
		if (Application.loadedLevelName == "Scene_MainGlobal" && isConnectingChannel)
		{
			isConnectingChannel = false;
			SetFacebookButton();
			SetGameCenterButton();
			SetNetmableButton();

			// A guest who links a channel is marked as registered before the popup appears.
			if (PacketManager.Instance.isGuest)
				AppManager.Instance.SetUserRegistered();

			// The changed-channel flag is cleared before the popup is shown, so only this success
			// triggers the restart. A success without a channel change just informs the player.
			if (CommonDataCenter.isChangedChannel)
			{
				CommonDataCenter.isChangedChannel = false;
				PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE"), RestartGame, PopupColorType.Blue);
			}
			else
			{
				PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE_NO_RESTART"), PopupColorType.Blue);
			}
		}
	}

	public void OnFailed_ConnectChannel(string message)
	{
		if (Application.loadedLevelName == "Scene_MainGlobal" && isConnectingChannel)
		{
			// Failure also clears CommonDataCenter.isChangedChannel, which the success path reads
			// to decide whether to restart.
			CommonDataCenter.isChangedChannel = false;
			isConnectingChannel = false;
			SetFacebookButton();
			SetGameCenterButton();
			SetNetmableButton();
			int maxLength = 100;
			string errorMessage = string.Empty;

			// Messages longer than 100 characters are cut to their first 99 characters and
			// followed by "...". For example, a 150-character message becomes 102 characters in
			// all, while a message of exactly 100 is shown whole.
			if (message.Length > maxLength)
			{
				errorMessage = string.Format("{0}...", message.Substring(0, maxLength - 1));
			}
			else
			{
				errorMessage = message;
			}

			PopupManager.ViewPopup1(string.Format("{0}\n({1})", Localization.Get("POPUP_FAIL_CONNECT_CHANNEL"), errorMessage), PopupColorType.Blue);
		}
	}

	public void OnSuccessed_DisconnectChannel()
	{
		if (Application.loadedLevelName == "Scene_MainGlobal" && isConnectingChannel)
		{
			isConnectingChannel = false;
			SetFacebookButton();
			SetGameCenterButton();
			SetNetmableButton();
			PopupManager.ViewPopup1(Localization.Get("POPUP_SUCCESS_DISCONNECT_CHANNEL"), PopupColorType.Blue);
		}
	}

	public void OnFailed_DisconnectChannel(string message)
	{
		if (Application.loadedLevelName == "Scene_MainGlobal" && isConnectingChannel)
		{
			isConnectingChannel = false;
			SetFacebookButton();
			SetGameCenterButton();
			SetNetmableButton();
			// The popup shows the localized cancel text; the message argument is not displayed.
			PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_CANCEL_CHANNEL_CONNECT"), PopupColorType.Blue);
		}
	}

	public void OnBtn_Facebook()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// The flag is raised before the request is made, so a callback that arrives during or
		// after the call passes the pending check.
		isConnectingChannel = true;

		if (AppManager.Instance.IsSignedFacebook)
		{
			AppManager.Instance.DisconnectToChannel(NMChannel.Facebook, OnSuccessed_DisconnectChannel, OnFailed_DisconnectChannel);
		}
		else
		{
			AppManager.Instance.ConnectToChannel(NMChannel.Facebook, OnSuccessed_ConnectChannel, OnFailed_ConnectChannel);
		}
	}

	public void OnBtn_GameCenter()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// On iPhone, pressing while Game Center is signed in starts no request and leaves the
		// pending flag unchanged; only the connect path raises it. Elsewhere the button toggles
		// Google Play the same way the Facebook button toggles Facebook.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (AppManager.Instance.IsSignedGameCenter)
			{
			}
			else
			{
				isConnectingChannel = true;
				AppManager.Instance.ConnectToChannel(NMChannel.AppleGameCenter, OnSuccessed_ConnectChannel, OnFailed_ConnectChannel);
			}
		}
		else
		{
			isConnectingChannel = true;

			if (AppManager.Instance.IsSignedGooglePlay)
			{
				AppManager.Instance.DisconnectToChannel(NMChannel.GooglePlus, OnSuccessed_DisconnectChannel, OnFailed_DisconnectChannel);
			}
			else
			{
				AppManager.Instance.ConnectToChannel(NMChannel.GooglePlus, OnSuccessed_ConnectChannel, OnFailed_ConnectChannel);
			}
		}

	}

	public void OnBtn_EveryFenreto()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		isConnectingChannel = true;

		if (AppManager.Instance.IsSignedEveryFenreto)
		{
			AppManager.Instance.DisconnectToChannel(NMChannel.EveryFenreto, OnSuccessed_DisconnectChannel, OnFailed_DisconnectChannel);
		}
		else
		{
			AppManager.Instance.ConnectToChannel(NMChannel.EveryFenreto, OnSuccessed_ConnectChannel, OnFailed_ConnectChannel);
		}
	}

	private void OnSendPushNotification(NMResult result)
	{
		if (result.IsSuccess())
		{
			PopupManager.ViewPopup1("GOOD", PopupColorType.Blue);
		}
		else
		{
			PopupManager.ViewPopup1("BAD", PopupColorType.Blue);
		}
	}

	public void OnBtn_FacebookPage()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Application.OpenURL(Localization.Get("URL_FACEBOOK"));
	}

	/// <summary>
	/// On iPhone shows the Game Center achievements; elsewhere shows them at once when Google Play
	/// is linked, otherwise links first and shows them on success; the refresh result is not checked.
	/// </summary>
	private void OnFinished_RefreshAchievement(bool result)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GameCenterManager.ShowGameCenterAchievements();
		}
		else if (AppManager.Instance.IsSignedGooglePlay)
		{
			GooglePlayManager.Instance.ShowAchievementAll();
		}
		else
		{
			// This connect does not raise isConnectingChannel, so its failure callback acts only
			// if a request from a channel button is still pending. On success it opens the
			// achievements directly.
			AppManager.Instance.ConnectToChannel(NMChannel.GooglePlus, GooglePlayManager.Instance.ShowAchievementAll, OnFailed_ConnectChannel);
		}
	}

	public void OnBtn_Achievement()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Nothing opens until AppManager reports that the refresh has finished, because the view
		// is opened only inside the callback.
		AppManager.Instance.RefreshProgress_Achievement(OnFinished_RefreshAchievement);
	}

	/// <summary>
	/// Follows the same flow as the achievement callback: the bool result is not read, and a
	/// signed-out Google Play account is linked first, with the leaderboards opening on success.
	/// </summary>
	private void OnFinished_RefreshLeaderboard(bool result)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GameCenterManager.ShowGameCenterLeaderboards();
		}
		else if (AppManager.Instance.IsSignedGooglePlay)
		{
			GooglePlayManager.Instance.ShowLeaderboardAll();
		}
		else
		{
			AppManager.Instance.ConnectToChannel(NMChannel.GooglePlus, GooglePlayManager.Instance.ShowLeaderboardAll, OnFailed_ConnectChannel);
		}
	}

	public void OnBtn_Leaderboard()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		AppManager.Instance.RefreshProgress_Leaderboard(OnFinished_RefreshLeaderboard);
	}

	public void OnBtn_Credit()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// The credit panel is found by name, and if no panel is registered the button only plays
		// its sound.
		UIPanel exit = PanelManager.GetPanel("Panel_Credit");
		if (exit != null)
		{
			Panel_Credit credit = exit.GetComponent<Panel_Credit>();
			credit.Show();
		}
	}

	

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
