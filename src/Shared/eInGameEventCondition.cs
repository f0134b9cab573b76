/*
 * Event conditions; MAX follows WIN_BOT, so it is 3.
 */
namespace Shared
{
    public enum eInGameEventCondition
    {
        NONE                    = 0,

        UNCONDITIONAL           = 1,    // 무조건 수행
        WIN_BOT                 = 2,
        MAX
    }
}
