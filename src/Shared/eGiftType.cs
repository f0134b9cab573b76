/*
 * Gift kinds numbered from GIFT_BALL at 0 to GIFT_ETC at 4.
 */
namespace Shared
{
    public enum eGiftType
    {
        GIFT_BALL = 0,
        GIFT_THROPHY,
        GIFT_GOLD,
        GIFT_FRIENDPOINT,
        GIFT_ETC
    }
}
