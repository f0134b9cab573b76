/*
 * Maps an item index to its item type by numeric range, and returns MAX for any index outside both
 * ranges.
 */
using System;

namespace Shared
{
    public class Converter
    {
        public static eGlobal_ItemType IndexToType(int itemIndex)
        {
            if (30000 <= itemIndex && itemIndex <= 39999) { /*볼*/ return eGlobal_ItemType.BALL; }
            if (40000 <= itemIndex && itemIndex <= 49999) { /*클럽*/ return eGlobal_ItemType.BASE_CLUB; }

            return eGlobal_ItemType.MAX;
        }
    }
}
