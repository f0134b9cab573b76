/*
 * Shows the licence reward panel, where gold builds up over a 720-minute charge window and is
 * claimed from the server. Activate shows the object and runs Init, which totals the licences,
 * fills the caddy text and reschedules the local push. While the player owns a licence, Update
 * calls Set_LicenseRewardInfo every frame, and it works out the gold, gauges and countdown from
 * server time and the stored reward standard time. A successful claim replaces the owned licence
 * count, maximum reward and standard time in the shared stage data, so the next frame restarts the
 * charge, and the push is rescheduled to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Shared;
using GARVEDEX;

public class Popup_License : MonoBehaviour
{
	private Popup_License instance = null;

	// 클리어한 라이센스 수 라벨
	public UILabel Text_ClearLicenseTotal;

	// 라이센스 보너스 골드 슬라이더
	public UISlider Slider_Time;
	public UISlider Slider_Gold;

	// 캐디 스프라이트
	public UISprite Sprite_Caddy;

	// 중간 버튼 아이템
	public UILabel label_MidGold;
	public UILabel label_MidTime;
	public UILabel label_MidCaddy;		//캐디 말풍선
	public UIButton Btn_Reward;

	// 하단 아이콘먕, 골드
	public UISprite Sprite_BotGoldIcon;
	public UILabel label_BotGold;
	public UILabel label_Desc;

	// 획득 버튼 연출
	public GameObject pf_Bling_Effect;
	public GameObject pf_Hit_Effect;
	public GameObject pf_Get_Effect;

	// 현재 시간에 의해 충전된 골드
	private int cur_gold = 0;
	/// <summary>
	/// Holds the elapsed time since the reward standard time, and later in Set_LicenseRewardInfo
	/// the time left in the 720-minute window.
	/// </summary>
	private TimeSpan diff = new TimeSpan();

	// 충전 시작
	private float cur_start_time = 0;

	// 라이센스 보상 최대 획득량
	public int reward_max = -1;
	// 라이센스 보상 충전 시간(분)
	private readonly int reward_recharge_time = 720;

	// LocalPush ID 관리 키
	private readonly string KEY_LICENSE_PUSH_ID = "license_push_id";

	private readonly string[] caddy_sprite_name = { "", "caddie_m02", "caddie_g03" };
	// 골드기본 sprite
	private readonly string[] goldicon_sprite_name = new string[5] {"gold_01", "gold_02", "gold_03", "gold_04", "gold_05"};

	private bool isExit = false;
	private void OnEnable()
	{
		isExit = false;
		this.gameObject.GetComponent<TweenScale>().PlayForward();
		this.gameObject.GetComponent<TweenAlpha>().PlayForward();
		this.gameObject.GetComponent<TweenScale>().enabled = true;
		this.gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
	}
	private void OnDisable()
	{
		isExit = false;
	}

	void Awake() { instance = this; }
	void OnDestroy() { instance = null; }

	public void Activate()
	{
		this.gameObject.SetActive(true);
		Init();
	}

	/// <summary>
	/// With no licence owned, the labels and gauges keep whatever they last showed.
	/// </summary>
	void Update()
	{
		if (CommonDataCenter.m_GlobalStageModeData.aquired_license > 0)
			Set_LicenseRewardInfo();
	}


	// 초기화
	void Init()
	{
		// 면허 판 라벨 초기화
		int total_license = 0;
		Dictionary<int, StageThemeInfo> data = Global_StageTable.Instance.GetWholeInfo();
		foreach (StageThemeInfo temp in data.Values)
		{
			// The total counts every licence in every theme except the two theme indexes skipped
			// here; the label shows the owned count in yellow and the total in white using color
			// tags, e.g. 3 / 40.
			if (temp.index == 910000 || temp.index == 160000)
			{
				continue;
			}

			total_license += temp.licence.Values.Count;
		}

		Text_ClearLicenseTotal.text = string.Format("[FFFF00]{0}[FFFFFF] / {1}", CommonDataCenter.m_GlobalStageModeData.aquired_license, total_license);

		// 유저 캐디에 따른 스프라이트
		Sprite_Caddy.spriteName = caddy_sprite_name[CommonDataCenter.m_userInfo.caddieCode];
		Sprite_Caddy.MakePixelPerfect();
		Sprite_Caddy.transform.localScale = Vector3.one * 0.84f;

		//캐디 말풍선 바꾸어줌..
		string msg = string.Format(Localization.Get("STAGE_LICENSE_CADDY"), CommonDataCenter.m_GlobalStageModeData.aquired_license);
		msg = msg.Replace(StoryScriptUI.STR_STORY_USER_NICKNAME, CommonDataCenter.m_userInfo.gameNick);
		msg = msg.Replace(StoryScriptUI.STR_STORY_USER_CURRENT_GEAR_SCORE, string.Format("{0:N0}", CommonDataCenter.m_Inventory.GetGearScore()));
		msg = msg.Replace(StoryScriptUI.STR_STORY_USER_CURRENT_STAGE_STAR, string.Format("{0:N0}", CommonDataCenter.m_GlobalStageModeData.aquired_star));
		label_MidCaddy.text = msg;
		label_Desc.text = string.Format(Localization.Get("STAGE_LICENSE_GOLDLIMIT"), reward_max);

		// Passing the current server time makes the elapsed time zero, so the push is scheduled a
		// full 720 minutes from now rather than from the stored standard time.
		SetLicenseGoldPushNotification(Time_Handler.ServerTime);
	}

	// 라이센스 보상 정보 세팅
	public int Set_LicenseRewardInfo()
	{
		//라이센스 획득중인 상태가 아니면 reward_max 0
		if (CommonDataCenter.m_GlobalStageModeData.aquired_license > 0)
			reward_max = CommonDataCenter.m_GlobalStageModeData.reward_max;
		else
			reward_max = 0;

		diff = Time_Handler.ServerTime - CommonDataCenter.m_GlobalStageModeData.reward_standard_time;
		// Elapsed time becomes whole minutes, with seconds dropped, then is divided by 720 and
		// clamped to 0..1; e.g. 3 h 10 min gives 190 / 720 ≈ 0.264, and with reward_max 1000
		// new_gold is 263.
		float percent = Mathf.Clamp01((float)((diff.Days * 24 + diff.Hours) * 60 + diff.Minutes) / reward_recharge_time);

		// 최대 골드가 0이면 무조건 0 표시
		if (reward_max == 0)
			percent = 0f;

		// 현재 골드는 최대 충전 골드의 %
		int new_gold = (int)(reward_max * percent);

		// 최대 골드와 동일시 멈춤
		if (new_gold >= reward_max && reward_max > 0)
		{
			// At full charge the labels show the maximum, the countdown reads zero, cur_gold snaps
			// to reward_max, the gauges ease toward 1, and the button and sparkle are on.
			label_BotGold.text = "+" + reward_max.ToString();
			label_MidGold.text = "+" + reward_max.ToString();
			label_MidTime.text = "00:00";

			cur_gold = reward_max;

			// 게이지 100%
			if (Slider_Gold.value < 1f)
				Slider_Gold.value = Mathf.Lerp(Slider_Gold.value, 1f, Time.deltaTime);
			if (Slider_Time.value < 1f)
				Slider_Time.value = Mathf.Lerp(Slider_Time.value, 1f, Time.deltaTime);

			Sprite_BotGoldIcon.spriteName = goldicon_sprite_name[4];
			Sprite_BotGoldIcon.MakePixelPerfect();
			Btn_Reward.isEnabled = true;

			pf_Bling_Effect.gameObject.SetActive(true);
		}
		// 아직 진행중
		else
		{
			if (cur_gold == new_gold)
				cur_start_time = Time.time;

			// 남은 시간
			diff = new TimeSpan(0, reward_recharge_time, 0) - diff;

			// 증가 속도
			float speed = (reward_max / 2) * Time.deltaTime;

			// 결과값
			cur_gold = (int)Mathf.MoveTowards(cur_gold, new_gold, speed);

			// cur_gold has just moved toward new_gold at reward_max / 2 per second, e.g. 500 per
			// second for a maximum of 1000, so the number climbs rather than jumps.
			label_BotGold.text = "+" + cur_gold.ToString();
			label_MidGold.text = "+" + cur_gold.ToString();
			// The remaining window is shown as total hours, minutes and seconds, e.g. 190 minutes
			// elapsed leaves 530 minutes, shown as 08:50:00 when the seconds are zero.
			if (reward_max > 0)
				label_MidTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", diff.Days * 24 + diff.Hours, diff.Minutes, diff.Seconds);
			else
				label_MidTime.text = string.Format("--:--:--");

			// 슬라이드 연출
			speed = Time.deltaTime / 3f;
			// The gauges slide toward percent at one third of full scale per second and stop
			// within 0.0001, so they can trail the true value by up to about three seconds.
			if (Mathf.Abs(Slider_Gold.value - percent) > 0.0001f)
				Slider_Gold.value = Mathf.MoveTowards(Slider_Gold.value, percent, speed);
			if (Mathf.Abs(Slider_Time.value - percent) > 0.0001f)
				Slider_Time.value = Mathf.MoveTowards(Slider_Time.value, percent, speed);

			// 이모티콘
			int iconIdx = Mathf.Clamp((int)(Slider_Gold.value * 5.0f), 0, goldicon_sprite_name.Length - 1);
			Sprite_BotGoldIcon.spriteName = goldicon_sprite_name[iconIdx];
			Sprite_BotGoldIcon.MakePixelPerfect();
			Btn_Reward.isEnabled = (cur_gold > 0);

			pf_Bling_Effect.gameObject.SetActive(cur_gold>0);
		}
		return cur_gold;
	}

	// 라이센스 골드 충전 푸시 설정
	public void SetLicenseGoldPushNotification(System.DateTime standardTime)
	{
		// 기존 Push 취소
		int old_push_id = DataManager.GetData_Int(KEY_LICENSE_PUSH_ID, 0);
		// The push id saved by an earlier call is cancelled first, so a repeat call replaces the
		// pending licence push instead of adding another.
		if (old_push_id > 0)
		{
			NMPush.CancelLocalNotification(old_push_id);
		}

		// Push 등록하기
		TimeSpan diff = (Time_Handler.ServerTime - standardTime);

		// 푸쉬 발생 시키기 위해 등록할 시간
		diff = new TimeSpan(0, reward_recharge_time, 0) - diff;
		// The delay is the time left until 720 minutes after standardTime, e.g. a standard time
		// two hours ago gives 600 minutes, or 36000 seconds; if the window has already passed,
		// nothing new is scheduled.
		int delay_sec = (int)diff.TotalSeconds;
		if (delay_sec > 0)
		{
			string message = Localization.Get("STAGE_MSG_LICENSE_GOLD_PUSH");
			int icon = constants.ID_PUSH_NICESHOT_GOLF;
			Dictionary<string, object> additionalInfo = new Dictionary<string, object>();

			string strTime = Time_Handler.ServerTime.ToString("yyyy-MM-dd HH:mm:ss:FFF");
			additionalInfo.Add("date", strTime);
			additionalInfo.Add("extras.1.key", "extras.1.value");
			int pushID = NMPush.SetLocalNotification(delay_sec, message, icon, string.Empty, additionalInfo);
			// The returned id is stored and saved so the next call can cancel this push.
			DataManager.PutData_Int(KEY_LICENSE_PUSH_ID, pushID);
			DataManager.Save();
		}
	}

	//문구 확인하기 눌렀을때
	public void OnBtn_ViewLicense()
	{
		UIPanel panel = PanelManager.GetPanel("Popup_ViewLicense");
		if (panel != null)
		{
			var popup = panel.GetComponent<Popup_ViewLicense>();
			if (popup != null)
			{
				popup.InitPopup();
				popup.gameObject.SetActive(true);
			}
		}
	}

	public void OnBtn_GetLicenseReward()
	{
		// 연출 초기화
		pf_Hit_Effect.gameObject.SetActive(false);
		pf_Get_Effect.gameObject.SetActive(false);

		// cur_gold is the animated value from Set_LicenseRewardInfo; with none shown, a message
		// appears and no request is sent.
		if (cur_gold == 0)
		{
			PopupManager.ViewPopup1(Localization.Get("STAGE_LICENSE_ERROR_NOT_EXIST"), null);
			return;
		}
		
		// 패킷 인스턴스

		CS_GiveLicenceReward packet = new CS_GiveLicenceReward();

		string jsonParam = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		// GetLicenseRewardResposeFunc handles the reply to this request.
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/GiveLicenceReward.aspx", jsonParam, GetLicenseRewardResposeFunc);
	}
	
	IEnumerator GetLicenseRewardResposeFunc(WWW www)
	{
		yield return www;

		// Only a response without a transport error is processed; a missing packet or missing
		// error info ends the coroutine with no message.
		if (www.error == null)
		{
			SC_GiveLicenceReward packet = JsonMapper.ToPacketObject<SC_GiveLicenceReward>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

			if (packet == null)
				yield break;
			if (packet.error_info == null)
				yield break;

			var error_code = packet.error_info.error_code;
			// The two licence reward errors get their own messages; any other failure is reported
			// and then shown with a generic popup.
			if (error_code != Shared.eErrorCode.ERR_SUCCEED)
			{
				if (error_code == Shared.eErrorCode.ERR_NOT_EXISTS_LICENCE_REWARD)
				{
					PopupManager.ViewPopup1(Localization.Get("STAGE_LICENSE_ERROR_NOT_EXIST"), null);
					yield break;
				}

				if (error_code == Shared.eErrorCode.ERR_FAILED_GIVE_LICENCE_REWARD)
				{
					PopupManager.ViewPopup1(Localization.Get("STAGE_LICENSE_ERROR_FAIL"), null);
					yield break;
				}

				PacketManager.Instance.SendErrorReport(packet.error_info);

				PopupManager.ViewPopup1(Localization.Get("POPUP1_171"), null);
				yield break;
			}

			// 라이센스 보상 정보 갱신
			CommonDataCenter.m_GlobalStageModeData.aquired_license = packet.ownedLicence;
			CommonDataCenter.m_GlobalStageModeData.reward_max = packet.licenceMaxReward;
			// Replacing the standard time restarts the charge, so the next Set_LicenseRewardInfo
			// call works out a low percent and the gold and gauges slide back toward it.
			CommonDataCenter.m_GlobalStageModeData.reward_standard_time = packet.standardTime;

			// Uses the reward_max field, which Set_LicenseRewardInfo refreshes from the shared
			// data on each call.
			label_Desc.text = string.Format(Localization.Get("STAGE_LICENSE_GOLDLIMIT"), reward_max);

			pf_Hit_Effect.gameObject.SetActive(true);

			// Local Push 갱신
			SetLicenseGoldPushNotification(packet.standardTime);
		}
	}
	
	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		pf_Hit_Effect.gameObject.SetActive(false);
		pf_Get_Effect.gameObject.SetActive(false);

		// FinishTweenScale deactivates the object only when this flag is set, once the reverse
		// tweens below have been started.
		isExit = true;

		this.gameObject.GetComponent<TweenScale>().PlayReverse();
		this.gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}

	public void FinishTweenScale()
	{
		if (isExit)
		{
			this.gameObject.SetActive(false);
			isExit = false;
		}
	}
}
