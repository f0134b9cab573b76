/*
 * Request packet carrying a single 64-bit game sequence ID, zero unless set.
 */
using System;
using Shared_Global;

namespace GARVEDEX
{
    public class CS_GetRecordDetail : CSPacket
    {
        public Int64 seqGameID;

        public CS_GetRecordDetail()
        {
        }
    }
}
