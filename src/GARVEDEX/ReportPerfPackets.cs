/*
 * Request and reply pairs for latency reports, chat reports and resetting a performance user. The
 * requests carry a history list, a log string or a PlayerID. Each reply holds an ErrorInfo and can
 * be built with the request's sequence.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared_Global;
namespace GARVEDEX
{
    public class CS_ReportLatency : CSPacket
    {
        /// <summary>
        /// Starts as an empty list, so an unfilled report sends no entries rather than null.
        /// </summary>
        public List<PerfHistory> history = new List<PerfHistory>();

        public CS_ReportLatency()
        {
        }
    }

    public class SC_ReportLatency : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public SC_ReportLatency()
        {
        }

        /// <summary>
        /// Copies the request's sequence so the reply can be matched to it.
        /// </summary>
        public SC_ReportLatency(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class SC_ReportChatCrime : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public SC_ReportChatCrime()
        {
        }

        public SC_ReportChatCrime(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class CS_ReportChatCrime : CSPacket
    {
        public string logs = string.Empty;

        public CS_ReportChatCrime()
        {
        }

    }

    // 유저 퍼포먼스 초기화
    public class SC_InitPerfUser : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public SC_InitPerfUser(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_InitPerfUser()
        {

        }
    }

    public class CS_InitPerfUser : CSPacket
    {
        public string PlayerID = string.Empty;

        public CS_InitPerfUser()
        {
        }
    }
}
