/*
 * Shows a floating distance label over a PVP player's marker, hidden at the tee and the cup. The
 * label turns to face the camera and is scaled by camera distance and field of view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class PvpUserEffect : MonoBehaviour
{
	public int idx;
	public TextMesh text;
	private readonly Vector3 defaultScale = new Vector3(0.1309566f, 0.1309566f, 0.1309566f);

	public void Initialize()
	{
		base.gameObject.SetActive(false);
	}

	private void LateUpdate()
	{
		Vector3 localEulerAngles = base.transform.localEulerAngles;
		localEulerAngles.y = CameraManager.GetCameraEularAngles().y;
		base.transform.localEulerAngles = localEulerAngles;
		float distance2D = NSUtils.GetDistance2D(base.transform.position, CameraManager.GetCameraPosition());
		float z = CameraManager.GetCameraFOV();
		// Scale grows with the 2D camera distance and with the tangent of half the FOV relative to
		// 30 degrees (0.5235988 rad). At a 60 degree FOV and 50 units away the factor is 1, and it
		// never drops below 0.4.
		float value = 0.02f * distance2D * (Mathf.Tan(z * 0.5f * 0.017453292f) / Mathf.Tan(0.5235988f));
		base.transform.localScale = this.defaultScale * Mathf.Max(value, 0.4f);
	}

	public void Activate(Vector3 position)
	{
		if (NSUtils.GetDistance2D(position, Ground.HOLECUP_POSITION) <= 0.1f)
		{
			this.Deactivate();
		}
		else if (NSUtils.GetDistance2D(position, Ground.TEE_POSITION) <= 0.1f)
		{
			this.Deactivate();
		}
		else
		{
			base.gameObject.SetActive(true);
			this.SetDistance(position);
			base.transform.localPosition = position;
		}
	}

	private void SetDistance(Vector3 position)
	{
		float distance2D = NSUtils.GetDistance2D(position, Ball.GetBallPos());
		// The label shows the distance to the ball, rounded to a whole number, with the distance
		// unit appended.
		this.text.text = string.Format("{0:##0}" + CommonDataCenter.DistanceUnit.ToString(), distance2D);
	}

	/// <summary>
	/// Lowers the object from 50 units above onto position over about 1.5 s.
	/// </summary>
	private IEnumerator Activate_Internal(Vector3 position)
	{
		float height2 = position.y + 50f;
		float elapsed_time = 0f;
		float target_time = 1.5f;
		while (elapsed_time <= target_time)
		{
			height2 = position.y + 50f * (target_time - elapsed_time) / target_time;
			base.transform.localPosition = new Vector3(position.x, height2, position.z);
			elapsed_time += Time.deltaTime;
			yield return null;
		}
		base.transform.localPosition = position;
		yield break;
	}

	public void Deactivate()
	{
		if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(false);
		}
	}
}
