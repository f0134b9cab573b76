/*
 * Previews a putt by launching a physics ball and letting its trail draw the path until the ball
 * has rolled a set guide distance. Activate resets the ball, computes that distance and enters
 * Start. FixedUpdate holds the ball for 0.3 s, launches it along the current aim, then adds up its
 * travel until the distance is reached and freezes it. OnCollisionStay reshapes drag while the
 * ball rolls.
 */
using UnityEngine;
using System.Collections;
using Shared;

public class PuttingBallPredictor : MonoBehaviour
{
	public enum PredictorType
	{
		Nothing,
		Start,
		Update,
		Stop
	}

	private bool isActivated = false;
	private float activatedTime = 0;
	private Vector3 prevBallPosition = Vector3.zero;
	private int leftCount = 0;
	private bool isCoroutineActive = false;

	private float div_num = 1.5f;
	// 그래프 정점 좌표:mid_t(a, b)
	private float a = 0.08f;
	/// <summary>
	/// a and b scale the squared time offset that is added to angular drag and drag. a2 and b2 are
	/// the base values. b is reset at every launch.
	/// </summary>
	private float b = 0.10f;
	// 멀리날리는 공 그래프
	private float a2 = 0.1f;
	private float b2 = 0.1f;

	private TrailRenderer trailRenderer;
	PuttingBallPredictor.PredictorType type = PuttingBallPredictor.PredictorType.Nothing;

	float timeDelta = 0;
	float ballDistance = 0;
	float guideDistance = 0;
	float mid_t = 0;
	void Awake()
	{
		trailRenderer = gameObject.GetComponent<TrailRenderer>();
	}
	
	void FixedUpdate()
	{
		if (type == PuttingBallPredictor.PredictorType.Nothing) return;

		switch(type)
		{
			case PuttingBallPredictor.PredictorType.Start:
			timeDelta += Time.deltaTime;

			// Until the hold ends, the ball is pinned just above the shot start.
			if (timeDelta >= 0.3f)
			{
				ballDistance = 0;
				prevBallPosition = GameManager.shot_start_pos;
				activatedTime = Time.time;
				rigidbody.drag = 0.2f;
				rigidbody.angularDrag = 2.0f;
				rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
				trailRenderer.time = 10000f;
				// 멀수록 공이 빠르도록
				float distance = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos);
				float power = Mathf.Clamp01(distance / GameManager.shot_max_distance);
				Club club = GameManager.selected_club;
				Vector3 dir = new Vector3(0, Mathf.Sin(club.shot_vangle * Mathf.Deg2Rad), -Mathf.Cos(club.shot_vangle * Mathf.Deg2Rad));
				double raw_distance = power * GameManager.shot_max_distance;
				// Solves A t^2 + B t + C = raw_distance with the quadratic formula. The result t
				// is the launch speed whose modeled carry matches the distance to the cup, capped
				// at the maximum shot distance.
				double t = (-club.B + System.Math.Sqrt(club.B * club.B - 4 * club.A * (club.C - (raw_distance)))) / (2 * club.A);
				dir = dir * (float)t;

				dir /= div_num;
				rigidbody.velocity = NSUtils.RotateVectorYAxis(dir, GameManager.current_angle);

				// For a 5 unit putt, mid_t is 0.5 s and b is 0.32. b reaches zero at 21 units and
				// is negative beyond that.
				mid_t = Mathf.Clamp01((float)raw_distance / 10);
																b = -0.020f * (float)raw_distance + 0.42f;

				if (trailRenderer != null)
				{
					type = PuttingBallPredictor.PredictorType.Update;
				}
				else
				{
					type = PuttingBallPredictor.PredictorType.Nothing;
				}
			}
			else
			{
				rigidbody.position = GameManager.shot_start_pos + Vector3.up * 0.05f;
			}
			break;

			case PuttingBallPredictor.PredictorType.Update:
			prevBallPosition -= transform.localPosition;
			ballDistance += prevBallPosition.magnitude;
			prevBallPosition = transform.localPosition;
			
			if (ballDistance >= guideDistance)
			{
				gameObject.GetComponent<MeshRenderer>().enabled = false;

				rigidbody.isKinematic = true;

				type = PuttingBallPredictor.PredictorType.Nothing;
			}

			break;
		}
	}

	public void Activate()
	{
		gameObject.SetActive(true);
		transform.localPosition = GameManager.shot_start_pos + Vector3.up * 0.05f;

		rigidbody.isKinematic = false;
		rigidbody.Sleep();

		GetComponent<MeshRenderer>().enabled = true;
		ballDistance = 0;
		timeDelta = 0;

		trailRenderer.time = 0.0f;

		isActivated = true;

		type = PuttingBallPredictor.PredictorType.Start;

		InGameStatVars consumeStatVars = Global_InGameStatVarsTable.GetVars(eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH);
		Club selectedClub = GameManager.selected_club;
		Global_BaseClubItemInfo bc = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(selectedClub.item_index);
		guideDistance = bc.putting_guide_length;
		// 가이드 라인 증가
		guideDistance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH);

		// Mental adds a bonus that levels off as mental grows: mental 100 with inc_value 0.01
		// gives about 0.86. Power subtracts a quarter of power times dec_value.
		guideDistance += (GameManager.myAbility(eAbility.MENTAL) * consumeStatVars.inc_value) * 600f / (600f + GameManager.myAbility(eAbility.MENTAL))
						- (GameManager.myAbility(eAbility.POWER) *	consumeStatVars.dec_value) / 4f;
		guideDistance *= (1 - CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_PUTTING_GUIDE_LENGTH_SKILL)); // 퍼팅 가이드 라인 감소 (음수)
		// 임시 버퍼 증가
		guideDistance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH_BUFF);
		guideDistance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_CON_PUTTING_GUIDE_LENGTH_SKILL);
		// This only raises a negative length to zero.
		guideDistance = Mathf.Clamp(guideDistance, 0f, guideDistance);
	}
	private IEnumerator Activate_internel()
	{
		yield return new WaitForSeconds(0.3f);

		if (isActivated == false)
			yield break ;

		isCoroutineActive = true;

		activatedTime = Time.time;
	}

	public void Deactivate()
	{
		isActivated = false;
		activatedTime = 0;
		rigidbody.Sleep();
		rigidbody.isKinematic = true;
		gameObject.SetActive(false);
	}

	void OnCollisionStay(Collision col)
	{
		if (isActivated == false)
			return ;

			// Drag is lowest mid_t seconds after launch and rises with the square of the time
			// offset. With mid_t 0.5 and b 0.32, drag at 1.5 s is 0.1 + 1 * 0.32 = 0.42. Slow
			// motion cuts the rise to 0.3 of that.
			float rate = Mathf.Abs(Time.time - activatedTime - mid_t);
		float a_rate = rate * rate;
		float speed_rate = GameManager.instance.isSlowMo ? 0.3f : 1;
		rigidbody.angularDrag = a2 + (a_rate * a* speed_rate);
		float value = (b2 + (a_rate * b* speed_rate));
		// A negative value is only logged, and the previous drag stays in place.
		if (value < 0)
		{
			NSUtils.LOOOG(string.Format("drag : {0:F2}, b2 : {1}, rate : {2}, b : {3}, slow : {4}", value, b2, a_rate, b, speed_rate));
		}
		else
			rigidbody.drag = value;

		// Within 0.5 units of the cup, each contact step adds a downward acceleration of 12.
		if (NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, transform.localPosition) < 0.5f)
		{
			rigidbody.AddForce(new Vector3(0f, -12f, 0f), ForceMode.Acceleration);
		}
	}
}
