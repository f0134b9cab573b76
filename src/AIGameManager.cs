/*
 * Drives a computer-controlled golfer by pressing and releasing the same in-game controls a player
 * would use, through two state machines, one for full shots and one for putts. Shot() or Putt()
 * starts a machine. FixedUpdate then calls the handler for each current state once per physics
 * step, and each handler moves to the next state. A shot first works out a wind-adjusted target
 * spot, nudges the landing marker sideways and then lengthwise toward it, and releases the swing
 * when the gauge meets a randomly chosen timing rule. A putt works out an aim angle and a gauge
 * value from the slope and the AI's stats, turns the putter, then releases at that gauge value.
 * Wind for a hole is rolled from the weighted tables that Awake fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AIGameManager : MonoBehaviour
{
    public enum eEnvironmentLevel
    {
        LOW,
        NORMAL,
        HIGH
    }

	/// <summary>
	/// Selects which wind-speed table SetGameEnvironment rolls from: LOW can only give speeds 0 to
	/// 2, NORMAL and HIGH give 0 to 9.
	/// </summary>
	public eEnvironmentLevel _EnvironmentLevel = eEnvironmentLevel.HIGH;

    private List<float> LOWWINDPROB = new List<float>();
    private List<float> NORMALWINDPROB = new List<float>();
    private List<float> HIGHWINDPROB = new List<float>();
    private List<float> SHOTPROB = new List<float>();

    /// <summary>
    /// Filled in Awake, so SetGameEnvironment must not run before Awake or the dictionary lookup
    /// throws.
    /// </summary>
    private Dictionary<eEnvironmentLevel, List<float>> dicWindProb = new Dictionary<eEnvironmentLevel, List<float>>();

    private static AIGameManager _instance;
	public eAiPuttState _PuttState;
	public eAiShotState _ShotState;

	/// <summary>
	/// Where the landing marker sat before any nudging; each check compares against it to tell
	/// which side of the target the marker started on.
	/// </summary>
	private Vector3 firstLandingPosition;
	/// <summary>
	/// The wind-corrected spot the shot machine steers the landing marker toward, set by CheckShot.
	/// </summary>
	private Vector3 decisionPosition;
    /// <summary>
    /// The marker position from the previous step, used to detect a stalled marker and movement
    /// away from the target.
    /// </summary>
    private Vector3 LastLandingPosition = Vector3.zero;
    private byte firstWindDirection;
    private float addDirValue = 0f;
    private float addPowerValue = 0f;
    /// <summary>
    /// Step multiplier for marker nudges; it doubles when the marker barely moved and flips sign
    /// when the marker drifts away.
    /// </summary>
    private float deltaFact = 1f;

    public int power = 0;
	public int mental = 0;
	public int impact = 0;
	public int control = 0;
	public int shottype;
	public float timingValue;

    private float puttDistanceX = 0f;
    private float puttDistanceY = 0f;
    /// <summary>
    /// Shared by both machines: true once aiming is finished, which makes re-entered check states
    /// skip ahead, and cleared when the button is released.
    /// </summary>
    private bool isProcess = false;

    public float firstCurrentAngle = 0f;
    public float puttGuageValue = 0f;
    bool isPuttRotate = false;
    float checkRadian = 0f;

    public static AIGameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AIGameManager)) as AIGameManager;
                if (_instance == null)
                {
                    _instance = new GameObject("AIGameManager").AddComponent<AIGameManager>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Weighted random pick: returns index i with chance p[i]/sum. For example, with LOW weights
    /// {40,40,20} a roll of 55 passes the running total 40 and stops at 80, giving index 1. An
    /// empty list, or a float roll landing exactly on the total, falls through and returns 0.
    /// </summary>
    int  RandomIndexWithProbability(List<float> p)
    {
        float total = 0f;
        foreach (float d in p)
        {
            total += d;
        }

        float randomPoint = UnityEngine.Random.Range(0f, total);

        float currentPoint = 0f;
        for ( int i = 0; i < p.Count; i++ )
        {
            currentPoint += p[i];
            if (randomPoint < currentPoint)
            {
                return i;
            }
        }

        return 0;
    }
    /// <summary>
    /// Works out decisionPosition from the current landing marker, the wind, and the AI's stats,
    /// and also rolls timingValue, which Shot_SHOT uses when shottype is 0.
    /// </summary>
    public void CheckShot()
    {
        Vector3 v = GameManager_AI.shotPredictor.landingArea.transform.position;
        firstLandingPosition =  new Vector3(v.x, v.y, v.z) ;
        float landingDistance = NSUtils.GetDistance2D(v, Ball_AI.GetBallPos());
        landingDistance =  NSUtils.GetHeight2D(v, Ball_AI.GetBallPos());
        float m_HeightCorrectionMetric = (float)landingDistance * Shared.constants.METER_TO_YARD;

        firstWindDirection = CommonDataCenter.game_environment.wind_dir;
        float max_distance = GameManager_AI.shot_max_distance;                      // 최대거리.
        // The hole distance is clamped to the club's reach, so every distance scale below is
        // capped at max_distance/100.
        float distance = Mathf.Min(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager_AI.shot_start_pos), max_distance); // 홀컵과 샷 시작 위치간 거리. 최대 거리를 넘지 않는다.

        // Shortens the effective distance in proportion to the height difference between the
        // marker and the ball.
        distance -= (m_HeightCorrectionMetric) * (distance / 100.0f);
        // wind_dir is 0 to 7 and each step is 45 degrees, converted to radians. The sine gives the
        // sideways wind part and the cosine the along-shot part.
        float cosData = Mathf.Cos(45 * CommonDataCenter.game_environment.wind_dir * 0.017453292f);
        float sinData = Mathf.Sin(45 * CommonDataCenter.game_environment.wind_dir * 0.017453292f);

        addDirValue = (1.0f * sinData * CommonDataCenter.game_environment.wind_speed);

        int minPower = 85;
        int power = CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].stat[1];
        // Long shots over 100 widen the stat range by lowering the floor from 85 to 20, so stats
        // matter more.
        if (distance > 100.0f)
        {
            minPower = 20;

        }

        if (power < minPower)
        {
            power = minPower;
        }
        else
        {
            // Maps the stat into [minPower,100]. For example, distance 150 with stat 60 gives 20 +
            // 80×0.6 = 68.
            power = (int)(minPower + (100.0f - minPower) * (power / 100.0f));
        }


        float tempmental = CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].stat[3];

        if (tempmental < minPower)
        {
            tempmental = minPower;
        }
        else
        {
            tempmental = minPower + (100.0f - minPower) * (tempmental / 100.0f);
        }

        // Higher mental narrows the timing target around 1. With tempmental 68 the target falls
        // between 0.68 and 1.32.
        timingValue = 1 + (UnityEngine.Random.Range(-100 + tempmental, 100 - tempmental) / 100f);

        // Integer range with an exclusive upper end, so power 68 rolls 0 to 31. This adds up to
        // about 15% extra sideways wind drift.
        int variousNumber = UnityEngine.Random.Range(0, 100 - power);

        addDirValue = addDirValue * (distance / 100.0f) * (1 + ((float)variousNumber / 2 / 100)) ;

        addPowerValue = cosData * CommonDataCenter.game_environment.wind_speed;
        addPowerValue = addPowerValue * (distance / 100.0f); 
        // Sideways wind shifts the target on x and along-shot wind shifts it on y, both growing
        // with distance.
        decisionPosition = new Vector3(v.x + addDirValue, v.y + addPowerValue, v.z);
    }
    public void CheckPutt()
    {
    }

    public void SetGameEnvironment()
    {
        // The rolled table index is used directly as the wind speed.
        CommonDataCenter.game_environment.wind_speed = (byte)RandomIndexWithProbability(dicWindProb[_EnvironmentLevel]);
        // Integer Random.Range excludes the upper bound, so the direction is 0 to 7, matching the
        // 45-degree steps in CheckShot.
        CommonDataCenter.game_environment.wind_dir = (byte)UnityEngine.Random.Range(0, 8);

        GameManager_AI.wind_dir = (Shared.eWindDir)CommonDataCenter.game_environment.wind_dir;
        GameManager_AI.wind_speed = CommonDataCenter.game_environment.wind_speed;
    }

    // 상태 세팅
	void SetAiShotState(eAiShotState shotState)
    {
        _ShotState = shotState;
    }

	void SetAiPuttState(eAiPuttState puttState)
    {
        _PuttState = puttState;
    }

	/// <summary>
	/// Besides the wind tables, binds each state value to its handler. FixedUpdate indexes these
	/// arrays by the current state, so any state stored in _ShotState or _PuttState needs a
	/// delegate here.
	/// </summary>
	public void Awake()
    {

        // Shot timing style weights: 20% gauge timing, 60% nice shot, 20% perfect shot, read by
        // Shot_SHOT.
        SHOTPROB.Add(20);
        SHOTPROB.Add(60);
        SHOTPROB.Add(20);

        LOWWINDPROB.Add(40);
        LOWWINDPROB.Add(40);
        LOWWINDPROB.Add(20);

        NORMALWINDPROB.Add(10);
        NORMALWINDPROB.Add(10);
        NORMALWINDPROB.Add(10);
        NORMALWINDPROB.Add(10);
        NORMALWINDPROB.Add(10);
        NORMALWINDPROB.Add(10);
        NORMALWINDPROB.Add(10);
        NORMALWINDPROB.Add(10);
        NORMALWINDPROB.Add(10);
        NORMALWINDPROB.Add(10);

        HIGHWINDPROB.Add(5);
        HIGHWINDPROB.Add(5);
        HIGHWINDPROB.Add(5);
        HIGHWINDPROB.Add(5);
        HIGHWINDPROB.Add(5);
        HIGHWINDPROB.Add(5);
        HIGHWINDPROB.Add(15);
        HIGHWINDPROB.Add(15);
        HIGHWINDPROB.Add(20);
        HIGHWINDPROB.Add(20);

        dicWindProb[eEnvironmentLevel.LOW] = LOWWINDPROB;
        dicWindProb[eEnvironmentLevel.NORMAL] = NORMALWINDPROB;
        dicWindProb[eEnvironmentLevel.HIGH] = HIGHWINDPROB;

		m_PuttProcessFunc[(int)eAiPuttState.NONE] = Putt_NONE;
		m_PuttProcessFunc[(int)eAiPuttState.ENTER_START] = Putt_ENTER_START;
		m_PuttProcessFunc[(int)eAiPuttState.START] = Putt_START;
		m_PuttProcessFunc[(int)eAiPuttState.ENTER_BALANCE_CHECK] = Putt_ENTER_BALANCE_CHECK;
		m_PuttProcessFunc[(int)eAiPuttState.BALANCE_CHECK] = Putt_BALANCE_CHECK;
		m_PuttProcessFunc[(int)eAiPuttState.ENTER_DISTANCE_CHECK] = Putt_ENTER_DISTANCE_CHECK;
		m_PuttProcessFunc[(int)eAiPuttState.DISTANCE_CHECK] = Putt_DISTANCE_CHECK;
		m_PuttProcessFunc[(int)eAiPuttState.ENTER_PUTT] = Putt_ENTER_PUTT;
		m_PuttProcessFunc[(int)eAiPuttState.PUTT] = Putt_PUTT;

		m_ShotProcessFunc[(int)eAiShotState.NONE] = Shot_NONE;
		m_ShotProcessFunc[(int)eAiShotState.ENTER_START] = Shot_ENTER_START;
		m_ShotProcessFunc[(int)eAiShotState.START] = Shot_START;
		m_ShotProcessFunc[(int)eAiShotState.ENTER_WINDY_CHECK] = Shot_ENTER_WINDY_CHECK;
		m_ShotProcessFunc[(int)eAiShotState.WINDY_CHECK] = Shot_WINDY_CHECK;
		m_ShotProcessFunc[(int)eAiShotState.ENTER_DISTANCE_CHECK] = Shot_ENTER_DISTANCE_CHECK;
		m_ShotProcessFunc[(int)eAiShotState.DISTANCE_CHECK] = Shot_DISTANCE_CHECK;
		m_ShotProcessFunc[(int)eAiShotState.ENTER_SHOT] = Shot_ENTER_SHOT;
		m_ShotProcessFunc[(int)eAiShotState.SHOT] = Shot_SHOT;
	}

	public delegate void AiShotProcessFunc();
	/// <summary>
	/// Static arrays holding delegates bound to the instance whose Awake filled them.
	/// </summary>
	public static AiShotProcessFunc[] m_ShotProcessFunc = new AiShotProcessFunc[(int)eAiShotState.MAX];

	public delegate void AiPuttProcessFunc();
	public static AiPuttProcessFunc[] m_PuttProcessFunc = new AiPuttProcessFunc[(int)eAiPuttState.MAX];

	public void FixedUpdate()
    {
		// Both machines run every physics step; an idle machine sits in NONE, whose handler does
		// nothing.
		m_ShotProcessFunc[(int)_ShotState]();
		m_PuttProcessFunc[(int)_PuttState]();
    }

	public void Shot()
    {
		SetAiShotState (eAiShotState.ENTER_START);

    }
	public void Shot_NONE() 
	{

	}

	public void Shot_ENTER_START()
	{

		// The target is computed once per shot, before any marker nudging, so firstLandingPosition
		// holds the untouched marker spot.
		CheckShot ();
		SetAiShotState (eAiShotState.START);
	}

	public void Shot_START()
	{
		SetAiShotState (eAiShotState.ENTER_WINDY_CHECK);
	}

	public void Shot_ENTER_WINDY_CHECK()
	{
        // Resets the nudge step so the sideways search starts with unit moves.
        deltaFact = 1f;

		// Waits while the wind meter's blur effect is shown; returning without changing state
		// retries on the next step.
		if(GameManager_AI.GetInGameUI().WindMeter.Effect_Blur.activeSelf) 
		{
			return ;
		}

		if (isProcess) 
		{
			SetAiShotState (eAiShotState.ENTER_DISTANCE_CHECK);
		} 
		else
		{

			// With no wind the target equals the marker, so sideways steering is skipped.
			if(CommonDataCenter.game_environment.wind_speed != 0)
			{
				SetAiShotState (eAiShotState.WINDY_CHECK);
			}
			else
			{
				SetAiShotState (eAiShotState.ENTER_DISTANCE_CHECK);
			}

		}
	}

	public void Shot_WINDY_CHECK()
	{
		Vector3 v = GameManager_AI.shotPredictor.landingArea.transform.position;

        // Stops steering once the marker reaches or passes the target on x, judged from the side
        // it started on. Equal x means no sideways correction was needed.
        if (firstLandingPosition.x == decisionPosition.x)
        {
            SetAiShotState(eAiShotState.ENTER_DISTANCE_CHECK);
            return;
        }
        else if (firstLandingPosition.x - decisionPosition.x < 0.0f)
        {
            if (v.x - decisionPosition.x >= 0.0f)
            {
                SetAiShotState(eAiShotState.ENTER_DISTANCE_CHECK);
                return;
            }
        }
        else
        {
            if (v.x - decisionPosition.x <= 0.0f)
            {
                SetAiShotState(eAiShotState.ENTER_DISTANCE_CHECK);
                return;
            }

        }

		Vector2 moveLandingAreaAxisValue = Vector2.zero;

        // A marker that moved less than 0.1 since the last step is treated as stalled, so the step
        // is doubled.
        if (Mathf.Abs(LastLandingPosition.x - v.x) < 0.1f )
        {
            deltaFact *= 2;
        }
        if (firstLandingPosition.x - decisionPosition.x < 0.0f)
        {
            // If the previous position was closer to the target than the current one, the marker
            // moved away, so the step direction is reversed.
            if (Mathf.Abs((LastLandingPosition.x - decisionPosition.x)) < Mathf.Abs((v.x - decisionPosition.x)))
            {
                deltaFact *= -1; 
            }
            moveLandingAreaAxisValue.x = -(1.0f) * deltaFact;
        }
        else
        {
            if (Mathf.Abs((LastLandingPosition.x - decisionPosition.x)) < Mathf.Abs((v.x - decisionPosition.x)))
            {
                deltaFact *= -1;
            }
            moveLandingAreaAxisValue.x = (1.0f) * deltaFact;
        }
        


		// Only x is read back from this on the next sideways step.
		LastLandingPosition = new Vector3( v.x , v.y) ;

        GameManager_AI.shotPredictor.MoveLandingAreaWithJoystick(moveLandingAreaAxisValue);
        // Re-aims the shot after each marker move.
        GameManager_AI.SetReadyToShotAngle();
    
	}

	public void Shot_ENTER_DISTANCE_CHECK()
	{

        deltaFact = 1f;
		SetAiShotState (eAiShotState.DISTANCE_CHECK);

		float max_distance = GameManager_AI.shot_max_distance;      
		// Recomputes the clamped hole distance. If it equals the reach limit, the hole is at or
		// beyond full range and lengthwise steering is skipped.
		float distance = Mathf.Min(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager_AI.shot_start_pos), max_distance); // 홀컵과 샷 시작 위치간 거리. 최대 거리를 넘지 않는다.

		if (max_distance == distance)
		{
			SetAiShotState (eAiShotState.ENTER_SHOT);
			return;
		}
	}

	public void Shot_DISTANCE_CHECK()
	{
		// Steering already finished for this swing, so go straight to the shot.
		if (isProcess) {
			SetAiShotState (eAiShotState.ENTER_SHOT);
			return;
		}
		Vector3 v = GameManager_AI.shotPredictor.landingArea.transform.position;

        // Same crossing test as the sideways check but on y. When the marker crosses, the state is
        // set to ENTER_SHOT but this step still applies one more nudge.
        if (firstLandingPosition.y == decisionPosition.y) {
			SetAiShotState(eAiShotState.ENTER_SHOT);
			return ;
        }
        else if (firstLandingPosition.y - decisionPosition.y < 0.0f)
        {
            if (v.y - decisionPosition.y > 0.0f)
            {
                SetAiShotState(eAiShotState.ENTER_SHOT);

            }
        }
        else
        {
            if (v.y - decisionPosition.y <= 0.0f)
            {
                SetAiShotState(eAiShotState.ENTER_SHOT);
            }
            
        }

		Vector2 moveLandingAreaAxisValue = Vector2.zero;
        if (firstLandingPosition.y - decisionPosition.y < 0.0f)
        {
            moveLandingAreaAxisValue.y = (-1.0f) * deltaFact;
        }
        else
        {
            moveLandingAreaAxisValue.y = (1.0f) * deltaFact;

        }

        // Doubles the step when the marker barely moved since the last lengthwise step.
        if (Mathf.Abs(LastLandingPosition.y - v.y) < 0.1f)
        {
            deltaFact *= 2;
        }
        GameManager_AI.shotPredictor.MoveLandingAreaWithJoystick(moveLandingAreaAxisValue);
		GameManager_AI.SetReadyToShotAngle();

        Vector3 FinalpredictPos = GameManager_AI.shotPredictor.landingArea.transform.position;

        // A marker whose y did not change at all is taken as unable to move further, so the shot
        // begins.
        if (v.y == LastLandingPosition.y)
        {
            SetAiShotState(eAiShotState.ENTER_SHOT);
        }

        LastLandingPosition.y = v.y;
	}

	public void Shot_ENTER_SHOT()
	{
		// Marks aiming as done, so any check state reached again goes straight through.
		isProcess = true;

		// Rolls 0, 1 or 2 with weights 20/60/20 to choose which gauge condition releases the
		// swing.
		shottype = RandomIndexWithProbability (SHOTPROB);

        GameManager_AI.SendMessageStatic (InGameMessage.ON_PRESS_BTN_SHOT);
		SetAiShotState (eAiShotState.SHOT);
	}

	public void Shot_SHOT()
	{
        
		if (shottype == 0) {
						//if baseTiming의 -value + value
					if (Mathf.Abs (GameManager_AI.GetInGameUI ().ShotGauge.timingValue - timingValue) < 0.2f) {
							GameManager_AI.SendMessageStatic (InGameMessage.ON_RELEASE_BTN_SHOT);
							SetAiShotState (eAiShotState.NONE);
							// Clearing the flag lets the next shot or putt aim from scratch.
							isProcess = false;
					}




		}
		else if (shottype == 1) {
						//else if niceTiming
					if (GameManager_AI.GetInGameUI ().ShotGauge.isNiceShot) {
							GameManager_AI.SendMessageStatic (InGameMessage.ON_RELEASE_BTN_SHOT);
							SetAiShotState (eAiShotState.NONE);
							isProcess = false;
					}


		}
		else if (shottype == 2) {

						
					if (GameManager_AI.GetInGameUI ().ShotGauge.isPerfectShot) {
							//else if PerfectTiming
					GameManager_AI.SendMessageStatic (InGameMessage.ON_RELEASE_BTN_SHOT);
							SetAiShotState (eAiShotState.NONE);
							isProcess = false;
					}

	
		}

	}

	//-------------------------------------------------------
	public void Putt()
	{
		SetAiPuttState (eAiPuttState.ENTER_START);


	}


	private void Putt_NONE() 
	{
	}

	private void Putt_ENTER_START()
	{
		SetAiPuttState (eAiPuttState.START);
	}

	private void Putt_START()
	{
		// Allows Putt_BALANCE_CHECK to press a rotate button again for this putt.
		isPuttRotate = false;
		SetAiPuttState (eAiPuttState.ENTER_BALANCE_CHECK);
	}


	private void Putt_ENTER_BALANCE_CHECK()
    {



		if (isProcess) {
			SetAiPuttState (eAiPuttState.BALANCE_CHECK);
			return;
		}
		Vector3 v1 = GameManager_AI.shot_start_pos;
		Vector3 v2 = Ground.HOLECUP_POSITION;

		puttDistanceX = 0f;
		puttDistanceY = 0f;
		
		Vector3 beforePos = Vector3.zero;
		// After the loop, puttDistanceX and puttDistanceY hold one hundredth of the start-to-hole
		// offset, because each pass stores the difference from the previous sample.
		for ( int i = 0; i < 100; i++ )
		{
			Vector3 v = v1 + (v2 - v1) * (i / 100f);
			puttDistanceX = v.x- beforePos.x;
			puttDistanceY = v.y- beforePos.y;
			beforePos = v;

		}

	
		float max_distance = GameManager_AI.shot_max_distance;                      // 최대거리.
		float distance = Mathf.Min(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager_AI.shot_start_pos), max_distance); // 홀컵과 샷 시작 위치간 거리. 최대 거리를 넘지 않는다.
		
		firstCurrentAngle = GameManager_AI.current_angle;
		// Scales the sideways offset by distance/20, so longer putts get a larger aim correction.
		puttDistanceX = puttDistanceX * (distance / 20);

		if (distance == max_distance) {
			puttGuageValue = 1; 		
		}
		else
		{
			// Base gauge is the share of full reach. For example, distance 4 of max 20 gives 0.2,
			// then ×0.9 because the putt is under 5, giving 0.18.
			puttGuageValue = (distance / max_distance);
		}

		if (puttGuageValue >= 1.0f)
        {
			puttGuageValue = 1.0f;
		}
		else if(distance <5)
		{
			puttGuageValue = puttGuageValue * 0.9f;
        }
        else
        {
            puttGuageValue = puttGuageValue * 0.95f;

        }

		// Adds a slope term: with a y rise of 0.5 the per-sample step is 0.005, and at distance 4
		// this adds 0.01, making 0.19.
		puttGuageValue = puttGuageValue + (puttDistanceY  * (distance / 2));

		Vector2 v3 = Vector2.zero;
		Vector2 v4 = Vector2.zero;
		v3.x =0f;
		v3.y = distance;

		v4.x = puttDistanceX;
		v4.y = distance;


		// The angle between straight ahead and the offset-adjusted direction, signed opposite to
		// the sideways offset, halved, and converted to radians.
		checkRadian = Vector2.Angle (v3, v4) * Mathf.Sign (-v4.x) * Mathf.Deg2Rad/2;

		float tempCheck = checkRadian * Mathf.Rad2Deg;
		// Adds random error in degrees that depends on stat[3]; the range shrinks as that stat
		// moves toward the middle values.
		float randomValue = UnityEngine.Random.Range((-20 + CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].stat[3])/50f, (50-CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].stat[3])/100f);
		tempCheck = tempCheck + randomValue;
		checkRadian = tempCheck * Mathf.Deg2Rad;

        int minVaule = 80;
        int power = CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].stat[0];
        int mental = CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].stat[1];

        if (distance > 10.0f)
        {
            minVaule = 70;

        }
        // Sets a floor from minVaule: 80 gives 96 and 70 gives 91. The next line maps the stat
        // into [floor,100]; for example, stat 50 with floor 96 gives 98.
        power = (int)(minVaule + (100.0f - minVaule) * (minVaule / 100.0f));
        power = (int)(power + (100.0f - power) * (CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].stat[0] / 100.0f));

        mental = (int)(minVaule + (100.0f - minVaule) * (minVaule / 100.0f));
        mental = (int)(mental + (100.0f - mental) * (CommonDataCenter.m_AIUserInfoList[GameManager_AI.aiUserOrder].stat[1] / 100.0f));

        // A downhill or level-negative y offset can only raise the gauge, while an uphill one can
        // only lower it. The integer random ranges are truncated toward zero.
        if (puttDistanceY < 0.0f)
        {
            puttGuageValue = puttGuageValue + puttGuageValue * UnityEngine.Random.Range(0, (int)(((100 - power) / 40.0f))) / 100;
            puttGuageValue = puttGuageValue + puttGuageValue * UnityEngine.Random.Range(0, (int)(((100f - mental) / 40.0f))) / 100;

        }
        else
        {
            puttGuageValue = puttGuageValue + puttGuageValue * UnityEngine.Random.Range((int)(((power - 100) / 40.0f)), 0) / 100;
            puttGuageValue = puttGuageValue + puttGuageValue * UnityEngine.Random.Range((int)(((mental - 100f) / 40.0f)), 0) / 100;

        }

        if ( puttGuageValue > 1.0f)
        {
            puttGuageValue = 1.0f;
            // Past full power, the gauge is capped at 1 and then shaved by a random percentage.
            // For power 98 the first cut is up to 2.475%.
            puttGuageValue = puttGuageValue + puttGuageValue * UnityEngine.Random.Range( (-100 - power)/ 80f, 0f) / 100;
            puttGuageValue = puttGuageValue + puttGuageValue * UnityEngine.Random.Range((-100f - mental) / 80, 0f) / 100;
        }

		SetAiPuttState (eAiPuttState.BALANCE_CHECK);
    }

	private void Putt_BALANCE_CHECK()
	{
		if (isProcess) {
			SetAiPuttState (eAiPuttState.ENTER_DISTANCE_CHECK);
			return;
		}

		float max_distance = GameManager_AI.shot_max_distance;                      // 최대거리.
		float distance = Mathf.Min(NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager_AI.shot_start_pos), max_distance); // 홀컵과 샷 시작 위치간 거리. 최대 거리를 넘지 않는다.

		// Once the putter has turned further than the target angle, both rotate buttons are
		// released and aiming ends.
		if ((Mathf.Abs (firstCurrentAngle - GameManager_AI.current_angle) > Mathf.Abs (checkRadian))) {

			GameManager_AI.GetInGameUI ().ShotGauge.OnRelease_Btn_RotateRight ();
			GameManager_AI.GetInGameUI ().ShotGauge.OnRelease_Btn_RotateLeft ();
			SetAiPuttState (eAiPuttState.ENTER_DISTANCE_CHECK);
			return;
		} 

		// Holds a rotate button only once per putt; a positive angle turns left and any other
		// value turns right.
		if (checkRadian > 0 && !isPuttRotate) {
			GameManager_AI.GetInGameUI ().ShotGauge.OnPress_Btn_RotateLeft ();
					isPuttRotate = true;
		} else if (!isPuttRotate) {
			isPuttRotate = true;
						GameManager_AI.GetInGameUI ().ShotGauge.OnPress_Btn_RotateRight ();
				}
	}
	
	private void Putt_ENTER_DISTANCE_CHECK()
	{
		isProcess = true;
		SetAiPuttState (eAiPuttState.DISTANCE_CHECK);
	}



	private void Putt_DISTANCE_CHECK()
	{
		SetAiPuttState (eAiPuttState.ENTER_PUTT);
 
	}

	private void Putt_ENTER_PUTT()
	{
		GameManager_AI.SendMessageStatic (InGameMessage.ON_PRESS_BTN_SHOT);


		SetAiPuttState (eAiPuttState.PUTT);
	} 

	private void Putt_PUTT()
	{
		// Releases the putt when the live gauge is within 0.01 of the planned gauge value.
		if (Mathf.Abs( GameManager_AI.GetInGameUI ().ShotGauge.gaugeValue -puttGuageValue ) < 0.01) 
		{
			GameManager_AI.SendMessageStatic (InGameMessage.ON_RELEASE_BTN_SHOT);
			SetAiPuttState (eAiPuttState.NONE);
			isProcess = false;
		

		}

	}
}
