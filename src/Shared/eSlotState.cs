using NetClientLib;

namespace Shared
{
    /// <summary>
    /// Implicit values: CLOSE is 0, so an unset slot reads as closed.
    /// </summary>
    [GlobalDefine]
    public enum eSlotState
    {
        CLOSE, //아예 접근 불능 상태
        INVITE_OPEN, //초대로만 입장 가능한 상태
        OPEN, //자유로운 입장 가능 상태
        FILL, //차 있는 상태
        PLAY //게임 중인 상태
    }
}
