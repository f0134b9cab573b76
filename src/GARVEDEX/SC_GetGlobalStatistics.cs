/*
 * Reply holding per-stage statistics records and an ErrorInfo. The record list starts empty, and
 * the Int64 constructor echoes the request sequence.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared_Global;
namespace GARVEDEX
{
    // 전체 누적 샷 정보
    public class SC_GetGlobalStatistics : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public List<StageStatisticsRecord> stageGlobalRecord = new List<StageStatisticsRecord>();

        public SC_GetGlobalStatistics(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_GetGlobalStatistics()
        {
        }
    }
}
