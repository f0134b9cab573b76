/*
 * A physics test ball driven by a ball state machine, which repeatedly putts or shoots from the
 * origin and records how far it travels. Each run launches along the -Z axis at elevation angle
 * vangle with speed vvalue, and lets collisions move the state through Bound and Rolling. Each run
 * ends in Stop once the speed falls below a threshold. At Stop the flat distance in yards is
 * logged. After TEST_COUNT runs the mean decides whether to raise the speed or take the next
 * angle. The ball deactivates itself when the angle list runs out. Static accessors expose the
 * single live instance.
 */
using System;
using System.Collections.Generic;
using Shared;
using UnityEngine;

public class FakeBall : StateMachine<eBallState, eBallMessage>
{
    /// <summary>
    /// Assigned in Start and cleared in OnDestroy, so the static getters only work while a FakeBall
    /// is alive.
    /// </summary>
    private static FakeBall instance;

    #region constant

    /// <summary>
    /// Speed below which Fly, Bound and Rolling count as stopped.
    /// </summary>
    private static readonly float BALL_SPEED_LIMIT = 0.8f;

    /// <summary>
    /// Lower stop threshold for Put_Rolling, so putts can creep further before a run ends.
    /// </summary>
    private static readonly float PUTT_ROLLING_SPEED_LIMIT = 0.1f;

    private static readonly float DRAG_DEFAULT = 0.2f;

    private static readonly float ANGULAR_DRAG_DEFAULT = 2.0f;

    #endregion

    #region private variable
    
    private int m_bounceCount = 0;

    private string m_groundTag = string.Empty;

    #endregion

    #region test



    /// <summary>
    /// Launch elevation in degrees and launch speed for the current test; the Stop handling changes
    /// them between batches.
    /// </summary>
    float vangle = 12.0f;
    float distance_hole = float.MaxValue;
    float vvalue = 2.0f;


    /// <summary>
    /// Counts the runs in the current batch; it goes up each time ReadyToShot or ReadyToPut is
    /// entered.
    /// </summary>
    int CURRENT_TEST_N = 0;
    int TEST_COUNT = 5;

    List<float> angle_list = new List<float>();
    List<float> dist_list = new List<float>();
    #endregion

    // Use this for initialization
    void Start()
    {
        // Seeding the list with 0 and removing it at once sets the first angle to 0 and leaves the
        // angle list empty, so the first batch that averages 45 yards or more deactivates the
        // ball.
        instance = this;
        angle_list.Add(0.0f);
        vangle = angle_list[0];
        angle_list.RemoveAt(0);
        vvalue = 3.0f;
        CURRENT_TEST_N = 0;
        dist_list.Clear();
        Initialize(eBallState.ReadyToPut/* this is initial state */, false);
    }

    void OnDestroy()
    {
        instance = null;
    }
    
    // Called when enter state.
    protected override void OnEnter(eBallState state)
    {
        switch (state)
        {
            #region Stop state

            case eBallState.Stop:
                {
                    // The 2D distance from the origin of local position, converted to yards, is
                    // logged for every run, including runs in the middle of a batch.
                    dist_list.Add( NSUtils.GetDistance2D(Vector3.zero, this.transform.localPosition) * constants.METER_TO_YARD);
                    // The batch is judged once the counter reaches TEST_COUNT (5). With distances
                    // 40, 42, 44, 46 and 48, the mean is 44, which is below 45, so vvalue rises by
                    // 1 and the same angle is tried again.
                    if (CURRENT_TEST_N >= TEST_COUNT)
                    {
                        float sum = 0;
                        for (int i = 0; i < dist_list.Count; i++)
                        {
                            sum += dist_list[i];
                        }
                        if (sum / dist_list.Count >= 45f)
                        {
                            // A mean of 45 or more with no angles left disables the object and
                            // returns before the counter and log are reset.
                            if (angle_list.Count <= 0)
                            {
                                gameObject.SetActive(false);
                                return;
                            }
                            vangle = angle_list[0];
                            angle_list.RemoveAt(0);
                            vvalue = 10.0f;
                        }
                        else
                        {
                            vvalue += 1.0f;
                        }
                        CURRENT_TEST_N = 0;
                        dist_list.Clear();
                    }
                }
                break;
            #endregion
            #region ReadyToShot state

            case eBallState.ReadyToShot:
                {
                    // 날아간 볼의 상태를 초기화한다.
                    this.rigidbody.position = Vector3.zero + Vector3.up * 0.05f;
                    // Drag and angular drag go back to their defaults because the Rolling and putt
                    // handlers raise them during a run.
                    this.rigidbody.drag = DRAG_DEFAULT;
                    this.rigidbody.angularDrag = ANGULAR_DRAG_DEFAULT;

                    // 잠시 기다렸다가 날아간다.
                    this.transform.position = this.rigidbody.position;
                    // Sleeping the body keeps it still at the tee for the 0.5 second wait in
                    // OnUpdate.
                    this.rigidbody.Sleep();

                    CURRENT_TEST_N++;
                }
                break;
            #endregion
            #region Fly state

            case eBallState.Fly:
                // The direction is (0, sin, -cos) of the elevation, scaled by vvalue: angle 0 with
                // speed 3 gives (0, 0, -3).
                Vector3 startVelocity = new Vector3(0.0f, Mathf.Sin(vangle * Mathf.Deg2Rad), -Mathf.Cos(vangle * Mathf.Deg2Rad));
                startVelocity *= vvalue;
                this.rigidbody.velocity = startVelocity;

                // Bounce counter reset for the new flight; nothing else in this class reads it.
                m_bounceCount = 0;
                break;
            #endregion
            #region Bound state

            case eBallState.Bound:
                break;
            #endregion
            #region Rolling state

            case eBallState.Rolling:
                break;
            #endregion


            case eBallState.ReadyToPut:
                {
                    // 날아간 볼의 상태를 초기화한다.
                    this.rigidbody.position = Vector3.zero + Vector3.up * 0.05f;
                    this.rigidbody.drag = DRAG_DEFAULT;
                    this.rigidbody.angularDrag = ANGULAR_DRAG_DEFAULT;
                    // Gravity is switched on explicitly before a putt; the shot reset above leaves
                    // useGravity as it was.
                    this.rigidbody.useGravity = true;

                    // 잠시 기다렸다가 날아간다.
                    this.transform.position = this.rigidbody.position;
                    this.rigidbody.Sleep();
                    CURRENT_TEST_N++;
                }
                break;
            case eBallState.Put_Rolling:
                {
                    // Discrete collision detection is used for the putt roll.
                    this.rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;

                    Vector3 putVelocity = new Vector3(0.0f, Mathf.Sin(vangle * Mathf.Deg2Rad), -Mathf.Cos(vangle * Mathf.Deg2Rad));
                    putVelocity *= vvalue;
                    this.rigidbody.velocity = putVelocity;

                    // Hole distance reset to its largest value for each putt; nothing else in this
                    // class reads it.
                    distance_hole = float.MaxValue;
                }
                break;
        }
    }

    // Called each updateing time.
    protected override void OnUpdate()
    {
        eBallState state = GetState();

        switch (state)
        {
            // A stopped ball goes straight back to ReadyToShot, so every run after the first is a
            // shot, even though Start begins with a putt.
            case eBallState.Stop:
                SetState(eBallState.ReadyToShot);
                break;
            case eBallState.ReadyToShot:
                {
                    // Half a second at the tee before launch.
                    if (GetElapsedTimeInState() > 0.5f)
                    {
                        SetState(eBallState.Fly);
                    }
                }
                break;
            case eBallState.ReadyToPut:
                {
                    if (GetElapsedTimeInState() > 0.5f)
                    {
                        SetState(eBallState.Put_Rolling);
                    }
                }
                break;
            #region Fly state

            case eBallState.Fly:
                {
                    // Checked before the lift below, so a flight that is slow enough ends at once.
                    if (this.rigidbody.velocity.magnitude < BALL_SPEED_LIMIT)
                    {
                        this.rigidbody.Sleep();
                        SetState(eBallState.Stop);
                        return;
                    }

                    // While the ball still rises, an upward acceleration of 7 scaled by frame time
                    // is added, which lengthens the climb.
                    if (this.rigidbody.velocity.y > 0.0f)
                    {
                        this.rigidbody.AddForce(new Vector3(0.0f, 7.0f, 0.0f) * Time.deltaTime, ForceMode.Acceleration);
                    }
                }
                break;
            #endregion
            #region Bound state

            case eBallState.Bound:
            case eBallState.Rolling:
                {
                    if (this.rigidbody.velocity.magnitude < BALL_SPEED_LIMIT)
                    {
                        this.rigidbody.Sleep();
                        SetState(eBallState.Stop);
                        return;
                    }
                }
                break;
            #endregion

            case eBallState.Put_Rolling:
                {
                    if (this.rigidbody.velocity.magnitude < PUTT_ROLLING_SPEED_LIMIT)
                    {
                        this.rigidbody.Sleep();
                        SetState(eBallState.Stop);
                        return;
                    }
                }
                break;
        }
    }

    // Called when exit state.
    protected override void OnExit(eBallState state)
    {

    }

    // Called any message.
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
            case eBallMessage.Transit_Stop:
                SetState(eBallState.Stop);
                break;
			case eBallMessage.Transit_ReadyToPut:
				SetState(eBallState.ReadyToPut);
				break;
			case eBallMessage.Transit_Put_Rolling:
				SetState(eBallState.Put_Rolling);
				break;
            default:
                break;
        }
    }

    // Get the ball's position.
    public static Vector3 GetBallPos()
    {
        // Throws if called before Start or after the ball is destroyed, because instance is null
        // then.
        return instance.transform.position;
    }

    public static Vector3 GetBallVel()
    {
        return instance.rigidbody.velocity;
    }

    private void OnCollisionEnter(Collision col)
    {
        // The tag of the latest contact, whether from entering or staying, is kept for
        // GetGroundTag.
        m_groundTag = col.gameObject.tag;
        if (GetState() == eBallState.Fly)
        {
            // Only these surface tags end a flight; contact with any other tag leaves the state at
            // Fly.
            if (m_groundTag == "Object" || m_groundTag == "Fairway" || m_groundTag == "Rough" || m_groundTag == "OB" || m_groundTag == "Green" || m_groundTag == "Bunker" || m_groundTag == "WaterHazard" || m_groundTag == "HoleCup")
            {
                // Contacts in the first 0.3 seconds of flight are ignored so that touching the tee
                // surface does not end the flight.
                if (GetElapsedTimeInState() > 0.3f)
                {
                    // Bunker and water stop the ball dead by moving to Rolling and sleeping it;
                    // other surfaces bounce.
                    if (m_groundTag == "Bunker")
                    {
                        SetState(eBallState.Rolling);
                        this.rigidbody.Sleep();
                    }
                    else if (m_groundTag == "WaterHazard")
                    {
                        SetState(eBallState.Rolling);
                        this.rigidbody.Sleep();
                    }
                    else
                    {
                        SetState(eBallState.Bound);
                    }
                }
            }
        }
    }

    private void OnCollisionStay(Collision col)
    {
        m_groundTag = col.gameObject.tag;
        // In every state except Fly, resting on a bunker sets Rolling and sleeps the body on each
        // contact frame.
        if (GetState() != eBallState.Fly && m_groundTag == "Bunker")
        {
            SetState(eBallState.Rolling);
            this.rigidbody.Sleep();
        }
        else if (GetState() == eBallState.Bound)
        {
            // Contact that lasts over 0.5 seconds in Bound turns the bounce into a roll.
            if (GetElapsedTimeInState() > 0.5f)
            {
                SetState(eBallState.Rolling);
            }
        }
        else if (GetState() == eBallState.Rolling)
        {
            float val_temp = 1.0f;

            // An angle of exactly 44 degrees uses a fixed drag of 100 in place of the per-surface
            // angular drag below.
            if (vangle == 44f)
            {
                this.rigidbody.drag = 100;
            }
            else if (m_groundTag == "Fairway")
            {
                // Angular drag grows with the square of the time spent rolling, at a rate set by
                // the surface: 2 seconds on Fairway gives 2 + 4 × 0.3 = 3.2, on Green 4.0 and on
                // Rough 10.0. Other tags leave it unchanged.
                this.rigidbody.angularDrag = (ANGULAR_DRAG_DEFAULT + (GetElapsedTimeInState() * GetElapsedTimeInState() * 0.3f)) * val_temp;
            }
            else if (m_groundTag == "Green" || m_groundTag == "HoleCup")
            {
                this.rigidbody.angularDrag = (ANGULAR_DRAG_DEFAULT + (GetElapsedTimeInState() * GetElapsedTimeInState() * 0.5f)) * val_temp;
            }
            else if (m_groundTag == "Rough")
            {
                this.rigidbody.angularDrag = (ANGULAR_DRAG_DEFAULT + (GetElapsedTimeInState() * GetElapsedTimeInState() * 2.0f)) * val_temp;
            }
        }
        else if (GetState() == eBallState.Put_Rolling)
        {
            // On a putt both drags grow with the fourth power of the time spent rolling: at 2
            // seconds, 16 × 0.006 adds 0.096, giving angular drag 2.096 and drag 0.296.
            float val_temp = GetElapsedTimeInState() * GetElapsedTimeInState() * GetElapsedTimeInState() * GetElapsedTimeInState();
            this.rigidbody.angularDrag = 2.0f + (val_temp * 0.006f);
            this.rigidbody.drag = 0.2f + (val_temp * 0.006f);

        }
    }

    public string GetGroundTag()
    {
        return m_groundTag;
    }
}
