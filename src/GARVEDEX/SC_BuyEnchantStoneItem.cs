/*
 * Reply to an enchant stone purchase. It carries the updated cash and game money, the item
 * sequence and instance, any cleared missions and an ErrorInfo. The Int64 constructor echoes the
 * request sequence.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class SC_BuyEnchantStoneItem : SCPacket
    {
        public Int16 cash = 0;
        public Int32 game_money = 0;

        public Int64 item_seq = 0;

        public ErrorInfo error_info = new ErrorInfo();
        public ItemInstance enchant_stone_item = new ItemInstance();
        public List<Int32> cleared_missions = new List<Int32>();

        public SC_BuyEnchantStoneItem(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_BuyEnchantStoneItem()
        {
        }
    }
}
