/*
 * Game modes; Undefined is zero, then ProModeGame at 1 up to PvpNewModeGame at 6, with MAX at 7.
 */
namespace Shared
{
    /// <summary>
    /// 게임 모드
    /// </summary>
    public enum eGameMode
    {
        Undefined = 0,
        ProModeGame,
        AmaModeGame,
        StageModeGame,
        PvpModeGame,
        TutorialModeGame,
        PvpNewModeGame,
        MAX,
    }
}
