/*
 * Reply listing enchant stone instances for the requested index, which is echoed in reqItemIndex
 * (-1 by default), plus an ErrorInfo. The Int64 constructor echoes the sequence.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class SC_GetUserEnchantStoneItemList : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public Int32 reqItemIndex = -1; //요청한 셋트 아이템 인덱스
        public List<ItemInstance> enchantStoneItems = new List<ItemInstance>();

        public SC_GetUserEnchantStoneItemList(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_GetUserEnchantStoneItemList()
        {
        }
    }
}
