/*
 * Reply carrying the obtained club skin instance, any cleared missions and an ErrorInfo. The Int64
 * constructor echoes the request sequence.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class SC_ObtainClubSkinItem : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public Global_ClubSkinItemInstance club_skin_item = new Global_ClubSkinItemInstance();
        public List<Int32> cleared_missions = new List<Int32>();

        public SC_ObtainClubSkinItem(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_ObtainClubSkinItem()
        {
        }
    }
}
