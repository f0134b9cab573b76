/*
 * Numbers the tracked play statistics in grouped ranges: distances at 1 to 11, which the file's
 * own comment marks as doubles, counts at 21 to 33, score-type counts at 40 to 49 and give-ups at
 * 50. Every value is explicit and the ranges have gaps, so a new member left without a value takes
 * the previous value plus one and can collide with an existing code.
 */
using LitJson;

namespace Shared
{
    public enum StatisticsCode
    {
        UNDEFINED = 0,

        //거리 - double
        LONGEST_DRIVE_DIST = 1,
        LONGEST_CHIPIN_DIST = 2,
        LONGEST_PUTT_DIST = 3,
        /// <summary>
        /// Although it sums distances, it sits at 11, away from the longest-distance records at 1
        /// to 3.
        /// </summary>
        SUM_TEESHOT_DIST = 11,

        //횟수
        SUM_TEESHOT_CNT = 21,
        SUM_PARSAVE_CNT = 22,
        SUM_PARBREAK_CNT = 23,
        SUM_FAIRWAY_HIT_CNT = 24,
        SUM_FAIRWAY_TRY_CNT = 25,
        SUM_HOLE_CNT = 26,
        SUM_SHOT_CNT = 27,
        SUM_PUTT_CNT = 28,
        SUM_PERFECTSHOT_CNT = 29,
        SUM_NICESHOT_CNT = 30,
        SUM_APPROACH_CNT = 31,
        SUM_LONGPUTT_CNT = 32,
        SUM_CHIPIN_CNT = 33,

        HOLE_IN_ONE_CNT = 40,
        ALBATROSS_CNT = 41,
        EAGLE_CNT = 42,
        BIRDIE_CNT = 43,
        PAR_CNT = 44,
        BOGEY1_CNT = 45,
        BOGEY2_CNT = 46,
        BOGEY3_CNT = 47,
        P4_CNT = 48,
        P5_CNT = 49,

        //공통보상 카운트 추가
        GIVE_UP_CNT = 50,
    }

}
