namespace Shared
{
    /// <summary>
    /// MAX is fixed at 99, which leaves room for new conditions.
    /// </summary>
    public enum eStageCondition
    {
        NONE                = 0,
        HAVE_LICENCE        = 1,        // 자격증을 보유해야 하는 스테이지
        UPDATE_EXPECTED     = 2,        // 업데이트 예정인 스테이지
        STEP_CLEAR          = 3,        // 단계별 스테이지
        MAX                 = 99,
    }
}
