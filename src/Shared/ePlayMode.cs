namespace Shared
{
    /// <summary>
    /// 플레이 모드
    /// </summary>
    public enum ePlayMode
    {
        /// <summary>
        /// WHOLE is 99 and covers all modes.
        /// </summary>
        NONE = 0,
        STAGE,
        PVP_3_HOLE,
        PVP_9_HOLE,
        FRIENDLY,
        WHOLE = 99
    }
}
