/*
 * Shop info kinds; NONE is zero, then codes 1 to 3.
 */
namespace Shared
{
    public enum eShopInfoType
    {
        NONE                = 0,
        COSTUME             = 1,
        ENCHANT_STONE       = 2,
        DRINK               = 3,
    }
}
