/*
 * Request packet with no fields of its own; only the CSPacket header is sent.
 */
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class CS_GetRecords : CSPacket
    {
        public CS_GetRecords()
        {
        }
    }
}
