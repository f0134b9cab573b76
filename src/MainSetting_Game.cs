/*
 * Runs a settings panel. On enable it reads stored options through DataManager and
 * CommonDataCenter and sets each button, label and slider to match. The public callbacks wired to
 * the UI flip a field, write it back and repaint the same widgets. Boolean options are stored as
 * bytes, where 0 means on or allowed and 1 means off. Some toggles also take effect elsewhere at
 * once: SoundManager for music, the main character for graphic quality, and CommonDataCenter for
 * vibration. Push and night-push options are coupled, and whether night push is shown depends on
 * the session's country code.
 */
using UnityEngine;
using System;
using GARVEDEX;

public class MainSetting_Game : MonoBehaviour
{
	/// <summary>
	/// Storage keys for the on/off options; each key holds a byte, 0 for on and 1 for off.
	/// </summary>
	public const string KEY_SETTING_BGM = "Setting_BGM";
	public const string KEY_SETTING_EFFECT = "Setting_Effect";
	public const string KEY_SETTING_ALLOW_GAME_MESSAGE = "Setting_AllowGameMessage";
	public const string KEY_SETTING_ALLOW_NOTICE_PUSH = "Setting_isPushAllow";
	public const string KEY_SETTING_ALLOW_NOTICE_NIGHT_PUSH = "Setting_isNightPushAllow";
	public const string KEY_SETTING_ALLOW_FRIEND_INVITE = "Setting_isFriendInvite";
	public const string KEY_SETTING_ALLOW_VS_MODE_INVITE = "Setting_isVsModeInvite";
	public const string KEY_SETTING_VIBRATION = "Setting_Vibration";

	public UIButton Btn_BGM;
	public UILabel Text_BGM;
	public UISlider Slider_BGM;
	public UISprite Sprite_BGMThumb;
	public UIButton Btn_EffectSound;
	public UILabel Text_EffectSound;
	public UISlider Slider_EffectSound;
	public UISprite Sprite_EffectThumb;
	public UIButton Btn_GameMessage;
	public UILabel Text_GameMessage;
	public UIButton Btn_PushMsg;
	public UILabel Text_PushMsg;
	public UILabel Text_NightPushMsgDesc;
	public UIButton Btn_NightPushMsg;
	public UILabel Text_NightPushMsg;
	public UIButton Btn_FriendInvite;
	public UILabel Text_FriendInvite;
	public UIButton Btn_VsMode;
	public UILabel Text_VsMode;
	public UIButton Btn_Vibration;
	public UILabel Text_Vibration;

	public RadioButton Radio_Quality;
	public RadioButton Radio_Unit;

	/// <summary>
	/// Current on/off state of music and effect sound; the toggle callbacks flip these and keep
	/// them in step with the stored bytes.
	/// </summary>
	private bool BGMChekbtn;
	private bool EffectSoundCheckbtn;

	private bool isGameMessageAllow;
	private bool isPushAllow;
	private bool isNightPushAllow;
	private bool isFriendInvite;
	private bool isVsModeInvite;
	private bool Vibration = true;
	/// <summary>
	/// Set true by OnEnable and never cleared in this class. It gates the stored read of the sound
	/// toggles, the lobby music start, the click sounds and whether the vibration toggle responds
	/// at all.
	/// </summary>
	private bool isStart;
	/// <summary>
	/// Keeps the latency report to one request at a time; it is cleared when the response coroutine
	/// resumes, whatever the outcome.
	/// </summary>
	private bool isReported;

	void Start()
	{
		SetUnitButton ();
	}

	/// <summary>
	/// The enum value is used directly as the radio index, so the order of eDistanceUnit must match
	/// the order of the radio buttons. This runs only from Start, so later OnEnable calls do not
	/// repaint the unit.
	/// </summary>
	private void SetUnitButton()
	{
		eDistanceUnit U = CommonDataCenter.DistanceUnit;
		Radio_Unit.SetButton((int)U);
	}


	/// <summary>
	/// Unity calls this each time the object becomes active, including through Show, so the panel
	/// is repainted every time it opens.
	/// </summary>
	void OnEnable()
	{
		isStart = true;
		GetSettingData();
	}

	public void GetSettingData()
	{
		SetQualityButton();
		SetSoundOptionButton();
		SetUserSettingButton();
	}

	/// <summary>
	/// Quality levels run from 1 to 3 while radio indices start at 0, so level 1 (high) selects
	/// button 0 and level 3 (low) selects button 2.
	/// </summary>
	private void SetQualityButton()
	{
		Radio_Quality.SetButton(CommonDataCenter.graphicQualityLevel - 1);
	}

	private void SetSoundOptionButton()
	{
		// The bytes are read only while isStart is false. OnEnable sets it before calling here, so
		// repaints made from OnEnable use the values already held in the fields.
		if (!isStart)
		{
			BGMChekbtn = DataManager.GetData_Byte(KEY_SETTING_BGM) == 0 ? true : false;
			EffectSoundCheckbtn = DataManager.GetData_Byte(KEY_SETTING_EFFECT) == 0 ? true : false;
		}

		if (BGMChekbtn)
		{
			if (isStart)
			{
				// Starting lobby music is limited to calls made once isStart is set, while the off
				// branch stops it unconditionally.
				SoundManager.StartBGMLobby();
			}
			Btn_BGM.normalSprite = "bt_01";
			Text_BGM.text = Localization.Get("ALL_TITLE_BUTTON_ON");
			Slider_BGM.collider.enabled = true;
			Sprite_BGMThumb.spriteName = "bt_01";
		}
		else
		{
			SoundManager.StopBGMLobby();
			Btn_BGM.normalSprite = "bt_04";
			Text_BGM.text = Localization.Get("ALL_TITLE_BUTTON_OFF");
			Slider_BGM.collider.enabled = false;
			Sprite_BGMThumb.spriteName = "bt_04";
		}
		
		if (EffectSoundCheckbtn)
		{
			Btn_EffectSound.normalSprite = "bt_01";
			Text_EffectSound.text = Localization.Get("ALL_TITLE_BUTTON_ON");
			Slider_EffectSound.collider.enabled = true;
			Sprite_EffectThumb.spriteName = "bt_01";
		}
		else
		{
			Btn_EffectSound.normalSprite = "bt_04";
			Text_EffectSound.text = Localization.Get("ALL_TITLE_BUTTON_OFF");
			Slider_EffectSound.collider.enabled = false;
			Sprite_EffectThumb.spriteName = "bt_04";
		}

		// Slider values are set after the on/off branches, so a disabled slider still shows its
		// stored volume.
		Slider_BGM.value = DataManager.GetData_Float("Volume_BGM", 1);
		Slider_EffectSound.value = DataManager.GetData_Float("Volume_Effect", 1);
	}

	private void SetUserSettingButton()
	{
		isGameMessageAllow = DataManager.GetData_Byte(KEY_SETTING_ALLOW_GAME_MESSAGE) == 0 ? true : false;
		ToggleOptionButton(Btn_GameMessage, Text_GameMessage, isGameMessageAllow);

		isPushAllow = DataManager.GetData_Byte(KEY_SETTING_ALLOW_NOTICE_PUSH) == 0 ? true : false;
		ToggleOptionButton(Btn_PushMsg, Text_PushMsg, isPushAllow);
		
		// Night push is read from storage first, then may be overridden below depending on the
		// country code.
		isNightPushAllow = DataManager.GetData_Byte(KEY_SETTING_ALLOW_NOTICE_NIGHT_PUSH) == 0 ? true : false;

		// 한국은 시간대 설정 버튼이 보이도록, 이외의 국가는 숨기도록.
		if (NMSession.GetInstance().GetCountryCode().ToLower() == "kr")
		{
			Text_NightPushMsgDesc.gameObject.SetActive(true);
			Btn_NightPushMsg.gameObject.SetActive(true);
			Text_NightPushMsg.gameObject.SetActive(true);
		}
		else
		{
			// 시간대 푸시 설정 버튼은 숨긴다.
			isNightPushAllow = isPushAllow;
			// Writing it back keeps the stored night byte equal to the push byte, so anything
			// reading that key sees the same answer as the hidden button.
			DataManager.PutData_Byte(KEY_SETTING_ALLOW_NOTICE_NIGHT_PUSH, (byte)(isNightPushAllow ? 0 : 1));
			
			Text_NightPushMsgDesc.gameObject.SetActive(false);
			Btn_NightPushMsg.gameObject.SetActive(false);
			Text_NightPushMsg.gameObject.SetActive(false);
		}
		
		ToggleOptionButton(Btn_NightPushMsg, Text_NightPushMsg, isNightPushAllow);
		// The night button accepts input only while push is allowed, but it is still painted with
		// its own state.
		Btn_NightPushMsg.isEnabled = isPushAllow;

		isFriendInvite = DataManager.GetData_Byte(KEY_SETTING_ALLOW_FRIEND_INVITE) == 0 ? true : false;
		ToggleOptionButton(Btn_FriendInvite, Text_FriendInvite, isFriendInvite);

		isVsModeInvite = DataManager.GetData_Byte(KEY_SETTING_ALLOW_VS_MODE_INVITE) == 0 ? true : false;
		ToggleOptionButton(Btn_VsMode, Text_VsMode, isVsModeInvite);

		Vibration = DataManager.GetData_Byte(KEY_SETTING_VIBRATION) == 0 ? true : false;
		CommonDataCenter.is_Vibrate = Vibration;
		ToggleOptionButton(Btn_Vibration, Text_Vibration, Vibration);
	}

	/// <summary>
	/// Paints every accept/reject option: sprite bt_01 with the accept text when true, and bt_04
	/// with the reject text when false.
	/// </summary>
	private void ToggleOptionButton(UIButton Button, UILabel Text, bool isAccept)
	{
		if (isAccept)
		{
			Button.normalSprite = "bt_01";
			Text.text = Localization.Get("MAIN_SETTING_OPTION_ACCEPT");
		}
		else
		{
			Button.normalSprite = "bt_04";
			Text.text = Localization.Get("MAIN_SETTING_OPTION_REJECT");
		}
	}

	#region Callback
	// 퀄리티
	private void SetQualityOption(byte index)
	{
		// The level is stored first, and the character is told only when the level actually
		// changes. For example, pressing Medium twice stores 2 both times but calls
		// SetGraphicQuality once.
		DataManager.PutData_Byte("Setting_GraphicQuality", index);
		if (CommonDataCenter.graphicQualityLevel != index) {
			CharacterManager.GetCharacter().MainChar.SetGraphicQuality(index);
		}
		CommonDataCenter.graphicQualityLevel = index;
		Radio_Quality.SetButton(index - 1);

	}
	public void OnButton_HighQuality()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		SetQualityOption(1);
	}
	public void OnButton_MediumQuality()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		SetQualityOption(2);
	}
	public void OnButton_LowQuality()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		SetQualityOption(3);
	}

	// 사운드
	public void OnToggle_BGM()
	{
		if (isStart)
		{
			SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		}

		// Flipping before the branch means the branch handles the new state; the stored byte is 0
		// after switching on and 1 after switching off.
		BGMChekbtn = !BGMChekbtn;

		if (BGMChekbtn)
		{
			DataManager.PutData_Byte(KEY_SETTING_BGM, 0);
			if (isStart)
			{
				SoundManager.StartBGMLobby();
			}
			Btn_BGM.normalSprite = "bt_01";
			Text_BGM.text = Localization.Get("ALL_TITLE_BUTTON_ON");
			Slider_BGM.collider.enabled = true;
			Sprite_BGMThumb.spriteName = "bt_01";
		}
		else
		{
			DataManager.PutData_Byte(KEY_SETTING_BGM, 1);
			SoundManager.StopBGMLobby();
			Btn_BGM.normalSprite = "bt_04";
			Text_BGM.text = Localization.Get("ALL_TITLE_BUTTON_OFF");
			Slider_BGM.collider.enabled = false;
			Sprite_BGMThumb.spriteName = "bt_04";
		}
	}

	/// <summary>
	/// Stores the slider volume and applies it immediately; it does not check the on/off toggle.
	/// </summary>
	public void OnSlider_BGM()
	{
		DataManager.PutData_Float("Volume_BGM", Slider_BGM.value);
		SoundManager.SetBGMVolume(Slider_BGM.value);
	}

	public void OnToggle_EffectSound()
	{
		if (isStart)
		{
			SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		}

		EffectSoundCheckbtn = !EffectSoundCheckbtn;

		if (EffectSoundCheckbtn)
		{
			DataManager.PutData_Byte(KEY_SETTING_EFFECT, 0);
			Btn_EffectSound.normalSprite = "bt_01";
			Text_EffectSound.text = Localization.Get("ALL_TITLE_BUTTON_ON");
			Slider_EffectSound.collider.enabled = true;
			Sprite_EffectThumb.spriteName = "bt_01";
		}

		else
		{
			DataManager.PutData_Byte(KEY_SETTING_EFFECT, 1);
			Btn_EffectSound.normalSprite = "bt_04";
			Text_EffectSound.text = Localization.Get("ALL_TITLE_BUTTON_OFF");
			Slider_EffectSound.collider.enabled = false;
			Sprite_EffectThumb.spriteName = "bt_04";
		}
	}

	public void OnSlider_EffectSound()
	{
		DataManager.PutData_Float("Volume_Effect", Slider_EffectSound.value);
		SoundManager.SetEffectVolume(Slider_EffectSound.value);
	}

	// 게임오프
	public void OnButton_GameOff()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Quitting happens only through the callback handed to the popup, not directly from this
		// handler.
		PopupManager.ViewPopup2(Localization.Get("POPUP2_11"), SceneChanger.instance.CallBack_Quit, null, PopupColorType.Yellow);
	}

	// 푸시 설정 (callback)
	void OnSetUsePushNotification(NMResult result)
	{
		if (result.IsSuccess())
		{
		}
	}

	public void OnButton_GameMessage()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Each consent toggle persists its byte at once, then shows a notice stamped with today's
		// date as year.month.day without zero padding, so the third of a month shows as 3 rather
		// than 03.
		isGameMessageAllow = isGameMessageAllow ? false : true;
		DataManager.PutData_Byte(KEY_SETTING_ALLOW_GAME_MESSAGE,  (byte)(isGameMessageAllow ? 0 : 1));
		ToggleOptionButton(Btn_GameMessage, Text_GameMessage, isGameMessageAllow);

		string msg = string.Empty;
		if (isGameMessageAllow) {
			msg = string.Format(Localization.Get("MSG_AGREE_GAME_NOTIFICATION"), DateTime.Now.ToString("yyyy.M.d"));
		} else {
			msg = string.Format(Localization.Get("MSG_DISAGREE_GAME_NOTIFICATION"), DateTime.Now.ToString("yyyy.M.d"));
		}
		PopupManager.ViewAgreeAlarm( msg, 2f , 0.5f);
	}

	public void OnButton_Push()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		isPushAllow = isPushAllow ? false : true;
		DataManager.PutData_Byte(KEY_SETTING_ALLOW_NOTICE_PUSH, (byte)(isPushAllow ? 0 : 1));
		ToggleOptionButton(Btn_PushMsg, Text_PushMsg, isPushAllow);

		// 수신하지 않기로 설정 시 시간대 동의 여부를 false로 변경한다. (한국만 시간대 설정)
		if (NMSession.GetInstance().GetCountryCode().ToLower() == "kr")
		{
			// In Korea, turning push off clears night push, but turning push on again leaves night
			// push off until the player enables it. Elsewhere, night push simply follows push.
			if (!isPushAllow) { isNightPushAllow = false; }
		}
		else // 전 세계 글로벌은 공통으로 사용
		{
			isNightPushAllow = isPushAllow;
		}

		// Stored and repainted on every path, so the night byte always reflects the value decided
		// just above.
		DataManager.PutData_Byte(KEY_SETTING_ALLOW_NOTICE_NIGHT_PUSH, (byte)(isNightPushAllow ? 0 : 1));
		ToggleOptionButton(Btn_NightPushMsg, Text_NightPushMsg, isNightPushAllow);

		string msg = string.Empty;
		if (isPushAllow) {
			// Enabling or disabling the night button here mirrors the rule applied at load time in
			// SetUserSettingButton.
			Btn_NightPushMsg.isEnabled = true;
			msg = string.Format(Localization.Get("MSG_AGREE_NOTICE_NOTIFICATION"), DateTime.Now.ToString("yyyy.M.d"));
		} else {
			Btn_NightPushMsg.isEnabled = false;
			msg = string.Format(Localization.Get("MSG_DISAGREE_NOTICE_NOTIFICATION"), DateTime.Now.ToString("yyyy.M.d"));
		}
		PopupManager.ViewAgreeAlarm( msg, 2f , 0.5f);
	}
		
	public void OnButton_NightPush()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Flips night push on its own without touching the push option, then announces the change
		// like the other consent toggles.
		isNightPushAllow = isNightPushAllow ? false : true;
		DataManager.PutData_Byte(KEY_SETTING_ALLOW_NOTICE_NIGHT_PUSH, (byte)(isNightPushAllow ? 0 : 1));
		ToggleOptionButton(Btn_NightPushMsg, Text_NightPushMsg, isNightPushAllow);

		string msg = string.Empty;
		if (isNightPushAllow)
		{
			msg = string.Format(Localization.Get("MSG_AGREE_NOTICE_NIGHT_NOTIFICATION"), DateTime.Now.ToString("yyyy.M.d"));
		}
		else
		{
			msg = string.Format(Localization.Get("MSG_DISAGREE_NOTICE_NIGHT_NOTIFICATION"), DateTime.Now.ToString("yyyy.M.d"));
		}

		PopupManager.ViewAgreeAlarm(msg, 2f, 0.5f);
	}
	
	public void OnButton_FriendInvite()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		isFriendInvite = isFriendInvite ? false : true;
		DataManager.PutData_Byte(KEY_SETTING_ALLOW_FRIEND_INVITE, (byte)(isFriendInvite ? 0 : 1));
		ToggleOptionButton(Btn_FriendInvite, Text_FriendInvite, isFriendInvite);
	}
	
	public void OnButton_VsMode()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		isVsModeInvite = isVsModeInvite ? false : true;
		DataManager.PutData_Byte(KEY_SETTING_ALLOW_VS_MODE_INVITE, (byte)(isVsModeInvite ? 0 : 1));
		ToggleOptionButton(Btn_VsMode, Text_VsMode, isVsModeInvite);
	}
	
	

	public void OnToggle_Vibration()
	{
		// Ignored until OnEnable has run. Switching to on buzzes the device once as feedback, and
		// this toggle ends with an explicit DataManager.Save call, which the other toggles do not
		// make.
		if (isStart)
		{
			SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
			Vibration = !Vibration;

			if (Vibration)
			{
				Handheld.Vibrate();
				CommonDataCenter.is_Vibrate = true;
				DataManager.PutData_Byte(KEY_SETTING_VIBRATION, 0);
			}
			else
			{
				CommonDataCenter.is_Vibrate = false;
				DataManager.PutData_Byte(KEY_SETTING_VIBRATION, 1);
			}

			ToggleOptionButton(Btn_Vibration, Text_Vibration, Vibration);
			DataManager.Save();
		}
	}

	public void OnBtn_Report()
	{

		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		SendPKReportPerfomanceLog();
	}

	private void SendPKReportPerfomanceLog()
	{
		// Further presses are dropped while a report is outstanding.
		if (isReported)
			return;

		isReported = true;

		CS_ReportLatency Packet = new CS_ReportLatency();
		// Sends the collected performance history. It is cleared only after the server reports
		// success, so a failed request leaves it to be sent again on the next press.
		Packet.history = CommonDataCenter.perfHistory;

		string jsonString = LitJson.JsonMapper.ToPacketJson(Packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOG/PacketLatency.aspx", jsonString, ReportPerfHistoryResponseFunc, false, true);
	}

	private System.Collections.IEnumerator ReportPerfHistoryResponseFunc(WWW www)
	{
		yield return www;
		// Reset before the result is checked, so a network error or server error still allows
		// another attempt.
		isReported = false;
		if (www.error == null)
		{
			// The reply is parsed as SC_ChangeGameSetting, and only its error code is inspected.
			SC_ChangeGameSetting spacket = LitJson.JsonMapper.ToPacketObject<SC_ChangeGameSetting>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
			}
			else if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
			{
				CommonDataCenter.perfHistory.Clear();
			}
		}
	}

	public void OnBtn_IntroAgain()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Calling Init and then Show with the character-creation type replays that story from
		// index 0.
		StoryScriptManager.Instance.InitStory(eStoryScriptShowType.CREATE_CHARACTER, 0);
		StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.CREATE_CHARACTER,0);

	}

	public void OnBtn_Unit_Meter()
	{
		// Sets the unit field and then asks PlatformManager to apply it; the radio button is not
		// repainted here.
		CommonDataCenter.distanceU = eDistanceUnit.m;
        PlatformManager.Instance.SetDistanceUnitFromPref ();
	}

	public void OnBtn_Unit_Yard()
	{
		CommonDataCenter.distanceU = eDistanceUnit.yd;
        PlatformManager.Instance.SetDistanceUnitFromPref ();
	}
	#endregion
	
	public void Show()
	{
		// Activating the object triggers OnEnable, which refreshes the widgets; Hide only
		// deactivates it and does not save anything.
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
