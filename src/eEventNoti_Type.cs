using UnityEngine;


/// <summary>
/// MAX follows the last type and equals the number of notification types.
/// </summary>
public enum eEventNoti_Type : int
{
	Levelup = 0,
	Gradeup,			
	Achieve_PVP,		// PVP업적 현황
	Achieve_Daily,		// 일간업적 현황

	Achieve_Weekly,		// 주간업적 현황
	Achieve_Progress,	// 진행중업적 현황
	Stage_AllClear,

	MAX
}
