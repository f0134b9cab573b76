using UnityEngine;

/// <summary>
/// Nothing is the first member, so it is the default value.
/// </summary>
public enum eFriendlyMatchState
{
	Nothing,	// 대기 상태
	MatchInfo,	// 정보
	WithChallengers, // 나와 대전한 사람
	WithFriends, // 친구
}
