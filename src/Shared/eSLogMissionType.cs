/*
 * Mission log kinds; DAILY is 1 here but 0 in eMissionType.
 */
namespace Shared
{
    public enum eSLogMissionType
    {
        NONE        = 0,
        DAILY       = 1,
        WEEKLY      = 2,
        PROGRESS    = 3,
        PVP         = 4,
    }
}
