/*
 * Enumerates ranking scopes and ranked statistics; RankSubType.MAX is 5, the count of statistic
 * kinds.
 */
namespace Shared
{
    public enum RankType
    {
        GLOBAL = 0,
        LOCAL = 1,
        SOCIAL = 2,
        FACEBOOK = 3,
        SEASON = 4,
    }

    public enum RankSubType
    {
        PRIZE_MONEY = 0,
        DRIVE_DIST = 1,
        CHIPIN_DIST = 2,
        PUTT_DIST = 3,
        PERFECTSHOT_CNT = 4,
        MAX = 5,
    }
}
