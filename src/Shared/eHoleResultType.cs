namespace Shared
{
    /// <summary>
    /// 홀 결과
    /// </summary>
    public enum eHoleResultType
    {
        /// <summary>
        /// HOLE_IN_ONE through P5 are 0 to 9, ordered from best to worst score.
        /// </summary>
        HOLE_IN_ONE,
        ALBATROSS,
        EAGLE,
        BIRDIE,
        PAR,
        BOGEY,
        DOUBLE_BOGEY,
        TRIPLE_BOGEY,
        P4,
        P5,

        /// <summary>
        /// GIVE_UP is 10, COMPLETE 11 and FAIL 12.
        /// </summary>
        GIVE_UP,
        COMPLETE,

        FAIL,

        NONE,       // 아직 결과 없음
    }
}
