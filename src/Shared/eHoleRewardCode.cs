/*
 * Hole reward counters; NONE is zero, then codes 1 to 3.
 */
namespace Shared
{
    public enum eHoleRewardCode
    {
        NONE,
        PICKED_COIN_COUNT,
        NICE_SHOT_COUNT,
        STAR_COUNT,
    }
}
