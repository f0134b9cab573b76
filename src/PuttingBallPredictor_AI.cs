/*
 * Simulates a putt with a physics ball whose trail serves as the on-green guide line. Activate
 * places the ball 0.05 above the shot start and computes how far the guide may run. FixedUpdate
 * holds the ball there for 0.3 seconds, launches it toward the aim, and hides and freezes it once
 * it has travelled guideDistance. While the ball touches the ground, OnCollisionStay raises its
 * drag over time and pulls it down near the cup.
 */
using UnityEngine;
using System.Collections;

public class PuttingBallPredictor_AI : MonoBehaviour
{
    public enum PredictorType
    {
        Nothing,
        Start,
        Update,
        Stop
    }
    private bool isActivated = false;
    private Vector3 prevBallPosition = Vector3.zero;
    private float activatedTime = 0f;
    private int leftCount = 0;
    private bool isCoroutineActive = false;
    private TrailRenderer trailRenderer;

    /// <summary>
    /// Start waits and then launches, Update measures the distance travelled, and Nothing does no
    /// work; Activate sets Start.
    /// </summary>
    private PredictorType type = PredictorType.Nothing;
    private float timeDelta = 0f;
    private float ballDistance = 0f;
    private float guideDistance = 0f;

    void Awake()
    {
        trailRenderer = gameObject.GetComponent<TrailRenderer>();
        if (trailRenderer == null)
        {

        }
    }

    void FixedUpdate()
    {
        if (type == PredictorType.Nothing) return;

        switch (type)
        {
            case PredictorType.Start:
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so the 0.3 second hold
                // counts physics steps.
                timeDelta += Time.deltaTime;
                if (timeDelta >= 0.3f)
                {
                    ballDistance = 0f;
                    // Distance is measured from the shot start, and activatedTime restarts the
                    // drag ramp used in OnCollisionStay.
                    prevBallPosition = GameManager_AI.shot_start_pos;
                    activatedTime = Time.time;
                    rigidbody.drag = 0.2f;
                    rigidbody.angularDrag = 2f;
                    rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                    // A long trail time keeps the whole path visible.
                    trailRenderer.time = 10000f;
                    float distance = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager_AI.shot_start_pos);
                    // Strength is the share of the maximum distance that the hole lies away,
                    // capped at 1; for example, a hole 4 away with a maximum of 10 gives 0.4.
                    float rate = Mathf.Clamp01(distance / GameManager_AI.shot_max_distance);
                    Shared.Club club = GameManager_AI.selected_club;
                    Vector3 playerPredictVelocity = new Vector3(0.0f, Mathf.Sin(club.shot_vangle * Mathf.Deg2Rad), -Mathf.Cos(club.shot_vangle * Mathf.Deg2Rad));
                    double velocity = rate * GameManager_AI.shot_max_distance * 1.093613f;
                    // Solves A·v² + B·v + C = velocity for v with the positive root, using the
                    // club's coefficients and velocity scaled by 1.093613 yards per meter. For
                    // instance, A = 1, B = 0, C = 0 and a velocity of 4.37 give v ≈ 2.09. The unit
                    // direction from shot_vangle, pointing along -z, is scaled by v and rotated by
                    // the aim angle.
                    double dmag = (-club.B + System.Math.Sqrt(((club.B * club.B) - (4.0 * club.A * (club.C - velocity))))) / (2.0 * club.A);
                    playerPredictVelocity *= (float)dmag;
                    rigidbody.velocity = NSUtils.RotateVectorYAxis(playerPredictVelocity, GameManager_AI.current_angle);
                    if (trailRenderer != null)
                    {
                        type = PredictorType.Update;
                    }
                    else
                    {
                        type = PredictorType.Nothing;
                    }
                }

                else
                {
                    // The ball is pinned above the start on each step until launch, so physics
                    // cannot move it during the hold.
                    rigidbody.position = GameManager_AI.shot_start_pos + (Vector3.up * 0.05f);
                }

                break;

            case PredictorType.Update:

                // Adds the length of this step's movement, which is the previous position minus
                // the current one.
                prevBallPosition -= transform.localPosition;
                ballDistance += prevBallPosition.magnitude;

                prevBallPosition = transform.localPosition;

                // Hiding the mesh and freezing the body ends the guide; the trail renderer is left
                // alone, so the drawn line stays.
                if (ballDistance >= guideDistance)
                {
                    gameObject.GetComponent<MeshRenderer>().enabled = false;
                    rigidbody.isKinematic = true;
                    type = PredictorType.Nothing;
                }

                break;
        }
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        transform.localPosition = GameManager_AI.shot_start_pos + (Vector3.up * 0.05f);
        rigidbody.isKinematic = false;
        rigidbody.Sleep();
        gameObject.GetComponent<MeshRenderer>().enabled = true;
        ballDistance = 0f;
        timeDelta = 0f;
        // A zero trail time clears the old line before the new launch.
        trailRenderer.time = 0f;
        isActivated = true;
        type = PredictorType.Start;

        Shared.InGameStatVars putting_guide_line_extended = Shared.Global_InGameStatVarsTable.GetVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE);

        Shared.Global_BaseClubItemInfo base_putter_item_info = Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(GameManager_AI.selected_club.item_index);
        guideDistance = base_putter_item_info.putting_guide_length;                                                                                 // 담당기획님 오더
        guideDistance += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH);                                       // 장비강화수치 적용값
        // Mental m adds inc_value·600·m/(600+m), which grows toward 600·inc_value as m rises, and
        // power subtracts power·dec_value/4. For example, base 3, mental 200, inc 0.01, power 40,
        // dec 0.01, skill 0.1 and no other bonuses give (3 + 1.5 − 0.1) × 0.9 = 3.96.
        guideDistance += GameManager_AI.myAbility(Shared.eAbility.MENTAL) * putting_guide_line_extended.inc_value * 600 / (600 + GameManager_AI.myAbility(Shared.eAbility.MENTAL)) - GameManager_AI.myAbility(Shared.eAbility.POWER) * putting_guide_line_extended.dec_value / 4;      // 멘탈/집중력수치 적용값
        guideDistance *= (1.0f - CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_PUTTING_GUIDE_LENGTH_SKILL));       // 스킬 적용값
        guideDistance += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BUFF);                  // 버프 적용값
        guideDistance = Mathf.Clamp(guideDistance, 0, guideDistance);                   // 0보다 작게 만들지는 않는다
    }

    private IEnumerator Activate_internel()
    {
        yield return new WaitForSeconds(0.3f);
        if (!isActivated)
            yield break;

        isCoroutineActive = true;
        activatedTime = Time.time;
    }

    public void Deactivate()
    {
        isActivated = false;
        activatedTime = 0f;
        // type is left as it is; the next Activate resets it to Start.
        rigidbody.Sleep();
        rigidbody.isKinematic = true;
        gameObject.SetActive(false);
    }

    void OnCollisionStay(Collision col)
    {
        if (!isActivated)
            return;

        // Time since launch. Drag rises with its fourth power, so after 5 seconds both drag values
        // gain 625 × 0.006 = 3.75.
        float duration = Time.time - activatedTime;
        float durationSQ4th = duration * duration * duration * duration;

        rigidbody.angularDrag = 2f + durationSQ4th * 0.006f;
        rigidbody.drag = 0.2f + durationSQ4th * 0.006f;

        if (NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, transform.localPosition) < 0.5f)
        {
            // 마지막으로 0.5미터 남았을땐, 홀컵으로 떨어진다.
            rigidbody.AddForce(new Vector3(0f, -12f, 0f), ForceMode.Acceleration);
        }
    }
}
