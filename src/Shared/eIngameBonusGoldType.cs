/*
 * Bonus gold kinds coded 0 to 4; MAX is 5, their count.
 */
namespace Shared
{
    public enum eIngameBonusGoldType
    {
        HOLEIN_GOLD         = 0,
        LUCKY_CHANCE_GOLD   = 1,
        ABILITY_BONUS_GOLD  = 2,
        COIN_BONUS_GOLD     = 3,
        MISSION_BONUS       = 4,
        MAX,
    }
}
