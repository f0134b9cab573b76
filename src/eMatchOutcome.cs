/*
 * Match outcomes with explicit values: win 0, hold 1, lose 2.
 */
using UnityEngine;

public enum eMatchOutcome
{
	WIN		= 0,
	HOLD	= 1,
	LOSE	= 2,
};
