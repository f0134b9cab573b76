/// <summary>
/// The slots of GameManager.PacketResult (and GameManager_AI's): one per request whose answer
/// the state updates poll.
/// </summary>
public enum eInGameProcessType
{
	HOLE_META = 0,				// 홀 정보 (INIT)
	PREVIOUS_SHOT_INFO = 1,		// 서버로 보내는 previous_shot_info
	GAME_SETTING = 2,			// 다음 샷의 흐름
	DO_SHOT = 3,				// 샷 확인 (CS_DoShot)
	SHOT_RESULT = 4,			// 샷 결과 (CS_ShotResult)
	RETIRE = 5,					// 기권
	MAX
}

/// <summary>
/// The values a PacketResult slot holds: 0 while no answer has come, -1 on failure.
/// </summary>
public enum eInGameProcessResult
{
	FAIL = -1,
	WAIT = 0,
	SUCCESS = 1,

	// GAME_SETTING : 1 이면 1타 처음 시작, 2 이면 이동된 위치, 4 이면 스테이지미션으로 시작된 위치, 5 이면 인트로스킵
	SUCCESS_AND_TEE_SHOT = 1,
	SUCCESS_AND_SHOT = 2,
	SUCCESS_AND_PUTT = 3,
	INTRO_WIND = 4,
	INTRO_WIND_AND_ENTER = 5,

	// SHOT_RESULT : 1 이면 홀 계속, 2 이면 홀 종료
	SHOT_RESULT_RECV = 1,
	HOLE_IN_RECV = 2,
}
