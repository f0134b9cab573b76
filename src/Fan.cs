/*
 * Turns a fan's yaw into one of eight wind directions and pushes that wind onto any Ball inside
 * its trigger. Start maps the yaw once, and Update maps it again only when the yaw changes.
 * Trigger enter and stay both call WindBlows, and exit clears the ball's added wind. Plain fans
 * use the mapped direction. FAN_TWO types instead blow along the fan's own rotated up axis, skip
 * balls standing over certain layer-8 ground, and damp fast balls once per contact. Wind strength
 * comes from sub_type, and a rolling or bouncing ball is switched into flight.
 */
using UnityEngine;
using Shared;

/// <summary>
/// 바람개비 오브젝트 
/// - 바람개비가 공을 서로 다른 방향으로 이동시킴
/// </summary>
public class Fan : Flying_Object
{
	// Controller
	private BoxCollider collider;
	/// <summary>
	/// Yaw from the last mapping; Update compares it with the current yaw to avoid remapping every
	/// frame.
	/// </summary>
	private float rot;
	private float height;
	/// <summary>
	/// Set on a FAN_TWO fan's first contact and cleared on exit, so the speed damping in WindBlows
	/// runs once per stay rather than every frame.
	/// </summary>
	private bool isInfluence;

	// Controller - Wind
	private Shared.eWindDir windDir = Shared.eWindDir.MAX;

	/// <summary>
	/// 초기화
	/// - 바라보는 방향에 따라 바람세기 대입
	/// </summary>
	private void Start()
	{
		rot = transform.localRotation.eulerAngles.y;

		// eulerAngles.y lies in [0, 360), so the eight 45-degree sectors cover every yaw. Each
		// boundary belongs to two sectors, and the first matching branch wins: 202.5 gives FRONT,
		// and 22.5 gives BACK.
		if (rot >= 157.5f && rot <= 202.5f)
		{
			windDir = Shared.eWindDir.FRONT;
		}
		else if (rot >= 202.5f && rot <= 247.5f)
		{
			windDir = Shared.eWindDir.FRONT_RIGHT;
		}
		else if (rot >= 247.5f && rot <= 292.5f)
		{
			windDir = Shared.eWindDir.RIGHT;
		}
		else if (rot >= 292.5f && rot <= 337.5f)
		{
			windDir = Shared.eWindDir.BACK_RIGHT;
		}
		else if ((rot >= 337.5f && rot <= 360.0f) || (rot >= 0.0f && rot <= 22.5f))
		{
			windDir = Shared.eWindDir.BACK;
		}
		else if (rot >= 22.5f && rot <= 67.5f)
		{
			windDir = Shared.eWindDir.BACK_LEFT;
		}
		else if (rot >= 67.5f && rot <= 112.5f)
		{
			windDir = Shared.eWindDir.LEFT;
		}
		else if (rot >= 112.5f && rot <= 157.5f)
		{
			windDir = Shared.eWindDir.FRONT_LEFT;
		}

		collider = GetComponent<BoxCollider>();

		if (collider != null)
			height = collider.bounds.size.y;
		else
			height = 50;

		// A non-zero value makes the box taller by value and re-centres it at half the new height,
		// so its bottom stays at local y 0. For example, size.y 10 and value 4 give size 14 and
		// center 7, spanning 0 to 14.
		if (value != 0)
		{
			collider.size = new Vector3(collider.size.x, collider.size.y + value, collider.size.z);
			collider.center = new Vector3(collider.center.x, collider.size.y * 0.5f, collider.center.z);
		}
			
	}

	void Update()
	{
		// Debug Wind Scan
		if (rot != transform.localRotation.eulerAngles.y)
		{
			rot = transform.localRotation.eulerAngles.y;

			if (rot >= 157.5f && rot <= 202.5f)
				windDir = Shared.eWindDir.FRONT;
			else if (rot >= 202.5f && rot <= 247.5f)
				windDir = Shared.eWindDir.FRONT_RIGHT;
			else if (rot >= 247.5f && rot <= 292.5f)
				windDir = Shared.eWindDir.RIGHT;
			else if (rot >= 292.5f && rot <= 337.5f)
				windDir = Shared.eWindDir.BACK_RIGHT;
			else if ((rot >= 337.5f && rot <= 360.0f) || (rot >= 0.0f && rot <= 22.5f))
				windDir = Shared.eWindDir.BACK;
			else if (rot >= 22.5f && rot <= 67.5f)
				windDir = Shared.eWindDir.BACK_LEFT;
			else if (rot >= 67.5f && rot <= 112.5f)
				windDir = Shared.eWindDir.LEFT;
			else if (rot >= 112.5f && rot <= 157.5f)
				windDir = Shared.eWindDir.FRONT_LEFT;

			// Logs the new yaw and direction each time the fan is turned.
			NSUtils.Log(rot + ", " + windDir, eHTMLColor.cyan);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		WindBlows(other);
	}

	void OnTriggerStay(Collider other)
	{
		WindBlows(other);
	}

	void OnTriggerExit(Collider other)
	{
		// Leaving the trigger removes the added wind from the ball, so wind stops as soon as the
		// ball exits.
		Ball ball = other.gameObject.GetComponent<Ball>();

		if (ball != null)
		{
			ball.addWindDir = Vector3.zero;
			ball.addWindSpeed = 0;
		}

		isInfluence = false;
	}

	private void WindBlows(Collider other)
	{
		// Ball
		Ball ball = other.gameObject.GetComponent<Ball>();

		// 공과 snowFan Object간 충돌 체크 Start
		if (ball != null)
		{
			if (object_type == Shared.eFlying_ObjectType.FAN_TWO || object_type == Shared.eFlying_ObjectType.FAN_TWO_EFFECT)
			{
				Vector3 temp_pos = ball.transform.localPosition;
				temp_pos.y -= collider.bounds.size.y;

				// Limits the downward ray to layer 8 only.
				int layerMask = 1 << 8;

				Ray ray = new Ray(ball.transform.localPosition, -Vector3.up);

				RaycastHit hit;

				// Casts straight down from the ball, as far as the box height. If the ground below
				// is tagged Green or named with "_Wind", no wind is applied on this call.
				bool SH = Physics.Raycast(ray, out hit, collider.size.y, layerMask);

				if (SH)
				{
					if (hit.transform.tag == "Green")
						return;

					if (hit.transform.name.Contains("_Wind"))
						return;
				}

				// 공의 바람 방향
				ball.addWindDir = (transform.localRotation * Vector3.up).normalized;
				// 공 방향 관련 체크용 변수
				if (isInfluence == false)
				{
					isInfluence = true;

					// On first contact, a ball at 25 or faster is scaled to 80 percent; for
					// example, speed 30 becomes 24.
					if (ball.rigidbody.velocity.magnitude >= 25.0f)
						ball.rigidbody.velocity *= 0.8f;
				}
			}
			else
			{
				if (windDir == Shared.eWindDir.MAX)
					return;

				ball.addWindDir = NSUtils.GetRealWindDir(windDir).normalized;
			}

			// 공의 바람 세기
			ball.addWindSpeed = sub_type;

			// Only ground states are moved into flight; a ball already flying keeps its state and
			// just receives the wind values.
			if (ball.GetState() == eBallState.Rolling || ball.GetState() == eBallState.Bound || ball.GetState() == eBallState.Put_Rolling)
			{
				ball.windFly = true;
				ball.SendMessage(eBallMessage.Transit_Fly);
			}
		}
	}
}
