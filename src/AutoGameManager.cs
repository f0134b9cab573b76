using UnityEngine;

/// <summary>
/// Persistent singleton that drives auto play. NONE does nothing, SEMI_AUTO shoots when AutoShot is
/// called, and FULL_AUTO shoots every frame while in a step-1 state.
/// </summary>
public class AutoGameManager : MonoBehaviour {

    private static AutoGameManager _instance;
    public eAutoGameType _autoGameType;

    void Start()
    {
    }

    void Update()
    {
        // Runs every frame while in a step-1 state. For putts, isRunAutoPutting is the only thing
        // that stops repeated shots.
        if(_autoGameType == eAutoGameType.FULL_AUTO && GameManager.instance != null)
        {
            if(GameManager.instance.GetState() == InGameState.PUTT_STEP_1 || GameManager.instance.GetState() == InGameState.SHOT_STEP_1)
            {
                AutoShot();
            }
        }
    }

    public void SetAutoGameType(eAutoGameType autoGameType)
    {
        _autoGameType = autoGameType;
    }

    public eAutoGameType GetAutoGameType()
    {
        return _autoGameType;
    }

    /// <summary>
    /// Lazily finds an existing instance or creates one, so callers never receive null.
    /// </summary>
    public static AutoGameManager Instance
    {
        get
        {
            if(_instance == null) 
            {
                _instance = FindObjectOfType(typeof(AutoGameManager)) as AutoGameManager;
                if(_instance == null)
                {
                    _instance = new GameObject("AutoGameManager").AddComponent<AutoGameManager>();
                }
            }

            return _instance;
        }
    }

    void Awake()
    {
        // Keeps the auto mode across scene loads.
        DontDestroyOnLoad(this);
    }

    public void SwitchAutoGameMode()
    {
        int typeValue = (int)_autoGameType;
        // Cycles NONE, SEMI_AUTO, FULL_AUTO. The modulo 3 assumes the enum has exactly these three
        // values, numbered 0 to 2.
        typeValue = (typeValue + 1) % 3;
        _autoGameType = (eAutoGameType)typeValue;

        InGameUIGlobal.instance.AutoTypeLabel.text = _autoGameType.ToString();
    }

    public void AutoShot()
    {
        if(_autoGameType == eAutoGameType.MANUAL)
        {
            return;
        }

        if(_autoGameType == eAutoGameType.SEMI_AUTO)
        {
            SemiAutoShot();
        }
        else if(_autoGameType == eAutoGameType.FULL_AUTO)
        {
            FullAutoShot();
        }
    }

    private void SemiAutoShot()
    {
        if (GameManager.instance.isRunAutoPutting == true) {
            return;
        }

        float shotMaxDistance = GameManager.shot_max_distance;
        float startToHoleDistance = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos);
        // Power scales with distance to the hole. For example, 150 to the hole with a max distance
        // of 300 gives 0.5, and anything at or beyond the max is capped at 1.
        float clampedDistance = Mathf.Clamp01(startToHoleDistance / shotMaxDistance);

        float shotAngle = GameManager.current_angle;
        float powerRatio = clampedDistance;
        float sideProgress = 0f;

        if (sideProgress < -1f || sideProgress > 1f) {
            if (sideProgress < 0) sideProgress += 1f;
            else if (sideProgress > 0) sideProgress -= 1f;
        }

        bool isStraightShot = false;
        if (sideProgress > -0.1f && sideProgress < 0.1f) isStraightShot = true;

        byte shotClubType = (byte)GameManager.selected_club_kind_detail;

        float landingAreaValue = GameManager.instance.ShotPredictor.landingAreaValue;

        // With the ratio above, 300 × 0.5 = 150, so the landing distance equals the distance to
        // the hole unless it is capped.
        float landingDist = shotMaxDistance * powerRatio;

        float shotDirection;
        if (sideProgress > 0)
        {
            // Angles are converted to radians, and side spin picks a random half-plane. With
            // sideProgress fixed at 0 the shot always goes straight.
            shotDirection = Random.Range(90f, 180f) * (Mathf.PI / 180f);
        }
        else if (sideProgress < 0)
        {
            shotDirection = Random.Range(180f, 270f) * (Mathf.PI / 180f);
        }
        else
        {
            shotDirection = 0;
        }

        // [패킷 전송]
        GameManager.instance.SendPK_CS_DO_SHOT(
            (byte)Ball.RayCastGroundTagEnum_Static(), shotAngle, powerRatio, sideProgress, shotDirection,
            landingDist, isStraightShot, shotClubType, landingAreaValue);

        // The shot packet is sent first, then the local auto action that matches the current step.
        if (GameManager.instance.GetState() == InGameState.PUTT_STEP_1)
        {
            GameManager.instance.AutoPutt();
        }
        else if (GameManager.instance.GetState() == InGameState.SHOT_STEP_1)
        {
            GameManager.instance.AutoShot();
        }
    }

    private void FullAutoShot()
    {
        SemiAutoShot();
    }
}
