using NetLib;
using LitJson;

using Shared;

namespace PVPServer
{
	////////////////////////////////////////////
	#region 1. NetLib 베이스 정의
	public class PVPPacket
	{
		/// <summary>
		/// Wire values come from declaration order, so inserting or reordering entries renumbers
		/// every message after it. Client and server must be rebuilt together. Counting from
		/// TaskKeepAlive = 0 ends SC_FriendInviteNoti at 52.
		/// </summary>
		public enum SUB
		{
			#region Admin
			/// <summary>
			/// Admin tasks share this numbering with client messages, so a new task id must not
			/// reuse a client message value.
			/// </summary>
			TaskKeepAlive		//서버에서 자신을 감시하는 KA를 위한
			, TaskUpdateCCU
			#endregion

			#region 공통 기본
			, CS_KeepAliveReq
			, SC_KeepAliveRes
			#endregion

			#region 로그인
			, CS_BattleLoginReq
			, SC_BattleLoginRes
			, SC_BattleLoginNoti
			#endregion

			#region Reconnect
			, CS_BattleReconnectReq
			, SC_BattleReconnectRes
			#endregion

			#region 접속
			, CS_DisconnectReq			// 게이트웨이가 명시적 접속 종료를 요청
			, SC_DisconnectRes			// 유저가 명시적 접속 종료
			#endregion

			#region 매치
			, CS_MatchEntranceReq		// 매칭 요청.
			, SC_MatchEntranceRes       // 매칭수락(성공)적으로 온 메시지

			, CS_MatchCancelReq
			, SC_MatchCancelRes
			#endregion

			#region StartMatch Noti
			, SC_StartMatchNoti
			#endregion

			#region 룸 생성
			, CS_CreateRoomReq			// 방 만들기 요청
			, SC_CreateRoomRes			// 방 만들기 응답
		
			, CS_JoinRoomReq			// 방 참가 요청
			, SC_JoinRoomRes			// 방 참가 응답
	
			, SC_JoinUserNotiAll		// 다른 사람 참가 공지
			#endregion

			#region 방나가기
			, CS_LeaveRoomReq			// 방 나가기 요청
			, SC_LeaveRoomRes			// 방 나가기 응답
	
			, SC_LeaveUserNotiAll		// 다른 사람 방나가기
			#endregion

			#region 방정보 요청
			, CS_RoomInfoReq
			, SC_RoomInfoRes
			#endregion

			#region 새로운 방장 정보.
			, SC_ChangeMasterNotiAll
			#endregion

			#region 준비 완료
			, CS_ReadyGameReq 
			, SC_ReadyGameRes
	
			// 준비 완료(게임시작직전) 서버->룸멤버 공히 그림
			, SC_ReadyGameNotiAll
			#endregion

			#region 방정보 변경
			, CS_ChangeRoomInfoReq			// 방정보 수정 요청(누구?)
			, SC_ChangeRoomInfoRes			// 방정보 수정 응답(누구?)
	
			, SC_ChangeRoomInfoNotiAll			// 방정보 수정(to Member)
			#endregion

			#region 게임시작
			, CS_StartGameReq				// 시작 요청
			, SC_StartGameRes				// 시작했음을 응답

			, SC_StartGameNotiAll			// 방장에게 (나포함)
			#endregion

			#region 게임종료/포기
			, CS_RetireGameReq			// 게임 포기
			, SC_RetireGameRes			// 게임 포기 결과

			, SC_EndGameNotiAll			// To Member
			#endregion

			#region 마무리
			, SC_UserEndHoleNotiAll			// 타겟 유저가 홀을 종료했음을 알림
			, SC_UserEndGameNotiAll			// 게임 완전 종료
			#endregion

			#region 샷처리
			, CS_UserShotResultReq			// 샷 결과 송부
			, SC_UserShotResultRes			// 샷 처리 완료 응답
	
			, SC_UserShotResultNotiAll		// 샷 처리결과를 방 전체에 공유함 >> To Member
			#endregion

			#region 다음 홀
			, SC_NextHoleNoti			// 특정 유저에게 다음 홀 호를 알림.
			#endregion

			#region 게임중
			, SC_IngameNotiAll			// 게임 중(주로 방 대기중) 오는 메시지들.
			#endregion

			#region GameRoom Limit Noti
			, SC_GameRoomLimitTimeNotiAll
			#endregion

			#region 채팅
			, CS_SendRoomChatReq	// 채팅 보내기
			, SC_SendRoomChatRes	// 채팅 처리 결과
			, SC_RoomChatNotiAll	// 채크 창구는 브로드 캐스팅
			#endregion

			#region 친구 초대 메시지
			, CS_FriendInviteReq		// 친구 초대 요청.
			, SC_FriendInviteRes		// 친구 초대 응답

			, SC_FriendInviteNoti		// 친구 초대: 초대된 당사자 대상.

			, SC_FriendInviteNotiAll = 54	// 친구 초대: 방에 있는 사람들 대상
			#endregion

			#region 친구초대 거절
			, CS_FriendInviteRejectReq
			, SC_FriendInviteRejectRes
			#endregion

			#region 강제 추방
			, CS_KickUserReq = 60		// 강퇴 요청
			, SC_KickUserRes			// 강퇴 응답

			, SC_KickUserNotiAll		// 강제 추방 정보를 Send to Member.
			, SC_KickUserByOpNoti		// 관리자에 의한 연결 끊어짐.
			#endregion

			#region Task
			, TaskCreateLogFile = 99

			#endregion

			#region Task
			, SUB_MAX
			#endregion
		}

		/// <summary>
		/// 기본 메시지 빌드 루틴.
		/// </summary>
		/// <param name="sub"></param>
		/// <param name="messageObj"></param>
		/// <param name="aesKey"></param>
		/// <param name="compress"></param>
		/// <returns></returns>
		public static Packet BuildPacket(int sub, object messageObj, string aesKey = "", bool compress = false)
		{
			// The packet always carries the sub id, even when the body fails to serialize.
			Packet res = new Packet(sub);

			// Any exception from serialization, encryption or compression is swallowed here, so
			// callers never see a throw from this method.
			try
			{
				// The key and compress flag are passed through as given, so the receiver must
				// decode with the same key and compression setting.
				res.m_Message = JsonMapper.ToPacketJson(messageObj, aesKey, compress, false);
			}
			catch
			{
				// On failure the body is sent as an empty string. A receiver must expect an empty
				// body for any sub and not treat it as a valid message.
				res.m_Message = string.Empty;
			}

			return res;
		}
	}
	#endregion

	////////////////////////////////////////////
}
