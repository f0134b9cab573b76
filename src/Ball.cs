/*
 * Drives the golf ball as a state machine: OnEnter prepares the rigidbody, trail and skill effects
 * for each state, OnUpdate applies per-frame wind, curve, drag and stop rules, and the collision
 * callbacks turn ground contacts into state changes, sounds and drag. A full shot goes from
 * ReadyToShot into Fly, where CalcBallVelocity turns GameManager's club, distance, aim and timing
 * into a launch velocity, then through Bound and Rolling toward Stop; a putt goes from ReadyToPut
 * into Put_Rolling. Activate_PVP_Replay starts a replay of a recorded shot, whose PVP_ states
 * steer the ball toward the stored end point instead of leaving it to physics. OnUpdate and the
 * collision callbacks share lastDetectionTime, m_groundTag and rollingStopFlag, so the contact
 * handlers have to keep writing them for the stop and collision-mode rules to work. The static
 * helpers reach the ball through instance, which must be set before they are used.
 */
using UnityEngine;
using Shared;

/// <summary>
/// The two enums parameterise the base machine; this class supplies OnEnter for per-state setup,
/// OnUpdate for per-frame work, OnExit for teardown and OnMessage, which maps each listed message
/// to exactly one SetState call.
/// </summary>
public class Ball : StateMachine<eBallState, eBallMessage>
{
    /// <summary>
    /// Shared handle read by the static getters, setters and ground-tag helpers. They dereference
    /// it directly, so it must point at a live ball whenever they run. OnDestroy nulls it so a
    /// destroyed ball is not reached through it.
    /// </summary>
    public static Ball instance;
    public GameObject BallTrailObj;
    /// <summary>
    /// While set, the slow-speed stop paths in Bound, Rolling, PVP_BOUND, Put_Rolling and
    /// PVP_ROLLING_PUTT still put the body to sleep but leave it non-kinematic.
    /// </summary>
    public bool isPlayingUSeq = false;
    /// <summary>
    /// Extra wind on top of the course wind. Fly and Fake_Fly add addWindDir × 0.02 × addWindSpeed
    /// (halved for wedges), but only when both are non-zero; both ready-to-shot states reset them.
    /// Example: direction (1,0,0) and speed 4 give 0.08 per 60 Hz frame along +x.
    /// </summary>
    public byte addWindSpeed = 0;
    public Vector3 addWindDir = Vector3.zero;
    /// <summary>
    /// One-shot flag read when Fly or PVP_FLY is entered. The launch velocity is cut to unit length
    /// and the flag is cleared, so it affects only the next launch.
    /// </summary>
    public bool windFly = false;
    int m_bounceCount;

    GameObject effect_normal_air;
    GameObject effect_normal_ground;
    /// <summary>
    /// Closest distance to the cup seen during a roll. It is set to MaxValue on Rolling,
    /// Put_Rolling and PVP_ROLLING_PUTT entry so the first frame records a real value. It is set to
    /// 0 once the gallery sigh plays, which stops the sigh from repeating in that roll.
    /// </summary>
    float distance_hole = float.MaxValue;
    /// <summary>
    /// Tag of the last collider touched, written on every collision enter and stay, or "OB" when
    /// the ball falls below y = 0. GetGroundTag trusts it only for OB and WaterHazard.
    /// </summary>
    string m_groundTag = string.Empty;
    /// <summary>
    /// Ball position when BlackHoleShot is entered; OnUpdate lerps from here to the cup.
    /// </summary>
    Vector3 skill_start_pos;

    /// <summary>
    /// Side velocity added at launch by CalcBallVelocity for a curve skill. Fly, Fake_Fly and
    /// PVP_FLY pull back along its direction every frame, so the ball bows out and comes back.
    /// </summary>
    Vector3 curve_shot_base;

    /// <summary>
    /// Scales both the launch side speed (vy × factor / g) and the per-second pull back along
    /// curve_shot_base. Changing it changes the bow's size and its return rate together.
    /// </summary>
    public float CURVE_SHOT_FACTOR = 15;
    /// <summary>
    /// Height added above the ground hit point when a ready state places the ball at its start.
    /// </summary>
    readonly float BALL_LIFT_VALUE = 0.062f;  // Lift off 

    /// <summary>
    /// Speed below which Fly and PVP_FLY put the body to sleep, and Bound, Rolling and PVP_BOUND
    /// freeze the ball on the spot.
    /// </summary>
    static readonly float BALL_SPEED_LIMIT = 0.1f;
    /// <summary>
    /// Putt stop rules in Put_Rolling: below 0.07 the ball is frozen at once; below 0.2 a timer
    /// runs and freezes it after stop_time.
    /// </summary>
    static readonly float PUTT_ROLLING_SPEED_STOP_LIMIT = 0.07f;
    static readonly float PUTT_ROLLING_SPEED_COUNT_LIMIT = 0.2f;
    /// <summary>
    /// Drag values restored by the ready states and after a normal flight bounce; OnCollisionStay
    /// uses the angular default as the base that rolling drag grows from.
    /// </summary>
    static readonly float DRAG_DEFAULT = 0.2f;
    static readonly float ANGULAR_DRAG_DEFAULT = 2f;
    static readonly float GRAVITY_LOSS_FACTOR_ASCENDING = 7f;

    GameObject ball_following_effect;

    public BallEffect ballEffect;

    /// <summary>
    /// True while a replay runs. CalcBallVelocity then uses the recorded start, end and club
    /// instead of GameManager input, and OnCollisionStay sends bunker stops to PVP_FORCEMOVE.
    /// PVP_STOP entry and Stop_PVP_Replay clear it.
    /// </summary>
    public bool is_PVP_Replay = false;

    /// <summary>
    /// Chooses which GameManager message PVP_STOP sends; it is reset after a skip message goes out.
    /// </summary>
    bool is_skip = false;

    //PVP Replay datas
    SC_UserShotResultNotify replay_data;
    /// <summary>
    /// replay_data is the recorded shot: its skill, ground result and clubIndex choose the effects,
    /// the end conditions and the club, and several PVP paths read it without a null check, so
    /// Activate_PVP_Replay must run first. start_pos and end_pos are copies of its start and end
    /// points, with end_pos raised 0.35 for a hole-in.
    /// </summary>
    Vector3 start_pos;
    Vector3 end_pos;

    /// <summary>
    /// Last position written by the scripted replay moves. Its y is reused to keep the ball level
    /// while a non-hole-in replay passes over the cup.
    /// </summary>
    Vector3 replay_put_ball_pos;


    /// <summary>
    /// The first time speed drops below 1 in Bound, Rolling or PVP_BOUND, this flag is set and
    /// rollingStopPivotTime records the time in the state. Three seconds later the state becomes
    /// Stop or PVP_STOP.
    /// </summary>
    [System.NonSerialized]
    bool rollingStopFlag = false;

    [System.NonSerialized]
    float rollingStopPivotTime;

    /// <summary>
    /// Constant speed of the scripted replay moves. PVP_FORCEMOVE takes it from the body's speed on
    /// entry, at least 3, and PVP_ROLLING_PUTT sets it each frame from the remaining distance.
    /// </summary>
    float rollingSpeed;

    /// <summary>
    /// Latched by CheckHolein. The ready states clear it, and in PVP_ROLLING_PUTT, or in
    /// PVP_FORCEMOVE for a non-hole-in result, it is re-tested every frame.
    /// </summary>
    [System.NonSerialized]
    public bool isHoleIn = false;

    /// <summary>
    /// Set when a RobotHand catches the ball. RobotHandMoving waits until it is cleared, then makes
    /// the body dynamic again and enters Bound.
    /// </summary>
    public bool isRobotHandWarking = false;

    /// <summary>
    /// Cleared at Put_Rolling entry and set when the miss sigh plays during that putt.
    /// </summary>
    public bool isGallerySoundEnable;

    /// <summary>
    /// When set, OnUpdate returns before doing anything, including the hole checks.
    /// </summary>
    public static bool bShotPosCheatMode;

    /// <summary>
    /// State-elapsed time of the latest contact. In Bound, Rolling and Put_Rolling only the
    /// collision callbacks and state entry move it, so elapsed time minus this value is the time
    /// since the ball last touched something. In other states OnUpdate refreshes it every frame.
    /// OnCollisionStay also reads it right after refreshing it, as time since the state began.
    /// </summary>
    float lastDetectionTime;

    ConveyorBelt beltObject;

    FS_ShadowSimple shadowScript;

    /// <summary>
    /// calcAngle is the yaw that rotates the launch vector. wantAngle is the aim minus hit_value,
    /// along which a timing error moves the landing point; OnDrawGizmos reads the value the last
    /// launch left.
    /// </summary>
    float calcAngle;
    float wantAngle;

    /// <summary>
    /// Turned on by Fly and PVP_FLY and off by the ready-to-shot states; it gates OnDrawGizmos.
    /// </summary>
    bool isDrawGizimo;

    /// <summary>
    /// Seconds Put_Rolling has spent below PUTT_ROLLING_SPEED_COUNT_LIMIT; any faster frame resets
    /// it to 0.
    /// </summary>
    float stop_time_count;
    float stop_time = 1.5f;

    /// <summary>
    /// Divisor applied to the putt launch vector after the quadratic solve.
    /// </summary>
    float div_num = 1.5f;

    /// <summary>
    /// Share of horizontal speed kept on a bounce (clamped to 0..1), and the collider bounciness
    /// used in PVP_FLY.
    /// </summary>
    float restitution_coefficient = 0.5f;

    /// <summary>
    /// Putt drag shape used in OnCollisionStay: drag = b2 + (t − mid_t)² × b and angular drag = a2
    /// + (t − mid_t)² × a, with t the time since Put_Rolling began. CalcBallVelocity sets mid_t and
    /// b from the putt length.
    /// </summary>
    float mid_t;
    float a = 0.08f;
    float b = 0.1f;
    float a2 = 0.1f;
    float b2 = 0.1f;

    void Awake()
    {
        // Starts the machine in Stop before any shot is set up.
        Initialize(eBallState.Stop, false);

        // BallEffect is optional. Its uses below are null-checked except Reset_Trail in
        // Cal_DropVelocity, so a ball without it still plays shots but the replay drop needs it.
        ballEffect = gameObject.GetComponent<BallEffect>();

        if (ballEffect != null)
        {
            ballEffect.Init();
        }

        // FS_ShadowSimple is required: the next line writes to it without a check. OnEnter then
        // switches it off while the ball flies.
        shadowScript = gameObject.GetComponent<FS_ShadowSimple>();
        // 1 << 8 sets only bit 8, so the shadow's mask selects layer 8 alone.
        shadowScript.layerMask = (1<<8);
        // Base bounce of the ball's physics material. PVP_FLY later sets the SphereCollider
        // material's bounciness to restitution_coefficient.
        rigidbody.collider.material.bounciness = 0.65f;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Returns localPosition, which equals world position only while the ball has no transformed
    /// parent. A RobotHand catch reparents the ball, and during that time this value is relative to
    /// the hand.
    /// </summary>
    public static Vector3 GetBallPos()
    {
        return instance.transform.localPosition;
    }

    public static Vector3 GetBallVel()
    {
        return instance.rigidbody.velocity;
    }

    public static void SetBallPos(Vector3 pos)
    {
        instance.transform.localPosition = pos;
    }

    public static eBallState GetBallState()
    {
        return instance.GetState();
    }

    /// <summary>
    /// Per-state setup. The shadow is hidden while the ball is in the air and shown otherwise.
    /// lastDetectionTime is reset so the contact-timing rules in OnUpdate count from the moment of
    /// entry.
    /// </summary>
    protected override void OnEnter(eBallState state)
    {
        if (shadowScript)
        {
            if (state == eBallState.Fly || state == eBallState.Fake_Fly || state == eBallState.PVP_FLY)
            {
                shadowScript.enabled = false;
            }
            else
            {
                shadowScript.enabled = true;
            }
        }

        lastDetectionTime = 0.0f;

        switch (state)
        {
            // Puts the ball on the ground at the shot start, 0.062 above the ground hit point,
            // asleep, with a trigger collider and all position axes frozen. OnExit releases the
            // freeze when the state changes.
            case eBallState.ReadyToShot:

                if (shadowScript)
                {
                    shadowScript.enabled = true;
                }

                if (ballEffect != null)
                {
                    ballEffect.EffectReset();
                }
                isHoleIn = false;

                // A trigger collider takes part in no collision response, so the resting ball
                // cannot bounce or be pushed before launch. Fly and PVP_FLY make it solid again.
                collider.isTrigger = true;

                // Ground.IntersectPoint gives the ground point under the stored start's x and z,
                // so the y of shot_start_pos is not used here.
                Vector3 ballStartPos = Ground.IntersectPoint(GameManager.shot_start_pos.x, GameManager.shot_start_pos.z);
                ballStartPos.y += BALL_LIFT_VALUE;
                // The position is written to both the body and the transform. The body value is
                // what physics uses, and the transform write shows the move in the same frame.
                rigidbody.position = ballStartPos;

                rigidbody.drag = DRAG_DEFAULT;
                rigidbody.angularDrag = ANGULAR_DRAG_DEFAULT;
                rigidbody.Sleep();


                transform.position = ballStartPos;

                BallTrailObj.SetActive(false);

                // The effect references are dropped so the next flight's Bound and Rolling logic
                // does not act on effects from the previous shot.
                effect_normal_air = null;
                effect_normal_ground = null;
                ball_following_effect = null;

                rollingStopFlag = false;

                addWindDir = Vector3.zero;
                addWindSpeed = 0;
                isDrawGizimo = false;
                // Freezing all three position axes holds the ball in place even though gravity
                // still applies to it.
                rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

                break;

            // Launches a real shot. The body is woken, given spin and the velocity from
            // CalcBallVelocity, switched to a solid collider with continuous detection, and given
            // zero linear drag, so only gravity and the per-frame wind and curve forces change its
            // path.
            case eBallState.Fly:
                isDrawGizimo = true;
                if (rigidbody.isKinematic)
                {
                    // This should be FALSE!!!!!!!!!!!!
                    rigidbody.isKinematic = false;
                }

                if (rigidbody.IsSleeping())
                {
                    rigidbody.WakeUp();
                }

                rigidbody.angularVelocity = new Vector3(100, 50, 0);
                rigidbody.velocity = CalcBallVelocity();

                // A wind flight keeps only the launch direction. Normalizing cuts the speed to 1
                // unit per second whatever CalcBallVelocity returned, and clearing the flag makes
                // the next launch normal.
                if (windFly)
                {
                    windFly = false;
                    rigidbody.velocity = rigidbody.velocity.normalized;
                }
                collider.isTrigger = false;
                // Continuous detection keeps a fast ball from passing through thin colliders
                // between physics steps. Bound, Rolling and the putt states switch back to
                // Discrete when the ball is slow or has just made contact.
                rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;

                ////////////////////////////////////////
                //        HERE FOR NO ACCELERATION    //
                ////////////////////////////////////////
                rigidbody.drag = 0;
                rigidbody.angularDrag = 0; //Prevent ball auto rotation.

                // Picks the skill's in-air effect and parents it to the ball. effect_normal_air
                // keeps the reference so Bound can hide it or, for some skills, keep only its
                // trails.
                switch ((eActiveSkill)GameManager.used_skill_idx)
                {
                    case eActiveSkill.SAFETY:
                    case eActiveSkill.SAFETY2:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.SAFETY_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.WIND:
                    case eActiveSkill.WIND2:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.WINDCONTROL_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.POWER:
                    case eActiveSkill.DPOWER:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.POWER_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.SHOTZONEINC:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BACKSPIN_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.SLOWGAUGE:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.SNAIL_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.AREADEC:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BOMB_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.RCURVE:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.RCURVE_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.LCURVE:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.LCURVE_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.BLACKHOLE:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BLACKHOLE_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    // With no skill effect, the BallEffect trail is switched on (its FEVER_END
                    // variant for a perfect shot). A shot from a bunker lie also leaves an
                    // unparented sand effect at the launch point.
                    default:
                        if (ballEffect != null)
                        {
                            if (GameManager.is_perfect_shot)
                            {
                                ballEffect.EffectOn((int)eBallEffect.FEVER_END);
                            }
                            else
                            {
                                ballEffect.EffectOn((int)eBallEffect.TRAIL);
                            }
                        }
                        if (GetGroundTag() == "Bunker")
                        {
                            effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.NORMAL_SHORT_BUNKER, transform.position, Vector3.zero, null);
                        }
                        break;
                }
                m_bounceCount = 0;

                // Replaces the zero angular drag set above, so in flight the body has zero linear
                // drag but 0.2 angular drag.
                rigidbody.angularDrag = 0.2f; //Air slowdown value

                break;

            // Same launch as Fly, minus several steps: no spin, no drag changes, no wind-flight
            // cut, no collider switch and no BLACKHOLE effect. OnUpdate applies only wind and
            // curve here, OnCollisionEnter does not react to this state, and OnExit hides its air
            // effect.
            case eBallState.Fake_Fly:

                if (rigidbody.isKinematic)
                {
                    // This should be FALSE!!!!!!!!!!!!
                    rigidbody.isKinematic = false;
                }

                if (rigidbody.IsSleeping())
                {
                    rigidbody.WakeUp();
                }

                rigidbody.velocity = CalcBallVelocity();
                rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;

                switch ((eActiveSkill)GameManager.used_skill_idx)
                {
                    case eActiveSkill.SAFETY:
                    case eActiveSkill.SAFETY2:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.SAFETY_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.WIND:
                    case eActiveSkill.WIND2:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.WINDCONTROL_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.POWER:
                    case eActiveSkill.DPOWER:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.POWER_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.SHOTZONEINC:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BACKSPIN_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.SLOWGAUGE:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.SNAIL_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.AREADEC:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BOMB_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.RCURVE:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.RCURVE_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.LCURVE:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.LCURVE_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    default:
                        if (ballEffect != null)
                        {
                            // Passes the sum of the two enum values as a single int, where Fly
                            // picks one or the other.
                            ballEffect.EffectOn((int)eBallEffect.FEVER_END + (int)eBallEffect.TRAIL);
                        }
                        if (GetGroundTag() == "Bunker")
                        {
                            effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.NORMAL_SHORT_BUNKER, transform.position, Vector3.zero, null);
                        }
                        break;
                }

                rigidbody.angularDrag = 0.2f; //Air slowdown value

                break;

            // On landing the in-air effect is hidden. For most skills a landing effect is left at
            // the impact point and a rolling effect is parented to the ball.
            case eBallState.Bound:
                if (effect_normal_air != null)
                {
                    effect_normal_air.SetActive(false);
                }

                switch ((eActiveSkill)GameManager.used_skill_idx)
                {
                    case eActiveSkill.WIND:
                    case eActiveSkill.WIND2:
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.WINDCONTROL_BALL_LANDING, transform.position, Vector3.zero, null);
                        break;

                    case eActiveSkill.SAFETY:
                    case eActiveSkill.SAFETY2:
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.SAFETY_BALL_LANDING, transform.position, Vector3.zero, null);
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.SAFETY_BALL_ROLLING, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.POWER:
                    case eActiveSkill.DPOWER:
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.POWER_BALL_LANDING, transform.position, Vector3.zero, null);
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.POWER_BALL_ROLLING, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.RCURVE:
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.RCURVE_BALL_LANDING, transform.position, Vector3.zero, null);
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.RCURVE_BALL_ROLLING, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.LCURVE:
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.LCURVE_BALL_LANDING, transform.position, Vector3.zero, null);
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.LCURVE_BALL_ROLLING, transform.position, Vector3.zero, gameObject);
                        break;

                    // These skills reuse the in-air effect after landing. It is shown again, but
                    // each child without a TrailRenderer is switched off, so only its trails stay
                    // visible.
                    case eActiveSkill.SHOTZONEINC:
                    case eActiveSkill.SLOWGAUGE:
                    case eActiveSkill.AREADEC:
                        if (effect_normal_air != null)
                        {
                            effect_normal_air.SetActive(true);
                        }

                        for (int i = 0; i < effect_normal_air.transform.childCount; i++)
                        {
                            Transform child = effect_normal_air.transform.GetChild(i);

                            if (child != null && child.GetComponent<TrailRenderer>() == null)
                            {
                                child.gameObject.SetActive(false);
                            }
                        }
                        break;
                }

                break;

            // Ground roll after landing. It sets Discrete detection and a fresh closest-distance
            // record. For wind skills it adds a rolling effect oriented along the current
            // velocity, and OnUpdate carries that effect with the ball.
            case eBallState.Rolling:
                rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;

                distance_hole = float.MaxValue;

                if (GameManager.used_skill_idx == (int)eActiveSkill.WIND || GameManager.used_skill_idx == (int)eActiveSkill.WIND2) //ROLLING STRAIGHT or ROLLING CIRCLE
                {
                    ball_following_effect = EffectGenerator.GenerateEffectPrefab(eInGameEffect.WINDCONTROL_BALL_ROLLING, transform.position, Quaternion.LookRotation(rigidbody.velocity).eulerAngles, null);
                }

                rollingStopFlag = false;
                break;

            // Putt setup. It is like ReadyToShot, but gravity is switched on, the collider is left
            // as it is, and the trail object is shown with zero lifetime.
            case eBallState.ReadyToPut:

                if (ballEffect != null)
                {
                    ballEffect.EffectReset();
                }
                isHoleIn = false;

                Vector3 ballPuttStartPos = Ground.IntersectPoint(GameManager.shot_start_pos.x, GameManager.shot_start_pos.z);
                ballPuttStartPos.y += BALL_LIFT_VALUE;
                rigidbody.position = ballPuttStartPos;
                rigidbody.drag = DRAG_DEFAULT;
                rigidbody.angularDrag = ANGULAR_DRAG_DEFAULT;
                rigidbody.useGravity = true;
                rigidbody.Sleep();
                transform.position = ballPuttStartPos;

                BallTrailObj.SetActive(true);
                TrailRenderer ts = BallTrailObj.GetComponent<TrailRenderer>();
                // A TrailRenderer drops points older than its time, so 0 clears the previous
                // trail. Put_Rolling sets 1000 to keep the whole putt line.
                ts.time = 0;
                ts.enabled = true;

                ball_following_effect = null;

                rollingStopFlag = false;
                if (ballEffect != null)
                {
                    ballEffect.EffectOff((int)eBallEffect.TRAIL);
                }
                rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                break;

            // Putt launch. The body is woken and given the putting velocity from
            // CalcBallVelocity(true). Discrete detection suits the slow roll, and the long trail
            // lifetime keeps the putt line drawn for the whole roll.
            case eBallState.Put_Rolling:
                isGallerySoundEnable = false;
                if (rigidbody.isKinematic)
                {
                    rigidbody.isKinematic = false;
                }
                if (rigidbody.IsSleeping())
                {
                    rigidbody.WakeUp();
                }
                rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;

                TrailRenderer ts2 = BallTrailObj.GetComponent<TrailRenderer>();
                ts2.time = 1000;
                ts2.enabled = true;

                rigidbody.velocity = CalcBallVelocity(true);
                distance_hole = float.MaxValue;

                SoundManager.PlayEffectSound(eEffectSound.ROLLING_BALL, 0);

                if (GameManager.used_skill_idx == 516) //DIG DUG
                {
                    EffectGenerator.GenerateEffectPrefab(eInGameEffect.DIGDUG_BALL_ROLLING, transform.position, Vector3.zero, gameObject);
                }

                break;

            // Skill hole-in sequence. The entry position is saved as the start of the lerp in
            // OnUpdate. The effects face the cup along a flat direction; y is zeroed so the yaw
            // ignores height.
            case eBallState.BlackHoleShot:
                skill_start_pos = transform.position;

                if (GameManager.used_skill_idx == (int)eActiveSkill.BACKSPIN) //BACKSPIN
                {
                    Vector3 bs_dir = Ground.HOLECUP_POSITION - transform.position;
                    bs_dir.y = 0.0f;
                    // Adding 180 degrees of yaw turns the landing effect to face away from the
                    // cup, while the rolling effect faces the cup.
                    EffectGenerator.GenerateEffectPrefab(eInGameEffect.BACKSPIN_BALL_LANDING, transform.position, Quaternion.LookRotation(bs_dir).eulerAngles + new Vector3(0, 180, 0), null);
                    EffectGenerator.GenerateEffectPrefab(eInGameEffect.BACKSPIN_BALL_ROLLING, transform.position, Quaternion.LookRotation(bs_dir).eulerAngles, gameObject);
                }
                else if (GameManager.used_skill_idx == (int)eActiveSkill.BLACKHOLE) //BLACKHOLE
                {
                    Vector3 bh_dir = Ground.HOLECUP_POSITION - transform.position;
                    bh_dir.y = 0.0f;
                    EffectGenerator.GenerateEffectPrefab(eInGameEffect.BLACKHOLE_BALL_GROUND, transform.position, Quaternion.LookRotation(bh_dir).eulerAngles, null);
                    EffectGenerator.GenerateEffectPrefab(eInGameEffect.BLACKHOLE_BALL_GROUND2, transform.position, Quaternion.LookRotation(bh_dir).eulerAngles, gameObject);
                }

                break;

            case eBallState.Stop:
                if (ballEffect != null)
                {
                    ballEffect.EffectOff((int)eBallEffect.TRAIL);
                }
                break;
            // PVP STATES
            case eBallState.PVP_READY_SHOT:
                if (ballEffect != null)
                {
                    ballEffect.EffectReset();
                }
                isHoleIn = false;

                collider.isTrigger = true;

                //replay_data.spos expected
                Vector3 pvp_ballStartPos = Ground.IntersectPoint(start_pos.x, start_pos.z);
                pvp_ballStartPos.y += BALL_LIFT_VALUE;
                rigidbody.position = pvp_ballStartPos;

                rigidbody.drag = DRAG_DEFAULT;
                rigidbody.angularDrag = ANGULAR_DRAG_DEFAULT;
                rigidbody.isKinematic = false;
                rigidbody.Sleep();


                transform.position = pvp_ballStartPos;

                BallTrailObj.SetActive(false);

                effect_normal_air = null;
                effect_normal_ground = null;
                ball_following_effect = null;

                rollingStopFlag = false;

                addWindDir = Vector3.zero;
                addWindSpeed = 0;
                isDrawGizimo = false;
                rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

                break;

            // Replay launch. It matches Fly, except that the skill effect comes from
            // replay_data.skill, bounciness is set to restitution_coefficient, and linear drag is
            // not zeroed, so the DRAG_DEFAULT from PVP_READY_SHOT stays in effect.
            case eBallState.PVP_FLY:

                isDrawGizimo = true;
                if (rigidbody.isKinematic)
                {
                    rigidbody.isKinematic = false;
                }

                if (rigidbody.IsSleeping())
                {
                    rigidbody.WakeUp();
                }

                rigidbody.angularVelocity = new Vector3(100, 50, 0);
                rigidbody.velocity = CalcBallVelocity();

                if (windFly)
                {
                    windFly = false;
                    rigidbody.velocity = rigidbody.velocity.normalized;
                }
                collider.isTrigger = false;
                rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
                GetComponent<SphereCollider>().material.bounciness = restitution_coefficient;
                switch ((eActiveSkill)replay_data.skill)
                {
                    case eActiveSkill.SAFETY:
                    case eActiveSkill.SAFETY2:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.SAFETY_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.WIND:
                    case eActiveSkill.WIND2:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.WINDCONTROL_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.POWER:
                    case eActiveSkill.DPOWER:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.POWER_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.SHOTZONEINC:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BACKSPIN_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.SLOWGAUGE:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.SNAIL_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.AREADEC:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.BOMB_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.RCURVE:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.RCURVE_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.LCURVE:
                        effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.LCURVE_BALL_AIR, transform.position, Vector3.zero, gameObject);
                        break;

                    default:
                        if (ballEffect != null)
                        {
                            // The perfect-shot check reads the live GameManager flag, not the
                            // replay record.
                            if (GameManager.is_perfect_shot)
                            {
                                ballEffect.EffectOn((int)eBallEffect.FEVER_END);
                            }
                            else
                            {
                                ballEffect.EffectOn((int)eBallEffect.TRAIL);
                            }
                        }
                        if (GetGroundTag() == "Bunker") //BUNKER
                        {
                            effect_normal_air = EffectGenerator.GenerateEffectPrefab(eInGameEffect.NORMAL_SHORT_BUNKER, transform.position, Vector3.zero, null);
                        }
                        break;
                }
                m_bounceCount = 0;

                rigidbody.angularDrag = 0.2f; //Air slowdown value


                break;

            case eBallState.PVP_BOUND:
                if (effect_normal_air != null)
                {
                    effect_normal_air.SetActive(false);
                }

                switch ((eActiveSkill)replay_data.skill)
                {
                    case eActiveSkill.WIND:
                    case eActiveSkill.WIND2:
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.WINDCONTROL_BALL_LANDING, transform.position, Vector3.zero, null);
                        break;

                    case eActiveSkill.SAFETY:
                    case eActiveSkill.SAFETY2:
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.SAFETY_BALL_LANDING, transform.position, Vector3.zero, null);
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.SAFETY_BALL_ROLLING, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.POWER:
                    case eActiveSkill.DPOWER:
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.POWER_BALL_LANDING, transform.position, Vector3.zero, null);
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.POWER_BALL_ROLLING, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.RCURVE:
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.RCURVE_BALL_LANDING, transform.position, Vector3.zero, null);
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.RCURVE_BALL_ROLLING, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.LCURVE:
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.LCURVE_BALL_LANDING, transform.position, Vector3.zero, null);
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.LCURVE_BALL_ROLLING, transform.position, Vector3.zero, gameObject);
                        break;

                    case eActiveSkill.SHOTZONEINC:					    /* Backspin */
                    case eActiveSkill.SLOWGAUGE:						/* Snail */
                    case eActiveSkill.AREADEC:							/* BOMB */
                        if (effect_normal_air != null)
                        {
                            effect_normal_air.SetActive(true);
                        }

                        for (int i = 0; i < effect_normal_air.transform.childCount; i++)
                        {
                            Transform child = effect_normal_air.transform.GetChild(i);

                            if (child != null && child.GetComponent<TrailRenderer>() == null)
                            {
                                child.gameObject.SetActive(false);
                            }
                        }
                        break;
                }

                break;

            // Scripted replay slide toward end_pos. The body becomes kinematic and faces the
            // target, and rollingSpeed starts from the speed it had on entry, raised to at least
            // 3. Example: entering at 1.2 units per second gives 3; entering at 5 keeps 5.
            case eBallState.PVP_FORCEMOVE:
                // Physics.bounceThreshold is a global setting, so this 0.1 applies to every body
                // in the scene from here on.
                Physics.bounceThreshold = 0.1f;
                rigidbody.isKinematic = true;
                rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;

                rollingSpeed = rigidbody.velocity.magnitude;

                transform.LookAt(end_pos);
                if (rollingSpeed < 3.0f)
                {
                    rollingSpeed = 3.0f;
                }
                NSUtils.LOOOG("FORCEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEE");
                break;

            // Ends a replay. A hole-in result leaves the ball non-kinematic at the cup position;
            // any other result freezes it where it is. GameManager is then told whether the replay
            // stopped or was skipped.
            case eBallState.PVP_STOP:
                Physics.bounceThreshold = 0.1f;
                if (ballEffect != null)
                {
                    ballEffect.EffectOff((int)eBallEffect.TRAIL);
                }

                if (replay_data.ground == eShotResultType.HOLE_IN)
                {
                    rigidbody.isKinematic = false;
                    transform.localPosition = Ground.HOLECUP_POSITION;
                }
                else
                {
                    rigidbody.isKinematic = true;
                    rigidbody.Sleep();
                }

                if (is_skip)
                {
                    GameManager.SendMessageStatic(InGameMessage.PVP_REPLAYBALL_SKIP);
                    is_skip = false;
                }
                else
                {
                    GameManager.SendMessageStatic(InGameMessage.PVP_REPLAYBALL_STOP);
                }
                is_PVP_Replay = false;
                break;

            // Replay putt setup over start_pos, with the forward axis turned toward end_pos.
            // Unlike the live putt, this state makes the collider solid.
            case eBallState.PVP_READY_PUTT:
                if (ballEffect != null)
                {
                    ballEffect.EffectReset();
                }
                isHoleIn = false;

                collider.isTrigger = false;

                Vector3 ballPVPPuttStartPos = Ground.IntersectPoint(start_pos.x, start_pos.z);
                ballPVPPuttStartPos.y += BALL_LIFT_VALUE;
                Physics.bounceThreshold = 0.1f;
                rigidbody.position = ballPVPPuttStartPos;
                rigidbody.drag = DRAG_DEFAULT;
                rigidbody.angularDrag = ANGULAR_DRAG_DEFAULT;
                rigidbody.useGravity = true;
                rigidbody.Sleep();
                transform.position = ballPVPPuttStartPos;
                transform.eulerAngles = Vector3.zero;
                transform.LookAt(end_pos, Vector3.up);

                BallTrailObj.SetActive(true);
                TrailRenderer ts_pvp = BallTrailObj.GetComponent<TrailRenderer>();
                ts_pvp.time = 0;
                ts_pvp.enabled = true;

                ball_following_effect = null;

                rollingStopFlag = false;
                if (ballEffect != null)
                {
                    ballEffect.EffectOff((int)eBallEffect.TRAIL);
                }
                rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                break;

            // Replay putt roll. The body is kinematic and OnUpdate moves it along the ground
            // toward end_pos. Constraints are released, and replay_put_ball_pos is seeded with the
            // current position so the height rule has a value on the first frame.
            case eBallState.PVP_ROLLING_PUTT:

                Physics.bounceThreshold = 0.1f;
                if (rigidbody.IsSleeping())
                {
                    rigidbody.WakeUp();
                }
                rigidbody.isKinematic = true;
                rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                transform.eulerAngles = Vector3.zero;
                transform.LookAt(end_pos, Vector3.up);

                TrailRenderer ts2_pvp = BallTrailObj.GetComponent<TrailRenderer>();
                ts2_pvp.time = 1000;
                ts2_pvp.enabled = true;

                if (rigidbody.constraints != RigidbodyConstraints.None)
                {
                    rigidbody.constraints = RigidbodyConstraints.None;
                }

                distance_hole = float.MaxValue;

                replay_put_ball_pos = transform.position;

                SoundManager.PlayEffectSound(eEffectSound.ROLLING_BALL, 0);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Per-frame driver. After the hole and sink checks it refreshes lastDetectionTime outside the
    /// contact-driven states, then runs the current state's motion and stop logic.
    /// </summary>
    protected override void OnUpdate()
    {
        // With the cheat flag set, nothing below runs, so the ball is neither moved nor checked
        // for a hole-in.
        if (bShotPosCheatMode) return;

        CheckHolein();

        eBallState curState = GetState();
        Vector3 ballPos = GetBallPos();

        // Sink test: the ball must be within 0.3 of the cup in 3D and more than 0.05 below its y.
        // Example: 0.1 to the side and 0.08 below passes and makes the body kinematic; 0.03 below
        // does not. Only PVP_ROLLING_PUTT keeps running after a pass.
        if ((ballPos - Ground.HOLECUP_POSITION).magnitude < 0.3f && ballPos.y < Ground.HOLECUP_POSITION.y - 0.05f)
        {
            rigidbody.isKinematic = true;
            if (curState != eBallState.PVP_ROLLING_PUTT) return;
        }

        // In states other than Bound, Rolling and Put_Rolling, this keeps lastDetectionTime equal
        // to the elapsed time, so their time since contact is always zero. In those three states
        // only the collision callbacks move it.
        if (curState != eBallState.Bound && curState != eBallState.Rolling && curState != eBallState.Put_Rolling)
        {
            lastDetectionTime = GetElapsedTimeInState();
        }

        switch (curState)
        {
            case eBallState.ReadyToShot:
            case eBallState.ReadyToPut:
                // The ready states only clear isKinematic; the position constraints set on entry
                // hold the ball still.
                rigidbody.isKinematic = false;
                break;
            case eBallState.Fly:				/* Main Control */
            case eBallState.Fake_Fly:
                if (curState == eBallState.Fly)
                {
                    // In tutorial step 31 the ball is held at the cup every frame, and nothing
                    // else in this state runs.
                    if (CommonDataCenter.m_GlobalStageModeData.isToturial && CommonDataCenter.m_GlobalStageModeData.step_idx == 31)
                    {
                        rigidbody.position = Ground.HOLECUP_POSITION;
                        rigidbody.Sleep();
                        return;
                    }

                    // Falling below y = 0 counts as out of bounds. The ball moves to Rolling,
                    // sleeps and records OB, which GetGroundTag then returns without probing the
                    // ground.
                    if (transform.position.y < 0)
                    {
                        SetState(eBallState.Rolling);

                        if (GameManager.in_flying_step || GameManager.in_putt_step)
                        {
                            CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                        }

                        rigidbody.Sleep();
                        m_groundTag = "OB";

                        return;
                    }

                    // A nearly stopped flying ball is put to sleep and gets no wind or curve that
                    // frame; the state itself does not change.
                    if (rigidbody.velocity.magnitude < BALL_SPEED_LIMIT)
                    {
                        rigidbody.Sleep();
                        return;
                    }
                }
                Vector3 curveVelFix = Vector3.zero;

                // Curve skills pull back along the launch side velocity at CURVE_SHOT_FACTOR per
                // second; CalcBallVelocity traces the bow this makes.
                if (GameManager.used_skill_idx == (int)eActiveSkill.LCURVE || GameManager.used_skill_idx == (int)eActiveSkill.RCURVE) //CURVE US
                {
                    curveVelFix = -curve_shot_base.normalized * CURVE_SHOT_FACTOR * Time.deltaTime;
                }

                //Wind
                Vector3 tempVelocityFly = rigidbody.velocity;
                // Wind is resolved against the ball's horizontal heading. ball2D is the flat unit
                // heading and ballCrossWindir the flat perpendicular to it, so the first term
                // speeds or slows the ball along its path and the second pushes it sideways. A
                // ball moving straight up has no heading, and both terms become zero.
                tempVelocityFly.y = 0.0f;
                Vector3 ball2D = tempVelocityFly.normalized;
                Vector3 realWindDir = NSUtils.GetRealWindDir(GameManager.wind_dir).normalized; //Real direction. South=0
                Vector3 ballCrossWindir = Vector3.Cross(new Vector3(0, 1, 0), ball2D).normalized;

                float WindFactorF = 0.02f;
                float WindFactorR = 0.02f;

                // Wedges feel half the wind along both directions.
                if (GameManager.selected_club.model_type == eClubModelType.WEDGE)
                {
                    WindFactorF *= 0.5f;
                    WindFactorR *= 0.5f;
                }

                // Integer arithmetic truncates: a wind_speed of 5 gives 7, not 7.5.
                int windSpeed = GameManager.wind_speed * 3 / 2; //1.5m/s
                Vector3 windForce = Vector3.zero;

                // Course wind acts only while the ball is at least 10 units above the shot start
                // height, so low shots and the part of the descent below that height are
                // unaffected. Example: heading straight downwind with windSpeed 7 adds 0.02 × 7 ×
                // 1 / 9 ≈ 0.0156 per 60 Hz frame along the heading.
                if (gameObject.transform.position.y - GameManager.shot_start_pos.y >= 10f)
                {
                    windForce += ball2D * WindFactorF * windSpeed * (Vector3.Dot(realWindDir, ball2D)) / 9 +
                              (ballCrossWindir) * WindFactorR * windSpeed * Vector3.Dot(ballCrossWindir, realWindDir) / 9;
                }

                // The extra skill wind applies at any height, but only when both its direction and
                // its speed are set.
                if (addWindDir != Vector3.zero && addWindSpeed != 0)
                {
                    windForce += addWindDir * WindFactorF * addWindSpeed;
                }

                // Dividing by 1/60 and multiplying by deltaTime makes the amounts above per 60 Hz
                // frame. At 30 fps each frame gets twice the push, so the total per second stays
                // the same.
                windForce = windForce / 0.016666668f * Time.deltaTime;

                // VelocityChange adds straight to velocity and ignores mass.
                rigidbody.AddForce(windForce + curveVelFix, ForceMode.VelocityChange);

                break;
            case eBallState.Bound:
            case eBallState.Rolling:
                // Bound adds the club's bonus_gravity as extra downward acceleration on top of
                // physics gravity. Example: bonus_gravity 10 at 60 fps removes about 0.17 from the
                // vertical speed each frame.
                if (curState == eBallState.Bound)
                {
                    Vector3 tempVelocity = rigidbody.velocity;
                    tempVelocity.y -= GameManager.selected_club.bonus_gravity * Time.deltaTime;
                    rigidbody.velocity = tempVelocity;
                }

                // Below y = 0 the ball is out of bounds. The body is frozen unless it already is,
                // the tag becomes OB and no further rule runs this frame; the state is not changed
                // here.
                if (transform.position.y < 0)
                {
                    if (rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
                    {
                        rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                    }

                    // Already asleep and kinematic: only the tag write and the return below apply.
                    if (rigidbody.IsSleeping() && rigidbody.isKinematic)
                    {

                    }
                    else
                    {

                        if (GameManager.in_flying_step || GameManager.in_putt_step)
                        {
                            CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                        }

                        rigidbody.Sleep();
                        rigidbody.isKinematic = true;
                    }

                    m_groundTag = "OB";
                    return;
                }

                //정지 조건을 체크할 때에는 거리 가중치를 적용해서는 안됨.
                if (!rigidbody.IsSleeping())
                {
                    // Below 0.1 units per second the ball is frozen on the spot and the rest of
                    // the frame is skipped. The state stays Bound or Rolling, and on later frames,
                    // with the body asleep, this block is passed and the 3-second rule moves it to
                    // Stop.
                    if (rigidbody.velocity.magnitude < BALL_SPEED_LIMIT)
                    {
                        rigidbody.Sleep();

                        if (!isPlayingUSeq)
                        {
                            rigidbody.isKinematic = true;
                        }

                        ball_following_effect = null;

                        if (rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
                        {
                            rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                        }

                        return;
                    }
                }

                // If the ball has gone 0.15 s or more without contact, detection switches to
                // Continuous for the fall; any recent contact keeps Discrete. Example: last
                // contact at 1.00 s into the state and now 1.20 s gives 0.20, so Continuous.
                if (GetElapsedTimeInState() - lastDetectionTime >= 0.15f)
                {
                    if (rigidbody.collisionDetectionMode != CollisionDetectionMode.Continuous)
                    {
                        rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
                    }
                }
                else
                {

                    if (rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
                    {
                        rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                    }
                }

                // The wind-skill rolling effect is carried with the ball and turned to face its
                // velocity.
                if (ball_following_effect != null)
                {
                    ball_following_effect.transform.position = transform.position;
                    ball_following_effect.transform.eulerAngles = Quaternion.LookRotation(rigidbody.velocity).eulerAngles;
                }


                // The first time speed drops below 1, a 3-second countdown starts. It is not
                // cancelled if the ball speeds up again. Example: dropping below 1 at 4.0 s into
                // the state means Stop at 7.0 s.
                if (!rollingStopFlag)
                {
                    if (GetBallVel().magnitude < 1)
                    {
                        rollingStopFlag = true;
                        rollingStopPivotTime = GetElapsedTimeInState();
                    }
                }

                if (rollingStopFlag)
                {
                    if (GetElapsedTimeInState() - rollingStopPivotTime >= 3f)
                    {
                        rigidbody.Sleep();

                        rollingStopFlag = false;



                        SetState(eBallState.Stop);
                    }
                }

                // Within 3 units of the cup a rolling ball uses Discrete detection, which replaces
                // the Continuous choice made above for this frame.
                if (curState == eBallState.Rolling)
                {
                    if ((Ground.HOLECUP_POSITION - GetBallPos()).magnitude <= 3.0f)
                    {
                        if (rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
                        {
                            rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                        }
                    }
                }

                break;
            case eBallState.Put_Rolling:				/* Main Control */
                // A putt that falls below y = 0 is handed to Rolling, recorded as OB and frozen,
                // but kept non-kinematic during isPlayingUSeq.
                if (transform.position.y < 0)
                {
                    SetState(eBallState.Rolling);
                    if (GameManager.in_flying_step || GameManager.in_putt_step)
                    {
                        CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                    }

                    rigidbody.Sleep();

                    m_groundTag = "OB";
                    if (!isPlayingUSeq)
                    {
                        rigidbody.isKinematic = true;
                    }
                    return;
                }

                // Auto-putting moves the ball into the cup directly while the body is awake and
                // dynamic, and skips the normal putt rules for that frame.
                if (GameManager.instance.isRunAutoPutting && !rigidbody.IsSleeping() && !rigidbody.isKinematic)
                {
                    // Within 0.5 on the flat, the ball is centred over the cup and given a
                    // straight downward speed of 5. CheckHolein clears isRunAutoPutting once the
                    // ball is in.
                    if (NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, transform.position) < 0.5f)
                    {
                        rigidbody.velocity = new Vector3(0, -5.0f, 0);
                        Vector3 hp = transform.position;
                        hp.x = Ground.HOLECUP_POSITION.x;
                        hp.z = Ground.HOLECUP_POSITION.z;
                        transform.position = hp;
                        return;
                    }
                    else
                    {
                        // Otherwise the ball closes a fraction deltaTime × 5 of the remaining
                        // distance each frame, about 8% at 60 fps, and is snapped 0.05 above the
                        // ground below. The torque only spins it; the position is set directly.
                        Vector3 p = Vector3.Lerp(transform.position, Ground.HOLECUP_POSITION, Time.deltaTime * 5.0f);
                        Vector3 newp = Ground.IntersectPoint(p.x, p.z);
                        newp.y += 0.05f;

                        rigidbody.maxAngularVelocity = 30.0f;
                        rigidbody.AddTorque(new Vector3(30, 30, 30), ForceMode.Acceleration);


                        transform.position = newp;
                        return;
                    }
                }

                // Slow-roll stop. Time spent below 0.2 accumulates, and after more than stop_time
                // (1.5 s) the ball is frozen; any frame at 0.2 or faster resets the count.
                // Example: 1.6 s in a row at 0.15 stops the ball.
                if (rigidbody.velocity.magnitude < PUTT_ROLLING_SPEED_COUNT_LIMIT)
                {
                    stop_time_count += Time.deltaTime;
                    if (stop_time_count > stop_time)
                    {
                        if (!rigidbody.IsSleeping())
                        {
                            rigidbody.Sleep();
                            rigidbody.isKinematic = true;
                        }
                    }

                }
                else
                {
                    stop_time_count = 0;
                }

                // Below 0.07 the ball is frozen at once, without waiting for the timer.
                if (rigidbody.velocity.magnitude < PUTT_ROLLING_SPEED_STOP_LIMIT)
                {
                    rigidbody.isKinematic = true;
                    rigidbody.Sleep();
                    return;
                }

                // Within 0.2 s of a contact the putt switches to Discrete detection; this state
                // never switches to Continuous.
                if (GetElapsedTimeInState() - lastDetectionTime < 0.2f && rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
                {
                    rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                }

                // Miss reaction. The closest distance to the cup is tracked. Once the ball is more
                // than 0.1 farther than its closest while still within 1, the sigh plays and
                // distance_hole becomes 0, which blocks both branches for the rest of the roll.
                // Example: closest 0.3 and now 0.45 plays it; now 0.35 does not.
                Vector3 tempDist = Ground.HOLECUP_POSITION - transform.position;
                if (tempDist.magnitude < distance_hole)
                {
                    distance_hole = tempDist.magnitude;
                }
                else if (distance_hole != 0 && distance_hole + 0.1f < tempDist.magnitude && tempDist.magnitude < 1.0f)
                {
                    isGallerySoundEnable = true;
                    SoundManager.PlayEffectSound(eEffectSound.GALLERY_SIGH_GREEN, 0);
                    distance_hole = 0;
                }


                // The trail object follows 0.04 below the ball's centre. Within 0.1 of the cup it
                // is no longer moved and stays where it was.
                if (NSUtils.GetDistance2D(transform.position, Ground.HOLECUP_POSITION) >= 0.1f)
                {
                    Vector3 p = transform.position;
                    p.y -= 0.04f;
                    BallTrailObj.transform.position = p;
                }

                break;
            case eBallState.BlackHoleShot:
                // For the first 2 seconds the ball hovers, moving up at 0.01 per second and
                // spinning about Y. Skill index 503 skips this phase.
                if (GetElapsedTimeInState() < 2.0f && GameManager.used_skill_idx != 503)
                {
                    rigidbody.velocity = new Vector3(0, 0.01f, 0);
                    rigidbody.angularVelocity = new Vector3(0, 4, 0);
                }
                else
                {
                    // Arrival: within 0.5 on the flat, the ball is centred over the cup and
                    // dropped at speed 5. The skill's cup effect is spawned, and the state moves
                    // to Rolling, where the normal roll and sink checks take over.
                    if (NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, transform.position) < 0.5f)
                    {
                        rigidbody.velocity = new Vector3(0, -5.0f, 0);
                        Vector3 p = transform.position;
                        p.x = Ground.HOLECUP_POSITION.x;
                        p.z = Ground.HOLECUP_POSITION.z;
                        transform.position = p;

                        ball_following_effect = null;

                        switch ((eActiveSkill)GameManager.used_skill_idx)
                        {
                            case eActiveSkill.BACKSPIN:
                                EffectGenerator.GenerateEffectPrefab(eInGameEffect.BACKSPIN_BALL_HOLECUP, Ground.HOLECUP_POSITION, Vector3.zero, null);
                                break;
                            case eActiveSkill.BLACKHOLE:
                                EffectGenerator.GenerateEffectPrefab(eInGameEffect.BLACKHOLE_HOLECUP, Ground.HOLECUP_POSITION, Vector3.zero, null);
                                break;
                            case eActiveSkill.DIGDUG:
                                EffectGenerator.GenerateEffectPrefab(eInGameEffect.DIGDUG_BALL_HOLECUP, Ground.HOLECUP_POSITION, Vector3.zero, null);
                                break;
                        }
                        SetState(eBallState.Rolling);
                    }
                    else
                    {
                        rigidbody.velocity = Vector3.zero;

                        // The ball slides from the saved start to the cup over 0.7 s, kept 0.05
                        // above the ground under each point. Example: 2.35 s into the state gives
                        // p = 0.5, the midpoint; from 2.7 s on, p stays 1.
                        float p = Mathf.Clamp01((GetElapsedTimeInState() - 2.0f) / 0.7f);

                        Vector3 skip_pos = Vector3.Lerp(skill_start_pos, Ground.HOLECUP_POSITION, p);
                        Vector3 ballpos = Ground.IntersectPoint(skip_pos.x, skip_pos.z);
                        ballpos.y += 0.05f;

                        rigidbody.maxAngularVelocity = 30.0f;
                        rigidbody.AddTorque(new Vector3(30, 30, 30), ForceMode.Acceleration);

                        transform.position = ballpos;

                        if (ball_following_effect != null)
                        {
                            ball_following_effect.transform.position = transform.position;
                        }
                    }
                }
                break;
            case eBallState.RobotHandMoving:
                // Once isRobotHandWarking is cleared, physics resumes and the ball enters Bound
                // with the bounce camera.
                if (!isRobotHandWarking)
                {
                    rigidbody.isKinematic = false;
                    SetState(eBallState.Bound);
                    CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                }
                break;
            case eBallState.PVP_READY_SHOT:
            case eBallState.PVP_READY_PUTT:
                // Replay ready states keep the body awake and dynamic every frame. The position
                // constraints from entry hold it still until OnExit releases them.
                if (rigidbody.isKinematic)
                {
                    rigidbody.isKinematic = false;
                }

                if (rigidbody.IsSleeping())
                {
                    rigidbody.WakeUp();
                }
                break;

            case eBallState.PVP_FLY:				/* Main Control */

                // Same tutorial hold as Fly.
                if (CommonDataCenter.m_GlobalStageModeData.isToturial && CommonDataCenter.m_GlobalStageModeData.step_idx == 31)
                {
                    rigidbody.position = Ground.HOLECUP_POSITION;
                    rigidbody.Sleep();
                    return;
                }

                // In a replay, falling below y = 0 hands the ball to PVP_FORCEMOVE, which slides
                // it to the recorded end point.
                if (transform.position.y < 0)
                {
                    SetState(eBallState.PVP_FORCEMOVE);

                    if (GameManager.in_flying_step || GameManager.in_putt_step)
                    {
                        CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                    }

                    rigidbody.Sleep();
                    m_groundTag = "OB";

                    return;
                }

                if (rigidbody.velocity.magnitude < BALL_SPEED_LIMIT)
                {
                    rigidbody.Sleep();
                    return;
                }

                Vector3 curveVelFix_pvp = Vector3.zero;

                // Replays apply the curve pull but no wind.
                if (replay_data.skill == (int)eActiveSkill.LCURVE || replay_data.skill == (int)eActiveSkill.RCURVE) //CURVE US
                {
                    curveVelFix_pvp = -curve_shot_base.normalized * CURVE_SHOT_FACTOR * Time.deltaTime;
                }

                // Within 5 units of end_pos, the ball loses velocity along the start-to-end
                // direction in proportion to the squared distance. Example: 3 units away at 60 fps
                // removes 9 / 60 = 0.15 per frame along that direction; at 1 unit it removes only
                // about 0.017.
                float setForwardForce = 5.0f;
                float sqrTargetDistance = (end_pos - transform.position).sqrMagnitude;
                if(sqrTargetDistance < setForwardForce * setForwardForce)
                {
                    rigidbody.AddForce((end_pos - start_pos).normalized * sqrTargetDistance * -Time.deltaTime, ForceMode.VelocityChange);
                }

                break;

            case eBallState.PVP_BOUND:
                // Replay out of bounds is frozen as in Bound, but the replay then ends at once in
                // PVP_STOP.
                if (transform.position.y < 0)
                {
                    if (rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
                    {
                        rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                    }

                    if (rigidbody.IsSleeping() && rigidbody.isKinematic)
                    {

                    }
                    else
                    {

                        if (GameManager.in_flying_step || GameManager.in_putt_step)
                        {
                            CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                        }

                        rigidbody.Sleep();
                        rigidbody.isKinematic = true;
                    }

                    m_groundTag = "OB";
                    SetState(eBallState.PVP_STOP);
                    return;
                }

                //정지 조건을 체크할 때에는 거리 가중치를 적용해서는 안됨.
                if (!rigidbody.IsSleeping())
                {
                    // Same slow-speed freeze as Bound; the state does not change here.
                    if (rigidbody.velocity.magnitude < BALL_SPEED_LIMIT)
                    {
                        rigidbody.Sleep();
                        
                        if (!isPlayingUSeq)
                        {
                            rigidbody.isKinematic = true;
                        }

                        ball_following_effect = null;

                        if (rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
                        {
                            rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                        }

                        return;
                    }
                }

                if (GetElapsedTimeInState() - lastDetectionTime >= 0.15f)
                {
                    if (rigidbody.collisionDetectionMode != CollisionDetectionMode.Continuous)
                    {
                        rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
                    }
                }
                else
                {       
                    if (rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
                    {
                        rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                    }
                    
                    // Shortly after a contact (under 0.15 s) and below speed 1, the physical
                    // bounce is dropped and PVP_FORCEMOVE slides the ball to the recorded end
                    // instead.
                    if(rigidbody.velocity.sqrMagnitude < 1.0f)
                    {
                        SetState(eBallState.PVP_FORCEMOVE);
                    }
                }

                if (ball_following_effect != null)
                {
                    ball_following_effect.transform.position = transform.position;
                    ball_following_effect.transform.eulerAngles = Quaternion.LookRotation(rigidbody.velocity).eulerAngles;
                }


                if (!rollingStopFlag)
                {
                    if (GetBallVel().magnitude < 1)
                    {
                        rollingStopFlag = true;
                        rollingStopPivotTime = GetElapsedTimeInState();
                    }
                }

                // The 3-second slow-roll countdown ends the replay in PVP_STOP instead of Stop.
                if (rollingStopFlag)
                {
                    if (GetElapsedTimeInState() - rollingStopPivotTime >= 3f)
                    {
                        rollingStopFlag = false;

                        SetState(eBallState.PVP_STOP);
                    }
                }
                break;

            case eBallState.PVP_ROLLING_PUTT:

                // A replay putt that falls below y = 0 goes to PVP_FORCEMOVE instead of Rolling.
                if (transform.position.y < 0)
                {
                    SetState(eBallState.PVP_FORCEMOVE);
                    if (GameManager.in_flying_step || GameManager.in_putt_step)
                    {
                        CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                    }

                    rigidbody.Sleep();

                    m_groundTag = "OB";
                    if (!isPlayingUSeq)
                    {
                        rigidbody.isKinematic = true;
                    }
                    return;
                }

                if (GetElapsedTimeInState() - lastDetectionTime < 0.2f && rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
                {
                    rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                }

                // Distances are measured flat, with y zeroed, so the height of the recorded end
                // does not keep the ball from stopping.
                Vector3 replayTempDist = (end_pos - transform.position);
                replayTempDist.y = 0;
                float replayDist = replayTempDist.magnitude;

                // The replay putt stops within 0.1 of the end on the flat, or as soon as a hole-in
                // result has actually dropped in.
                if (replayDist < 0.1f || (replay_data.ground == eShotResultType.HOLE_IN && isHoleIn == true))
                {
                    SetState(eBallState.PVP_STOP);
                }
                else
                {
                    // Speed falls with the remaining distance: over 10 it is 9, under 4 it is 3,
                    // and in between it is distance − 1, so the rule has no jump at either join.
                    // Example: 7 units left gives 6 units per second.
                    if (replayDist > 10)
                    {
                        rollingSpeed = 9;
                    }
                    else if (replayDist < 4)
                    {
                        rollingSpeed = 3;
                    }
                    else
                    {
                        rollingSpeed = replayDist - 1;
                    }

                    // The hole test runs at the position one step ahead, so a hole-in can latch
                    // before the ball is moved there.
                    CheckHolein(replayTempDist.normalized * rollingSpeed * Time.deltaTime);

                    Vector3 posWillBe = transform.position;
                    posWillBe += replayTempDist.normalized * rollingSpeed * Time.deltaTime;
                    // The next point is projected onto the ground and lifted 0.05, so the scripted
                    // roll follows slopes.
                    posWillBe = Ground.IntersectPoint(posWillBe.x, posWillBe.z);
                    posWillBe.y += 0.05f;

                    // A replay that did not end in the hole but passes over it keeps its previous
                    // height instead of dipping into the cup.
                    if (replay_data.ground != eShotResultType.HOLE_IN && isHoleIn == true)
                    {
                        posWillBe.y = replay_put_ball_pos.y;
                    }
                    replay_put_ball_pos = posWillBe;

                    transform.position = replay_put_ball_pos;
                    // The ball turns about world X by π × Time.time degrees each frame, so the
                    // per-frame turn grows with the game clock.
                    transform.Rotate(Vector3.right, Mathf.PI * Time.time, Space.World);
                }

                // Same one-time miss sigh as Put_Rolling, but isGallerySoundEnable is not set.
                Vector3 tempDistPVP = Ground.HOLECUP_POSITION - transform.position;
                if (tempDistPVP.magnitude < distance_hole)
                {
                    distance_hole = tempDistPVP.magnitude;
                }
                else if (distance_hole != 0 && distance_hole + 0.1f < tempDistPVP.magnitude && tempDistPVP.magnitude < 1.0f)
                {
                    SoundManager.PlayEffectSound(eEffectSound.GALLERY_SIGH_GREEN, 0);
                    distance_hole = 0;
                }


                if (NSUtils.GetDistance2D(transform.position, Ground.HOLECUP_POSITION) >= 0.1f)
                {
                    Vector3 p = transform.position;
                    p.y -= 0.04f;
                    BallTrailObj.transform.position = p;
                }

                break;

            case eBallState.PVP_FORCEMOVE:
                // Scripted slide at the rollingSpeed fixed on entry. It uses the same flat stop
                // test, hole look-ahead and height rule as PVP_ROLLING_PUTT.
                Vector3 replayTempDist_force = end_pos - transform.position;
                replayTempDist_force.y = 0;
                float replayDist_force = replayTempDist_force.magnitude;

                if (replayDist_force < 0.1f || (replay_data.ground == eShotResultType.HOLE_IN && isHoleIn == true))
                {
                    SetState(eBallState.PVP_STOP);
                }
                else if(rollingSpeed == 0f && replay_data.ground == eShotResultType.OB)
                {
                    SetState(eBallState.PVP_STOP);
                }
                else
                {
                    CheckHolein(replayTempDist_force.normalized * rollingSpeed * Time.deltaTime);

                    Vector3 posWillBe_force = transform.position;
                    posWillBe_force += replayTempDist_force.normalized * rollingSpeed * Time.deltaTime;
                    posWillBe_force = Ground.IntersectPoint(posWillBe_force.x, posWillBe_force.z);
                    posWillBe_force.y += 0.05f;

                    if (replay_data.ground != eShotResultType.HOLE_IN && isHoleIn == true)
                    {
                        posWillBe_force.y = replay_put_ball_pos.y;
                    }
                    replay_put_ball_pos = posWillBe_force;

                    transform.position = replay_put_ball_pos;
                    transform.Rotate(Vector3.right, Mathf.PI * Time.time, Space.World);
                }

                if (NSUtils.GetDistance2D(transform.position, Ground.HOLECUP_POSITION) >= 0.1f)
                {
                    Vector3 p = transform.position;
                    p.y -= 0.04f;
                    BallTrailObj.transform.position = p;
                }

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Teardown. Leaving any ready state drops the position freeze set on entry, so the launch
    /// velocity can move the ball. Leaving Fake_Fly hides its air effect.
    /// </summary>
    protected override void OnExit(eBallState state)
    {
        switch (state)
        {
            case eBallState.ReadyToShot:
            case eBallState.ReadyToPut:
            case eBallState.PVP_READY_SHOT:
            case eBallState.PVP_READY_PUTT:
                rigidbody.constraints = RigidbodyConstraints.None;
                break;

            case eBallState.Fake_Fly:

                if (effect_normal_air != null)
                {
                    effect_normal_air.gameObject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Maps each transition message to its matching state; messages that are not listed are
    /// ignored.
    /// </summary>
    protected override void OnMessage(eBallMessage message)
    {
        switch (message)
        {
            case eBallMessage.Transit_ReadyToShot:
                SetState(eBallState.ReadyToShot);
                break;
            case eBallMessage.Transit_Fly:
                SetState(eBallState.Fly);
                break;

            case eBallMessage.Transit_Fake_Fly:
                SetState(eBallState.Fake_Fly);
                break;

            case eBallMessage.Transit_Stop:
                SetState(eBallState.Stop);
                break;

            case eBallMessage.Transit_ReadyToPut:
                SetState(eBallState.ReadyToPut);
                break;

            case eBallMessage.Transit_Put_Rolling:
                SetState(eBallState.Put_Rolling);
                break;

            case eBallMessage.TRANSIT_PVP_READY_SHOT:
                SetState(eBallState.PVP_READY_SHOT);
                break;

            case eBallMessage.TRANSIT_PVP_FLY:
                SetState(eBallState.PVP_FLY);
                break;

            case eBallMessage.TRANSIT_PVP_BOUND:
                SetState(eBallState.PVP_BOUND);
                break;

            case eBallMessage.TRANSIT_PVP_FORCEMOVE:
                SetState(eBallState.PVP_FORCEMOVE);
                break;

            case eBallMessage.TRANSIT_PVP_STOP:
                SetState(eBallState.PVP_STOP);
                break;

            case eBallMessage.TRANSIT_PVP_READY_PUTT:
                SetState(eBallState.PVP_READY_PUTT);
                break;

            case eBallMessage.TRANSIT_PVP_ROLLING_PUTT:
                SetState(eBallState.PVP_ROLLING_PUTT);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Builds the launch velocity. A unit vector pitched up by the club's shot_vangle and heading
    /// along −z is scaled by the projectile speed for the target distance or, for putts, by a
    /// quadratic solve. It is then turned by calcAngle about Y and given the curve skill's side
    /// velocity. A timing error moves the target before the distance is taken. The method also
    /// updates calcAngle, wantAngle, curve_shot_base and, for short putts, mid_t and b.
    /// </summary>
    public Vector3 CalcBallVelocity(bool isPutting = false)
    {
        Vector3 cal_velocity = Vector3.zero;

        //Get vertical angle ( rad )
        Club s_club = null;

        // With a replay record and a known club, the replay club is used, but only while
        // is_PVP_Replay is set. Otherwise, and when there is no record or no club entry, the
        // player's selected club is used.
        if (replay_data != null && Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(replay_data.clubIndex) != null)
        {
            s_club = is_PVP_Replay ? ClubListTable.GetClubByTableIndex(Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(replay_data.clubIndex).club_detail_kind_cd) : GameManager.selected_club;
        }
        else
        {
            s_club = GameManager.selected_club;
        }

        // Example: shot_vangle 30 gives (0, 0.5, −0.866), pitched 30 degrees up while heading
        // along −z before rotation.
        Vector3 direction = new Vector3(0, Mathf.Sin(s_club.shot_vangle * Mathf.Deg2Rad),
            -Mathf.Cos(s_club.shot_vangle * Mathf.Deg2Rad));

        Vector3 shot_end_pos;

        float gauge_rate = is_PVP_Replay ? 1f : GameManager.gauge_value * GameManager.shot_max_distance_full / GameManager.shot_max_distance;
        // The target distance is the decided shot distance; in a replay it is the straight
        // distance between the recorded start and end.
        double shot_dist = is_PVP_Replay ? NSUtils.GetDistance(start_pos, end_pos) : GameManager.decided_shot_distance;

        // PVP_STOP case timing_value == 0.0f
        float timing_value = is_PVP_Replay ? 0 : GameManager.timing_value;

        // A non-zero timing value moves the landing point off the aimed point by dloss along
        // wantAngle. Within ±1, dloss is |timing| × half the landing value. Beyond ±1, the value
        // is first moved one unit toward zero and a bonus of 20% of the decided distance, capped
        // at 30, is added. Example: timing 1.4, landing_value 10 and distance 200 give 0.4 × 5 +
        // 30 = 32. A replay's timing is 0, so it skips this.
        if (timing_value != 0)
        {
            float dloss = 0;

            if (timing_value >= -1 && timing_value <= 1)
            {
                dloss = Mathf.Abs(timing_value) * (GameManager.landing_value * 0.5f);
            }
            else
            {
                if (timing_value < 0)
                {
                    timing_value++;
                }
                else if (timing_value > 0)
                {
                    timing_value = timing_value - 1f;
                }

                // A putt beyond ±1 skips this, so its dloss stays 0 and only the aim change
                // applies.
                if (!isPutting)
                {
                    float BornusValue = Mathf.Min(GameManager.decided_shot_distance * 0.2f, 30);
                    dloss = Mathf.Abs(timing_value) * (GameManager.landing_value * 0.5f) + BornusValue;
                }
            }

            // center is the aimed landing point. On a putt gauge it is taken along wantAngle
            // instead, so the hit error also turns the putt.
            Vector3 center = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, (float)shot_dist, GameManager.current_angle);
            wantAngle = GameManager.current_angle - GameManager.hit_value;

            //Get expected intercept point with the ground.
            if (InGameUIGlobal.instance.ShotGauge.GetGaugeType() == ShotGauge_Type.PUTT)
            {
                center = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, (float)shot_dist, wantAngle);
            }

            // The final target lies dloss from center along wantAngle, dropped onto the ground.
            // The rotation and distance are then measured from the shot start to this point.
            shot_end_pos = NSUtils.CalcLandingPosFromDistance(center, dloss, wantAngle);
            shot_end_pos = Ground.IntersectPoint(shot_end_pos.x, shot_end_pos.z);
            Vector3 dvv = shot_end_pos - GameManager.shot_start_pos;
            // calcAngle is in radians and is 0 for a target straight along −z, matching the −z
            // heading of direction. Example: an offset of (0, 0, −100) gives atan2(−100, 0) + π/2
            // = 0; an offset of (100, 0, 0) gives π/2.
            calcAngle = Mathf.Atan2(dvv.z, dvv.x) + Mathf.PI * 0.5f;

            //No longer 'Hit value' is needed to calc distance.
            shot_dist = NSUtils.GetDistance2D(GameManager.shot_start_pos, shot_end_pos);
        }
        else
        {// NOT  Timing case
            // Without a timing error the aim is used as it is, and the distance stays the decided
            // or replay distance.
            wantAngle = 0.0f;
            calcAngle = GameManager.current_angle;

            shot_end_pos = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, (float)shot_dist, GameManager.current_angle);

            if(is_PVP_Replay)
            {
                // A replay turns toward the recorded end instead of the live aim.
                Vector3 dvvv = end_pos - start_pos;
                calcAngle = Mathf.Atan2(dvvv.z, dvvv.x) + Mathf.PI * 0.5f;
            }
        }

        // In a replay the recorded club decides putting: a putter uses the putt formula whatever
        // argument was passed.
        isPutting = is_PVP_Replay ? (s_club.model_type == eClubModelType.PUTTER) : isPutting;

        if (!isPutting)
        {
            float gravity = Physics.gravity.y;
            // Projectile range on flat ground is distance = v² sin(2θ) / g, solved here for v.
            // Example: 200 units at 15 degrees with gravity 9.81 gives sqrt(200 × 9.81 / 0.5) ≈
            // 62.6.
            float speed = Mathf.Sqrt(Vector3.Magnitude((float)shot_dist * Physics.gravity / Mathf.Sin(s_club.shot_vangle * 2 * Mathf.Deg2Rad)));

            direction *= speed;
        }
        else
        {
            // Now we should calc this method : d = v_0 * t + 0.5 * a * t^2
            // now, a < 0, and d is 'shot_dist'.
            double time = (-s_club.B + System.Math.Sqrt(s_club.B * s_club.B - 4.0 * s_club.A * (s_club.C - shot_dist))) / (2.0 * s_club.A);

            // The positive root of A t² + B t + C = distance sizes the putt vector. Example: A =
            // −0.5, B = 3, C = 0 and distance 4 give t = (−3 + 1) / (−1) = 2; after div_num, a
            // flat putter heading gets length 2 / 1.5 ≈ 1.33.
            direction *= (float)time;

            direction = direction / div_num;

            NSUtils.LOOOG((shot_dist).ToString());

            // Putt length also shapes the drag curve used while rolling. Example: 8 units gives
            // mid_t 0.8 and b 0.26; 20 units gives mid_t 1.33 and b 0.10. Putts over 30 leave both
            // at their previous values.
            if (shot_dist <= 15)
            {
                mid_t = Mathf.Clamp01((float)shot_dist / 10);
                b = (-0.02f) * (float)shot_dist + 0.42f;
                b = Mathf.Clamp(b, 0.1f, 0.42f);
            }
            else if (shot_dist <= 30)
            {
                mid_t = Mathf.Clamp((float)shot_dist / 15, 1, 2);
                b = (-0.01f) * (float)(shot_dist - 15) + 0.15f;
                b = Mathf.Clamp(b, 0.001f, 0.15f);
            }
        }

        {
            Vector3 v = direction;
            // A running tutorial may replace the velocity outright, and its value is used without
            // the calcAngle rotation.
            if (Tutorial_Manager.Instance.is_tutorial && Tutorial_Processor.instance.Process_Ball_Velocity(ref v))
            {
                cal_velocity = v;
            }
            else
            {
                cal_velocity = NSUtils.RotateVectorYAxis(direction, calcAngle);
            }
        }

        //Curve Effect  
        Vector3 curveVel = Vector3.zero;

        // Curve skills add a horizontal side velocity perpendicular to the heading: vy ×
        // CURVE_SHOT_FACTOR / |g|, then × 1.05. Example: vy 20 gives 20 × 15 / 9.81 × 1.05 ≈ 32.1.
        // OnUpdate removes 15 per second along the same direction, so on flat ground with no drag
        // the side speed reverses near the apex, and the ball lands about 1.5 vy² / g², here about
        // 6 units, to that side after bowing out mid-flight. LCURVE and RCURVE differ only in
        // sign.
        if (GameManager.used_skill_idx == (int)eActiveSkill.LCURVE || (replay_data != null && replay_data.skill == (int)eActiveSkill.LCURVE)) //CurveUS
        {
            float tempC = (cal_velocity.y * CURVE_SHOT_FACTOR) / Mathf.Abs(Physics.gravity.y);
            curveVel = Vector3.Cross(new Vector3(cal_velocity.x, 0, cal_velocity.z), new Vector3(0, cal_velocity.y, 0)).normalized * tempC;
        }
        else if (GameManager.used_skill_idx == (int)eActiveSkill.RCURVE || (replay_data != null && replay_data.skill == (int)eActiveSkill.RCURVE)) //CurveJP
        {
            float tempC = (cal_velocity.y * CURVE_SHOT_FACTOR) / Mathf.Abs(Physics.gravity.y);
            curveVel = -Vector3.Cross(new Vector3(cal_velocity.x, 0, cal_velocity.z), new Vector3(0, cal_velocity.y, 0)).normalized * tempC;
        }

        curveVel *= 1.05f;

        // Stored for OnUpdate, which pulls back along its direction every flight frame. It is zero
        // when no curve skill is in use, so the pull is zero too.
        curve_shot_base = curveVel; //Store start vector of curveShot.
        cal_velocity = cal_velocity + curveVel; //Return the calc velocity.

        return cal_velocity;
    }
    /// <summary>
    /// Landing and contact handling. m_groundTag and lastDetectionTime are written first for every
    /// contact. curState is read only once, so a Fly landing that switches to Bound here is not
    /// handled a second time by the Bound block further down.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        m_groundTag = col.gameObject.tag;
        eBallState curState = GetState();
        lastDetectionTime = GetElapsedTimeInState();
        if (curState == eBallState.Fly)
        {
            // Only these tags count as landing surfaces; Ceiling and RobotHand contacts in flight
            // fall through to the blocks further down.
            if (m_groundTag == "Object" || m_groundTag == "Fairway" || m_groundTag == "Rough" || m_groundTag == "OB" || m_groundTag == "Green" || m_groundTag == "Bunker" || m_groundTag == "WaterHazard" || m_groundTag == "HoleCup" || m_groundTag == "ConveyorBelt")
            {
                // Contacts in the first 0.3 s of flight are ignored, so touching the ground at the
                // tee does not end the shot.
                if (GetElapsedTimeInState() > 0.3f)
                {
                    if (ballEffect != null)
                    {
                        if (GameManager.is_perfect_shot)
                        {
                            ballEffect.EffectOn((int)eBallEffect.FEVER_LANDING);
                        }
                        else
                        {
                            ballEffect.EffectOn((int)eBallEffect.LANDING);
                        }
                    }

                    // The nice-shot landing sound is skipped on sand and on Objects without a
                    // Pudding component.
                    if (m_groundTag == "Bunker" || (m_groundTag == "Object" && col.gameObject.GetComponent<Pudding>() == null))
                    {

                    }
                    else if (GameManager.is_perfect_shot)
                    {
                        SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_NICESHOT, 0);
                    }

                    if (m_groundTag == "Bunker")
                    {
                        // The theme code picks the sand-splash variant; codes other than these two
                        // use the plain bunker effect.
                        switch (GameManager.theme_code)
                        {
                            case 130000:
                                EffectGenerator.GenerateEffectPrefab(eInGameEffect.DROP_WINTER, transform.position, Vector3.zero, null);
                                break;

                            case 140000:
                                EffectGenerator.GenerateEffectPrefab(eInGameEffect.DROP_CANDY, transform.position, Vector3.zero, null);
                                break;

                            default:
                                EffectGenerator.GenerateEffectPrefab(eInGameEffect.BOUND_BUNKER, transform.position, Vector3.zero, null);
                                break;
                        }

                        // Sand ends the flight at once: the ball moves to Rolling but is frozen
                        // where it landed.
                        SetState(eBallState.Rolling);

                        if (GameManager.DecideShotCamState() == InGameState.NICE_SHOT)
                        {
                            if (GameManager.in_flying_step || GameManager.in_putt_step)
                            {
                                CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling_NiceShot);
                            }
                        }
                        else
                        {
                            if (GameManager.in_flying_step || GameManager.in_putt_step)
                            {
                                CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                            }
                        }

                        rigidbody.Sleep();
                        rigidbody.isKinematic = true;

                        SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_BUNKER, 0);
                    }
                    else if (m_groundTag == "WaterHazard")
                    {
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.BOUND_WATER, transform.position, Vector3.zero, null);

                        SetState(eBallState.Rolling);

                        if (GameManager.in_flying_step || GameManager.in_putt_step)
                        {
                            CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                        }

                        rigidbody.Sleep();
                        rigidbody.isKinematic = true;

                        SoundManager.PlayEffectSound(eEffectSound.COLLISION_WATER, 0);
                    }
                    else if (GameManager.used_skill_idx == 507 && m_groundTag != "Object" && m_groundTag != "ConveyorBelt" && m_groundTag != "Ceiling" && m_groundTag != "RobotHand") //Arc Shot
                    {
                        SetState(eBallState.Rolling);

                        if (GameManager.in_flying_step || GameManager.in_putt_step)
                        {
                            CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                        }

                        rigidbody.Sleep();
                        rigidbody.isKinematic = true;
                    }
                    //이상으로 2개 Bunker와 WaterHazard는 중지.
                    else
                    {
                        // Ordinary bounce. The horizontal speed is cut by restitution_coefficient
                        // (clamped to 0..1), and the vertical speed becomes the current one times
                        // the club's bonus_force_factor. Example: (10, −20, −30) with factor 0.3
                        // becomes (5, −6, −15). An Object hit keeps Fly and leaves the velocity
                        // unchanged.
                        if (m_groundTag != "Object")
                        {
                            NSUtils.LOOOG("Hit_1");
                            Vector3 tempVelocity = rigidbody.velocity;
                            tempVelocity *= Mathf.Clamp01(restitution_coefficient);
                            tempVelocity.y = rigidbody.velocity.y * GameManager.selected_club.bonus_force_factor;
                            rigidbody.velocity = tempVelocity;

                            rigidbody.drag = DRAG_DEFAULT; /* Air drag factor */

                            SetState(eBallState.Bound);
                        }

                        // The camera moves to its bounce view whether or not the state changed;
                        // GameManager.DecideShotCamState picks the nice-shot variant.
                        if (GameManager.DecideShotCamState() == InGameState.NICE_SHOT)
                        {
                            if (GameManager.in_flying_step || GameManager.in_putt_step)
                            {
                                CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling_NiceShot);
                            }
                        }
                        else
                        {
                            if (GameManager.in_flying_step || GameManager.in_putt_step)
                            {
                                CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                            }
                        }

                        if (m_groundTag == "Fairway")
                        {
                            SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_FAIRWAY, 0);
                        }
                        else if (m_groundTag == "Rough")
                        {
                            SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_ROUGH, 0);
                        }
                        else if (m_groundTag == "Green" && GameManager.selected_club.model_type != eClubModelType.PUTTER)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_GREEN, 0);
                        }


                        // Obstacle sounds go by a case-insensitive substring of the hit object's
                        // name: tree first, then stone, mountain or rock. Both matches also
                        // trigger a voice line and, if enabled, vibration.
                        if (m_groundTag == "OB" || m_groundTag == "Object")
                        {
                            if (col.gameObject.name.IndexOf("tree", System.StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                SoundManager.PlayEffectSound(eEffectSound.COLLISION_TREE, 0);

                                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.COLLISION, 0.5f);

                                if (CommonDataCenter.is_Vibrate)
                                {
                                    Handheld.Vibrate();
                                }
                            }
                            else if (col.gameObject.name.IndexOf("stone", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                                   col.gameObject.name.IndexOf("mountain", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                                   col.gameObject.name.IndexOf("rock", System.StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                SoundManager.PlayEffectSound(eEffectSound.COLLISION_ROCK, 0);

                                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.COLLISION, 0.5f);

                                if (CommonDataCenter.is_Vibrate)
                                {
                                    Handheld.Vibrate();
                                }
                            }
                            else
                            {
                                SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_FAIRWAY, 0);
                            }
                        }
                        else
                        {
                            SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_FAIRWAY, 0);
                        }
                    }
                }
            }
        }

        // Contacts while Bound or Rolling: sand freezes the ball, water and obstacles only play
        // sounds, and any other surface halves the horizontal speed while keeping the vertical
        // one. Example: (6, −2, 8) becomes (3, −2, 4). Unlike flight, "rock" is not matched here.
        if (curState == eBallState.Rolling || curState == eBallState.Bound)
        {
            if (m_groundTag == "OB" || m_groundTag == "Object")
            {
                if (col.gameObject.name.IndexOf("tree", System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    SoundManager.PlayEffectSound(eEffectSound.COLLISION_TREE, 0);
                }
                else if (col.gameObject.name.IndexOf("stone", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                    col.gameObject.name.IndexOf("mountain", System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    SoundManager.PlayEffectSound(eEffectSound.COLLISION_ROCK, 0);
                }
                else
                {
                    SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_FAIRWAY, 0);
                }
            }
            else if (m_groundTag == "WaterHazard")
            {
                SoundManager.PlayEffectSound(eEffectSound.COLLISION_WATER, 0);
            }
            else if (m_groundTag == "Bunker")
            {
                rigidbody.Sleep();
                rigidbody.isKinematic = true;

                SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_BUNKER, 0);
            }
            else
            {
                NSUtils.LOOOG("Hit_2");
                Vector3 tempVelocity = rigidbody.velocity;
                tempVelocity *= Mathf.Clamp01(restitution_coefficient);

                tempVelocity.y = rigidbody.velocity.y;

                rigidbody.velocity = tempVelocity;

                SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_FAIRWAY, 0);
            }
        }

        // A RobotHand catch works in any state. The ball is frozen, parented to the hand so it
        // moves with it, and held in RobotHandMoving until isRobotHandWarking is cleared.
        if (m_groundTag == "RobotHand")
        {
            RobotHand robotHand = col.gameObject.GetComponent<RobotHand>();
            if (robotHand != null)
            {
                rigidbody.Sleep();
                rigidbody.isKinematic = true;

                isRobotHandWarking = true;

                CameraManager.Transit_RobotHandMoving(robotHand.transform.TransformPoint(0, 30, 30));

                robotHand.parent.animation.Play("Machin_01");

                robotHand.ball = this;

                transform.parent = robotHand.transform;

                SoundManager.PlayEffectSound(eEffectSound.COLLISION_BUILDING, 0);

                SetState(eBallState.RobotHandMoving);
            }
        }
        else if (m_groundTag == "ConveyorBelt")
        {
            SoundManager.PlayEffectSound(eEffectSound.COLLISION_BUILDING, 0);

            Vector3 v = transform.localPosition;
            transform.localPosition = new Vector3(v.x, v.y + 0.1f, v.z);
        }
        // Replay landing mirrors the Fly case, with different targets. Sand and water end the
        // replay in PVP_STOP, skill 507 hands the ball to PVP_FORCEMOVE, and a normal landing
        // enters PVP_BOUND without the velocity cut.
        if (curState == eBallState.PVP_FLY)
        {
            if (m_groundTag == "Object" || m_groundTag == "Fairway" || m_groundTag == "Rough" || m_groundTag == "OB" || m_groundTag == "Green" || m_groundTag == "Bunker" || m_groundTag == "WaterHazard" || m_groundTag == "HoleCup" || m_groundTag == "ConveyorBelt")
            {
                if (GetElapsedTimeInState() > 0.3f)
                {
                    rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                    if (ballEffect != null)
                    {
                        if (GameManager.is_perfect_shot)
                        {
                            ballEffect.EffectOn((int)eBallEffect.FEVER_LANDING);
                        }
                        else
                        {
                            ballEffect.EffectOn((int)eBallEffect.LANDING);
                        }
                    }

                    if (m_groundTag == "Bunker" || (m_groundTag == "Object" && col.gameObject.GetComponent<Pudding>() == null))
                    {

                    }
                    else if (GameManager.is_perfect_shot)
                    {
                        SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_NICESHOT, 0);
                    }

                    if (m_groundTag == "Bunker")
                    {
                        switch (GameManager.theme_code)
                        {
                            case 130000:
                                EffectGenerator.GenerateEffectPrefab(eInGameEffect.DROP_WINTER, transform.position, Vector3.zero, null);
                                break;

                            case 140000:
                                EffectGenerator.GenerateEffectPrefab(eInGameEffect.DROP_CANDY, transform.position, Vector3.zero, null);
                                break;

                            default:
                                EffectGenerator.GenerateEffectPrefab(eInGameEffect.BOUND_BUNKER, transform.position, Vector3.zero, null);
                                break;
                        }

                        SetState(eBallState.PVP_STOP);

                        if (GameManager.DecideShotCamState() == InGameState.NICE_SHOT)
                        {
                            if (GameManager.in_flying_step || GameManager.in_putt_step)
                            {
                                CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling_NiceShot);
                            }
                        }
                        else
                        {
                            if (GameManager.in_flying_step || GameManager.in_putt_step)
                            {
                                CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                            }
                        }

                        rigidbody.Sleep();
                        rigidbody.isKinematic = true;

                        SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_BUNKER, 0);
                    }
                    else if (m_groundTag == "WaterHazard")
                    {
                        EffectGenerator.GenerateEffectPrefab(eInGameEffect.BOUND_WATER, transform.position, Vector3.zero, null);

                        SetState(eBallState.PVP_STOP);

                        if (GameManager.in_flying_step || GameManager.in_putt_step)
                        {
                            CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                        }

                        rigidbody.Sleep();
                        rigidbody.isKinematic = true;

                        SoundManager.PlayEffectSound(eEffectSound.COLLISION_WATER, 0);
                    }
                    else if (GameManager.used_skill_idx == 507 && m_groundTag != "Object" && m_groundTag != "ConveyorBelt" && m_groundTag != "Ceiling" && m_groundTag != "RobotHand") //Arc Shot
                    {
                        SetState(eBallState.PVP_FORCEMOVE);

                        if (GameManager.in_flying_step || GameManager.in_putt_step)
                        {
                            CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                        }

                        rigidbody.isKinematic = true;
                    }
                    //이상으로 2개 Bunker와 WaterHazard는 중지.
                    else
                    {
                        // No speed change here; the bounciness set at PVP_FLY entry governs the
                        // bounce.
                        if (m_groundTag != "Object")
                        {
                            SetState(eBallState.PVP_BOUND);
                        }

                        if (GameManager.DecideShotCamState() == InGameState.NICE_SHOT)
                        {
                            if (GameManager.in_flying_step || GameManager.in_putt_step)
                            {
                                CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling_NiceShot);
                            }
                        }
                        else
                        {

                            if (GameManager.in_flying_step || GameManager.in_putt_step)
                            {
                                CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
                            }
                        }

                        if (m_groundTag == "Fairway")
                        {
                            SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_FAIRWAY, 0);
                        }
                        else if (m_groundTag == "Rough")
                        {
                            SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_ROUGH, 0);
                        }
                        else if (m_groundTag == "Green" && GameManager.selected_club != null && GameManager.selected_club.model_type != eClubModelType.PUTTER)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_GREEN, 0);
                        }

                        if (m_groundTag == "OB" || m_groundTag == "Object")
                        {
                            if (col.gameObject.name.IndexOf("tree", System.StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                SoundManager.PlayEffectSound(eEffectSound.COLLISION_TREE, 0);

                                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.COLLISION, 0.5f);

                                if (CommonDataCenter.is_Vibrate)
                                {
                                    Handheld.Vibrate();
                                }
                            }
                            else if (col.gameObject.name.IndexOf("stone", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                                   col.gameObject.name.IndexOf("mountain", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                                   col.gameObject.name.IndexOf("rock", System.StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                SoundManager.PlayEffectSound(eEffectSound.COLLISION_ROCK, 0);

                                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.COLLISION, 0.5f);

                                if (CommonDataCenter.is_Vibrate)
                                {
                                    Handheld.Vibrate();
                                }
                            }
                            else
                            {
                                SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_FAIRWAY, 0);
                            }
                        }
                        else
                        {
                            SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_FAIRWAY, 0);
                        }
                    }
                }
            }
        }

        // Contacts during scripted replay motion force Discrete detection and only play sounds.
        if(curState == eBallState.PVP_FORCEMOVE || curState == eBallState.PVP_BOUND)
        {
            rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
            if (m_groundTag == "OB" || m_groundTag == "Object")
            {
                if (col.gameObject.name.IndexOf("tree", System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    SoundManager.PlayEffectSound(eEffectSound.COLLISION_TREE, 0);
                }
                else if (col.gameObject.name.IndexOf("stone", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                    col.gameObject.name.IndexOf("mountain", System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    SoundManager.PlayEffectSound(eEffectSound.COLLISION_ROCK, 0);
                }
                else
                {
                    SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_FAIRWAY, 0);
                }
            }
            else if (m_groundTag == "WaterHazard")
            {
                SoundManager.PlayEffectSound(eEffectSound.COLLISION_WATER, 0);
            }
            else
            {
                SoundManager.PlayEffectSound(eEffectSound.LANDING_BALL_FAIRWAY, 0);
            }
        }
    }

    /// <summary>
    /// Runs every physics step while touching. It keeps the ground tag and contact time fresh,
    /// stops the ball on sand, settles bounces after 0.5 s, and while the ball rolls raises drag
    /// with the time spent in the state.
    /// </summary>
    void OnCollisionStay(Collision col)
    {
        m_groundTag = col.gameObject.tag;

        lastDetectionTime = GetElapsedTimeInState();

        if (m_groundTag == "ConveyerBelt")
        {
            return;
        }

        eBallState curState = GetState();
        // Outside replays, staying on sand in any state but Fly and ReadyToShot freezes the ball
        // in Rolling. In replays the same holds for states other than PVP_FLY and PVP_READY_SHOT,
        // but the ball goes to PVP_FORCEMOVE.
        if (!is_PVP_Replay && curState != eBallState.Fly && curState != eBallState.ReadyToShot && m_groundTag == "Bunker")
        {
            SetState(eBallState.Rolling);

            if (GameManager.in_flying_step || GameManager.in_putt_step)
            {
                CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
            }

            rigidbody.Sleep();
            rigidbody.isKinematic = true;
        }
        else if (is_PVP_Replay && curState != eBallState.PVP_FLY && curState != eBallState.PVP_READY_SHOT && m_groundTag == "Bunker")
        {
            SetState(eBallState.PVP_FORCEMOVE);

            if (GameManager.in_flying_step || GameManager.in_putt_step)
            {
                CameraManager.StaticSendMessage(eCameraMessage.Transit_Shot_Bounce_Rolling);
            }

            rigidbody.Sleep();
            rigidbody.isKinematic = true;
        }
        else if (curState == eBallState.Bound)
        {
            // A bounce counts as settled once the ball is still touching more than 0.5 s after
            // Bound began.
            if (GetElapsedTimeInState() > 0.5f)
            {
                SetState(eBallState.Rolling);
            }
        }
        else if (curState == eBallState.PVP_BOUND)
        {
            if (GetElapsedTimeInState() > 0.5f)
            {
                SetState(eBallState.PVP_FORCEMOVE);
            }
        }
        else if(curState == eBallState.Rolling || curState == eBallState.Put_Rolling || curState == eBallState.PVP_ROLLING_PUTT)
        {
            float g_rate = 1;

            Club s_club = GameManager.selected_club;
            // Without a selected club the drag rules are skipped.
            if (s_club == null) return;

            float f = Mathf.Pow(lastDetectionTime, 2);
            // lastDetectionTime was just set to the time in the state, so the cubed term grows
            // angular drag with how long the ball has been rolling. Example: after 2 s, Fairway
            // gives 2 + 8 = 10, Rough 2 + 16 = 18 and other tags 2 + 32 = 34; a wedge doubles
            // each.
            float f3 = Mathf.Pow(lastDetectionTime, 3);

            switch (m_groundTag)
            {
                case "Fairway":
                    rigidbody.angularDrag = (ANGULAR_DRAG_DEFAULT + f3 * 1.0f) * g_rate;
                    break;

                case "Green":
                case "HoleCup":
                    rigidbody.angularDrag = (ANGULAR_DRAG_DEFAULT + f3 * 0.5f) * g_rate;
                    break;

                case "Rough":
                    rigidbody.angularDrag = (ANGULAR_DRAG_DEFAULT + f3 * 2.0f) * g_rate;
                    break;

                default:
                    rigidbody.angularDrag = (ANGULAR_DRAG_DEFAULT + f3 * 4.0f) * g_rate;
                    break;
            }

            if (s_club.model_type == eClubModelType.WEDGE)
            {
                rigidbody.angularDrag *= 2;
            }

            // Putts replace the surface drag with a curve centred on mid_t: both drags are lowest
            // at t = mid_t and rise with (t − mid_t)². Example: an 8-unit putt (mid_t 0.8, b 0.26)
            // at 2.8 s gives drag 0.1 + 4 × 0.26 = 1.14 and angular drag 0.1 + 4 × 0.08 = 0.42.
            if (curState == eBallState.Put_Rolling)
            {
                float rate = Mathf.Abs(lastDetectionTime - mid_t);
                float fr = rate * rate;

                // Slow motion scales the drag terms, the mass and the cup pull by 0.3.
                float r_slow = GameManager.instance.isSlowMo ? 0.3f : 1;

                // Mass is set from saveMass only when the product is non-zero, so a zero saveMass
                // leaves the current mass.
                if (GameManager.instance.saveMass * r_slow != 0)
                {
                    rigidbody.mass = GameManager.instance.saveMass * r_slow;
                }

                rigidbody.angularDrag = a2 + fr * a * r_slow;
                float tt = b2 + fr * b * r_slow;
                if (tt < 0)
                {
                    NSUtils.LOOOG(string.Format("drag : {0:F2}, b2 : {1}, rate : {2}, b : {3}, slow : {4}", tt, b2, fr, b, r_slow));
                }

                rigidbody.drag = tt;

                // Near the cup, within 0.5 on the flat or 0.15 in slow motion, an extra downward
                // acceleration of 12 (3.6 in slow motion) pulls the ball down.
                if (NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, transform.position) < 0.5f * r_slow)
                {
                    rigidbody.AddForce(new Vector3(0f, -12f * r_slow, 0f), ForceMode.Acceleration);
                }
            }
            else if(curState == eBallState.PVP_ROLLING_PUTT)
            {
                // A replay putt resets both drags to their defaults; its body is kinematic and
                // moved by OnUpdate.
                rigidbody.drag = DRAG_DEFAULT;
                rigidbody.angularDrag = ANGULAR_DRAG_DEFAULT;
            }

        }
    }

    private void OnCollisionExit(Collision collisionInfo)
    {
        // Leaving contact also stamps the time, so the 0.15 s airborne rule counts from when the
        // ball left the surface.
        lastDetectionTime = GetElapsedTimeInState();
    }



    /// <summary>
    /// An OB or WaterHazard tag from the last contact is kept even if the ground under the ball now
    /// says otherwise. Other tags are re-read from the ground under the ball's x and z.
    /// </summary>
    public string GetGroundTag()
    {
        if (m_groundTag == "OB" || m_groundTag == "WaterHazard")
        {
            return m_groundTag;
        }

        string tag = string.Empty;

        Ground.IntersectPoint(GetBallPos().x, GetBallPos().z, out tag);

        return tag;
    }

    public static string GetGroundTag_Static()
    {
        return instance.GetGroundTag();
    }

    /// <summary>
    /// Maps the ground tag to a shot result; an empty or unlisted tag gives MAX.
    /// </summary>
    public static eShotResultType GetGroundTagEnum_Static()
    {
        string groundTag = instance.GetGroundTag();

        if(!string.IsNullOrEmpty(groundTag))
        {
            switch(groundTag)
            {
                case "HoleCup": return eShotResultType.HOLE_IN;
                case "Fairway": return eShotResultType.FAIRWAY;
                case "Rough": return eShotResultType.ROUGH;
                case "OB": return eShotResultType.OB;
                case "Green": return eShotResultType.GREEN;
                case "Bunker": return eShotResultType.BUNKER;
                case "WaterHazard": return eShotResultType.WATER_HAZARD;
            }
        }

        return eShotResultType.MAX;
    }
    /// <summary>
    /// Same mapping, but it probes the ground under the ball every time and ignores a remembered OB
    /// or WaterHazard.
    /// </summary>
    public static eShotResultType RayCastGroundTagEnum_Static()
    {
        string groundTag = string.Empty;

        Ground.IntersectPoint(GetBallPos().x, GetBallPos().z, out groundTag);

        if (!string.IsNullOrEmpty(groundTag))
        {
            switch (groundTag)
            {
                case "HoleCup": return eShotResultType.HOLE_IN;
                case "Fairway": return eShotResultType.FAIRWAY;
                case "Rough": return eShotResultType.ROUGH;
                case "OB": return eShotResultType.OB;
                case "Green": return eShotResultType.GREEN;
                case "Bunker": return eShotResultType.BUNKER;
                case "WaterHazard": return eShotResultType.WATER_HAZARD;
            }
        }

        return eShotResultType.MAX;
    }

    public void SetTransparency(float value)
    {
    }

    public void ShotStart()
    {
        if (ballEffect != null)
        {
            ballEffect.EffectOn((int)eBallEffect.SHOT_START);
        }
    }

    /// <summary>
    /// Latches isHoleIn when the ball, shifted by delta, lies in a box within 0.275 of the cup on
    /// each axis. With no delta the box centre is 0.3 below the cup, so the ball must sink: 0.1 or
    /// 0.2 below the cup is inside, but level with it is 0.3 away and outside. With a delta the box
    /// sits at the cup itself. Once latched during a replay, the next call ends the replay in
    /// PVP_STOP.
    /// </summary>
    public void CheckHolein(Vector3 delta = default(Vector3))
    {
        // A putt replay, or a forced-move replay of a shot that did not hole in, re-tests every
        // frame instead of keeping a stale hole-in.
        if(GetState() == eBallState.PVP_ROLLING_PUTT || (GetState() == eBallState.PVP_FORCEMOVE && replay_data.ground != eShotResultType.HOLE_IN))
        {
            isHoleIn = false;
        }

        if(isHoleIn)
        {
            if(is_PVP_Replay)
            {
                SetState(eBallState.PVP_STOP);
            }

            return;
        }
        else
        {
            Vector3 ballpos = transform.localPosition + delta;
            Vector3 holepos = Ground.HOLECUP_POSITION;

            if (delta.sqrMagnitude == 0)
            {
                holepos.y -= 0.3f;
            }

            float balloffset_h = 0.05f; //ball size offset ball(0.04572) + hole_radius(0.225) 
            float balloffset_v = 0.225f; //ball size offset ball(0.04572) + hole_radius(0.225) 

            // Each axis is tested on its own, so the region is a box, not a sphere; more than
            // 0.275 on any one axis fails the test.
            if (Mathf.Abs(ballpos.x - holepos.x) > (balloffset_h + balloffset_v))
            {
            }
            else if (Mathf.Abs(ballpos.y - holepos.y) > (balloffset_h + balloffset_v))
            {
            }
            else if (Mathf.Abs(ballpos.z - holepos.z) > (balloffset_h + balloffset_v))
            {
            }
            else
            {
                // A hole-in ends auto-putting.
                if (GameManager.instance.isRunAutoPutting) GameManager.instance.isRunAutoPutting = false;
                isHoleIn = true;
            }
        }
    }

    /// <summary>
    /// Auto-putting reach is the club's base length plus the enchant bonus, plus a mental term that
    /// approaches 600 × inc_value, minus a quarter of power × dec_value. Example: base 1.0, bonus
    /// 0.2, mental 200 with inc 0.002 adds 200 × 0.002 × 600 / 800 = 0.3, and power 40 with dec
    /// 0.01 removes 0.1, giving 1.4. A ball within 1.4 on the flat returns true.
    /// </summary>
    public bool CheckAutoPutting()
    {
        float distHole = NSUtils.GetDistance2D(transform.localPosition, Ground.HOLECUP_POSITION);

        int mentality = GameManager.myAbility(eAbility.MENTAL);
        int control = GameManager.myAbility(eAbility.CONTROL);
        int power = GameManager.myAbility(eAbility.POWER);

        float value = CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_AUTO_PUTTING_LENGTH);

        InGameStatVars autoPuttingLengthVars = Global_InGameStatVarsTable.GetVars(eEnchantBonusType.GB_INC_AUTO_PUTTING_LENGTH);

        Global_BaseClubItemInfo itemInfo = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(GameManager.selected_club.item_index);

        float dist = itemInfo.auto_putting_length + value + mentality * autoPuttingLengthVars.inc_value * 600f / (600 + mentality) - power * autoPuttingLengthVars.dec_value / 4f;

        if (distHole <= dist)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts a replay. It stores the record, copies its start and end points, moves the ball to
    /// the start, clears all effects and sends the ball to the putt or shot ready state according
    /// to the recorded club type. is_PVP_Replay is set last.
    /// </summary>
    public void Activate_PVP_Replay(SC_UserShotResultNotify user_replay_data)
    {
        replay_data = user_replay_data;

        start_pos = new Vector3(replay_data.spos.x, replay_data.spos.y, replay_data.spos.z);
        end_pos = new Vector3(replay_data.epos.x, replay_data.epos.y, replay_data.epos.z);

        // A hole-in target is raised 0.35. The flat distance checks in the scripted states ignore
        // this, but LookAt and the PVP_FLY pull use the full vector.
        if (user_replay_data.ground == eShotResultType.HOLE_IN)
        {
            end_pos.y += 0.35f;
        }

        SetBallPos(start_pos);

        EffectGenerator.DestroyAllEffect();

        Global_BaseClubItemInfo clubItem = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(user_replay_data.clubIndex);

        // A putter replay freezes Y and uses Discrete detection; a record whose club is not in the
        // table takes the shot path.
        if (clubItem != null && ClubListTable.GetClubByTableIndex(clubItem.club_detail_kind_cd).model_type == eClubModelType.PUTTER)
        {
            rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
            GameManager.ball.SendMessage(eBallMessage.TRANSIT_PVP_READY_PUTT);

            if (instance.rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
            {
                instance.rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
            }
        }
        else
        {
            GameManager.ball.SendMessage(eBallMessage.TRANSIT_PVP_READY_SHOT);
        }

        is_PVP_Replay = true;
    }

    public void BallWakeUp()
    {
        rigidbody.WakeUp();
        rigidbody.isKinematic = false;
    }

    /// <summary>
    /// Only a non-putt whose body is awake and dynamic is redirected; otherwise nothing happens.
    /// </summary>
    public void Drop_ReplayBall(bool is_putting = false)
    {
        if(is_putting == false)
        {
            if (rigidbody.IsSleeping() == false && rigidbody.isKinematic == false)
            {
                rigidbody.velocity = Cal_DropVelocity();
                NSUtils.Log("STOP!!! DROP_REPLAYBALL", eHTMLColor.fuchsia);
            }
        }
    }

    /// <summary>
    /// Moves the ball back along the shot line and up, then returns a flat velocity: the current
    /// horizontal velocity × 1.2 if it is under 10, otherwise 10 along the shot direction. Example:
    /// with start at the origin and end (0, 0, −50), vel is (0, −5, −10) and the ball is placed at
    /// (0, 5, −40); a current flat speed of 4 returns 4.8 in the same direction. The result's y is
    /// zero, so gravity supplies the fall.
    /// </summary>
    Vector3 Cal_DropVelocity()
    {
        float S_DROP_SPEED = 10.0f;

        Vector3 vel = (end_pos - start_pos).normalized * S_DROP_SPEED;

        vel.y = -S_DROP_SPEED * 0.5f;

        SetBallPos(end_pos - vel);

        ballEffect.Reset_Trail();
        transform.eulerAngles = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        Vector3 dp = rigidbody.velocity;
        dp.y = 0;

        if (dp.sqrMagnitude < S_DROP_SPEED * S_DROP_SPEED)
        {
            return dp * 1.2f;
        }

        vel.y = 0;
        return vel.normalized * S_DROP_SPEED;
    }

    /// <summary>
    /// Ends a replay from outside. It sleeps the body, releases the constraints, forces Discrete
    /// and enters PVP_STOP, which sends the stop or skip message and either freezes the ball or
    /// places it in the cup.
    /// </summary>
    public void Stop_PVP_Replay(bool is_skip_ = false)
    {
        instance.rigidbody.Sleep();
        instance.rigidbody.constraints = RigidbodyConstraints.None;
        if (instance.rigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete)
        {
            instance.rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
        }

        NSUtils.Log("STOP!!! STOP_REPLAY", eHTMLColor.magenta);
        // Set before the state change, so PVP_STOP sends the message for this stop.
        is_skip = is_skip_;
        SetState(eBallState.PVP_STOP);

        is_PVP_Replay = false;
    }

    public void Init()
    {

    }
    public void EffectOn(int ti)
    {

    }
    public void EffectOff(int ti)
    {

    }
    public void EffectReset()
    {

    }

    /// <summary>
    /// Editor gizmos during flight: the blue box is the expected landing area, the yellow line runs
    /// from the shot start to it, and the black box and line mark shot_hit_point. The offset rule
    /// follows CalcBallVelocity, except that the bonus is added for putts too, center always uses
    /// current_angle, and wantAngle is whatever the last launch left.
    /// </summary>
    void OnDrawGizmos()
    {
        if (isDrawGizimo)
        {
            float dloss = 0;
            Vector3 center = Vector3.zero;
            Vector3 shot_end_pos = Vector3.zero;

            float timing_value = GameManager.timing_value;
            if (timing_value != 0)
            {
                if (timing_value >= -1 && timing_value <= 1)
                {
                    dloss = Mathf.Abs(timing_value) * (GameManager.landing_value * 0.5f);
                }
                else
                {
                    if (timing_value < 0)
                    {
                        timing_value++;
                    }
                    else if (timing_value > 0)
                    {
                        timing_value = timing_value - 1f;
                    }

                    float BornusValue = Mathf.Min(GameManager.decided_shot_distance * 0.2f, 30);
                    dloss = Mathf.Abs(timing_value) * (GameManager.landing_value * 0.5f) + BornusValue;
                }
                center = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, GameManager.decided_shot_distance, GameManager.current_angle);

                shot_end_pos = NSUtils.CalcLandingPosFromDistance(center, dloss, wantAngle);

                shot_end_pos = Ground.IntersectPoint(shot_end_pos.x, shot_end_pos.z);
            }
            else
            {
                shot_end_pos = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, GameManager.decided_shot_distance, GameManager.current_angle);
                shot_end_pos = Ground.IntersectPoint(shot_end_pos.x, shot_end_pos.z);
            }

            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(shot_end_pos, new Vector3(GameManager.landing_value * 0.5f, 5, GameManager.landing_value * 0.5f));

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(GameManager.shot_start_pos, shot_end_pos);

            Gizmos.color = Color.black;

            Gizmos.DrawWireCube(GameManager.shot_hit_point, new Vector3(GameManager.landing_value, 5, GameManager.landing_value));

            Vector3 sp = GameManager.shot_hit_point;
            sp.y++;
            Gizmos.DrawLine(GameManager.shot_start_pos, sp);
        }
    }
}
