/*
 * Runs the two-step shot gauge: an arrow sweeps the power bar up and down, the first press fixes
 * power, and the arrow then keeps sweeping for a second press that is judged against timing zones
 * centred on the recommended pin. UpdateShotGaugeValue must run first for each shot. It reads
 * distances, abilities and land type from GameManager_AI and lays out the penalty bar, the pins
 * and the zone bounds. Activate starts the timed sweep driven by Update, and HitPowerPoint then
 * HitTimingPoint or HitTimingPoint_Press move the state from Decide_Power through Decide_Accuracy
 * to End. Init resets the gauge, and playGaugeSoundState keeps the looping up and down sounds in
 * step with the arrow's direction.
 */
using UnityEngine;
// ShotGauge_Type and ShotGauge_State: one copy, in Enumerates.cs



public class InGameUI_ShotGauge_AI : MonoBehaviour {
    /// <summary>
    /// Gauge geometry in local UI units. Every gauge value v maps to x = GAUGE_RIGHT - GAUGE_LENGTH
    /// * v, so the bar fills from right to left.
    /// </summary>
    const int NORMALSHOT_ZONE_SPRITE_LENGTH = 86;
    const float NICESHOT_ZONE_DEFAULT_LENGTH = 25;
    const int PERFECTSHOT_ZONE_LENGTH = 4;
    const int GAUGE_RIGHT = 251;
    /// <summary>
    /// With GAUGE_RIGHT 251, value 0 sits at x 251 and value 1 at 251 - 564 = -313, the far end of
    /// the bar.
    /// </summary>
    const int GAUGE_LENGTH = 564;
    /// <summary>
    /// Width of the rounded cap at the far end of the bar, which the zone sprites handle apart from
    /// the straight part.
    /// </summary>
    const int GAUGE_ROUND = 16;



	// 시각적 구성 요소 - 이미지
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
    /// Indexed by (int)gauge_type in Init, so only the type values 0 and 1 fit these two-entry
    /// arrays.
    /// </summary>
    private readonly string[] gauge_bg_name = { "gage_bar02", "gage_bar02_putting" };
    private readonly string[] gauge_sprite_name = { "power_gage01", "putting_gage01" };
    /// <summary>
    /// Entries 0 and 1 are the bar and thumb sprites for bunker lies, and entries 2 and 3 are those
    /// for rough lies.
    /// </summary>
    private readonly string[] penalty_sprite_name = { "penalty01", "penalty02", "penalty03", "penalty04" };

    // 판정 임계 시간
    public float MAX_WAITING = 0.05f;

    // 판정 바 가운데의 위치
    Vector3 RecommendPin_Position = new Vector3();
    /// <summary>
    /// Only x changes per frame. Init fills in y and z from the arrows' current local positions.
    /// </summary>
    Vector3 HoleCupPin_Position = new Vector3();
    Vector3 Accuracy_Position = new Vector3();
    Vector3 Power_Position = new Vector3();
    Vector3 Effect_Position = new Vector3();


	// 액팅 인터페이스
	private bool isActivated = false;	// 현재 버튼이 활성화 되어 있는 상태인지 아닌지
	private bool isPaused = false;		// 게이지가 일시정지된 상태인지 아닌지
	
	private ShotGauge_State gauge_state;	// 현재 샷 게이지의 상태
	private ShotGauge_Type gauge_type; // 현재 활성화 되어있는 샷 게이지의 종류
	
	// 연산 관련 멤버
	// ShotBtn_Type: one copy, in Enumerates.cs
	public ShotBtn_Type btn_type = ShotBtn_Type.PRESS;
	public UILabel label_btntype;

    /// <summary>
    /// Set at the end of UpdateShotGaugeValue from the recommended-pin ratio and the zone layout,
    /// and not read anywhere else in this class.
    /// </summary>
    public float shot_time;

	/// <summary>
	/// Reset by Activate and never reset between the power and accuracy steps, so the accuracy
	/// sweep carries on from where the power arrow stopped.
	/// </summary>
	private float myDeltaTime;			// 활성화 이후 경과된 시간
	
	private float GAUGE_FULL_TIME = 1;
    private float shot_limit_value = 1;

	/// <summary>
	/// Updated every Decide_Power frame, so once the state moves on it holds the time of the power
	/// press. Decide_Accuracy uses it to find the last allowed phase.
	/// </summary>
	private float lastState1Time;			// 샷 1의 게이지가 1회차에 시간에 경과됐는지 
	/// <summary>
	/// Written only during Decide_Power, so in later states it keeps the direction from the last
	/// power frame.
	/// </summary>
	private bool isPowerIncreasing;
	
	private float gaugePowerValue;		// 게이지가 결정한 파워의 크기
	private float gaugeTimingValue;		// 게이지가 결정한 타이밍의 크기

	int playGaugeSoundState = 0; // 0 : 정지, 1 : power_Up, 2 : power_Down
	

    /// <summary>
    /// Zone bounds are x positions on the gauge, set by UpdateShotGaugeValue and compared against
    /// Accuracy_Position.x.
    /// </summary>
    float TIMING_ZONE_CENTER = 0;

    float TIMING_ZONE_LEFT;
    float TIMING_ZONE_RIGHT;

    public float NICESHOT_ZONE_LEFT;
    public float NICESHOT_ZONE_RIGHT;

    float PERFECTSHOT_ZONE_CENTER;
    public float PERFECTSHOT_ZONE_LEFT;
    public float PERFECTSHOT_ZONE_RIGHT;


	/// <summary>
	/// Written by Update and capped there at shot_limit_value. The setter stores any value
	/// unchanged.
	/// </summary>
	public float gaugeValue {//0~1 값 파워값
		get { return gaugePowerValue; }
		set { gaugePowerValue = value; }
	}
	
	/// <summary>
	/// Putting always gives 0. For a shot the value is a piecewise map of the accuracy arrow's x.
	/// It is 0 inside the perfect zone and runs linearly from -1 to 1 across the nice zone. It runs
	/// from -1 to -2 between the nice and timing left edges, and from 1 to 2 on the right, and
	/// keeps growing beyond them. Example: centre 0, timing ±43, nice ±12.5. ax 6.25 gives
	/// 6.25/12.5 = 0.5, and ax -27.75 gives -1 - (-15.25)/(-30.5) = -1.5.
	/// </summary>
	public float timingValue {//-1~0~1, -2 이하 유지, 2 이상 유지
		get {
            if( gauge_type == ShotGauge_Type.PUTT == true ) { return 0.0f; }

            float ax = Accuracy_Position.x;

            if( PERFECTSHOT_ZONE_LEFT <= ax && ax <= PERFECTSHOT_ZONE_RIGHT ) {
                return 0.0f;

            } else if( NICESHOT_ZONE_LEFT <= ax && ax <= NICESHOT_ZONE_RIGHT ) {
                return (ax - TIMING_ZONE_CENTER)/(NICESHOT_ZONE_RIGHT - TIMING_ZONE_CENTER);

            } else if( ax < NICESHOT_ZONE_LEFT ) {
                return -1.0f -(ax - NICESHOT_ZONE_LEFT)/(TIMING_ZONE_LEFT - NICESHOT_ZONE_LEFT);

            } else {
                return 1.0f + (ax - NICESHOT_ZONE_RIGHT)/(TIMING_ZONE_RIGHT - NICESHOT_ZONE_RIGHT);
            }
		}
	}

    /// <summary>
    /// Checks the x position alone, for either gauge type. The perfect zone usually lies inside the
    /// nice zone, so a perfect hit is also nice.
    /// </summary>
    public bool isNiceShot
    {
        get {
            float ax = Accuracy_Position.x;

            return NICESHOT_ZONE_LEFT <= ax && ax <= NICESHOT_ZONE_RIGHT;
        }
    }

    /// <summary>
    /// Only a SHOT gauge can be perfect, because putting has no perfect zone sprite (see Init).
    /// </summary>
    public bool isPerfectShot
    {
        get {
            float ax = Accuracy_Position.x;
            return gauge_type == ShotGauge_Type.SHOT && PERFECTSHOT_ZONE_LEFT <= ax && ax <= PERFECTSHOT_ZONE_RIGHT;
        }
    }

    public static float normalshot_zone_length 
    {
        get { return NORMALSHOT_ZONE_SPRITE_LENGTH; }
    }

    /// <summary>
    /// Recomputed on every read from the current club, abilities and bonuses. Impact adds with
    /// diminishing returns through 600/(600+impact): impact 200 contributes 200*600/800 = 150 times
    /// inc_value. Control subtracts control*dec_value/4. The land and club factor scales the sum,
    /// and the buff bonus is then added unscaled.
    /// </summary>
    public static float niceshot_zone_length
    {
        get {
            
            byte impact = GameManager_AI.myAbility(Shared.eAbility.IMPACT);
            byte control = GameManager_AI.myAbility(Shared.eAbility.CONTROL);

            Shared.InGameStatVars range = Shared.Global_InGameStatVarsTable.GetVars(Shared.eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH);
            float addLen = GameManager_AI.selected_club.zone_area_init + CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH) + impact * range.inc_value * 600f / (600f + impact) - control * range.dec_value / 4f;
            // 장비 보정
            addLen *= NSUtils.CalcTimingZonePanelty(GameManager_AI.selected_club, GameManager_AI.shot_land_type);
            // 마법의 양초
            addLen += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH_BUFF);
            
            return addLen;
        }
    }

    public static float perfectshot_zone_length
    {
        get { return PERFECTSHOT_ZONE_LENGTH; }
    }

	
	/// <summary>
	/// Starts stopped with no gauge type. Init(type) must set a type before the sprites and pins
	/// match a shot or a putt.
	/// </summary>
	void Awake() {
		isActivated = isPaused = false;
		gauge_state = ShotGauge_State.Stop;
		gauge_type = ShotGauge_Type.NONE;
		gaugePowerValue = gaugeTimingValue = 0.0f;
    }

	// 게이지 정보 업데이트 (한 홀 시작할때 수치 바뀌었는지 정보 다시 갱신해주는 함수)
	public void UpdateShotGaugeValue() {

        // Call once a shot's data is known and after Init(type), because the pin and zone
        // visibility below read gauge_type. Every position and zone bound it sets feeds Update,
        // timingValue and the hit handlers.
        GAUGE_FULL_TIME = GameManager_AI.gauge_full_time;

        // shot_limit_value is the reachable share of the full-distance scale. Example: max 200 and
        // full 250 give 0.8, so the arrow can never pass 80% of the bar.
        shot_max_distance_gauge = GameManager_AI.shot_max_distance;
        shot_max_distance_gauge_base = GameManager_AI.shot_max_distance_full;


        // 갔을때 최대 거리를 기준으로 봤을때 한계치
        shot_limit_value = Mathf.Clamp01( ( shot_max_distance_gauge )/ (shot_max_distance_gauge_base) );

        // 게이지 패널티(게이지 끝 부분 빨간줄) 설정
        float foreground_width = Penalty_Bar.foregroundWidget.border.x + Penalty_Bar.foregroundWidget.border.z;
        // The bar covers the unreachable tail. Its value is 1 - limit, reduced by the sprite
        // border's share of the width times the limit. Example: limit 0.8 with borders 10 of 100
        // gives 0.2 - 0.08 = 0.12.
        foreground_width /= Penalty_Bar.foregroundWidget.localSize.x;
        Penalty_Bar.value = 1.0f - shot_limit_value;
        Penalty_Bar.value -= foreground_width * shot_limit_value;

        // Bunker and rough swap the penalty sprites. The thumb shows for every bunker shot, only
        // for SHOT gauges in rough, and is hidden on other lies.
        if (GameManager_AI.shot_land_type == Shared.eShotLandType.BUNKER){
            Penalty_Bar.foregroundWidget.GetComponent<UISprite>().spriteName = penalty_sprite_name[0];
            Penalty_Bar.thumb.GetComponent<UISprite>().spriteName            = penalty_sprite_name[1];
            Penalty_Bar.thumb.gameObject.SetActive(true);
        }
        else if (GameManager_AI.shot_land_type == Shared.eShotLandType.ROUGH){
            Penalty_Bar.foregroundWidget.GetComponent<UISprite>().spriteName = penalty_sprite_name[2];
            Penalty_Bar.thumb.GetComponent<UISprite>().spriteName = penalty_sprite_name[3];
            Penalty_Bar.thumb.gameObject.SetActive(gauge_type == ShotGauge_Type.SHOT);
        }
        else {
            Penalty_Bar.thumb.gameObject.SetActive(false);
        }


        // 홀컵 바
        float holecup_distance = Mathf.Min(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager_AI.shot_start_pos), shot_max_distance_gauge);
        // The distance is capped at the reachable maximum, so the ratio never exceeds
        // shot_limit_value. A hole cup that is out of reach gives a ratio equal to the limit, and
        // its pin is then hidden.
        float holecup_ratio = Mathf.Clamp01(holecup_distance / shot_max_distance_gauge_base);

        HoleCup_Pin.gameObject.SetActive(holecup_ratio < shot_limit_value);

        HoleCupPin_Position = HoleCup_Pin.localPosition;
        HoleCupPin_Position.x = GAUGE_RIGHT - GAUGE_LENGTH * holecup_ratio;
        
        // The putting pin takes the hole cup x before the +6 shift applied to the hole cup pin,
        // and sits 3 units lower.
        Putting_Recommend_Pin.localPosition = HoleCupPin_Position + new Vector3(0.0f, -3.0f, 0.0f);

        HoleCupPin_Position.x += 6.0f;
        HoleCup_Pin.localPosition = HoleCupPin_Position;

        // 추천 핀
        float recommend_distance = Mathf.Min(NSUtils.GetDistance2D(GameManager_AI.recommended_dest, GameManager_AI.shot_start_pos), shot_max_distance_gauge);
        // holecup_ratio now holds the recommended-pin ratio, and shot_time at the end of this
        // method uses this value.
        holecup_ratio = Mathf.Clamp01(recommend_distance / shot_max_distance_gauge_base);

        RecommendPin_Position = Shot_Recommend_Pin.localPosition;
        RecommendPin_Position.x = GAUGE_RIGHT - GAUGE_LENGTH * holecup_ratio;
        Shot_Recommend_Pin.localPosition = RecommendPin_Position;
        
        Shot_Recommend_Pin.gameObject.SetActive(gauge_type == ShotGauge_Type.SHOT);
        Putting_Recommend_Pin.gameObject.SetActive(gauge_type == ShotGauge_Type.PUTT);

        // Nice 샷과 Perfect 샷 존
        TIMING_ZONE_CENTER = RecommendPin_Position.x;
        
        // All three zones centre on the recommended pin: the timing (good) zone is 86 wide, the
        // nice zone is niceshot_zone_length wide and the perfect zone is 4 wide.
        TIMING_ZONE_LEFT = TIMING_ZONE_CENTER - normalshot_zone_length * 0.5f;
        TIMING_ZONE_RIGHT = TIMING_ZONE_CENTER + normalshot_zone_length * 0.5f;

        NICESHOT_ZONE_LEFT = TIMING_ZONE_CENTER - niceshot_zone_length * 0.5f;
        NICESHOT_ZONE_RIGHT = TIMING_ZONE_CENTER + niceshot_zone_length * 0.5f;

        PERFECTSHOT_ZONE_CENTER = RecommendPin_Position.x;
        PERFECTSHOT_ZONE_LEFT = PERFECTSHOT_ZONE_CENTER - perfectshot_zone_length * 0.5f;
        PERFECTSHOT_ZONE_RIGHT = PERFECTSHOT_ZONE_CENTER + perfectshot_zone_length * 0.5f;


        Sprite_NiceShotZone.width = (int)niceshot_zone_length;
        
        // Start of the rounded cap: 251 - 564 + 16 = -297. The bar itself ends 16 further left, at
        // -313.
        float left_edge = GAUGE_RIGHT - GAUGE_LENGTH + GAUGE_ROUND;
        // Only SHOT gauges whose good zone runs past the cap start need clipping. Each branch
        // shortens the straight zone sprite through its slider and shows a cap sprite filled to
        // the overhang.
        if (gauge_type == ShotGauge_Type.SHOT && TIMING_ZONE_LEFT < left_edge) {

            if (NICESHOT_ZONE_LEFT > left_edge) {
                Sprite_GoodZone_Round.gameObject.SetActive(true);
                Sprite_NiceZone_Round.gameObject.SetActive(false);

                // The good zone runs past the bar end at -313, so its cap is drawn full and the
                // straight part is cut by the whole overhang.
                if (TIMING_ZONE_LEFT < left_edge - GAUGE_ROUND) {
                    Sprite_GoodZone_Round.fillAmount = 1.0f;
                    
                    float fixPos = (left_edge - TIMING_ZONE_LEFT) / normalshot_zone_length;
                    Sprite_GoodShotZone.GetComponent<UISlider>().value = 1.0f - fixPos;
                }
                else {
                    // Example: TIMING_ZONE_LEFT -305 overhangs -297 by 8, so the cap fills 8/16 =
                    // 0.5 and the good slider becomes 1 - 8/86 ≈ 0.907.
                    float overhead = left_edge - TIMING_ZONE_LEFT;
                    Sprite_GoodZone_Round.invert = true;
                    Sprite_GoodZone_Round.fillAmount = overhead / GAUGE_ROUND;

                    Sprite_GoodShotZone.GetComponent<UISlider>().value = 1.0f - overhead / normalshot_zone_length;
                }

            }
            else if(NICESHOT_ZONE_LEFT < left_edge - GAUGE_ROUND){
                // The nice zone also runs past the bar end, so the nice cap is full and both
                // straight sprites are cut by their overhangs.
                Sprite_GoodZone_Round.gameObject.SetActive(true);
                Sprite_NiceZone_Round.gameObject.SetActive(true);


                Sprite_NiceZone_Round.fillAmount = 1.0f;

                float overhead = left_edge - NICESHOT_ZONE_LEFT;
                Sprite_NiceShotZone.GetComponent<UISlider>().value = 1.0f - overhead / niceshot_zone_length;

                overhead = left_edge - TIMING_ZONE_LEFT;
                Sprite_GoodShotZone.GetComponent<UISlider>().value = 1.0f - overhead / normalshot_zone_length;

            }
            else {
                // The nice zone ends inside the cap, so the nice cap fills to its overhang out of
                // 16.
                Sprite_GoodZone_Round.gameObject.SetActive(true);
                Sprite_NiceZone_Round.gameObject.SetActive(true);

                float overhead = left_edge - NICESHOT_ZONE_LEFT;
                Sprite_NiceZone_Round.fillAmount = overhead / GAUGE_ROUND;
                Sprite_NiceShotZone.GetComponent<UISlider>().value = 1.0f - overhead / niceshot_zone_length;

                
                overhead = left_edge - TIMING_ZONE_LEFT;

                Sprite_GoodShotZone.invert = false;
                Sprite_GoodZone_Round.fillAmount = overhead / GAUGE_ROUND;
                Sprite_GoodShotZone.GetComponent<UISlider>().value = 1.0f - overhead / normalshot_zone_length;
            }

        }
        else {
            // With no overhang, or for putting, the caps are hidden and both zone sprites show at
            // full length.
            Sprite_GoodZone_Round.gameObject.SetActive(false);
            Sprite_NiceZone_Round.gameObject.SetActive(false);

            Sprite_NiceShotZone.GetComponent<UISlider>().value = 1.0f;
            Sprite_GoodShotZone.GetComponent<UISlider>().value = 1.0f;


        }

        // Example: full time 1 and ratio 0.5 give gauge_time 0.5. The pin is at 251 - 282 = -31
        // and the timing left edge at -74, so shot_time = 0.5 * 282/325 ≈ 0.434.
        float gauge_time = GameManager_AI.gauge_full_time * holecup_ratio;
        this.shot_time = gauge_time * (GAUGE_RIGHT-PERFECTSHOT_ZONE_CENTER) / (GAUGE_RIGHT-TIMING_ZONE_LEFT);
    }

	// 갱신
	void Update() {

        // Does nothing until Activate. The arrow position comes from total elapsed time, never
        // from per-frame steps.
        if( isActivated == true ) {

            // 일시정지상태
            if( isPaused == true ) {

                // While paused, the looping sounds stop and the method returns before myDeltaTime
                // grows, so the arrow freezes and later resumes from the same spot.
                if( playGaugeSoundState == 2 ) {
                    Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
                }
                else if( playGaugeSoundState == 1 ) {
                    Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
                }
                playGaugeSoundState = 0;

                return;
            }

            myDeltaTime += Time.deltaTime;

		    if( gauge_state == ShotGauge_State.Decide_Power ) {

			    lastState1Time = myDeltaTime;
			
			    // Period = GAUGE_FULL_TIME * limit + MAX_WAITING. Example: 1, 0.8 and 0.05 give
			    // 0.85. At t 0.4 it is phase 0 with power 0.4. At t 1.3 it is phase 1: (0.45 -
			    // 0.05) gives 0.8 - 0.4 = 0.4.
			    int phase = (int)(myDeltaTime / (GAUGE_FULL_TIME * shot_limit_value + MAX_WAITING));
			    float progressTime = myDeltaTime - phase * (GAUGE_FULL_TIME * shot_limit_value + MAX_WAITING);
			
			    if( phase % 2 == 0 ) {//증가구간
				    // The power rises at 1 per GAUGE_FULL_TIME whatever the limit. The limit only
				    // stops it early, and the clamp holds it at the top for the last MAX_WAITING
				    // of the phase.
				    progressTime = Mathf.Clamp(progressTime, 0, GAUGE_FULL_TIME * shot_limit_value);
				    gaugePowerValue = Mathf.Clamp01(progressTime / GAUGE_FULL_TIME);
				    isPowerIncreasing = true;
			    }
			    else {
				    // The falling phase first holds for MAX_WAITING and then descends from the
				    // limit to exactly 0 at the phase end.
				    progressTime = Mathf.Clamp(progressTime-MAX_WAITING, 0, GAUGE_FULL_TIME * shot_limit_value);
				    gaugePowerValue = shot_limit_value - Mathf.Clamp01(progressTime / GAUGE_FULL_TIME);
				    isPowerIncreasing = false;

				    // 처음 샷 버튼 누른 후(재시도 강제 가능성ㅇㅇ)
				    is_init = true;
				}

                // The tutorial may rewrite the power through ref and can pause the gauge through
                // the Stop callback. The cap on the next line still applies afterwards.
                if (Tutorial_Manager.Instance.is_tutorial) {
                    Tutorial_Processor.instance.Process_ShotGauge_Shot(isPowerIncreasing, ref gaugePowerValue, Stop);
                }
				
				// 보간 처리( 0 밑으로 내려가거나 최대치 있다.. )
				gaugePowerValue = Mathf.Min(gaugePowerValue, shot_limit_value);
				// 위치 조정
				float xPos = GAUGE_RIGHT - GAUGE_LENGTH * gaugePowerValue;
				Power_Position.x = xPos;
				// 이펙트 발생축
				Effect_Position.x = xPos;
				
				// 화면 연출 
				Power_Arrow.localPosition = Power_Position;
				Power_Gauge_Effect.localPosition = Effect_Position;
				// The selection effect only follows the arrow at quality levels of 2 or lower,
				// matching where HitPowerPoint shows it.
				if (CommonDataCenter.graphicQualityLevel <= 2) {
					Power_Select_Effect.localPosition = Effect_Position;
				}

				// 위치 조정
				Accuracy_Position.x = xPos;
				Accuracy_Arrow.localPosition = Accuracy_Position;
				Gauge_Bar.fillAmount = gaugePowerValue;

                // is_init is set during any falling phase. If the gauge starts rising again
                // without a power press, Init cancels the whole shot, so the player gets one
                // up-and-down sweep.
                if( isPowerIncreasing == true ) {

                    // 파워 버튼을 누르고 있는 상황에서 샷을 채고 다시 갖는 옵션일 때
                    if( is_init == true ) {

                        Init();
                        
                        if (Tutorial_Manager.Instance.is_tutorial) {
                            Tutorial_Processor.instance.Process_ShotCancle();
                        }
                    }
				    else if( playGaugeSoundState == 0 ) {

                        // The first rising frame plays the start click and the up sound, and state
                        // 1 stops it being restarted every frame.
                        playGaugeSoundState = 1;

                        SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_START, 0);
                        // The delay is cast to ulong for AudioSource.Play, so fractions such as
                        // 0.01 become 0.
                        Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0.01f, false);

                    }else if( playGaugeSoundState == 2 ) {

                        playGaugeSoundState = 1;
                        SoundManager.PauseEffectSoundLoop(eEffectSound.POWER_GAUGE_DOWN);
                        Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0.0f, false);
                    }
                }
                else {


                    // On the first falling frame the up sound is swapped for the down sound, and
                    // state 2 then blocks repeats.
                    if( playGaugeSoundState == 1 || playGaugeSoundState == 0 ) {

                        Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
                        Play_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN, 0.0f, false);
                        playGaugeSoundState = 2;
                    }
                }


                
            }
		    else if( gauge_state == ShotGauge_State.Decide_Accuracy ) {
				
			    // Takes the phase in which power was fixed and moves an even (rising) phase on to
			    // the following falling one. The accuracy arrow can finish at most that rise and
			    // then one descent.
			    int MaxPhase = (int)(lastState1Time / (GAUGE_FULL_TIME * shot_limit_value + MAX_WAITING));
                if( MaxPhase % 2 == 0 ) {//증가구간
				    MaxPhase++;
			    }
			
			    int phase = (int)(myDeltaTime / (GAUGE_FULL_TIME * shot_limit_value + MAX_WAITING));
			    // Once the cap is reached the phase stops advancing, so progressTime keeps growing
			    // inside the last falling phase.
			    if( phase > MaxPhase ) {
				    phase = MaxPhase;
			    }

			    float progressTime = myDeltaTime - phase * (GAUGE_FULL_TIME * shot_limit_value + MAX_WAITING);
			
			    if( phase % 2 == 0) {//증가구간
				    progressTime = Mathf.Clamp(progressTime, 0, GAUGE_FULL_TIME * shot_limit_value);
				    gaugeTimingValue = Mathf.Clamp01(progressTime / GAUGE_FULL_TIME);


                    if( playGaugeSoundState == 0 ) {
                        Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0, false);
                        playGaugeSoundState = 1;
                    }else if( playGaugeSoundState == 2 ) {
                        Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
                        Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0, false);
                        playGaugeSoundState = 1;
                    }
				    
			    }
			    else {
				    // The high clamp lets the timing value go below 0, moving the arrow past
				    // GAUGE_RIGHT toward the right.
				    progressTime = Mathf.Clamp(progressTime-MAX_WAITING, 0, 999999.0f);
				    gaugeTimingValue = shot_limit_value - progressTime / GAUGE_FULL_TIME;


                    if( playGaugeSoundState == 1 || playGaugeSoundState == 0 ) {
                        Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
                        Play_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN, 0, false);
                        playGaugeSoundState = 2;
                    }
			    }
				
			    // 보간 처리( 0 밑으로 내려가거나 최대치 있다.. )
			    gaugeTimingValue = Mathf.Min(gaugeTimingValue, shot_limit_value);
			
			    // 위치 조정
			    float xPos = GAUGE_RIGHT - GAUGE_LENGTH * gaugeTimingValue;

                // The tutorial can move the arrow x directly, using the zone centre as its
                // reference.
                if( Tutorial_Manager.Instance.is_tutorial ) {
                    Tutorial_Processor.instance.Process_ShotGauge_Accuracy(TIMING_ZONE_CENTER, ref xPos, Stop);
                }

			    Accuracy_Position.x = xPos;
			
                Accuracy_Arrow.localPosition = Accuracy_Position;

			    Effect_Position.x = xPos;
			    Power_Gauge_Effect.localPosition 	= Effect_Position;
			    Accuracy_Select_Effect.localPosition 	= Effect_Position;

			    // Passing the right edge of the good zone without a press cancels the shot through
			    // Init.
			    if( xPos > TIMING_ZONE_RIGHT ) {
				    Init();
			    }
		    }
        }
	}
	
	
	/// <summary>
	/// Init
	/// </summary>
	public void Init(ShotGauge_Type type = ShotGauge_Type.NONE) {

		// Resets to an inactive, zero-power gauge. With the default NONE the current type and its
		// sprites stay unchanged, which is how Activate and the cancels call it.
		isActivated = isPaused = false;
		gauge_state = ShotGauge_State.Stop;

		if( type != ShotGauge_Type.NONE ) {
			gauge_type = type;

            Gauge_Bar.spriteName = gauge_sprite_name[(int)gauge_type];
			Gauge_Bg.spriteName = gauge_bg_name[(int)gauge_type];
		}

        gaugePowerValue = gaugeTimingValue = 0.0f;
		
		// The arrows return to GAUGE_RIGHT (value 0) but keep their own y. The effect keeps its
		// whole current position until Update changes x.
		Accuracy_Position = new Vector3(GAUGE_RIGHT, Accuracy_Arrow.localPosition.y, 0.0f);
		Accuracy_Arrow.localPosition = Accuracy_Position;

		Power_Position = new Vector3(GAUGE_RIGHT, Power_Arrow.localPosition.y, 0.0f);
		Power_Arrow.localPosition = Power_Position;

		Effect_Position = Power_Gauge_Effect.localPosition;

        Gauge_Bar.fillAmount = 0.0f;

        Power_Percent.text = "0%";

        Power_Gauge_Effect.gameObject.SetActive(false);
		Power_Select_Effect.gameObject.SetActive(false);
		Accuracy_Select_Effect.gameObject.SetActive(false);
		Perfect_Shot_Effect.gameObject.SetActive(false);

        Lotate_Btn.SetActive(gauge_type == ShotGauge_Type.PUTT);

        Sprite_PerfectShotZone.SetActive(gauge_type == ShotGauge_Type.SHOT);

        Shot_Recommend_Pin.gameObject.SetActive(gauge_type == ShotGauge_Type.SHOT);
        Putting_Recommend_Pin.gameObject.SetActive(gauge_type == ShotGauge_Type.PUTT);


        // Any looping gauge sound is stopped, so a cancel mid-sweep leaves no sound running.
        if (playGaugeSoundState == 1 || playGaugeSoundState == 0) {
            Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
        }

        if (playGaugeSoundState == 2) {
            Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
        }

        playGaugeSoundState = 0;
		is_init = false;
	}
	
	/// <summary>
	/// Gets the state of the active.
	/// </summary>
	public ShotGauge_State GetActiveState() { 
		return gauge_state; 
	}
	
	/// <summary>
	/// Gets the type of the gauge.
	/// </summary>
	public ShotGauge_Type GetGaugeType() { 
		return gauge_type; 
	}
	
	/// <summary>
	/// Activates this instance.
	/// </summary>
	public void Activate() {
		// Init() keeps the type from the last Init(type), then starts the power sweep from time 0.
		// The rotate button, just shown by Init for putting, is hidden while the gauge runs.
		Init();
		
		// 활성화, 변경된 상태로 초기화 진행
		isActivated = true;
		gauge_state = ShotGauge_State.Decide_Power;

		playGaugeSoundState = 0;
		
		myDeltaTime = 0.0f;
        
        Lotate_Btn.gameObject.SetActive(false);
	}
	
	public void Cheat_PowerandTimingPoint() {
		// Sets End with full power and zero timing, skipping both presses.
		gauge_state = ShotGauge_State.End;
		
		gaugePowerValue = 1.0f;
		gaugeTimingValue = 0.0f;
		Power_Arrow.TransformPoint(NICESHOT_ZONE_LEFT, 0, 0);
	}
	
	/// <summary>
	/// Hits the power point.
	/// </summary>
	public void HitPowerPoint() {
		
		// Only acts during an active power step, so repeated or late presses are ignored.
		if(isActivated == false || gauge_state != ShotGauge_State.Decide_Power) {
			return;
		}
		
		Power_Gauge_Effect.gameObject.SetActive(false);
		
		Power_Percent.text = Mathf.RoundToInt(gaugePowerValue * 100f) + "%";
		
		if (CommonDataCenter.graphicQualityLevel <= 2) {
			Power_Select_Effect.gameObject.SetActive(true);
		}

		
		gauge_state = ShotGauge_State.Decide_Accuracy;
		
		// Clears any pause (for example one from a tutorial Stop) so Update goes on into the
		// accuracy sweep.
		Restart();
		
        // Values of 0.99 or above count as full power for the feedback sound.
        if (gaugePowerValue >= 0.99f)
        {
			SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_POWER_MAX, 0);
		}
		else {
			SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_POWER_NORMAL, 0);
		}
	}
	
	/// <summary>
	/// Hits the timing point.
	/// </summary>
	public void HitTimingPoint() {
		
		// Accepts the press only during an active accuracy step.
		if(isActivated == false || gauge_state != ShotGauge_State.Decide_Accuracy) {
			return;
		}
		
		float xPos = Accuracy_Position.x;
		
		// Presses while the arrow is still left of the good zone are ignored, and the state stays
		// Decide_Accuracy so the player can press again.
		if( xPos < TIMING_ZONE_LEFT ) {
            return;
		}
				
		gauge_state = ShotGauge_State.End;
		Restart();	// Decide_Accuracy 의 상태에서 계속 채고 있었으므로 Restart해줌
		
		// NSUtils.IsNiceShotTiming decides from timingValue whether the zone feedback below runs.
		// Otherwise only the good sound plays.
		if( NSUtils.IsNiceShotTiming(timingValue) == true ){
			
			// The perfect and nice checks are separate ifs here, so a perfect hit inside the nice
			// zone also shows the nice effect and plays the nice sound.
			if (isPerfectShot) {
				Perfect_Shot_Effect.gameObject.SetActive(true);
                SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_PERFECT, 0);   
            }
			
			if (isNiceShot) {

				if (CommonDataCenter.graphicQualityLevel <= 2) {
					Accuracy_Select_Effect.gameObject.SetActive(true);
				}

                SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_NICE, 0);   
            }else{

                SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_GOOD, 0);  
            }
			
		}else{

            SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_GOOD, 0);
        }

		if(playGaugeSoundState == 2) {
			Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
		}
		playGaugeSoundState = 0;
	}

    public void HitTimingPoint_Press() {

        // Unlike HitTimingPoint it needs no particular gauge state, only an active gauge. Its
        // tutorial region decides whether the press ends the shot or cancels it.
        if( isActivated == false ) {
            return;
        }

        float xPos = Accuracy_Position.x;

        #region 튜토리얼 타격 타이밍 판정
        if( gauge_type == ShotGauge_Type.SHOT ) {

            eTutorialState_Global CurrentState = eTutorialState_Global.NONE;
            if( Tutorial_Manager.Instance.is_tutorial ) {
                CurrentState = Tutorial_Processor.instance.GetState();
            }

            // 타격 가능 범위를 벗어나면 아웃
            if( xPos < TIMING_ZONE_LEFT || xPos > TIMING_ZONE_RIGHT ) {

                // For a shot, a press outside the good zone cancels through Init, and the tutorial
                // step 1 gauge-up state is sent back to its press step.
                Init();

                switch( CurrentState ) {

                    case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:
                        Tutorial_Processor.instance.Activate(eTutorialState_Global.INGAME_STEP1_SHOT_BTN_PRESS);
                        break;
                }
                return;
            }
            else {

                switch( CurrentState ) {

                    case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:
                    case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:

                        // In tutorial step 1, only a press strictly inside the perfect zone lets
                        // the shot fly. Any other press inside the zone cancels it.
                        if( xPos > PERFECTSHOT_ZONE_LEFT && xPos < PERFECTSHOT_ZONE_RIGHT ) {
                            Tutorial_Processor.instance.Activate(eTutorialState_Global.INGAME_STEP1_SHOT_FLY);
                        }
                        else {
                            Init();
                            return;
                        }

                        break;
                }
            }
        }
        else if( gauge_type == ShotGauge_Type.PUTT ) {

            eTutorialState_Global CurrentState = eTutorialState_Global.NONE;
            if( Tutorial_Manager.Instance.is_tutorial ) {
                CurrentState = Tutorial_Processor.instance.GetState();
            }

            // Outside the tutorial CurrentState is NONE and nothing here applies. In the
            // tutorial's press or gauge-up states for putting, the press cancels and the step
            // restarts. In its stop states the tutorial advances and the shot goes on.
            switch( CurrentState ) {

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
        #endregion

        // The shot ends here whatever the arrow position, for putting too, because putting skips
        // the zone check above.
        gauge_state = ShotGauge_State.End;
        Restart();	// Decide_Accuracy 의 상태에서 계속 채고 있었으므로 Restart해줌


        Power_Percent.text = Mathf.RoundToInt(gaugePowerValue * 100f) + "%";

        if( NSUtils.IsNiceShotTiming(timingValue) == true ) {
            
            // Here perfect, nice and good are exclusive through else-if. A nice hit shows
            // Power_Select_Effect, not the Accuracy_Select_Effect used by HitTimingPoint.
            if( isPerfectShot ) {
                Perfect_Shot_Effect.gameObject.SetActive(true);
                SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_PERFECT, 0);
            }
            else if( isNiceShot ) {

                if( CommonDataCenter.graphicQualityLevel <= 2 ) {
                    Power_Select_Effect.gameObject.SetActive(true);
                }

                SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_NICE, 0);
            }
            else {
                SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_GOOD, 0);
            }

        }
        else {
            SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_SENSE_GOOD, 0);
        }

        if( playGaugeSoundState == 1 || playGaugeSoundState == 0 ) {
            Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
        }else if(playGaugeSoundState == 2) {
            Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
        }

        playGaugeSoundState = 0;
    }
	
	/// <summary>
	/// The rotate buttons only play a sound and forward press and release messages. The rotation
	/// itself happens in GameManager_AI.
	/// </summary>
	public void OnPress_Btn_RotateLeft() {
		SoundManager.PlayEffectSound(eEffectSound.SPIN_PUTTING);
		GameManager_AI.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_LEFT);
	}
	public void OnRelease_Btn_RotateLeft() {
		GameManager_AI.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_LEFT);
	}
	public void OnPress_Btn_RotateRight() {
		SoundManager.PlayEffectSound(eEffectSound.SPIN_PUTTING);
		GameManager_AI.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_RIGHT);
	}		
	public void OnRelease_Btn_RotateRight() {
		GameManager_AI.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_RIGHT);
	}	
	
	/// <summary>
	/// Deactivates this instance.
	/// </summary>
	public void Deactivate() {
		// Stops the gauge and its sounds, but unlike Init leaves the arrows, values and sprites
		// where they are.
		isActivated = false;
		gauge_state = ShotGauge_State.Stop;

		if(playGaugeSoundState == 2) {
			Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
		}else if(playGaugeSoundState == 1) {
			Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
		}
		playGaugeSoundState = 0;
	}
	
	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop() {
		// Only sets the flag that Update checks each frame, so the gauge freezes from the next
		// frame on.
		isPaused = true;
	}
	
	/// <summary>
	/// Restart this instance.
	/// </summary>
	public void Restart() {
		isPaused = false;
	}
	
	/// <summary>
	/// Determines whether this instance is in decreasing.
	/// </summary>
	public bool IsInDecreasing() {
		// Returns isPowerIncreasing, true while the last power-step frame was rising, and false
		// whenever the gauge is inactive.
		if (isActivated) {
			return isPowerIncreasing;
		}
		else {
			return false;
		}
	}
	
	public void ToggleDoCheat() {
	}

    /// <summary>
    /// Static, so every gauge instance shares one up source and one down source. Each is created on
    /// first use and kept, so isLoop and volume apply only on that first creation.
    /// </summary>
    public static void Play_Gauge_Sound(eEffectSound effect, float delay = 0, bool isLoop = true) {

        // Nothing plays when the stored Setting_Effect byte is 1.
        if( DataManager.GetData_Byte("Setting_Effect", 0) == 1 ) {
            return;
        }

        if( effect == eEffectSound.POWER_GAUGE_UP ) {

            if( gauge_up_sound == null ) {

                // If the clip is missing, no source is created and the next call tries again.
                AudioClip ac = SoundBundle.GetAudioClip(effect);
                if( ac == null )
                    return;

                GameObject sound_obj = new GameObject("GaugeUpSound");
                AudioSource as_s = sound_obj.AddComponent<AudioSource>();
                as_s.volume = SoundManager.GetEffectVolumn();
                as_s.clip = ac;
                as_s.loop = isLoop;
                // This second volume assignment replaces the value from
                // SoundManager.GetEffectVolumn just above.
                as_s.volume = DataManager.GetData_Float("Volume_Effect", 1.0f);
                gauge_up_sound = as_s;
            }

            gauge_up_sound.Play( (ulong)delay );
        }
        else if( effect == eEffectSound.POWER_GAUGE_DOWN ) {

            if( gauge_down_sound == null ) {

                AudioClip ac = SoundBundle.GetAudioClip(effect);
                if( ac == null )
                    return;

                GameObject sound_obj = new GameObject("GaugeDownSound");
                AudioSource as_s = sound_obj.AddComponent<AudioSource>();
                as_s.volume = SoundManager.GetEffectVolumn();
                as_s.clip = ac;
                as_s.loop = isLoop;
                as_s.volume = DataManager.GetData_Float("Volume_Effect", 1.0f);
                gauge_down_sound = as_s;
            }

            gauge_down_sound.Play( (ulong)delay );
        }
    }

    /// <summary>
    /// Stops only a source that already exists. A call before any Play does nothing.
    /// </summary>
    public static void Pause_Gauge_Sound(eEffectSound effect) {

        if( effect == eEffectSound.POWER_GAUGE_UP ) {

            if( gauge_up_sound == null )
                return;

            gauge_up_sound.Stop();

        }else if( effect == eEffectSound.POWER_GAUGE_DOWN ) {

            if( gauge_down_sound == null )
                return;

            gauge_down_sound.Stop();
        }
    }

    public void OnBtn_BtnType() {
        // Switching the press mode is allowed only in the first step of a shot or a putt.
        if( GameManager_AI.GetCurrentState() == InGameState.PUTT_STEP_1
            || GameManager_AI.GetCurrentState() == InGameState.SHOT_STEP_1 ) {
        } else {
            return;
        }

        // Flips between PRESS and DOUBLE_CLICK. Any other value is left as it is, but the label is
        // still refreshed.
        if( btn_type == ShotBtn_Type.DOUBLE_CLICK ) {
            btn_type = ShotBtn_Type.PRESS;
        } else if( btn_type == ShotBtn_Type.PRESS ) {
            btn_type = ShotBtn_Type.DOUBLE_CLICK;
        }

        label_btntype.text = btn_type.ToString();
    }

    public float Get_RecommandPos(float val) {
        // Same value-to-x mapping as the arrows. Example: 0.5 gives 251 - 282 = -31.
        return GAUGE_RIGHT - GAUGE_LENGTH * val;
    }

    #region 게이지 파라미터
    /// <summary>
    /// Shared across instances and never destroyed here, so the created sound objects outlive the
    /// gauge.
    /// </summary>
    public static AudioSource gauge_up_sound;
    public static AudioSource gauge_down_sound;
    /// <summary>
    /// Set during a falling power phase and cleared by Init. Update uses it to cancel a sweep that
    /// starts rising again.
    /// </summary>
    public bool is_init = false;

    #region 게이지 게임 파라미터
    //샷 밀림 거리 연산
    float shot_max_distance_gauge_base = 0;
    /// <summary>
    /// Copied from GameManager_AI in UpdateShotGaugeValue: the reachable and full-scale maximum
    /// distances that set shot_limit_value and the pin ratios.
    /// </summary>
    float shot_max_distance_gauge = 0;

    public static bool bCheatforDev = false;
    #endregion
    #endregion
}
