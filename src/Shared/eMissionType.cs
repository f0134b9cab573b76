/*
 * Mission kinds 0 to 2; MAX is 3, their count.
 */
namespace Shared
{
    public enum eMissionType
    {
        DAILY       = 0,
        WEEKLY      = 1,
        PROGRESS    = 2,
        MAX
    }
}
