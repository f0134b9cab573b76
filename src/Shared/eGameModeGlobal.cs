using NetClientLib;

namespace Shared
{
    /// <summary>
    /// Explicit values, with UNDEFINED at -1, so STAGE alone takes 0.
    /// </summary>
    [GlobalDefine]
    public enum eGameModeGlobal
    {
        UNDEFINED = -1,
        STAGE = 0,
        PVP = 1,
        AI = 2,
        CHALLENGE = 3,      // 스테이지의 도전 모드 (CS_StartStageGlobal.mode)
        TOUR = 4,           // 투어 대회
        PVPTab = 5,         // PVP 탭에서 고른 PVP 데이터 (GameDataProvider)
        MAX = 99
    }
}
