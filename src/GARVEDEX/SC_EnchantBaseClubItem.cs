/*
 * Reply to enchanting a club item. It carries the updated club instance, the enchant stone
 * instance, any cleared missions and an ErrorInfo. The Int64 constructor echoes the request
 * sequence.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class SC_EnchantBaseClubItem : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public Global_BaseClubItemInstance club_item_instance = new Global_BaseClubItemInstance();

        public ItemInstance enchant_stone_item_instance = new ItemInstance();

        public List<Int32> cleared_missions = new List<Int32>();

        public SC_EnchantBaseClubItem(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_EnchantBaseClubItem()
        {

        }
    }
}
