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
        MAX = 99
    }
}
