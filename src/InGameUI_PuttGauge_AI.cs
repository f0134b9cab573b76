/*
 * Putting power gauge. Init resets it and places the recommended-power marker from the distance to
 * the pin. Activate starts a timer that Update turns into a value rising and falling between 0 and
 * 1, with the gauge sound swapped at each turn, and Deactivate freezes the value and shows its
 * percentage. Every move of the bar, arrow and effects goes through GaugeValue, which uses
 * positions cached in Start and Init.
 */
using UnityEngine;

public class InGameUI_PuttGauge_AI : MonoBehaviour
{
    public UISprite Gauge_Bar;
	public GameObject Power_Arrow;
	public GameObject Recommending_Pos;
	public GameObject HoleCup_Pin;
    public UILabel Power_Percent;
    
    public Transform Putting_Gauge_Effect;
    public Transform Putting_Select_Effect;
    Vector3 Power_Arrow_Position;
    Vector3 Putting_Effect_Position;
    /// <summary>
    /// The arrow x beyond which a falling gauge cancels the shot; with the 251 − 564·value mapping,
    /// this means a value under about 0.011.
    /// </summary>
    readonly float gauge_right_end = 245.0f;
    float _value;
	bool isActivated;
	float activatedTime;
	/// <summary>
	/// 0 while no gauge sound plays, 1 while the rising sound plays, 2 while the falling sound
	/// plays.
	/// </summary>
	int playGaugeSoundState;

	public float GaugeValue
	{
		get
		{
			return _value;
		}
		set
		{			
            // A value of 0 puts the arrow at x 251, 1 puts it at −313, and 0.5 at −31; only x
            // changes, and y and z come from the cached positions.
            _value = Mathf.Clamp01(value);

            float arrow_pos = 251 - (_value * 564);

            Gauge_Bar.fillAmount = _value;
            Power_Arrow_Position.x = arrow_pos;
            Putting_Effect_Position.x = arrow_pos;
            
            Power_Arrow.transform.localPosition = Power_Arrow_Position;
            Putting_Gauge_Effect.localPosition = Putting_Effect_Position;

            // The select effect follows the arrow only at quality level 2 or lower, the same
            // levels at which Deactivate shows it.
            if (CommonDataCenter.graphicQualityLevel <=2)
            {
                Putting_Select_Effect.localPosition = Putting_Effect_Position;
            }
        }
	}

	void Start()
	{
		// Caches the positions before the first GaugeValue set, which writes them back with only x
		// replaced.
		Power_Arrow_Position = Power_Arrow.gameObject.transform.localPosition;
		Putting_Effect_Position = Putting_Gauge_Effect.localPosition;

		GaugeValue = 0.0f;
		isActivated = false;
	}

	void Update()
	{
		if (isActivated)
		{
			// n counts the full sweeps elapsed and v is the fraction through the current one; an
			// even n rises and an odd n falls. With gauge_full_time 2 and 3 s elapsed, n is 1 and
			// v is 0.5, so the value is 0.5 and falling.
			float delta = Time.realtimeSinceStartup - activatedTime;
			int n = (int)(delta / GameManager_AI.gauge_full_time);
			float v = delta / GameManager_AI.gauge_full_time - n;
			if (n % 2 == 0)
			{
				GaugeValue = v;
			}
			else
			{
				GaugeValue = 1 - v;
			}

			// The sound switches only when the direction differs from the one playing, so each
			// half sweep starts its sound once.
			if (n % 2 == 0)
			{
				if (playGaugeSoundState == 0)
				{
                    InGameUI_ShotGauge_AI.Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0.0f, false);
					playGaugeSoundState = 1;
				}
				else if (playGaugeSoundState == 2)
				{
					InGameUI_ShotGauge_AI.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
					InGameUI_ShotGauge_AI.Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0.0f, false);
					playGaugeSoundState = 1;
				}
			}
			else
			{
				if (playGaugeSoundState == 1)
				{
					InGameUI_ShotGauge_AI.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
					InGameUI_ShotGauge_AI.Play_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN, 0.0f, false);
					playGaugeSoundState = 2;
				}

				// The check runs only on falling sweeps, so the rising start from 0 does not
				// cancel the shot.
				if (Power_Arrow.transform.localPosition.x > gauge_right_end)
				{
					Cancel_Shot();
				}
			}
		}
	}

	public void Init()
	{
		GaugeValue = 0.0f;
		isActivated = false;

		// 방향표시
		Power_Arrow_Position = Power_Arrow.gameObject.transform.localPosition;
		Power_Arrow.SetActive(false);

		// 게이지 효과
		Putting_Effect_Position = Putting_Gauge_Effect.localPosition;
		Putting_Gauge_Effect.gameObject.SetActive(false);
		Putting_Select_Effect.gameObject.SetActive(false);

		// 게이지 %
		Power_Percent.text = "0%";

		// 핀 거리
		float distance_to_pin = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager_AI.shot_start_pos);
		// Recommended power is the pin distance over the max distance, clamped to 0..1; e.g. 5
		// over 20 gives 0.25 and a marker x of 251 − 141 + 10 = 120.
		float recommended_puttpower = Mathf.Clamp01(distance_to_pin / GameManager_AI.shot_max_distance);

		Vector3 calced_pos = Recommending_Pos.transform.localPosition;
		
		float calced_x = 251 - (recommended_puttpower * 564) + 10;
		calced_pos.x = calced_x > 610f ? 610f : calced_x;
		Recommending_Pos.transform.localPosition = calced_pos;

		// point
		Recommending_Pos.gameObject.SetActive((distance_to_pin < GameManager_AI.shot_max_distance));
	}

	public void Activate()
	{
		isActivated = true;
		activatedTime = Time.realtimeSinceStartup;

		Power_Arrow.SetActive(true);
		Putting_Select_Effect.gameObject.SetActive(false);
        SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_START);
	}

	public void Deactivate()
	{
		isActivated = false;
		Putting_Gauge_Effect.gameObject.SetActive(false);
		// The percentage is truncated, e.g. 0.987 shows as 98%.
		Power_Percent.text = ((int)(GaugeValue * 100.0f)).ToString() + "%";

        if (CommonDataCenter.graphicQualityLevel <=2)
        {
            Putting_Select_Effect.gameObject.SetActive(true);    
        }

		if (playGaugeSoundState == 1)
		{
			InGameUI_ShotGauge_AI.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
			playGaugeSoundState = 0;
		}
		else if (playGaugeSoundState == 2)
		{
			InGameUI_ShotGauge_AI.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
			playGaugeSoundState = 0;
		}

        SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_START);
    }

	public void OnPress_Btn_RotateLeft()
	{
		GameManager_AI.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_LEFT);
	}

	public void OnRelease_Btn_RotateLeft()
	{
		GameManager_AI.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_LEFT);
	}

	public void OnPress_Btn_RotateRight()
	{
		GameManager_AI.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_RIGHT);
	}

	public void OnRelease_Btn_RotateRight()
	{
		GameManager_AI.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_RIGHT);
	}

	void Cancel_Shot()
	{
		GameManager_AI.SendMessageStatic(InGameMessage.ON_BTN_SHOT_CANCEL);
		// Update calls this only on falling sweeps, after the state has been set to 2; Init then
		// clears isActivated and resets the gauge.
		if (playGaugeSoundState == 2)
		{
			InGameUI_ShotGauge_AI.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
			playGaugeSoundState = 0;
		}
		Init();
	}
}
