using System;

namespace NetClientLib
{
	/// <summary>
	/// 서버와 클라이언트가 함께 쓰는 정의(enum)임을 표시한다.
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class | AttributeTargets.Struct)]
	public class GlobalDefineAttribute : Attribute
	{
	}

	/// <summary>
	/// GameManager.PacketResult 의 칸 번호. GameManager 는 [2] 에 DoShot 요청, [3] 에 DoShot 응답 결과를 둔다.
	/// </summary>
	public enum ePACKET_INDEX
	{
		PACKET_CS_DO_SHOT = 2,
		PACKET_SC_DO_SHOT = 3,
	}

	/// <summary>
	/// PacketResult 칸의 값. 0 은 대기, 1 은 성공 (GameManager 와 같은 값).
	/// </summary>
	public enum ePacketStatus
	{
		Idle = 0,
		Success = 1,
	}
}
