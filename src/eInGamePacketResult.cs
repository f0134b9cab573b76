/// <summary>
/// In-game packet result kinds valued 0 to 5 by order; MAX equals 6.
/// </summary>
public enum eInGamePacketResult
{
	
	HOLE_META_INFO,
	
	GET_FRIEND_INFO_LIST,
	
	START_SHOT,
	
	DO_SHOT,
	
	SHOT_RESULT,
	
	RETIRE_HOLE,
	
	MAX,
}
