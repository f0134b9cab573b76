/*
 * Request packet carrying one product index for a club skin purchase.
 */
using System;
using Shared_Global;

namespace GARVEDEX
{
    public class CS_BuyClubSkinItem : CSPacket
    {
        public Int32 product_index = 0;

        public CS_BuyClubSkinItem()
        {
        }
    }
}
