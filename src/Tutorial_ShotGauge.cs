/*
 * Runs the power gauge for the tutorial shot. Play_ShotGauge reads the selected club, the player's
 * abilities and the reachable shot distance, then sizes the penalty bar, places the recommend and
 * hole-cup pins and enters Decide_Power. While active, Update sweeps the power value up to
 * shot_limit_value and back down, moving both arrows and the fill bar together, and notifies the
 * in-game UI when the value falls back near zero. In the End state it waits one second of
 * accumulated time, then advances the tutorial processor and stops.
 */
using UnityEngine;

public class Tutorial_ShotGauge : MonoBehaviour
{
	public UISprite Gauge_Bar;	
    public UISlider Penalty_Bar;
	
    public Transform Power_Arrow;
	public Transform Accuracy_Arrow;
	public Transform HoleCup_Pin;
	public Transform Shot_Recommend_Pin;

    private Vector3 RecommendPin_Position = new Vector3();
    private Vector3 HoleCupPin_Position = new Vector3();
    private Vector3 Accuracy_Position = new Vector3();
    private Vector3 Power_Position = new Vector3();

    #region Static Members

    static readonly int NORMALSHOT_ZONE_SPRITE_LENGTH = 86;
    static readonly float NICESHOT_ZONE_DEFAULT_LENGTH = 25;
    static readonly int PERFECTSHOT_ZONE_LENGTH = 4;
    /// <summary>
    /// Gauge x-coordinates put power 0 at GAUGE_RIGHT and power 1 at GAUGE_RIGHT - GAUGE_LENGTH, so
    /// 0.5 maps to 251 - 282 = -31; the arrows and both pins use this same mapping.
    /// </summary>
    static readonly int GAUGE_RIGHT = 251;
    static readonly int GAUGE_LENGTH = 564;
    static readonly int GAUGE_ROUND = 16;

    #endregion


    #region Members
    bool                 isActivated = false;
    bool                 isPaused = false;
    ShotGauge_State      gauge_state = ShotGauge_State.Stop;
    ShotGauge_Type       gauge_type = ShotGauge_Type.NONE;
    float                myDeltaTime = 0;
    float                lastState1Time = 0;

    private float GAUGE_FULL_TIME = 1.0f;
    public float MAX_WAITING      = 0.05f;

    private bool isPowerIncreasing;
    private float gaugePowerValue;
    private float gaugeTimingValue;

    private float TIMING_ZONE_CENTER;
    private float TIMING_ZONE_LEFT;
    private float TIMING_ZONE_RIGHT;

    private float NICESHOT_ZONE_LEFT;
    private float NICESHOT_ZONE_RIGHT;

    private float PERFECTSHOT_ZONE_CENTER;
    private float PERFECTSHOT_ZONE_LEFT;
    private float PERFECTSHOT_ZONE_RIGHT;

    private float shot_max_distance_gauge_base = 0f;
    private float shot_max_distance_gauge = 0f;
    private float shot_limit_value = 1f;

    #endregion


    #region Initialize

    public void OnEnable()
    {
        isActivated               = false;
        gauge_state               = ShotGauge_State.Stop;
        gauge_type                = ShotGauge_Type.NONE;
        gaugePowerValue           = gaugeTimingValue = 0;
    }


    void OnDisable()
    {
        isActivated               = false;
        myDeltaTime               = 0;
        gauge_state               = ShotGauge_State.Stop;
        gauge_type                = ShotGauge_Type.NONE;
        Gauge_Bar.fillAmount      = 0f;
        gaugePowerValue           = gaugeTimingValue = 0;
    }

    #endregion


    #region Update

    void Update()
    {
        if (isActivated == true)
        {
            myDeltaTime += Time.deltaTime;

            if (gauge_state == ShotGauge_State.Decide_Power)
            {
                lastState1Time = myDeltaTime;

                // One sweep lasts GAUGE_FULL_TIME * shot_limit_value plus a MAX_WAITING hold; even
                // sweeps rise and odd ones fall. With full time 1, limit 1 and wait 0.05, at 1.3 s
                // timeLoop is 1 and tempDeltaTime is 0.25, which becomes 0.2 after the hold,
                // giving 1 - 0.2 = 0.8.
                int timeLoop = (int)(myDeltaTime / (GAUGE_FULL_TIME * shot_limit_value + MAX_WAITING));
                float tempDeltaTime = myDeltaTime - (timeLoop * (GAUGE_FULL_TIME * shot_limit_value + MAX_WAITING));

                if (timeLoop % 2 == 0)
                {
                    // Clamping to the rise duration holds the value at the limit for the trailing
                    // MAX_WAITING of a rising sweep.
                    tempDeltaTime = Mathf.Clamp(tempDeltaTime, 0f, GAUGE_FULL_TIME * shot_limit_value);
                    gaugePowerValue = Mathf.Clamp01(tempDeltaTime / GAUGE_FULL_TIME);
                    isPowerIncreasing = true;
                }
                else
                {
                    // Subtracting MAX_WAITING first keeps the value at the limit during the
                    // opening hold of a falling sweep.
                    tempDeltaTime = Mathf.Clamp(tempDeltaTime - MAX_WAITING, 0f, GAUGE_FULL_TIME * shot_limit_value);
                    gaugePowerValue = shot_limit_value - Mathf.Clamp01(tempDeltaTime / GAUGE_FULL_TIME);
                    isPowerIncreasing = false;
                }

                gaugePowerValue = Mathf.Min(gaugePowerValue, shot_limit_value);

                float posX = GAUGE_RIGHT - GAUGE_LENGTH * gaugePowerValue;
                Power_Position.x = (int)posX;
                Power_Arrow.localPosition = Power_Position;
                Accuracy_Position.x = (int)posX;
                Accuracy_Arrow.localPosition = Accuracy_Position;

                Gauge_Bar.fillAmount = gaugePowerValue;

                // Only a falling sweep can end the cycle; resetting myDeltaTime restarts the
                // timing from zero.
                if (isPowerIncreasing == false && gaugePowerValue < 0.02f)
                {
                    Gauge_Bar.fillAmount = 0f;
                    myDeltaTime = 0;

                    GameManager.GetInGameUI().OnMsg_ShotStep2();
                }
            }
            else if (gauge_state == ShotGauge_State.End)
            {
				// Waits until the accumulated myDeltaTime reaches one second, then hands control
				// to the tutorial processor and stops updating.
				if ( myDeltaTime >= 1.0f )
				{
					Tutorial_Processor.instance.Process_Step();
					isActivated = false;
				}
            }
        }
    }
    #endregion

    public void Play_ShotGauge()
    {
        isActivated = true;
        myDeltaTime = 0;

        //Ajusting Start Position
        Power_Position = Power_Arrow.localPosition;
        Accuracy_Position = Accuracy_Arrow.localPosition;

        gauge_state = ShotGauge_State.Decide_Power;
        // Sweep time grows with MENTAL on a flattening curve and shrinks with POWER. Base 1.0,
        // mental 100 and power 50 give 1.0 + 0.4 * 600/700 - 0.05 ≈ 1.293 s, and a larger value
        // makes the gauge slower.
        GAUGE_FULL_TIME = GameManager.selected_club.base_gauge_speed + GameManager.myAbility(Shared.eAbility.MENTAL) * 0.004f * 600f / (600f + GameManager.myAbility(Shared.eAbility.MENTAL)) - GameManager.myAbility(Shared.eAbility.POWER) * 0.001f;

        shot_max_distance_gauge = GameManager.shot_max_distance;
        shot_max_distance_gauge_base = GameManager.shot_max_distance_full;
        // Fraction of the full distance reachable from this lie, kept within 0..1, which caps how
        // far power can climb; for example 180 of 240 gives 0.75.
        shot_limit_value = Mathf.Clamp01(shot_max_distance_gauge / shot_max_distance_gauge_base);

        // 벙커로 인한 패널티 바의 크기 설정 (네모박스 크기에 따라 비율 변경)
        float penaltyBarBorderRate = ( Penalty_Bar.foregroundWidget.border.x + Penalty_Bar.foregroundWidget.border.z ) / Penalty_Bar.foregroundWidget.localSize.x;
        // The bar covers the unreachable part, less the border share. A limit of 0.8 with borders
        // summing to 20 on a 200-wide sprite gives 0.2 - 0.1 * 0.8 = 0.12.
        Penalty_Bar.value = 1f - shot_limit_value;

        // 패널티 이미지 padding의 연산
        Penalty_Bar.value -= penaltyBarBorderRate * shot_limit_value;

        if (GameManager.shot_land_type == Shared.eShotLandType.BUNKER)
        {
            Penalty_Bar.foregroundWidget.GetComponent<UISprite>().spriteName = "penalty01";
            Penalty_Bar.thumb.GetComponent<UISprite>().spriteName = "penalty02";
            Penalty_Bar.thumb.gameObject.SetActive(true);
        }

        // Capping dist at the reachable distance keeps posX at or below shot_limit_value, so the
        // recommend pin stays on the reachable part. The hole-cup pin shows only while the hole is
        // strictly closer than that cap, and it is drawn 6 units right of the recommend pin.
        float dist = Mathf.Min(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos), shot_max_distance_gauge);
        float posX = Mathf.Clamp01(dist / shot_max_distance_gauge_base);
        RecommendPin_Position = Shot_Recommend_Pin.localPosition;
        RecommendPin_Position.x = GAUGE_RIGHT - (GAUGE_LENGTH * posX);

        Shot_Recommend_Pin.localPosition = RecommendPin_Position;
        HoleCup_Pin.gameObject.SetActive(posX < shot_limit_value);

        HoleCupPin_Position = HoleCup_Pin.localPosition;
        HoleCupPin_Position.x = GAUGE_RIGHT - (GAUGE_LENGTH * posX) + 6f;
        HoleCup_Pin.localPosition = HoleCupPin_Position;
    }
}
