/*
 * Challenge result states starting at NONE 0; MAX equals 6.
 */
using UnityEngine;

public enum eStateChallengeResult : int
{
	NONE = 0,
	STAGE_RESULT,
	MISSION_RESULT,
	BETTING_RESULT,
	LEVEL_UP,
	END,
	MAX
}
