/*
 * Routes in-game invites, clipboard copies and network checks to a native Android plugin class,
 * with one static call per service. InviteFriends builds the localized invite text and the CDN
 * image addresses, then picks a per-service helper by platform. Each helper calls the plugin and
 * shows a localized popup when the plugin returns false. Facebook goes through the channel layer
 * instead. Its post fields are kept in instance state, so if the user must connect first, the
 * connect-success callback can post them later. Every plugin call depends on Start having created
 * the Java class reference.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public class Social_Manager : SingletonComponent<Social_Manager> 
{
	/// <summary>
	/// Created in Start, and every plugin call reads it through GetAndroidShareClass, so calls made
	/// before Start runs find it unset.
	/// </summary>
	private AndroidJavaClass sharePluginClass;
	/// <summary>
	/// True only while a Facebook connect started by ShareViaFacebook is pending. Both connect
	/// callbacks act only when it is true and clear it, so connect results from other flows neither
	/// post nor raise the error popup.
	/// </summary>
	private bool isConnectingFacebook = false;
	
	#region Define
	
	/// <summary>
	/// Some members share values: FIRST equals KAKAO_STORY and LAST equals WHATSAPP, so a switch
	/// treats them as those platforms. DEFAULT and MAX match no case in InviteFriends and fall
	/// through to the system share chooser.
	/// </summary>
	public enum SocialSharePlatform
	{
		FIRST = 0,
		KAKAO_STORY = 0,
		KAKAO_TALK = 1,
		TWITTER = 2,
		WECHAT = 3,
		LINE = 4,
		WHATSAPP = 5,
		FACEBOOK = 6,

		DEFAULT = 7,
		LAST = 5,
		MAX = 8,
	};

	private readonly string LABEL_CLIPDATA = "ID_NICESHOT";
	private readonly string URL_MARKET_SMART = "http://invite.example/join";
	private readonly string ID_TRANSPARENT_SEND_SOCIAL_MSG_PANEL = "TRANSPARENT_SEND_SOCIAL_MSG_PANEL";
	
	#endregion

	#region Fields

	/// <summary>
	/// Not readonly: InviteFriends overwrites it with the server-reported client version when that
	/// is non-empty, and both Kakao calls send it to the plugin.
	/// </summary>
	private string APP_VERSION = "1.1.01";
	private readonly string APP_ID = "com.example.golfg";
	private readonly string APP_NAME = "Nice Shot Golf";
	private readonly string KEY_API_KAKAO_TALK = "YOUR_KAKAO_APP_KEY";
	
	/// <summary>
	/// Fields for a pending Facebook post. ShareViaFacebook fills them, and OnSuccessed_ConnectFB
	/// reads them again once a connect completes.
	/// </summary>
	private string m_FBMessage = string.Empty;
	private string m_FBName = string.Empty;
	private string m_FBImageURL = string.Empty;
	private string m_FBLink = "http://m.example";
	private string m_FBCaption = string.Empty;
	private string m_FBDescription = string.Empty;
	private Dictionary<string, string> m_extraDict = new Dictionary<string, string>();
	
	#endregion
	
	#region Unity Monobehaviour Functions

	protected override void Awake()
	{
		base.Awake();
		// Keeps the manager and its plugin reference alive across scene loads.
		DontDestroyOnLoad(this);
	}
	
	private void Start()
	{
		sharePluginClass = new AndroidJavaClass("com.tallatro.androidsharelib.AndroidShareLib");
	}
	
	#endregion
	
	#region   Platform Specific Functions
	private AndroidJavaClass GetAndroidShareClass() {
		return sharePluginClass;
	}
	/// <summary>
	/// Text-only share through the system chooser; ShareNormal routes here for platforms without a
	/// dedicated helper.
	/// </summary>
	public void OpenAndroidShareActivity(string title, string content) {
		AndroidJavaClass shareplugin = GetAndroidShareClass();
		shareplugin.CallStatic("openShareIntent", title, string.Empty, content);
	}
	public void OpenAndroidShareActivity(string title, string content, string imageUri) {
		AndroidJavaClass shareplugin = GetAndroidShareClass();
		shareplugin.CallStatic("openShareIntentWithImage", title, string.Empty, content, imageUri);
	}
	public void copyTextToClipboard_Android(string text) {
		AndroidJavaClass shareplugin = GetAndroidShareClass();
		shareplugin.CallStatic("copyTextToClipboard", LABEL_CLIPDATA, text);
	}
	
	private void ShareViaKakaoStory(string text) {
		bool isSuccessed = false;
		AndroidJavaClass shareplugin = GetAndroidShareClass();
		isSuccessed = shareplugin.CallStatic<bool>("shareViaKakaoStory", text, APP_ID, APP_NAME, APP_VERSION);
		// A false return from the plugin is reported with the ERR_UNABLE_TO_FIND_APP text
		// formatted with the service's localized title. The other per-service helpers follow the
		// same pattern.
		if (false == isSuccessed) {
			PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_UNABLE_TO_FIND_APP"), Localization.Get("ALL_TITLE_KAKAO_STORY")), null,PopupColorType.Blue);
		}
	}
	
	/// <summary>
	/// Builds a JSON array of message parts for the plugin: an optional image object, a label with
	/// the text that is always present, and an optional web button. InviteFriends passes a 277 by
	/// 162 image and a button URL, giving three objects in the order image, label, button. With
	/// neither, the array holds only the label.
	/// </summary>
	private void ShareViaKakaoTalk(string text, string imageURL = null, float imageWidth = 0, float imageHeight = 0, string buttonURL = null, string buttonText = null) {
		bool isSuccessed = false;
		StringBuilder sb = new StringBuilder();
		JsonWriter wr = new JsonWriter(sb);
		
		wr.WriteArrayStart();
		if (!string.IsNullOrEmpty(imageURL)) {
			wr.WriteObjectStart();
			wr.WritePropertyName("objtype");
			wr.Write("image");
			wr.WritePropertyName("src");
			wr.Write(imageURL);
			wr.WritePropertyName("width");
			// Width and height are truncated to int, so 277.9 would be sent as 277.
			wr.Write((int)imageWidth);
			wr.WritePropertyName("height");
			wr.Write((int)imageHeight);
			wr.WriteObjectEnd();
		}
		wr.WriteObjectStart();
		wr.WritePropertyName("objtype");
		wr.Write("label");
		wr.WritePropertyName("text");
		wr.Write(text);
		wr.WriteObjectEnd();
		// The button is added only when buttonURL is non-empty; buttonText is written as given,
		// even if null.
		if (!string.IsNullOrEmpty(buttonURL)) {
			wr.WriteObjectStart();
			wr.WritePropertyName("objtype");
			wr.Write("button");
			wr.WritePropertyName("text");
			wr.Write(buttonText);
			wr.WritePropertyName("action");
			wr.WriteObjectStart();
			wr.WritePropertyName("type");
			wr.Write("web");
			wr.WritePropertyName("url");
			wr.Write(buttonURL);
			wr.WriteObjectEnd();
			wr.WriteObjectEnd();
		}
		wr.WriteArrayEnd();
		
		AndroidJavaClass shareplugin = GetAndroidShareClass();
		// The serialized JSON goes to the plugin together with the API key and the current
		// APP_VERSION.
		isSuccessed = shareplugin.CallStatic<bool>("shareViaKakaoTalk", KEY_API_KAKAO_TALK, APP_VERSION, sb.ToString());
		if (false == isSuccessed) {
			PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_UNABLE_TO_FIND_APP"), Localization.Get("ALL_TITLE_KAKAO_TALK")), null,PopupColorType.Blue);
		}
	}
	
	private void ShareViaTwitter(string text) {
		bool isSuccessed = false;
		AndroidJavaClass shareplugin = GetAndroidShareClass();
		isSuccessed = shareplugin.CallStatic<bool>("shareViaTwitter", text);
		if (false == isSuccessed) {
			PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_UNABLE_TO_FIND_APP"), Localization.Get("ALL_TITLE_TWITTER")), null,PopupColorType.Blue);
		}
	}
	
	private void ShareViaWeChat(string text) {
		bool isSuccessed = false;
		AndroidJavaClass shareplugin = GetAndroidShareClass();
		isSuccessed = shareplugin.CallStatic<bool>("shareViaWeChat", text);
		if (false == isSuccessed) {
			PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_UNABLE_TO_FIND_APP"), Localization.Get("ALL_TITLE_WECHAT")), null,PopupColorType.Blue);
		}
	}
	
	private void ShareViaLINE(string text) {
		bool isSuccessed = false;
		AndroidJavaClass shareplugin = GetAndroidShareClass();
		isSuccessed = shareplugin.CallStatic<bool>("shareViaLINE", text);
		if (false == isSuccessed) {
			PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_UNABLE_TO_FIND_APP"), Localization.Get("ALL_TITLE_LINE_MESSENGER")), null,PopupColorType.Blue);
		}
	}
	
	private void ShareViaWhatsApp(string text) {
		bool isSuccessed = false;
		AndroidJavaClass shareplugin = GetAndroidShareClass();
		isSuccessed = shareplugin.CallStatic<bool>("shareViaWhatsApp", text);
		if (false == isSuccessed) {
			PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_UNABLE_TO_FIND_APP"), Localization.Get("ALL_TITLE_WHATSAPP")), null,PopupColorType.Blue);
		}
	}
	
	/// <summary>
	/// Completion callback of a Facebook post. It hides the transparent blocking panel shown before
	/// posting, then reports success, or failure with the result's message appended.
	/// </summary>
	private void OnPostStatus_Facebook(NMResult result)
	{
		LoadingPanelManager.HideTransparent(ID_TRANSPARENT_SEND_SOCIAL_MSG_PANEL);
		
		string message = string.Empty;
		if (result.IsSuccess())
			message = string.Format("{0}", Localization.Get("POPUP_DESC_FACEBOOK_SHARE_SUCCESS"));
		else
			message = string.Format("{0} {1}", Localization.Get("POPUP_DESC_FACEBOOK_SHARE_FAILED"), result.Message);
		
		PopupManager.ViewPopup1(message, null,PopupColorType.Blue);
	}
	
	private void OnSuccessed_ConnectFB()
	{
		// Connect results that arrive while the login scene is loaded are ignored, and
		// isConnectingFacebook is left as it was.
		if (Application.loadedLevelName == "Scene_Login")
			return;
		
		if (isConnectingFacebook)
		{
			isConnectingFacebook = false;
			
			// A guest who connects Facebook here is marked as registered before anything is
			// posted.
			if (PacketManager.Instance.isGuest)
			{
				AppManager.Instance.SetUserRegistered();
			}
			
			// When the connect changed the account channel, the pending post is dropped, and
			// confirming the popup sends the user back to the login scene.
			if (CommonDataCenter.isChangedChannel)
			{
				CommonDataCenter.isChangedChannel = false;
				PopupManager.ViewPopup1(string.Format("{0}", Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE")), SceneChanger.instance.GoToLoginScene, PopupColorType.Blue);
			}
			else
			{
				// Same post call as the signed-in branch of ShareViaFacebook, using the fields
				// saved before the connect started.
				LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_SEND_SOCIAL_MSG_PANEL);
				NMFacebook.PostStatusUpdate(m_FBName, m_FBImageURL, m_FBLink, m_FBCaption, m_FBDescription, m_extraDict, OnPostStatus_Facebook);
			}
		}
	}
	
	private void OnFailed_ConnectFB(string message)
	{
		if (Application.loadedLevelName == "Scene_Login")
			return;
		
		if (isConnectingFacebook)
		{
			isConnectingFacebook = false;
			PopupManager.ViewPopup1(Localization.Get("POPUP_FAIL_CONNECT_CHANNEL"), null,PopupColorType.Blue);
		}
	}
	
	/// <summary>
	/// Saves the post fields first, because a user who is not signed in gets the post only after
	/// the asynchronous connect succeeds. text becomes the description and imageSubTitle the
	/// caption.
	/// </summary>
	private void ShareViaFacebook(string text, string imageTitle, string imageURL, string imageLinkURL, string imageDescription, string imageSubTitle)
	{
		m_FBMessage = text;
		m_FBName = imageTitle;
		m_FBImageURL = imageURL;
		m_FBLink = imageLinkURL;
		m_FBCaption = imageSubTitle;
		m_FBDescription = text;
		
		if (AppManager.Instance.IsSignedFacebook)
		{
			LoadingPanelManager.ShowTransparent(ID_TRANSPARENT_SEND_SOCIAL_MSG_PANEL);
			NMFacebook.PostStatusUpdate(m_FBName, m_FBImageURL, m_FBLink, m_FBCaption, m_FBDescription, m_extraDict, OnPostStatus_Facebook);
		}
		else
		{
			// Set before connecting so the callbacks recognise this connect as one started for
			// sharing.
			isConnectingFacebook = true;
			AppManager.Instance.ConnectToChannel(NMChannel.Facebook, OnSuccessed_ConnectFB, OnFailed_ConnectFB);
		}
	}
	
	private void ShareNormal(string text, string title) {
		OpenAndroidShareActivity(title, text);
	}
	#endregion
	
	public void InviteFriends(SocialSharePlatform platform) {
		
		if (!string.IsNullOrEmpty(GameServerInfo.clientInfo.ClientVersionName))
			APP_VERSION = GameServerInfo.clientInfo.ClientVersionName;
		
		// The promotion image addresses depend on the client type; Facebook and KakaoTalk each get
		// their own image.
		string FBImage = string.Format("http://cdn.example/golfg/{0}/misc/promotion_facebook.png", GameServerInfo.clientInfo.ClientType);
		string KSImage = string.Format("http://cdn.example/golfg/{0}/misc/promotion_kakao.png", GameServerInfo.clientInfo.ClientType);
		string title 	= Localization.Get("MAIN_FRIENDS_SHARING_TITLE");
		// text carries both the nickname and the invite URL. textBase carries only the nickname
		// and is used where the link travels separately, as the KakaoTalk button or the Facebook
		// link.
		string text 	= string.Format(Localization.Get("MAIN_FRIENDS_SHARING_MSG"), CommonDataCenter.m_userInfo.gameNick, URL_MARKET_SMART);
		string textBase = string.Format(Localization.Get("MAIN_FRIENDS_SHARING_MSG_BASE"), CommonDataCenter.m_userInfo.gameNick);
		
		switch (platform) {
		case SocialSharePlatform.KAKAO_STORY:
			ShareViaKakaoStory(text);
			break;
		case SocialSharePlatform.KAKAO_TALK:
			ShareViaKakaoTalk(textBase, KSImage, 277, 162, URL_MARKET_SMART, "URL");
			break;
		case SocialSharePlatform.TWITTER:
			ShareViaTwitter(text);
			break;
		case SocialSharePlatform.WECHAT:
			ShareViaWeChat(text);
			break;
		case SocialSharePlatform.LINE:
			ShareViaLINE(text);
			break;
		case SocialSharePlatform.WHATSAPP:
			ShareViaWhatsApp(text);
			break;
		case SocialSharePlatform.FACEBOOK:
			ShareViaFacebook(textBase, APP_NAME, FBImage, URL_MARKET_SMART, textBase, string.Empty);
			break;
			
		default:
			// Reached by DEFAULT, MAX and any other value not listed above.
			ShareNormal(text, title);
			break;
		}
	}
	
	public void copyToClipboard(string text)
	{
		copyTextToClipboard_Android(text);
	}
	
	public NetworkReachability GetNetworkReachability() {
		NetworkReachability result = NetworkReachability.NotReachable;
		AndroidJavaClass shareplugin = GetAndroidShareClass();
		// The plugin's int is cast straight to Unity's NetworkReachability (0 NotReachable, 1
		// carrier data, 2 local area network), so the initial NotReachable is always overwritten.
		result = (NetworkReachability) shareplugin.CallStatic<int>("getNetworkReachability");
		return result;
	}
}
