/*
 * Notification kinds coded 0 to 7 in declaration order, starting from ITEM_GAIN_SHOP.
 */
namespace Shared
{
    public enum eNotifyType
    {
        ITEM_GAIN_SHOP,
        ITEM_GAIN_STAGE_REWARD,
        ITEM_GAIN_PVP_REWARD,
        ITEM_GAIN_REWARD,
        STAGE_CLEAR,
        PVP_WIN,
        CONTEST_WIN,
        PVP_GRADE_UP,       // 등급 상승
    }
}
