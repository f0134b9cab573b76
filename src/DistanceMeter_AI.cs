/*
 * Every frame, this fills two localized labels with the ball's 2D distance from the shot start and
 * its 2D distance to the hole cup, each converted from meters to yards and shown with two
 * decimals.
 */
using UnityEngine;
using Shared;

public class DistanceMeter_AI : MonoBehaviour
{

	public UILabel Label_FlyDistance;
	public UILabel Label_RemainDistance;

	void Update ()
	{
		float distance = NSUtils.GetDistance2D (Ball_AI.GetBallPos (), GameManager_AI.shot_start_pos);

		Label_FlyDistance.text = string.Format (Localization.Get ("INGAME_DESC_FLYING_DISTANCE"), (distance * Shared.constants.METER_TO_YARD).ToString ("0.00"));

		float remain_distance = NSUtils.GetDistance2D (Ball_AI.GetBallPos (), Ground.HOLECUP_POSITION);
		Label_RemainDistance.text = string.Format (Localization.Get ("INGAME_DESC_FLYING_DISTANCE_REMAIN"), (remain_distance * Shared.constants.METER_TO_YARD).ToString ("0.00"));
	}



} 
