/*
 * Shows a message sprite chosen from the average green slope normal, slides it into place, and on
 * request slides it back and hides it. Activate picks the sprite from the signs of the normal's x
 * and z, with a dead zone of 0.01. It then moves the object from local x 800 to 507 over 0.3 s.
 * Deactivate runs the reverse path and deactivates the object at the end.
 */
using System.Collections;
using UnityEngine;

public class GreenSlopeIndicator : MonoBehaviour
{
	public UISprite Sprite_Msg;

	private readonly Vector3 start_pos = new Vector3(800f, -3f, -3f);

	private readonly Vector3 dest_pos = new Vector3(507f, -3f, -3f);

	private readonly float time_interval = 0.3f;

	public void Activate(Vector3 slope_normal_avg)
	{
		string spriteName = string.Empty;
		float slopeThreshold = 0.01f;
		// The diagonal cases are tested first, so a normal beyond the dead zone on both axes never
		// reaches the single-axis cases. For example, (0.02, 0.9, -0.005) has only x beyond 0.01
		// and gets bubble_text02; a normal inside the dead zone on both axes gets bubble_text01.
		if (slope_normal_avg.x > slopeThreshold && slope_normal_avg.z > slopeThreshold)
		{
			spriteName = "bubble_text05";
		}
		else if (slope_normal_avg.x > slopeThreshold && slope_normal_avg.z < -slopeThreshold)
		{
			spriteName = "bubble_text08";
		}
		else if (slope_normal_avg.x < -slopeThreshold && slope_normal_avg.z > slopeThreshold)
		{
			spriteName = "bubble_text06";
		}
		else if (slope_normal_avg.x < -slopeThreshold && slope_normal_avg.z < -slopeThreshold)
		{
			spriteName = "bubble_text09";
		}
		else if (slope_normal_avg.x > slopeThreshold)
		{
			spriteName = "bubble_text02";
		}
		else if (slope_normal_avg.x < -slopeThreshold)
		{
			spriteName = "bubble_text03";
		}
		else if (slope_normal_avg.z > slopeThreshold)
		{
			spriteName = "bubble_text04";
		}
		else if (slope_normal_avg.z < -slopeThreshold)
		{
			spriteName = "bubble_text07";
		}
		else
		{
			spriteName = "bubble_text01";
		}
		this.Sprite_Msg.spriteName = spriteName;
		this.Sprite_Msg.MakePixelPerfect();
		base.gameObject.SetActive(true);
		base.StartCoroutine(this.Activate_internal());
	}

	private IEnumerator Activate_internal()
	{
		float time_elapsed = 0f;
		while (time_elapsed <= this.time_interval)
		{
			// Clamp01 keeps the last step from overshooting, and the assignment after the loop
			// snaps to the exact end point.
			Vector3 pos = this.start_pos + (this.dest_pos - this.start_pos) * Mathf.Clamp01(time_elapsed / this.time_interval);
			base.transform.localPosition = pos;
			time_elapsed += Time.deltaTime;
			yield return null;
		}
		base.transform.localPosition = this.dest_pos;
		yield break;
	}

	public void Deactivate()
	{
		// Coroutines cannot start on an inactive object, so an indicator that is already hidden is
		// left as it is.
		if (base.gameObject.activeSelf)
		{
			base.StartCoroutine(this.Deactivate_internal());
		}
	}

	private IEnumerator Deactivate_internal()
	{
		float time_elapsed = 0f;
		while (time_elapsed <= this.time_interval)
		{
			Vector3 pos = this.dest_pos + (this.start_pos - this.dest_pos) * Mathf.Clamp01(time_elapsed / this.time_interval);
			base.transform.localPosition = pos;
			time_elapsed += Time.deltaTime;
			yield return null;
		}
		base.transform.localPosition = this.start_pos;
		base.gameObject.SetActive(false);
		yield break;
	}
}
