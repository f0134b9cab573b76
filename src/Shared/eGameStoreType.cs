namespace Shared
{
    /// <summary>
    /// 상점 타입
    /// </summary>
    public enum eGameStoreType
    {
        /// <summary>
        /// Starts at 1, so 0 matches no store.
        /// </summary>
        GENERAL_STORE = 1,
        INGAME_STORE = 2
    }
}
