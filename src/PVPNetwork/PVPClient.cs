/*
 * Acts as the client side of a PVP server connection. It builds typed request objects, stamps most
 * of them with sequence numbers from a PacketSeqAllocator, and sends them through the inherited
 * m_Connection, compressed and encrypted according to PacketManager. Incoming packets reach the
 * ProcessPacket override and wait in a locked queue until the game polls GetPacketFromQueue. When
 * a send fails, one eligible message is kept as JSON in static fields so ResendPacket can replay
 * it later. SetSeqAllocator must be called before any request that takes a sequence number.
 * Disconnected clears the connection, after which the send methods do nothing.
 */
using System.Collections.Generic;
using LitJson;
using NetLib;
using System;
using Shared;
using UnityEngine;
using PVPServer;

namespace PVPNetwork
{
    public class PVPClient : Client
    {
        /// <summary>
        /// Most SendCS methods dereference this to fill m_Seq, so it must be assigned through
        /// SetSeqAllocator first.
        /// </summary>
        private PacketSeqAllocator m_SeqAllocator;	// 패킷 Seq 생성기
        /// <summary>
        /// ProcessPacket fills this queue and GetPacketFromQueue drains it, both under a lock on
        /// the queue itself, in first-in first-out order.
        /// </summary>
        private Queue<NetLib.Packet> m_PacketQueue;		// 수신된 데이터 큐

        /// <summary>
        /// Disconnected invokes this after it has cleared the connection.
        /// </summary>
        public Action m_DisconnectEvent;				// 접속 종료 이벤트

        /// <summary>
        /// These fields are static, so the resend slot is shared by every PVPClient instance and
        /// holds at most one message.
        /// </summary>
        public static string resendObjectString;
        public static PVPPacket.SUB resendSUB;
        public static bool isResendNeed = false;

        public PVPClient()
        {

            m_PacketQueue = new Queue<NetLib.Packet>();
        }

        public void SetSeqAllocator(PacketSeqAllocator _alloc)
        {

            m_SeqAllocator = _alloc;
        }

        public static void WriteLog(System.Object sender, String msg, int level)
        {

            String message = String.Format("PVPClient.WriteLog... From: {0}, Msg: {1}", sender.ToString(), msg);
            NSUtils.Log(message, eHTMLColor.red);
        }


        public void Disconnected()
        {
            // The connection is cleared before the event fires. Handlers therefore already see
            // IsAlive as false, and every send method except ResendPacket skips sending.
            m_Connection = null;
            NSUtils.Log("PVPClient.Disconnected가 호출되었다..", eHTMLColor.red);
            if (m_DisconnectEvent != null)
            {
                m_DisconnectEvent();
            }
        }

        // 큐에 저장된 패킷을 리턴
        public NetLib.Packet GetPacketFromQueue()
        {

            // Returning null on an empty queue lets callers poll without handling an exception.
            if (m_PacketQueue.Count == 0)
            {
                return null;
            }

            lock (m_PacketQueue)
            {
                return m_PacketQueue.Dequeue();
            }
        }

        /// <summary>
        /// Received packets are only queued here, with no parsing; the consumer decides what to do
        /// with them.
        /// </summary>
        protected override void ProcessPacket(NetLib.Packet packet)
        {

            lock (m_PacketQueue)
            {
                m_PacketQueue.Enqueue(packet);
            }
        }

        public void SendPacket(PVPPacket.SUB sub, object messageObj, bool encrypt, bool compress)
        {
            if (m_Connection != null)
            {
                // When encrypt is true the PacketManager key is used; when false an empty key is
                // passed. The compress flag is passed through as given.
                NetLib.Packet packet = PVPPacket.BuildPacket((int)sub, messageObj, encrypt? PacketManager.Instance.asy :String.Empty, compress);
                if (!m_Connection.Send(packet))
                {
                    string error = m_Connection.m_LastError;
                    // The first failure wins. Once a message is pending, IsResendPacket returns
                    // false, so later failures do not overwrite it.
                    if (IsResendPacket(sub))
                    {
                        SetResendPacket(sub, JsonMapper.ToJson(messageObj));
                    }
                }
            }
        }

        private void SetResendPacket(PVPPacket.SUB sub, string messageObjString)
        {
            isResendNeed = true;
            resendSUB = sub;
            resendObjectString = messageObjString;

        }

        /// <summary>
        /// For example, a failed CS_JoinRoomReq with the slot empty returns true and is stored. A
        /// failed CS_KeepAliveReq, or any failure while a message is pending, returns false.
        /// </summary>
        public bool IsResendPacket(PVPPacket.SUB sub)
        {
            if(!isResendNeed && 
                sub != PVPPacket.SUB.CS_KeepAliveReq && 
                sub != PVPPacket.SUB.CS_DisconnectReq &&
                sub != PVPPacket.SUB.SC_DisconnectRes)
            {
                return true;
            }
            return false;
        }
        public void ResendPacket()
        {
            // The flag is cleared before sending. The two-argument ResendPacket never consults
            // IsResendPacket, so a second failure leaves nothing stored.
            if (isResendNeed)
            {
                isResendNeed = false;
                ResendPacket(resendSUB, resendObjectString);
            }
        }

        public void ResendPacket(PVPPacket.SUB sub, string message)
        {
            // Rebuilds a packet from the stored JSON text rather than from the original object.
            NetLib.Packet packet = new NetLib.Packet((int)sub);

            //문자열을 Packet타입의 문자열로 설정..
            try
            {
                packet.m_Message = message;
            }
            catch
            {
                packet.m_Message = String.Empty;
            }

            // Compress Enable
            packet.m_Message = PacketManager.Instance.compressCD ? JsonMapper.CompressData(packet.m_Message) : packet.m_Message;

            // Encrypt Enable
            if (PacketManager.Instance.asy != String.Empty)
            {
                // Compression runs before encryption. Both use the PacketManager settings at
                // resend time, not the flags of the original send. A CS_BattleLoginReq first sent
                // unencrypted would be encrypted on replay if a key is set.
                packet.m_Message = PacketEncrypt.AES_encrypt(packet.m_Message, PacketManager.Instance.asy);
            }

            // Unlike SendPacket, this does not check m_Connection for null and ignores the send
            // result.
            m_Connection.Send(packet);
        }


        public bool SendPacket(PVPPacket.SUB sub, object messageObj)
        {
            if (m_Connection != null)
            {
                // Both the key and the compression switch come from the current PacketManager
                // state.
                NetLib.Packet packet = PVPPacket.BuildPacket((int)sub, messageObj,PacketManager.Instance.asy, PacketManager.Instance.compressCD);
                if (!m_Connection.Send(packet))
                {
                    string error = m_Connection.m_LastError;
                    if (IsResendPacket(sub))
                    {
                        SetResendPacket(sub, JsonMapper.ToJson(messageObj));
                    }
                }
                // True only means a connection existed and a send was attempted. A failed send
                // still returns true.
                return true;
            }
            return false;
        }

        public void SendPacketSync(PVPPacket.SUB sub, object messageObj)
        {
            if (m_Connection != null)
            {
                NetLib.Packet packet = PVPPacket.BuildPacket((int)sub, messageObj, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
            }
        }

        #region 수신 패킷 처리
        public void ProcseeSC_IngameNotify(string message)
        {
        }

        public void ProcessSC_Init(string message)
        {
        }

        public void ProcessSC_JoinRoom(string message)
        {
        }

        public void ProcessSC_RoomInfo(string message)
        {
        }

        public void ProcessSC_JoinUserNotify(string message)
        {
        }

        public void ProcessSC_LeaveUserNotify(string message)
        {
        }

        public void ProcessSC_LeaveRoom(string message)
        {
        }

        public void ProcessSC_ReadyUserNotify(string message)
        {
        }
        #endregion

        #region 송신 패킷 처리

        // 접속 유지 요청을 서버로 보낸다.
        public void SendCS_KeepConnection()
        {

            // The keep-alive and invite-reject requests carry no sequence number, so they work
            // even before an allocator is set.
            CS_KeepAliveReq packet = new CS_KeepAliveReq();
            SendPacket(PVPPacket.SUB.CS_KeepAliveReq, packet);
        }


        // 초기화 요청을 서버로 보낸다.
        public void SendCS_Init(long accessToken, int sharedNode)
        {

            CS_BattleLoginReq packet = new CS_BattleLoginReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            packet.m_Token = accessToken;
            packet.m_CacheNode = sharedNode;
            // Login is sent with encryption and compression switched off, whatever PacketManager
            // holds.
            SendPacket(PVPPacket.SUB.CS_BattleLoginReq, packet, false, false);
        }

        // 방 만들기 요청
        public void SendCS_CreateRoom()
        {

            CS_CreateRoomReq packet = new CS_CreateRoomReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            SendPacket(PVPPacket.SUB.CS_CreateRoomReq, packet);
        }

        // 방 참가 요청
        public void SendCS_JoinRoom(long inviteRoomIndex, int inviteSlotIndex)
        {

            CS_JoinRoomReq packet = new CS_JoinRoomReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            packet.m_SeqRoomID = inviteRoomIndex;
            packet.m_SlotNum = inviteSlotIndex;
            SendPacket(PVPPacket.SUB.CS_JoinRoomReq, packet);
        }

        // 친구초대 거부 요청
        public void SendCS_InviteReject()
        {

            CS_FriendInviteRejectReq packet = new CS_FriendInviteRejectReq();
            SendPacket(PVPPacket.SUB.CS_FriendInviteRejectReq, packet);
        }

        // 매칭 요청
        public bool SendCS_MatchEntrance(byte holeCount, short groupId)
        {

            CS_MatchEntranceReq packet = new CS_MatchEntranceReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            packet.m_HoleCount = holeCount;
            packet.m_MapGroupId = groupId;
            // The caller gets SendPacket's result, which is false only when there is no
            // connection.
            return SendPacket(PVPPacket.SUB.CS_MatchEntranceReq, packet);
        }

        // 매칭 취소 요청
        public void SendCS_MatchCancel()
        {

            CS_MatchCancelReq packet = new CS_MatchCancelReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            SendPacket(PVPPacket.SUB.CS_MatchCancelReq, packet);
        }

        // 방 나가기 요청
        public void SendCS_LeaveRoom()
        {

            CS_LeaveRoomReq packet = new CS_LeaveRoomReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            SendPacket(PVPPacket.SUB.CS_LeaveRoomReq, packet);
        }

        // 강퇴 요청
        public void SendCS_KickUser(int slotIndex)
        {
            CS_KickUserReq packet = new CS_KickUserReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            packet.m_SlotNum = slotIndex;
            SendPacket(PVPPacket.SUB.CS_KickUserReq, packet);
        }

        // 채팅 요청
        public void SendCS_SendChat(string message)
        {

            CS_SendRoomChatReq packet = new CS_SendRoomChatReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            packet.m_Message = message;
            SendPacket(PVPPacket.SUB.CS_SendRoomChatReq, packet);
        }

        // 레디
        public void SendCS_ReadyGame()
        {
            CS_ReadyGameReq packet = new CS_ReadyGameReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            // Packet throw
            SendPacket(PVPPacket.SUB.CS_ReadyGameReq, packet);
        }

        // 게임시작
        public void SendCS_StartGame( )
        {
            CS_StartGameReq packet = new CS_StartGameReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            // Packet throw
            SendPacket(PVPPacket.SUB.CS_StartGameReq, packet);
        }

        #region stream game
        /// <summary>
        /// The "send cs_ user shot result". 유저의 Shot 데이터를 전송한다.
        /// </summary>
        /// <param name="start_pos">Start_pos.</param>
        /// <param name="end_pos">End_pos.</param>
        /// <param name="shotType">Shot type.</param>
        /// <param name="used_buff_index">Used_buff_index.</param>
        /// <param name="used_skill_index">Used_skill_index.</param>
        /// <param name="used_skill_level">Used_skill_level.</param>
        /// <param name="selected_club_index">Selected_club_index.</param>
        /// <param name="selected_ball_index">Selected_ball_index.</param>
        public void SendCS_UserShotResult(Vector3 start_pos, Vector3 end_pos, eShotResultType beforeGroundType, eShotResultType groundType,eShotType shotType, int used_buff_index, int used_skill_index, byte used_skill_level,
                                          int selected_club_index, int selected_club_detail_type, int selected_ball_index, int consume_gold, byte endgame, List<int> shot_scores, bool use_cheat)
        {
            int currentMapID = CommonDataCenter.m_GameDataProvider.CurrentMapID();
            CS_UserShotResultReq packet = new CS_UserShotResultReq();

            packet.m_Seq = m_SeqAllocator.GetPacketSeq();

            packet.groundbefore = beforeGroundType;
            packet.ground = groundType;
            packet.holenum = CommonDataCenter.Provider.CurrentHoleOrder;
            packet.shotcnt = CommonDataCenter.m_progressHoleScore.shot_count;
            // shot_number is sent one lower; for example, 3 becomes shotnum 2. A shot count of 0
            // is sent as 1.
            packet.shotnum = CommonDataCenter.m_progressHoleScore.shot_number - 1;
            if ( packet.shotcnt == 0 )
                packet.shotcnt = 1;
            packet.sumscore = CommonDataCenter.m_PVPModeData.m_SumShotScore;
            packet.sumshotcnt = CommonDataCenter.m_PVPModeData.m_SumShotCount;

            // Unity Vector3 positions are copied component by component into the shared Vec3 type.
            packet.spos = new Vec3(start_pos.x, start_pos.y, start_pos.z);
            packet.epos = new Vec3(end_pos.x, end_pos.y, end_pos.z);
            packet.shottype = shotType;                     // shot type
            packet.buff = used_buff_index;                  // 버프
            packet.skill = used_skill_index;                // 스킬
            packet.skill_level = used_skill_level;          // 스킬 레벨
            packet.club = selected_club_detail_type;        // club 타입
            packet.clubIndex = selected_club_index;         // club id
            packet.ballIndex = selected_ball_index;         // 볼 id
            packet.endgame = endgame;
            packet.gainexp = CommonDataCenter.m_PVPModeData.m_SumGainExp;
            packet.gaingold = CommonDataCenter.m_PVPModeData.m_SumGainGold;
            packet.holescore = CommonDataCenter.m_progressHoleScore.shot_score;
            packet.shotscore = CommonDataCenter.m_PVPModeData.m_ShotCount;
            // The caller's list reference is stored in the packet as is.
            packet.shot_scores = shot_scores;
            packet.useCheat = use_cheat;

            SendPacket(PVPPacket.SUB.CS_UserShotResultReq, packet);
        }
        #endregion
        public void SendCS_Disconnect()
        {
            CS_DisconnectReq packet = new CS_DisconnectReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            SendPacket(PVPPacket.SUB.CS_DisconnectReq, packet);
        }

        public void SendCS_Reconnect(CS_BattleReconnectReq packet)
        {
            // Sets the sequence number on the caller's own object before sending it.
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            SendPacket(PVPPacket.SUB.CS_BattleReconnectReq, packet);
        }


        // 친구 초대 요청
        public void SendCS_FriendInvite(string friendNickname, int slotIndex)
        {
            CS_FriendInviteReq packet = new CS_FriendInviteReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            packet.m_FriendNickname = friendNickname;
            packet.m_SlotNum = slotIndex;
            SendPacket(PVPPacket.SUB.CS_FriendInviteReq, packet);
        }

        // 방 정보 변경 요청
        public void SendCS_ChangeRoomInfo(int selectedThemeCode, int selectedHoleCount)
        {
            CS_ChangeRoomInfoReq packet = new CS_ChangeRoomInfoReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            packet.m_Theme = selectedThemeCode;
            packet.m_HoleCount = selectedHoleCount;
            SendPacket(PVPPacket.SUB.CS_ChangeRoomInfoReq, packet);
        }

        // 홀 기권 요청
        public void SendCS_RetireGame()
        {
            CS_RetireGameReq packet = new CS_RetireGameReq();
            packet.m_Seq = m_SeqAllocator.GetPacketSeq();
            SendPacket(PVPPacket.SUB.CS_RetireGameReq, packet);
        }

        #endregion

        public bool IsAlive
        {

            get
            {
                // Checks run in order and short-circuit, so a null connection or socket is never
                // dereferenced. Only a connected socket falls through to the connection's own
                // IsAlive.
                if (m_Connection == null
                    || m_Connection.m_Socket == null
                    || !m_Connection.m_Socket.Connected)
                {

                    return false;
                }
                
                return m_Connection.IsAlive;
            }
        }
    }
}
