/*
 * Reply holding only an ErrorInfo. The Int64 constructor copies the request's packet_sequence.
 */
using System;
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class SC_PerfRechargeAsset : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public SC_PerfRechargeAsset(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_PerfRechargeAsset()
        {
        }
    }
}
