namespace Shared
{
    /// <summary>
    /// 필드 레벨
    /// </summary>
    public enum eFieldLevel
    {
        /// <summary>
        /// 쉬움
        /// </summary>
        EASY,
        /// <summary>
        /// 일반
        /// </summary>
        NORMAL,
        /// <summary>
        /// 어려움
        /// </summary>
        HARD,
    }
}
