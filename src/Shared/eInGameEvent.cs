/*
 * In-game skill events with fixed codes 1 to 7 and NONE at zero; MAX is set to 99, not to the
 * count of events.
 */
namespace Shared
{
    public enum eInGameEvent
    {
        NONE                    = 0,

        BONNIE_USE_SKILL        = 1,

        MALENA_USE_SKILL_TO_SELF    = 2,
        MALENA_USE_SKILL_TO_PLAYER  = 3,

        ALICE_USE_SKILL_TO_SELF     = 4,
        ALICE_USE_SKILL_TO_PLAYER   = 5,

        SETTI_USE_SKILL             = 6,

        JAM_USE_SKILL               = 7,

        MAX                         = 99
    }
}
