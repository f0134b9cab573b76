/*
 * Request packet carrying a single club skin item index, zero by default.
 */
using System;
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class CS_ObtainClubSkinItem : CSPacket
    {
        public Int32 item_index = 0;
        
        public CS_ObtainClubSkinItem()
        {
        }
    }
}
