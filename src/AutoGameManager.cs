/*
 * Chooses how shots are taken (by hand, semi-automatically or fully automatically) and, when not
 * manual, computes a shot toward the hole cup, sends it through the active game manager, then
 * starts that manager's auto putt or auto shot. It serves both the stage game (GameManager) and
 * the AI round (GameManager_AI), picking one by whether GameManager.instance exists. In full-auto
 * mode Update polls every frame and fires while the stage game waits at PUTT_STEP_1 or
 * SHOT_STEP_1; in semi-auto mode Update never calls AutoShot. One instance survives scene loads
 * and is reached through Instance.
 */
using UnityEngine;

public class AutoGameManager : MonoBehaviour {

    private static AutoGameManager _instance;
    public eAutoGameType _autoGameType;

    void Start()
    {
    }

    void Update()
    {
        // This check needs GameManager.instance, so during the AI round full auto does not fire
        // from Update.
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

    public static AutoGameManager Instance
    {
        get
        {
            if(_instance == null) 
            {
                // Lazy lookup: it reuses a component already in the scene, and otherwise creates a
                // new GameObject carrying one, so callers get a component either way.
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
        // Keeps this component's GameObject alive across scene loads, so the chosen mode carries
        // from one scene to the next.
        DontDestroyOnLoad(this);
    }

    public void SwitchAutoGameMode()
    {
        int typeValue = (int)_autoGameType;
        // Cycles by integer value and wraps after 2: 0 becomes 1, 1 becomes 2, and 2 becomes
        // (2+1)%3 = 0.
        typeValue = (typeValue + 1) % 3;
        _autoGameType = (eAutoGameType)typeValue;

        // The AI round has its own UI and GameManager_AI; the stage ones are not there.
        UILabel label = InGameUIGlobal.instance != null ? InGameUIGlobal.instance.AutoTypeLabel : InGameUIGlobal_AI.instance.AutoTypeLabel;
        label.text = _autoGameType.ToString();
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
        // The AI round runs GameManager_AI in place of the stage GameManager.
        bool ai = GameManager.instance == null;
        // Returns early while an auto putt is already running, so the per-frame full-auto calls do
        // not send another shot in the meantime.
        if (ai ? GameManager_AI.instance.isRunAutoPutting : GameManager.instance.isRunAutoPutting) {
            return;
        }

        float shotMaxDistance = ai ? GameManager_AI.shot_max_distance : GameManager.shot_max_distance;
        float startToHoleDistance = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, ai ? GameManager_AI.shot_start_pos : GameManager.shot_start_pos);
        // The power ratio is the start-to-hole distance as a share of the max shot distance,
        // capped at 1. With a max of 200, a distance of 120 gives 0.6 and a distance of 250 gives
        // 1.
        float clampedDistance = Mathf.Clamp01(startToHoleDistance / shotMaxDistance);

        float shotAngle = ai ? GameManager_AI.current_angle : GameManager.current_angle;
        float powerRatio = clampedDistance;
        float sideProgress = 0f;

        if (sideProgress < -1f || sideProgress > 1f) {
            if (sideProgress < 0) sideProgress += 1f;
            else if (sideProgress > 0) sideProgress -= 1f;
        }

        bool isStraightShot = false;
        if (sideProgress > -0.1f && sideProgress < 0.1f) isStraightShot = true;

        byte shotClubType = (byte)(ai ? GameManager_AI.selected_club_kind_detail : GameManager.selected_club_kind_detail);

        float landingAreaValue = ai ? GameManager_AI.instance.ShotPredictor.landingAreaValue : GameManager.instance.ShotPredictor.landingAreaValue;

        // The carry distance scales the max by that ratio, so it matches the hole distance up to
        // the max: 0.6 × 200 = 120.
        float landingDist = shotMaxDistance * powerRatio;

        float shotDirection;
        if (sideProgress > 0)
        {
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
        if (ai)
            GameManager_AI.instance.SendPK_CS_DO_SHOT(
                (byte)Ball_AI.RayCastGroundTagEnum_Static(), shotAngle, powerRatio, sideProgress, shotDirection,
                landingDist, isStraightShot, shotClubType, landingAreaValue);
        else
            GameManager.instance.SendPK_CS_DO_SHOT(
                (byte)Ball.RayCastGroundTagEnum_Static(), shotAngle, powerRatio, sideProgress, shotDirection,
                landingDist, isStraightShot, shotClubType, landingAreaValue);

        // The state is read after the packet is sent. PUTT_STEP_1 starts the auto putt,
        // SHOT_STEP_1 starts the auto shot, and any other state gets only the packet.
        InGameState state = ai ? GameManager_AI.GetCurrentState() : GameManager.instance.GetState();
        if (state == InGameState.PUTT_STEP_1)
        {
            if (ai) GameManager_AI.instance.AutoPutt(); else GameManager.instance.AutoPutt();
        }
        else if (state == InGameState.SHOT_STEP_1)
        {
            if (ai) GameManager_AI.instance.AutoShot(); else GameManager.instance.AutoShot();
        }
    }

    private void FullAutoShot()
    {
        // Full auto sends exactly the semi-auto shot; the two modes differ only in that Update
        // triggers this one.
        SemiAutoShot();
    }
}
