/*
 * Defines user status flags, common reward kinds, a club penalty record of four float factors, and
 * reasons for leaving a PVP room.
 */
namespace Shared
{
    /// <summary>
    /// Statuses are distinct powers of two, so they can be combined with OR and tested with masks;
    /// for example, US_ROOM | US_INVITE is 20.
    /// </summary>
    public enum USER_STATUS
    {
        US_NONE         = 0,
        US_LOBBY        = 2,
        US_ROOM         = 4,
        US_INGAME       = 8,
        US_INVITE       = 16,
        US_RESULT       = 32,
        US_TRANSACTION  = 64
    }

    public enum CommonRewardType
    {
        UNKNOWN,
        TUTORIAL_MAIN_CLEAR,
        TUTORIAL_STAGE_CLEAR,
    }

    public struct ClubPanelty
    {
        public float distance;
        public float timing_zone;
        public float power_gage;
        public float landing_area;
    }

    public enum PVPLeaveRoomType
    {
        Unknown,
        ExplicitReq,    // 명시적 나감
        MatchCancel,    // 매칭 취소
        RetireGame,     // 지속된 Timeout
        CreateRoomButFailed,    // 방만들기 실패 - 400000번대 에러코드
        JoinRoomButFailed,  // 일반 방에서 에러코드를 받은 경우
        LogOut,           // 로그아웃
        EndGame
    }
}
