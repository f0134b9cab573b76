/*
 * Drives a two-phase golf shot gauge. Activate resets the gauge through Init and starts the power
 * phase. Update then sweeps the power arrow left and right on a timer. HitPowerPoint locks power
 * and starts the accuracy phase, in which the accuracy arrow keeps moving back toward the right
 * end, and a press judges where it stopped. Gauge values map to local x as 251 - 564 * value, so
 * more power is further left. UpdateShotGaugeValue must run first, because it sets the zone fields
 * that timingValue, the hit methods and Update read. The two static AudioSources and
 * playGaugeSoundState (0 none, 1 rising sound, 2 falling sound) keep the looping gauge sound in
 * step with the arrow.
 */
using UnityEngine;
using Shared;

public class InGameUI_ShotGauge : MonoBehaviour
{

	public UISprite Gauge_Bar;
	public UISlider Penalty_Bar;

	public Transform Power_Arrow;
	public Transform Accuracy_Arrow;
	public Transform Shot_Recommend_Pin;
	public Transform Putting_Recommend_Pin;
	public GameObject Full_Pin;
	public Transform HoleCup_Pin;
	public Transform Power_Gauge_Effect;
	public Transform Power_Select_Effect;
	public Transform Accuracy_Select_Effect;
	public GameObject Perfect_Shot_Effect;
	public GameObject Sprite_PerfectShotZone;

	public UISprite Gauge_Bg;
	public UISprite Sprite_GoodShotZone;
	public UISprite Sprite_NiceShotZone;
	public UISprite Sprite_GoodZone_Round;
	public UISprite Sprite_NiceZone_Round;
	public UILabel Power_Percent;

	public GameObject Lotate_Btn;

	/// <summary>
	/// Indexed by the integer value of the gauge type in Init, so each type used there needs an
	/// entry in these two-element arrays.
	/// </summary>
	private readonly string[] gauge_bg_name = new string[] { "gage_bar02", "gage_bar02_putting" };
	private readonly string[] gauge_sprite_name = new string[] { "power_gage01", "putting_gage01" };
	/// <summary>
	/// Bunker uses entries 0 and 1, rough uses entries 2 and 3, as foreground and thumb sprites of
	/// Penalty_Bar.
	/// </summary>
	private readonly string[] penalty_sprite_name = new string[] { "penalty01", "penalty02", "penalty03", "penalty04" };

	private Vector3 RecommendPin_Position = new Vector3();
	private Vector3 HoleCupPin_Position = new Vector3();
	private Vector3 Accuracy_Position = new Vector3();
	private Vector3 Power_Position = new Vector3();
	private Vector3 Effect_Position = new Vector3();

	/// <summary>
	/// Width in gauge units of the good (timing) zone, so it extends 43 units on each side of the
	/// recommend pin.
	/// </summary>
	private static readonly int NORMALSHOT_ZONE_SPRITE_LENGTH = 86;
	public static float normalshot_zone_length
	{
		get { return NORMALSHOT_ZONE_SPRITE_LENGTH; }
	}

	private static readonly float NICESHOT_ZONE_DEFAULT_LENGTH = 25f;

	/// <summary>
	/// Recomputed on every read from the player's abilities, the selected club and the lie, so
	/// repeated reads within one UpdateShotGaugeValue call stay consistent only while those inputs
	/// do not change.
	/// </summary>
	public static float niceshot_zone_length
	{
		get
		{
			float impact = GameManager.myAbility(eAbility.IMPACT);
			float control = GameManager.myAbility(eAbility.CONTROL);

			InGameStatVars vars = Global_InGameStatVarsTable.GetVars(eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH);

			// The impact term approaches inc_value * 600 as impact grows; for example impact 600
			// gives inc_value * 300. Control shrinks the zone linearly by a quarter of dec_value
			// per point.
			float zone_length = GameManager.selected_club.zone_area_init
				 + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH)
				 + (impact * vars.inc_value * 600) / (600 + impact) - control * vars.dec_value / 4;
			
			// The lie penalty scales only the ability-based length. The buff and skill bonuses
			// added afterwards are not scaled.
			zone_length *= NSUtils.CalcTimingZonePanelty(GameManager.selected_club, GameManager.shot_land_type);
			zone_length += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BUFF);
			zone_length += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_CON_SHOT_ZONE_LENGTH_SKILL);

			return zone_length;
		}
	}

	private static readonly int PERFECTSHOT_ZONE_LENGTH = 4;

	public static float perfectshot_zone_length
	{
		get { return PERFECTSHOT_ZONE_LENGTH; }
	}

	/// <summary>
	/// GAUGE_RIGHT is the x of gauge value 0. With GAUGE_LENGTH the full gauge spans x from 251
	/// down to -313.
	/// </summary>
	private static readonly int GAUGE_RIGHT = 251;
	private static readonly int GAUGE_LENGTH = 564;

	/// <summary>
	/// Width of the rounded cap at the gauge's left end; zone sprites that reach into it are shown
	/// partly through the round sprites.
	/// </summary>
	private static readonly int GAUGE_ROUND = 16;


	private float GAUGE_FULL_TIME = 1f;

	/// <summary>
	/// Fraction of the full gauge that can be reached from this lie, 0 to 1; the power arrow never
	/// goes past it.
	/// </summary>
	private float shot_limit_value = 1f;

	/// <summary>
	/// Zone edges in gauge-local x, all centred on the recommend pin and set by
	/// UpdateShotGaugeValue.
	/// </summary>
	private float TIMING_ZONE_CENTER;
	private float TIMING_ZONE_LEFT;
	private float TIMING_ZONE_RIGHT;
	private float NICESHOT_ZONE_LEFT;
	private float NICESHOT_ZONE_RIGHT;
	private float PERFECTSHOT_ZONE_CENTER;
	private float PERFECTSHOT_ZONE_LEFT;
	private float PERFECTSHOT_ZONE_RIGHT;

	/// <summary>
	/// Seconds the power arrow holds at its top before falling; part of the cycle period used in
	/// Update.
	/// </summary>
	public float MAX_WAITING;

	private bool isActivated, isPaused;
	private ShotGauge_State gauge_state;
	private ShotGauge_Type gauge_type;
	private float myDeltaTime;
	private float lastState1Time;
	private bool isPowerIncreasing;
	private float gaugePowerValue;
	private float gaugeTimingValue;

	public float gaugeValue
	{
		get { return gaugePowerValue; }
		set { gaugePowerValue = value; }
	}

	private int playGaugeSoundState;

	/// <summary>
	/// Signed accuracy offset. It is 0 in the perfect zone or for putts, from -1 to 1 across the
	/// nice zone, and out to about -2 or 2 at the good-zone edges. Example: centre 0, nice length
	/// 25, x 6.25 gives 6.25 / 12.5 = 0.5. Timing right 43 and x 27.75 gives 1 + 15.25 / 30.5 =
	/// 1.5.
	/// </summary>
	public float timingValue
	{
		get
		{
			if (gauge_type == ShotGauge_Type.PUTT) return 0f;

			float accuracy_bar_x = Accuracy_Position.x;
			if (accuracy_bar_x >= PERFECTSHOT_ZONE_LEFT && accuracy_bar_x <= PERFECTSHOT_ZONE_RIGHT)
				return 0f;
			if (accuracy_bar_x >= NICESHOT_ZONE_LEFT && accuracy_bar_x <= NICESHOT_ZONE_RIGHT)
				return (accuracy_bar_x - TIMING_ZONE_CENTER) / (NICESHOT_ZONE_RIGHT - TIMING_ZONE_CENTER);

			// Left of the nice zone means past the recommend pin toward more power, so the value
			// runs more negative than -1.
			if (accuracy_bar_x < NICESHOT_ZONE_LEFT)
				return -1f - (accuracy_bar_x - NICESHOT_ZONE_LEFT) / (TIMING_ZONE_LEFT - NICESHOT_ZONE_LEFT);
			
			return 1f + (accuracy_bar_x - NICESHOT_ZONE_RIGHT) / (TIMING_ZONE_RIGHT - NICESHOT_ZONE_RIGHT);
		}
	}

	public bool isNiceShot
	{
		get
		{
			float x = Accuracy_Position.x;
			return NICESHOT_ZONE_LEFT <= x && x <= NICESHOT_ZONE_RIGHT;
		}
	}

	public bool isPerfectShot
	{
		get
		{
			float x = Accuracy_Position.x;
			// Unlike isNiceShot, this checks the gauge type, so a putt is never perfect.
			return ((gauge_type == ShotGauge_Type.SHOT) && PERFECTSHOT_ZONE_LEFT <= x && x <= PERFECTSHOT_ZONE_RIGHT);
		}
	}

	// Use this for initialization
	void Awake()
	{
		isActivated = isPaused = false;
		gauge_state = ShotGauge_State.Stop;
		gauge_type = ShotGauge_Type.NONE;
		gaugePowerValue = gaugeTimingValue = 0f;
	}

	private float shot_max_distance_gauge_base = 0;
	private float shot_max_distance_gauge = 0;

	public bool is_init = false;

	/// <summary>
	/// Pulls the gauge timing and distance limits from GameManager and places the penalty bar, the
	/// hole and recommend pins and the zone edges. It reads gauge_type, so Init(type) should run
	/// before it.
	/// </summary>
	public void UpdateShotGaugeValue()
	{
		GAUGE_FULL_TIME = GameManager.gauge_full_time;

		shot_max_distance_gauge = GameManager.shot_max_distance;
		shot_max_distance_gauge_base = GameManager.shot_max_distance_full;

		// Example: max distance 160 against a full distance of 200 gives a limit of 0.8.
		shot_limit_value = (Mathf.Clamp01(shot_max_distance_gauge / shot_max_distance_gauge_base));

		float foreground_edge = (Penalty_Bar.foregroundWidget.border.x + Penalty_Bar.foregroundWidget.border.z);
		float foreground_length = Penalty_Bar.foregroundWidget.localSize.x;
		// The ratio of the foreground sprite's borders to its width is removed so the penalty fill
		// meets the reachable end. Example: limit 0.8, border 20 of width 200: 1 - 0.8 - 0.1 * 0.8
		// = 0.12.
		float penalty_ratio = foreground_edge / foreground_length;
		Penalty_Bar.value = 1f - shot_limit_value;
		Penalty_Bar.value -= penalty_ratio * shot_limit_value;

		if (GameManager.shot_land_type == eShotLandType.BUNKER)
		{
			Penalty_Bar.foregroundWidget.GetComponent<UISprite>().spriteName = penalty_sprite_name[0];
			Penalty_Bar.thumb.GetComponent<UISprite>().spriteName = penalty_sprite_name[1];

			Penalty_Bar.thumb.gameObject.SetActive(true);
		}
		else if (GameManager.shot_land_type == eShotLandType.ROUGH)
		{
			Penalty_Bar.foregroundWidget.GetComponent<UISprite>().spriteName = penalty_sprite_name[2];
			Penalty_Bar.thumb.GetComponent<UISprite>().spriteName = penalty_sprite_name[3];

			Penalty_Bar.thumb.gameObject.SetActive(gauge_type == ShotGauge_Type.SHOT);
		}
		else
			Penalty_Bar.thumb.gameObject.SetActive(false);

		//hole cup pin
		float distance_temp = Mathf.Min(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos), shot_max_distance_gauge);
		// Because the distance is capped at the reachable maximum, the ratio can at most equal
		// shot_limit_value. The hole pin is then hidden exactly when the hole is at or beyond
		// reach.
		float ratio = Mathf.Clamp01(distance_temp / shot_max_distance_gauge_base);

		HoleCup_Pin.gameObject.SetActive(ratio < shot_limit_value);

		HoleCupPin_Position = HoleCup_Pin.localPosition;

		HoleCupPin_Position.x = GAUGE_RIGHT - GAUGE_LENGTH * ratio;
		// The putting recommend pin sits at the unshifted hole x, 3 units lower. The hole pin
		// itself is then moved 6 units right.
		Putting_Recommend_Pin.localPosition = HoleCupPin_Position + new Vector3(0f, -3f, 0f);

		HoleCupPin_Position.x = HoleCupPin_Position.x + 6f;
		
		HoleCup_Pin.localPosition = HoleCupPin_Position;

		//server recommend pin
		float server_recommend_distance = Mathf.Min(NSUtils.GetDistance2D(GameManager.recommended_dest, GameManager.shot_start_pos), shot_max_distance_gauge);
		// ratio is reused here and afterwards means the recommend ratio, which shot_time below
		// also uses.
		ratio = Mathf.Clamp01(server_recommend_distance / shot_max_distance_gauge_base);
		RecommendPin_Position = Shot_Recommend_Pin.localPosition;
		RecommendPin_Position.x = GAUGE_RIGHT - GAUGE_LENGTH * ratio;

		Shot_Recommend_Pin.localPosition = RecommendPin_Position;

		Shot_Recommend_Pin.gameObject.SetActive(gauge_type == ShotGauge_Type.SHOT);
		Putting_Recommend_Pin.gameObject.SetActive(gauge_type == ShotGauge_Type.PUTT);


		//zone area calcular
		TIMING_ZONE_CENTER = RecommendPin_Position.x;
		TIMING_ZONE_LEFT = TIMING_ZONE_CENTER - normalshot_zone_length / 2f;
		TIMING_ZONE_RIGHT = TIMING_ZONE_CENTER + normalshot_zone_length / 2f;

		NICESHOT_ZONE_LEFT = TIMING_ZONE_CENTER - niceshot_zone_length / 2f;
		NICESHOT_ZONE_RIGHT = TIMING_ZONE_CENTER + niceshot_zone_length / 2f;

		PERFECTSHOT_ZONE_CENTER = RecommendPin_Position.x;
		PERFECTSHOT_ZONE_LEFT = PERFECTSHOT_ZONE_CENTER - perfectshot_zone_length / 2f;
		PERFECTSHOT_ZONE_RIGHT = PERFECTSHOT_ZONE_CENTER + perfectshot_zone_length / 2f;

		Sprite_NiceShotZone.width = (int)niceshot_zone_length;

		// x where the rounded cap begins: 251 - 564 + 16 = -297. Zones reaching left of it must be
		// trimmed by sliders and continued by the round sprites.
		float limit_line = GAUGE_RIGHT - GAUGE_LENGTH + GAUGE_ROUND;

		if (gauge_type == ShotGauge_Type.SHOT && TIMING_ZONE_LEFT < limit_line)
		{
			if (NICESHOT_ZONE_LEFT > limit_line) // just good
			{
				Sprite_GoodZone_Round.gameObject.SetActive(true);
				Sprite_NiceZone_Round.gameObject.SetActive(false);

				Sprite_NiceShotZone.GetComponent<UISlider>().value = 1f;

				// The good zone passes the whole cap, which ends at -313, so the round sprite is
				// full and only the slider trims the rest.
				if (TIMING_ZONE_LEFT < limit_line - GAUGE_ROUND)
				{
					Sprite_GoodZone_Round.fillAmount = 1f;

					float next_round = (limit_line - TIMING_ZONE_LEFT) / normalshot_zone_length;

					Sprite_GoodShotZone.GetComponent<UISlider>().value = 1f - next_round;
				}
				else
				{
					float next_round = limit_line - TIMING_ZONE_LEFT;
					Sprite_GoodZone_Round.invert = true;
					// Partial cap coverage. Example: timing left -305 gives overlap 8, so fill 8 /
					// 16 = 0.5 and good slider 1 - 8 / 86 ≈ 0.907.
					Sprite_GoodZone_Round.fillAmount = next_round / GAUGE_ROUND;

					Sprite_GoodShotZone.GetComponent<UISlider>().value = 1f - ((next_round) / normalshot_zone_length);
				}
			}
			else if (NICESHOT_ZONE_LEFT < limit_line - GAUGE_ROUND) // good and nice
			{
				Sprite_GoodZone_Round.gameObject.SetActive(true);
				Sprite_NiceZone_Round.gameObject.SetActive(true);

				Sprite_NiceZone_Round.fillAmount = 1f;

				float next_round = limit_line - NICESHOT_ZONE_LEFT;
				Sprite_NiceShotZone.GetComponent<UISlider>().value = 1f - (next_round) / niceshot_zone_length;

				next_round = limit_line - TIMING_ZONE_LEFT;
				Sprite_GoodShotZone.GetComponent<UISlider>().value = 1f - (next_round) / normalshot_zone_length;
			}
			else // even good round
			{
				Sprite_GoodZone_Round.gameObject.SetActive(true);
				Sprite_NiceZone_Round.gameObject.SetActive(true);

				float next_round = limit_line - NICESHOT_ZONE_LEFT;
				Sprite_NiceZone_Round.fillAmount = next_round / GAUGE_ROUND;

				Sprite_NiceShotZone.GetComponent<UISlider>().value = 1f - (next_round) / niceshot_zone_length;

				next_round = limit_line - TIMING_ZONE_LEFT;
				Sprite_GoodShotZone.invert = false;
				Sprite_GoodZone_Round.fillAmount = next_round / GAUGE_ROUND;
				Sprite_GoodShotZone.GetComponent<UISlider>().value = 1f - (next_round) / normalshot_zone_length;
			}
		}
		else
		{
			Sprite_GoodZone_Round.gameObject.SetActive(false);
			Sprite_NiceZone_Round.gameObject.SetActive(false);

			Sprite_NiceShotZone.GetComponent<UISlider>().value = 1f;
			Sprite_GoodShotZone.GetComponent<UISlider>().value = 1f;
		}

		float real_shot_distance = GameManager.gauge_full_time * ratio;
		// Example: ratio 0.5 puts the centre at x -31 and timing left at -74, so the scale is 282
		// / 325 ≈ 0.868 of full_time * 0.5.
		shot_time = real_shot_distance * (GAUGE_RIGHT - PERFECTSHOT_ZONE_CENTER) / (GAUGE_RIGHT - TIMING_ZONE_LEFT);
	}

	public float shot_time;




	// Update is called once per frame
	void Update()
	{
		if (isActivated == true)
		{
			// While paused, myDeltaTime does not advance, so the arrow freezes and resumes from
			// the same point. The loop sound is stopped and marked none so it restarts on resume.
			if (isPaused == true)
			{
				if (playGaugeSoundState == 2)
				{
					Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
				}
				else if (playGaugeSoundState == 1)
				{
					Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
				}
				playGaugeSoundState = 0;
				return;
			}

			myDeltaTime += Time.deltaTime;

			if (gauge_state == ShotGauge_State.Decide_Power)
			{
				// Records the last time spent in the power phase, so the accuracy phase knows
				// which cycle power was locked in.
				lastState1Time = myDeltaTime;

				// One cycle lasts GAUGE_FULL_TIME * shot_limit_value + MAX_WAITING. Even cycles
				// rise and then hold at the limit; odd cycles hold MAX_WAITING and then fall.
				// Example: full 1, limit 0.8, wait 0.2 gives a period of 1.0. At t 0.5 the value
				// is 0.5; at t 1.3 it is 0.8 - 0.1 = 0.7.
				int state_num = (int)(myDeltaTime / ((GAUGE_FULL_TIME * shot_limit_value) + MAX_WAITING));
				float nowActive_deltaTime = myDeltaTime - state_num * ((GAUGE_FULL_TIME * shot_limit_value) + MAX_WAITING);

				if (state_num % 2 == 0)
				{
					nowActive_deltaTime = Mathf.Clamp(nowActive_deltaTime, 0f, GAUGE_FULL_TIME * shot_limit_value);
					gaugePowerValue = Mathf.Clamp01(nowActive_deltaTime / GAUGE_FULL_TIME);
					isPowerIncreasing = true;
				}
				else
				{
					nowActive_deltaTime = Mathf.Clamp(nowActive_deltaTime - MAX_WAITING, 0, GAUGE_FULL_TIME * shot_limit_value);
					gaugePowerValue = shot_limit_value - Mathf.Clamp01(nowActive_deltaTime / GAUGE_FULL_TIME);
					isPowerIncreasing = false;

					// Marks that one full rise has passed; the next rising cycle then resets the
					// gauge through Init below.
					is_init = true;
				}

                if (Tutorial_Manager.Instance.is_tutorial)
                {
                    Tutorial_Processor.instance.Process_ShotGauge_Shot(isPowerIncreasing, ref gaugePowerValue, Stop);
                }

				// Reapplied after the tutorial hook, which can change the value by reference.
				gaugePowerValue = Mathf.Min(gaugePowerValue, shot_limit_value);

				float moveValue = (float)(GAUGE_RIGHT - GAUGE_LENGTH * gaugePowerValue);
				Power_Position.x = moveValue;
				Effect_Position.x = moveValue;

				Power_Arrow.localPosition = Power_Position;
				Power_Gauge_Effect.localPosition = Effect_Position;

				if (CommonDataCenter.graphicQualityLevel <= 2)
				{
					Power_Select_Effect.localPosition = Effect_Position;
				}

				// The accuracy arrow follows the power arrow during this phase, so the accuracy
				// phase starts from the locked power position.
				Accuracy_Position.x = moveValue;
				Accuracy_Arrow.localPosition = Accuracy_Position;

				Gauge_Bar.fillAmount = gaugePowerValue;

				if (isPowerIncreasing)
				{
					if (is_init)
					{
						Init();

						if (Tutorial_Manager.Instance.is_tutorial)
						{
							Tutorial_Processor.instance.Process_ShotCancle();
						}

						return;
					}

					// The start click and rising loop play only for a fresh gauge; after a fall
					// the falling loop is stopped and the rising one resumed.
					if (playGaugeSoundState == 0)
					{
						playGaugeSoundState = 1;
						SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_START, 0f);
						Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0.01f, false);
					}
					else if (playGaugeSoundState == 2)
					{
						playGaugeSoundState = 1;
						SoundManager.PauseEffectSoundLoop(eEffectSound.POWER_GAUGE_DOWN);
						Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0f, false);
					}
				}
				else
				{
					if (playGaugeSoundState == 1 || playGaugeSoundState == 0)
					{
						Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
						Play_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN, 0, false);
						playGaugeSoundState = 2;
					}

				}
			}

			else if (gauge_state == ShotGauge_State.Decide_Accuracy)
			{
				// Forced odd, so if power was locked while rising, the accuracy arrow finishes
				// that rise and then enters the hold-and-fall cycle. state_num is capped there so
				// the arrow never starts a new rise.
				int power_state_num = (int)(lastState1Time / ((GAUGE_FULL_TIME * shot_limit_value) + MAX_WAITING));
				if (power_state_num % 2 == 0) power_state_num++; //to be 1;

				int state_num = (int)(myDeltaTime / ((GAUGE_FULL_TIME * shot_limit_value) + MAX_WAITING));

				if (state_num > power_state_num)
				{
					state_num = power_state_num;
				}

				float nowActive_deltaTime = myDeltaTime - state_num * ((GAUGE_FULL_TIME * shot_limit_value) + MAX_WAITING);

				if (state_num % 2 == 0)
				{
					nowActive_deltaTime = Mathf.Clamp(nowActive_deltaTime, 0f, GAUGE_FULL_TIME * shot_limit_value);
					gaugeTimingValue = Mathf.Clamp01(nowActive_deltaTime / GAUGE_FULL_TIME);

					if (playGaugeSoundState == 0)
					{
						Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0f, false);
						playGaugeSoundState = 1;
					}
					else if (playGaugeSoundState == 2)
					{
						Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
						Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0f, false);
						playGaugeSoundState = 1;
					}
				}
				else
				{
					// There is no lower bound on the fall, so the timing value can go below 0 and
					// the arrow keeps moving right past GAUGE_RIGHT.
					nowActive_deltaTime = Mathf.Clamp(nowActive_deltaTime - MAX_WAITING, 0f, 999999f);
					gaugeTimingValue = shot_limit_value - (nowActive_deltaTime / GAUGE_FULL_TIME);

					if (playGaugeSoundState == 1 || playGaugeSoundState == 0)
					{
						Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
						Play_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN, 0, false);
						playGaugeSoundState = 2;
					}
				}

				gaugeTimingValue = Mathf.Min(gaugeTimingValue, shot_limit_value);
				float moveValue = (float)(GAUGE_RIGHT - GAUGE_LENGTH * gaugeTimingValue);

                if (Tutorial_Manager.Instance.is_tutorial)
                {
                    Tutorial_Processor.instance.Process_ShotGauge_Accuracy(TIMING_ZONE_CENTER, ref moveValue, Stop);
                }

				Accuracy_Position.x = moveValue;
                Accuracy_Arrow.localPosition = Accuracy_Position;
                Effect_Position.x = moveValue;
                Power_Gauge_Effect.localPosition = Effect_Position;
                Accuracy_Select_Effect.localPosition = Effect_Position;

                // Passing the right edge of the good zone without a press counts as a miss and
                // resets the gauge.
                if (moveValue > TIMING_ZONE_RIGHT)
                {
                    Init();
				}
			}
		}
	}

	#region [Init]

	/// <summary>
	/// Returns the gauge to its stopped, empty state. Passing NONE keeps the current type and its
	/// sprites, which is how Activate and the reset paths call it. Either loop sound is stopped and
	/// is_init cleared so the next power cycle starts clean.
	/// </summary>
	public void Init(ShotGauge_Type type = ShotGauge_Type.NONE)
	{
		isActivated = isPaused = false;
		gauge_state = ShotGauge_State.Stop;

		if (type != ShotGauge_Type.NONE)
		{
			gauge_type = type;
			Gauge_Bar.spriteName = gauge_sprite_name[(int)gauge_type];
			Gauge_Bg.spriteName = gauge_bg_name[(int)gauge_type];
		}
		gaugePowerValue = gaugeTimingValue = 0f;

		Accuracy_Position = new Vector3(GAUGE_RIGHT, Accuracy_Arrow.localPosition.y, 0f);
		Accuracy_Arrow.localPosition = Accuracy_Position;
		Power_Position = new Vector3(GAUGE_RIGHT, Power_Arrow.localPosition.y, 0f);
		Power_Arrow.localPosition = Power_Position;
		Effect_Position = Power_Gauge_Effect.localPosition;

		Gauge_Bar.fillAmount = 0f;

		Power_Percent.text = "0%";

		Power_Gauge_Effect.gameObject.SetActive(false);
		Power_Select_Effect.gameObject.SetActive(false);
		Accuracy_Select_Effect.gameObject.SetActive(false);
		Perfect_Shot_Effect.gameObject.SetActive(false);

		Lotate_Btn.SetActive(gauge_type == ShotGauge_Type.PUTT);

		Sprite_PerfectShotZone.SetActive(gauge_type == ShotGauge_Type.SHOT);

        Shot_Recommend_Pin.gameObject.SetActive(gauge_type == ShotGauge_Type.SHOT);
        Putting_Recommend_Pin.gameObject.SetActive(gauge_type == ShotGauge_Type.PUTT);

		if(playGaugeSoundState == 1 || playGaugeSoundState == 0)
		{
			Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
		}		
		if (playGaugeSoundState == 2)
		{
			Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
		}

		playGaugeSoundState = 0;

		is_init = false;
	}

	#endregion

	#region [GetActiveState]

	public ShotGauge_State GetActiveState()
	{
		return this.gauge_state;
	}

	public ShotGauge_Type GetGaugeType()
	{
		return this.gauge_type;
	}

	#endregion


	#region [Activate]

	/// <summary>
	/// Starts a new power phase from time zero; the rotate button is hidden even for putts while
	/// the gauge runs.
	/// </summary>
	public void Activate()
	{
		Init();
		isActivated = true;
		gauge_state = ShotGauge_State.Decide_Power;
		playGaugeSoundState = 0;//sound sync metter
		myDeltaTime = 0f;

		Lotate_Btn.gameObject.SetActive(false);
	}

	#endregion

	private eShotType shotType_Cheat;

	public static bool bCheatforDev;

	public void Cheat_PowerandTimingPoint()
	{
		// Cycles through four values on each call. The three named kinds put the accuracy arrow on
		// that zone's left edge and end the gauge with full power; any other value returns without
		// changes.
		shotType_Cheat = (eShotType)(((int)shotType_Cheat + 1) % 4);
		switch (shotType_Cheat)
		{
			case eShotType.NORMALSHOT:
				Accuracy_Position.x = (TIMING_ZONE_LEFT);
				break;
			case eShotType.NICESHOT:
				Accuracy_Position.x = (NICESHOT_ZONE_LEFT);
				break;
			case eShotType.PERFECTSHOT:
				Accuracy_Position.x = (PERFECTSHOT_ZONE_LEFT);
				break;
			default:
				return;
		}
		gauge_state = ShotGauge_State.End;
		gaugePowerValue = 1;
		gaugeTimingValue = 0;
	}

	/// <summary>
	/// Accepted only during the power phase. It locks power, shows it as a percentage and switches
	/// Update to the accuracy phase. Restart clears any pause, for example one set by the tutorial
	/// through Stop.
	/// </summary>
	public void HitPowerPoint()
	{
		if (isActivated == false) return;
		if (gauge_state != ShotGauge_State.Decide_Power) return;

		Power_Gauge_Effect.gameObject.SetActive(false);
		Power_Percent.text = Mathf.RoundToInt(gaugePowerValue * 100f) + "%";

		if (CommonDataCenter.graphicQualityLevel <= 2)
		{
			Power_Select_Effect.gameObject.SetActive(true);
		}

		gauge_state = ShotGauge_State.Decide_Accuracy;
		Restart();

		if (gaugePowerValue >= 0.99f)
		{
			SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_POWER_MAX, 0f);
		}
		else
		{
			SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_POWER_NORMAL, 0f);
		}
	}

	public void HitTimingPoint()			//when ui btn click only for ios
	{
		if (isActivated == false) return;
		if (gauge_state != ShotGauge_State.Decide_Accuracy) return;

		float accuracy_bar_x = Accuracy_Position.x;

		// The accuracy arrow travels rightward, so a press while it is still left of the good zone
		// is ignored rather than counted.
		if (accuracy_bar_x < TIMING_ZONE_LEFT)
		{
			return;
		}

		gauge_state = ShotGauge_State.End;
		Restart();

		if (NSUtils.IsNiceShotTiming(timingValue))
		{
			// A perfect hit that also lies in the nice zone plays both the perfect and the nice
			// sounds.
			if (isPerfectShot)
			{
				Perfect_Shot_Effect.gameObject.SetActive(true);
				SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_PERFECT, 0f);
			}

			if (isNiceShot)
			{
				if (CommonDataCenter.graphicQualityLevel <= 2)
				{
					Accuracy_Select_Effect.gameObject.SetActive(true);
				}
				SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_NICE, 0f);
			}
			else SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_GOOD, 0f);
		}
		else SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_GOOD, 0f);

		if (playGaugeSoundState == 2)
		{
			Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
		}

		playGaugeSoundState = 0;
    }

	/// <summary>
	/// Unlike HitTimingPoint, this does not check gauge_state, so it can end the gauge in either
	/// phase once activated. In the power phase the accuracy arrow tracks the power arrow, so that
	/// position is judged.
	/// </summary>
	public void HitTimingPoint_Press()			//when touch box ui area
	{
		if (isActivated == false) return;

		float accuracy_bar_x = Accuracy_Position.x;

		// 게이지 위치에 의한 강제 정지

		if (gauge_type == ShotGauge_Type.SHOT)
		{
            eTutorialState_Global curState = eTutorialState_Global.NONE;
            if (Tutorial_Manager.Instance.is_tutorial)              curState = Tutorial_Processor.instance.GetState();

			// For shots, a press outside the good zone resets the gauge instead of ending it.
			if(accuracy_bar_x < TIMING_ZONE_LEFT || accuracy_bar_x > TIMING_ZONE_RIGHT)
			{
				Init();

                switch (curState)
                {
                    case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:                   
                        Tutorial_Processor.instance.Activate(eTutorialState_Global.INGAME_STEP1_SHOT_BTN_PRESS);
                        break;
                }

				return;
			}

            switch (curState)
            {
                case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY:
                    Tutorial_Processor.instance.Process_Step();
                    break;

				// 첫번째 튜토리얼
                case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:
				case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:
                    // The first tutorial steps accept only presses strictly inside the perfect
                    // zone; anything else resets the gauge.
                    if (accuracy_bar_x > PERFECTSHOT_ZONE_LEFT && accuracy_bar_x < PERFECTSHOT_ZONE_RIGHT)
                    {
                        Tutorial_Processor.instance.Activate(eTutorialState_Global.INGAME_STEP1_SHOT_FLY);
                    }
					else
					{
						Init();
						return;
					}
                    break;

				case eTutorialState_Global.INGAME_STEP1_USERPLAY:
				case eTutorialState_Global.INGAME_STEP2_USERPLAY:            
                    Tutorial_Processor.instance.Process_Step();
                    break;
            }
        }
		else if(gauge_type == ShotGauge_Type.PUTT)
		{
            eTutorialState_Global curState = eTutorialState_Global.NONE;
            if (Tutorial_Manager.Instance.is_tutorial)              curState = Tutorial_Processor.instance.GetState();

            // During the putting tutorial, a press in a press or gauge-up step restarts that step,
            // and only the gauge-stop steps advance.
            switch (curState)
            {
                case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_PRESS:
                case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_UP:
                    Init();
                    Tutorial_Processor.instance.Activate(eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_PRESS);
                    return;

                case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_PRESS:
                case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_UP:
                    Init();
                    Tutorial_Processor.instance.Activate(eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_PRESS);
                    return;

                case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_PRESS:
                case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_UP:
                    Init();
                    Tutorial_Processor.instance.Activate(eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_PRESS);
                    return;

                case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_STOP:
                case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_STOP:
                case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_STOP:
                    Tutorial_Processor.instance.Process_Step();
                    break;
            }
        }

		gauge_state = ShotGauge_State.End;
		Restart();

		Power_Percent.text = Mathf.RoundToInt(gaugePowerValue * 100f) + "%";

		if (NSUtils.IsNiceShotTiming(timingValue))
		{
			// Here perfect and nice are exclusive, and the nice case shows Power_Select_Effect
			// rather than Accuracy_Select_Effect.
			if (isPerfectShot)
			{
				Perfect_Shot_Effect.gameObject.SetActive(true);
				SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_PERFECT, 0f);
			}
			else if (isNiceShot)
			{
				if (CommonDataCenter.graphicQualityLevel <= 2)
				{
					Power_Select_Effect.gameObject.SetActive(true);
				}

				SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_NICE, 0f);
			}
			else SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_GOOD, 0f);
		}
		else SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_GOOD, 0f);

        if (Tutorial_Manager.Instance.is_tutorial)
        {
            if (Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP2_USERPLAY)
            {
                // Overrides position, angle and power after the effects were chosen, so the result
                // is fixed for this tutorial step but the feedback shown reflects the real press.
                Accuracy_Position.x = (PERFECTSHOT_ZONE_CENTER);
                GameManager.instance.ShotInfo.shot_angle = -0.0891272f;
                gaugeValue = 0.7f;
            }
        }

		if (playGaugeSoundState == 1 || playGaugeSoundState == 0)
		{
			Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
		}
		else if (playGaugeSoundState == 2)
		{
			Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
		}

			playGaugeSoundState = 0;
    }


	#region [Rotate Button Click, Press]

	/// <summary>
	/// Rotate buttons only forward press and release messages to GameManager; presses also play the
	/// spin sound.
	/// </summary>
	public void OnPress_Btn_RotateLeft()
	{
		SoundManager.PlayEffectSound(eEffectSound.SPIN_PUTTING, 0);
		GameManager.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_LEFT);
	}

	public void OnRelease_Btn_RotateLeft()
	{
		GameManager.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_LEFT);
	}

	public void OnPress_Btn_RotateRight()
	{
		SoundManager.PlayEffectSound(eEffectSound.SPIN_PUTTING, 0);
		GameManager.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_RIGHT);
	}

	public void OnRelease_Btn_RotateRight()
	{
		GameManager.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_RIGHT);
	}

	#endregion

	#region [Deactivate]

	/// <summary>
	/// Stops the gauge and its sound but leaves arrows and sprites where they are, unlike Init.
	/// </summary>
	public void Deactivate()
	{
		isActivated = false;
		gauge_state = ShotGauge_State.Stop;

		if (playGaugeSoundState == 2)
		{
			Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
		}
		else if (playGaugeSoundState == 1)
		{
			Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
		}

		playGaugeSoundState = 0;
	}

	#endregion

	#region [Stop and Restart]

	/// <summary>
	/// Pause flag read by Update. It is handed to the tutorial processor as a callback to freeze
	/// the gauge.
	/// </summary>
	public void Stop() { isPaused = true; }

	public void Restart() { isPaused = false; }

	#endregion

	#region [IsInDecreasing]

	/// <summary>
	/// Returns false when inactive; otherwise the power phase's rising flag, true while the power
	/// arrow is rising.
	/// </summary>
	public bool IsInDecreasing() { if (isActivated == false) return false; return isPowerIncreasing; }

	#endregion

	#region [Cheat]

	public void ToggleDoCheat()
	{

	}

	#endregion

	/// <summary>
	/// Shared by all gauges and created on first use, so the looping setting passed at creation
	/// applies for the rest of the run.
	/// </summary>
	public static AudioSource gauge_up_sound;
	public static AudioSource gauge_down_sound;

	public static void Play_Gauge_Sound(eEffectSound effect, float delay = 0, bool isLoop = true)
	{
		// A stored effect setting of 1 suppresses gauge sounds.
		if (DataManager.GetData_Byte("Setting_Effect", 0) == 1)
		{
			return;
		}

		if (effect == eEffectSound.POWER_GAUGE_UP)
		{
			if (gauge_up_sound == null)
			{
				AudioClip clip = SoundBundle.GetAudioClip(effect);
				if (clip == null)
				{
					return;
				}

				GameObject audioObject = new GameObject("GaugeUpSound");
				AudioSource audioSource = audioObject.AddComponent<AudioSource>();
				audioSource.volume = SoundManager.GetEffectVolumn();
				audioSource.clip = clip;
				audioSource.loop = isLoop;
				// Overwrites the volume set two lines above, so the stored Volume_Effect value,
				// default 1, is what plays.
				audioSource.volume = DataManager.GetData_Float("Volume_Effect", 1f);

				gauge_up_sound = audioSource;
			}
			gauge_up_sound.Play((ulong)delay);
		}
		else if (effect == eEffectSound.POWER_GAUGE_DOWN)
		{
			if (gauge_down_sound == null)
			{

				AudioClip clip = SoundBundle.GetAudioClip(effect);
				if (clip == null)
				{
					return;
				}
				GameObject audioObject = new GameObject("GaugeDownSound");
				AudioSource audioSource = audioObject.AddComponent<AudioSource>();
				audioSource.volume = SoundManager.GetEffectVolumn();
				audioSource.clip = clip;
				audioSource.loop = isLoop;
				audioSource.volume = DataManager.GetData_Float("Volume_Effect", 1f);

				gauge_down_sound = audioSource;
			}
			gauge_down_sound.Play((ulong)delay);
		}
	}

	/// <summary>
	/// Uses AudioSource.Stop, so the next Play starts the clip from its beginning; a source not yet
	/// created is ignored.
	/// </summary>
	public static void Pause_Gauge_Sound(eEffectSound effect)
	{
		if (effect == eEffectSound.POWER_GAUGE_UP)
		{
			if (gauge_up_sound == null)
			{

				return;
			}
			gauge_up_sound.Stop();
		}
		else if (effect == eEffectSound.POWER_GAUGE_DOWN)
		{
			if (gauge_down_sound == null)
			{

				return;
			}
			gauge_down_sound.Stop();
		}
	}

    public ShotBtn_Type btn_type;

    public UILabel label_btntype;

    /// <summary>
    /// Allowed only in the two step-1 states. It swaps between the two button modes, leaves any
    /// other mode unchanged and shows the enum name.
    /// </summary>
    public void OnBtn_BtnType()
    {
        InGameState cur_state = GameManager.GetCurrentState();

        if (cur_state != InGameState.PUTT_STEP_1 && cur_state != InGameState.SHOT_STEP_1) return;

        if (btn_type == ShotBtn_Type.DOUBLE_CLICK) btn_type = ShotBtn_Type.PRESS;
        else if (btn_type == ShotBtn_Type.PRESS) btn_type = ShotBtn_Type.DOUBLE_CLICK;

        label_btntype.text = btn_type.ToString();
    }

    /// <summary>
    /// Same value-to-x mapping as the arrows. Example: 0.5 gives 251 - 282 = -31.
    /// </summary>
    public float Get_RecommandPos(float val)
    {
        return (float)(GAUGE_RIGHT - GAUGE_LENGTH * val);
    }
}
