/*
 * Sub-categories 1 to 8 for wear and equipment, then PREMIUM at 100 and EPIC at 200.
 */
namespace Shared
{
    public enum eShopProductCategorySub
    {
        UNDEFINED               = 0,
        ONEPIECE                = 1,
        TOPBODY                 = 2,
        DOWNBODY                = 3,
        FOOT                    = 4,
        HAND                    = 5,
        HEAD                    = 6,
        GLASSES                 = 7,
        EQUIP                   = 8,
        PREMIUM                 = 100,
        EPIC                    = 200,
        /// <summary>
        /// MAX_COUNT is 201, not a count.
        /// </summary>
        MAX_COUNT
    }
}
