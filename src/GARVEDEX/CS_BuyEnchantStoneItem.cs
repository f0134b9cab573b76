/*
 * Request packet carrying one product index for an enchant stone purchase.
 */
using System;
using Shared_Global;

namespace GARVEDEX
{
    public class CS_BuyEnchantStoneItem : CSPacket
    {
        public Int32 product_index = 0;

        public CS_BuyEnchantStoneItem()
        {
        }
    }
}
