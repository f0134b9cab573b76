/*
 * Each frame shows two 2D distances from the ball: to where the shot started and to the hole cup.
 * Both are converted from meters to yards and formatted with two decimals into localized
 * templates.
 */
using UnityEngine;

public class DistanceMeter : MonoBehaviour
{
	public UILabel Label_FlyDistance;

	public UILabel Label_RemainDistance;

	private void Update()
	{
		float distance = NSUtils.GetDistance2D(Ball.GetBallPos(), GameManager.shot_start_pos);
		this.Label_FlyDistance.text = string.Format(Localization.Get("INGAME_DESC_FLYING_DISTANCE"), (distance * Shared.constants.METER_TO_YARD).ToString("0.00"));
		float remain_distance = NSUtils.GetDistance2D(Ball.GetBallPos(), Ground.HOLECUP_POSITION);
		this.Label_RemainDistance.text = string.Format(Localization.Get("INGAME_DESC_FLYING_DISTANCE_REMAIN"), (remain_distance * Shared.constants.METER_TO_YARD).ToString("0.00"));
	}
}
