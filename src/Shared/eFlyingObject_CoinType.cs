/*
 * Coin tiers from NONE upward; MAX_TYPE_COUNT is 4, the number of entries before it including
 * NONE.
 */
namespace Shared
{
    public enum eFlyingObject_CoinType
    {
        NONE,
        BRONZE,
        SILVER,
        GOLD,
        MAX_TYPE_COUNT,
    }
}
