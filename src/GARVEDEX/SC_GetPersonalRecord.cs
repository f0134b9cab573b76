/*
 * Reply with a player's nickname, play counts, own and grade statistics, per-stage records and an
 * ErrorInfo. The Int64 constructor echoes the request sequence.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared_Global;
namespace GARVEDEX
{
    public class SC_GetPersonalRecord : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public string nickName = string.Empty;
        /// <summary>
        /// Three counters, all zero by default.
        /// </summary>
        public int[] playcount = new int[3] { 0, 0, 0 };
        /// <summary>
        /// A byte flag, zero unless set.
        /// </summary>
        public byte contain_self = 0;
        public PlayerRecordStatistics myRecord = new PlayerRecordStatistics();
        public PlayerRecordStatistics gradeRecord = new PlayerRecordStatistics();
        public List<StageStatisticsRecord> stageUserRecord = new List<StageStatisticsRecord>();

        public SC_GetPersonalRecord(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_GetPersonalRecord()
        {
        }
    }
}
