/*
 * Turns mouse or touch drags into camera offsets kept in two shared statics that other code can
 * read. In the aiming states (SHOT_STEP_1, PUTT_STEP_1), a vertical drag that starts inside a
 * central horizontal band sets delta, clamped to ±480. In the flight and rolling states any drag
 * sets deltaVector, and a short tap asks CameraManager to switch the flying camera. With the
 * button up, or outside the matching states, each offset is multiplied by 0.9 per frame until it
 * drops below 0.01. SetActive clears both offsets before showing or hiding the object.
 */
using UnityEngine;

public class CameraDirectionController : MonoBehaviour
{
	public static float delta;

	public static Vector2 deltaVector = new Vector2(0f, 0f);

	private float initY;

	private int enable_min;

	private int enable_max;

	private bool on_move;

	private Vector2 initPos = new Vector2(0f, 0f);

	private readonly float limitY = 480f;

	private readonly float returnSpeed = 0.9f;

	/// <summary>
	/// The entries are centre x, centre y, half width and half height, all as fractions of the
	/// screen size.
	/// </summary>
	private float[] leftArrow = new float[]
	{
		0.26f,
		0.35f,
		0.065625f,
		0.1015625f
	};

	private float[] rightArrow = new float[]
	{
		0.74f,
		0.35f,
		0.065625f,
		0.1015625f
	};

	private float startTime;

	private bool is_in_arrow_box
	{
		get
		{
			float ratioX = Input.mousePosition.x / Screen.width;
			float ratioY = Input.mousePosition.y / Screen.height;
			// Both arrow boxes use the left arrow's y range. For example, a press 30% across and
			// 40% up lies inside x 0.194–0.326 and y 0.248–0.452, so it counts as the left arrow
			// and does not start a drag.
			return ((ratioX > this.leftArrow[0] - this.leftArrow[2] && ratioX < this.leftArrow[0] + this.leftArrow[2]) || (ratioX > this.rightArrow[0] - this.rightArrow[2] && ratioX < this.rightArrow[0] + this.rightArrow[2])) && (ratioY > this.leftArrow[1] - this.leftArrow[3] && ratioY < this.leftArrow[1] + this.leftArrow[3]);
		}
	}

	public void SetActive(bool active)
	{
		CameraDirectionController.delta = 0f;
		CameraDirectionController.deltaVector = new Vector2(0f, 0f);
		this.on_move = false;
		base.gameObject.SetActive(active);
	}

	private void Start()
	{
		// This is integer math, so on a 1280-pixel-wide screen drags are accepted only between x
		// 230 and 985.
		this.enable_min = Screen.width * 18 / 100;
		this.enable_max = Screen.width * 77 / 100;
		this.on_move = false;
	}

	private void Update()
	{
		switch (GameManager.GetCurrentState())
		{
		case InGameState.SHOT_STEP_1:
		case InGameState.PUTT_STEP_1:
			if (Mathf.Abs(CameraDirectionController.delta) >= 0.01f && !Input.GetMouseButton(0))
			{
				CameraDirectionController.delta *= this.returnSpeed;
				this.on_move = false;
			}
			if (Input.GetMouseButtonDown(0) && Input.mousePosition.x >= this.enable_min && Input.mousePosition.x <= this.enable_max && !this.is_in_arrow_box && !InGameUIGlobal.onPopup)
			{
				// Subtracting the current delta lets a new drag continue from the leftover offset
				// instead of jumping back to zero.
				this.initY = Input.mousePosition.y - CameraDirectionController.delta;
				this.on_move = true;
				this.startTime = Time.time;
			}
			if (this.on_move && Input.GetMouseButton(0) && Input.mousePosition.x >= this.enable_min && Input.mousePosition.x <= this.enable_max && !InGameUIGlobal.onPopup)
			{
				// For example, initY 100 and pointer y 700 give 600, which is clamped to 480.
				CameraDirectionController.delta = Mathf.Max(-this.limitY, Mathf.Min(this.limitY, Input.mousePosition.y - this.initY));
			}
			break;
		case InGameState.NICE_SHOT_FLYING:
		case InGameState.FLYING:
		case InGameState.PUTT_ROLLING:
			if (CameraDirectionController.deltaVector.magnitude >= 0.01f && !Input.GetMouseButton(0))
			{
				CameraDirectionController.deltaVector *= this.returnSpeed;
				this.on_move = false;
			}
			if (Input.GetMouseButtonDown(0))
			{
				this.initPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - CameraDirectionController.deltaVector;
				this.on_move = true;
				this.startTime = Time.time;
			}
			if (this.on_move && Input.GetMouseButton(0) && !InGameUIGlobal.onPopup)
			{
				CameraDirectionController.deltaVector = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - this.initPos;
			}
			// A tap is a release within 0.5 s of the press while deltaVector's magnitude is at
			// most 5.
			if (Input.GetMouseButtonUp(0) && Time.time - this.startTime <= 0.5f && (double)CameraDirectionController.deltaVector.magnitude <= 5.0)
			{
				this.on_move = false;
				CameraManager.StaticSendMessage(eCameraMessage.Switch_Flying_Camera);
			}
			break;
		}
		// This runs in every state, so leaving an aiming state eases delta back even while the
		// button is held. In aiming states with the button up, delta decays here as well as inside
		// the switch.
		if (Mathf.Abs(CameraDirectionController.delta) >= 0.01f && (!Input.GetMouseButton(0) || (GameManager.GetCurrentState() != InGameState.SHOT_STEP_1 && GameManager.GetCurrentState() != InGameState.PUTT_STEP_1)))
		{
			CameraDirectionController.delta *= this.returnSpeed;
			this.on_move = false;
		}
		if (CameraDirectionController.deltaVector.magnitude >= 0.01f && (!Input.GetMouseButton(0) || (GameManager.GetCurrentState() != InGameState.FLYING && GameManager.GetCurrentState() != InGameState.NICE_SHOT_FLYING && GameManager.GetCurrentState() != InGameState.PUTT_ROLLING)))
		{
			CameraDirectionController.deltaVector *= this.returnSpeed;
			this.on_move = false;
		}
	}
}
