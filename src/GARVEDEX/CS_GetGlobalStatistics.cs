/*
 * Request packet with no fields of its own; only the CSPacket header is sent.
 */
using Shared_Global;

namespace GARVEDEX
{
    // 전체 누적 샷 정보
    public class CS_GetGlobalStatistics : CSPacket
    {
        public CS_GetGlobalStatistics()
        {
        }
    }
}
