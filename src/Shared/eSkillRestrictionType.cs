/*
 * Skill restrictions; NONE is zero, then codes 1 to 3.
 */
namespace Shared
{
    public enum eSkillRestrictionType
    {
        NONE            = 0,
        ON_ROUGH_BUNKER = 1,
        NOT_ON_GREEN    = 2,
        CAN_USE_PUTTER  = 3,
    }
}
