/*
 * Shop categories in steps of ten from 10 to 100, with 21 under the costume tens, then a jump to
 * 200 and 210.
 */
namespace Shared
{
    public enum eShopProductCategory
    {
        UNDEFINED                   = 0,
        SHOP_EQUIP                  = 10,
        SHOP_COSTUME                = 20,
        SHOP_COSTUME_HANDFOOT       = 21,
        SHOP_ACC                    = 30,
        SHOP_SKILL                  = 40,
        SHOP_CHAR                   = 50,
        SHOP_CADDIE                 = 60,
        GAME_PASSIVE                = 70,
        GAME_RANDOMBOX              = 80,
        GAME_PRESENTBOX             = 90,
        SHOP_CLUBPACKAGE            = 100,
        SHOP_GACHA_PRODUCT          = 200,
        SHOP_PREMIUM_SET            = 210,

        /// <summary>
        /// MAX_COUNT is 211, one past SHOP_PREMIUM_SET, so it is not the number of categories.
        /// </summary>
        MAX_COUNT
    }
}
