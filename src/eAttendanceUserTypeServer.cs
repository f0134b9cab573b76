/// <summary>
/// SC_SocialAttendance.userType: which attendance reward table the user is on.
/// </summary>
public enum eAttendanceUserTypeServer
{
	NORMAL = 0,
	NEW_PLAYER = 1,		// 신규 유저
	NEW_NT = 2,			// 복귀 유저
}
