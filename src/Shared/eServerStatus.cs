/*
 * Server states: SERVICE 0, STAGE 1, CHECK 2; MAX is 3.
 */
namespace Shared
{
    public enum eServerStatus
    {
        SERVICE = 0,
        STAGE,
        CHECK,

        MAX
    }
}
