/*
 * Reply holding only an ErrorInfo. The Int64 constructor copies the request's packet_sequence onto
 * it.
 */
using System;
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class SC_PerfInitClubOptionLv : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public SC_PerfInitClubOptionLv(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_PerfInitClubOptionLv()
        {
        }
    }
}
