namespace Shared
{
	/// <summary>
	/// Trailing numbers in the comments are one-based, while the enum values start at zero.
	/// </summary>
	public enum eFlyingObject_Obstacle : int
	{
		OBSTACLE_SANTASLEIGH = 0,					// 썰매		1
		OBSTACLE_AIRSHIP = 1,						// 비행선		2
		OBSTACLE_BARREL = 2,						// 통			3
		OBSTACLE_SNOWRUDOLPH = 3,					// 루돌프		4
		OBSTACLE_WINDMILL = 4,						// 풍차		5
		OBSTACLE_ADBALLOON = 5,						// 풍선		6
		OBSTACLE_AIRBALLOON = 6,					// 열기구		7
		OBSTACLE_DEVILBALLOON = 7,					// 악마		8
		OBSTACLE_GHOST = 8,							// 유령		9
		OBSTACLE_HEARTY = 9,						// 하티		10
	}
}
