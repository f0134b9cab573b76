/*
 * Request packet carrying a nickname and a one-byte self flag that defaults to zero.
 */
using Shared_Global;

namespace GARVEDEX
{
    public class CS_GetPersonalRecord : CSPacket
    {
        public string nickName = string.Empty;
        public byte self = 0;
        
        public CS_GetPersonalRecord()
        {
        }
    }
}
