/*
 * Skill point tiers from NONE upward; MAX_TYPE_COUNT is 4, the number of entries before it
 * including NONE.
 */
namespace Shared
{
    public enum eFlyingObject_SkillPointType
    {
        NONE,
        SP3,
        SP10,
        SP30,
        MAX_TYPE_COUNT,
    }
}
