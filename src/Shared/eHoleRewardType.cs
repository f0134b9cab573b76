/*
 * Hole reward kinds coded 1 to 3; zero names no member.
 */
namespace Shared
{
    public enum eHoleRewardType
    {
        EXP = 1,
        GOLD = 2,
        HOLEIN_SCORE = 3
    }
}
