namespace Shared
{
    /// <summary>
    /// 채팅 하는 모드  챌린지 중일 때 , 복수 중일 때 
    /// </summary>
	public enum eTourMode : int
	{
		/// <summary>
		/// Values start at 1, so 0 is not a mode. MAX is 3.
		/// </summary>
		CHALLENGE = 1,     // 도전 모드 채팅
		REVENGE,           // 복수 모드 채팅             
        MAX
	}
}
