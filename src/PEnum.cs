/// <summary>
/// 인게임 패킷 처리 결과. ePacketResult 는 GameManager.PacketResult 배열의 칸(eInGamePacketResult 와 같은 순서),
/// 나머지는 각 칸에 들어가는 값이다.
/// </summary>
public class PEnum
{
	public enum ePacketResult
	{
		Result = 0,			// 홀 메타 정보
		FriendInfo = 1,
		PlayStart = 2,		// 첫 샷 시작 위치(서버로 보내는 previous_shot_info)
		DoShot = 3,
		ShotResult = 4,
		RetireHole = 5,
	}

	public enum ePacketResult_Result
	{
		GameServerError = -1,
		Success = 1,
	}

	// 1: 1타 처음 시작, 2: 이동된 위치(퍼펙트샷 가능), 4: 스테이지미션 시작 위치, 5: 인트로스킵 시작 위치
	public enum ePacketResult_PlayStart
	{
		VSMode_Common = 1,
		ContinueRandom = 2,
		ContinueOnTee = 4,
		Skip_ContinueOnTee = 5,
	}

	public enum ePacketResult_ShotResult
	{
		Continue = 1,
		HoleEnd = 2,
	}

	public enum ePacketResult_RetireHole
	{
		Retire = 1,
	}

	public enum ChannelingType_MAGINE
	{
		SWEETS = 1,
	}
}
