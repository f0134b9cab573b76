/*
 * BaseReward pairs a reward item type with an index and a value, and defaults to eItemType.COUNT
 * and zeros. NineHoleReward holds a reward sequence and a success flag, which default to -1 and
 * false.
 */
namespace Shared
{
    /// <summary>
    /// 아이템 지급 기준
    /// </summary>
    public class BaseReward
    {
        public eItemType reward_type;
        public int reward_index;
        public int reward_value;

        public BaseReward()
        {
            reward_type = eItemType.COUNT;
            reward_index = 0;
            reward_value = 0;
        }          

        public BaseReward(eItemType type, int index, int value)
        {
            reward_type = type;
            reward_index = index;
            reward_value = value;
        }
    }

    /// <summary>
    /// 9홀 밤샘 게임 완료 보상 기준
    /// </summary>
    public class NineHoleReward
    {
        public int reward_seq;
        public bool succeed_flag;

        public NineHoleReward()
        {
            reward_seq = -1;
            succeed_flag = false;
        }

        public NineHoleReward(eGameMode mode, int seq, bool succeed)
        {
            reward_seq = seq;
            succeed_flag = succeed;
        }
    }
}
