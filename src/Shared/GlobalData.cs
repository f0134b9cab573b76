/*
 * Key and value structs for battle entrance fees and rewards, each with a Valid check on its own
 * fields; the battle table loader stores them in dictionaries that rely on the structs' default
 * field-by-field equality.
 */
namespace Shared
{
    public struct BattleFeeKey
    {
        public BattleGameType mode;
        public int hole;

        public BattleFeeKey(BattleGameType _mode, int _hole)
        {
            mode = _mode;
            hole = _hole;
        }

        public bool Valid
        {
            get
            {
                // MATCH needs a hole from 1 to 18 and SOCIAL needs a hole of exactly -1, so
                // (MATCH, 0) and (SOCIAL, 1) are both invalid.
                return (mode == BattleGameType.MATCH && hole > 0 && hole <= 18) ||
                        (mode == BattleGameType.SOCIAL && hole == -1);
            }
        }
    }

    public struct BattleFeeValue
    {
        public int goldFee;
        public int teePegFee;

        public BattleFeeValue(int _gold, int _teepeg)
        {
            goldFee = _gold;
            teePegFee = _teepeg;
        }
        public bool Valid
        {
            get
            {
                // A fee of (0, 0), which is also the default value, is invalid.
                return (goldFee > 0 || teePegFee > 0);
            }
        }
    }

    public struct BattleRewardKey
    {
        public BattleGameType mode;
        public int hole;
        public int rank;

        public BattleRewardKey(BattleGameType _mode, int _hole, int _rank)
        {
            mode = _mode;
            hole = _hole;
            rank = _rank;
        }

        public bool Valid
        {
            get
            {
                // SOCIAL passes for any hole and rank.
                return (mode == BattleGameType.MATCH && hole > 0 && hole <= 18 && rank > 0 && rank <= 4) || mode == BattleGameType.SOCIAL;
            }
        }
    }

    public struct BattleRewardValue
    {
        public int prizeMoney;

        public BattleRewardValue(int _prize)
        {
            prizeMoney = _prize;
        }

        public bool Valid
        {
            get
            {
                // Zero is allowed, so the default value is valid.
                return prizeMoney >= 0;
            }
        }
    }
}
