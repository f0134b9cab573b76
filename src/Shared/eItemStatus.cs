namespace Shared
{
    /// <summary>
    /// 아이템(UserItem + BagItem)의 상태를 나타내는 코드값
    /// </summary>
    public enum eItemStatus
    {
        /// <summary>
        /// Only NORMALITY is 0; every other status marks the item as unusable for a given reason.
        /// </summary>
        NORMALITY                  = 0,
        EXPIRED_BY_MATERIAL         = 1,
        EXPIRED_BY_PERIOD           = 2,
        DISABLED_BY_ADMIN           = 3,
        WITHDRAW_BY_ADMIN           = 4,
    }
}
