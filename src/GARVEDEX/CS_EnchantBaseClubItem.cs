/*
 * Request packet for enchanting one club item, identified by index and sequence. Both lists start
 * null, so the sender must create and fill them.
 */
using System;
using System.Collections.Generic;
using Shared_Global;

namespace GARVEDEX
{
    public class CS_EnchantBaseClubItem : CSPacket
    {
        public Int32 item_index = 0;
        public Int64 item_seq = 0;
        /// <summary>
        /// 인챈트 셰트중 몇번쨰 옵션인지 클럽인스턴스 옵션배열의 인덱스
        /// </summary>
        public List<Int32> option_cd;
        /// <summary>
        /// 강화할 스톤 개수
        /// </summary>
        public List<Int32> enchant_count;

        public CS_EnchantBaseClubItem()
        {
        }
    }
}
