/*
 * Enumerates battle game kinds, battle result kinds, match task states and in-game notification
 * kinds, each one giving its first member the value 0.
 */
using UnityEngine;

namespace Shared
{
    public enum BattleGameType
    {
        UNKNOWN = 0,
        MATCH = 1,
        SOCIAL = 2,

    }

    public enum BattleResultType
    {
        //클라이언트에서 보내도 되는 것들
        COMPLETE = 0,
        GIVEUP = 1,
        TIMEOUT = 2,
    }

    public enum MatchTaskType
    {
        SUSPENDING = 0,
        START = 1,
        CANCEL = 2,
    }

    public enum IngameNotifyType
    {
        NONE = 0,
        FINISH_HOLE = 1,
        SERVICE_CHECK = 2,
    }
}
