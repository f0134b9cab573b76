/*
 * Tracks the innermost ring the ball is inside in a score that all rings share. Once the ball
 * stops, holes in or the putt ends, that score goes to the target entered last, and CheckPoint
 * runs on it every frame while the condition holds.
 */
using UnityEngine;

public class CheckTarget_StopOn : MonoBehaviour {
	
	public Target_Object parent;
	static public int score = 0;
	static Target_Object scoredParent = null;

	void Update()
	{
		if (Ball.GetBallState() == eBallState.Stop 
			|| Ball.instance.isHoleIn 
			|| GameManager.instance.GetState() == InGameState.PUTT_ROLLING_END)
		{
			if (score != 0 && parent == scoredParent)
			{
				parent.score = score;
				parent.CheckPoint();
			}
		}
	}

	void OnTriggerEnter(Collider c)
	{
		if (c.name.Substring(0, "ball".Length) != "ball")
			return;
		
		scoredParent = parent;
		switch(this.tag.Substring(5))
		{
		case "10": 
			score = 10; 
			break;
		case "9": 
			if (score < 9) score = 9; 
			break;
		case "8": 
			if (score < 8) score = 8;
			break;
		case "7":
			if (score < 7) score = 7; 
			break;
			
		default:
			break;
		}
	}
	void OnTriggerExit (Collider c)
	{
		// Leaving a ring drops the score one step, and leaving ring 7 clears it: after entering 7,
		// 8 and 9 the score is 9, and leaving 9 makes it 8.
		if (c.name.Substring(0, "ball".Length) != "ball")
			return;
		
		switch(this.tag.Substring(5))
		{
		case "7":
			score = 0;
			break;

		case "8":
			if (score >= 8)
				score = 7;
			break;
		case "9":
			if (score >= 9) 
				score = 8; 
			break;
			
		case "10":
			if (score >= 10) 
				score = 9;
			break;
			
		default:
			break;
		}
	}
}
