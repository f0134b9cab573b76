namespace Shared
{
    /// <summary>
    /// 추천 가능 상태
    /// </summary>
	public enum eFriendRecommendCondition : int
	{
		/// <summary>
		/// NONE means recommending is allowed. MAX equals the member count.
		/// </summary>
		NONE = 0,           // 가능
		I_RECOMMEND,        //내가 이미 추천을 해줬을때
		FRIEND_RECOMMEND,   //친구가 이미 추천을 해줬을때 
        MAX = 3
	}
}
