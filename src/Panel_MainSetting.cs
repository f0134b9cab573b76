/*
 * Drives the settings panel. On enable it reloads stored preferences, fills the game and info
 * sub-panels and shows the game tab; its buttons then swap which of the three tab objects is
 * active. Closing plays the opening tweens backwards and sends the current language and four
 * permission flags to the server. The reply coroutine copies the server's values into
 * CommonDataCenter and DataManager, reconnects chat if the language changed, saves, and
 * deactivates the panel. The isSendPK flag holds off a second send until that reply is handled.
 */
using UnityEngine;
using System.Collections;
using System;

public class Panel_MainSetting : MonoBehaviour
{
	/// <summary>
	/// Stored key for the language saved after the last successful reply; the reply handler
	/// compares it with Localization.language to decide whether chat must reconnect, then rewrites
	/// it.
	/// </summary>
	public static readonly string KEY_SETTING_LANGUAGE = "Language";
	/// <summary>
	/// Values double as indices into Tab_Category and into the radio button, and MAX (3) bounds
	/// SetCategory's loop, so a new category needs a matching tab slot.
	/// </summary>
	public enum eMainSettingCategory
	{
		GAME = 0,
		INFO,
		LANGUAGE,
		MAX
	}

	//카테고리 채널
	//-------------------------------------------------------
	public MainSetting_Game mainSetting_Game = null;
	public MainSetting_Info mainSetting_Info = null;
	public MainSetting_Language mainSetting_Language = null;
	//-------------------------------------------------------

	//라디오 버튼
	//-------------------------------------------------------
	public RadioButton Radio_Category = null;
	//-------------------------------------------------------
	
	//패널
	//-------------------------------------------------------
	public TweenScale Tween_PanelScale = null;
	public TweenAlpha Tween_PanelAlpha = null;
	//-------------------------------------------------------
	
	//탭
	//-------------------------------------------------------
	GameObject[] Tab_Category = null;
	//-------------------------------------------------------
	
	bool isExit = false;

	//헤더 클릭 카운트
	int HeadClickCount = 0;
	//-------------------------------------------------------

	//설정저장 보내기용
	bool isSendPK = false;

	void Start()
	{
	}

	/// <summary>
	/// Data is reloaded before the show tweens start, and ResetToBeginning after PlayForward makes
	/// each opening run both tweens from their start values.
	/// </summary>
	void OnEnable()
	{
		GetSettingData();

		isExit = false;

		Tween_PanelScale.PlayForward();
		Tween_PanelAlpha.PlayForward();
		Tween_PanelScale.enabled = true;
		Tween_PanelAlpha.enabled = true;
		Tween_PanelScale.ResetToBeginning();
		Tween_PanelAlpha.ResetToBeginning();
	}

	void OnDisable()
	{
		isExit = false;
	}

	/// <summary>
	/// Going to the background sends the push preferences currently stored.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == true)
		{
			AppManager.Instance.SendPushAllowInfoByCurrentPref();
		}
	}

	//환경설정 데이터를 가져온다
	public void GetSettingData()
	{
		// Load runs first so the sub-panels' GetSettingData calls below read the values it loads.
		DataManager.Load(false);

		//탭
		Tab_Category = new GameObject[3];
		// Slot order must match eMainSettingCategory: 0 game, 1 info, 2 language; the language
		// panel gets no GetSettingData call here.
		Tab_Category[0] = mainSetting_Game.gameObject;
		Tab_Category[1] = mainSetting_Info.gameObject;
		Tab_Category[2] = mainSetting_Language.gameObject;

		mainSetting_Game.GetSettingData();
		mainSetting_Info.GetSettingData();

		// Each enable reopens on the game tab, whatever tab was shown last time.
		SetCategory(eMainSettingCategory.GAME);
	}

	void SetCategory(eMainSettingCategory category)
	{
		int nCategory = (int)category;

		// Only the chosen tab stays active, e.g. INFO (1) activates Tab_Category[1] and hides
		// slots 0 and 2; Tab_Category must already be filled by GetSettingData.
		for (int i = 0; i < (int)eMainSettingCategory.MAX; ++i)
		{
			if (i == nCategory)
				Tab_Category[i].SetActive(true);
			else
				Tab_Category[i].SetActive(false);
		}

		// Keeps the radio highlight in step with the visible tab.
		Radio_Category.SetButton(nCategory);
	}

	//게임
	public void OnBtn_Game()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		SetCategory(eMainSettingCategory.GAME);
	}

	//정보
	public void OnBtn_Info()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		SetCategory(eMainSettingCategory.INFO);
	}

	//언어
	public void OnBtn_Language()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		SetCategory(eMainSettingCategory.LANGUAGE);
	}

	public void FinishTweenScale()
	{

	}

	//닫기
	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		Hide();
	}

	//헤더 이미지 보여줌 - 크렛딧
	public void OnBtn_Head()
	{
		// The count is never reset on enable or disable, so taps add up across openings; the
		// seventh tap (count > 6) sets it back to 0 and shows the credit panel if PanelManager
		// finds it.
		HeadClickCount++;
		
		if (HeadClickCount > 6)
		{
			HeadClickCount = 0;
			UIPanel Panel_Credit = PanelManager.GetPanel("Panel_Credit");
			
			if (Panel_Credit != null)
			{
				SoundManager.PlayEffectSound(eEffectSound.GALLERY_APPLAUSE_CHEER);
				Panel_Credit panelCredit = Panel_Credit.GetComponent<Panel_Credit>();
				panelCredit.Show();
			}
		}
	}

	/// <summary>
	/// The panel is not deactivated here; on a successful reply, ChangeGameSettingResponseFunc
	/// deactivates it.
	/// </summary>
	public void Hide()
	{
		isExit = true;
		Tween_PanelScale.PlayReverse();
		Tween_PanelAlpha.PlayReverse();
		SendPKChangeGameSetting();
	}

	//닫을경우, 설정 상태를 보낸다
	void SendPKChangeGameSetting()
	{
		// isSendPK stays true until the reply coroutine runs, so repeated close taps send only one
		// request.
		if (isSendPK == true)
			return;

		isSendPK = true;

		GARVEDEX.CS_ChangeGameSetting spacket = new GARVEDEX.CS_ChangeGameSetting();

		spacket.langCd = NSUtils.GetLanguageCode(Localization.language);
		// Stored bytes use 0 for allowed and any other value for denied, defaulting to 0, so a
		// missing key is sent as allowed; the reply handler writes them back with the same
		// inversion.
		spacket.allowPush = (DataManager.GetData_Byte("Setting_isPushAllow", 0) == 0) ? true : false;
		spacket.allowNightlyPush = (DataManager.GetData_Byte("Setting_isNightPushAllow", 0) == 0) ? true : false;
		spacket.allowPVPInvite = (DataManager.GetData_Byte("Setting_isVsModeInvite", 0) == 0) ? true : false;
		spacket.allowFriendInvite = (DataManager.GetData_Byte("Setting_isFriendInvite", 0) == 0) ? true : false;

		String sendPacket = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOBBY/ChangeGameSetting.aspx", sendPacket, ChangeGameSettingResponseFunc, false, true);
	}

	IEnumerator ChangeGameSettingResponseFunc(WWW www)
	{
		yield return www;

		// Cleared before any check, so a failed or rejected reply still lets the next close send
		// again.
		isSendPK = false;

		if (www.error == null)
		{
			GARVEDEX.SC_ChangeGameSetting rpacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_ChangeGameSetting>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			//packet이 String TimeOut등으로 null값이 될수있으니 체크
			if (rpacket != null)
			{
				//DB통신 실패하면 새로하기
				//memcached 에러 체크하고 나머지 에러는 닫는다
				if (rpacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
				{
					// On this error the panel stays open; isSendPK is already cleared.
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}

				// Any other non-success code falls through with no popup and leaves the panel
				// open.
				if (rpacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
				{					
					CommonDataCenter.m_NoticeList = rpacket.notices;
					CommonDataCenter.m_LangCd = rpacket.langCd;
					CommonDataCenter.m_AllowPush = rpacket.allowPush;
					CommonDataCenter.m_AllowNightlyPush = rpacket.allowNightlyPush;
					CommonDataCenter.m_AllowInvite = rpacket.allowPVPInvite;

					// The value is null if nothing was saved yet, which also counts as a change; a
					// throw from the reconnect is caught, so the settings below are still applied
					// and saved.
					String prevLang = DataManager.GetData_String(KEY_SETTING_LANGUAGE, null);
					if (prevLang != Localization.language)
					{
						if (ChatConnector.Instance.IsAlive == true)
						{
							ChatConnector.Instance.Disconnect();
						}

						try
						{
							ChatConnector.Instance.ConnectToRandomServer();
						}
						catch (Exception e)
						{
							System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(e, true);
							System.Diagnostics.StackFrame frame = st.GetFrame(0);
							
							String error = String.Format("Exception: {0}, Stack: {1}, asy: {2}", e.Message, frame != null ? frame.ToString() : String.Empty, PacketManager.Instance.asy);
						}
					}

					// The language applied is the code the server returned, not the one sent.
					string localizeKey = NSUtils.GetLanguageKey(CommonDataCenter.m_LangCd);
					CommonDataCenter.SetLanguage(localizeKey);
					DataManager.PutData_String(KEY_SETTING_LANGUAGE, Localization.language);
					// True is stored as 0 and false as 1, matching the reads in
					// SendPKChangeGameSetting.
					DataManager.PutData_Byte("Setting_isPushAllow", rpacket.allowPush ? (byte)0 : (byte)1);
					DataManager.PutData_Byte("Setting_isNightPushAllow", rpacket.allowNightlyPush ? (byte)0 : (byte)1);
					DataManager.PutData_Byte("Setting_isVsModeInvite", rpacket.allowPVPInvite ? (byte)0 : (byte)1);
					DataManager.PutData_Byte("Setting_isFriendInvite", rpacket.allowFriendInvite ? (byte)0 : (byte)1);
					DataManager.Save();

					AppManager.Instance.SendPushAllowInfoByCurrentPref();

					// Deactivation finishes the close; OnDisable then clears isExit.
					this.gameObject.SetActive(false);
				}
			}
			else
			{
				// A null parse result gets the same network-failure popup as a transport error.
				PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"), null, PopupColorType.Blue, false);
			}
		}
		else
		{
			PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"), null, PopupColorType.Blue, false);
		}
	}
}
