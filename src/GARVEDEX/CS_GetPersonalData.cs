/*
 * Request packet naming a player by nickname, which is an empty string by default.
 */
using Shared_Global;

namespace GARVEDEX
{
    public class CS_GetPersonalData : CSPacket
    {
        public string nickName = string.Empty;

        public CS_GetPersonalData()
        {
        }
    }
}
