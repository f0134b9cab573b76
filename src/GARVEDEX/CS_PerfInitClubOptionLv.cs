/*
 * Request packet naming a target player by a PlayerID string.
 */
using Shared_Global;

namespace GARVEDEX
{
    public class CS_PerfInitClubOptionLv : CSPacket
    {
        public string PlayerID = string.Empty;

        public CS_PerfInitClubOptionLv()
        {
        }
    }
}
