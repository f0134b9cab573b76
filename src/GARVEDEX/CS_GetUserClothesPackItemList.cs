/*
 * Request packet carrying an item index, which stays -1 unless the sender sets it.
 */
using System;
using Shared_Global;

namespace GARVEDEX
{
    public class CS_GetUserClothesPackItemList : CSPacket
    {
        public Int32 itemIndex = -1;

        public CS_GetUserClothesPackItemList()
        {
        }
    }
}
