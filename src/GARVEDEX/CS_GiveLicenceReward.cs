/*
 * Request packet with no fields of its own; only the CSPacket header is sent.
 */
using Shared_Global;

namespace GARVEDEX
{
    public class CS_GiveLicenceReward : CSPacket
    {
        public CS_GiveLicenceReward()
        {
        }
    }
}
