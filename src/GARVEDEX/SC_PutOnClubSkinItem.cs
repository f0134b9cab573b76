/*
 * A request naming a club skin by its 64-bit item sequence, and the reply carrying an ErrorInfo
 * plus equipment state.
 */
using System;
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class CS_PutOnClubSkinItem : CSPacket
    {
        public Int64 itemSeq;

        public CS_PutOnClubSkinItem()
        {
        }
    }

    public class SC_PutOnClubSkinItem : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        /// <summary>
        /// Has no initializer, unlike error_info, so it stays null unless the sender assigns it.
        /// </summary>
        public Global_CharEquipInstance char_equip_instance;

        public SC_PutOnClubSkinItem(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_PutOnClubSkinItem()
        {
        }
    }
}
