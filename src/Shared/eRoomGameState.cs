namespace Shared
{
    /// <summary>
    /// PLAY is 0 and the default.
    /// </summary>
    public enum eRoomGameState
    {
        PLAY,
        DISCONNECTED_WHILE_PLAYING,
        READY,
        DISCONNECTED_WHILE_READY,
        DONE,
        NONE,       // 아직 게임이 시작되지 않음
    }
}
