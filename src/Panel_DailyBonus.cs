/*
 * Runs the daily attendance bonus panel. Init fills the labels from attendance data and the
 * roulette table, then starts a timed reveal. Update advances a small state machine by eventType,
 * and two button presses spin the wheel and then stop it on a preselected slot. Reveal steps run
 * every 0.35 seconds through ValueSetting and ValueLastSetting, which share valueSettingIndex as
 * their step counter. OnFinished_Roulette ends the first reveal at once and starts the result
 * reveal, which finally shows the reward object. Separate helpers schedule a local push
 * notification for the next roulette at 12:30 UTC and keep its ID in saved data.
 */
using System;
using System.Collections.Generic;
using Shared;
using UnityEngine;

public class Panel_DailyBonus : MonoBehaviour
{
	public UILabel text_friends_A;
	public UILabel text_friends_B;
	public UILabel text_friends_SUM;
	public UILabel text_return_A;
	public UILabel text_return_B;
	public UILabel text_return_SUM;
	public UILabel text_total_A;
	public UILabel text_total_B;
	public UILabel text_total_C;
	public UILabel text_total_SUM;
	public UISprite sprite_Operation;
	public UILabel text_reward;

	public UIButton btn_Touch;
	public UISprite sprite_TouchImage;
	public UISprite sprite_TouchHand;

	public Transform rouletteObj;
	public GameObject rewardObj;
	public GameObject BonusSelect_EF;
	public GameObject BonusPointGet_EF;
		
	/// <summary>
	/// Static captions filled in OnEnable in this order: the friends, return and total bonus
	/// titles, their three descriptions, the reward and friend descriptions, the invite text and
	/// the OK caption. It may hold at most nine labels, since each index reads the same slot of
	/// that string list.
	/// </summary>
	public UILabel[] labelTexts;

	/// <summary>
	/// Current phase read by Update; Nothing stops all per-frame work.
	/// </summary>
	private DailyBonusEvent eventType;
	private int friendBonus;
	private int continuousBonus;
	private int finalBonusValue;
	/// <summary>
	/// Set by OnFinished_Roulette so ValueSetting shows every label at once and further calls are
	/// ignored; it is cleared only in OnDisable.
	/// </summary>
	private bool isValueSetting;
	/// <summary>
	/// Step counter shared by ValueSetting and ValueLastSetting; each resets it to 0 when it
	/// finishes, so the next sequence starts at step 0.
	/// </summary>
	private int valueSettingIndex;
	/// <summary>
	/// Counts presses on the wheel button: 0 starts the spin, 1 stops it, and 2 or more is ignored
	/// until OnEnable resets it.
	/// </summary>
	private int roulettIndex;
	/// <summary>
	/// Extra rotation added to the first spin; 3600 degrees is ten full turns before landing on the
	/// slot angle.
	/// </summary>
	private float spinValue;
	private TweenRotation rouletteTween;
	/// <summary>
	/// Target z angle of the picked slot, taken from slotAngles in Init.
	/// </summary>
	private float decidedValue;
	/// <summary>
	/// Timer accumulated in Update and reset on each step, so it paces whichever phase is active.
	/// </summary>
	private float deltaTime;

    private Vector3 defaultRotation = Vector3.zero;
    private string currentLanguage  = string.Empty;
    /// <summary>
    /// Wheel z angle for each of the ten slots, indexed by the roulette sequence; the last entry is
    /// also the resting angle.
    /// </summary>
    private readonly float[] slotAngles = new float[] { 17.5f, 54f, 89.5f, 126.5f, 161.5f, 198f, 234f, 270f, 306.5f, 341.5f };
    /// <summary>
    /// Sprite names for the touch button before and after the spin starts.
    /// </summary>
    private readonly string[] touchStrings = new string[] { "start", "stop" };

    /// <summary>
    /// Saved-data key holding the ID of the scheduled roulette notification.
    /// </summary>
    private readonly string KEY_ROULETTE_PUSH_ID = "PUSH_ROULETTE_ID";
	
	public enum DailyBonusEvent
	{
		Nothing,
		ValueSetting,
		RouletteSpin,
		RouletteFinishEvent
	}

	void OnEnable()
	{
        // Labels are rewritten only when the language has changed since the last enable;
        // currentLanguage starts empty, so the first enable fills them unless the language itself
        // is empty.
        if (Localization.language.CompareTo(this.currentLanguage) != 0)
        {
            this.currentLanguage = Localization.language;
            string[] strs = new string[] {
                Localization.Get("DAILY_BONUS_FRIENDSBONUS"),
                Localization.Get("DAILY_BONUS_RETURNBONUS"),
                Localization.Get("DAILY_BONUS_TOTALBONUS"),
                Localization.Get("DAILY_BONUS_FRIENDSBONUSDESC"),
                Localization.Get("DAILY_BONUS_RETURNBONUSDESC"),
                Localization.Get("DAILY_BONUS_REWARDDESC"),
                Localization.Get("DAILY_BONUS_FRIENDDESC"),
                Localization.Get("DAILY_BONUS_INVITEFRIENDS"),
                Localization.Get("CREATE_MENU_OK")
                };

            for (int i = 0; i < this.labelTexts.Length; i++)
            {
                this.labelTexts[i].text = strs[i];
            }
        }

		sprite_TouchHand.gameObject.SetActive (true);

        // The hand hint animations restart from their first frame each time the panel opens, but
        // only when both tween components exist.
        TweenPosition pos = this.sprite_TouchHand.GetComponent<TweenPosition>();
        TweenScale scale = this.sprite_TouchHand.GetComponent<TweenScale>();
        if(pos != null && scale != null)
        {
            pos.ResetToBeginning();
            pos.enabled = true;
            pos.PlayForward();

            scale.ResetToBeginning();
            scale.enabled = true;
            scale.PlayForward();
        }

		// Re-arms the touch button so the next press starts a new spin.
		this.roulettIndex = 0;
	}

	void OnDisable()
	{
		// Clearing this lets OnFinished_Roulette run again the next time the panel is shown.
		this.isValueSetting = false;
	}
	
	void Awake()
	{
		// Everything revealed step by step starts hidden; the per-unit labels text_friends_B and
		// text_return_B stay visible.
		this.text_friends_A.gameObject.SetActive (false);
		this.text_friends_SUM.gameObject.SetActive (false);
		this.text_return_A.gameObject.SetActive (false);
		this.text_return_SUM.gameObject.SetActive (false);
		this.text_total_A.gameObject.SetActive (false);
		this.text_total_B.gameObject.SetActive (false);
		this.text_total_C.gameObject.SetActive (false);
		this.text_total_SUM.gameObject.SetActive (false);
		this.sprite_Operation.gameObject.SetActive (false);
		this.BonusSelect_EF.SetActive (false);
		this.rewardObj.SetActive (false);
		
		this.friendBonus = 0;
		this.continuousBonus = 0;
		this.isValueSetting = false;
		this.valueSettingIndex = 0;
		
		// The wheel rests on the last slot angle, and the first spin tweens from here.
		this.defaultRotation = new Vector3 (0f, 0f, this.slotAngles [9]);
		this.rouletteObj.eulerAngles = this.defaultRotation;

		this.rouletteTween = this.rouletteObj.GetComponent <TweenRotation> ();
		// The rotation tween stays off until OnClick_RouletteStart plays it.
		this.rouletteTween.enabled = false;
		
		this.spinValue = 3600.0f;
	}

	void Start()
	{

	}	
	
	void Update()
	{
		if (this.eventType == DailyBonusEvent.Nothing) 
			return;
		
		switch (this.eventType) 
		{
		case DailyBonusEvent.ValueSetting:
			// Each reveal step fires after 0.35 seconds; ValueSetting returns true on its last
			// step, which ends the phase.
			this.deltaTime += Time.deltaTime;
			if (this.deltaTime >= 0.35f) 
			{
				this.deltaTime = 0.0f;			
				if (this.ValueSetting ()) 
				{
					this.eventType = DailyBonusEvent.Nothing;
				}
			}
			break;
		case DailyBonusEvent.RouletteSpin:
			this.deltaTime += Time.deltaTime;			
			// After 5.5 seconds the rolling loop sound fades out even if the wheel has not been
			// stopped by hand; the wheel tween itself is not touched here.
			if (this.deltaTime >= 5.5f) 
			{
				this.deltaTime = 0.0f;
				SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.LOTTO_ROLLING);
				this.eventType = DailyBonusEvent.Nothing;			
			}
			break;
		case DailyBonusEvent.RouletteFinishEvent:
			this.deltaTime += Time.deltaTime;			
			if (this.deltaTime >= 0.35f) 
			{
				this.deltaTime = 0.0f;				
				if (this.ValueLastSetting ()) 
				{
					// The reward object appears only once the final reveal step reports
					// completion.
					this.rewardObj.SetActive (true);
					this.eventType = DailyBonusEvent.Nothing;				
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Reveals the bonus breakdown one step per call. Odd steps show a sum and spawn an effect on
	/// it, and step 5 shows the continuous total, resets the counter and returns true. With
	/// isValueSetting set, it shows all six labels at once and returns true, which skips the
	/// remaining steps. Any other counter value returns false.
	/// </summary>
	bool ValueSetting()
	{
		if(!this.isValueSetting)
		{
			switch(this.valueSettingIndex++)
			{
			case 0:
				this.text_friends_A.gameObject.SetActive(true);
				return false;
			case 1:
				this.text_friends_SUM.gameObject.SetActive(true);
				MakeBonusPointGet_EF(this.text_friends_B.gameObject);
				MakeBonusPointGet_EF(this.text_friends_SUM.gameObject);
				return false;
			case 2:
				this.text_return_A.gameObject.SetActive(true);
				return false;
			case 3:
				this.text_return_SUM.gameObject.SetActive(true);
				MakeBonusPointGet_EF(this.text_return_B.gameObject);
				MakeBonusPointGet_EF(this.text_return_SUM.gameObject);
				return false;
			case 4:
				this.text_total_A.gameObject.SetActive(true);
				MakeBonusPointGet_EF(this.text_total_A.gameObject);
				return false;
			case 5:
				this.text_total_B.gameObject.SetActive(true);
				MakeBonusPointGet_EF(this.text_total_B.gameObject);
				this.valueSettingIndex = 0;
				return true;
			}
		}
		else
		{
			this.text_friends_A.gameObject.SetActive(true);
			this.text_friends_SUM.gameObject.SetActive(true);
			this.text_return_A.gameObject.SetActive(true);
			this.text_return_SUM.gameObject.SetActive(true);
			this.text_total_A.gameObject.SetActive(true);
			this.text_total_B.gameObject.SetActive(true);
			this.valueSettingIndex = 0;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Runs the result reveal one step per call: step 0 plays the result sound and shows the
	/// operation sprite and select effect, step 1 the operand, and step 2 the final sum with an
	/// effect. Step 3 falls to default and only waits, since the counter is then 4. Step 4 then
	/// resets the counter and returns true, about 0.7 seconds after the sum appears.
	/// </summary>
	bool ValueLastSetting()
	{
		switch(this.valueSettingIndex++)
		{
		case 0:
			SoundManager.PlayEffectSound(eEffectSound.LOTTO_RESULT, 0.0f);
			this.BonusSelect_EF.SetActive(true);
			this.sprite_Operation.gameObject.SetActive(true);
			return false;
		case 1:
			this.text_total_C.gameObject.SetActive(true);
			return false;
		case 2:
			this.text_total_SUM.gameObject.SetActive(true);
			MakeBonusPointGet_EF(this.text_total_SUM.gameObject);
			return false;
		case 4:
			this.valueSettingIndex = 0;
			return true;
		default :
			// Guards counter values beyond 4 so the sequence still ends.
			if(this.valueSettingIndex > 4)
			{
				this.valueSettingIndex = 0;
				return true;
			}
			break;
		}
		return false;
	}

    // 이전 룰렛 알림 삭제.
    void CancelLocalNotification_RouletteReward()
    {
        // Reads the ID saved by SetLocalNotification_RouletteReward, or 0 when none is stored; any
        // non-negative ID is cancelled.
        int prevID = DataManager.GetData_Int(KEY_ROULETTE_PUSH_ID, 0);
        if (0 <= prevID)
        {
            NMPush.CancelLocalNotification(prevID);
        }
    }

    // 다음 룰렛 돌리기, 날짜 바뀌는 시간이 기준.
    void SetLocalNotification_RouletteReward()
    {
        if (CommonDataCenter.m_userInfo == null)
            return;

        // 기존 알림 지우기부터.
        CancelLocalNotification_RouletteReward();

        System.DateTime currDate = System.DateTime.UtcNow;
        // The notification targets 12:30:00 of the current UTC day.
        System.DateTime changeDate = new System.DateTime(currDate.Year, currDate.Month, currDate.Day, 12, 30, 00);

        TimeSpan deltaTime = changeDate - currDate;
        // If that time has passed, the same time tomorrow is used. For example, at 13:00 UTC the
        // wait is 23.5 hours, or 84600 seconds, and the delay passed on is 84597 after subtracting
        // 3. At 10:00 UTC it is 9000 - 3 = 8997 seconds.
        if (currDate > changeDate)
        {
            System.DateTime tempDate = currDate.AddDays(1);
            System.DateTime newTime = new System.DateTime(tempDate.Year, tempDate.Month, tempDate.Day, 12, 30, 00);
            deltaTime = newTime - currDate;
        }

        // 걸리는 시간 구하기
        int timeLater = (int)(deltaTime.TotalSeconds - 3);
        
        // 알림 메세지
        string message = Localization.Get("MAIN_MSG_ROULETTE_PUSH");

        // 스킴 ID
        int schemeID = constants.ID_PUSH_NICESHOT_GOLF;

        Dictionary<string, object> extras = new Dictionary<string, object>();
        string date = System.DateTime.UtcNow
            .ToString("yyyy-MM-dd HH:mm:ss:FFF");
        extras.Add("date", date);
        // 추가 정보.
        extras.Add("extras.1.key", "extras.1.value");
        // 로컬 알림 설정
        int pushId = NMPush.SetLocalNotification(timeLater, message, schemeID, string.Empty, extras);
        // The new ID is saved at once so a later call can cancel this notification.
        DataManager.PutData_Int(KEY_ROULETTE_PUSH_ID, pushId);
        DataManager.Save();
    }
	
	/// <summary>
	/// Spawns a copy of the point effect prefab as a sibling of the given label, at the local
	/// origin and unit scale of the label's parent rather than at the label's own position.
	/// </summary>
	void MakeBonusPointGet_EF(GameObject parent)
	{
		GameObject tempObj = UnityEngine.GameObject.Instantiate (this.BonusPointGet_EF) as GameObject;
		tempObj.transform.parent = parent.transform.parent;
		tempObj.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		tempObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
	}
	
	/// <summary>
	/// Loads the per-unit bonus constants and the attendance result, fills every label and sets the
	/// wheel target, then starts the stepped reveal. If the attendance data or its roulette item is
	/// missing, only the unit values and the button are set and no reveal begins.
	/// </summary>
	public void Init()
	{
		this.BonusSelect_EF.SetActive (false);
		this.btn_Touch.enabled = true;
		this.sprite_TouchImage.spriteName = this.touchStrings [0];

		this.friendBonus = ConstantTable.GetInt ("ATTENDANCE_FRIEND_BONUS");
		this.continuousBonus = ConstantTable.GetInt ("ATTENDANCE_CONTINUOUS_BONUS");

		this.text_friends_B.text = string.Format ("{0:n0}", this.friendBonus);
		this.text_return_B.text = string.Format ("{0:n0}", this.continuousBonus);

		if(CommonDataCenter.m_SocialAttendance != null)
		{
			GARVEDEX.SC_SocialAttendance socialData = CommonDataCenter.m_SocialAttendance;
			RouletteItem itemData = ThreadSafeSingleton<AttendanceRouletteTable>.Instance.GetInfo(socialData.pickedRouletteSeq);
			if(itemData != null)
			{
				// Each sum is count times unit, formatted with group separators under the current
				// culture; for example, 3 friends at 100 each gives "300", and 12 days at 1500
				// gives "18,000" where commas are used.
				string friendBonus = string.Format("{0:n0}", socialData.recommendFriendCnt * this.friendBonus);
				string continuousBonus = string.Format("{0:n0}", socialData.continuousCnt * this.continuousBonus);
				this.text_friends_A.text = socialData.recommendFriendCnt.ToString();
				this.text_friends_SUM.text = friendBonus;
				this.text_return_A.text = socialData.continuousCnt.ToString();
				this.text_return_SUM.text = continuousBonus;
				this.text_total_A.text = friendBonus;
				this.text_total_B.text = continuousBonus;
				this.sprite_Operation.spriteName = itemData.opcode;
				this.text_total_C.text = string.Format ("{0:n0}", itemData.operand);
				// The final amount comes from the attendance data as given, not from the sums
				// above.
				this.finalBonusValue = socialData.finalAmount;
				this.text_total_SUM.text = this.finalBonusValue.ToString();
				// pickedRouletteSeq must lie in 0 to 9 to index slotAngles; the same sequence
				// selects the roulette item above.
				this.decidedValue = slotAngles[socialData.pickedRouletteSeq];
				this.eventType = DailyBonusEvent.ValueSetting;
			}
		}
	}
	
	/// <summary>
	/// The first press spins from the resting angle to the slot angle plus ten turns, using the
	/// tween's own duration and curve. The second press restarts the tween from the current angle
	/// to the slot angle plus two turns over 2 seconds at constant speed, so the wheel still lands
	/// on the picked slot.
	/// </summary>
	public void OnClick_RouletteStart()
	{
		if (this.roulettIndex >= 2)
			return;

		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON, 0.0f );
		
		if(this.roulettIndex == 0 )
		{
			this.roulettIndex++;
			this.sprite_TouchHand.gameObject.SetActive(false);
			this.sprite_TouchImage.spriteName = this.touchStrings[1];
			
			this.rouletteTween.from = this.defaultRotation;
			this.rouletteTween.to = new Vector3(0f, 0f, this.decidedValue + this.spinValue);
			this.rouletteTween.PlayForward();

			this.eventType = DailyBonusEvent.RouletteSpin;
			SoundManager.PlayEffectSoundLoop(eEffectSound.LOTTO_ROLLING, 0.0f, true);
		}
		else if(this.roulettIndex == 1)
		{			
			this.roulettIndex++;
			// Reading the live angle keeps the wheel from jumping back when the tween restarts.
			float currentAngle = this.rouletteTween.gameObject.transform.localEulerAngles.z;
			this.rouletteTween.ResetToBeginning();
			this.rouletteTween.from = new Vector3(0f, 0f, currentAngle);
			this.rouletteTween.to = new Vector3(0f, 0f, this.decidedValue + 720.0f);
			this.rouletteTween.duration = 2.0f;
			this.rouletteTween.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			this.rouletteTween.PlayForward();
			
			this.deltaTime = 0.0f;
			SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.LOTTO_ROLLING);
			// Returning to Nothing cancels the pending 5.5 second timer, since the sound is
			// already stopped here.
			this.eventType = DailyBonusEvent.Nothing;
		}
	}

	public void OnClick_InviteFriends()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON, 0.0f );

		// Falls back to the social manager's default invite when the popup panel cannot be found.
		UIPanel panel = PanelManager.GetPanel ("Popup_InviteSocialFriends");
		if(panel != null)
		{
			Popup_InviteSocialFriends inviteFriends = panel.GetComponent<Popup_InviteSocialFriends>();
			inviteFriends.ShowPopup();
		}
		else
		{
			SingletonComponent<Social_Manager>.Instance.InviteFriends(Social_Manager.SocialSharePlatform.DEFAULT);
		}
	}

	public void OnClick_OK ()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON, 0.0f );

		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Ends the first reveal at once and switches to the result reveal, which starts from step 0
	/// because ValueSetting resets the counter. The isValueSetting flag makes repeated calls do
	/// nothing until the panel is disabled.
	/// </summary>
	public void OnFinished_Roulette ()
	{
		if (this.isValueSetting) 
			return;
		
		this.isValueSetting = true;
		this.ValueSetting ();
		this.eventType = DailyBonusEvent.RouletteFinishEvent;
		// The localized reward format receives finalBonusValue as its first argument.
		this.text_reward.text = string.Format (Localization.Get("DAILY_BONUS_REWARD"), this.finalBonusValue);
	}
}
