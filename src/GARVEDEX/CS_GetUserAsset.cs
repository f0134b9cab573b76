/*
 * Request packet with no fields of its own; only the CSPacket header is sent.
 */
using Shared_Global;

namespace GARVEDEX
{
    public class CS_GetUserAsset : CSPacket
    {

        public CS_GetUserAsset()
        {
        }
    }
}
