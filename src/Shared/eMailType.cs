namespace Shared
{
    /// <summary>
    /// MAX is 3.
    /// </summary>
    public enum eMailType
    {
        NOTICE      = 0,        // 공지사항용
        GIFTBOX,                // 선물
        SOCIAL,                 // SNS 연동

        MAX,
    }
}
